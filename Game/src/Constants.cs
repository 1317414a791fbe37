/*
 * Collects the fixed values the game shares: scene and popup names, gameplay and layout tuning
 * numbers, account step codes, note names and colors, server addresses and economy amounts. The
 * const members are compiled into every caller, while the public static fields that are not
 * readonly can be reassigned while the game runs. The address fields are built from one another by
 * static initializers, which run in the order they appear in the class.
 */
#region Using

using UnityEngine;

#endregion

/// <summary>
/// A class to cantian all needed constants for proccess
/// </summary>
public static class Constants
{
    #region Public Variables

    #region Scene

    public const string Base_Menu = "Project/";
    public const string Project_Name = "Raltetor";

    /// <summary>
    /// These strings are passed to Application.LoadLevel, as ResetOnClickToSongBook does with
    /// Scene_SongBook, so each must match a scene name exactly. The main menu has separate
    /// right-to-left and left-to-right scenes.
    /// </summary>
    public const string Scene_MainMenu_rtl = "MainMenu_rtl";
    public const string Scene_MainMenu_ltr = "MainMenu_ltr";
    public const string Scene_SongBook = "SongBook";
    public const string Scene_Game = "Game";
    public const string Scene_DailyChallenge = "DailyChallenge";
    public const string Scene_Tutorial = "Tutorial";
    public const string Scene_PurchasePack = "Store";
    public const string Scene_Achievement = "Achievement";
    public const string Scene_StartUp = "Startup";

    public const string Scene_MainMenu_New = "MainMenu_New";

    #endregion

    #region Popup

    /// <summary>
    /// Popup identifiers are passed as the first argument of Popup.Show. Some values differ from
    /// their constant names, for example Popup_PurchasePack's neighbour Popup_PackPurchaseChest
    /// holds "PackPurchasePopUp", so a popup must be looked up by the string value, not the field
    /// name.
    /// </summary>
    public const string Popup_Difficulty = "Difficulty";
    public const string Popup_DownloadSong = "DownloadSong";
    public const string Popup_ChooseInstrument = "ChooseInstrument";
    public const string Popup_PackOpening = "PackOpenning";
    public const string Popup_LevelMusicUnlockPopup = "LevelMusicUnlockPopup";
    public const string Popup_PackPurchaseConfirm = "PackPurchaseConfirm";
    public const string Popup_MusicPurchaseConfirm = "MusicPurchaseConfirm";
    /// <summary>
    /// Like the main menu, the result screen has one popup for each text direction.
    /// </summary>
    public const string Popup_ResultScreenPopup_ltr = "ResultScreen_ltr";
    public const string Popup_ResultScreenPopup_rtl = "ResultScreen_rtl";
    public const string Popup_Error = "ErrorPopup";
    public const string Popup_SignUp = "SignUp";
    public const string Popup_PauseMenu = "PauseMenu";
    public const string Popup_SignIn = "SignIn";
    public const string Popup_NickName = "NickName";
    public const string Popup_RealMoneyPurchase = "RealMoney";
    public const string Popup_NoMoney = "NoMoney";
    public const string Popup_Modify = "Modify";
    public const string Popup_Credit = "Credit";
    public const string Popup_MoneyPurchaseInfo = "MoneyPurchaseInfo";
    public const string Popup_AchievementDescription = "AchievementDescription";
    public const string Popup_AddCoinInfoPopUp = "AddCoinInfoPopUp";
    public const string Popup_QuitPopUp = "QuitPopup";
    public const string Popup_ChangePassword = "ChangePassword";
    public const string Popup_ChangeEmail = "ChangeEmail";
    public const string Popup_AccountMenu = "AccountMenu";
    public const string Popup_Info = "InfoPopup";
    public const string Popup_AchievementReachedPopup = "AchievementReachedPopup";
    public const string Popup_PackPurchaseChest = "PackPurchasePopUp";
    public const string Popup_EmailConfirm = "EmailConfirm";
    public const string Popup_Loading = "Loading";
    public const string Popup_Search = "SearchBar";
    public const string Popup_GetPhoneNumber = "GetPhoneNumber";
    public const string Popup_PhoneConfirm = "PhoneConfirm";
    public const string Popup_ConfirmCoinPurchase = "CoinPurchaseConfirm";
    public const string Popup_InstallNewVersion = "InstallNewVersion";
    public const string Popup_StartChallengeConfirm = "StartChallenegeConfirm";
    public const string Popup_AppUpdateError = "AppUpdateError";
    public const string Popup_PhoneConfirmationConfirm = "PhoneConfirmationConfirm";
    public const string Popup_AccountMenuPhone = "AccountMenuPhone";
    public const string Popup_RemovePhoneNumber = "RemovePhoneNumber";
    public const string Popup_TryToSubmit = "TryToSubmitPopup";
    public const string Popup_PureInfoPopup = "PureInfoPopup";
	public const string Popup_ChallengeTryAgain = "DailyChallengeTryPopup";
    public const string Popup_ChangeUserName = "ChangeName";
    public const string Popup_ChangeNameConfirm = "ChangeNameConfirm";
    

