using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// calculates the min/max of score and limit them to 
/// between 1 and that max
/// </summary>

static class ScoreSystem
{
    /// <summary>
    /// Count of lines in the current song; only stored and returned here, and cleared by Reset.
    /// </summary>
    private static int totalLinesCount = 0;
    /// <summary>
    /// Consecutive correct hits since the last ResetCombo. It grows by one per call to
    /// AddCorrectPlayedNote, whatever Count is passed.
    /// </summary>
    private static int combolPlayed = 0;
    /// <summary>
    /// Multiplier for every score add. It is 1 outside a combo tier and is set back to 1 by
    /// ResetCombo.
    /// </summary>
    private static int scoreMultiplier = 0;

    #region ComboScoreMultiplierTable
    /// <summary>
    /// Combo| the Multiplier| XP|
    /// </summary>
    private static readonly int[,] ComboScoreMultiplierTable =
    {
        { 10, 2, 2 },
        { 25, 3, 5 },
        { 40, 4, 10 },
        { 70, 5, 20 }
    }; 
    #endregion
    /// <summary>
    /// Rebuilt as an empty 2x4 array on Reset; nothing else in this class reads or writes it.
    /// </summary>
    private static int[,] NotesCountRelatedToXp = new int[2, 4];

    /// <summary>
    /// Counters below are HazyNumber, so read them with GetNumber. Reset clears them in place and
    /// keeps the same instance.
    /// </summary>
    private static HazyNumber totalCorrectPlayedCount = new HazyNumber();

    private static HazyNumber totalMissedPlayedCount = new HazyNumber();
    
    private static HazyNumber totalCreatedNoteCount = new HazyNumber();

    private static HazyNumber score = new HazyNumber();

    private static PlayTimeHint gamePlayTimeHint = null;
    
    /// <summary>
    /// True once a combo tier has been reached. ResetCombo shows the "Wasted" text only while this
    /// is set.
    /// </summary>
    private static bool inComboStatus = false;

    #region NotePlayerGroupCorrectHitCount
    /// <summary>
    /// HalfTouch, Normal, ..., Quarter
    /// </summary>
    private static int[] NotePlayerGroupCorrectHitCount = new int[4]; 
    #endregion
    /// <summary>
    /// One slot per row of ComboScoreMultiplierTable. It counts how many times play entered that
    /// tier, and CalculateXp turns those counts into XP.
    /// </summary>
    private static int[] ComboGroupCount = new int[4];
    
    /// <summary>
    /// Star count for this play. The getter returns 0 for anything above 3.
    /// </summary>
    private static HazyNumber stars = new HazyNumber(2, 3);

    private static HazyNumber totalXp = new HazyNumber();

    private static int previousGold = 0;

    /// <summary>
    /// Filled by CheckAchievement and returned as the same list instance by GetAchievemnets.
    /// </summary>
    private static List<int> getAchievement = new List<int>();

    /// <summary>
    /// Flags set during scoring and used up once by CheckAchievement, which clears each one after
    /// acting on it.
    /// </summary>
    private static bool newStar = false;

    private static bool promoteLevel = false;

    public static int[] OldXpRange = null;

    private static int xpIndex = 0;

    /// <summary>
    /// calculates the achievements after the game has ended
    /// </summary>
    public static void CheckAchievement()
    {
        // No achievement checks in offline mode. The list from the previous call is then left as
        // it was.
        if (PlayerInfo.OfflineMode)
        {
            return;
        }

        List<int> newAchievements = null;
        // Cleared on every online call, so the list only holds this call's results.
        getAchievement.Clear();

        // Runs only when play came from a real previous scene.
        if (LayoutController.PreviousScene != SceneState.None)
        {
            if (PlayTimeData.CurrentSong.CheckIsNewForAchivement())
            {
                int achievement = Achievements.CheckCategoryAchievement(PlayTimeData.SongID);
                if (achievement != -1)
                {
                    getAchievement.Add(achievement);
                }
            }

            if (newStar)
            {
                newStar = false;
                newAchievements = Achievements.CheckStarAchievement();
                for (int i = 0; i < newAchievements.Count; i++)
                {
                    getAchievement.Add(newAchievements[i]);
                }
            }

            if (promoteLevel)
            {
                promoteLevel = false;
                newAchievements = Achievements.CheckLevelAchievement();
                for (int i = 0; i < newAchievements.Count; i++)
                {
                    getAchievement.Add(newAchievements[i]);
                }
            }
        }
    }

