/*
 * Tells the player how many coins were added, or shows a given message when the count is zero, and
 * on closing in the game scene resumes the achievement sequence.
 */
using UnityEngine.UI;
using NBidi;
using UnityEngine;

class AddCoinInfoPopup : Popup {
	
	
	public Text Message;
	
	void Start()
	{
		int coin = (int)Parameters[0];
		// Parameters[0] must be an int; when it is 0, Parameters[1] must hold the message string.
		if(coin == 0)
		{
			Message.text = NBidi.NBidi.LogicalToVisual((string) Parameters[1]);
		}
		else
		{
			Message.text = 
				NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.CoinsAdded).Replace("%s", Parameters[0].ToString()));
		}
		
	}
	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		base.Close();
		if(LayoutController.CurrentScene == SceneState.Game)
		{
			if(PlayTimeData.AchievementReachedscene != null)
			{
				PlayTimeData.AchievementReachedscene.StartNewAnim();
			}
		}
	}
}
