using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's coin counter; the purchase and reward paths reach it through PlayTimeData.CoinBar.
/// </summary>
class CoinBar : MonoBehaviour
{
    public Text coinText;
    public float AnimTime = 1.0f;

    private float shownCoins;
    private int targetCoins;
    private float speed;

    void Awake()
    {
        PlayTimeData.CoinBar = this;
    }

    void Start()
    {
        shownCoins = targetCoins = PlayerInfo.Gold;
        coinText.text = targetCoins.ToString();
    }

    /// <summary>
    /// Callers run this before storing the new total, so the target is the current gold plus delta;
    /// the shown number gets there in AnimTime seconds.
    /// </summary>
    public void StartAnim(int delta)
    {
        targetCoins = PlayerInfo.Gold + delta;
        speed = Mathf.Abs(targetCoins - shownCoins) / AnimTime;
    }

    void Update()
    {
        if (shownCoins != targetCoins)
        {
            float step = speed * Time.deltaTime;
            if (Mathf.Abs(targetCoins - shownCoins) <= step)
                shownCoins = targetCoins;
            else
                shownCoins += targetCoins > shownCoins ? step : -step;
            coinText.text = ((int)shownCoins).ToString();
        }
    }
}
