/*
 * Checks the start-up scene in three situations: a new player reaching the nickname popup with the
 * tutorial file saved under persistent data, an unreachable server, and banned or paused devices.
 * Each test builds the scene, then checks its message text, its buttons and that no further scene
 * was loaded.
 */
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
    [Fact]
    public void NewPlayerLogsInDownloadsTheTutorialAndPicksANickname()
    {
        // Set up before StartUp so the nickname popup the new-player flow opens is there to become
        // current.
        Popup<NicknamePopup>("NickName");
        StartUp();
        // The joined errors are the failure message, so a failing run lists every logged error.
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        Assert.Equal("NickName", global::Popup.Name);
        Assert.True(File.Exists(PlayTimeData.MidiFilePathToPlay));
        Assert.StartsWith(Application.persistentDataPath, PlayTimeData.MidiFilePathToPlay);
        Assert.Equal(0, Server.Devices[SystemInfo.deviceUniqueIdentifier].Step);
    }

    [Fact]
    public async Task ServerThatCantBeReachedShowsNoInternetWithRetryAndOffline()
    {
        // Stopping the server first makes the login request fail.
        await App.StopAsync();
        StartUpScene scene = StartUp();
        Assert.True(scene.Message.enabled);
        // Expected text goes through LogicalToVisual because the message shows sentences in visual
        // order.
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoInternet)), scene.Message.text);
        Assert.True(scene.RetryButton.gameObject.activeSelf && scene.OfflineButton.gameObject.activeSelf);
        Assert.Null(EngineHost.LoadedScene);
    }

    [Theory]
    [InlineData("seed-device-banned", Sentence.AcountBanned)]
    [InlineData("seed-device-paused", Sentence.AccountTemproryBanned)]
    internal void BannedOrDeactivatedPlayerSeesWhy(string device, Sentence why)
    {
        // The device id picks which seeded server account logs in; each InlineData pairs one with
        // the sentence it should show.
        EngineHost.DeviceId = device;
        StartUpScene scene = EngineHost.Build<StartUpScene>(new GameObject("StartUpScene"));
        EngineHost.Frame();
        // Run serves here as a wait until the message appears.
        Run(() => scene.Message.enabled);
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(why)), scene.Message.text);
        Assert.Null(EngineHost.LoadedScene);
        // Unlike the no-internet case, a ban offers no retry.
        Assert.False(scene.RetryButton.gameObject.activeSelf);
    }
}
