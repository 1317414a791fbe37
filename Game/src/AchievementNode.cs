using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One row of the achievements list. Star and Level nodes wait for the gathered stars or the
/// player level to reach their goal; the Category node is the daily quest to play goal new songs
/// of a category. Daily and Regular nodes are only headers and stay Unavailable.
/// </summary>
class AchievementNode
{
    private AchivementType type;
    private int id;
    private int coin;
    private int goal;
    private int remaining;
    private int category;
    private float percent;
    private GiftStatus giftState = GiftStatus.Unavailable;

    public AchievementNode(AchivementType type)
    {
        this.type = type;
    }

    public AchivementType Type
    {
        get
        {
            return type;
        }
    }

    // Sent as "Achievement" when claiming; the category quest uses its category id.
    public int ID
    {
        get
        {
            return id;
        }
    }

    public int Coin
    {
        get
        {
            return coin;
        }
    }

    // Progress from 0 to 1.
    public float Percent
    {
        get
        {
            return percent;
        }
    }

    public GiftStatus GiftState
    {
        get
        {
            return giftState;
        }
    }

    public string Name
    {
        get
        {
            return GetText(Sentence.Musician_N_Stars, Sentence.Musician_LevelN, Sentence.Musician_N_from_XCategory);
        }
    }

    // What is asked until the goal is reached, then what was done.
    public string Description
    {
        get
        {
            if (giftState == GiftStatus.NotCompleted)
                return GetText(Sentence.Musician_LearnChallenge_Title1StarKey, Sentence.Musician_LearnChallenge_Title1LevelKey, Sentence.Musician_LearnChallenge_Title1Category1Key);
            return GetText(Sentence.Musician_EndChallenge_Title1StarKey, Sentence.Musician_EndChallenge_Title1LevelKey, Sentence.Musician_EndChallenge_Title1Category1Key);
        }
    }

    private string GetText(Sentence star, Sentence level, Sentence category)
    {
        switch (type)
        {
            case AchivementType.Star:
                return Language.GetSentence(star).Replace("%s", goal.ToString());
            case AchivementType.Level:
                return Language.GetSentence(level).Replace("%s", goal.ToString());
            case AchivementType.Category:
                // The category name is looked up here, as the song book may load after login.
                return Language.GetSentence(category).Replace("%s", goal.ToString()).Replace("%c", MonoBehaviourSingleton<Contents>.Instance.GetCategoryNameByID(this.category));
        }
        return null;
    }

    /// <summary>
    /// Star and Level entries of the login reply: Id, Count (stars) or Level, and Reward.
    /// </summary>
    public void SetInfo(JSONNode info, Dictionary<int, bool> claimed)
    {
        id = info["Id"].AsInt;
        goal = info[type == AchivementType.Star ? "Count" : "Level"].AsInt;
        coin = info["Reward"].AsInt;
        giftState = claimed.ContainsKey(id) ? GiftStatus.Claimed : GiftStatus.NotCompleted;
        percent = giftState == GiftStatus.Claimed ? 1f : 0f;
    }

    /// <summary>
    /// Sets the category quest: remaining of total new songs still to play; none left means the
    /// gift is waiting.
    /// </summary>
    public void SetQuestInfo(int category, int remaining, int total, int reward)
    {
        this.category = id = category;
        this.remaining = remaining;
        goal = total;
        coin = reward;
        percent = (float)(total - remaining) / total;
        giftState = remaining > 0 ? GiftStatus.NotCompleted : GiftStatus.Claimable;
    }

    /// <summary>
    /// songID is a song played for the first time, or -1 to only re-check. Returns true when the
    /// goal is reached now; the node then waits for its gift to be claimed.
    /// </summary>
    public bool CheckAchievement(int songID)
    {
        if (giftState != GiftStatus.NotCompleted)
            return false;
        int reached;
        if (type == AchivementType.Star)
            reached = MonoBehaviourSingleton<Contents>.Instance.GetTotalGatheredStars();
        else if (type == AchivementType.Level)
            reached = PlayerInfo.Level;
        else
        {
            // The quest counts no songs while its cool-down runs.
            if (songID != -1 && MonoBehaviourSingleton<Contents>.Instance.GetAchievementRemainingTime() <= 0 && MonoBehaviourSingleton<Contents>.Instance.SearchSongInCategoryListByID(category, songID))
                remaining--;
            reached = goal - remaining;
        }
        percent = reached >= goal ? 1f : (float)reached / goal;
        if (reached < goal)
            return false;
        giftState = GiftStatus.Claimable;
        return true;
    }

    /// <summary>
    /// Marks a claimable gift as claimed. A claimed category quest has already been replaced by
    /// the next one (Achievements.ResetCategory), which stays open.
    /// </summary>
    public void GetGift()
    {
        if (giftState == GiftStatus.Claimable)
            giftState = GiftStatus.Claimed;
    }
}
