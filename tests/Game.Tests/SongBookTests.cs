/*
 * Drives the song book screen through EngineHost against the ServerStandIn server. Open logs a
 * device in with a given gold balance, loads the song book content, and registers the popups. It
 * then builds the scene's lists, rows and search bar by hand under an inactive root, activates it,
 * and waits until the content shows. Ui, Row, List and Board are the building blocks. Tests click
 * rows through their buttons' onClick, take the popup that opens with Shown, and compare labels,
 * prices, stars and coins with the server's record and PlayerInfo. Text is compared after NBidi's
 * logical-to-visual reordering, as the labels show it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SongBookTests : GameTest
{
    // Sara (seed: level 2, owns songs 1 and 2) logged in, and the SongBook scene as its scene file holds it, run until its content shows.
    SongBookScene Open(int gold = 500, string device = "seed-device-sara")
    {
        EngineHost.DeviceId = device;
        // Gold is set on the server before StartUp so the login reads it.
        Server.Device(device).Gold = gold;
        StartUp();
        MonoBehaviourSingleton<LoadManager>.Instance.LoadSongBookContent();    // as the main menu does
        DownloadSongPrefab();
        InstrumentPopup instruments = Popup<InstrumentPopup>("ChooseInstrument");
        // One instrument button prefab fills the instrument list's first slot, and List pads the
        // rest with null.
        HorizontalScrollList insList = List<HorizontalScrollList>(instruments.transform, Menu.InstrumentMenu, 400, 100, Row<InstrumentButtonContent>(PrefabType.InstrumentButton, 100, 100));
        insList.gameObject.AddComponent<SingleSelectScrollList>();
        Board(Popup<DifficultyPopup>("Difficulty").difficultyBoard);
        Popup<LoadingPopup>("Loading");
        Popup<ErrorPopUp>("ErrorPopup");
        Popup<MusicPurchasePopup>("MusicPurchaseConfirm");
        Popup<LevelMusicUnlockPopup>("LevelMusicUnlockPopup");
        Popup<NoMoneyPopup>("NoMoney");
        Popup<RealMoneyPurchase>("RealMoney");

        // The root stays inactive while every field is assigned and is activated only at the end,
        // so the scene starts with all its parts in place.
        GameObject root = new GameObject("SongBook");
        root.SetActive(false);
        SongBookScene scene = root.AddComponent<SongBookScene>();
        scene.Repository = Ui("Repository", root.transform, 0, 0);
        scene.loading = Ui("loading", root.transform, 0, 0);
        scene.title = EngineHost.Build<TitleButtonContent>(Ui("title", root.transform, 600, 50)).gameObject;
        EngineHost.Build<CoinBar>(Ui("CoinBar", root.transform, 100, 50));
        // Row prefabs in slot order: song, title, no-item, and an empty fourth slot.
        GameObject[] rows = { Row<SongButtonContent>(PrefabType.SongButton, 600, 100), Row<TitleButtonContent>(PrefabType.TitleButton, 600, 50), Row<ButtonContent>(PrefabType.NoItem, 600, 50), null };
        Board(rows[0].GetComponent<SongButtonContent>().difficultyBoard);
        // The cards list lives under an InfiniteScrollRect object named Cards, so its parent is
        // the scroll view that is scaled below.
        scene.cardList = List<VerticalInfiniteScrollList>(Ui("Cards", root.transform, 600, 800).AddComponent<InfiniteScrollRect>().transform, Menu.SongMenu, 600, 800, rows);
        scene.cardList.itemCount = 6;
        // Padding of 0.05 on each side leaves song rows at 1 - 2 x 0.05 = 0.9 of the list's width.
        scene.cardList.padding = 0.05f;
        scene.cardList.transform.parent.localScale = new Vector3(0.5f, 0.5f, 1);    // the scroll view is scaled in the scene
        scene.categoryList = List<HorizontalScrollList>(root.transform, Menu.TitleMenu, 600, 50, Row<CategoryButtonContent>(PrefabType.CategoryButton, 100, 50));
        scene.categoryList.gameObject.AddComponent<SingleSelectScrollList>();
        scene.Search = Ui("Search", root.transform, 600, 800).AddComponent<SearchBar>();
        scene.Search.MainList = scene.cardList;
        // The search swaps between the original list's scroll view and the results object.
        scene.Search.originalListObject = scene.cardList.transform.parent.gameObject;
        scene.Search.searchListObject = Ui("Results", scene.Search.transform, 600, 800);
        scene.Search.searchListObject.AddComponent<InfiniteScrollRect>();
        // Search results use only the song row prefab.
        scene.Search.list = List<VerticalInfiniteScrollList>(scene.Search.searchListObject.transform, Menu.SearchSongMenu, 600, 800, rows[0], null);
        scene.Search.list.itemCount = 6;
        scene.Search.noItem = Ui("noItem", scene.Search.transform, 600, 50);
        scene.Search.inputField = Ui("input", scene.Search.transform, 600, 50).AddComponent<InputField>();
        root.SetActive(true);
        // Waits until the title row is active and the song book is loaded.
        Assert.True(Run(() => scene.title.activeSelf && MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook));
        return scene;
    }

    static GameObject Ui(string path, Transform parent, float w, float h)
    {
        // Each '/'-separated name becomes a child of the one before, and only the last gets the
        // RectTransform and size. For example, "a/b" makes a, then b under it, and returns b.
        foreach (string name in path.Split('/'))
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(parent, false);
            parent = g.transform;
        }
        parent.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return parent.gameObject;
    }

    static GameObject Row<T>(PrefabType type, float w, float h) where T : ButtonContent
    {
        // The prefab path ends in the enum's name, for example Prefabs/SongBook/SongButton.
        GameObject p = EngineHost.CreatePrefab("Prefabs/SongBook/" + type);
        p.AddComponent<Image>();
        p.AddComponent<Button>();
        p.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        // The row's content component records which prefab type it is.
        EngineHost.Build<T>(p).Type = type;
        return p;
    }

    static T List<T>(Transform parent, Menu menu, float w, float h, params GameObject[] prefabs) where T : ScrollList
    {
        T list = Ui(menu.ToString(), parent, w, h).AddComponent<T>();
        list.listContentGroup = menu;
        // Pads the prefabs with nulls to four slots, so one prefab gives [p, null, null, null].
        // More than four would make the array size negative, which throws.
        list.prefabs = prefabs.Concat(new GameObject[4 - prefabs.Length]).ToArray();
        return list;
    }

    // Three difficulty nodes of three stars, as the star board prefab holds them.
    static void Board(DifficultyBoard board)
    {
        for (int i = 0; i < 3; i++)
        {
            // Each node and its three stars are bare UI objects under the board.
            board.nodes[i] = EngineHost.Build<DifficultyNode>(Ui("node" + i, board.transform, 0, 0));
            for (int s = 0; s < 3; s++) board.nodes[i].stars[s] = Ui("star" + s, board.nodes[i].transform, 0, 0);
        }
    }

    static T[] Items<T>(ScrollList list) where T : Component
    {
        // Returns one entry per item, in the list's order, with T taken from each.
        return Enumerable.Range(0, list.GetNumberOfItems()).Select(i => list.GetElementAt(i).GetComponent<T>()).ToArray();
    }

    static string Label(ButtonContent row)
    {
        SongButtonContent song = row as SongButtonContent;
        // Song rows are labelled by ID and other rows by title text. A row that is neither throws
        // on the cast.
        return song != null ? song.SongID.ToString() : ((TitleButtonContent)row).text.text;
    }

    /// <summary>
    /// Labels hold visual order, so expected text goes through the same reordering.
    /// </summary>
    static string V(string s) { return NBidi.NBidi.LogicalToVisual(s); }

    static void NoErrors() { Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors)); }

    // The song book moved to International: song 3 (150 coins) at row 1, song 4 (80 coins, level 3) at row 2.
    SongBookScene OpenInternational(int gold)
    {
        SongBookScene scene = Open(gold);
        // Category 4 is International.
        Items<CategoryButtonContent>(scene.categoryList)[4].button.onClick.Invoke();
        return scene;
    }

    static void Click(ScrollList list, int row)
    {
        // Invokes the row's click listeners at once, without running a frame.
        list.GetElementAt(row).GetComponent<Button>().onClick.Invoke();
    }

    static T Shown<T>() where T : Component
    {
        // One frame lets the requested popup become the current one.
        EngineHost.Frame();
        return global::Popup.CurrentPopup.GetComponent<T>();
    }

    [Fact]
    public void SongBookListsCategoriesAndSongsAndACategoryClickMovesTheList()
    {
        SongBookScene scene = Open();
        string[] names = { "آهنگ های من", "آهنگ های رایگان", "جدیدها", "بهترین", "بین المللی", "همه آهنگ ها" };
        Assert.Equal(names.Select(V), Items<CategoryButtonContent>(scene.categoryList).Select(c => c.text.text));
        // The list shows the My Songs title, songs 1 and 2, then the Free Songs title and songs 1
        // and 5.
        Assert.Equal(new[] { V(names[0]), "1", "2", V(names[1]), "1", "5" }, Items<ButtonContent>(scene.cardList).Select(Label));

        // Records the x positions of a title row and a song row, to compare after the list moves.
        float title = scene.cardList.GetElementAt(0).transform.position.x, song = scene.cardList.GetElementAt(1).transform.position.x;
        Items<CategoryButtonContent>(scene.categoryList)[4].button.onClick.Invoke();
        ButtonContent[] rows = Items<ButtonContent>(scene.cardList);
        // Shows International's songs 3, 4 and 5, then All Songs beginning with song 1.
        Assert.Equal(new[] { V(names[4]), "3", "4", "5", V(names[5]), "1" }, rows.Select(Label));
        // After the move, each row keeps the x of its kind.
        Assert.Equal(new[] { title, song, song, song, title, song }, rows.Select(r => r.transform.position.x));
        SongButtonContent song3 = (SongButtonContent)rows[1], song4 = (SongButtonContent)rows[2];
        // Song 3 shows only a price, while song 4 shows both a price and a level.
        Assert.True(song3.coinInfo.activeSelf && !song3.levelInfo.activeSelf);
        Assert.Equal("150", song3.coinNumber.text);
        Assert.True(song4.coinInfo.activeSelf && song4.levelInfo.activeSelf);
        Assert.Equal(("80", "3"), (song4.coinNumber.text, song4.levelNumber.text));
        Assert.Equal(0.9f, song3.transform.localScale.x, 0.001f);   // the list's width less its padding, at any scale of the scroll view
        // Song 4's card takes the third type color.
        Assert.Equal(UIConstants.TypeColors[2], song4.card.color);
        SongButtonContent played = (SongButtonContent)rows[5];
        Assert.True(played.difficultyBoard.gameObject.activeSelf);
        // Song 1's stars per difficulty are three, two and none.
        Assert.Equal(new[] { 3, 2, 0 }, played.difficultyBoard.nodes.Select(n => n.stars.Count(s => s.activeSelf)));
        Assert.True(played.newSong.activeSelf && !song3.newSong.activeSelf);   // song 1 is in the new-songs category
        NoErrors();
    }

    [Fact]
    public void SearchFindsSongsByPartOfTheNameAndShowsNoItemForNone()
    {
        SongBookScene scene = Open();
        scene.OnSearchClick();
        EngineHost.Frame();
        // Part of a name is enough: "Walt" finds River Waltz.
        scene.Search.inputField.text = "Walt";
        scene.Search.OnSearchClick();
        Assert.Equal(new[] { V("River Waltz") }, Items<SongButtonContent>(scene.Search.list).Select(r => r.songName.text));
        Assert.False(scene.Search.noItem.activeSelf);
        // The results replace the original list on screen.
        Assert.True(scene.Search.searchListObject.activeSelf && !scene.Search.originalListObject.activeSelf);

        scene.Search.inputField.text = "Tango";
        scene.Search.OnSearchClick();
        // A search with no match shows the no-item row and lists nothing.
        Assert.True(scene.Search.noItem.activeSelf);
        Assert.Equal(0, scene.Search.list.GetNumberOfItems());
        NoErrors();
    }

    [Fact]
    public void PlayingAFreeSongDownloadsItsMidiAndLoadsTheGame()
    {
        SongBookScene scene = Open();
        // EPiano is set first, so the piano click below is what sets the instrument.
        PlayTimeData.Instrument = Instrument.EPiano;
        Click(scene.cardList, 4);   // song 1 under Free Songs
        // The download popup shows at once on click, and the instrument choice follows when it
        // ends.
        Assert.Equal("DownloadSong", global::Popup.Name);
        Assert.True(Run(() => global::Popup.Name == "ChooseInstrument"));
        InstrumentPopup choose = Shown<InstrumentPopup>();
        HorizontalScrollList instruments = choose.transform.Find("InstrumentMenu").GetComponent<HorizontalScrollList>();
        // Both instruments are offered, piano first.
        Assert.Equal(new[] { Instrument.Piano, Instrument.EPiano }, Items<InstrumentButtonContent>(instruments).Select(i => i.InstrumnetID));
        Click(instruments, 0);
        choose.OnClick();
        Shown<DifficultyPopup>().OnClick((int)DifficultyLevel.Hard);
        Assert.True(Run(() => EngineHost.LoadedScene == "Game"));
        // The downloaded MIDI is saved under Files in persistent data, compared as a full path.
        Assert.StartsWith(Path.Combine(Application.persistentDataPath, "Files"), Path.GetFullPath(PlayTimeData.MidiFilePathToPlay));
        // Its bytes match the source file's.
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "files", "song1.mid")), File.ReadAllBytes(PlayTimeData.MidiFilePathToPlay));
        Assert.Equal((1, Instrument.Piano, DifficultyLevel.Hard), (PlayTimeData.SongID, PlayTimeData.Instrument, PlayTimeData.DifficultyLevel));
        NoErrors();
    }

    [Fact]
    public void AFailedOrMissingMidiShowsAnErrorNotThePreviousSongsFile()
    {
        // Songs 5 and 2 point to a file the server does not have.
        Server.Song(5).MidiFile = Server.Song(2).MidiFile = "files/missing.mid";
        SongBookScene scene = Open();
        // A path left from an earlier song is present while these downloads fail.
        PlayTimeData.MidiFilePathToPlay = Path.Combine(Application.persistentDataPath, "previous.mid");
        foreach (int row in new[] { 5, 2 })   // song 5 under Free Songs; song 2, whose MP3 does come, under My Songs
        {
            Click(scene.cardList, row);
            Assert.True(Run(() => global::Popup.Name != "DownloadSong"));
            // Each failure shows the music-loading error, and closing it lets the next row be
            // tried.
            Assert.Equal("ErrorPopup", global::Popup.Name);
            ErrorPopUp error = Shown<ErrorPopUp>();
            Assert.Equal(V(Language.GetSentence(Sentence.ErrorInLoadingMusic)), error.message.text);
            error.Close();
        }

        // Offline, a song whose MIDI was never downloaded here has no file to play.
        PlayerInfo.SetOffline();
        Click(scene.cardList, 1);   // song 1 under My Songs
        Assert.True(Run(() => global::Popup.Name == "ErrorPopup"));
        // Here the missing-files message shows in place of the loading error.
        Assert.Equal(V(Language.GetSentence(Sentence.MissingFiles)), Shown<ErrorPopUp>().message.text);
        NoErrors();
    }

    [Fact]
    public void BuyingASongTakesItsPriceFromTheCoins()
    {
        SongBookScene scene = OpenInternational(500);
        Click(scene.cardList, 1);
        MusicPurchasePopup buy = Shown<MusicPurchasePopup>();
        Assert.Equal("150", buy.PriceText.text);
        buy.Onclick();
        Assert.True(Run(() => global::Popup.Name == "DownloadSong"));
        // 500 - 150 = 350, on the server and in PlayerInfo.
        Assert.Equal((350, 350), (Server.Devices[EngineHost.DeviceId].Gold, PlayerInfo.Gold));
        Assert.True(Server.Devices[EngineHost.DeviceId].Songs.ContainsKey(3));
        SongButtonContent row = scene.cardList.GetElementAt(1).GetComponent<SongButtonContent>();
        // The row now shows play and hides the price.
        Assert.True(row.play.activeSelf && !row.coinInfo.activeSelf);
        // The coin bar catches up with the new balance.
        Assert.True(Run(() => PlayTimeData.CoinBar.coinText.text == "350"));
        NoErrors();
    }

    [Fact]
    public void LevelUnlockChargesPricePlusSkipCost()
    {
        SongBookScene scene = OpenInternational(500);
        Click(scene.cardList, 2);
        LevelMusicUnlockPopup unlock = Shown<LevelMusicUnlockPopup>();
        Assert.Equal("110", unlock.PriceText.text);   // 80 + 30 for one level
        unlock.Onclick();
        Assert.True(Run(() => global::Popup.Name == "DownloadSong"));
        // 500 - 110 = 390.
        Assert.Equal((390, 390), (Server.Devices[EngineHost.DeviceId].Gold, PlayerInfo.Gold));
        Assert.True(Server.Devices[EngineHost.DeviceId].Songs.ContainsKey(4));
        NoErrors();
    }

    [Fact]
    public void TooFewCoinsShowNoMoneyWhichLeadsToRealMoney()
    {
        SongBookScene scene = OpenInternational(100);
        Click(scene.cardList, 1);
        Shown<MusicPurchasePopup>().Onclick();
        // 150 is more than 100, so NoMoney is current right after the click, with no frames run.
        Assert.Equal("NoMoney", global::Popup.Name);
        Shown<NoMoneyPopup>().Close();

        // 80 coins is within reach, 80 + 30 is not: the server refuses.
        Click(scene.cardList, 2);
        Shown<LevelMusicUnlockPopup>().Onclick();
        // Here NoMoney appears only after frames run, once the server refuses.
        Assert.True(Run(() => global::Popup.Name == "NoMoney"));
        // The refused unlock leaves 100 on both sides.
        Assert.Equal((100, 100), (Server.Devices[EngineHost.DeviceId].Gold, PlayerInfo.Gold));
        NoErrors();
        Shown<NoMoneyPopup>().OnClick();
        // NoMoney's button leads to the real-money popup.
        Assert.Equal("RealMoney", global::Popup.Name);
    }

    // My Songs is on screen behind the search results: the bought song's new row there is already owned.
    [Fact]
    public void ASongBoughtFromSearchJoinsMySongsAsPlayable()
    {
        SongBookScene scene = Open();
        scene.OnSearchClick();
        EngineHost.Frame();
        // "Fall" finds song 3 as the first result.
        scene.Search.inputField.text = "Fall";
        scene.Search.OnSearchClick();
        Click(scene.Search.list, 0);
        Shown<MusicPurchasePopup>().Onclick();
        Assert.True(Run(() => global::Popup.Name == "DownloadSong"));
        // My Songs now reads title, 1, 2, 3, so the fourth row is the bought song.
        SongButtonContent row = Items<ButtonContent>(scene.cardList)[3] as SongButtonContent;
        Assert.Equal(3, row.SongID);
        Assert.True(row.play.activeSelf && !row.coinInfo.activeSelf);
        NoErrors();
    }

    [Fact]
    public void DifficultyWithNoCurrentSongCloses()
    {
        Open();     // right after start-up
        PlayTimeData.CurrentSong = null;    // as the result screen leaves it
        // The popup is asked for with no song set, and two frames later nothing is showing.
        global::Popup.Show("Difficulty");
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.True(global::Popup.CurrentPopup == null);
        NoErrors();
    }

    [Fact]
    public void InEnglishACategoryWithNoEnglishNameKeepsTheServersName()
    {
        Language.GameLanguage = LanguageType.English;
        // Clears the cached sentences by reflection so they load again in English.
        typeof(Language).GetField("sentenceRepository", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        try
        {
            SongBookScene scene = Open();
            // Five categories have English names, and the third keeps the server's name.
            Assert.Equal(new[] { "My Songs", "Free Songs", "جدیدها", "Best Songs", "International", "All Songs" }.Select(V), Items<CategoryButtonContent>(scene.categoryList).Select(c => c.text.text));
            NoErrors();
        }
        finally
        {
            // Persian is restored even on failure, since other tests compare against the Persian
            // names.
            Language.GameLanguage = LanguageType.Persian;
            Language.SetPersianSentenceRepository();
        }
    }

    // A new player (My Songs holds only its empty row) signs in to sara's account from the song book.
    [Fact]
    public void APlayerWithNoSongsWhoSignsInGetsTheAccountsSongs()
    {
        // Sets step 3 on the test's own device, the value a played-through tutorial leaves.
        Server.Device(EngineHost.DeviceId).Step = 3;
        // Opens the song book on that device rather than Sara's.
        Open(500, EngineHost.DeviceId);
        // Registers the sign-in popup, then shows it.
        Popup<SignIn>("SignIn");
        global::Popup.Show("SignIn");
        SignIn signIn = Shown<SignIn>();
        signIn.username.text = "sara";
        signIn.password.text = "sara-pass";
        signIn.OnClickSignIn();
        // A successful sign-in closes the popup.
        Assert.True(Run(() => global::Popup.CurrentPopup == null));
        // Songs 1 and 2, which are Sara's, are now in My Songs.
        Assert.True(MonoBehaviourSingleton<Contents>.Instance.IsInMySongList(1) && MonoBehaviourSingleton<Contents>.Instance.IsInMySongList(2));
        NoErrors();
    }
}
