using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyChallengeTests : GameTest
{
    LoadManager Loads { get { return MonoBehaviourSingleton<LoadManager>.Instance; } }
    /// <summary>
    /// The server record for the seeded device; gold and attempt counts are asserted on it.
    /// </summary>
    ServerStandIn.Player Sara { get { return Server.Devices["seed-device-sara"]; } }

    // Sara logged in with the popups of these jobs, and the main menu's loads started.
    void LogIn(int gold = 500)
    {
        // This must be set before StartUp so login uses the seeded account.
        EngineHost.DeviceId = "seed-device-sara";
        Sara.Gold = gold;
        StartUp();
        Popup<ErrorPopUp>("ErrorPopup");
        Popup<NoMoneyPopup>("NoMoney");
        Popup<AddCoinInfoPopup>("AddCoinInfoPopUp");
        Popup<InstrumentPopup>("ChooseInstrument");
        Popup<DailyChallengeTryPopup>("DailyChallengeTryPopup");
        Popup<StartChallenge>("StartChallenegeConfirm");
        // Attempt passes through the download popup, so its prefab is registered.
        DownloadSongPrefab();
        Loads.LoadAll();    // as the main menu does
    }

    // The DailyChallenge scene as its scene file holds it, run until today's leaderboard shows (unless not listed).
    static DailyChallengeScene Scene(bool listed = true)
    {
        GameObject root = new GameObject("DailyChallenge");
        // The root stays inactive until every part below is attached; it is activated only at the
        // end.
        root.SetActive(false);
        DailyChallengeScene scene = EngineHost.Build<DailyChallengeScene>(root);
        scene.songButtonContent.gameObject.AddComponent<Button>();
        GameObject view = new GameObject("View");
        view.transform.SetParent(root.transform, false);
        view.AddComponent<InfiniteScrollRect>();
        // NameList sits under a View carrying the InfiniteScrollRect, with a 600 by 800 size and
        // room for six items.
        scene.NameList.transform.SetParent(view.transform, false);
        scene.NameList.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 800);
        scene.NameList.listContentGroup = Menu.DaillyChallengeMenu;
        scene.NameList.itemCount = 6;
        GameObject row = EngineHost.CreatePrefab("Prefabs/DailyChallenge/Row");
        row.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 50);
        EngineHost.Build<DailyChallengeButtonContent>(row).Type = PrefabType.DailyChallengeButton;
        // Only slot 0 is used; every leaderboard row is a DailyChallengeButton.
        scene.NameList.prefabs = new[] { row, null, null, null };
        EngineHost.Build<CoinBar>(new GameObject("CoinBar")).transform.SetParent(root.transform, false);
        root.SetActive(true);
        // Tests whose loads are made to fail get the scene back at once, because no rows would
        // appear.
        if (!listed) return scene;
        Assert.True(Run(() => scene.NameList.GetNumberOfItems() > 0), string.Join("\n", EngineHost.Errors));
        // One more frame lets the player's own card and the countdown update after the rows
        // arrive.
        EngineHost.Frame();
        return scene;
    }

    /// <summary>
    /// Sentences are compared in visual order, because labels show them that way.
    /// </summary>
    static string V(Sentence s) { return NBidi.NBidi.LogicalToVisual(Language.GetSentence(s)); }

    static T Shown<T>() where T : Component
    {
        // One frame lets a popup that was just opened become CurrentPopup.
        EngineHost.Frame();
        return global::Popup.CurrentPopup.GetComponent<T>();
    }

    static string[] Rows(DailyChallengeScene scene)
    {
        // Each row becomes "rank name score", for example "1 nima 640".
        return Enumerable.Range(0, scene.NameList.GetNumberOfItems()).Select(i => scene.NameList.GetElementAt(i).GetComponent<DailyChallengeButtonContent>())
            .Select(r => r.Index.text + " " + r.Name.text + " " + r.Score.text).ToArray();
    }

    [Fact]
    public void SceneShowsEachDaysChallengeLeaderboardRankAndCountdown()
    {
        LogIn();
        DailyChallengeScene scene = Scene();
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Server.Song(1).Name), scene.songButtonContent.songName.text);
        Assert.Equal(new[] { "1 nima 640", "2 leila 410" }, Rows(scene));
        // The seeded player has no entry for today, so their card shows FailedToParticipate.
        // PreviousBtn is hidden because today is the newest challenge.
        Assert.Equal(V(Sentence.FailedToParticipate), scene.playerChallengeInfo.Name.text);
        Assert.Matches("[1-9]", scene.RemainedTime.text);
        Assert.False(scene.PreviousBtn.activeSelf);

        // A step of +1 goes one day back, to challenge 16 on song 3. There the player is second
        // with 610, the countdown is empty and the claim button shows.
        scene.OnClickNextButton(1);
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Server.Song(3).Name), scene.songButtonContent.songName.text);
        Assert.Equal(new[] { "1 leila 700", "2 sara 610", "3 nima 520", "4 reza 90" }, Rows(scene));
        Assert.Equal(("2", "610"), (scene.playerChallengeInfo.Index.text, scene.playerChallengeInfo.Score.text));
        Assert.Equal(V(Sentence.TimeFinished), scene.CardText.text);
        Assert.Equal("", scene.RemainedTime.text);
        Assert.True(scene.PreviousBtn.activeSelf && scene.NextBtn.activeSelf && scene.ClaimButton.gameObject.activeSelf);

        for (int i = 0; i < 3; i++) scene.OnClickNextButton(1);   // challenge 13: nobody played it
        Assert.Equal(V(Sentence.NoRecords), scene.ListMessage.text);
        Assert.Equal(0, scene.NameList.GetNumberOfItems());
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    // Today's card through the download, instrument and attempt popups (challenge 17 costs 20 coins per attempt).
    static DailyChallengeTryPopup Attempt(DailyChallengeScene scene)
    {
        // Clicking the card starts the download, and the instrument popup opens only when it
        // finishes; choosing an instrument opens the attempt popup.
        scene.songButtonContent.GetComponent<Button>().onClick.Invoke();
        Assert.True(Run(() => global::Popup.Name == "ChooseInstrument"));
        Shown<InstrumentPopup>().OnClick();
        return Shown<DailyChallengeTryPopup>();
    }

    [Fact]
    public void TodaysChallengeTakesTheAttemptCostLoadsTheGameAtHardAndTheSavedScoreIsListed()
    {
        Sara.Songs.Remove(1);   // today's song never played
        // Ten coins is below the 20-coin price, so paying opens NoMoney instead of starting.
        LogIn(10);
        DailyChallengeScene scene = Scene();
        DailyChallengeTryPopup pay = Attempt(scene);
        Assert.Equal("20", pay.PriceText.text);
        pay.Onclick();
        Assert.Equal("NoMoney", global::Popup.Name);
        Shown<NoMoneyPopup>().Close();

        Sara.Gold = 500;
        // The client's gold is set separately from the server's, so both are set.
        PlayerInfo.SetGold(500);    // as after buying coins
        // A paid attempt goes through the confirm popup to the Game scene. It takes 20 on both
        // sides (500 to 480), counts one attempt and plays song 1 at Hard.
        Attempt(scene).Onclick();
        Assert.Equal("StartChallenegeConfirm", global::Popup.Name);
        Assert.True(Run(() => EngineHost.LoadedScene == "Game"));
        Assert.Equal((480, 480, 1), (Sara.Gold, PlayerInfo.Gold, Sara.Challenges[17].Attempts));
        Assert.Equal((1, DifficultyLevel.Hard), (PlayTimeData.SongID, PlayTimeData.DifficultyLevel));

        // Every note played: the game's end saves the score with challenge/record/save.
        PlayTests.PlayAll(PlayTests.Scene());
        ResultScreenPopup result = PlayTests.Result();
        // After a challenge game the result screen hides Again, and the reopened scene lists the
        // player third with 34, with TryAgain shown.
        Assert.Equal(("34", false), (result.score.text, result.Again.activeSelf));
        scene = Scene();
        Assert.Equal(new[] { "1 nima 640", "2 leila 410", "3 sara 34" }, Rows(scene));
        Assert.Equal(("3", "34"), (scene.playerChallengeInfo.Index.text, scene.playerChallengeInfo.Score.text));
        Assert.True(scene.TryAgainButton.activeSelf);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    [Fact]
    public void ClaimingAPastChallengesRewardAddsItOnce()
    {
        LogIn();
        DailyChallengeScene scene = Scene();
        scene.OnClickNextButton(1);     // challenge 16: sara is second
        // Second place on day 16 pays 10 (500 to 510) and hides the claim button. A second claim
        // brings AlreadyClaimedGift and leaves gold unchanged.
        scene.ClaimForReward();
        Assert.True(Run(() => global::Popup.Name == "AddCoinInfoPopUp"));
        Assert.Equal((510, 510), (Sara.Gold, PlayerInfo.Gold));
        Assert.False(scene.ClaimButton.gameObject.activeSelf);
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.CoinsAdded).Replace("%s", "10")), Shown<AddCoinInfoPopup>().Message.text);
        global::Popup.CurrentPopup.GetComponent<AddCoinInfoPopup>().Close();

        scene.ClaimForReward();
        Assert.True(Run(() => global::Popup.Name == "ErrorPopup"));
        Assert.Equal(V(Sentence.AlreadyClaimedGift), Shown<ErrorPopUp>().message.text);
        Assert.Equal((510, 510), (Sara.Gold, PlayerInfo.Gold));
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    [Fact]
    public void WhenTheDayEndsTheSceneReloadsWithTheNewDaysChallenge()
    {
        LogIn();
        Scene();
        // Putting challenge 18 first in the server's list starts a new day there.
        Server.Challenges.Insert(0, new ServerStandIn.Challenge { Id = 18, SongId = 5 });
        EngineHost.Frame(86400);    // the countdown runs out
        // When the countdown ends, the DailyChallenge scene is loaded again.
        Assert.Equal("DailyChallenge", EngineHost.LoadedScene);
        DailyChallengeScene scene = Scene();
        Assert.Equal(V(Sentence.TimeFinished), scene.CardText.text);   // stays on yesterday's challenge 17
        Assert.Equal(new[] { "1 nima 640", "2 leila 410" }, Rows(scene));
        // A step of -1 goes toward newer days: challenge 18 on song 5, with no records yet and
        // PreviousBtn hidden because it is now the newest.
        scene.OnClickNextButton(-1);
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Server.Song(5).Name), scene.songButtonContent.songName.text);
        Assert.Equal(V(Sentence.NoRecords), scene.ListMessage.text);
        Assert.False(scene.PreviousBtn.activeSelf);
        Assert.Equal(18, Contents.Instance.GetTodaysChallengeID());
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    [Fact]
    public void ChallengeLoadsAreTriedTheLimitTimesThenReportedAndLoadAgainLater()
    {
        string list = "challenge", one = "challenge/challenge/{token}/{id}";
        Server.Fail[list] = 0;
        LogIn();
        Assert.True(Run(() => Loads.Error_DailyChallenge));
        Assert.Equal(Constants.ContentsMaxTryCount, Server.Fail[list]);

        lock (Server) { Server.Fail.Remove(list); Server.Fail[one] = 0; }
        DailyChallengeScene scene = Scene(false);   // loads again while Error_DailyChallenge is set
        // The scene's own reload tries challenge 1's details up to the limit and then marks them
        // Error.
        Assert.True(Run(() => Contents.Instance.GetChallengeInfo(1) != null && Contents.Instance.GetChallengeInfo(1).RequsetState == RequsetState.Error));
        Assert.Equal(Constants.ContentsMaxTryCount, Server.Fail[one]);

        lock (Server) Server.Fail.Remove(one);
        // With failures off, a fresh load fills the list. Challenge 1 has 4 entries and challenge
        // 2 has 1, and the total matches the server's, so repeated loads add no duplicate
        // challenges.
        Loads.LoadDailyChallengeContent();
        Assert.True(Run(() => scene.NameList.GetNumberOfItems() > 0));
        Assert.Equal(new[] { 4, 1 }, Enumerable.Range(1, 2).Select(i => Contents.Instance.GetChallengeInfo(i).Count));
        Assert.Equal(Server.Challenges.Count, Contents.Instance.GetDailyChallengesCount());   // each listed once
    }

    [Fact]
    public void AfterSigningInAsAnotherPlayerAnEmptyLeaderboardDoesNotHideTheNextOnes()
    {
        LogIn();
        Scene();
        // Resetting for a new player and ending the day makes the scene load again.
        Contents.Instance.OnNewPlayerLogInDaillyChallengeReset();   // what SignIn does for another player
        Contents.Instance.SetEndOfDay();
        Assert.True(Run(() => EngineHost.LoadedScene == "DailyChallenge"));
        DailyChallengeScene scene = Scene();
        // The rank is fetched again for challenge 13. The test waits for that fetch to finish
        // before it checks NoRecords.
        for (int i = 0; i < 4; i++) scene.OnClickNextButton(1);    // challenge 13, its rank fetched again
        Assert.True(Run(() => Contents.Instance.GetChallengeInfo(4).RequsetState == RequsetState.Done));
        EngineHost.Frame();
        Assert.Equal(V(Sentence.NoRecords), scene.ListMessage.text);
        // Three steps forward return to challenge 16, whose four rows show even though the board
        // before it was empty.
        scene.OnClickNextButton(-3);
        Assert.Equal(new[] { "1 leila 700", "2 sara 610", "3 nima 520", "4 reza 90" }, Rows(scene));
    }

    [Fact]
    public void AStartTheServerKeepsRefusingEndsInAnErrorPopup()
    {
        LogIn();
        DailyChallengeScene scene = Scene();
        // The client still offers challenge 17 after the server has moved on, so the start is
        // refused. The ErrorPopup shows ErrorChallengeInitialization and no coins are taken (500
        // stays).
        Server.Challenges.Insert(0, new ServerStandIn.Challenge { Id = 18, SongId = 5 });   // the server's day has moved on
        Attempt(scene).Onclick();
        Assert.True(Run(() => global::Popup.Name == "ErrorPopup"));
        Assert.Equal(V(Sentence.ErrorChallengeInitialization), Shown<ErrorPopUp>().message.text);
        Assert.Equal((500, 500), (Sara.Gold, PlayerInfo.Gold));
    }
}
