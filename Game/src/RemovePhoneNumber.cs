/*
 * Confirms and carries out removal of the player's registered phone number. OnClickRemove sends an
 * empty number to the server and disables the Yes button, which Close treats as a busy flag. The
 * server reply either clears the local number and runs the caller's callback, or shows an error.
 */
using System;
using NBidi;
using SimpleJSON;
using UnityEngine.UI;
using UnityEngine;

using Random = UnityEngine.Random;












internal class RemovePhoneNumber : Popup
{
	public Button YesBtn;
	public Text Question;
	public Text Message;
	private int responseNumber;
	private int changeNumber;
	private string errorMessage;
	private string newEmail;
	private bool isSigningUp;
	private bool successful = true;


	// Use this for initialization
	private void Start()
	{
		Question.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Question_RemoveNumber).Replace("%s", PlayerInfo.PhoneNumber));
	}

	private void OnRemoveComplete(JSONNode info)
	{
		string status = string.Empty;
		if (info["Msg"] != null)
		{ status = (string)info["Msg"]; }


		// Re-enabled before any Close call, since Close refuses to shut while the button is
		// disabled.
		this.YesBtn.interactable = true;

		if (status.Equals("OK"))
		{
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.SuccNumberRemove));
			PlayerInfo.SetPhoneNumber(string.Empty);
            PlayerPrefs.Save();
            PlayerInfo.SetRegisterPhoneNumber(false);
			((Action)this.Parameters[0]).Invoke();
			this.Close();
		}
		else
		{
			OnRemoveFailed(status);
		}
	}

	private void OnRemoveFailed(string s)
	{
		this.YesBtn.interactable = true;
		this.Message.color = Color.red;
		// An empty reason, as passed by OnRemoveComplete when the reply had no Msg, shows the
		// no-internet text. Any other reason shows the generic failure text.
		if (string.IsNullOrEmpty(s))
		{ this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoInternet)); }
		else
		{
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.UnsuccNumberRemove));
		}
	}

	public void OnClickRemove()
	{
		// A stored number of "0" stands for no number registered, and no request is sent.
		if (PlayerInfo.PhoneNumber.Equals("0"))
		{
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoNumberRegistered));
			return;
		}
		NetworkRequestAPI.SetPhoneNumber(String.Empty, OnRemoveComplete, OnRemoveFailed);
		this.YesBtn.interactable = false;
		this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
	}

	public override void Close()
	{
		if (!this.YesBtn.interactable)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
			base.Close();
		}
	}
}
