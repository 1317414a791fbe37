using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
    [Fact]
    public void NewPlayerLogsInDownloadsTheTutorialAndPicksANickname()
    {
        Popup<NicknamePopup>("NickName");
        StartUp();
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        Assert.Equal("NickName", global::Popup.Name);
        Assert.True(File.Exists(PlayTimeData.MidiFilePathToPlay));
        Assert.StartsWith(Application.persistentDataPath, PlayTimeData.MidiFilePathToPlay);
        Assert.Equal(0, Server.Devices[SystemInfo.deviceUniqueIdentifier].Step);
    }
}
