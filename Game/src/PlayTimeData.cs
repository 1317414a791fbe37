/// <summary>
/// Play time data.
/// </summary>
static class PlayTimeData
{
    #region Timing Data
    public static float ScreenTop = 0; /*!< Top of the screen in game or minmum height top to spawn a note group */
    public static float ScreenBottom = 0;/*!< buttom of the screen in game or minmum height buttom to destroy a note group */
    public static float ScreenHeight = 0;/*!< Height of the screen in game, ScreenTop - ScreenBottom */

    public static bool NextNoteCorrect = true;  /*!< If last note had mistake, this true becomes false */
    /// <summary>
    /// Start y for new groups; NotePlayerGroup.Create places every group here.
    /// </summary>
    public static float NoteGroupStartY = 20;   /*!< NoteGroup start point. actually it is out of the screen */
    #endregion

    #region Song Data
    /// <summary>
    /// Initialised from Language when this class is first used, so the language must be ready by
    /// then.
    /// </summary>
    public static SongNode CurrentSong = new SongNode(Language.GetSentence(Sentence.Welcome), string.Empty); /*!< Song that currently has been played */

    #region Getter And Setter
    static string midiFilePathToPlay = string.Empty;
    /// <summary>
    /// Path of the midi file to play.
    /// </summary>
    public static string MidiFilePathToPlay
    {
        get { return midiFilePathToPlay; }
        set { midiFilePathToPlay = value; }
    }

    static string mP3FilePathToPlay = string.Empty;
    /// <summary>
    /// Path of the mp3 file to play.
    /// </summary>
    public static string MP3FilePathToPlay
    {
        get { return mP3FilePathToPlay; }
        set { mP3FilePathToPlay = value; }
    }
    #endregion
    #endregion

    #region User Difficulty Setting Data
    static Instrument instrument = Instrument.EPiano;

    /// <summary>
    /// Instrment that that currently user has been selected.
    /// </summary>
    public static Instrument Instrument
    {
        get { return instrument; }
        set { instrument = value; }
    }

    static DifficultyLevel difficultyLevel = DifficultyLevel.Medium;  /*!< Songs difficulty for user select. default: Midium*/

    /// <summary>
    /// Song difficulty that user selected.
    /// </summary>
    public static DifficultyLevel DifficultyLevel
    {
        get { return difficultyLevel; }
        set { difficultyLevel = value; }
    }

    static int songID;   /*!< Current song ID. I.G: 0..N */

    /// <summary>
    /// Song id that user has been selected.
    /// </summary>
    public static int SongID
    {
        get { return songID; }
        set { songID = value; }
    }

    /// <summary>
    /// Maximum amount of notes a player can play at once.
    /// </summary>
    public static int MaxPlayersCount
    {
        // Easy allows 1 note at once, Medium 2, any other level 4; Create clamps group size to
        // this.
        get { return DifficultyLevel == DifficultyLevel.Easy ? 1 : DifficultyLevel == DifficultyLevel.Medium ? 2 : 4; }
    }

    /// <summary>
    /// Midi or Mp3.
    /// </summary>
    public static PlayType PlayType { get { return string.IsNullOrEmpty(MP3FilePathToPlay)? PlayType.Midi : PlayType.MP3; } }
    #endregion

    #region Score Data
    static int totalNotesCount = 0; /*!< Total notes count. We need this to calculate scores */

    /// <summary>
    /// Total notes in every songs.
    /// </summary>
    public static int TotalNotesCount
    {
        get { return totalNotesCount; }
        set { totalNotesCount = value; }
    }
    #endregion

    #region CoinBar
    public static CoinBar CoinBar = null; /*!< Reference to the coinBar in the scene. */
    #endregion

    #region Challenge
    /// <summary>
    /// -1 means no challenge is selected.
    /// </summary>
    public static int CurrentChallengeID = -1; // Current Challenge ID... if user wants to start a challenge
    #endregion

    #region NewVersionData
    public static DownloadVersionStatus NewVersionDownloadStatus = DownloadVersionStatus.NoDownload; /*!< The status of downloading a new version. */
    #endregion

    public static int IsMainSongOn = 1;

    public static bool IsInRealMoneyPopup = false;

    // reference to achievement class
    public static AchievementReachedPopup AchievementReachedscene;

    public static VersionUpdater VersionUpdatorInstance = new VersionUpdater();
}
