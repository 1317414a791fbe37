/*
 * Phone-based account popup: it shows the user name and phone number from PlayerInfo and lets the
 * player change the name or register, confirm, change or remove a number. Start mirrors the layout
 * for left-to-right languages and fills the labels. After that, the phone row is driven by
 * OnEnterNewPhone when a number is stored, or by NullifyPhoneNumber after removal. Popups opened
 * here receive SetUserName, OnEnterNewPhone or NullifyPhoneNumber as callbacks, so each refreshes
 * its part of the screen from PlayerInfo. Offline mode blocks every account-editing action;
 * OnChangeDevice always shows the same message.
 */
using UnityEngine;
using UnityEngine.UI;
using NBidi;

class AccountMenuPhone : Popup {

    public Text UserNameLabel;
    public Text PhoneLabel;
    public Text UserName;
    public Text PhoneNumber;
    public Button ConfirmPhoneNumber;
    public Text ConfirmationGiftDescription;
    public Text ChangeNumber;
    public RectTransform ChangeDevice;
    public GameObject ChangeName;

    void Start() {
        // Negates each element's local x for left-to-right text, e.g. x = 80 becomes -80.
        // ChangeNumber, ChangeDevice and ChangeName are not mirrored here.
        if (Language.LanguageDirection == ArrangeDirection.LeftToRight) {

            UserNameLabel.transform.localPosition = new Vector3(-UserNameLabel.transform.localPosition.x, UserNameLabel.transform.localPosition.y, UserNameLabel.transform.localPosition.z);
            PhoneLabel.transform.localPosition = new Vector3(-PhoneLabel.transform.localPosition.x, PhoneLabel.transform.localPosition.y, PhoneLabel.transform.localPosition.z);
            UserName.transform.localPosition = new Vector3(-UserName.transform.localPosition.x, UserName.transform.localPosition.y, UserName.transform.localPosition.z);
            PhoneNumber.transform.localPosition = new Vector3(-PhoneNumber.transform.localPosition.x, PhoneNumber.transform.localPosition.y, PhoneNumber.transform.localPosition.z);
            ConfirmPhoneNumber.transform.localPosition = new Vector3(-ConfirmPhoneNumber.transform.localPosition.x, ConfirmPhoneNumber.transform.localPosition.y, ConfirmPhoneNumber.transform.localPosition.z);
            ConfirmationGiftDescription.transform.localPosition = new Vector3(-ConfirmationGiftDescription.transform.localPosition.x, ConfirmationGiftDescription.transform.localPosition.y, ConfirmationGiftDescription.transform.localPosition.z);
        }

        UserNameLabel.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.UserName) + " :");
        PhoneLabel.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PhoneNumber) + " :");
        SetUserName();
        // The "%s" in the localized sentence is replaced by the coin amount before reordering, so
        // the digits are reordered together with the rest of the sentence.
        ConfirmationGiftDescription.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.EnterPhoneNumberWinCoin).Replace("%s", Constants.CoinGiftAmountRegisterMail.ToString()));
        // PlayerInfo.PhoneNumber prefixes "0" to the stored digits, so an empty stored number
        // reads as "0"; that value is the unregistered case here.
        if (string.IsNullOrEmpty(PlayerInfo.PhoneNumber) || PlayerInfo.PhoneNumber.Equals("0")) {
            PhoneNumber.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Unregistered));
            ConfirmPhoneNumber.gameObject.SetActive(false);
            // The gift text stays visible only while the phone gift has not been granted.
            if (PlayerInfo.VerifiedPhoneGift) { 
                ConfirmationGiftDescription.gameObject.SetActive(false);
            }
            ChangeNumber.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.RegisterPhoneNumber));
        } else {
            OnEnterNewPhone();
        }
    }
    /// <summary>
    /// Also used as the ChangeName popup callback. Once renaming is no longer allowed, the rename
    /// button hides and ChangeDevice moves to x = 0 on its parent.
    /// </summary>
    public void SetUserName() {
        UserName.text = NBidi.NBidi.LogicalToVisual(PlayerInfo.UserName);
        if (!PlayerInfo.CanChangeName) {
            ChangeName.SetActive(false);
            ChangeDevice.transform.localPosition = new Vector3(0, ChangeDevice.transform.localPosition.y, ChangeDevice.transform.localPosition.z);
        }
    }

    public override void Close() {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        base.Close();
    }
    public void OnConfirmPhone() {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        if (PlayerInfo.OfflineMode) {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoPhoneConfirmInOffline), null);
        } else {
            Popup.Show("PhoneConfirm", (System.Action)OnEnterNewPhone);
        }
    }
    public void OnChangeDevice() {
        Popup.Show("ErrorPopup", Language.GetSentence(Sentence.UnlockInFuture), null);
    }
    /// <summary>
    /// A confirmed number, or no number at all, goes to GetPhoneNumber; a stored but unconfirmed
    /// number first opens PhoneConfirmationConfirm. All three routes refresh the row through
    /// OnEnterNewPhone.
    /// </summary>
    public void OnChangePhoneNumberClick() {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        if (PlayerInfo.OfflineMode) {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoChangePhoneInOffline), null);
        } else
        if (PlayerInfo.PhoneNumberConfirm) {
            Popup.Show("GetPhoneNumber", (System.Action)OnEnterNewPhone);
        }  else if (string.IsNullOrEmpty(PlayerInfo.PhoneNumber) || PlayerInfo.PhoneNumber.Equals("0")) {
            Popup.Show("GetPhoneNumber", (System.Action)OnEnterNewPhone);
        }
        else {
            Popup.Show("PhoneConfirmationConfirm", (System.Action)OnEnterNewPhone);
        }
    }

    /// <summary>
    /// Shows a stored number: a confirmed one as is, an unconfirmed one with the localized
    /// unconfirmed tag in parentheses and reordered for display. The confirm button follows
    /// VerifiedPhoneGift rather than PhoneNumberConfirm.
    /// </summary>
    public void OnEnterNewPhone() {
        ConfirmationGiftDescription.gameObject.SetActive(false);
        ChangeNumber.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.ChangePhoneNumber));
        if (PlayerInfo.PhoneNumberConfirm) {
            PhoneNumber.text = PlayerInfo.PhoneNumber;
        } else {
            PhoneNumber.text = NBidi.NBidi.LogicalToVisual(PlayerInfo.PhoneNumber + " (" + Language.GetSentence(Sentence.UnConfirmed) + ")");
        }
        if (PlayerInfo.VerifiedPhoneGift) {
            ConfirmPhoneNumber.gameObject.SetActive(false);
        } else {
            ConfirmPhoneNumber.gameObject.SetActive(true);
        }
    }

    public void OnChangeNameClick() {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        if (PlayerInfo.OfflineMode) {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoChangeNameInOffline), null);
        } else {
            Popup.Show("ChangeName", (System.Action)SetUserName);
        }
    }

    /// <summary>
    /// Checks offline mode first, then whether a number exists, using the same "0" test as Start.
    /// Only then does it open the removal popup with NullifyPhoneNumber as its callback.
    /// </summary>
    public void RemovePhoneNumber() {
        if (PlayerInfo.OfflineMode) {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoRemoveInOffline), null);
        } else if (string.IsNullOrEmpty(PlayerInfo.PhoneNumber) || PlayerInfo.PhoneNumber.Equals("0")) {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoNumberRegistered), null);
        } else {
            Popup.Show("RemovePhoneNumber", (System.Action)NullifyPhoneNumber);
        }
    }

    /// <summary>
    /// Resets only the displayed row to the unregistered state; it reads PlayerInfo but does not
    /// change it. The gift text reappears unless the gift was already granted.
    /// </summary>
    public void NullifyPhoneNumber() {
        ChangeNumber.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.RegisterPhoneNumber));
        PhoneNumber.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Unregistered));
        ConfirmPhoneNumber.gameObject.SetActive(false);
        if (PlayerInfo.VerifiedPhoneGift) {
            ConfirmationGiftDescription.gameObject.SetActive(false);
        } else {
            ConfirmationGiftDescription.gameObject.SetActive(true);
        }
    }
}
