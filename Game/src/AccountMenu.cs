/*
 * Account popup that shows the player's name and email from PlayerInfo and sends its buttons on to
 * other popups. Start lays out and fills the labels once. Each click handler plays the click
 * sound, then either shows an offline error or opens the matching popup. The change-email popup
 * gets OnEnterNewMail as a callback, so this menu can refresh its email row from PlayerInfo after
 * the change.
 */
using NBidi;
using UnityEngine;
using UnityEngine.UI;

class AccountMenu : Popup {

	public Text UserNameLabel;
	public Text EmailLabel;
	public Text UserName;
	public Text Email;
    public Button ConfirmEmail;
    public Text EmailConfirmationGift;

	void Start() {
		// When text runs left to right, each element's local x is negated, mirroring the layout
		// about its parent's origin; an element at x = 120 moves to x = -120.
		if(Language.LanguageDirection == ArrangeDirection.LeftToRight) {

			UserNameLabel.transform.localPosition = new Vector3(-UserNameLabel.transform.localPosition.x,UserNameLabel.transform.localPosition.y,UserNameLabel.transform.localPosition.z);
			EmailLabel.transform.localPosition = new Vector3(-EmailLabel.transform.localPosition.x,EmailLabel.transform.localPosition.y,EmailLabel.transform.localPosition.z);
			UserName.transform.localPosition = new Vector3(-UserName.transform.localPosition.x,UserName.transform.localPosition.y,UserName.transform.localPosition.z);
			Email.transform.localPosition = new Vector3(-Email.transform.localPosition.x,Email.transform.localPosition.y,Email.transform.localPosition.z);
            ConfirmEmail.transform.localPosition = new Vector3(-ConfirmEmail.transform.localPosition.x, ConfirmEmail.transform.localPosition.y, ConfirmEmail.transform.localPosition.z);
            EmailConfirmationGift.transform.localPosition = new Vector3(-EmailConfirmationGift.transform.localPosition.x, EmailConfirmationGift.transform.localPosition.y, EmailConfirmationGift.transform.localPosition.z);
		}

		// Localized strings and the user name pass through LogicalToVisual, which reorders
		// mixed-direction text for display; the raw email further down skips this step.
		UserNameLabel.text = NBidi.NBidi.LogicalToVisual( Language.GetSentence(Sentence.UserName)+" :");
		EmailLabel.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Email)+" :");
        UserName.text = NBidi.NBidi.LogicalToVisual(PlayerInfo.UserName);
        // With no email there is nothing to confirm, so the confirm button hides while the gift
        // text stays. With an email, the gift text hides and the button hides only once the
        // address is confirmed.
        if (string.IsNullOrEmpty(PlayerInfo.Email)) {
            Email.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Unregistered));
            ConfirmEmail.gameObject.SetActive(false);
        } else {
            Email.text = PlayerInfo.Email;
            EmailConfirmationGift.gameObject.SetActive(false);
            if (PlayerInfo.ConfirmMail) {
                ConfirmEmail.gameObject.SetActive(false);
            }
        }
	}
	
	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		base.Close();
	}
	
	public void OnChangePasswordClick()
	{
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        if (PlayerInfo.OfflineMode) {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoChangePasswordInOffline), null);
        } else {
            Popup.Show("ChangePassword");
        }
	}
	
	public void OnChangeEmailClick()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		if (PlayerInfo.OfflineMode) {
		    Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoChangeMailInOffline), null);
		} else {
		    // The cast selects the System.Action overload of Popup.Show, so the popup receives
		    // OnEnterNewMail to call back.
		    Popup.Show("ChangeEmail", (System.Action) OnEnterNewMail);
		}
	}

	public void OnSigInWithOtherAccountClick()
	{
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        if (PlayerInfo.OfflineMode) {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoSignInInOffline), null);
        } else {
            Popup.Show("SignIn");
        }
	}

    public void OnConfirmMail()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        if (PlayerInfo.OfflineMode) {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoMailConfirmInOffline), null);
        } else {
            Popup.Show("EmailConfirm", ConfirmEmail.gameObject);
        }
    }

    /// <summary>
    /// Refreshes the email row after a change. Unlike Start, it also re-shows the confirm button
    /// when the new address is unconfirmed, because an earlier state may have hidden it.
    /// </summary>
    public void OnEnterNewMail() {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        Email.text = PlayerInfo.Email;
        EmailConfirmationGift.gameObject.SetActive(false);
        if (PlayerInfo.ConfirmMail) {
            ConfirmEmail.gameObject.SetActive(false);
        } else {
            ConfirmEmail.gameObject.SetActive(true);
        }
    }
}
