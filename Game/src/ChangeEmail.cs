/*
 * Lets the player replace the registered email address. OnClickModify strips spaces and rejects
 * empty, unchanged or invalid input locally; otherwise it disables Modify and sends the request.
 * Modify.interactable doubles as the busy flag: while it is false, Close only shows a wait
 * message. Both callbacks re-enable it, and on success the stored address is updated and the
 * Action in Parameters[0] is invoked.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using NBidi;
using SimpleJSON;

class ChangeEmail : Popup {
	
	public Transform OldMailLabel;
	public Transform NewMailLabel;
	public InputField email;
	public Text OldMail;
	public Button Modify;
	public Text EmailMessage;
	
	void Start()
	{
		// For left-to-right languages the labels and fields are mirrored by negating their local
		// x.
		if(Language.LanguageDirection == ArrangeDirection.LeftToRight)
		{
			OldMailLabel.localPosition = new Vector3(-OldMailLabel.localPosition.x, OldMailLabel.localPosition.y,OldMailLabel.localPosition.z);
			NewMailLabel.localPosition = new Vector3(-NewMailLabel.localPosition.x, NewMailLabel.localPosition.y,NewMailLabel.localPosition.z);
			
			OldMail.transform.localPosition = new Vector3(-OldMail.transform.localPosition.x, OldMail.transform.localPosition.y,OldMail.transform.localPosition.z);
			email.transform.localPosition = new Vector3(-email.transform.localPosition.x, email.transform.localPosition.y,email.transform.localPosition.z);
		}
		if(string.IsNullOrEmpty(PlayerInfo.Email))
		{
			OldMail.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Unregistered));
		}
		else
		{
			OldMail.text = PlayerInfo.Email;
		}
		
	}
	
	void OnCompleteSetEmail(JSONNode info)
	{
		string msg = string.Empty;
		if (info ["Msg"] != null)
			msg = (string)info ["Msg"];
		// Success is any Msg that contains "OK", while duplicate_email must match exactly.
		if(msg.Contains("OK"))
		{
			EmailMessage.color = Color.white;
			EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.SentMailSuccessfully));
			// The stored email is taken from the server's Data.Email, not from the input field.
			PlayerInfo.SetEmail((string)info["Data"]["Email"]);
		
			
			((System.Action) Parameters[0]).Invoke();
			OldMail.text = PlayerInfo.Email;
		}
		else if(msg.Equals("duplicate_email"))
		{
			EmailMessage.color = Color.red;
			EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.MailAlreadyRegistered));
		}
		else
		{
			MonoBehaviourSingleton<LoadManager>.Instance.PrintError(msg, EmailMessage);
		}
		Modify.interactable = true;
	}
	
	void OnFailedSetEmail(string error)
	{
		EmailMessage.color = Color.red;
		MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, EmailMessage);
		Modify.interactable = true;
	}
	
	
	public void OnClickModify()
	{
		email.text = email.text.Replace(" ", string.Empty);
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		if(!string.IsNullOrEmpty(email.text))
		{
			// The comparison runs after spaces are stripped, so re-entering the current address
			// gives the SameMails message without sending a request.
			if(!email.text.Equals(PlayerInfo.Email))
			{
				ValidEmail validEmail = new ValidEmail ();
				if(validEmail.IsValidEmail(email.text))
				{
					Modify.interactable = false;
					EmailMessage.color = Color.white;
					EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
					NetworkRequestAPI.SetEmail(email.text, OnCompleteSetEmail, OnFailedSetEmail);
				}
				else
				{	
					EmailMessage.color = Color.red;
					EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InvalidMail));
					return;
				}
				
			}
			else
			{
				EmailMessage.color = Color.red;
				EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.SameMails));
			}
		}
		else
		{
			// Empty input only clears the message and sends nothing.
			EmailMessage.text = string.Empty;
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
			EmailMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}
	}
}
