/*
 * Runs the store screen: the buttons pick a purchase popup or an error popup from the offline flag
 * and Constants.CanPurchasePack, which are set at start-up. Update removes the loading object once
 * LoadManager reports the song book content loaded.
 */
using UnityEngine;
using UnityEngine.UI;

class StoreScene : MonoBehaviour
{
    public Button PackBtn;
    public Button CoinBtn;
    public Image PackImage;
    public GameObject loading;
    private bool contentLoaded = false;

    public void OnMoneyPurchaseClick()
    {
      MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
      // Offline players cannot buy coins, so they get an error popup instead of the real-money
      // popup.
      if (PlayerInfo.OfflineMode)
      {
        Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.NoPurchaseCoinInOffline), null });
      }
      else
      {
        Popup.Show("RealMoney");
      }
    }

    public void OnPackPurchase()
    {
      MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
      if (PlayerInfo.OfflineMode)
      {
        Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.NoPurchasePackInOffline), null });
      }
      else
      {
        // CanPurchasePack comes from the login data; while it is false, the button stays clickable
        // but shows the unlock-later error.
        if (Constants.CanPurchasePack)
        {
          Popup.Show("PackPurchasePopUp");
        }
        else
        {
          Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.UnlockPurchaseInFuture), null });
        }
      }
    }

    // Use this for initialization
    void Start()
    {
        LayoutController.LoadNewScene(SceneState.Store, gameObject);
        if (!Constants.CanPurchasePack)
        {
            // Tints the pack image when packs cannot be bought, matching the error OnPackPurchase
            // shows.
            PackImage.color = new Color(0.3882353f, 0.3882353f, 0.3882353f, 0.8888889f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!contentLoaded)
        {
            // Polled every frame until content is loaded; the loading object is destroyed once.
            if (MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook)
            {                             
                Destroy(loading);
                contentLoaded = true;
            }
        }
    }
}
