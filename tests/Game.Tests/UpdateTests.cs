/*
 * Tests the update offers made at login: an optional offer shows its size and downloads in the
 * background, after which the main menu asks to install; a forced offer downloads and then opens
 * the file; a failed forced download shows the error menu and popup. Offer puts an Update record
 * on the server, builds the Startup scene and runs frames until the test's condition holds.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class UpdateTests : GameTest, IDisposable
{
    // The updater and the download status are the game's statics: fresh before each test, and left so for the others.
    public UpdateTests() { Fresh(); }

    /// <summary>
    /// Resets the statics, then runs Dispose().
    /// </summary>
    void IDisposable.Dispose() { Fresh(); Dispose(); }

    static void Fresh()
    {
        PlayTimeData.VersionUpdatorInstance = new VersionUpdater();
        PlayTimeData.NewVersionDownloadStatus = DownloadVersionStatus.NoDownload;
    }

    // The Startup scene for a login whose Update offers version 2 from file, run until done().
    StartUpScene Offer(bool force, string file, Func<StartUpScene, bool> done)
    {
        // Size 15360 appears as 15 in the optional offer's message.
        Server.Update = new JsonObject { ["Version"] = 2, ["Force"] = force, ["Link"] = Constants.Site + "files/" + file, ["Size"] = 15360 };
        StartUpScene scene = EngineHost.Build<StartUpScene>(new GameObject("StartUpScene"));
        EngineHost.Frame();
        // Run's result is asserted, so a wait whose condition never holds fails here.
        Assert.True(Run(() => done(scene)));
        return scene;
    }

    [Fact]
    public void OptionalUpdateShowsItsSizeAndDownloadsInTheBackground()
    {
        Popup<NicknamePopup>("NickName");
        StartUpScene scene = Offer(false, "song2.mp3", s => s.UpdateMenu.activeSelf);
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.VersionReadyToDownload).Replace("%s", "15")), scene.UpdateMessage.text);
        scene.DownloadVersionBackground();
        // Waits for both: the download finishing and start-up going on to the nickname popup while
        // it ran.
        Assert.True(Run(() => PlayTimeData.NewVersionDownloadStatus == DownloadVersionStatus.Done && global::Popup.Name == "NickName"));
        Assert.True(File.Exists(PlayTimeData.VersionUpdatorInstance.GetAddress()));
        Popup<InfoPopUp>("InfoPopup");
        Popup<InstallNewVersion>("InstallNewVersion");
        // A main menu built after the download is done opens InstallNewVersion.
        EngineHost.Build<MainMenuScene>(new GameObject("MainMenuScene"));
        EngineHost.Frame();
        Assert.Equal("InstallNewVersion", global::Popup.Name);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    [Fact]
    public void ForcedUpdateDownloadsThenAsksToInstall()
    {
        StartUpScene scene = Offer(true, "song2.mp3", s => EngineHost.OpenedUrl != null);
        Assert.Equal("file://" + PlayTimeData.VersionUpdatorInstance.GetAddress(), EngineHost.OpenedUrl);
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NewVersionMSG_DownloadCompleted)), scene.Message.text);
        // The download menu shows, the update menu is hidden and no retry is offered; no scene
        // loads.
        Assert.True(scene.DownloadMenu.activeSelf && !scene.UpdateMenu.activeSelf && !scene.RetryButton.gameObject.activeSelf);
        Assert.Null(EngineHost.LoadedScene);
    }

    [Fact]
    public void FailedForcedDownloadShowsTheErrorMenuAndPopup()
    {
        Popup<AppUpdateError>("AppUpdateError");
        // A link to a file that is not there; the wait ends as soon as any popup is current.
        StartUpScene scene = Offer(true, "missing.apk", s => global::Popup.CurrentPopup != null);
        Assert.Equal("AppUpdateError", global::Popup.Name);
        Assert.True(scene.DownloadErrorMenu.activeSelf);
        Assert.Null(EngineHost.OpenedUrl);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }
}
