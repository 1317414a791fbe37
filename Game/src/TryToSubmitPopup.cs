/*
 * Offers two choices after a song. One retries the current song through MidiPlayer after resetting
 * the hint wait time. The other resets the score and leaves for the daily challenge or song book
 * scene, depending on where the player came from.
 */
using System;
using NBidi;
using SimpleJSON;
using UnityEngine.UI;
using UnityEngine;




using Random = UnityEngine.Random;







internal class TryToSubmitPopup : Popup
{

	public void OnTryAgain()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		ScoreSystem.GamePlayTimeHint.ResetWaitTime();
		MidiPlayer.Instance.TryAgain();
		Close();
	}

	public void OnExitToMenu()
	{
		MidiPlayer.Instance.NoApplyForLateAnswer = true;
		MidiPlayer.Instance.ExtraCountAllow = false;
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		ScoreSystem.Reset();
		Close();


		Popup.Show("Loading");
		if (LayoutController.PreviousScene == SceneState.DailyChallenge)
		{
			Application.LoadLevel(SceneState.DailyChallenge.ToString());
		}
		else
		{
			Application.LoadLevel(SceneState.SongBook.ToString());
		}
	}
}
