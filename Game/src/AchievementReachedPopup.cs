/*
 * Plays the achievements earned in a finished run one after another, then opens the result screen
 * for the current text direction. Start registers this popup in PlayTimeData so other popups can
 * call StartNewAnim.
 */
using UnityEngine;
using System.Collections.Generic;

class AchievementReachedPopup : Popup {
	
	public AchievementRecieved achievmentObject;
	
	
	public float AnimTime = .5f;
	
	List<int> achievementList;
	int index;
	
	void Start()
	{
		achievementList = ScoreSystem.GetAchievemnets();
		var scene = gameObject.GetComponent<AchievementReachedPopup>();
		PlayTimeData.AchievementReachedscene = scene;
		
		achievmentObject.SetParent(scene);
		
		StartNewAnim();
		
		
	}
	/// <summary>
	/// index only grows, so each id is shown once; an empty list goes straight to OnEnd.
	/// </summary>
	public void StartNewAnim()
	{
		if (index < achievementList.Count)
		{
			
			achievmentObject.Reset(achievementList[index]);
			index++;
		}
		else
			OnEnd();
	}

	public void OnEnd()
	{
		PlayTimeData.AchievementReachedscene = null;
		Close();
		if(Language.LanguageDirection == ArrangeDirection.LeftToRight)
		{
			Popup.Show("ResultScreen_ltr");
		}
		else
		{
			Popup.Show("ResultScreen_rtl");
		}
		
	}
	
}
