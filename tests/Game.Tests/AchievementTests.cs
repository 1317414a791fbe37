using ServerStandIn;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
    // A logged-in player (3 stars on song 1) whose song book is loaded, as the main menu leaves it.
    Player LogIn(System.Action<Player> set = null)
    {
        Player p = Server.Device(EngineHost.DeviceId);
        p.Step = 3;
        p.Songs[1] = new SongRecord { Plays = 1, Stars = new[] { 3, 0, 0 } };
        // The callback runs after the defaults, so a test can override them. For example,
        // QuestReadyAt one hour ahead keeps the daily quest on its countdown.
        if (set != null) set(p);
        StartUp();
        // No main menu is built here, so the song book load is started by hand; the assert fails
        // the test if it is not done within Run's default 3000 frames.
        MonoBehaviourSingleton<LoadManager>.Instance.LoadSongBookContent();
        Assert.True(Run(() => MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook));
        return p;
    }

    static GameObject Item<T>(PrefabType type) where T : ButtonContent
    {
        GameObject prefab = EngineHost.CreatePrefab("Items/" + type);
        // The content's Type is set to the type the prefab is named after, and the RectTransform
        // gives each item a 100 by 100 size.
        EngineHost.Build<T>(prefab).Type = type;
        prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        return prefab;
    }

    // The Achievement scene with its coin bar and popups, run until the list is built.
    AchievementScene Scene()
    {
        Popup<AchievementDescription>("AchievementDescription");
        Popup<AddCoinInfoPopup>("AddCoinInfoPopUp");
        EngineHost.Build<CoinBar>(new GameObject("CoinBar"));
        AchievementScene scene = EngineHost.Build<AchievementScene>(new GameObject("AchievementScene"));
        scene.list.listContentGroup = Menu.AchivementMenu;
        scene.list.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
        // Slot 0 holds title rows and slot 1 achievement rows; the third slot is left null.
        scene.list.prefabs = new[] { Item<TitleButtonContent>(PrefabType.TitleButton), Item<AchievementButtonContent>(PrefabType.AchivementButton), null };
        // The list fills over frames, so this waits until at least one row exists before a test
        // reads indexes.
        Assert.True(Run(() => scene.list.GetNumberOfItems() > 0));
        return scene;
    }

    static AchievementButtonContent Button(AchievementScene scene, int index)
    {
        return scene.list.GetElementAt(index).GetComponent<AchievementButtonContent>();
    }

    // Opens the achievement's description and presses Claim; returns the popup.
    static AchievementDescription Claim(AchievementButtonContent button)
    {
        button.GetButtonInfo().onClick.Invoke();
        // One frame lets the description popup opened by onClick become CurrentPopup.
        EngineHost.Frame();
        AchievementDescription d = global::Popup.CurrentPopup.GetComponent<AchievementDescription>();
        d.OnClaimClick();
        // Stops when the description has closed (a granted claim moves on to the coin popup) or
        // Claim is enabled again (a refused claim). The result is not asserted, because each
        // caller checks the outcome itself.
        Run(() => global::Popup.Name != "AchievementDescription" || d.ClaimBtn.interactable);
        return d;
    }

    [Fact]
    public void ListsAchievementsAndClaimsAReachedOne()
    {
        Player p = LogIn(x => x.QuestReadyAt = System.DateTime.UtcNow.AddHours(1));
        AchievementScene scene = Scene();
        // The seeded data gives seven rows, titles included. Below, row 1 is the daily quest, rows
        // 3 and 5 are the star achievements and row 4 is unreached.
        Assert.Equal(7, scene.list.GetNumberOfItems());
        AchievementButtonContent quest = Button(scene, 1), star = Button(scene, 3);
        EngineHost.Frame();
        Assert.True(quest.Timer.gameObject.activeSelf);
        Assert.False(quest.GetButtonInfo().interactable);
        Assert.StartsWith("00:59:", quest.Timer.text);
        // A full arc marks a reached achievement; row 5 is halfway, at 0.5.
        Assert.Equal(1f, star.Arc.fillAmount);
        Assert.Equal(0.5f, Button(scene, 5).Arc.fillAmount);

        // Row 3 maps to server id 101. Claiming it takes gold from 100 to 120 on both sides,
        // records 101 in the server's Claimed list and shows the tick.
        Claim(star);
        Assert.Equal("AddCoinInfoPopUp", global::Popup.Name);
        EngineHost.Frame();
        Assert.Contains("20", global::Popup.CurrentPopup.GetComponent<AddCoinInfoPopup>().Message.text);
        Assert.Equal(120, p.Gold);
        Assert.Equal(120, PlayerInfo.Gold);
        Assert.Contains(101, p.Claimed);
        Assert.True(star.Tick.gameObject.activeSelf);
        Assert.Equal(GiftStatus.Claimed, Achievements.GetAchivementFromList(3).GiftState);
        CoinBar bar = PlayTimeData.CoinBar;
        // The coin bar's text catches up over frames, so the test waits for it.
        Assert.True(Run(() => bar.coinText.text == "120"));
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    [Fact]
    public void AClaimTheServerRefusesOrAnUnreachedOneGivesNoCoins()
    {
        Player p = LogIn();
        AchievementScene scene = Scene();
        // With 101 already in Claimed the server refuses row 3. The description then shows
        // NoServerContact, keeps Claim enabled, and gold stays at 100.
        p.Claimed.Add(101);
        AchievementDescription d = Claim(Button(scene, 3));
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoServerContact)), d.Error.text);
        Assert.True(d.ClaimBtn.interactable);
        Assert.Equal(100, p.Gold);
        Assert.Equal(100, PlayerInfo.Gold);
        d.Close();

        // Row 4 is not reached, so its description opens with Claim disabled.
        Button(scene, 4).GetButtonInfo().onClick.Invoke();
        EngineHost.Frame();
        Assert.False(global::Popup.CurrentPopup.GetComponent<AchievementDescription>().ClaimBtn.interactable);
    }

    [Fact]
    public void AClaimedCategoryQuestStartsTheNextCategoryFromTheServer()
    {
        // QuestLeft 0 makes the daily quest claimable at once.
        Player p = LogIn(x => x.QuestLeft = 0);
        AchievementScene scene = Scene();
        AchievementButtonContent quest = Button(scene, 1);
        Assert.Equal(GiftStatus.Claimable, Achievements.GetDailyQuestAchievement().GiftState);
        // The claim pays 50 (100 to 150) and the server moves QuestCategory to 2. The client's
        // quest node then has ID 2 and is NotCompleted, and the same row shows category 2's name
        // with its timer running.
        Claim(quest);
        Assert.Equal(150, p.Gold);
        Assert.Equal(150, PlayerInfo.Gold);
        Assert.Equal(2, p.QuestCategory);
        AchievementNode next = Achievements.GetDailyQuestAchievement();
        Assert.Equal(2, next.ID);
        Assert.Equal(GiftStatus.NotCompleted, next.GiftState);
        Assert.Contains(NBidi.NBidi.LogicalToVisual(MonoBehaviourSingleton<Contents>.Instance.GetCategoryNameByID(2)), quest.text.text);
        Assert.True(quest.Timer.gameObject.activeSelf);
        Assert.False(quest.GetButtonInfo().interactable);
    }

    // The end of a game that took the player from level 1 to 5, as EndGame takes record/commit's reply.
    AchievementReachedPopup EndGame(Player p)
    {
        Popup<AchievementReachedPopup>("AchievementReachedPopup");
        Popup<AchievementDescription>("AchievementDescription");
        Popup<AddCoinInfoPopup>("AddCoinInfoPopUp");
        Popup<ErrorPopUp>("ErrorPopup");
        Popup<ResultScreenPopup>("ResultScreen_rtl");
        LayoutController.LoadNewScene(SceneState.Game, EngineHost.Build<CoinBar>(new GameObject("Game")).gameObject);
        // ScoreSystem is reset so no earlier game's XP counts. The same 3100 XP is then set on the
        // server record and in the score system, so the two agree.
        ScoreSystem.Reset();
        p.Xp = 3100;
        ScoreSystem.TotalXp.Add(3100);
        ScoreSystem.SetBonus(new[] { 3000, 4500 }, p.Gold, 5);
        // Confirms that the setup produced reached achievements before the popup is shown.
        Assert.True(ScoreSystem.IsThereAnyAchievement());
        global::Popup.Show("AchievementReachedPopup");
        EngineHost.Frame();
        // The shown popup registers itself in PlayTimeData, and that is where the test finds it.
        return PlayTimeData.AchievementReachedscene;
    }

    [Fact]
    public void ReachedAchievementsShowBeforeTheResultScreen()
    {
        Player p = LogIn(x => x.QuestReadyAt = System.DateTime.UtcNow.AddHours(1));
        AchievementReachedPopup popup = EndGame(p);
        AchievementButtonContent shown = popup.achievmentObject.achievementButton;
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Achievements.GetAchivementFromList(5).Name), shown.text.text);
        // The first shown entry is list item 5. Claiming it pays 30 (100 to 130), and closing the
        // coin popup loads item 6 into the same button.
        Claim(shown);
        Assert.Equal(130, p.Gold);
        Assert.Equal(130, PlayerInfo.Gold);
        global::Popup.CurrentPopup.GetComponent<AddCoinInfoPopup>().Close();
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Achievements.GetAchivementFromList(6).Name), shown.text.text);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        popup.achievmentObject.OnNextClick();
        Assert.Equal("ResultScreen_rtl", global::Popup.Name);
    }

    [Fact]
    public void AClaimRefusedAfterAGameGoesOnToTheNextAchievement()
    {
        Player p = LogIn(x => x.QuestReadyAt = System.DateTime.UtcNow.AddHours(1));
        AchievementReachedPopup popup = EndGame(p);
        // Adding 201 to Claimed makes the server refuse item 5. After a game this opens ErrorPopup
        // rather than the description's error line, yet the button still moves on to item 6.
        p.Claimed.Add(201);
        Claim(popup.achievmentObject.achievementButton);
        Assert.Equal("ErrorPopup", global::Popup.Name);
        EngineHost.Frame();
        global::Popup.CurrentPopup.GetComponent<ErrorPopUp>().Close();
        Assert.Equal("ErrorPopup", global::Popup.Name);
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Achievements.GetAchivementFromList(6).Name), popup.achievmentObject.achievementButton.text.text);
    }
}