    /// <summary>
    /// shows either the user has achieved an achivement
    /// </summary>
    /// <returns></returns>
    public static bool IsThereAnyAchievement()
    {
        return getAchievement.Count > 0;
    }

    /// <summary>
    /// returns the list of Achivements gotten by the user 
    /// </summary>
    /// <returns></returns>
    public static List<int> GetAchievemnets()
    {
        return getAchievement;
    }

    /// <summary>
    /// calculates the stars gained by the user base of his gain in the game
    /// </summary>
    public static int Stars
    {
        get
        {
            int starsCount = stars.GetNumber();
            if (starsCount > 3)
            {
                // A value above 3 is treated as invalid. The counter is cleared and 0 is reported.
                stars.Reset();
                return 0;
            }

            return starsCount;
        }
    }

    /// <summary>
    /// the previously achieved gold by the user
    /// </summary>
    public static int PreviousGold
    {
        get
        {
            return previousGold;
        }
        set
        {
            previousGold = value;
        }
    }

    /// <summary>
    /// gets the total XP gained by user during the game play
    /// </summary>
    public static HazyNumber TotalXp
    {
        get
        {
            return totalXp;
        }
        set
        {
            // The assigned value is ignored; any assignment only clears the total.
            totalXp.Reset();
        }
    }

    /// <summary>
    /// calculates the ratio of the game base on users score and total play notes
    /// </summary>
    public static float GameRatio
    {
        get
        {
            if (LayoutController.CurrentScene == SceneState.Tutorial)
            {
                return 1f;
            }
            // Score over the computed maximum. If the maximum is 0 this is a division by zero, and
            // the check below replaces the result with 1.
            float ratio = (float)score.GetNumber() / (float)CalculateMax();
            if (CalculateMax() == 0)
            {
                ratio = 1f;
            }

            // Anything outside 0..1 counts as a full ratio of 1.
            return ratio > 1f || ratio < 0f ? 1f : ratio;
        }
    }

    /// <summary>
    /// shows the total notes created for the current play of the song
    /// </summary>
    public static int TotalCreatedNoteCount
    {
        get
        {
            return totalCreatedNoteCount.GetNumber();
        }
    }

    /// <summary>
    /// gets the current played time and difficuly for the game
    /// </summary>
    public static PlayTimeHint GamePlayTimeHint
    {
        get
        {
            return gamePlayTimeHint;
        }
        set
        {
            gamePlayTimeHint = value;
        }
    }

    /// <summary>
    /// get the current score for the game
    /// </summary>
    public static int Score
    {
        get
        {
            return score.GetNumber();
        }
    }

    /// <summary>
    /// gets the total number of line on current song
    /// based on that it is decided what difficaluty allow on play
    /// </summary>
    public static int TotalLinesCount
    {
        get
        {
            return totalLinesCount;
        }
        set
        {
            totalLinesCount = value;
        }
    }

    /// <summary>
    /// get the total correctly played notes by use to call notes gotten by user for current play
    /// </summary>
    public static int TotalCorrectPlayedCount
    {
        get
        {
            return totalCorrectPlayedCount.GetNumber();
        }
    }

    /// <summary>
    /// get the total missed played notes by use to call notes gotten by user for current play
    /// </summary>
    /// <value>Missed played notes count.</value>
    public static int TotalMissedPlayedCount
    {
        get
        {
            return totalMissedPlayedCount.GetNumber();
        }
    }

    /// <summary>
    /// Hits plus misses; this is what CalculateMax is based on.
    /// </summary>
    public static int TotalPlayableNotesCount
    {
        get
        {
            return totalMissedPlayedCount.GetNumber() + totalCorrectPlayedCount.GetNumber();
        }
    }

