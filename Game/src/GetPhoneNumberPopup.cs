/*
 * Checks a phone number locally, sends it to the server and, on an "OK" reply, saves it and moves
 * on to the PhoneConfirm popup with the same Parameters. While the request is pending, both the
 * input and the button are disabled. Close refuses until the button is turned back on by either
 * callback.
 */
using NBidi;
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.UI;

internal class GetPhoneNumberPopup : Popup
{
	public InputField phoneNumber;

	public Button SetNumberBtn;

	public Text Message;

	private void OnCompleteSetNumber(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			Message.color = Color.white;
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.RegisteredPhoneNumberSuccessfully));
			// On success the number is stored and the register flag is cleared. The
			// "confirmPhoneNumber" pref is set to 0 and saved at once.
			PlayerInfo.SetPhoneNumber(phoneNumber.text);
			PlayerInfo.SetRegisterPhoneNumber(false);
			PlayerPrefs.SetInt("confirmPhoneNumber", 0);
			PlayerPrefs.Save();
			SetNumberBtn.interactable = true;
			Close();
			// In the main menu, the Action in Parameters[0] runs before PhoneConfirm opens.
			if (LayoutController.CurrentScene == SceneState.MainMenu)
			{
				((Action)Parameters[0])();
			}
			Popup.Show("PhoneConfirm", Parameters);
		}
		else
		{
			OnFailedSetNumber(msg);
		}
	}

	private void OnFailedSetNumber(string error)
	{
		Message.color = Color.red;
		// The server codes "duplicate_phone" and "invalid_number" get their own sentences.
		// Anything else is shown by LoadManager.
		if (error.Equals("duplicate_phone"))
		{
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PhoneNumberExists));
		}
		else if (error.Equals("invalid_number"))
		{
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InvalidMTINumber));
		}
		else
		{
			MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, Message);
		}
		// Both controls are turned back on so the player can edit the number and try again.
		SetNumberBtn.interactable = true;
		phoneNumber.interactable = true;
	}

	public void OnClickSetNumber()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		if (!string.IsNullOrEmpty(phoneNumber.text))
		{
			// Only exactly 11 characters, all in the ASCII range '0' to '9', are sent. A 10-digit
			// entry, or one with a '+' or a space, is rejected without any request.
			if (phoneNumber.text.Length == 11)
			{
				for (int i = 0; i < phoneNumber.text.Length; i++)
				{
					if (phoneNumber.text[i] < '0' || phoneNumber.text[i] > '9')
					{
						Message.color = Color.red;
						Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InvalidPhoneNumber));
						return;
					}
				}
				phoneNumber.interactable = false;
				SetNumberBtn.interactable = false;
				Message.color = Color.white;
				Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
				NetworkRequestAPI.SetPhoneNumber(phoneNumber.text, OnCompleteSetNumber, OnFailedSetNumber);
			}
			else
			{
				Message.color = Color.red;
				Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InvalidPhoneNumber));
			}
		}
		else
		{
			Message.color = Color.red;
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InvalidPhoneNumber));
		}
	}

	public override void Close()
	{
		if (SetNumberBtn.interactable)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
			base.Close();
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick);
			Message.color = Color.white;
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}
	}
}
