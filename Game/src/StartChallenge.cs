/*
 * Confirms the start of today's daily challenge with the server, retrying on ordinary failures. On
 * success it charges the attempt cost passed in Parameters[0], sets hard difficulty, marks the
 * challenge done and loads the game scene. Credit errors, server errors, a missing challenge id or
 * too many retries close it with a popup instead.
 */
using System;
using NBidi;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;




internal class StartChallenge : Popup
{
	public Text Message;

	private int retryCount;
	private int attempCost;

	private void Start()
	{
		int id = Contents.Instance.GetTodaysChallengeID();
		this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.InitializingChallengeWait));

		// An id of -1 is treated as no challenge to start.
		if (id != -1)
		{
			NetworkRequestAPI.ConfirmStartChallenge(id, OnConfirmComplete, OnConfirmFailed);
		}
		else
		{
			base.Close();
			Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.ErrorChallengeInitialization), null });
		}
		attempCost = (int) Parameters[0];
	}

	private void OnConfirmComplete(JSONNode info)
	{
		string status = string.Empty;
		if (info["Msg"] != null)
		{ status = (string)info["Msg"]; }


		if (status.Equals("OK"))
		{
            PlayTimeData.CoinBar.StartAnim(-attempCost);
			PlayerInfo.SetGold(PlayerInfo.Gold-attempCost);
			PlayTimeData.DifficultyLevel = DifficultyLevel.Hard;
			PlayerInfo.SetChallengeDone(true);
			base.Close();
			Application.LoadLevel(SceneState.Game.ToString());
		}
		else
		{
			OnConfirmFailed(status);
		}
	}

	public void OnConfirmFailed(string error)
	{
		if (this.Message != null)
		{
			if (error.Equals("insufficient_credit"))
			{
				base.Close();
				Popup.Show("NoMoney");
			}
			else if (error.Contains("500"))
			{
				base.Close(); 
				Popup.Show("ErrorPopup", new object[]{Language.GetSentence(Sentence.NoServerContact), null});
			}
			else if (retryCount <= 3)
			{
				// Retries are allowed while retryCount is 0 to 3, so after the first failure up to
				// four more requests are sent before the error popup.
				this.retryCount++;
				int id = Contents.Instance.GetTodaysChallengeID();
				if (id != -1)
				{
					NetworkRequestAPI.ConfirmStartChallenge(id, OnConfirmComplete, OnConfirmFailed);
				}
				else
				{
					base.Close();
					Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.ErrorChallengeInitialization), null });
				}
			}
			else
			{
				base.Close();
				Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.ErrorChallengeInitialization), null });
			}
		}
	}


    /// <summary>
    /// Left empty so the generic close path cannot shut the popup. It closes only through the
    /// explicit base.Close calls above.
    /// </summary>
    public override void Close()
    { 
    }
}
