/*
 * Store scene tests: buying coin packs with real money through the Bazaar purchase call, buying
 * song packs with coins, and the offline, locked and too-few-coins messages. Store sets up the
 * server player and walks start-up, the main menu's loading and the switch to the Store scene.
 * MoneyPopups or PackPopups are called before it, so the popups the store opens already exist.
 * Shown advances one frame and returns the current popup's component, so each click is followed by
 * reading what it opened. Some tests change statics such as Language.LanguageDirection and
 * Constants.CanPurchasePack.
 */
using System.Linq;
using ServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    // A step-3 player with these coins and songs logs in (the Startup scene holds the AndroidBridge), the main
    // menu's LoadAll ends, and the Store scene opens with its coin bar.
    StoreScene Store(int gold, params int[] owned)
    {
        // The server record for this device; changes made here are what the login returns.
        Player p = Server.Device(EngineHost.DeviceId);
        p.Step = 3;
        p.Gold = gold;
        // Each owned id gets an empty SongRecord; a repeated id only overwrites its entry.
        foreach (int id in owned) p.Songs[id] = new SongRecord();
        EngineHost.Build<AndroidBridge>(new GameObject("AndroidBridge"));
        Popup<ErrorPopUp>("ErrorPopup");
        StartUp();
        LoadManager load = MonoBehaviourSingleton<LoadManager>.Instance;
        // LoadAll is started by hand, and the wait below lasts until both the song book and the
        // money packs are loaded, which the store reads.
        load.LoadAll();
        Run(() => load.IsLoaded_SongBook && load.IsLoadedMoneyPack);
        load.LoadLevel(SceneState.Store);
        // The switch is not seen at once, so store objects are built only once the loaded scene is
        // named Store.
        Run(() => EngineHost.LoadedScene == "Store");
        EngineHost.Build<CoinBar>(new GameObject("CoinBar"));
        StoreScene store = EngineHost.Build<StoreScene>(new GameObject("StoreScene"));
        // One frame so the new objects get their first update before the caller clicks.
        EngineHost.Frame();
        return store;
    }

    static T Shown<T>() where T : Component
    {
        // The frame comes first so a popup opened by the previous call has become current.
        EngineHost.Frame();
        return global::Popup.CurrentPopup.GetComponent<T>();
    }

    /// <summary>
    /// The on-screen form of a sentence, used as the expected text.
    /// </summary>
    static string Said(Sentence s) { return NBidi.NBidi.LogicalToVisual(Language.GetSentence(s)); }

    // RealMoney as its prefab holds it: the pack list three levels down (also its category list), one item prefab.
    static void MoneyPopups()
    {
        RealMoneyPurchase popup = Popup<RealMoneyPurchase>("RealMoney");
        Transform parent = popup.transform;
        // Two nested panels; with the list placed under the second, it sits three levels below the
        // popup.
        for (int i = 0; i < 2; i++) { Transform t = new GameObject("Panel").transform; t.SetParent(parent, false); parent = t; }
        popup.list.transform.SetParent(parent, false);
        // The 800 by 100 list and the 200 by 80 item give the scroll list real sizes to lay items
        // out with.
        popup.list.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 100);
        popup.list.gameObject.AddComponent<SingleSelectScrollList>();
        popup.list.listContentGroup = Menu.MoneyPackMenu;
        // The separate category list is destroyed and the field pointed at the pack list, so both
        // names refer to one list.
        Object.DestroyImmediate(popup.categoryList.gameObject);
        popup.categoryList = popup.list;
        GameObject item = EngineHost.CreatePrefab("Prefabs/CategoryButton");
        EngineHost.Build<CategoryButtonContent>(item).Type = PrefabType.CategoryButton;
        item.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 80);
        popup.list.prefabs[0] = item;
        popup.chestButton.Chest.gameObject.AddComponent<Button>();
        // Confirm popup the chest's Money button opens.
        Popup<CoinPurchaseConfirm>("CoinPurchaseConfirm");
    }

    static void PackPopups()
    {
        Popup<PurchasePackPopup>("PackPurchasePopUp");
        Popup<PackPurchaseConfirmPopup>("PackPurchaseConfirm");
        Popup<NoMoneyPopup>("NoMoney");
        PackOpeningPopUp opening = Popup<PackOpeningPopUp>("PackOpenning");
        // Three cards, one per song a pack gives; each front holds a SongButtonContent with a
        // Button, and the empty sprite array gives the flip animation no frames.
        for (int i = 0; i < 3; i++)
        {
            GameObject card = new GameObject("Card");
            card.transform.SetParent(opening.transform, false);
            PackOpenButtonContent content = EngineHost.Build<PackOpenButtonContent>(card);
            content.Anim.sprites = new Sprite[0];
            EngineHost.Build<SongButtonContent>(content.front).gameObject.AddComponent<Button>();
            opening.cards[i] = card;
        }
    }

    [Fact]
    public void MoneyPacksAreListedAndAnUnpaidPurchaseAddsNoCoins()
    {
        MoneyPopups();
        Store(200).OnMoneyPurchaseClick();
        RealMoneyPurchase money = Shown<RealMoneyPurchase>();
        // List items must match the server's MarketItems titles in the same order, each in visual
        // order.
        Assert.Equal(Server.MarketItems.Select(m => NBidi.NBidi.LogicalToVisual((string)m["Title"])),
            Enumerable.Range(0, money.list.GetNumberOfItems()).Select(i => money.list.GetElementAt(i).GetComponent<CategoryButtonContent>().text.text));
        Assert.Equal("100", money.chestButton.CoinNumber.text);
        Assert.Equal("1000", money.chestButton.MoneyText.text);
        // Moving to the next pack: original cost 2500 less 10 percent is 2500 − 250 = 2250, the
        // price the chest shows.
        money.OnNextButtonClick(1);
        Assert.Equal(("300", "2500", "10", "2250"), (money.chestButton.CoinNumber.text, money.chestButton.OriginalCost.text, money.chestButton.Percent.text, money.chestButton.MoneyText.text));
        Assert.True(money.PreviousBtn.activeSelf && money.NextBtn.activeSelf);
        money.chestButton.Money.onClick.Invoke();
        CoinPurchaseConfirm confirm = Shown<CoinPurchaseConfirm>();
        Assert.Contains("2250", confirm.Question.text);     // the price after the discount, as the chest shows it
        confirm.Onclick();
        Assert.Equal(Said(Sentence.BazarPurchaseFailed), Shown<ErrorPopUp>().message.text);
        // The Bazaar activity was asked for coin2, yet without a paid answer the gold stays 200
        // both locally and on the server.
        Assert.Contains(AndroidJavaObject.Calls, c => c.StartsWith("com.bazaar.purchase.BuyActivity.OpenActivityForPurchase(coin2,"));
        Assert.Equal(200, PlayerInfo.Gold);
        Assert.Equal(200, Server.Devices[EngineHost.DeviceId].Gold);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    [Fact]
    public void ALeftToRightChestMirrorsItsPriceOnce()
    {
        MoneyPopups();
        // The prefab is edited before the store opens, so the shown instance starts at x = 10.
        Resources.Load<GameObject>("Prefabs/Popups/RealMoney").GetComponent<RealMoneyPurchase>().chestButton.MoneyText.transform.localPosition = new Vector3(10, 0, 0);
        Language.LanguageDirection = ArrangeDirection.LeftToRight;
        try
        {
            Store(200).OnMoneyPurchaseClick();
            // −10 shows one mirroring; a second flip would bring it back to 10.
            Assert.Equal(-10f, Shown<RealMoneyPurchase>().chestButton.MoneyText.transform.localPosition.x);
        }
        finally { Language.LanguageDirection = ArrangeDirection.RightToLeft; }
    }

    [Fact]
    public void APaidPurchaseShowsItsSuccessOnce()
    {
        MoneyPopups();
        Store(200).OnMoneyPurchaseClick();
        Shown<RealMoneyPurchase>().chestButton.Money.onClick.Invoke();
        // Set before the confirm click so the purchase reports paid.
        AndroidJavaClass.AnswerPaidForTest(true);
        Shown<CoinPurchaseConfirm>().Onclick();
        ErrorPopUp shown = Shown<ErrorPopUp>();
        Assert.Equal("Successfull Bazar Purchase", shown.message.text);
        shown.Close();
        EngineHost.Frame();
        // After closing and one frame no ErrorPopUp is left, and RealMoney is still the current
        // layout.
        Assert.Null(Object.FindObjectOfType(typeof(ErrorPopUp)));
        Assert.Equal("RealMoney", LayoutController.GetCurrentLayout().Name);
        for (int i = 0; i < 2; i++) { EngineHost.PressKey(KeyCode.Escape); EngineHost.Frame(); }  // back closes RealMoney, then leaves the store
        Assert.Equal("MainMenu_New", EngineHost.LoadedScene);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    [Fact]
    public void APackBoughtWithCoinsGivesThreeSongsAndRefundsOwnedOnes()
    {
        PackPopups();
        // Cost 60 against 65 coins, with song 2 already owned.
        Server.PackCost = 60;
        Store(65, 2).OnPackPurchase();
        Shown<PurchasePackPopup>().OnClick();
        PackPurchaseConfirmPopup confirm = Shown<PackPurchaseConfirmPopup>();
        Assert.Equal("60", confirm.coin.text);
        confirm.Onclick();
        Assert.True(Run(() => global::Popup.Name == "PackOpenning"), global::Popup.Name);
        PackOpeningPopUp opening = Shown<PackOpeningPopUp>();
        PackOpenButtonContent[] cards = opening.cards.Select(c => c.GetComponent<PackOpenButtonContent>()).ToArray();
        // Sorted because only the set of songs is checked, not which card holds which.
        Assert.Equal(new[] { 2, 3, 4 }, cards.Select(c => c.GetSongButton().GetComponent<SongButtonContent>().SongID).OrderBy(i => i));
        Assert.Equal(new[] { 2 }, cards.Where(c => c.sold.activeSelf).Select(c => c.GetSongButton().GetComponent<SongButtonContent>().SongID));
        // All three cards are turned first, so the clicks below hit an already turned card.
        for (int i = 0; i < 3; i++) opening.addCardFliped(i);
        cards[0].OnClick();
        EngineHost.Frames(120);
        cards[0].OnClick();     // a second tap on a turned card leaves it as it is
        EngineHost.Frames(60);
        Assert.Equal(1f, cards[0].GetSongButton().transform.localScale.x);
        // 65 − 60 = 5, and the final 25 means the one owned song was refunded 20 coins; the
        // server, PlayerInfo and the coin bar all agree.
        Assert.Equal(25, Server.Devices[EngineHost.DeviceId].Gold);
        Assert.Equal(25, PlayerInfo.Gold);
        Assert.Equal("25", PlayTimeData.CoinBar.coinText.text);
        Assert.True(new[] { 2, 3, 4 }.All(id => MonoBehaviourSingleton<Contents>.Instance.IsInMySongList(id)));
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    [Fact]
    public void TooFewCoinsOfflineOrPacksLockedShowTheirMessages()
    {
        PackPopups();
        StoreScene store = Store(90);
        store.OnPackPurchase();
        Shown<PurchasePackPopup>().OnClick();
        Shown<PackPurchaseConfirmPopup>().Onclick();
        // Gold stays at 90, so the refused purchase took nothing.
        Assert.True(Run(() => global::Popup.Name == "NoMoney"), global::Popup.Name);
        Assert.Equal(90, Server.Devices[EngineHost.DeviceId].Gold);
        Constants.CanPurchasePack = false;
        store.OnPackPurchase();
        Assert.Equal(Said(Sentence.UnlockPurchaseInFuture), Shown<ErrorPopUp>().message.text);
        PlayerInfo.SetOffline();
        // Packs are still locked here, yet the offline message is the one shown, so being offline
        // is reported before the lock.
        store.OnPackPurchase();
        Assert.Equal(Said(Sentence.NoPurchasePackInOffline), Shown<ErrorPopUp>().message.text);
        store.OnMoneyPurchaseClick();
        Assert.Equal(Said(Sentence.NoPurchaseCoinInOffline), Shown<ErrorPopUp>().message.text);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }
}