    #endregion

    #region Game

    public const float NoteGroupDistanceQuad = 2.5f;
    public const float NoteGroupDistanceNormal = 3.25f;
    public const float TimeToWaitAfterPauseInGame = 1;
    public const float GameCorerctHitInterval = 1.5f;
    public const float NoteNormalAlpha = 0.4f;

    #endregion

    #region Layout

    public const int BackGroundStarsNumber = 30;

    #endregion

    #region Account
    /// <summary>
    /// Registration steps run from 0 to 3 in the order listed, so a stored step can be compared
    /// numerically to tell how far an account has progressed.
    /// </summary>
    public const int Step_New_Register = 0;
    public const int Step_PickName = 1;
    public const int Step_PlayTutorial = 2;
    public const int Step_Registered = 3;

    public const int CommitMaxTryCount = 3;

    #endregion

    /// <summary>
    /// when a not is exactly in the middle of the screen, the height in real world is equal to the value below
    /// this value is calculate with respest to the Camera Size and Project Speed (Changable)
    /// </summary>
    public const float NoteStartHeight = 8f;

    /// <summary>
    /// Twelve pitch names starting at C, with flats for the black keys, so index i names the pitch
    /// i semitones above C. Readonly fixes only the array reference, so its elements can still be
    /// overwritten.
    /// </summary>
    public static readonly string[] NotesName = new string[] {"C", "Db", "D", "Eb", "E", "F", "Gb", "G", "Ab", "A", "Bb", "B"};

    /// <summary>
    /// Four colors whose channels are written either as decimals or as x/255f, and both forms give
    /// Unity's 0 to 1 range. The field is not readonly, so both the array and its entries can be
    /// replaced at runtime.
    /// </summary>
    public static Color[] NoteColor = new[]
    {
        new Color(0.5764706f, 208/255f, 0.39607844f, 1),//light green
		new Color(0.41568628f, 197/255f, 0.8f, 1),//light blue
		new Color(251/255f, 1f, 0f, 1),//yellow
		new Color(233/255f, 0.4627451f, 0.53333336f, 1),//pink
	};

    public static int ContentsMaxTryCount = 10;
    public static int CategoryOffset = 10000;
    public static int MultiTouchMaxEffects = 4;
    public static float GameLineYPosition = 4f;
    public static int TutorialMidiSongID = 149; 
    /// <summary>
    /// Site must stay above FinalAddress and TutorialMidiAddress, because those are built from it
    /// when the class is initialized. Reassigning Site later does not update them. FinalAddress
    /// ends in a slash, so path segments such as the one in TutorialMidiAddress are appended
    /// directly.
    /// </summary>
    public static string Site = "http://api.songs-server.example/";
    public static string FinalAddress = Site + "v1/";

    public static bool Debug_Mode = false;
    
    public static string TutorialMidiAddress = FinalAddress + "song/getsongfile/";

    /// <summary>
    /// Each channel is 143/255, about 0.56, which gives a mid grey at full opacity.
    /// </summary>
    public static Color AchievementButtonDefualtColor=new Color(143/255f, 143 /255f, 143 /255f, 1f);

    public const float EndGameRequestTimeOut = 30f;

    public const int DefualtMoneyPackCount = 5;
	#region Touch Effect
	/// <summary>
	/// OuterNoteAreaPercent is a fraction, not a percentage. With the two scores below, an inner
	/// touch is worth 2 and an outer touch 1, so an inner hit counts double.
	/// </summary>
	public static float OuterNoteAreaPercent = 0.3f;
	public static int InnerTouchRadiusScore = 2;
	public static int OuterTouchRadiusScore = 1;
	#endregion

	#region Daily Challenge
	public static int UnlockSongLevelGoldAmount = 40;
    public static int PackPurchaseGoldAmount = 70;
    public static int PackPurchaseCoinAmount = 100;
    public static int CoinGiftAmountRegisterMail = 20;
    public static int PasswordMinLetters = 4;
    /// <summary>
    /// Pack purchasing starts disabled. Because this is a static field rather than a const, code
    /// can switch it on at runtime.
    /// </summary>
    public static bool CanPurchasePack = false;
	#endregion

	#endregion
}
