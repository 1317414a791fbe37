using System;
using UnityEngine;
using UnityEngine.UI;
using NBidi;
using SimpleJSON;

internal class PackPurchaseConfirmPopup : Popup
{
    public Transform CoinImage;

    public Transform Spend;

    private int[,] songInfo = null;

    public Text message;

    public Button button;

    /// ---
    /// The amount the pack cost the user
    /// ---
    public Text coin;

    ///<summary>
    ///Check if there a song that is purchasable<para/>
    /// If there is not, the popup will close and an error popup will show
    /// the a message<para/>
    /// The popup then shows the price of a pack
    ///</summary>
    private void Start()
    {
        // The layout is built for right-to-left text; for left-to-right the coin, label and price
        // are mirrored around the centre.
        if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
        {
            this.CoinImage.localPosition = new Vector3(-this.CoinImage.localPosition.x, this.CoinImage.localPosition.y, this.CoinImage.localPosition.z);
            this.Spend.localPosition = new Vector3(-this.Spend.localPosition.x, this.Spend.localPosition.y, this.Spend.localPosition.z);
            this.coin.transform.localPosition = new Vector3(-this.coin.transform.localPosition.x, this.coin.transform.localPosition.y, this.coin.transform.localPosition.z);
        }

        // When nothing is left to buy, the error popup replaces this one; the lines below still
        // run on the closing object.
        if (!MonoBehaviourSingleton<Contents>.Instance.IsThereAnyPurchasableSong())
        {
            this.Close();
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoPack), null);
        }

        this.coin.text = Constants.PackPurchaseCoinAmount.ToString();
        this.message.text = string.Empty;
    }

    /// <summary>
    /// Called when the server answers the pack request.
    /// On success, it reads the songs of the pack with their returned credit, updates the gold,
    /// closes this popUp and opens the pack opening popup with those songs.
    /// When there is not enough money, this popup closes and the no money popup appears.
    /// Otherwise the error is printed in the message.
    /// </summary>
    /// <param name="info">Json containing the response of the server</param>
    private void OnConfirmComplete(JSONNode info)
    {
        button.interactable = true;
        // The request is over, so Close works again.
        this.Noback = false;
        string msg = string.Empty;

        if (info["Msg"] != null)
        {
            msg = (string)info["Msg"];
        }

        if (msg.Equals("OK"))
        {
            int total = 0;
            int gold = 0;
            // The pack holds at most 3 songs; a reply with more rows would overrun this array.
            this.songInfo = new int[3, 2];
            int refundTotal = 0;
            if (info["Data"] != null)
            {
                if (info["Data"]["Songs"] != null)
                {
                    gold = info["Data"]["Gold"].AsInt;
                    int i = 0;
                    // Rows are read until the JSON index returns null.
                    for (total = 0; info["Data"]["Songs"][total] != null; total++)
                    {
                        this.songInfo[i, 0] = info["Data"]["Songs"][total]["SongId"].AsInt;
                        this.songInfo[i, 1] = info["Data"]["Songs"][total]["ReturnCredit"].AsInt;
                        refundTotal += this.songInfo[i, 1];
                        i++;
                    }
                    // Gold from the server already counts the refunds, and addCardFliped adds each
                    // refund back when its card is flipped. For example, Gold 500 with refunds 0,
                    // 20 and 30 sets 450 now, and the flips bring it back to 500.
                    int goldWithoutRefunds = gold - refundTotal;
                    // The coin bar animates the difference from the current balance, which can be
                    // negative for a spend.
                    PlayTimeData.CoinBar.StartAnim(goldWithoutRefunds - PlayerInfo.Gold);
                    PlayerInfo.SetGold(goldWithoutRefunds);
                }
            }
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.Purchase);
            base.Close();
            Popup.Show("PackOpenning", this.songInfo);
        }
        else if (msg.Equals("insufficient_credit"))
        {
            base.Close();
            Popup.Show("NoMoney");
        }
        else
        {
            MonoBehaviourSingleton<LoadManager>.Instance.PrintError(msg, this.message);
        }
    }

    /// <summary>
    /// If the server don't respond 200 ok, this function will show the resonse of the server
    /// </summary>
    /// <param name="error">The error meassage </param>
    private void OnConfirmFailed(string error)
    {
        this.Noback = false;
        if (this.message != null)
        {
            button.interactable = true;
            MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, this.message);
        }
    }

    /// <summary>
    /// This function is called when the confirm button is clicked
    /// It then desactivate the button and search for song fon the user
    /// If the user don't have enough money, it close itself and opene the popup to buy more 
    /// </summary>
    public void Onclick()
    {
        button.interactable = false;
        // A low balance is caught locally, so no request is sent.
        if (PlayerInfo.Gold < Constants.PackPurchaseCoinAmount)
        {
            this.Noback = false;
            Close();
            Popup.Show("NoMoney");
        }
        else
        {
            // Noback blocks Close until a reply handler clears it.
            this.Noback = true;
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
            this.message.color = Color.black;
            this.message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
            NetworkRequestAPI.GetSongsPackList(OnConfirmComplete, OnConfirmFailed);
        }
    }

    /// <summary>
    /// True while a pack request is pending; Close then shows a wait message instead of closing.
    /// </summary>
    private bool Noback = false;
    ///<summary>
    ///Close the popup and play the sound of the button, unless a request is still pending
    ///</summary>
    public override void Close()
    {
        if(this.Noback) 
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick);
            this.message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
        }
        else {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
            base.Close();
        }
    }

}
