/*
 * Lets the player enter a mailed code to confirm their email and get a coin gift, or have the mail
 * sent again. Each button disables both buttons, shows a status line and sends a request through
 * NetworkRequestAPI. The matching complete and failed callbacks turn the buttons back on. A reply
 * counts as success only when its "Msg" field is "OK"; any other Msg, including a missing one,
 * goes to the failure handler with that text. Close refuses while GetGift is disabled, that is,
 * while a request is still pending.
 */
using NBidi;
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.UI;

internal class EmialConfirm : Popup
{
	public InputField code;

	public Button GetGift;

	public Button Leave;

	public Text EmailMessage;

	private void OnCompleteSetEmail(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			EmailMessage.color = Color.white;
			EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.SentMailSuccessfully));
			GetGift.interactable = true;
			Leave.interactable = true;
		}
		else
		{
			OnFailedSetEmail(msg);
		}
	}

	private void OnFailedSetEmail(string error)
	{
		EmailMessage.color = Color.red;
		// Either a text containing "400" or "duplicate_email" means the address is already in use.
		// Other errors are shown by LoadManager.
		if (error.Contains("400") || error.Equals("duplicate_email"))
		{
			EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.MailExists));
		}
		else
		{
			MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, EmailMessage);
		}
		GetGift.interactable = true;
		Leave.interactable = true;
	}

	private void OnCompleteConfirm(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			EmailMessage.color = Color.white;
			EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.RegisteredMailSuccessfully));
			PlayerInfo.SetConfirmMail();
			GetGift.interactable = true;
			Leave.interactable = true;
			// base.Close skips this class's Close, with its click sound and its pending-request
			// check.
			base.Close();
			int giftCoins = Constants.CoinGiftAmountRegisterMail;
			// PreviousGold is set only when it is still 0, so an earlier saved amount is kept.
			if (ScoreSystem.PreviousGold == 0)
			{
				ScoreSystem.PreviousGold = PlayerInfo.Gold;
			}
			// The gift is added locally from Constants. Example: 200 gold plus a gift of 50
			// becomes 250, and the popup shows 50.
			PlayerInfo.SetGold(PlayerInfo.Gold + giftCoins);
			Popup.Show("AddCoinInfoPopUp", giftCoins);
			// Parameters[0] is an optional GameObject, hidden after a successful confirmation.
			if (Parameters[0] != null)
			{
				((GameObject)Parameters[0]).SetActive(false);
			}
		}
		else
		{
			OnFailedConfirm(msg);
		}
	}

	private void OnFailedConfirm(string error)
	{
		EmailMessage.color = Color.red;
		if (error.Equals("already_confirmed"))
		{
			EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.MailAlreadyRegistered));
		}
		else if (error.Contains("400") || error.Equals("invalid_code"))
		{
			EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InvalidCode));
		}
		else
		{
			MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, EmailMessage);
		}
		GetGift.interactable = true;
		Leave.interactable = true;
	}

	public void OnClickGetGift()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		GetGift.interactable = false;
		Leave.interactable = false;
		EmailMessage.color = Color.white;
		EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Loading));
		NetworkRequestAPI.ConfirmEmail(code.text, OnCompleteConfirm, OnFailedConfirm);
	}

	public void OnClickSendMailAgain()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		GetGift.interactable = false;
		Leave.interactable = false;
		EmailMessage.color = Color.white;
		EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Sending));
		NetworkRequestAPI.SetEmail(PlayerInfo.Email, OnCompleteSetEmail, OnFailedSetEmail);
	}

	public override void Close()
	{
		if (GetGift.interactable)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
			base.Close();
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick);
			EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}
	}
}