    #region User Information
    // returns the gold of the user
    public static int Gold
    {
        get
        {
            return 0;
        }
    }

    // returns the level of the user
    public static int Level
    {
        get
        {
            return 0;
        }
    }
    #endregion

    /// <summary>
    /// add the total number of notes which will be created for the curresnt game play for the song
    /// </summary>
    /// <param name="count"></param>
    public static void AddTotalCreatedNoteCount(int count)
    {
        totalCreatedNoteCount.Add(count);
    }

    /// <summary>
    /// reset the score system in order to start new game for new song
    /// </summary>
    public static void Reset()
    {
        totalLinesCount = 0;
        totalCorrectPlayedCount.Reset();
        totalMissedPlayedCount.Reset();
        totalCreatedNoteCount.Reset();
        score.Reset();
        inComboStatus = false;
        // Fresh arrays are assigned instead of clearing the old ones.
        ComboGroupCount = new int[4];

        NotesCountRelatedToXp = new int[2, 4];
        stars.Reset();
        totalXp.Reset();
        previousGold = 0;
        OldXpRange = null;
        promoteLevel = false;

        newStar = false;

        if (gamePlayTimeHint != null)
        {
          gamePlayTimeHint.SetScore("0");
        }
        // Must follow inComboStatus = false so the reset shows no "Wasted" text. It also puts the
        // multiplier back to 1 for the new song.
        ResetCombo();
        MonoBehaviourSingleton<SoundManager>.Instance.EmptyNoteSoundList();
    }

    /// <summary>
    /// sets the moved object to null to avoid any bug on object lost, BUT not destroy it
    /// </summary>
    public static void SetHUDNull()
    {
        GamePlayTimeHint = null;
    }

    /// <summary>
    /// addes the combo effect in scoring in order to increase users score respect to pressing number of notes consecutvily without mistakes
    /// </summary>
    /// <param name="showText"></param>
    public static void ResetCombo(bool showText = false)
    {
        // 1, not 0. Every score add multiplies by this value.
        scoreMultiplier = 1;
        combolPlayed = 0;

        // Leaving a combo shows the score without the "(xN)" suffix and the "Wasted" text.
        if (inComboStatus)
        {
          gamePlayTimeHint.SetScore(score.GetNumber().ToString());
          gamePlayTimeHint.ShowText(Language.GetSentence(Sentence.Wasted));
        }

        inComboStatus = false;
    }

    /// <summary>
    /// add the number of notes played correcly for the current game play
    /// </summary>
    /// <param name="Count"></param>
    public static void AddCorrectPlayedNote(int Count = 1)
    {
        // Count goes to the total, but the combo only grows by one per call.
        totalCorrectPlayedCount.Add(Count);
        combolPlayed++;
        // Tiers are searched from the highest down, so the first match is the best one reached.
        // Example: a combo of 30 matches row 1 (25) and gives x3. Below 10 nothing matches and the
        // multiplier stays 1.
        for (int index = 3; index > -1; index--)
        {
            if (combolPlayed >= ComboScoreMultiplierTable[index, 0])
            {
                int multiplier = ComboScoreMultiplierTable[index, 1];
                // The tier counter and the on-screen text change only on entering a new tier, not
                // on every hit within it.
                if (multiplier != scoreMultiplier)
                {
                    scoreMultiplier = multiplier;
                    gamePlayTimeHint.ShowXPText("x" + multiplier);
                    gamePlayTimeHint.ShowText(Language.GetSentence(Sentence.Awesome));
                    inComboStatus = true;
                    ComboGroupCount[index]++;
                }
                break;
            }
        }
    }

    /// <summary>
    /// add the total group of playable notes played by user
    /// e.g HalfTouch, Normal, Semi and Quarter
    /// </summary>
    /// <param name="number"></param>
    public static void AddNotePlayerGroupCorrectHitCount(int number)
    {
        // Numbers of 4 or more are ignored. Negative numbers are not checked.
        if (number < 4)
        {
            NotePlayerGroupCorrectHitCount[number]++;
        }
    }

