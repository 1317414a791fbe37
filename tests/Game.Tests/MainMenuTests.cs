using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    public MainMenuTests() { Popups(); }

    // What a new run of the app starts with: the popups of its scenes, the music on and no game's XP.
    static void Popups()
    {
        // The music switch starts on, and ScoreSystem is reset so XP from earlier tests does not
        // carry over.
        PlayTimeData.IsMainSongOn = 1;
        ScoreSystem.Reset();
        Popup<InfoPopUp>("InfoPopup");
        Popup<ErrorPopUp>("ErrorPopup");
        Popup<QuitPopup>("QuitPopup");
        Popup<CreditPopUp>("Credit");
        Popup<LoadingPopup>("Loading");
    }

    // The app started again on this device: fresh engine and game objects; saved prefs and files stay.
    static void Restart()
    {
        // The device id is put back after the reset, so the restarted app logs in as the same
        // device.
        string device = EngineHost.DeviceId;
        EngineHost.Reset();
        EngineHost.DeviceId = device;
        LayoutController.ClearLayouts();
        EngineHost.Build<Camera>(new GameObject("Main Camera"));
        Popups();
    }

    static MainMenuScene Menu(Func<bool> until = null)
    {
        MainMenuScene menu = EngineHost.Build<MainMenuScene>(new GameObject("MainMenuScene"));
        LoadManager load = LoadManager.Instance;
        EngineHost.Frame();
        // The default wait always needs the song book. Money packs and daily challenges are only
        // awaited online, because OfflineMode short-circuits the rest.
        Run(until ?? (() => load.IsLoaded_SongBook && (PlayerInfo.OfflineMode || load.IsLoadedMoneyPack && load.IsLoaded_DailyChallenge)));
        return menu;
    }

    MainMenuScene Online(Func<bool> until = null)
    {
        // Step is set before StartUp so the login reply carries it; the next assert checks that
        // start-up then reaches MainMenu_New.
        Server.Device(EngineHost.DeviceId).Step = 3;
        StartUp();
        Assert.Equal("MainMenu_New", EngineHost.LoadedScene);
        return Menu(until);
    }

    static bool ThemePlays()
    {
        // True if any AudioSource on the SoundManager plays a clip whose name ends in MainTheme.
        return SoundManager.Instance.GetComponents<AudioSource>().Any(a => a.clip.name.EndsWith("MainTheme") && a.isPlaying);
    }

    /// <summary>
    /// The name of the layout on top, whether a popup or a scene.
    /// </summary>
    static string Top { get { return LayoutController.GetCurrentLayout().Name; } }

    [Fact]
    public void MainMenuLoadsTheCatalogueAndItsButtonsLeadOn()
    {
        MainMenuScene menu = Online();
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        Contents c = Contents.Instance;
        Assert.Equal(3, Enumerable.Range(0, 9).Count(i => PlayerPrefs.HasKey("Type" + i)));
        Assert.Equal(3 + 3, c.GetCategoryCount());
        // Only ids 0 to 8 are probed, so these counts cover just that range of the seeded
        // catalogue.
        Assert.Equal(5, Enumerable.Range(0, 9).Count(id => c.SearchSongByID(id) != null));
        Assert.Equal(7, c.GetDailyChallengesCount());
        Assert.Equal(4, c.GetMoneyPackCount());
        Assert.False(menu.DailyChallengeNotification.activeSelf);
        menu.LoadCredit();
        Assert.Equal("Credit", Top);
        foreach (var (click, scene) in new (Action, string)[] { (menu.LoadSongBookScene, "SongBook"), (menu.LoadDailyChallengeScene, "DailyChallenge"),
            (menu.LoadPurchasePackScene, "Store"), (menu.LoadAchivement, "Achievement") })
        {
            // One frame lets the requested scene load before LoadedScene is read.
            click();
            EngineHost.Frame();
            Assert.Equal(scene, EngineHost.LoadedScene);
        }
        Popup<AccountMenuPhone>("AccountMenuPhone");
        menu.LoadSignUP();
        Assert.Equal("AccountMenuPhone", Top);
    }

    [Fact]
    public void ATypeImageThatCannotBeDownloadedIsReportedToTheType()
    {
        // A missing type image must be logged as "Download Texture Failed"; the log callback
        // collects every message for that check.
        Server.Types[0].Image = "files/missing.png";
        Server.Device(EngineHost.DeviceId).Step = 3;
        StartUp();
        string log = "";
        Application.RegisterLogCallback((text, trace, type) => log += text + "\n");
        Menu();
        Assert.Contains("Download Texture Failed", log);
    }

    [Fact]
    public void LoadingRetriesTenTimesThenTheErrorPopupQuits()
    {
        // Both requests fail on every try. After ten tries each, the ErrorPopup is on top with
        // Error_MoneyPack set, and closing it quits the app.
        Server.Fail["song/songtypes"] = Server.Fail["shop/marketitems"] = 0;
        Online(() => Top == "ErrorPopup" && LoadManager.Instance.Error_MoneyPack);
        EngineHost.Frame();
        Assert.Equal(10, Server.Fail["song/songtypes"]);
        Assert.Equal(10, Server.Fail["shop/marketitems"]);
        global::Popup.CurrentPopup.GetComponent<ErrorPopUp>().Close();
        Assert.True(EngineHost.QuitCalled);
    }

    [Fact]
    public void AServerMessageShowsOnceAndNotAfterARestart()
    {
        string gift = Language.GetSentence(Sentence.Attention);
        Online();
        // The popups are closed in stacking order: the second server message, the first, then the
        // Attention note. After a restart only the note appears again.
        foreach (string title in new[] { (string)Server.Messages[1]["Title"], (string)Server.Messages[0]["Title"], gift })
            CloseInfo(title);
        Assert.Equal(UIStates.Main, LayoutController.GetCurrentLayout().State);
        Restart();
        Online();
        CloseInfo(gift);
        Assert.Equal(UIStates.Main, LayoutController.GetCurrentLayout().State);
    }

    static void CloseInfo(string title)
    {
        // Reads the InfoPopUp on top, checks its title in visual order and closes it.
        InfoPopUp info = LayoutController.GetCurrentLayout().Element.GetComponent<InfoPopUp>();
        Assert.Equal(NBidi.NBidi.LogicalToVisual(title), info.Title.text);
        info.OnClick();
    }

    [Fact]
    public void TheMusicSwitchIsKeptAcrossARestart()
    {
        MainMenuScene menu = Online();
        Assert.True(ThemePlays());
        // OnSoundClick stops the theme. The switch is saved, so after Restart the theme stays off
        // and the button shows the SoundOff sprite.
        menu.OnSoundClick();
        Assert.False(ThemePlays());
        SettingButton setting = EngineHost.Build<SettingButton>(new GameObject("SettingButton"));
        // Two clicks fire the Open trigger and then the Close trigger.
        setting.OnClick();
        setting.OnClick();
        Assert.Equal(new[] { "Open", "Close" }, setting.CreditsAnim.Triggers);
        Popup<PureInfoPopup>("PureInfoPopup");
        LevelBar level = EngineHost.Build<LevelBar>(new GameObject("LevelBar"));
        // The level bar click opens a PureInfoPopup with LevelPromotionInfo; the frame lets it
        // become current.
        level.OnClickLevelBar();
        EngineHost.Frame();
        Assert.Equal(0.05f, level.bar.localScale.x, 3);   // an empty bar shows 5%
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.LevelPromotionInfo)), global::Popup.CurrentPopup.GetComponent<PureInfoPopup>().Message.text);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        Restart();
        menu = Online();
        Assert.False(ThemePlays());
        Assert.Equal("Textures/SoundOff", menu.SoundBtn.sprite.name);
    }

    [Fact]
    public void CreditsSwapTheMusicAndCloseAfterThirtySeconds()
    {
        Online().LoadCredit();
        // After 29*60 frames the credits are still up and the theme is silent. The next 2*60
        // frames pass the close, leaving the InfoPopup on top with the theme back.
        EngineHost.Frames(29 * 60);
        Assert.Equal("Credit", Top);
        Assert.False(ThemePlays());
        EngineHost.Frames(2 * 60);
        Assert.Equal("InfoPopup", Top);
        Assert.True(ThemePlays());
    }

    static void Back()
    {
        // Escape is handled on the next frame.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
    }

    [Fact]
    public void TheBackKeyClosesPopupsThenAsksToQuitAndYesQuits()
    {
        Online();
        for (int i = 0; i < 3; i++) Back();	// the phone-gift note and the two server messages
        Assert.Equal(UIStates.Main, LayoutController.GetCurrentLayout().State);
        // With the popups gone, Back opens QuitPopup, the next Back closes it, and a third opens
        // it again, where Yes quits.
        Back();
        Assert.Equal("QuitPopup", Top);
        Back();
        Assert.Equal(UIStates.Main, LayoutController.GetCurrentLayout().State);
        Back();
        LayoutController.GetCurrentLayout().Element.GetComponent<QuitPopup>().OnYesClick();
        Assert.True(EngineHost.QuitCalled);
    }

    [Fact]
    public void RetryThenOfflineListsTheSongPlayedOnlineAndTheStoreRefuses()
    {
        Online();
        // Song 5 is picked through the Difficulty popup while online before the restart.
        PlayTimeData.SongID = 5;
        Popup<DifficultyPopup>("Difficulty");
        global::Popup.Show("Difficulty");
        global::Popup.CurrentPopup.GetComponent<DifficultyPopup>().OnClick(1);
        Restart();
        PlayerInfo.SetNullInfo();	// a new process knows nothing of the last player
        // With login failing, StartUp stops at Retry. One retry makes two failed tries and enables
        // Offline.
        Server.Fail["account/loginviaudid/"] = 0;
        StartUpScene startUp = StartUp();
        startUp.OnClickTryAgain();
        Assert.True(Run(() => Server.Fail["account/loginviaudid/"] == 2 && startUp.OfflineButton.interactable));
        startUp.OnClickPlayOffline();
        Assert.True(Run(() => EngineHost.LoadedScene == "MainMenu_New"));
        MainMenuScene menu = Menu();
        // Offline, the player has 100 gold and song 0 listed, and the store refuses with
        // NoPurchaseCoinInOffline.
        Assert.Equal(100, PlayerInfo.Gold);
        Assert.True(Contents.Instance.IsInMySongList(0));
        Assert.Equal("Evening Tune", Contents.Instance.SearchSongByID(0).Name);
        menu.LoadPurchasePackScene();
        EngineHost.Frame();
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoPurchaseCoinInOffline)), global::Popup.CurrentPopup.GetComponent<ErrorPopUp>().message.text);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }
}
