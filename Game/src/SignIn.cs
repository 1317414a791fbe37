/*
 * Signs a player in, in two steps, before committing anything. Login returns the account data,
 * which is stored only as temporary info and in playerInfo. The song list download follows, and
 * only its success makes the data permanent and loads the main menu. Any failure rolls the
 * temporary info back, clears playerInfo and re-enables the button, whose disabled state is also
 * what makes Close refuse to shut during a request.
 */
using NBidi;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;




using System;




internal class SignIn : Popup
{
	public InputField username;
	public InputField password;
	public Button signIn;
	public Text Message;
	private JSONNode playerInfo;



	/**
     *  download user info
     */

	private void OnDownloadInfoComplete(JSONNode info)
	{
		// Unity reports a destroyed Text as null, so a reply arriving after the popup closed is
		// ignored.
		if (this.Message != null)
		{

			string status = string.Empty;
			if (info["Msg"] != null)
			{ status = (string)info["Msg"]; }
		
			if (status.Equals("OK"))
			{
				Message.color = Color.white;
				Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.SuccSignIn));
				// Re-enabled first because Close does nothing but warn while the button is
				// disabled.
				signIn.interactable = true;
				// Outside start-up, the song list, daily challenge, end of day, score and
				// achievements are reset and rebuilt for the new account. At start-up all saved
				// preferences are wiped before the new info is stored.
				if (LayoutController.CurrentScene != SceneState.StartUp)
				{
					//dont let user to abuse the achievemnt system
					Achievements.ClearAchievement();
					PlayerInfo.SetInfo(playerInfo); //permanent
					MonoBehaviourSingleton<Contents>.Instance.ResetMySongList(info);
					MonoBehaviourSingleton<Contents>.Instance.OnNewPlayerLogInDaillyChallengeReset();
					MonoBehaviourSingleton<Contents>.Instance.SetEndOfDay();
					ScoreSystem.Reset();
					Achievements.CalculateAchievements();
				}
				else
				{
                    PlayerPrefs.DeleteAll();
                    PlayerInfo.SetInfo(playerInfo); //permanent
                }
                this.Close();
                MonoBehaviourSingleton<LoadManager>.Instance.LoadLevel(SceneState.MainMenu);
			}
			else
			{
				PlayerInfo.RollBackTemproryInfo();
				OnDownloadInfoFailed(status);
			}
		}
	}
	/**
        when username is exist,
     */

	private void OnSignInComplete(JSONNode info)
	{
		string status = string.Empty;
		if (info["Msg"] != null)
		{ status = (string)info["Msg"]; }
	

		if (status.Equals("OK"))
		{
			PlayerInfo.SetTemproryInfo(info["Data"]); //temprary,
			// Kept so that OnDownloadInfoComplete can store the same Data permanently once the
			// song list arrives.
			playerInfo = info["Data"];
			Message.color = Color.white;
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.LoadingUserNameInfo));
			NetworkRequestAPI.GetMySongsList(OnDownloadInfoComplete, OnDownloadInfoFailed);
		}
		else
		{
			OnSignInFailed(status);
		}
	}


	private void OnSignInFailed(string error)
	{
		if (this.Message != null)
		{
			playerInfo = null;
			signIn.interactable = true;
			Message.GetComponent<Text>().color = Color.red;
			Message.color = Color.red;
			// An error containing 400, or the user_not_exist code, is shown as a wrong username or
			// password. Everything else goes to LoadManager.PrintError.
			if (error.Contains("400") || (error.Equals("user_not_exist")))
			{
				this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InvalidPasswordUserName));
			}else

            MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, this.Message);

           
		}
	}


	private void OnDownloadInfoFailed(string error)
	{
		if (this.Message)
		{
			// Rolls back to the token held before login.
			PlayerInfo.RollBackTemproryInfo();
			playerInfo = null;
			Message.color = Color.red;
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.ErrorInLoadingInfo));
			// The button is enabled again, so the user can retry or close.
			signIn.interactable = true;
		}
	}




	public void OnClickSignIn()
	{
		// Red is the default for the validation messages below, and it switches to white only when
		// a request is actually sent.
		Message.color = Color.red;
		if (string.IsNullOrEmpty(username.text))
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.EnterUserName));
		}
		else if (password.text.Length < Constants.PasswordMinLetters)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PasswordLetterLimit).Replace("%s",
				Constants.PasswordMinLetters.ToString()));
		}
		else
		{
			if (!string.IsNullOrEmpty(username.text) || !string.IsNullOrEmpty(password.text))
			{
				MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
				Message.color = Color.white;
				Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Loading));
				NetworkRequestAPI.Login(username.text, password.text, OnSignInComplete, OnSignInFailed);
				// Disabling the button blocks repeat submissions and marks the popup as busy for
				// Close.
				this.signIn.interactable = false;
			}
		}
	}

	public override void Close()
	{
		if (!signIn.interactable)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
			base.Close();
		}
	}
}