    /// <summary>
    /// mark user played note score by incorrect
    /// </summary>
    /// <param name="Count"></param>
    public static void AddMissedPlayedNote(int Count = 1)
    {
        totalMissedPlayedCount.Add(Count);
    }

    /// <summary>
    /// shows message on screen for incorrect notes
    /// </summary>
    /// <param name="msg"></param>
    public static void Message(Message msg)
    {
        switch (msg)
        {
            case global::Message.Slower:
                gamePlayTimeHint.ShowText(Language.GetSentence(Sentence.PlaySlower));
                break;
            case global::Message.Faster:
                gamePlayTimeHint.ShowText(Language.GetSentence(Sentence.PlayFaster));
                break;
            case global::Message.TooFarLeft:
                gamePlayTimeHint.ShowText(Language.GetSentence(Sentence.TooFarleft));
                break;
            case global::Message.TooFarRight:
                gamePlayTimeHint.ShowText(Language.GetSentence(Sentence.TooFarRight));
                break;
            case global::Message.Miss:
                gamePlayTimeHint.ShowText(Language.GetSentence(Sentence.Incorrect));
                break;
            case global::Message.Perfect:
                gamePlayTimeHint.ShowText(Language.GetSentence(Sentence.Nice));
                break;
            case global::Message.Good:
                gamePlayTimeHint.ShowText(Language.GetSentence(Sentence.Good));
                break;
        }
    }

    /// <summary>
    /// sets bonus for player at the end of song play base on his/her last score
    /// </summary>
    /// <param name="newRange"></param>
    /// <param name="gold"></param>
    /// <param name="level"></param>
    public static void SetBonus(int[] newRange, int gold, int level)
    {
        PlayerInfo.AddXp(totalXp.GetNumber());
        if (PlayerInfo.Xp > PlayerInfo.MaxXP)
        {
            // Captured before SetNewRange so the old level's XP range can still be shown.
            OldXpRange = new int[2] { PlayerInfo.MinXP, PlayerInfo.MaxXP };
            PlayerInfo.SetNewRange(newRange);
            PlayerInfo.SetLevel(level);
            MonoBehaviourSingleton<Contents>.Instance.UpdatePurchasableSongs();
            promoteLevel = true;
        }

        // The old gold is saved before it is replaced.
        previousGold = PlayerInfo.Gold;
        PlayerInfo.SetGold(gold);
        // Runs last so it sees the promoteLevel flag set above.
        CheckAchievement();
    }

    /// <summary>
    /// calculates the total playable number of notes in order to calculate users score minMax
    /// </summary>
    /// <returns></returns>
    private static int CalculateMax()
    {
        // The maximum assumes the best multiplier at each stage: 9 notes at 2, the next 14 at 4,
        // the next 14 at 6, the next 30 at 8, and 10 for every note after that. Example: 20 notes
        // gives 18 + 11*4 = 62. 100 notes gives 18+56+84+240+33*10 = 728.
        int totalplayCount = TotalPlayableNotesCount;
        HazyNumber totalScoreMiner = new HazyNumber();
        if (totalplayCount >= 9)
        {
            totalScoreMiner.Add(18);
            totalplayCount -= 9;
            if (totalplayCount >= 14)
            {
            totalScoreMiner.Add(56);
            totalplayCount -= 14;
                if (totalplayCount >= 14)
                {
                totalScoreMiner.Add(84);
                totalplayCount -= 14;
                    if (totalplayCount >= 30)
                    {
                        totalScoreMiner.Add(240);
                        totalplayCount -= 30;
                        totalScoreMiner.Add(totalplayCount * 10);
                    }
                    else
                    {
                        totalScoreMiner.Add(8 * totalplayCount);
                    }
                }
                else
                {
                    totalScoreMiner.Add(6 * totalplayCount);
                }
            }
            else
            {
                totalScoreMiner.Add(4 * totalplayCount);
            }
        }
        else
        {
            totalScoreMiner.Add(2 * totalplayCount);
        }

        return totalScoreMiner.GetNumber();
    }

