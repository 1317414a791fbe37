/*
 * Changes the player's nickname through a server request once a confirmation popup is accepted.
 * OnChangeNameClick checks PlayerInfo.CanChangeName and rejects empty or unchanged names, then
 * passes ChangeName as the action for the confirm popup. ChangeName locks the button and field,
 * and ConfirmBtn.interactable then acts as the busy flag that makes Close refuse. On success the
 * name is saved, the Action in Parameters[0] runs and the main menu is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using NBidi;
using SimpleJSON;

class ChangeNamePopup : Popup {
	
	public InputField NickName;
	public Text Message;
	public Button ConfirmBtn;
	
	void OnCompleteSetName(JSONNode info)
	{
		string msg = string.Empty;
		if (info ["Msg"] != null)
			msg = (string)info ["Msg"];
		if(msg.Equals("OK"))
		{	
			PlayerInfo.SetChangedPlayerName();
			PlayerInfo.SetUserName(NickName.text);
			((System.Action) Parameters[0]).Invoke();
			// base.Close is used because ConfirmBtn is still disabled, and the override would
			// refuse to close.
			base.Close();
			MonoBehaviourSingleton<LoadManager>.Instance.LoadLevel(SceneState.MainMenu);
		}
		else
		{
			OnFailedSetName(msg);
		}
	}
	
	void OnFailedSetName(string error)
	{
		if(Message !=null)
		{
			// The controls are re-enabled first so Close works again; a 400 error or wrong_data
			// closes this popup and shows the not-allowed error in its own popup instead.
			ConfirmBtn.interactable = true;
			NickName.interactable = true;
			if(error.Contains("400") || error.Equals("wrong_data"))
			{
				
				Close();
				object[] parameter =  { Language.GetSentence(Sentence.NotAllowChangeName), null};
				Popup.Show("ErrorPopup", parameter);
			}
			else
			{
				MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, Message);
			}
		}
		
	}
	
	public void OnChangeNameClick()
	{
		Message.text = string.Empty;
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		if(PlayerInfo.CanChangeName)
		{
			if(string.IsNullOrEmpty(NickName.text))
			{
				Message.color = Color.red;
				Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.EnterValidName));
				return;
			}
			if(NickName.text.Equals(PlayerInfo.UserName))
			{
				Message.color = Color.red;
				Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.SameName));
				return;
			}
			

			// The confirm popup receives ChangeName wrapped as an Action and calls it after
			// closing itself, so the request starts only after Yes.
			object[] parameters = { 
				new System.Action(() => 
				                  {
									ChangeName();
								})
				};
			Popup.Show("ChangeNameConfirm", parameters);
		}
		else
		{
			
			Close();
			object[] parameter =  { Language.GetSentence(Sentence.NotAllowChangeName), null};
			Popup.Show("ErrorPopup", parameter);
		}
		
	}
	public void ChangeName()
	{
		ConfirmBtn.interactable = false;
		NickName.interactable = false;
		Message.color = Color.white;
		Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
		NetworkRequestAPI.SetUserName(NickName.text, OnCompleteSetName, OnFailedSetName);
	}
	
	public override void Close()
	{
		if(ConfirmBtn.interactable)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
			base.Close();
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			Message.color = Color.white;
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}

	}
}
