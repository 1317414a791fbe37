using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One day's challenge: the song and attempt cost from the challenge list, then the leaderboard
/// rows and the player's rank, score and state from the challenge's own request.
/// </summary>
class DailyChallengeInfo
{
    private int challengeID;
    private int songID;
    private int attempCost;
    private int dayOfWeek;
    private int playerRank;
    private int playerScore;
    private bool isLoaded;
    private DailyChallengeState challengeState = DailyChallengeState.NotPlayed;
    private RequsetState requsetState = RequsetState.NotDownloaded;
    private List<string> names = new List<string>();
    private List<string> scores = new List<string>();

    // Set when the rows are kept but the player's rank has to be fetched again.
    public bool resetRank;

    public RequsetState RequsetState
    {
        get
        {
            return requsetState;
        }
        set
        {
            requsetState = value;
        }
    }

    public bool IsLoaded
    {
        get
        {
            return isLoaded;
        }
    }

    public int ChallengeID
    {
        get
        {
            return challengeID;
        }
    }

    public int SongID
    {
        get
        {
            return songID;
        }
    }

    // Number of leaderboard rows.
    public int Count
    {
        get
        {
            return names.Count;
        }
    }

    // -1 means no paid retry.
    public int AttempCost
    {
        get
        {
            return attempCost;
        }
    }

    // 0 is Sunday.
    public int DayOfWeek
    {
        get
        {
            return dayOfWeek;
        }
    }

    public int PlayerRank
    {
        get
        {
            return playerRank;
        }
    }

    public int PlayerScore
    {
        get
        {
            return playerScore;
        }
    }

    public DailyChallengeState ChallengeState
    {
        get
        {
            return challengeState;
        }
    }

    public void SetChallengeInfo(JSONNode info)
    {
        challengeID = info["Id"].AsInt;
        songID = info["SongId"].AsInt;
        attempCost = info["AttemptCost"].AsInt;
        dayOfWeek = info["DayOfWeek"].AsInt;
    }

    public void SetLeaderBoardInfo(JSONNode info)
    {
        EmptyLeaderBoard();
        for (int i = 0; i < info["Leaderboard"].Count; i++)
        {
            names.Add(info["Leaderboard"][i]["Name"]);
            scores.Add(info["Leaderboard"][i]["Score"]);
        }
        SetPlayerRankInfo(info);
        isLoaded = true;
    }

    /// <summary>
    /// State counts from NotPlayed: 0 not played, 1 started without a record, 2 record saved,
    /// 3 gift claimed.
    /// </summary>
    public void SetPlayerRankInfo(JSONNode info)
    {
        playerRank = info["PlayerRank"].AsInt;
        playerScore = info["PlayerScore"].AsInt;
        challengeState = DailyChallengeState.NotPlayed + info["State"].AsInt;
    }

    public void EmptyLeaderBoard()
    {
        names.Clear();
        scores.Clear();
        isLoaded = false;
    }

    public string Name(int row)
    {
        return names[row];
    }

    public string Score(int row)
    {
        return scores[row];
    }

    public bool IsPlayedChallenge()
    {
        return challengeState != DailyChallengeState.NotPlayed;
    }

    /// <summary>
    /// The top 50 of a saved record get a gift (Sentence.Challenge_Title); claiming it once sets
    /// Claimed.
    /// </summary>
    public bool CanClaimGift()
    {
        return challengeState == DailyChallengeState.Comitted && playerRank > 0 && playerRank <= 50;
    }

    public void SetChallengeState(DailyChallengeState state)
    {
        challengeState = state;
    }
}