    /// <summary>
    /// initiates the score calculartion for xp and star achieved on each play of a song
    /// </summary>
    public static void CalculateAll()
    {
        // A zero score is raised to 1 before stars and XP are worked out.
        if (score.GetNumber() == 0) { score.Add(1); }
        SetStars();
        CalculateXp();
    }

    /// <summary>
    /// calculated the score to commit to the user account while end of the song
    /// </summary>
    /// <returns></returns>
    public static int GetScoreForCommit()
    {
        // A score more than 1000 above the computed maximum is replaced by 1, both stored and
        // returned.
        if (score.GetNumber() > CalculateMax() + 1000)
        {
            score.Reset();
            score.Add(1);
            return 1;
        }
        return Score;
    }

    /// <summary>
    /// set the number of stars achieved by user
    /// </summary>
    private static void SetStars()
    {
        // A ratio of 0 still earns one star in every difficulty.
        float ratio = GameRatio;
        if (LayoutController.CurrentScene == SceneState.Tutorial)
        {
            // The tutorial always gives 3 stars, whatever the ratio.
            stars.Add(3);
        }
        else
        {
            switch (PlayTimeData.DifficultyLevel)
            {
                // if score is for beta/Easy
                case DifficultyLevel.Easy:
                    if (ratio >= 0.50)
                    {
                        stars.Add(3);
                    }
                    else if (ratio >= 0.25)
                    {
                        stars.Add(2);
                    }
                    else
                    {
                        stars.Add(1);
                    }
                    break;
                
                // if score is for medium level/ alpha difficulty
                case DifficultyLevel.Medium:
                    if (ratio >= 0.6)
                    {
                        stars.Add(3);
                    }
                    else if (ratio >= 0.3)
                    {
                        stars.Add(2);
                    }
                    else
                    {
                        stars.Add(1);
                    }
                    break;
                
                // if score is for hard level and expert difficulty
                case DifficultyLevel.Hard:
                    if (ratio >= 0.8)
                    {
                        stars.Add(3);
                    }
                    else if (ratio >= 0.4)
                    {
                        stars.Add(2);
                    }
                    else
                    {
                        stars.Add(1);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// shows expert message on result for each user outcome based on his level difficulty score
    /// </summary>
    /// <returns></returns>
    public static string GetResultMassage()
    {
        // Uses the same thresholds as SetStars. A ratio of 0.1 or less gives TooBad, as does a
        // difficulty not listed here.
        float ratio = GameRatio;
        switch (PlayTimeData.DifficultyLevel)
        {
            // if user is on easy difficulty level or rates as beta
            case DifficultyLevel.Easy:
                if (ratio >= 0.5)
                {
                    return Language.GetSentence(Sentence.Excellent);
                }
                else if (ratio >= 0.25)
                {
                    return Language.GetSentence(Sentence.Good);
                }
                else if (ratio > 0.1)
                {
                    return Language.GetSentence(Sentence.NotBad);
                }
                break;

            // if user is on Medium difficulty level or rates as alpha
            case DifficultyLevel.Medium:
                if (ratio >= 0.6)
                {
                    return Language.GetSentence(Sentence.Excellent);
                }
                else if (ratio >= 0.3)
                {
                    return Language.GetSentence(Sentence.Good);
                }
                else if (ratio > 0.1)
                {
                    return Language.GetSentence(Sentence.NotBad);
                }
                break;

            // if user is on HArd difficulty level or rates as Expert
            case DifficultyLevel.Hard:
                if (ratio >= 0.8)
                {
                    return Language.GetSentence(Sentence.Excellent);
                }
                else if (ratio >= 0.4)
                {
                    return Language.GetSentence(Sentence.Good);
                }
                else if (ratio > 0.1)
                {
                    return Language.GetSentence(Sentence.NotBad);
                }
                break;
        }
        return Language.GetSentence(Sentence.TooBad);
    }

    /// <summary>
    /// sets the achieved xp of the user for the song in his current profile
    /// </summary>
    public static void CalculateXp()
    {
        // Clears the shared totalXp, so calling this twice does not double the XP.
        TotalXp.Reset();
        // loop through all the group to abce total matching score for xp
        for (int index = 0; index < ComboScoreMultiplierTable.GetLongLength(0); index++)
        {
            // Example: two entries into tier 0 and one into tier 1 give 2*2 + 1*5 = 9 XP.
            TotalXp.Add(ComboScoreMultiplierTable[index, 2] * ComboGroupCount[index]);
        }

        // creating baseline to check users previous and current score for the sing play
        // star/level at which the song has been played by the user before the current one
        int previousStars = 0;
        // previous xp for the song the user has played
        int previousScoreForSong = 0;
        // current star of stars gets on current play of the song
        int currentStars = 0;

        // inition game play on piano screen by user rather playing on tutorial screens
        if(LayoutController.CurrentScene != SceneState.Tutorial && LayoutController.PreviousScene != SceneState.None)
        {
            // gets the star the song has been played before by user
            previousStars = PlayTimeData.CurrentSong.GetStar(PlayTimeData.DifficultyLevel);
            // gets the music previous xp achieved for the music played for current difficulty level
            previousScoreForSong = PlayTimeData.CurrentSong.LastRecord;
            // if achieved stars has increased then make it true so that 
            if (ScoreSystem.stars.GetNumber() > previousStars)
            {
                // add the total new stars achieved = current by user
                currentStars = ScoreSystem.stars.GetNumber() - previousStars;
                // adding total xp 
                TotalXp.Add(40 * currentStars);
                // for new user initiate new user achievemnent check to bve shown for each star achieved
                newStar = true;
                // Only stars above the song's stored best count, at 40 XP each. Example: 3 now
                // against 1 before gives 80 XP and 2 gathered stars.
                MonoBehaviourSingleton<Contents>.Instance.AddTotalGatheredStars(currentStars);
            }
            
            //if current user has score higher than previous it means there is bonous for user
            if (score.GetNumber() > previousScoreForSong)
            {
                // A flat 10 XP for beating the song's last record.
                TotalXp.Add(10);
            }
        }
        // playing on tutorial screen will have get stars irrespective and there is no use of xp
        else if(LayoutController.CurrentScene == SceneState.Tutorial)
        {
            // The tutorial gives XP for every star, with no earlier best to subtract.
            TotalXp.Add(40 * ScoreSystem.stars.GetNumber());
            totalXp.Add(10);
            MonoBehaviourSingleton<Contents>.Instance.AddTotalGatheredStars(ScoreSystem.stars.GetNumber());
            newStar = true;
        }
    }

    /// <summary>
    /// calculates score over multiple consequent touches
    /// <see cref="ComboScoreMultiplierTable"/>
    /// </summary>
    /// <param name="scr"></param>
    public static void AddScoreForMultipleTouch(int scr)
    {
        // Every score add is scaled by the current combo multiplier.
        score.Add(scr * scoreMultiplier);
        ShowScore();
    }

    /// <summary>
    /// shows the score in the game play screen related multiple touch style
    /// </summary>
    public static void ShowScore()
    {
        string _score = score.GetNumber().ToString();
        if (scoreMultiplier > 1)
        {
          // The "(xN)" suffix appears only while a multiplier above 1 is active.
          _score += "( x" + scoreMultiplier.ToString() + " )";
        }

        gamePlayTimeHint.SetScore(_score);
    }

    /// <summary>
    /// add score in ring area for touch
    /// </summary>
    public static void AddScoreInnerTouchRadius()
    {
        // The inner ring is worth twice the outer ring, before the multiplier.
        score.Add(2 * scoreMultiplier);
        ShowScore();
    }

    /// <summary>
    /// add score in ring area for touch
    /// </summary>
    public static void AddScoreOuterTouchRadius()
    {
        score.Add(1 * scoreMultiplier);
        ShowScore();
    }
}
