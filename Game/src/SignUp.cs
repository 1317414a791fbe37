/*
 * Turns a guest account into a registered one by setting a password and, optionally, a new email.
 * OnClickSignUp validates the input, counts the requests it sends in changeNumber and fires them
 * together. Every success or failure handler ends in CheckCompleteResponse, which counts replies
 * in responseNumber. When the counts meet and all went well, SetStep marks the account registered,
 * and OnSetStepComplete stores the email, runs the caller's callback and may open the email
 * confirmation popup. ResetVaiables re-enables both buttons and clears the counters and the busy
 * flag that Close and OnClickOther check.
 */
using System;
using NBidi;
using SimpleJSON;
using UnityEngine.UI;
using UnityEngine;

using Random = UnityEngine.Random;












internal class SignUp : Popup
{
	public InputField password;
	public InputField repassword;
	public InputField email;
	public Text username;
	public Button SignUpBtn;
	public Button OtherBtn;
	public Text Message;

	private int responseNumber;
	private int changeNumber;
	private string errorMessage;
	/// <summary>
	/// Holds the address the server returned for a successful email change, which is stored locally
	/// once registration succeeds.
	/// </summary>
	private string newEmail;
	private bool isSigningUp;
	private bool successful = true;

	// Use this for initialization
	private void Start()
	{
		if (string.IsNullOrEmpty(PlayerInfo.UserName))
		{
			this.username.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Unknown));
		}
		else
		{
			this.username.text = NBidi.NBidi.LogicalToVisual(PlayerInfo.UserName);
		}

		if (PlayerInfo.Registered)
		{
			this.email.text = PlayerInfo.Email;
		}
		else
		{
			this.email.text = string.Empty;
		}
	}
	private void OnSetStepComplete(JSONNode info)
	{
		string status = string.Empty;
		if (info["Msg"] != null)
		{ status = (string)info["Msg"]; }


	
		if (status.Equals("OK"))
		{
			Message.color = Color.white;
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.SuccSingup));
			PlayerInfo.SetEmail(newEmail);
			PlayerInfo.SetRegistered();
			// Resetting clears isSigningUp first, which Close requires before it will actually
			// shut the popup.
			this.ResetVaiables();
			((Action)this.Parameters[0]).Invoke();
			this.Close();
			// The confirmation popup opens only when an email is now stored for the player.
			if (!string.IsNullOrEmpty(PlayerInfo.Email))
			{
				Popup.Show("EmailConfirm", (object)null);
			}
		}else
		{
			OnSetStepFailed(status);
		}
	}


	private void ResetVaiables()
	{
		this.SignUpBtn.interactable = true;
		this.OtherBtn.interactable = true;
		this.isSigningUp = false;
		this.successful = true;
		this.responseNumber = 0;
		this.errorMessage = string.Empty;
		this.changeNumber = 0;
	}

	private void OnSetStepFailed(string s)
	{
		Message.color = Color.red;
		// Prints the received error s.
		if (!MonoBehaviourSingleton<LoadManager>.Instance.PrintError(s, this.Message))
		{
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.UnSuccSigningup));
		}
		ResetVaiables();
	}

	private void CheckCompleteResponse()
	{
		this.responseNumber++;

		// Waits for the last outstanding reply. For example, a new email plus a password gives
		// changeNumber 2. If the password succeeds and the email is a duplicate, the first reply
		// only brings responseNumber to 1. The second brings it to 2 with successful false, so the
		// buttons are re-enabled and the MailExists text stays shown.
		if (this.responseNumber == this.changeNumber)
		{
			if (this.successful)
			{
				NetworkRequestAPI.SetStep(Constants.Step_Registered, OnSetStepComplete, OnSetStepFailed);
			}
			else
			{
				this.ResetVaiables();
			}
		}
	}

	private void OnCompleteSetEmail(JSONNode info)
	{
		string status = string.Empty;
		if (info["Msg"] != null)
		{ status = (string)info["Msg"]; }

	
		// Any Msg containing OK counts as success here, and the new address is read from
		// Data.Email in the reply.
		if (status.Contains("OK"))
		{
			this.newEmail = (string)info["Data"]["Email"];
			this.CheckCompleteResponse();
		}
		else
		{
			OnFailedSetEmail(status);
		}
	}
	private void OnFailedSetEmail(string error)
	{
		Message.color = Color.red;
		// The failure is recorded rather than acted on at once, so the password request can still
		// finish before CheckCompleteResponse decides.
		this.successful = false;
		if (error.Equals("duplicate_email"))
		{
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.MailExists));
		}else
        MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, this.Message);    
		this.CheckCompleteResponse();
	}

	private void OnCompleteSetPassword(JSONNode info)
	{
		string status = string.Empty;
		if (info["Msg"] != null)
		{ status = (string)info["Msg"]; }


		if (status.Equals("OK"))
		{
			CheckCompleteResponse();
		}
		else
		{
			OnFailedSetPassword(status);
		}
	}
	private void OnFailedSetPassword(string error)
	{
		this.successful = false;
		Message.color = Color.red;
		this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.UnSuccSigningup));
		CheckCompleteResponse();
	}

	public void OnClickSignUp()
	{
		// Zeroes the counters first, so increments left from an earlier attempt do not carry over.
		// That includes an email count made before a validation failure returned.
		ResetVaiables();
		if (PlayerInfo.OfflineMode)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			Popup.Show("ErrorPopup",new object[]{Language.GetSentence(Sentence.NoSignUpInOffline), null});
			return;
		}

		bool signUpMail = false;
	
		// An empty field, or the address already stored, means no email request is sent.
		if (!string.IsNullOrEmpty(email.text) && !email.text.Equals(PlayerInfo.Email))
		{
			ValidEmail validEmail = new ValidEmail();
			if (validEmail.IsValidEmail(email.text))
			{
				// Counted now but sent only after the password checks pass; if one of them
				// returns, the next ResetVaiables clears this count.
				this.changeNumber++;
				signUpMail = true;
			}
			else
			{
				Message.color = Color.red;
				this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InvalidMail));
				return;
			}
		}
		if (this.password.text.Length < Constants.PasswordMinLetters)
		{
			Message.color = Color.red;
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PasswordLetterLimit).Replace("%s",
				Constants.PasswordMinLetters.ToString()));
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			return;
		}

		if (this.password.text.Equals(this.repassword.text))
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
			this.changeNumber++;
			SignUpBtn.interactable = false;
			OtherBtn.interactable = false;
			Message.color = Color.white;
			this.isSigningUp = true;
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
			// Every submit that reaches here sends the password request, and sends it before the
			// optional email one, so changeNumber ends at 1 or 2.
			NetworkRequestAPI.SetPassword(password.text, OnCompleteSetPassword, OnFailedSetPassword);
			if (signUpMail)
			{
				NetworkRequestAPI.SetEmail(email.text, OnCompleteSetEmail, OnFailedSetEmail);
			}
		}
		else
		{
			Message.color = Color.red;
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PassNoMatch));
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
		}
	}


	public void OnClickOther()
	{
		if (PlayerInfo.OfflineMode)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.NoSignInInOffline), null });
		}
		else 	if (SignUpBtn.interactable)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
			Popup.Show("SignIn", new object[] { "SignUp" });
		}
		else
		{
			// Reached while requests are in flight, since the sign-up button is disabled then.
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
		}
	}

	public override void Close()
	{
		if (this.isSigningUp)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			Message.color = Color.white;
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
			base.Close();
		}
	}
}
