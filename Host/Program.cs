// The start: does what the engine does when the Startup scene opens (Unity is not here), and prints what the player sees.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main()
    {
        string site = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080/";
        Constants.Site = site.EndsWith("/") ? site : site + "/";
        Constants.FinalAddress = Constants.Site + "v1/";
        Constants.TutorialMidiAddress = Constants.FinalAddress + "song/getsongfile/";
        // The camera and both popup prefabs are built ahead of StartUpScene, so they already exist
        // once the scene is built.
        EngineHost.Build<Camera>(new GameObject("Main Camera"));
        EngineHost.Build<NicknamePopup>(PopupPrefab("NickName"));
        EngineHost.Build<AppUpdateError>(PopupPrefab("AppUpdateError"));
        StartUpScene scene = EngineHost.Build<StartUpScene>(new GameObject("StartUpScene"));
        // The bar's x scale is the fraction shown, so it starts empty and prints as "bar 0.0".
        scene.DownloadBar.transform.localScale = new Vector3(0, 1, 1);
        string shown = null;
        DateTime end = DateTime.Now.AddSeconds(60);
        // Frames run until a scene loads, quit is called, or 60 seconds pass.
        while (EngineHost.LoadedScene == null && !EngineHost.QuitCalled && DateTime.Now < end)
        {
            EngineHost.Frame();
            System.Threading.Thread.Sleep(1);
            // A status line is built each frame but printed only when it differs from the last
            // one, so each visible state appears once.
            string now = string.Format("bar {0:0.0}", scene.DownloadBar.transform.localScale.x)
                + (scene.Message.enabled ? " | message: " + scene.Message.text : "")
                + (scene.UpdateMenu.activeSelf ? " | update menu: " + scene.UpdateMessage.text : "")
                + (scene.RetryButton.gameObject.activeSelf ? " | [Retry]" : "")
                + (scene.OfflineButton.gameObject.activeSelf ? " | [Offline]" : "")
                + (Popup.CurrentPopup != null ? " | popup: " + Popup.Name : "");
            if (now != shown) System.Console.WriteLine(shown = now);
            // The loop also stops once something waits on the player: a popup, the Retry button or
            // the update menu. If neither a scene nor quit came and time is left, this is reported
            // as "waiting for the player".
            if (Popup.CurrentPopup != null || scene.RetryButton.gameObject.activeSelf || scene.UpdateMenu.activeSelf) break;
        }
        foreach (string error in EngineHost.Errors) System.Console.WriteLine("error: " + error);
        System.Console.WriteLine(EngineHost.LoadedScene != null ? "scene loaded: " + EngineHost.LoadedScene : EngineHost.QuitCalled ? "quit" : DateTime.Now < end ? "waiting for the player" : "time limit reached");
        return 0;
    }

    // A popup prefab as Popup.Show finds it under Resources; a canvas popup needs no background art.
    static GameObject PopupPrefab(string name)
    {
        GameObject prefab = EngineHost.CreatePrefab("Prefabs/Popups/" + name);
        prefab.AddComponent<Canvas>();
        return prefab;
    }
}
