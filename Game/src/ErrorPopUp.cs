/*
 * Shows the text passed in Parameters[0] and keeps Parameters[1] as an Action to run after
 * closing. In the game scene, closing also restarts the achievement animation.
 */
using NBidi;
using System;
using UnityEngine;
using UnityEngine.UI;

internal class ErrorPopUp : Popup
{
	public Text message;

	private void Start()
	{
		message.text = NBidi.NBidi.LogicalToVisual((string)Parameters[0]);
		// Callers may pass null here, and Close then skips the callback.
		onClose = (Action)Parameters[1];
	}

	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		base.Close();
		if (LayoutController.CurrentScene == SceneState.Game && PlayTimeData.AchievementReachedscene != null)
		{
			PlayTimeData.AchievementReachedscene.StartNewAnim();
		}
		if (onClose != null)
		{
			onClose();
		}
	}
}
