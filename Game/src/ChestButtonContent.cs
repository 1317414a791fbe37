/*
 * Fills a shop chest entry from a money pack: sprite, coin count, price and any discount. Both the
 * chest image and the price button open the coin purchase confirmation for the pack key, except
 * when GetCurrentMoneyPackId returns anything other than -1. For left-to-right languages, Start
 * mirrors the price text and unit horizontally.
 */
using UnityEngine;
using UnityEngine.UI;

internal class ChestButtonContent : ButtonContent
{

    // Use this for initialization
    void Start () {

        if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
        {
            // Negating local x mirrors the element about its parent's center.
            MoneyText.transform.localPosition = new Vector3(-MoneyText.transform.localPosition.x, MoneyText.transform.localPosition.y, MoneyText.transform.localPosition.z);
            MoneyUnit.localPosition = new Vector3(-MoneyUnit.localPosition.x, MoneyUnit.localPosition.y, MoneyUnit.localPosition.z);
        }
        chestBtn = Chest.gameObject.GetComponent<Button>();

	}

    public Transform MoneyUnit;
    public Image Chest;
    public Button Money;
    public Text MoneyText;
    public Text CoinNumber;
    public Text OriginalCost;
    public Text Percent;
    public GameObject Original;
    public GameObject Offer;


    int key = -1;

    public int Key
    {
        get { return key; }
    }

    Button chestBtn;
    void OnClickButton()
    {
        if (Contents.Instance.GetCurrentMoneyPackId() != -1)
        {
            return;
        }
        PlaySoundEffect();
        Popup.Show("CoinPurchaseConfirm", key);
    }

    public void SetInfo(int chestKey, MoneyPackInfo packInfo = null)
    {
        key = chestKey;

        MoneyPackInfo info = packInfo;

        if (info == null)
        {
            info = Contents.Instance.GetMoneyPackInfo(key);
        }

        Money.onClick.RemoveAllListeners();
        Money.onClick.AddListener(() =>
        {
            OnClickButton();
        });

        // SetInfo can run before Start, so the chest button is fetched here as well.
        if (chestBtn == null)
        {
            chestBtn = Chest.gameObject.GetComponent<Button>();
        }

        // Clearing first keeps a reused entry from stacking click handlers.
        chestBtn.onClick.RemoveAllListeners();
        chestBtn.onClick.AddListener(() =>
        {
            OnClickButton();
        });

        Chest.sprite = info.MoneySprite;
        CoinNumber.text = info.GoldCount.ToString();
        
        if (info.Off > 0)
        {
            OriginalCost.text = info.Price.ToString();
            // Example: a price of 1000 with Off 15 shows 1000 * 85 / 100 = 850, with 1000 kept as
            // the original cost.
            MoneyText.text = (info.Price * (100 - info.Off) / 100).ToString();
            Percent.text = info.Off.ToString();
            Original.SetActive(true);
            Offer.SetActive(true);
        }
        else
        {
            Original.SetActive(false);
            Offer.SetActive(false);
            MoneyText.text = info.Price.ToString();
        }
        
    }
}
