/*
 * Stores a song's best score and best star count for three difficulties, indexed by the
 * DifficultyLevel value minus 1, and the Easy, Normal and Hard JSON keys fill slots 0 to 2.
 * SetNewRecord keeps only improvements, and IsBlank is true while the score and all stars are 0.
 */
using SimpleJSON;

internal class PlayedSongInfo
{
    private int bestRecord;
    private int[] stars = new int[3];

    public PlayedSongInfo() { }

    public int getStarsNumber(DifficultyLevel difficulty)
    {
        // A value of 4 or more gives index 3 or higher and returns -1.
        int index = (int)difficulty - 1;
        if (index < 3)
        {
            return stars[index];
        }
        return -1;
    }

    public bool IsBlank()
    {
        if (bestRecord > 0) { return false; }
        if (GetStarCount() > 0) { return false; }
        return true;
    }

    /// <summary>
    /// Takes a zero-based index, unlike the overload above.
    /// </summary>
    public int getStarsNumber(int index)
    {
        if (index < 3)
        {
            return stars[index];
        }
        return -1;
    }

    private void UpdateStars(DifficultyLevel difficulty, int starNumber)
    {
        int index = (int)difficulty - 1;
        // Only higher counts are kept, e.g. a stored 2 and a new 1 leave 2.
        if (stars[index] < starNumber)
        {
            stars[index] = starNumber;
        }
    }

    private void UpdateRecord(int score)
    {
        if (bestRecord < score)
        {
            bestRecord = score;
        }
    }

    public void SetNewRecord(DifficultyLevel difficulty, int starNumber, int score)
    {
        UpdateStars(difficulty, starNumber);
        UpdateRecord(score);
    }

    public int BestRecord
    {
        get
        {
            return this.bestRecord;
        }
    }

    public int GetStarCount()
    {
        return this.stars[0] + this.stars[1] + this.stars[2];
    }

    public void SetInfo(JSONNode info)
    {
        if (info["Score"] != null)
            bestRecord = info["Score"].AsInt;
        // Normal and Hard are read only when Easy is present.
        if (info["Easy"] != null)
        {
            stars[0] = info["Easy"].AsInt;
            stars[1] = info["Normal"].AsInt;
            stars[2] = info["Hard"].AsInt;
        }
    }
}
