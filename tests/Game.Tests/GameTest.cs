using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using ServerStandIn;
using UnityEngine;

// The engine's part for the game tests: a fresh engine, data folder, device and in-process server stand-in per test.
public abstract class GameTest : IDisposable
{
    protected readonly WebApplication App;
    protected State Server { get { return GameServer.State; } }

    protected GameTest()
    {
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        EngineHost.DeviceId = Guid.NewGuid().ToString("N");
        typeof(PlayerInfo).GetField("offlineMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        LayoutController.ClearLayouts();
        Achievements.ClearAchievement();
        PlayTimeData.CurrentSong = new SongNode(Language.GetSentence(Sentence.Welcome), string.Empty);
        App = GameServer.Start("http://127.0.0.1:0");
        Constants.Site = App.Urls.First() + "/";
        Constants.FinalAddress = Constants.Site + "v1/";
        Constants.TutorialMidiAddress = Constants.FinalAddress + "song/getsongfile/";
        typeof(WWWNetworking).GetField("BaseURL", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Constants.FinalAddress);
        EngineHost.Build<Camera>(new GameObject("Main Camera"));
    }

    public void Dispose()
    {
        EngineHost.Reset();
        App.StopAsync().Wait();
    }

    // A canvas popup prefab as Popup.Show finds it under Resources/Prefabs/Popups.
    protected static T Popup<T>(string name) where T : Component
    {
        GameObject prefab = EngineHost.CreatePrefab("Prefabs/Popups/" + name);
        prefab.AddComponent<Canvas>();
        return EngineHost.Build<T>(prefab);
    }

    // The DownloadSong popup prefab, with the loading text it finds at Background/Canvas/loading.
    protected static void DownloadSongPrefab()
    {
        Transform parent = Popup<DownloadSongPopup>("DownloadSong").transform;
        foreach (string name in new[] { "Background", "Canvas", "loading" })
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(parent, false);
            parent = g.transform;
        }
        parent.gameObject.AddComponent<UnityEngine.UI.Text>();
    }

    protected static bool Run(Func<bool> done, int frames = 3000)
    {
        return EngineHost.RunUntil(done, frames);
    }

    // The Startup scene for this test's device, run until it moves on (a scene, a popup or the Retry button).
    internal StartUpScene StartUp()
    {
        StartUpScene scene = EngineHost.Build<StartUpScene>(new GameObject("StartUpScene"));
        scene.DownloadBar.transform.localScale = new Vector3(0, 1, 1);
        EngineHost.Frame();
        Run(() => EngineHost.LoadedScene != null || global::Popup.CurrentPopup != null || scene.RetryButton.gameObject.activeSelf);
        return scene;
    }
}
