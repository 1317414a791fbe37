using System;
using UnityEngine;
using UnityEngine.UI;
using NBidi;
using SimpleJSON;

/**
 * @brief   This the script for the phone confirmation popup
 */
internal class PhoneConfirm : Popup
{
    public Text Description;            ///<The text being show to the user to tell him what to do
    public InputField code;             ///<The text field were the user must put the code received by SMS
    public Button Confirm;              ///<The button use to send the SMS code to the server to validate the phone number
    public Button Leave;                ///<The button to close this popup
    public Text Message;                ///<This text will be use to print information about error or response of the server

    // Use this for initialization
    private void Start()
    {
        // Players who already got the phone gift see the text without the coin reward.
        if (PlayerInfo.VerifiedPhoneGift)
        {
            this.Description.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.EnterPhoneCode));
        }
        else
        {
            this.Description.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.EnterPhoneCodeWinCoin));
        }
    }

    //Call on success when the user ask to send another sms
    private void OnCompleteSetSms(JSONNode info)
    {
        string msg = string.Empty;
        if (info["Msg"] != null)
        {
            msg = (string)info["Msg"];
        }
        if (msg.Equals("OK"))
        {
            this.Message.color = Color.white;
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.SentSmsSuccessfully));
            this.Confirm.interactable = true;
            this.Leave.interactable = true;
        }
        else
        {
            OnFailedSetSms(msg);
        }
    }

    //Call when there is a failure when the user ask to send another sms
    private void OnFailedSetSms(string error)
    {
        // Any non-OK reply text ends up here too, so only a string containing "400" gets the
        // SMS-specific message.
        this.Message.color = new Color(1, 0, 0);
        //A 400 response means the SMS could not be sent
        if (error.Contains("400"))
        {
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.ErrorInSendingSMS));
        }
        else
        {
            MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, this.Message);
        }
        this.Confirm.interactable = true;
        this.Leave.interactable = true;
    }

    //Call on success when the user validate its phone number
    private void OnCompleteConfirm(JSONNode info)
    {
        string msg = string.Empty;
        if (info["Msg"] != null)
        {
            msg = (string)info["Msg"];
        }
        if (msg.Equals("OK"))
        {
            // The gift state is read before it is set to true, so the coin gift is given only the
            // first time.
            var backup = PlayerInfo.VerifiedPhoneGift;
            this.Message.color = Color.white;
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.RegisteredPhoneNumberSuccessfully));
            PlayerInfo.SetRegisterPhoneNumber(true);
            PlayerInfo.VerifiedPhoneGift = true;
            this.Confirm.interactable = true;
            this.Leave.interactable = true;
            // Close runs while Confirm is interactable, so it really closes instead of showing the
            // wait message.
            Close();
            // From the main menu Parameters[0] must be an Action to call; elsewhere the parameters
            // are passed on to the coin purchase confirmation.
            if (LayoutController.CurrentScene == SceneState.MainMenu)
            {
                ((Action)Parameters[0])();
            }
            else
            {
                Popup.Show("CoinPurchaseConfirm", Parameters);
            }
            if (!backup)
            {
                // The first gift records the balance it started from; a PreviousGold that is
                // already set is kept.
                if (ScoreSystem.PreviousGold == 0)
                {
                    ScoreSystem.PreviousGold = PlayerInfo.Gold;
                }
                PlayerInfo.SetGold(PlayerInfo.Gold + Constants.CoinGiftAmountRegisterMail);
                Popup.Show("AddCoinInfoPopUp", Constants.CoinGiftAmountRegisterMail);
            }

            if (info["Data"] != null)
            {
                // "Data" is a count of prepurchased items, which goes into the "%s" of the
                // sentence.
                var total = info["Data"].AsInt;
                if (total > 0)
                {
                    Popup.Show("AddCoinInfoPopUp", 0, Language.GetSentence(Sentence.Prepurchased).Replace("%s", total.ToString()));
                }
            }
        }
        else //if the code is invalid or there is a network error
        {
            OnFailedConfirm(msg);
        }
    }

    //Call when there is a failure when the user validate its phone number
    private void OnFailedConfirm(string error)
    {
        this.Message.color = new Color(1, 0, 0);
        // The server's "invalid_code" reply gets its own message; anything else goes to the
        // generic error printer.
        if (error.Equals("invalid_code"))
        {
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InvalidCode));
        }
        else
        {
            MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, this.Message);
        }
        this.Confirm.interactable = true;
        this.Leave.interactable = true;
    }

    /// <summary>
    /// Called by the OnClick event on the confirm button.
    /// Check if the input is not empty and if it is the case, send it to the server and lock the UI while it is still validating
    /// Else, Show en error to the user
    /// </summary>
    public void OnClickConfirm()
    {
        if (string.IsNullOrEmpty(this.code.text))
        {
            this.Message.color = new Color(1, 0, 0);
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.EnterValidCode));
        }
        else
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
            this.Confirm.interactable = false;
            this.Leave.interactable = false;
            this.Message.color = Color.white;
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Loading));
            NetworkRequestAPI.ConfirmPhoneNumber(this.code.text, OnCompleteConfirm, OnFailedConfirm);
        }
    }

    /// <summary>
    /// Called by the OnClick event on the Send SMS Again button.
    /// Asks the server to send the SMS again and lock the UI while it is still sending
    /// </summary>
    public void OnClickSendSmsAgain()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        this.Confirm.interactable = false;
        this.Leave.interactable = false;
        this.Message.color = Color.white;
        this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Sending));
        NetworkRequestAPI.SetPhoneNumber(PlayerInfo.PhoneNumber, OnCompleteSetSms, OnFailedSetSms);
    }

    public override void Close()
    {
        // Confirm is disabled only while a request is pending, so it also works as the busy flag
        // that blocks closing.
        if (this.Confirm.interactable)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
            base.Close();
        }
        else
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick);
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
        }
    }
}
