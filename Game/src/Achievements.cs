/*
 * Keeps a static, flat list of achievement nodes built from a server JSON object and answers
 * queries against index ranges in that list. SetInfo appends an optional daily node and category
 * quest, then one regular node, then one node per star entry and one per level entry. As it goes
 * it records the first and last index of the star run in starList and of the level run in
 * levelList. The Check methods walk those ranges, or the category quest, and return list indices
 * of newly reached entries. SetInfo counts indices from zero while appending, so they match the
 * list only when it starts empty, as after ClearAchievement.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

static class Achievements
{

	/// <summary>
	/// Two-element range {first, last} of star node indices in achievementsList; stays null when
	/// the info has no "Stars" key.
	/// </summary>
	static int[] starList = null;
	static int[] levelList = null;
	static int remainingTime = 0;
	
	/// <summary>
	/// The same node stored in the list at dailyQuestIndex; null when SetInfo saw no category, and
	/// ResetCategory then throws.
	/// </summary>
	static AchievementNode categoryQuest = null;

	static List<AchievementNode> achievementsList = new List<AchievementNode>();
	
	/// <summary>
	/// Stays -1 until SetInfo finds a category; it then becomes 1, because the daily node takes
	/// index 0 ahead of the category node.
	/// </summary>
	static int dailyQuestIndex = -1;

	public static int DailyQuestIndex{
		get{
			return dailyQuestIndex;
		}
	}

	public static bool HasAchievementNotification(){

		// Returns on the first Claimable node; an empty list gives false.
		for (int i = 0; i < achievementsList.Count; i++) {

			if(achievementsList[i].GiftState == GiftStatus.Claimable)
				return true;
		}

		return false;
	}

	public static void ClearAchievement()
	{
		starList = null;
		levelList = null;
		categoryQuest = null;
		achievementsList.Clear();
		achievementsList = new List<AchievementNode>();
	}

	public static int RemainingTime
	{ 
		get{
			return remainingTime;
		}
	}

		/* if songID== -1 not play */
    public static void CalculateAchievements() 
    {
		// Each result is discarded; -1 is passed as the song ID, as in the star and level checks.
		for (int i = 0; i < achievementsList.Count; i++) {
			achievementsList[i].CheckAchievement(-1);
		}
    }

    public static void SetInfo(JSONNode info)
    {
		int i = 0;
        // Claimed IDs, handed to every star and level node; Dictionary.Add throws if the array
        // repeats an ID.
        Dictionary<int, bool> claimed = new Dictionary<int, bool>();
        for (i = 0; i < info["Claimed"].Count; i++)
        {
            claimed.Add(info["Claimed"][i].AsInt, true);
        }

		// Position that the next appended node will occupy.
		int index = 0;
		
		AchievementNode tmpNode = null;

		string temp_AchievementCategory = (string)info["AchievementCategory"];
		// A literal "null" text is treated like an empty category, so that case skips the daily
		// and category nodes.
		temp_AchievementCategory = temp_AchievementCategory.Replace("null",string.Empty);

		if(!string.IsNullOrEmpty(temp_AchievementCategory))
		{
			tmpNode = new AchievementNode(AchivementType.Daily);
			achievementsList.Add(tmpNode);
			index++;

			categoryQuest = new AchievementNode(AchivementType.Category);
			// Example: after the daily node index is 1, so the list reads [Daily, Category,
			// Regular, ...] and dailyQuestIndex points at the category node.
			dailyQuestIndex = index;
			MonoBehaviourSingleton<Contents>.Instance.SetAchievementRemainingTime(info["RemainingTime"].AsInt);
			// Elements 0 and 1 of "RemainingCount" become the two counts; the reward falls back to
			// 50 when "Reward" is empty.
			categoryQuest.SetQuestInfo(info["AchievementCategory"].AsInt, info["RemainingCount"][0].AsInt, info["RemainingCount"][1].AsInt, !string.IsNullOrEmpty((string)info["Reward"])? info["Reward"].AsInt : 50); //default
			achievementsList.Add(categoryQuest);
			index++;
		}
		
		tmpNode = new AchievementNode(AchivementType.Regular);
		achievementsList.Add(tmpNode);
		index++;

		if(info["Stars"] != null)
		{
			// Example: with a category and three stars, the stars land at 3, 4 and 5 and starList
			// ends as {3, 5}; an empty array gives {3, 2}, so the check loops run zero times.
			starList = new int[]{index, 0 };
			for (i = 0; i < info["Stars"].Count; i++)
			{
				tmpNode = new AchievementNode(AchivementType.Star);
				tmpNode.SetInfo(info["Stars"][i], claimed);
				achievementsList.Add(tmpNode);

				index++; 
			}
			starList[1] = index-1;
		}

		if(info["Levels"] != null)
		{
	        // Levels follow the stars, so this range starts one past starList[1] when stars exist.
	        levelList = new int[] {index ,0};
	        for (i = 0; i < info["Levels"].Count; i++)
	        {
				tmpNode = new AchievementNode(AchivementType.Level);
				tmpNode.SetInfo(info["Levels"][i], claimed);
				achievementsList.Add(tmpNode);

				index++;		
	        }
	        levelList[1] = index-1;
		}
    }

	public static AchievementNode GetAchivementFromList(int index)
	{
		// Out-of-range indices give null rather than an exception.
		if(index > -1 && index < achievementsList.Count)
		{
			return achievementsList[index];
		}
		return null;
	}

	public static int GetAchievementListCount()
	{
		return achievementsList.Count;
	}

	/* return the index of achievement list which is reached now */
    public static List<int> CheckStarAchievement()
    {
        List<int> completed = new List<int>();

		if(starList != null)
		{
			for (int i = starList[0]; i <= starList[1]; i++)
	       	{
				// The && skips CheckAchievement for nodes that are already completed; the returned
				// values are list indices for GetAchivementFromList.
				if(achievementsList[i].GiftState == GiftStatus.NotCompleted && achievementsList[i].CheckAchievement(-1))
				{
					completed.Add(i);
				}
			}
		}
        return completed; 
    }

	/* return the index of achievement list which is reached now */
    public static List<int> CheckLevelAchievement()
    {
        List<int> completed = new List<int>();
		if(levelList != null)
		{
			for (int i = levelList[0]; i <= levelList[1]; i++)
	        {
				// Same rule as the star check, over the level range.
				if(achievementsList[i].GiftState == GiftStatus.NotCompleted && achievementsList[i].CheckAchievement(-1))
				{
						completed.Add(i);
				}
	        }
		}
        return completed;
    }

		/* return index, if not reached return -1 */
    public static int CheckCategoryAchievement(int songID)
    {
		if(categoryQuest!= null && categoryQuest.CheckAchievement(songID) )
		{
			// Reports the category node's list position rather than a bool.
			return dailyQuestIndex;
		}

		return -1;
    }

    public static void ResetCategory(JSONNode info)
    {
		// Both counts take the single "Count" value; needs categoryQuest from an earlier SetInfo
		// that had a category.
		categoryQuest.SetQuestInfo(info["NewCategory"].AsInt, info["Count"].AsInt, info["Count"].AsInt, !string.IsNullOrEmpty((string)info["Reward"]) ? info["Reward"].AsInt : 50); //default
		MonoBehaviourSingleton<Contents>.Instance.SetAchievementRemainingTime(info["RemainingTime"].AsInt);
    }

	public static AchievementNode GetDailyQuestAchievement()
	{
		return categoryQuest;
	}
}
