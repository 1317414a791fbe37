/*
 * Checks a new password's length and its repeat, then sends it to the server, keeping Modify
 * disabled until every request sent has been answered. OnClickModify counts each request in
 * changeNumber, and both result callbacks go through CheckCompleteResponse, which counts the
 * replies and re-enables Modify once the two counts match. Close refuses to leave while Modify is
 * disabled.
 */
using UnityEngine;
using NBidi;
using UnityEngine.UI;
using SimpleJSON;

class ChangePassword : Popup {
	public InputField password;
	public InputField repassword;
	public Text PasswordMessage;
	public Button Modify;
	/// <summary>
	/// Counts requests sent; Modify is re-enabled only when responses catch up with it.
	/// </summary>
	int changeNumber;
	int responseNumber;
	void CheckCompleteResponse()
	{
		// Both success and failure count as a response.
		responseNumber++;
		if(responseNumber == changeNumber)
		{
			Modify.interactable = true;
		}
	}
	void OnCompleteSetPassword(JSONNode info)
	{
		string msg = string.Empty;
		if (info ["Msg"] != null)
			msg = (string)info ["Msg"];
		// Only an exact "OK" counts as success; any other or missing Msg goes to the failure path,
		// which shows a generic error instead of the server's text.
		if(msg.Equals("OK"))
		{
			PasswordMessage.color = Color.white;
			PasswordMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.RegisteredPasswordSuccessfully));
			CheckCompleteResponse();
		}
		else
		{
			OnFailedSetPassword (msg);
		}
	}
	void OnFailedSetPassword(string error)
	{
		PasswordMessage.color = Color.red;
		PasswordMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.ErrorInChangePassword));
		CheckCompleteResponse();
	}
	
	public void OnClickModify()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		// An empty password does nothing and leaves the message unchanged.
		if(!string.IsNullOrEmpty(password.text) )
		{
			if(password.text.Length < Constants.PasswordMinLetters)
			{
				// "%s" in the sentence is replaced by the minimum length; the message keeps
				// whatever colour it last had.
				PasswordMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PasswordLetterLimit).Replace("%s",  Constants.PasswordMinLetters.ToString()));
				return;
			}
			if(password.text.Equals(repassword.text))
			{
				// Incremented before the request so a synchronous response still matches the
				// count.
				changeNumber++;
				Modify.interactable = false;
				PasswordMessage.color = Color.white;
				PasswordMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
				NetworkRequestAPI.SetPassword(password.text, OnCompleteSetPassword, OnFailedSetPassword);
			}
			else
			{
			PasswordMessage.color = Color.red;
			PasswordMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PassNoMatch));
			}
		}
	}
	
	public override void Close()
	{
		if(Modify.interactable)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
			base.Close();
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			PasswordMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}
	}
}
