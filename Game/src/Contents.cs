/*
 * Holds the game's loaded content (songs, categories, types, daily challenges, money packs,
 * instruments and seen messages) and feeds pooled UI rows to the scrolling menus. Server JSON or,
 * offline, PlayerPrefs fills the dictionaries through the Set methods; InitializeSongsCategoryList
 * or OfflineInitializeCategory then flattens the categories into categorySongList, where each
 * category is a header key followed by its song IDs or a placeholder, and each CategoryNode
 * records its StartIndex and ItemCount in that list. Scroll lists call CreateNextItem and
 * UpdateNextItem with a ListInfo whose frontIndex and endIndex bound the rows built so far. Those
 * methods pick entries from categorySongList, searchedSongs or a challenge leaderboard, and build
 * or reuse rows through InstantiatePrefabs and UpdateInstances. Update counts down the challenge
 * and achievement timers and turns the Escape key into a per-scene back action.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using SimpleJSON;

#region Enums
public enum AchivementState
{
	Unlock,
	Lock,
	Seen
}
public enum AchivementType
{
	Daily,
	Regular,
	Category,
	Star,
	Level
}

public enum DataType
{
	Tags,
	Difficulity,
	SortItem,
	ListSongs,
	ListType,
	ListAchievements,
	ListPurchasedSong,
	ListUnPurchasedSong,
}

public enum Legacy
{
	Png,
	Jpg,
	File	
}

public enum VibrateSetting
{
	On,
	Off
}

public enum Vibration
{
	NormalVibration,
	LongVibration,
	ShortViration
}

public enum DailyChallengeState
{
	IsNew,
	IsActive,
	IsDone,
	IsNotValid,
	NotPlayed,
	UnComitted,
	Comitted,
	Claimed
}

/// <summary>
/// Cast to int, a value indexes prefabList, where InitializeMenuInfo files each prefab under the
/// type its ButtonContent reports.
/// </summary>
public enum PrefabType
{
	SongButton,
	TitleButton,
	CategoryButton,
	InstrumentButton,
	AchivementButton,
	NoItem,
	PhotoButton,
	DailyChallengeButton,
	ChestButton,
	RoundButton,
	AvatarButton,
}

/// <summary>
/// Cast to int, a value indexes menuList, which has one slot per member; ListInfo.listIdentifier
/// carries one of these to choose the branch in CreateNextItem, UpdateNextItem and
/// InstantiatePrefabs.
/// </summary>
public enum Menu
{
	TitleMenu,
	SongMenu,
	InstrumentMenu,
	SearchSongMenu,
	DaillyChallengeMenu,
	MoneyPackMenu,
	AchivementMenu,
	ChestMenu
}
#endregion

/// <summary>
/// Singleton MonoBehaviour reached through its MonoBehaviourSingleton base; its Update drives the
/// timers and back-key handling, so those only run while the component is active in a scene.
/// </summary>
class Contents : MonoBehaviourSingleton <Contents>
{
	#region Global Variables
	
	/// <summary>
	/// Array [number of songs satisfying filter (all types, all difficulty...), number of prefabs to fill the veiwport] => songIndex
	/// Used for storing indices of songs satisfying certain criteria 
	/// </summary>
	private ArrayList searchedSongs;

	/// <summary>
	/// Object pools containing each of prefabs
	/// </summary>
	private List <SongButtonContent> SongButtons;
	/// <summary>
	/// Pool shared by category headers and loading rows, which are both built from the TitleButton
	/// prefab; a member is free while its GameObject is inactive.
	/// </summary>
	private List <TitleButtonContent> TitleButtons;
	private List <CategoryButtonContent> CategoryButtons;
	/// <summary>
	/// Pool of placeholder rows shown for a category that has no songs.
	/// </summary>
	private List <ButtonContent> NoItemButtons;


	/// <summary>
	/// Costs table contatining buy costs
	/// </summary>
	private  int[,] levelDistanceCost;
	
	/// <summary>
	/// Class containing content of the menus and nodes : Menu>Node>Subnode
	/// </summary>
	private Dictionary <int, CategoryNode> categoryList = new Dictionary<int, CategoryNode> ();

	/// <summary>
	/// songs indexies in the intended order
	/// </summary>
	private List <int> categoryListOrder = new List<int> ();
	
	/// <summary>
	/// Songs indecies (ID) in proper order including unpurchased songs
	/// </summary>
	private List <int> categorySongList = new List<int>();
	
	/// <summary>
	/// Class of Song indexed by ID from server
	/// </summary>
	private Dictionary <int, SongNode> songList = new Dictionary<int, SongNode> ();
	
	/// <summary>
	/// Dictionary of song types
	/// </summary>
	private Dictionary <int, TypeNode> typeList = new Dictionary<int, TypeNode> ();
	/// <summary>
	/// Dictionary of daillyChallenges
	/// </summary>
	
	public List <DailyChallengeButtonContent> DailyChallengeListItems;
	
	/// <summary>
	/// List of prefabs in game
	/// </summary>
	private GameObject[] prefabList = new GameObject [13];

	/// <summary>
	/// List of menu gameobjects
	/// </summary>
	private GameObject[] menuList = new GameObject [8];

	/// <summary>
	/// List of unpurcahsed songs
	/// </summary>
	private Dictionary <int, bool> unPurchasedSongs = new Dictionary<int, bool>();
	
	/// <summary>
	/// List of daily challenges
	/// </summary>
	private List <DailyChallengeInfo> dailyChallengeList = new List<DailyChallengeInfo>();

	/// <summary>
	/// List of moneyPack class : store info
	/// </summary>
	private List <MoneyPackInfo> moneyPackList = new List <MoneyPackInfo> ();
	/// <summary>
	/// List of success message 
	/// </summary>
	private List <MessageTypeNode> serverMassages = new List<MessageTypeNode> ();
	
	/// <summary>
	/// Dictionary of fonts loaded from resource manager
	/// </summary>
	private Dictionary <string,Font> Fonts = new Dictionary<string,Font> ();
	
	/// <summary>
	/// Dictionary containing seen messages
	/// </summary>
	private Dictionary <int,bool> seenMessages = new Dictionary<int,bool> ();
	
	/// <summary>
	/// Text form of seenMessages, with each ID followed by '%'. SaveSeenMessage writes it to
	/// PlayerPrefs under "seenMessages", and RestoreSeenMessages parses it back.
	/// </summary>
	private string seenMessagesString; 
	
	/// <summary>
	/// Position of today's challenge in dailyChallengeList. The code only ever sets it to 0 or -1,
	/// and -1 means there is no current challenge.
	/// </summary>
	private int todayChallengeIndex = -1;
	/// <summary>
	/// ID of the category whose name equals the localized New Songs sentence. SetSongList flags
	/// songs in it as new, so SetCategoryList must run before SetSongList. The value stays -1 when
	/// no name matched.
	/// </summary>
	private int newCategoryID = -1;
	/// <summary>
	/// ID of the Free Songs category, which is created only online; SetSongList adds every song
	/// with price 0 to it.
	/// </summary>
	private int freeCategoryID= -1;

	/// <summary>
	/// Parent that ReturnObjectToRepository moves released rows under; whichever pool setter ran
	/// last decides it.
	/// </summary>
	private GameObject repository;


	/// <summary>
	/// Selected money pack id to be shown in money pack popup
	/// </summary>

	private int currentMoneyPackIndex = -1;
	/// <summary>
	/// How many stars do I got so far summing all songs stars
	/// </summary>

	private int totalGatheredStars = 0;
	
	/// <summary>
	/// Remaining time to end daily challenge
	/// </summary>

	private float challengeRemainingTime = 0;

	/// <summary>
	/// Seconds left for achievements, counted down in Update and held at 0 once the countdown
	/// passes zero.
	/// </summary>
	private float achievementRemainigTime = 0;
	
	/// <summary>
	/// Update sets this flag when challengeRemainingTime runs out, and SetNewDay consumes and
	/// clears it.
	/// </summary>
	private bool DailyChallengeEndOfDay = false;

	/// <summary>
	/// List of device instruments 
	/// </summary>

	private List<Instrument> instrumentList = new List<Instrument>();

	#endregion

	#region SetData

	/// <summary>
	/// Each JSON row is read as three ints: the lowest level gap, the highest level gap, and the
	/// cost for gaps in that range. Rows keep their server order.
	/// </summary>
	public void SetLevelDifferenceCost (JSONNode info)
	{
		levelDistanceCost = new int [info.Count, 3];
		for (int i = 0; i < info.Count; i++) {

			levelDistanceCost [i, 0] = info [i] [0].AsInt;
			levelDistanceCost [i, 1] = info [i] [1].AsInt;
			levelDistanceCost [i, 2] = info [i] [2].AsInt;
		}
	}
	
	/// <summary>
	/// Prices the move from PlayerInfo.Level to targetLevel. A gap past the last row's upper bound
	/// takes the last row's cost; otherwise the first row whose range holds the gap wins. With rows
	/// [1,2,100] and [3,5,250] at level 4, target 7 (gap 3) costs 250, target 14 (gap 10) also
	/// costs 250, and target 4 costs 0. A negative gap, or one that falls in no row, gives 0. A
	/// missing or empty table gives -1.
	/// </summary>
	public int GetLevelDifferenceCost (int targetLevel)
	{
		int difLevel = targetLevel - PlayerInfo.Level;
		long i = 0;
		int count = 0;
		
		if (difLevel == 0) {
			return (0);
		}
		
		if (levelDistanceCost == null || levelDistanceCost.GetLongLength (0) == 0) //if error from server
		{
			return (-1);	//preventing null
		}
		
		count = (int)levelDistanceCost.GetLongLength (0);
		if (count == 0) {
			return (-1);	//preventing null
		}
		// Only upward gaps are priced. The shortcut compares against the last row alone, so
		// results depend on rows being ordered by range.
		if (difLevel > 0) {
			if (difLevel > levelDistanceCost [count - 1, 1]) {
				return (levelDistanceCost [count - 1, 2]);
			}
			for (i = 0; i < levelDistanceCost.GetLongLength (0); i++) {
				if (difLevel >= levelDistanceCost [i, 0] && difLevel <= levelDistanceCost [i, 1]) {
					return (levelDistanceCost [i, 2]);
				}
			}
		} 
		return (0);
	}
	
	/// <summary>
	/// Returns string of specific day of week using Sunday index = 0...
	/// </summary>
	/// <param name="day">Day.</param>
	public string GetDayOfWeek (int day)
	{
		// Any day outside 0 to 6 falls through to null, so callers get no label for it.
		switch (day) {
		case 0:
			return (Language.GetSentence (Sentence.Sunday));
		case 1:
			return (Language.GetSentence (Sentence.Monday));
		case 2:
			return (Language.GetSentence (Sentence.Tuesday));
		case 3:
			return (Language.GetSentence (Sentence.Wednesday));
		case 4:
			return (Language.GetSentence (Sentence.Thursday));
		case 5:
			return (Language.GetSentence (Sentence.Friday));
		case 6:
			return (Language.GetSentence (Sentence.Saturday));
		}
		return (null);
	}

	/// <summary>
	/// A font is cached after its first ResourcesManager lookup. A name that yields null is not
	/// cached and is looked up again on every call.
	/// </summary>
	public Font GetFont (string fontName)
	{
		if (Fonts.ContainsKey (fontName)) {
			return (Fonts [fontName]);
		} 
		Font font = ResourcesManager.GetFont (fontName);
		if (font != null) {
			Fonts.Add (fontName, font);
		}
		 
		return (font);
	}

	/// <summary>
	/// Determines whether there has daily challenge notification .
	/// </summary>
	/// <returns><c>true</c> if notification is seen; otherwise, <c>false</c>.</returns>
	public bool HasDailyChallengeNotification ()
	{
		int start = 0;
		// Today's challenge, when there is one, sits at index 0, because UpdateDaillyChallengeIDs
		// inserts it there and sets todayChallengeIndex to 0; starting at 1 therefore leaves it
		// out.
		if (todayChallengeIndex != -1) {
			start = 1;
		}
		//skipping today index that never can get gift
		for (int i = start; i < dailyChallengeList.Count; i++) {
			if (dailyChallengeList [i].CanClaimGift ()) {
				return (true);
			}
		}
		return (false);
	}

	/// <summary>
	/// Restores the seen messages.
	/// </summary>
	/// <param name="seen">Seen.</param>
	public void RestoreSeenMessages (string seen)
	{
		// Each ID ends at a '%', so "12%7%" adds 12 and 7. Digits after the last '%' are dropped.
		// An empty segment, as in "%%", makes Int32.Parse throw, and an ID already in seenMessages
		// makes Dictionary.Add throw.
		int i = 0;
		string tempore = String.Empty;
		
		// The raw text is kept so that AddSeenMessage can append to it and SaveSeenMessage can
		// write it back.
		seenMessagesString = seen;
		
		for (i = 0; i < seen.Length; i++) {
			if (seen [i] == '%') {
				seenMessages.Add (Int32.Parse (tempore), true);
				tempore = String.Empty;
			} else {
				tempore += seen [i];
			}
		}
	}

	/// <summary>
	/// Adds the seen message.
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public void AddSeenMessage (int Id)
	{
		// Only memory changes here; the ID reaches PlayerPrefs when SaveSeenMessage runs.
		if (!seenMessages.ContainsKey (Id)) {
			seenMessages.Add (Id, true);
		}
		seenMessagesString += Id + "%";
	}

	/// <summary>
	/// Saves the seen message.
	/// </summary>
	public void SaveSeenMessage ()
	{
		PlayerPrefs.SetString ("seenMessages", seenMessagesString);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Determines whether the message is seen before.
	/// </summary>
	/// <returns><c>true</c> if this instance is message seen the specified Id; otherwise, <c>false</c>.</returns>
	/// <param name="Id">Identifier.</param>
	public bool IsMessageSeen (int Id)
	{
		if (seenMessages.ContainsKey (Id)) {
			return (true);
		}
		return (false);
	}

	public void SetCurrentMoneyPackId (int index)
	{
		// An out-of-range index resets the selection to -1 instead of keeping the previous one.
		if (index > -1 && index < moneyPackList.Count) {
			currentMoneyPackIndex = index;
		} else {
			currentMoneyPackIndex = -1;
		}
	}

	/// <summary>
	/// Returns moneyPack MoneyPackInfo class at index if exist
	/// </summary>
	/// <returns>The money pack info.</returns>
	/// <param name="index">Index.</param>
	public MoneyPackInfo GetMoneyPackInfo (int index)
	{
		if (index > -1 && index < moneyPackList.Count) {
			return (moneyPackList [index]);
		} 
		return (null);
	}

	public int GetMoneyPackCount ()
	{
		return (moneyPackList.Count);
	}

	public int GetCurrentMoneyPackId ()
	{
		return (currentMoneyPackIndex);
	}

	#endregion

	#region MainTheme


	
	public void SetMainTheme (AudioSource audio)
	{
		
	}

	#endregion

	public int GetTotalGatheredStars ()
	{
		return (totalGatheredStars);
	}
	
	public void AddTotalGatheredStars (int newStarCount)
	{
		totalGatheredStars += newStarCount;
	}

	public void SetTodayChallengeState (DailyChallengeState state)
	{
		// Does nothing when there is no current challenge; otherwise it acts on entry 0.
		if (todayChallengeIndex != -1) {
			dailyChallengeList [todayChallengeIndex].SetChallengeState (state);
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	#region Instrument List

	public int SetInstrumentList (int device)
	{
		// Reads device as a bit mask over bits 3 down to 0 and adds the Instrument whose value is
		// each set bit's position. For example, 11 (8+2+1) yields instruments 3, 1 and 0 in that
		// order. Values of 16 or more do not split as binary: 20 passes every test and yields all
		// four.
		float dev = (float)device;
		int i = 3;
		float zare = 0;

		// The list is rebuilt from scratch on each call. The return value is how many instruments
		// were found, which is 0 for a device of 0.
		instrumentList.Clear ();
		do {
			zare = Mathf.Pow (2.0f, (float)i);
			if (dev >= zare) {
				instrumentList.Add ((Instrument)i);
				dev -= zare;				
			}
			i--;

		} while (i > -1);
		return (instrumentList.Count);
	}
	#endregion

	#region Achievements
	public void SetAchievementRemainingTime (int time)
	{
		achievementRemainigTime = time;
	}

	public int[] GetAchievementRemainingFullTime ()
	{
		return (GetFullTime (achievementRemainigTime));
	}
	
	public float GetAchievementRemainingTime ()
	{
		return (achievementRemainigTime);
	}
	#endregion

	#region Daily Challenges
	
	public int[] GetChallengeRemainingTime ()
	{
		return (GetFullTime (challengeRemainingTime));
	}
	
	/// <summary>
	/// Splits seconds into hours, minutes and whole seconds and drops any fraction. For 3725.5 the
	/// result is [1, 2, 5]: 3725.5 / 3600 gives 1, and the remainder 125.5 gives 2 minutes and 5
	/// seconds.
	/// </summary>
	public int[] GetFullTime (float remainedTime)
	{
		int[] info = new int[3];
		float secont = 0;
		
		info [0] = (int)(remainedTime / ((float)(3600)));
		secont = remainedTime % ((float)(3600));
		info [1] = (int)(secont / 60);
		info [2] = (int)(secont % 60);
		return (info);
	}
	#endregion

	/// <summary>
	/// Returns searched array count.
	/// </summary>
	/// <returns>The serached songs by sub string count.</returns>
	public int GetSerachedSongsBySubStringCount ()
	{
		// searchedSongs stays null until SearchSongsWithSubstring first runs, so this must follow
		// a search.
		return (searchedSongs.Count);
	}

	/// <summary>
	/// Find songs containing keword substring and fill serachedSongs array
	/// </summary>
	/// <returns>The songs with substring.</returns>
	/// <param name="keyWord">Key word.</param>
	public void SearchSongsWithSubstring (string keyWord)
	{
		// Stores song IDs (the songList keys), not positions, in dictionary enumeration order.
		// string.Contains is ordinal and case-sensitive, and an empty keyword matches every song.
		searchedSongs = new ArrayList ();
		foreach (KeyValuePair <int, SongNode> node in songList) {
			if (node.Value.Name.Contains (keyWord)) {
				searchedSongs.Add (node.Key);
			}
		}
	}

	/// <summary>
	/// This function purchases song when you have enough star.
	/// </summary>
	/// <param name="songID">Song I.</param>
	/// <param name="updateScreen"> determines is it required to update screen.</param>
	public bool PurchaseSong (int songID, bool updateScreen = false)
	{
		bool done = false;
		bool purchasable = true;
		
		if (songList [songID] != null) {
			// Ownership is judged from the My Songs slice of categorySongList, not from My Songs'
			// pending items list.
			purchasable = !IsInMySongList (songID);
			if (purchasable) {
				// Only a song SongNode.PurchaseSong takes is moved out of the purchasable set and
				// shown in My Songs, already owned when its row is drawn.
				done = songList [songID].PurchaseSong ();
				if (done) {
					RemoveFromUnpurchasedSongs (songID);
					AddPlayedSongToMySongs (songID, updateScreen);
				}
			}
		}
		return (done);
	}

	/// <summary>
	/// Returns count of unpurchased songs total songe .
	/// </summary>
	/// <returns>The un purchased songs count.</returns>
	public int GetUnPurchasedSongsCount ()
	{
		return (unPurchasedSongs.Count);
	}

	public int GetCategoryID (int categoryIndex)
	{
		// The range check uses categoryList.Count while the lookup indexes categoryListOrder.
		// SetCategoryList adds to both together, so their lengths match.
		if (categoryIndex >= 0 && categoryIndex < categoryList.Count) {
			return (categoryListOrder [categoryIndex]);
		}
		return (-1);
	}

	public string GetCategoryNameByID (int categoryId)
	{
		if (categoryList.ContainsKey (categoryId)) {
			return (categoryList [categoryId].Name);
		}
		return (null);
	}

	public bool IsThereAnyPurchasableSong ()
	{
		if (unPurchasedSongs.Count > 0) {
			return (true);
		}
		return (false);
	}

	public string GetCategoryNameByIndex (int categoryIndex)
	{
		if (categoryIndex >= 0 && categoryIndex < categoryList.Count) {
			return (categoryList [categoryListOrder [categoryIndex]].Name);
		}
		return (null);
	}

	/// <summary>
	/// Linear search through categoryListOrder; the ContainsKey test returns -1 early for an
	/// unknown ID.
	/// </summary>
	public int GetCategoryIndex (int categoryId)
	{
		if (categoryList.ContainsKey (categoryId)) {
			for (int i = 0; i < categoryListOrder.Count; i++) {
				if (categoryListOrder [i] == categoryId) {
					return (i);
				}
			}
		}
		return (-1);
	}
	
	public SongNode SearchSongByID (int id)
	{
		if (songList.ContainsKey (id)) {
			return (songList [id]);
		}
		return (null);
	}

	/// <summary>
	/// Searches the index on song list according to current index.
	/// </summary>
	/// <returns>The index on song list.</returns>
	/// <param name="item">Item.</param>
	/// <param name="currentIndex">Current index.</param>
	public int SearchIndexOnSongList (GameObject item, int currentIndex)
	{
		// Only song rows and title rows carry an ID; any other row type keeps Id at -1. The scan
		// starts at currentIndex, with negative values clamped to 0, and returns the first
		// matching position, or 0 when there is no match.
		int i = 0;
		PrefabType type = item.GetComponent <ButtonContent> ().Type;
		int Id = -1;
		
		switch (type) {
		case PrefabType.SongButton:
			Id = item.GetComponent <SongButtonContent> ().SongID;
			break;
		case PrefabType.TitleButton:
			Id = item.GetComponent <TitleButtonContent> ().CategoryID;
			break;
		}
		
		if (currentIndex < 0) {
			currentIndex = 0;
		}
		for (i = currentIndex; i < categorySongList.Count; i++) {
			if (categorySongList [i] == Id) {
				return (i);
			}
		}
		return (0);
	}

	public bool SearchSongInCategoryListByID (int categoryId, int songId)
	{
		if (categoryList.ContainsKey (categoryId)) {
			CategoryNode category = categoryList [categoryId];
			// Scans only the category's slice, from StartIndex to StartIndex + ItemCount - 1, so
			// the header entry just before the slice is never checked.
			for (int j = category.StartIndex + category.ItemCount, i = category.StartIndex; i < j; i++) {
				if (categorySongList [i] == songId) {
					return (true);
				}
			}
		}
		return (false);
	}
	public int SearchSongInCategoryListByIndex (int songIndex)
	{
		
		// Returns a position in categoryListOrder, not a category ID. A header position lies just
		// before every slice, so it returns -1.
		for (int i = 0; i < categoryListOrder.Count; i++) {
			CategoryNode category = categoryList [categoryListOrder [i]];
			if (songIndex >= category.StartIndex && songIndex < category.StartIndex + category.ItemCount) {
				return (i);
			}
		}
		return (-1);
	}
	
	/// <summary>
	/// Returns color of type by its ID
	/// </summary>
	/// <returns>The type color.</returns>
	/// <param name="typeID">Type I.</param>
	public Color GetTypeColor (int typeID)
	{
		if (typeList [typeID] != null) {
			return (typeList [typeID].TypeColor);
		}
		return (new Color (1, 1, 1));
	}
	
	/// <summary>
	/// Returns type class by its ID
	/// </summary>
	/// <returns>The type info.</returns>
	/// <param name="typeID">Type I.</param>
	public TypeNode GetTypeInfo (int typeID)
	{
		if (typeList [typeID] != null) {
			return (typeList [typeID]);
		}
		
		return (null);
	}
	
	/// <summary>
	/// Returns number of all categories on all songs menu
	/// </summary>
	/// <returns>The category count.</returns>
	public int GetCategoryCount ()
	{
		return (categoryList.Count);
	}
	
	/// <summary>
	/// listID is a position in dailyChallengeList. The count comes from that DailyChallengeInfo,
	/// whose rows InstantiatePrefabs reads one by one through Name and Score.
	/// </summary>
	public int GetDailyChallengeListCount (int listID)
	{
		if (listID > -1 && listID < dailyChallengeList.Count) {
			return (dailyChallengeList [listID].Count);
		} 
		return (0);
	}
	
	public DailyChallengeInfo GetDailyChallengeInfo (int listIndex)
	{
		if (listIndex > -1 && listIndex < dailyChallengeList.Count) {
			return (dailyChallengeList [listIndex]);
		}
		return (null);
	}
	
	public int GetDailyChallengesCount ()
	{
		return (dailyChallengeList.Count);
	}
	
	public DailyChallengeInfo GetChallengeInfo (int index)
	{
		if (index > -1 && index < dailyChallengeList.Count) {
			return (dailyChallengeList [index]);
		}
		return (null);
	}
	
	public int GetDailyChallengeNumber ()
	{
		return (dailyChallengeList.Count);
	}

	public int GetTodaysChallengeID ()
	{
		if (todayChallengeIndex > -1) {
			return (dailyChallengeList [todayChallengeIndex].ChallengeID);
		} 
		return (-1);
	}
	
	public int GetCurrentDailyChallengeSongID (int index)
	{
		if (index > -1 && index < dailyChallengeList.Count) {
			return (dailyChallengeList [index].SongID);
		} 
		return (-1);
	}
	
	public int GetCurrentDailyChallengeID (int index)
	{
		if (index > -1 && index < dailyChallengeList.Count) {
			return (dailyChallengeList [index].ChallengeID);
		} 
		return (-1);
	}
	
	public void SetDailyChallengeListInfo (JSONNode info, int challengeIndex)
	{
		// A response that arrives after the entry is already Done, or that has no "Data", is
		// ignored. A first load fills the leaderboard. A later response flagged by resetRank (see
		// OnNewPlayerLogInDaillyChallengeReset) only refreshes the player's rank and clears the
		// flag. Any other response refills the leaderboard.
		if (dailyChallengeList [challengeIndex].RequsetState != RequsetState.Done && info ["Data"] != null) {
			if (!dailyChallengeList [challengeIndex].IsLoaded) {
				dailyChallengeList [challengeIndex].SetLeaderBoardInfo (info ["Data"]);
			} else if (dailyChallengeList [challengeIndex].resetRank) {
				dailyChallengeList [challengeIndex].SetPlayerRankInfo (info ["Data"]);
				dailyChallengeList [challengeIndex].resetRank = false;
			} else {
				dailyChallengeList [challengeIndex].SetLeaderBoardInfo (info ["Data"]);
			}
		}
		// Done is set even when the data was skipped, so the entry is not requested again until
		// something moves it back to NotSent.
		dailyChallengeList [challengeIndex].RequsetState = RequsetState.Done;
	}

	public void SetDailyChallengeDownloadError (int challengeIndex)
	{
		dailyChallengeList [challengeIndex].RequsetState = RequsetState.Error;
	}
	
	public void SetServerMessages (JSONNode info)
	{
		MessageTypeNode node;
		
		int i = 0;
		// Entries are read until the first missing index and appended, so each call adds to the
		// messages from earlier calls.
		for (i = 0; info[i] != null; i++) {
			node = new MessageTypeNode ();
			node.SetInfo (info [i]);
			serverMassages.Add (node);
		}
	}
	
	public List <MessageTypeNode> GetServerMessages ()
	{
		return (serverMassages);
	}
	
	/// <summary>
	/// Resets the challenges when a new player is logged in in offline mode
	/// </summary>
	public void OnNewPlayerLogInDaillyChallengeReset ()
	{
		for (int i = 0; i < dailyChallengeList.Count; i++) {
			// Entries waiting for the player, or with a request in flight, are left alone. Every
			// other entry is re-queued with resetRank set, so once loaded its next response
			// updates only the player's rank.
			if (dailyChallengeList [i].RequsetState != RequsetState.WaitForAction && dailyChallengeList [i].RequsetState != RequsetState.Pending) {
				dailyChallengeList [i].resetRank = true;
				dailyChallengeList [i].RequsetState = RequsetState.NotSent;
			}
		}
	}

	#region New Daily

	/// <summary>
	/// After the end of the day client leaderboard is set to empty.
	/// </summary>
	public void SetNewDay ()
	{
		// Acts only after Update has flagged the end of the day. Today's entry at index 0 loses
		// its leaderboard and waits for action, and todayChallengeIndex drops to -1 until
		// UpdateDaillyChallengeIDs finds a new current challenge. The flag is cleared in either
		// case.
		if (DailyChallengeEndOfDay) {
			dailyChallengeList [0].EmptyLeaderBoard ();
			dailyChallengeList [0].RequsetState = RequsetState.WaitForAction;
			dailyChallengeList [0].resetRank = false;
			todayChallengeIndex = -1;
		} 
		DailyChallengeEndOfDay = false;
	}

	/// <summary>
	/// Check for new day.
	/// </summary>
	/// <returns><c>true</c>, if client goes to new day, <c>false</c> otherwise.</returns>
	/// <param name="info">Information.</param>
	public bool UpdateDaillyChallengeIDs (JSONNode info)
	{
		int challengeID = -1;
		
		// The server reports that there is no current challenge through the text "null" or an
		// empty value; both clear todayChallengeIndex and return false.
		if (info ["Data"] != null && info ["Data"] ["Challenges"] != null) {
			string checker = (string)info ["Data"] ["CurrentChallenge"];
			if (checker.Equals ("null") || string.IsNullOrEmpty (checker)) {
				todayChallengeIndex = -1;
				SetDailyChallengeWaitingsToNotSent ();
				return (false);
			}
			challengeID = info ["Data"] ["CurrentChallenge"].AsInt;
			// Today's challenge is kept at index 0. Waiting and errored entries are re-queued
			// before the ID comparison.
			todayChallengeIndex = 0;
			SetDailyChallengeWaitingsToNotSent ();
			// An ID equal to the one already at index 0 means the day has not changed. This
			// comparison requires dailyChallengeList to hold at least one entry.
			if (challengeID == dailyChallengeList [0].ChallengeID) {
				return (false);
			}
			// A new ID inserts the first challenge from the response at the front, which shifts
			// earlier days down by one, and restarts the countdown from RemainingSeconds.
			DailyChallengeInfo node = new DailyChallengeInfo ();
			node.SetChallengeInfo (info ["Data"] ["Challenges"] [0]);
			dailyChallengeList.Insert (0, node);
			challengeRemainingTime = info ["Data"] ["RemainingSeconds"].AsInt;
			return (true);
		} else {
			return (false);
		}
	}
	#endregion

	/// <summary>
	/// Appends every challenge from the response in order without clearing earlier entries;
	/// ResetCahllenges is what empties the list. The entry that matches the current challenge is
	/// marked WaitForAction and, if already played, reported to PlayerInfo as done.
	/// todayChallengeIndex becomes 0, so the other methods treat the first entry as today's.
	/// </summary>
	public void SetDailyChallengesID (JSONNode info)
	{
		int challengeID = -1;
		
		if (info ["Data"] != null && info ["Data"] ["Challenges"] != null) {
			
			
			string checker = (string)info ["Data"] ["CurrentChallenge"];
			if (checker.Equals ("null") || string.IsNullOrEmpty (checker)) {
				todayChallengeIndex = -1;
			} else {
				todayChallengeIndex = 0;
				challengeID = info ["Data"] ["CurrentChallenge"].AsInt;
			}
			
			
			challengeRemainingTime = info ["Data"] ["RemainingSeconds"].AsInt;
			
			info = info ["Data"] ["Challenges"];
			for (int i = 0; info[i] != null; i++) {
				
				DailyChallengeInfo node = new DailyChallengeInfo ();
				
				node.SetChallengeInfo (info [i]);
				dailyChallengeList.Add (node); 

				if (node.ChallengeID == challengeID) {
					node.RequsetState = RequsetState.WaitForAction;
					if (node.IsPlayedChallenge ()) {
						PlayerInfo.SetChallengeDone (true);
					}

				}
			}
		}
	}
	
	/// <summary>
	/// Re-queues entries in WaitForAction or Error so their leaderboards are requested again.
	/// Entries in any other state are left as they are.
	/// </summary>
	public void SetDailyChallengeWaitingsToNotSent ()
	{
		for (int i = 0; i < dailyChallengeList.Count; i++) {
			if (dailyChallengeList [i].RequsetState == RequsetState.WaitForAction || dailyChallengeList [i].RequsetState == RequsetState.Error) {
				dailyChallengeList [i].RequsetState = RequsetState.NotSent;
			}
		}
	}
	
	#region TypeList
	/// <summary>
	/// Online, types are read from "Data" in order, coloured by position from
	/// UIConstants.TypeColors (white once the palette runs out), and saved as "Type0", "Type1" and
	/// so on. Offline, those keys are read back until the first missing one, and info is not used.
	/// </summary>
	public void SetTypeList (JSONNode info)
	{
		int i = 0;
		if (!PlayerInfo.OfflineMode) {
			if (info ["Data"] != null) {
				for (i = 0; info["Data"][i] != null; i++) {
					TypeNode node = new TypeNode (info["Data"][i]);
					if (i < UIConstants.TypeColors.GetLongLength (0)) {
						node.TypeColor = UIConstants.TypeColors [i];
					} else {
						node.TypeColor = new Color (1, 1, 1);
					}
					
					// Types are keyed by the server Id, so a repeated Id makes Dictionary.Add
					// throw.
					typeList.Add (info["Data"][i]["Id"].AsInt, node);
					PlayerPrefs.SetString ("Type" + i, node.GetInfoAsString ());
				}
			}
		} else {
			for (i = 0; PlayerPrefs.HasKey ("Type" + i); i++) {
				TypeNode node = new TypeNode ();
				node.RestoreInfo (PlayerPrefs.GetString ("Type" + i));
				typeList.Add (node.ID, node);
			}
		}
	}
	#endregion	

	#region MoneyPack

	/// <summary>
	/// Replaces pack titles by position with four fixed English names, so it relies on there being
	/// at most four packs.
	/// </summary>
	private void SetFakeEnglishChests ()
	{
		string[] fakeString = new string[] { "Small Chest", "Medium Chest", "Big Chest", "Giant Chest" };
		for (int i = 0; i < moneyPackList.Count; i++) {
			moneyPackList [i].Title = fakeString [i];
		}
	}
	
	public void SetMoneyPackList (JSONNode info)
	{
		int i = 0;
		if (info ["Data"] != null) {
			// Packs are read until the first missing index and appended after any earlier packs.
			for (i = 0; info["Data"][i] != null; i++) {
				MoneyPackInfo node = new MoneyPackInfo ();
				
				node.SetInfo (info["Data"][i]);
				moneyPackList.Add (node);				
			}
		}
		// Titles are replaced only after all packs are added, and only when the game language is
		// not Persian.
		if (Language.GameLanguage != LanguageType.Persian) {
			SetFakeEnglishChests ();
		}
	}
	#endregion
	
	#region SongList
	public void LoadOffLine ()
	{
		// Order matters here. SetCategoryList creates My Songs, which gets ID 1 when no server
		// category is added. SetSongList then fills that category's items from PlayerPrefs, and
		// OfflineInitializeCategory copies them into categorySongList. The offline branches of
		// SetTypeList and SetSongList do not read their string argument.
		SetTypeList (string.Empty);
		SetCategoryList (string.Empty);
		SetSongList (string.Empty);
		OfflineInitializeCategory ();
	}
	
	public void OfflineInitializeCategory ()
	{
		// ID 1 is the My Songs node that SetCategoryList creates offline. Its header key is
		// UIConstants.CategoryMultiplier, which equals CategoryMultiplier * 1, the same encoding
		// InitializeSongsCategoryList uses.
		CategoryNode category = categoryList [1];
		/// adding intro 
		categorySongList.Add (UIConstants.CategoryMultiplier); 
		
		category.StartIndex = categorySongList.Count;
		// The items list is drained into categorySongList, so a second call finds it empty and
		// adds a placeholder instead.
		if (category.items.Count == 0) {
			categorySongList.Add (UIConstants.NoItem);
			category.ItemCount = 1;
		} else {
			category.ItemCount = category.items.Count;
			while (category.items.Count > 0) {
				categorySongList.Add (category.items [0]);
				category.items.RemoveAt (0);
			}
		}	
	}

	/// <summary>
	/// Maps known server category names to English. Any other name is kept as the server gave it.
	/// </summary>
	string FakeEnglishCategory(string str) {
		if (str.Equals ("جدید ها")) {
			return ("New Songs");
		} else if (str.Equals ("بهترین")) {
			return ("Best Songs");
		} else if (str.Equals ("بین المللی")) {
			return ("International");
		} else if (str.Equals ("پیشنهادی")) {			
			return ("Suggested");
		} else if (str.Equals ("گنجینه")) {				
			return ("Collection");
		}
		return (str);
	}

	public void SetCategoryList (JSONNode info)
	{
		// Server categories keep their order. My Songs is then inserted first with an ID one above
		// the highest server ID; online, Free Songs goes second and All Songs last, each taking
		// the next ID. For example, server IDs 3 and 5 give My Songs 6, Free Songs 7 and All Songs
		// 8, in the order 6, 7, 3, 5, 8.
		int LastID = 0,i=0;
		CategoryNode node;
		/// Adding server returned categories

		if (info ["Data"] != null) {
			for (i = 0; info["Data"][i] != null; i++) {
				node = new CategoryNode (info["Data"][i]);
				if (Language.GameLanguage != LanguageType.Persian) {
					node.Name = FakeEnglishCategory(node.Name);

				}
				int id = info ["Data"] [i] ["Id"].AsInt;
				categoryList.Add (id, node);
				categoryListOrder.Add (id);
				if (LastID < id) {
					LastID = id;
				}
				// New Songs is found by comparing the name, after any translation, with the
				// localized sentence; if they differ, newCategoryID stays -1.
				if (node.Name.Equals (Language.GetSentence (Sentence.NewSongs))) {
					/// find new songs category
					newCategoryID = id;
				}
			}
		}
		
		node = new CategoryNode ();
		node.SetInfo (Language.GetSentence (Sentence.MySongs), 0, 1);//Adding play list as first category
		// LastID = LastID + 1 both stores and uses the new ID, so each added category takes the
		// next number.
		categoryList.Add (LastID = LastID + 1,node);
		categoryListOrder.Insert (0, LastID);
		
		if (!PlayerInfo.OfflineMode) {	
			node = new CategoryNode ();
			node.SetInfo (Language.GetSentence (Sentence.FreeSongs),0,1);
			categoryList.Add (LastID=LastID+1, node);
			categoryListOrder.Insert(1, LastID);
			freeCategoryID = LastID;

			node=new CategoryNode();
			node.SetInfo (Language.GetSentence (Sentence.AllSongs),0,1);
			categoryList.Add (LastID = LastID + 1, node);
			categoryListOrder.Add (LastID);
			
		}
	}
	
	public void InitializeSongsCategoryList ()
	{
		// Flattens the categories into categorySongList in categoryListOrder: a header key of
		// CategoryMultiplier * ID, then the songs, or a single NoItem when the category has none.
		// StartIndex points just past the header. With My Songs (ID 6) holding songs 12 and 15 and
		// Free Songs (ID 7) empty, the list begins [CategoryMultiplier * 6, 12, 15,
		// CategoryMultiplier * 7, NoItem], so My Songs gets StartIndex 1 and ItemCount 2, and Free
		// Songs gets StartIndex 4 and ItemCount 1.
		int i = 0;
		CategoryNode tempoCat = null;
		
		// The last category in the order is skipped here; online it is All Songs, which is filled
		// below from every key in songList.
		for (i = 0; i < categoryListOrder.Count - 1; i++) {
			tempoCat = categoryList [categoryListOrder [i]];
			categorySongList.Add (UIConstants.CategoryMultiplier * categoryListOrder [i]);
			tempoCat.StartIndex = categorySongList.Count;
			if (tempoCat.items.Count == 0) {
				categorySongList.Add (UIConstants.NoItem);
				tempoCat.ItemCount = 1;
			} else {
				tempoCat.ItemCount = tempoCat.items.Count;
				while (tempoCat.items.Count > 0) {
					categorySongList.Add (tempoCat.items [0]);
					tempoCat.items.RemoveAt (0);
				}
			}
		}
		
		// Offline, the last category gets no header and no slice from this method; LoadOffLine
		// uses OfflineInitializeCategory instead.
		if (!PlayerInfo.OfflineMode) {
			tempoCat = categoryList [categoryListOrder [categoryListOrder.Count - 1]];
			categorySongList.Add (UIConstants.CategoryMultiplier * categoryListOrder [categoryListOrder.Count - 1]);
			tempoCat.StartIndex = categorySongList.Count;
			// All Songs lists every song, purchased or not, in dictionary order.
			tempoCat.ItemCount = songList.Count;
			
			foreach (KeyValuePair <int, SongNode>node in songList) {
				categorySongList.Add (node.Key);
				
			}
		}
	}
	
	public void SetSongList (JSONNode info)
	{
		int i = 0;
		int j = 0;
		int categoryId = 0;
		int songId = 0;
		/// If offline mode
		
		if (PlayerInfo.OfflineMode) {
			// Offline songs are stored by slot as "Song0", "Song1" and so on, and read until the
			// first missing key. They are keyed by slot number rather than server ID and all
			// placed in category 1, which LoadOffLine relies on being My Songs.
			for (i = 0; PlayerPrefs.HasKey ("Song" + i); i++) {
				
				SongNode node = new SongNode ();
				node.RestoreInfo (PlayerPrefs.GetString ("Song" + i));
				songList.Add (i, node);
				categoryList [1].items.Add (i);
			}
		} else {
			for (i = 0; info["Data"][i] != null; i++) {
				
				SongNode node = new SongNode (info ["Data"] [i]);
				songId = info ["Data"] [i] ["Id"].AsInt;
				
				// Each song joins every category in its SongCategoryId array. A category ID
				// missing from categoryList throws, so categories must be loaded first.
				for (j = 0; info ["Data"] [i] ["SongCategoryId"] [j] != null; j++) {
					categoryId = info ["Data"] [i] ["SongCategoryId"] [j].AsInt;
					categoryList [categoryId].items.Add (songId);
					
					if (categoryId == newCategoryID) {
						node.SetNew (true);
					}
				}
				
				// A priced song becomes purchasable only once the player's level reaches the
				// song's level. A priced song above that level goes into neither set until
				// UpdatePurchasableSongs picks it up. Free songs go to Free Songs.
				if (node.Price > 0 && node.Level <= PlayerInfo.Level) {
					unPurchasedSongs.Add (songId, true);
				} else if (node.Price == 0) {
					categoryList [freeCategoryID].items.Add (songId);
				}
				
				songList.Add (songId, node);
			}
		}
	}

	/// <summary>
	/// Adds priced songs that the player's level now allows and that are not already in the My
	/// Songs slice. Keys already present are skipped, so repeated calls add no duplicates.
	/// </summary>
	public void UpdatePurchasableSongs ()
	{
		foreach (KeyValuePair <int,SongNode> song in songList) {
			if (song.Value.Price > 0 && song.Value.Level <= PlayerInfo.Level && ! IsInMySongList(song.Key) ) {
				if (!unPurchasedSongs.ContainsKey (song.Key)) {
					unPurchasedSongs.Add (song.Key, true);
				}
			}
		}
	}

	public void SetMySongList (JSONNode info, bool signIn = false)
	{
		// Recomputes the star total from zero using the played rows. Each row's song goes into My
		// Songs' items list (not into categorySongList), leaves the purchasable set and adds its
		// stars. Rows that name an unknown song are skipped.
		totalGatheredStars = 0;
		int i = 0;
		int id = 0;
		
		if (info ["Data"] != null) {
			for (i = 0; info["Data"][i] != null; i++) {	
				JSONNode row = info ["Data"] [i];
				id = row ["SongId"].AsInt;
				if (songList.ContainsKey (id)) { 	
					songList [id].SetPlayedInfo (row);
					categoryList [categoryListOrder [0]].items.Add (id);
					RemoveFromUnpurchasedSongs (id);
					
					// The save key is the row's position in the response. With signIn set, nothing
					// is written.
					if (!signIn) {
						PlayerPrefs.SetString ("Song" + i, songList [id].GetInfoAsString ());
					}
					AddTotalGatheredStars(songList[id].GetTotalStarCount());
				}
			}
		}
		PlayerPrefs.Save ();
	}
	
	public bool RemoveFromUnpurchasedSongs (int songID)
	{
		if (unPurchasedSongs.ContainsKey (songID)) {
			unPurchasedSongs.Remove (songID);
			return (true);
		}
		return (false);
	
	}

	public void ResetMySongList (JSONNode info)
	{
		CategoryNode category = categoryList [categoryListOrder [0]];
		
		// LastIndex is captured before anything changes and marks the end of the current My Songs
		// slice. Every song in that slice is then marked unplayed and returned to the purchasable
		// set, and SetMySongList removes again those the server still reports.
		int LastIndex = category.StartIndex + category.ItemCount;
		category.items.Clear ();
		// A My Songs that holds only its empty (-2) or loading (-1) placeholder has no song to reset.
		for (int i = categoryList [categoryListOrder [0]].StartIndex; i < LastIndex && categorySongList [i] >= 0; i++) {
			songList [categorySongList [i]].SetUnplayed ();
			unPurchasedSongs.Add (categorySongList [i], true);
		}

		// With signIn true, SetMySongList saves nothing to PlayerPrefs.
		SetMySongList (info, true);
		
		// The old slice is collapsed to one NoItem placeholder, which AddToCategorySongList then
		// overwrites with the first reloaded song. updateScreen is false, so the scroll list is
		// not told.
		EmptyCategorySongList (categoryListOrder [0]);
		AddToCategorySongList (categoryListOrder [0], category.items, false);
	}

	/// <summary>
	/// Moves the StartIndex of every category that begins after start by newItemCount; a category
	/// starting exactly at start keeps its position. Inserting 2 songs into a category at
	/// StartIndex 1 turns a later StartIndex of 4 into 6.
	/// </summary>
	public void UpdateListIndicesLoadingNewCategory (int start, int newItemCount)
	{
		foreach (KeyValuePair <int, CategoryNode> node in categoryList) {
			if (node.Value.StartIndex > start) {
				node.Value.StartIndex += newItemCount;
			}
		
		}
	}
	
	/// <summary>
	/// Acts only once a song menu has been registered through InitializeMenuInfo.
	/// </summary>
	public void UpdateScreenInLoadingNewCategory (int start, int end, int newItemCount)
	{
		if (menuList [(int)Menu.SongMenu] != null) {
			menuList [(int)Menu.SongMenu].GetComponent <VerticalInfiniteScrollList>().UpdateIndices (start, end, newItemCount);
		
		}
	}
	
	public void AddToCategorySongList (int catIndex, List <int> items, bool updateScreen)
	{
		// Appends items at the end of the slice of category catIndex, which is a category ID. A
		// lone NoItem or loading placeholder is overwritten by the first item instead of being
		// kept, and every other item is inserted; count tracks only the insertions. For example,
		// StartIndex 4 holding a NoItem plus items [20, 21] puts 20 at 4, inserts 21 at 5, sets
		// ItemCount to 2, and shifts later categories by 1.
		int i = 0;
		int count = 0;
		int index = 0;
		bool fill = false;
		/// determining the category index in songList array according to category index
		
		index = categoryList [catIndex].StartIndex;
		// With one real song in the slice, insertion starts just after it, which is the same
		// position the else branch computes.
		if (categoryList [catIndex].ItemCount == 1) {
			if (categorySongList [index] == UIConstants.NoItem || categorySongList [index] == UIConstants.IsLoadingItem) {
				fill = true;
			} else {
				fill = false;
				index++;
			}
			
		} else {
			index += categoryList [catIndex].ItemCount;
		}
		if (items.Count > 0) {
			if (fill) {
				categorySongList [index++] = items [0];
				i = 1;
			} else {
				i = 0;
			}
			for (; i < items.Count; i++) {
				categorySongList.Insert (index++, items [i]);
				count++;
			}
			categoryList [catIndex].ItemCount = categoryList [catIndex].ItemCount + count;
		} else if (categorySongList [index] == UIConstants.IsLoadingItem){
			categoryList [catIndex].ItemCount = 1;
			categorySongList [index] = UIConstants.NoItem;

		}
		if (count > 0) {
			// Only insertions change later indices, because overwriting a placeholder leaves the
			// list length unchanged.
			UpdateListIndicesLoadingNewCategory (categoryList [catIndex].StartIndex, count);
			if (updateScreen) {
				UpdateScreenInLoadingNewCategory (categoryList [catIndex].StartIndex, categoryList [catIndex].StartIndex + categoryList [catIndex].ItemCount, count);
			}
		}
	}
	
	public bool IsInMySongList (int songID)
	{
		// Checks only the slice in categorySongList, so songs still waiting in My Songs' items
		// list before initialization are not found.
		for (int i=categoryList[categoryListOrder[0]].StartIndex+categoryList[categoryListOrder[0]].ItemCount,j=categoryList[categoryListOrder[0]].StartIndex; j < i; j++) {
			if (songID == categorySongList [j]) {
				return (true);
			}
		}
		return (false);
	}
	
	/// <summary>
	/// Offline mode never adds to My Songs. The save key is the new song's 0-based slot, the new
	/// ItemCount - 1, so it is written after AddToCategorySongList.
	/// </summary>
	public void AddPlayedSongToMySongs (int songID, bool updateScreen = false)
	{
		if (PlayerInfo.OfflineMode) {
			return;
		}
		if (IsInMySongList (songID)) {
			return;
		}
		List <int> item = new List<int>();
		
		item.Add (songID);
		AddToCategorySongList (categoryListOrder [0], item, updateScreen);
		PlayerPrefs.SetString ("Song" + (categoryList [categoryListOrder [0]].ItemCount - 1), songList [songID].GetInfoAsString ());
	}
	
	public void EmptyCategorySongList (int catIndex)
	{
		int i = 0;
		// Removes ItemCount - 1 entries at StartIndex, leaving one slot that becomes NoItem, then
		// pulls later categories back by the number removed. ItemCount 3 removes 2 entries and
		// shifts later StartIndex values by -2.
		int end = categoryList [catIndex].ItemCount - 1;
		int first = categoryList [catIndex].StartIndex; 
		for (i = end; i > 0; i--) {
			categorySongList.RemoveAt (first);
		}
		categoryList [catIndex].ItemCount = 1;
		categorySongList [first] = UIConstants.NoItem;
		
		if (end > 0) {
			UpdateListIndicesLoadingNewCategory (categoryList [catIndex].StartIndex, -end);
		}
	}

	#endregion

	public GameObject JustifyObjectSizeFromWidth (GameObject obj, float width)
	{
		RectTransform rec = obj.GetComponent <RectTransform > ();
		// Scales x and y uniformly by the target width over the rect's unscaled width, multiplying
		// the current localScale; a 200-wide rect at scale 1 asked for 300 gets scale 1.5. Because
		// the scale is multiplied, the repository getters reset pooled rows to scale 1 before
		// AdjustPrefab runs.
		float scaleRatio = width / rec.rect.width;
		rec.localScale = new Vector3 (rec.localScale.x * scaleRatio, rec.localScale.y * scaleRatio, rec.localScale.z);
		return (obj);
	}

	public GameObject JustifyObjectSizeFromHeight (GameObject obj, float height)
	{
		RectTransform rec = obj.GetComponent <RectTransform > ();
		// Same as the width version but driven by height. The z scale is left unchanged in both.
		float scaleRatio = height / rec.rect.height;
		rec.localScale = new Vector3 (rec.localScale.x * scaleRatio, rec.localScale.y * scaleRatio, rec.localScale.z);
		return (obj);
	}
	
	/// <summary>
	/// Returns the category ID (the dictionary key) whose slice contains index, or -1. Header
	/// positions fall outside every slice.
	/// </summary>
	private int SearchCategoryIndex (int index)
	{
		foreach (KeyValuePair <int,CategoryNode>node in categoryList) {
			if (index >= node.Value.StartIndex && index < node.Value.StartIndex + node.Value.ItemCount) {
				return (node.Key);
			}
		}
		return (-1);
		
	}
	
	private void SetItemIndexInCategory (int index, ListInfo listInfo)
	{
		switch (listInfo.listIdentifier) {
		case Menu.SongMenu:
			
			// In the song menu, listInfo.currentCategory holds a category ID and currentIndex
			// holds the row's offset inside that category's slice. Any entry below
			// UIConstants.NoItem is treated as a header, and dividing it by CategoryMultiplier
			// recovers the category ID.
			int specificCategory = categorySongList [index];
			/// In this case , item is a title button
			if (specificCategory < UIConstants.NoItem) {
				listInfo.currentIndex = 0;
				listInfo.currentCategory = specificCategory / UIConstants.CategoryMultiplier;
				return;
			}
			
			// Testing the current category first avoids scanning every category in the common case
			// of a row from the same category.
			if (index >= categoryList [listInfo.currentCategory].StartIndex && index < categoryList [listInfo.currentCategory].StartIndex + categoryList [listInfo.currentCategory].ItemCount) {
				listInfo.currentIndex = index - categoryList [listInfo.currentCategory].StartIndex;
			} else {
				listInfo.currentCategory = SearchCategoryIndex (index);
				listInfo.currentIndex = index - categoryList [listInfo.currentCategory].StartIndex;
			}
			
			break;
		case Menu.SearchSongMenu:
			// In the search grid, currentIndex is the column: with columnCount 3, entry 7 is in
			// column 1.
			listInfo.currentIndex = index % listInfo.columnCount;
			break;
		}
	}
	
	/// <summary>
	/// Builds prefab
	/// </summary>
	/// <returns>The prefab.</returns>
	/// <param name="type">Type.</param>
	public GameObject BuildPrefab (PrefabType type, float width = 0, float height = 0)
	{
		/// Instantiate
		GameObject clone = Instantiate (prefabList [(int)type]);
		// A positive width wins; otherwise the clone is fitted to the given height.
		if (width > 0) {
			JustifyObjectSizeFromWidth (clone, width);
		} else {
			JustifyObjectSizeFromHeight (clone, height);
		}
		
		return (clone);
		
	}
	
	/// <summary>
	/// Adjusts prefab
	/// </summary>
	/// <param name="type">Type.</param>
	public void AdjustPrefab (GameObject item, float width = 0, float height = 0)
	{
		if (width > 0) {
			JustifyObjectSizeFromWidth (item, width);
		} else {
			JustifyObjectSizeFromHeight (item, height);
		}
	}
	
	public GameObject InstantiatePrefabs (int key, ListInfo listInfo)
	{
		// TemproryPadding tells the caller which padding entry to apply, and it stays NoItem for
		// chest, money pack and instrument rows. key means something different per menu: a pack or
		// instrument index, a leaderboard row, a song ID, a category ID, or a categorySongList
		// entry.
		listInfo.TemproryPadding = PrefabType.NoItem;
		switch (listInfo.listIdentifier) {
			
		case Menu.ChestMenu:
			// Chest, money pack, instrument and achievement rows are always newly instantiated;
			// only the other menus draw from pools.
			GameObject ret = BuildPrefab (PrefabType.ChestButton, 0, listInfo.listHeight);
			
			ret.GetComponent <ChestButtonContent> ().SetInfo (key, moneyPackList [key]);
			
			return (ret);
		case Menu.MoneyPackMenu:
			// The height is reduced by the padding on both sides.
			GameObject ret2 = BuildPrefab (PrefabType.CategoryButton, 0, listInfo.listHeight - (2 * listInfo.padding));
			CategoryButtonContent moneyPackButton = ret2.GetComponent <CategoryButtonContent> ();
			moneyPackButton.SetInfo (key, menuList [(int)Menu.MoneyPackMenu].transform.parent.parent.parent.gameObject);
			
			return (ret2);
		case Menu.DaillyChallengeMenu:
			DailyChallengeButtonContent temoClonoche = GetDailyChallengeItemFromRepositpry ();

			if (temoClonoche == null) {
				GameObject ret3 = BuildPrefab (PrefabType.DailyChallengeButton, listInfo.itemWidth);

				temoClonoche = ret3.GetComponent <DailyChallengeButtonContent> ();
				DailyChallengeListItems.Add (temoClonoche);
			} else {

				AdjustPrefab (temoClonoche.gameObject, listInfo.itemWidth);
			}

			// key is a leaderboard row and is shown one-based as its rank, so row 0 displays "1".
			// currentCategory selects the challenge in dailyChallengeList.
			temoClonoche.SetInfo ((key + 1).ToString (), dailyChallengeList [listInfo.currentCategory].Name (key), dailyChallengeList [listInfo.currentCategory].Score (key));
			listInfo.TemproryPadding = PrefabType.DailyChallengeButton;
			return (temoClonoche.gameObject);
		case Menu.TitleMenu:
			
			// key is a category ID here; the button also receives the registered song menu object.
			CategoryButtonContent cat = GetCategoryButtonFromRepository ();

			if (cat == null) {

				GameObject tempoObj = BuildPrefab (PrefabType.CategoryButton, 0, listInfo.listHeight);

				cat = tempoObj.GetComponent <CategoryButtonContent> ();

				CategoryButtons.Add (cat);
			} else {
				AdjustPrefab (cat.gameObject, 0, listInfo.listHeight);				
			}
			cat.SetInfo (categoryList [key], key, menuList [(int)Menu.SongMenu]);
			return (cat.gameObject);
		case Menu.SearchSongMenu:
			SongButtonContent tempoScript = GetSongButtonFromRepository();
			
			if (tempoScript == null) {
				
				GameObject tempoObj = BuildPrefab (PrefabType.SongButton, listInfo.itemWidth);
				
				tempoScript = tempoObj.GetComponent <SongButtonContent> ();
				
				SongButtons.Add (tempoScript);
			
			} else {
				
				AdjustPrefab (tempoScript.gameObject, listInfo.itemWidth);
			
			}
			
			tempoScript.SetInfo (songList [key], key, false);
			
			listInfo.TemproryPadding = PrefabType.SongButton;
			return (tempoScript.gameObject);
		case Menu.SongMenu:
			
			GameObject retob = null;
			int category = 0;
			// Any key below NoItem is a header and takes the CategoryMultiplier case. Placeholders
			// and song IDs match their own cases or the default.
			if (key < UIConstants.NoItem) {
				category = UIConstants.CategoryMultiplier;
			} else {
				category = key;
			}
			switch (category) {
			case UIConstants.CategoryMultiplier:
				
				TitleButtonContent tempoCat = GetTitleButtonFromRepository();
				
				if (tempoCat == null) {
					
					retob = BuildPrefab (PrefabType.TitleButton, listInfo.listWidth);
					
					tempoCat = retob.GetComponent <TitleButtonContent> ();
					
					TitleButtons.Add(tempoCat);
					
				} else {
				
					retob = tempoCat.gameObject;
					
					AdjustPrefab (retob, listInfo.listWidth);
				}
				
				// Dividing by CategoryMultiplier turns the header key back into the category ID.
				tempoCat.SetInfo (categoryList [key / UIConstants.CategoryMultiplier].Name, key);
				listInfo.TemproryPadding = PrefabType.TitleButton;
				break;	
			
			case UIConstants.NoItem:
				
				ButtonContent noItem = GetNoItemFromRepositpry();
				
				if (noItem == null) {
				
					retob = BuildPrefab (PrefabType.NoItem, listInfo.listWidth);
					
					noItem = retob.GetComponent <ButtonContent> ();
					
					NoItemButtons.Add(noItem);
				
				} else {
					
					retob = noItem.gameObject;
					
					AdjustPrefab (retob, listInfo.listWidth);
				}
				
				listInfo.TemproryPadding = PrefabType.NoItem;
				break;
			
			case UIConstants.IsLoadingItem:
				
				TitleButtonContent loading = GetTitleButtonFromRepository();
				
				if (loading == null) {
				
					retob = BuildPrefab (PrefabType.TitleButton, listInfo.listWidth);
					
					loading = retob.GetComponent <TitleButtonContent> ();
					
					TitleButtons.Add(loading);
				
				} else {
				
					retob = loading.gameObject;
					
					AdjustPrefab (retob, listInfo.listWidth);
				}
				
				loading.SetInfo (GetCategoryNameByID (key / UIConstants.CategoryMultiplier), key);
				
				loading.SetInfo ("در حال بارگذاری", key);
				
				listInfo.TemproryPadding = PrefabType.TitleButton;
				break;
			
			default:
				SongButtonContent tempoScr = GetSongButtonFromRepository();
				
				if (tempoScr == null) {
				
					retob = BuildPrefab (PrefabType.SongButton, listInfo.itemWidth);

					tempoScr = retob.GetComponent <SongButtonContent> ();

					SongButtons.Add (tempoScr);
				
				} else {
					retob = tempoScr.gameObject;
					
					AdjustPrefab (retob, listInfo.itemWidth);
				}
				
				// key is a song ID here, so it must exist in songList.
				tempoScr.SetInfo (songList [key], key, false);
				
				listInfo.TemproryPadding = PrefabType.SongButton;
				
				break;
			}
		
			return (retob);
		case Menu.InstrumentMenu:
			GameObject ret4 = BuildPrefab (PrefabType.InstrumentButton, 0, listInfo.listHeight - (2 * listInfo.padding));

			InstrumentButtonContent node = ret4.GetComponent <InstrumentButtonContent> ();
			node.SetInfo (instrumentList [key], menuList [(int)Menu.InstrumentMenu]);
			
			return (ret4);
		case Menu.AchivementMenu:
			TitleButtonContent tempoConent = null;
			AchievementNode achievement = Achievements.GetAchivementFromList (key);
			GameObject Selected = null;
			// Daily and Regular entries act as section headers and become title rows; any other
			// achievement becomes an achievement button.
			if (achievement.Type == AchivementType.Daily) {
				Selected = BuildPrefab (PrefabType.TitleButton, listInfo.listWidth);
				tempoConent = Selected.GetComponent <TitleButtonContent> ();
				tempoConent.SetText (Language.GetSentence (Sentence.DailyAchievement));
				listInfo.TemproryPadding = PrefabType.TitleButton;
				
			} else if (achievement.Type == AchivementType.Regular) {
				Selected = BuildPrefab (PrefabType.TitleButton, listInfo.listWidth);
				tempoConent = Selected.GetComponent <TitleButtonContent> ();
				tempoConent.SetText (Language.GetSentence (Sentence.RegularAchievement));
				listInfo.TemproryPadding = PrefabType.TitleButton;
				
			} else {
				
				Selected = BuildPrefab (PrefabType.AchivementButton, listInfo.itemWidth);
				AchievementButtonContent achievementButton = Selected.GetComponent <AchievementButtonContent> ();
				achievementButton.SetInfo (achievement, key, menuList [(int)Menu.AchivementMenu]);
				listInfo.TemproryPadding = PrefabType.AchivementButton;
			} 
			return (Selected);
			
		}
		return (null);
		
	}
	
	public int CheckInListPlace (GameObject item, int index)
	{
		// Returns 1 when the row already shows the entry at index and 0 when it shows something
		// else. It returns -1 for an out-of-range index, or for a row that is neither a title nor
		// a song button.
		PrefabType type = item.GetComponent <ButtonContent> ().Type;
		
		if (index >= 0 && index < categorySongList.Count) {
			
			switch (type) {
			case PrefabType.TitleButton:
				if (categorySongList [index] == item.GetComponent <TitleButtonContent> ().CategoryID) {
					return (1);
				} else {
					return (0);
				}
			case PrefabType.SongButton:
				if (categorySongList [index] == item.GetComponent <SongButtonContent> ().SongID) {
					return (1);
				} else {
					return (0);
				}
			}
		}
		
		return (-1);
	}
	
	public GameObject UpdateInstances (GameObject item, int key, ListInfo listInfo)
	{
		/// In this case , item is a title button
		
		listInfo.TemproryPadding = PrefabType.NoItem;
		// Song menu rows are reused in place when the row's prefab type already matches the entry;
		// otherwise InstantiatePrefabs supplies a fitting row from a pool or a new clone.
		// Challenge and search rows ignore item and always come from the pool. Other menus return
		// null.
		switch (listInfo.listIdentifier) {
			
		case Menu.DaillyChallengeMenu:
			
			DailyChallengeButtonContent challengeButton = GetDailyChallengeItemFromRepositpry ();
			
			if (challengeButton == null) {
				GameObject retOb = BuildPrefab (PrefabType.DailyChallengeButton, listInfo.itemWidth);
				
				challengeButton = retOb.GetComponent <DailyChallengeButtonContent> ();
				DailyChallengeListItems.Add (challengeButton);
			} else {
				AdjustPrefab (challengeButton.gameObject, listInfo.itemWidth);
			}
			
			challengeButton.SetInfo ((key + 1).ToString (), dailyChallengeList [listInfo.currentCategory].Name (key), dailyChallengeList [listInfo.currentCategory].Score (key));
			
			listInfo.TemproryPadding = PrefabType.DailyChallengeButton;
			return (challengeButton.gameObject);
		case Menu.SearchSongMenu:
			SongButtonContent node = GetSongButtonFromRepository();
			
			if (node == null) {
				GameObject ret = BuildPrefab (PrefabType.SongButton, listInfo.itemWidth);
				
				node = ret.GetComponent <SongButtonContent> ();
				SongButtons.Add (node);
			} else {
				AdjustPrefab (node.gameObject, listInfo.itemWidth);
			}
			
			node.SetInfo (songList [key], key, false);
			
			
			listInfo.TemproryPadding = PrefabType.SongButton;
			return (node.gameObject);
		case Menu.SongMenu:
			int category = 0;
			if (key < UIConstants.NoItem) {
				category = UIConstants.CategoryMultiplier;
			} else {
				category = key;
			}
			switch (category) {
			case UIConstants.CategoryMultiplier:
				ButtonContent best = item.GetComponent <ButtonContent> ();
				if (best.Type == PrefabType.TitleButton) {
					item.GetComponent <TitleButtonContent> ().SetInfo (categoryList [key / UIConstants.CategoryMultiplier].Name, key);
					listInfo.TemproryPadding = PrefabType.TitleButton;
					return (item);
				} else {
					return (InstantiatePrefabs (key, listInfo));
				}
			case UIConstants.NoItem:
				ButtonContent noItem = item.GetComponent <ButtonContent> ();
				if (noItem.Type == PrefabType.NoItem) {
					listInfo.TemproryPadding = PrefabType.NoItem;
					return (item);
				} else {
					return (InstantiatePrefabs (key, listInfo));
				}
			
			case UIConstants.IsLoadingItem:
				ButtonContent loading = item.GetComponent <ButtonContent> ();
				
				if (loading.Type == PrefabType.TitleButton) {
					// A loading row reuses a title row and shows the localized Loading sentence.
					item.GetComponent <TitleButtonContent> ().SetInfo (Language.GetSentence (Sentence.Loading), key);
					listInfo.TemproryPadding = PrefabType.TitleButton;
					return (item);
				} else {
					return (InstantiatePrefabs (key, listInfo));
				}
			default:
				ButtonContent ultimo = item.GetComponent <ButtonContent> ();
				if (ultimo.Type == PrefabType.SongButton) {
					item.GetComponent <SongButtonContent> ().SetInfo (songList [key], key, false);
					listInfo.TemproryPadding = PrefabType.SongButton;
					return (item);
				} else {
					return (InstantiatePrefabs (key, listInfo));
				}
				
			}
		}
		return (null);
	}
	
	public bool SetCategoryIndex (int categoryIndex, ListInfo listInfo)
	{
		switch (listInfo.listIdentifier) {
		case Menu.SongMenu:
			// Places the window just before the category's header at StartIndex - 1. The next
			// downward build then yields the header, and the next upward build yields the last row
			// of the previous category. With StartIndex 4, frontIndex becomes 2 and endIndex 3.
			// categoryIndex is a category ID here.
			listInfo.frontIndex = categoryList [categoryIndex].StartIndex - 2;
			listInfo.endIndex = categoryList [categoryIndex].StartIndex - 1;
			return (true);
		case Menu.DaillyChallengeMenu:
			// For challenges, categoryIndex is a position in dailyChallengeList. Choosing the one
			// already shown returns false and keeps the window.
			if (categoryIndex != listInfo.currentCategory) {
				listInfo.frontIndex = -1;
				listInfo.endIndex = 0;
				listInfo.currentCategory = categoryIndex;
				return (true);
			} 
			return (false);	
		}
		return (false);
	}
	
	

	/// <summary>
	/// When user goes in a specific menu this functino initializes paddings for different prefabs
	/// listInfo : class contains indexes and boundaries for a specific menu
	/// prefabs : list of prefabs involved in the menu
	/// menu : list of scroll lists in the game
	/// </summary>
	public void InitializeMenuInfo (ListInfo listInfo, GameObject[] prefabs, GameObject menu, float[] prefabsPadding = null)
	{
		int i = 0;
		PrefabType type = PrefabType.SongButton;
		
		//save the current scroll list (opening)
		
		menuList [(int)listInfo.listIdentifier] = menu;
		
		//adjusting prefabs paddings
		
		while (prefabs[i] != null) {
			
			// The prefabs array is read until its first null entry, so it must end with one. Each
			// prefab is filed in prefabList under its reported type, and a padding of -1 means no
			// padding entry is added for it.
			type = prefabs [i].GetComponent <ButtonContent> ().Type;
			
			if (prefabsPadding != null && prefabsPadding [i] != -1) {
				listInfo.AddPaddingItem (type, prefabsPadding [i]);
			}
			prefabList [(int)type] = prefabs [i++];
		}
		
		//Initializing ListInfo object
		switch (listInfo.listIdentifier) {
		
		// A daily challenge list starts on the first challenge in dailyChallengeList.
		case Menu.DaillyChallengeMenu:
			listInfo.currentCategory = 0;
			listInfo.totalItemCount = GetDailyChallengeListCount (listInfo.currentCategory);
			break;
		case Menu.AchivementMenu:
			listInfo.currentCategory = 0;
			listInfo.totalItemCount = Achievements.GetAchievementListCount ();
			break;
		case Menu.ChestMenu:
			listInfo.currentCategory = 0;
			listInfo.totalItemCount = moneyPackList.Count;
			break;
		case Menu.InstrumentMenu:
			if (instrumentList.Count >= 0) {
				HorizontalScrollList horizontalScrollList = menu.GetComponent <HorizontalScrollList> ();
				horizontalScrollList.Initialize (instrumentList.Count);
				
				InstrumentButtonContent insCont  = null;

				for (i = 0; i < instrumentList.Count; i++) {
					if (PlayTimeData.Instrument==instrumentList[i]) {
						break;
					}
				}

				// When PlayTimeData.Instrument is not among the device's instruments, the first
				// button is chosen and written back as the active instrument.
				if (i < instrumentList.Count) {
					insCont = horizontalScrollList.GetElementAt (i).GetComponent <InstrumentButtonContent> ();
				} else {
					insCont = horizontalScrollList.GetElementAt (0).GetComponent <InstrumentButtonContent> ();
					PlayTimeData.Instrument = insCont.InstrumnetID;
				}
				insCont.Activate ();
				menu.GetComponent <SingleSelectScrollList> ().ChangeCheckedButton (insCont.gameObject);
			}
			break;
		}
	}
	
	/// <summary>
	/// Initializes the sub menus after song book popup showed
	/// menuID : Menu ID of Songbook (only this case useful), can also be used for other popups
	/// </summary>
	public void InitializeSubMenus (Menu menuID)
	{
		// Both the song menu and the title menu must already be registered through
		// InitializeMenuInfo, and categorySongList must already be built, because their counts
		// size the two scroll lists.
		switch (menuID) {
		case Menu.SongMenu:
			
			menuList [(int)Menu.SongMenu].GetComponent <VerticalInfiniteScrollList>()
				.Initialize (categorySongList.Count);
			
			HorizontalScrollList menu = menuList [(int)Menu.TitleMenu].GetComponent <HorizontalScrollList>();
			
			menu.Initialize (categoryList.Count);
			break;
		}
	}
	
	/// <summary>
	/// Creates the next item  and update the indexes
	/// </summary>
	/// <param name="direction">Direction.</param>
	/// <param name="listInfo">List info.</param>
	public GameObject CreateNextItem (Direction direction, ListInfo listInfo)
	{
		switch (listInfo.listIdentifier) {
		case Menu.TitleMenu:
			return (CreateNextItem_TitleMenu (listInfo));
		case Menu.SongMenu:
			return (CreateNextItem_SongMenu (direction, listInfo));
		case Menu.InstrumentMenu:
			return (CreateNextItem_InstrumentMenu (listInfo));
		case Menu.DaillyChallengeMenu:
			return (CreateNextItem_DailyChallengeMenu (direction, listInfo));
		case Menu.SearchSongMenu:
			return (CreateNextItem_SearchSongMenu (direction, listInfo));
		case Menu.MoneyPackMenu:
			return (CreateNextItem_MoneyPackMenu (listInfo));
		case Menu.AchivementMenu:
			return (CreateNextItem_AchievementMenu (listInfo));	
		case Menu.ChestMenu:
			return (CreateNextItem_ChestMenu (listInfo));
		}
		return (null);
	}

	private GameObject CreateNextItem_SearchSongMenu (Direction direction, ListInfo listInfo)
	{
		GameObject tempo = null;
		
		switch (direction) {
		case Direction.Up:
			if (listInfo.frontIndex > -1) {
				// searchedSongs holds boxed song IDs, hence the cast. The window moves as in
				// CreateNextItem_SongMenu.
				tempo = InstantiatePrefabs ((int)searchedSongs [listInfo.frontIndex], listInfo);
				
				SetItemIndexInCategory (listInfo.frontIndex, listInfo);
				listInfo.frontIndex -= 1;
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.endIndex -= 1;
				}
				if (listInfo.frontIndex == -1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.firstItem = null;
				}
			}
			break;
		case Direction.Down:
			if (listInfo.endIndex < searchedSongs.Count) {
				tempo = InstantiatePrefabs ((int)searchedSongs [listInfo.endIndex], listInfo);
				
				
				SetItemIndexInCategory (listInfo.endIndex, listInfo);
				listInfo.endIndex += 1;
				
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.frontIndex += 1;
				}
				
				
				if (listInfo.endIndex == searchedSongs.Count) {
					listInfo.lastItem = tempo;
				} else if (listInfo.endIndex == 1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.lastItem = null;
				}
				
			}
			break;
		}
		return (tempo);
	}
	
	private GameObject CreateNextItem_DailyChallengeMenu (Direction direction, ListInfo listInfo)
	{
		GameObject tempo = null;
		
		switch (direction) {
		case Direction.Up:
			if (listInfo.frontIndex > -1) {
				// key is the leaderboard row itself, so no lookup list is involved and
				// SetItemIndexInCategory is not called.
				tempo = InstantiatePrefabs (listInfo.frontIndex, listInfo);
				
				listInfo.frontIndex -= 1;
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.endIndex -= 1;
				}
				if (listInfo.frontIndex == -1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.firstItem = null;
				}
			}
			break;
		case Direction.Down:
			if (listInfo.endIndex < dailyChallengeList [listInfo.currentCategory].Count) {
				tempo = InstantiatePrefabs (listInfo.endIndex, listInfo);
				
				listInfo.endIndex += 1;
				
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.frontIndex += 1;
				}
				
				
				if (listInfo.endIndex == dailyChallengeList [listInfo.currentCategory].Count) {
					listInfo.lastItem = tempo;
				} else if (listInfo.endIndex == 1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.lastItem = null;
				}
				
			}
			break;
		}
		return (tempo);
	}
	
	public GameObject CreateNextItem_InstrumentMenu (ListInfo listInfo)
	{
		// These simple menus only build downward, one row per call, using the position as key
		// until totalItemCount is reached.
		if (listInfo.endIndex < listInfo.totalItemCount) {
			GameObject ret = InstantiatePrefabs (listInfo.endIndex, listInfo);
			listInfo.endIndex += 1;
			return (ret);
		} else {
			return (null);
		}
	}
	
	public GameObject CreateNextItem_ChestMenu (ListInfo listInfo)
	{
		if (listInfo.endIndex < listInfo.totalItemCount) {
			GameObject ret = InstantiatePrefabs (listInfo.endIndex, listInfo);
			listInfo.endIndex += 1;
			return (ret);
		} else {
			return (null);
		}
	}
	
	public GameObject CreateNextItem_MoneyPackMenu (ListInfo listInfo)
	{
		if (listInfo.endIndex < listInfo.totalItemCount) {
			GameObject ret = InstantiatePrefabs (listInfo.endIndex, listInfo);
			listInfo.endIndex += 1;
			return (ret);
		} else {
			return (null);
		}
	}
	
	public GameObject CreateNextItem_AchievementMenu (ListInfo listInfo)
	{
		if (listInfo.endIndex < listInfo.totalItemCount) {
			GameObject ret = InstantiatePrefabs (listInfo.endIndex, listInfo);
			listInfo.endIndex += 1;
			return (ret);
		} else {
			return (null);
		}
	}
	
	public GameObject CreateNextItem_TitleMenu (ListInfo listInfo)
	{
		GameObject ret = null;
		
		if (listInfo.endIndex < categoryListOrder.Count) {
			
			// The position in categoryListOrder is turned into a category ID before the button is
			// built.
			ret = InstantiatePrefabs (categoryListOrder [listInfo.endIndex], listInfo);
			
			listInfo.endIndex += 1;
		}
		
		return (ret);
	}
	
	private GameObject CreateNextItem_SongMenu (Direction direction, ListInfo listInfo)
	{
		// frontIndex is the entry just before the first built row and endIndex the entry just
		// after the last, so endIndex - frontIndex - 1 rows exist. When a new row pushes that
		// count above itemCount, the opposite edge moves in. For example, with front -1, end 5 and
		// itemCount 5, building entry 5 downward leaves end at 6 and moves front to 0.
		GameObject tempo = null;
		
		switch (direction) {
		case Direction.Up:
			if (listInfo.frontIndex > -1) {
				tempo = InstantiatePrefabs (categorySongList [listInfo.frontIndex], listInfo);
				
				SetItemIndexInCategory (listInfo.frontIndex, listInfo);
				listInfo.frontIndex -= 1;
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.endIndex -= 1;
				}
				// firstItem is kept only while the window reaches the top of the list.
				if (listInfo.frontIndex == -1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.firstItem = null;
				}
			}
			break;
		case Direction.Down:
			if (listInfo.endIndex < categorySongList.Count) {
				tempo = InstantiatePrefabs (categorySongList [listInfo.endIndex], listInfo);
				
				
				SetItemIndexInCategory (listInfo.endIndex, listInfo);
				listInfo.endIndex += 1;
				
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.frontIndex += 1;
				}
				
				
				// lastItem is set when the end of the list is reached, and an endIndex of 1 marks
				// the very first entry as firstItem.
				if (listInfo.endIndex == categorySongList.Count) {
					listInfo.lastItem = tempo;
				} else if (listInfo.endIndex == 1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.lastItem = null;
				}
				
			}
			break;
		}
		return (tempo);
	}
	
	//////////////////////////////////////
	
	/// <summary>
	/// Recieves parameters and calls relevant function to update item to appropirate one
	/// </summary>
	/// <returns>The next item.</returns>
	/// <param name="item">Item.</param>
	/// <param name="direction">Direction.</param>
	/// <param name="listInfo">List info.</param>
	public GameObject UpdateNextItem (GameObject item, Direction direction, ListInfo listInfo)
	{
		// Only the song, challenge and search menus recycle rows; other menus return null here.
		switch (listInfo.listIdentifier) {
		case Menu.SongMenu:
			return (UpdateNextItem_SongMenu (item, direction, listInfo));
		case Menu.DaillyChallengeMenu:
			return (UpdateNextItem_DailyChallengeMenu (item, direction, listInfo));
		case Menu.SearchSongMenu:
			return (UpdateNextItem_SearchSongMenu (item, direction, listInfo));
		}
		return (null);
	}
	
	/// <summary>
	/// This function updates all song bookmenu items
	/// </summary>
	/// <returns>The next item song menu.</returns>
	/// <param name="item">Item.</param>
	/// <param name="direction">Direction.</param>
	/// <param name="listInfo">List info.</param>
	public GameObject UpdateNextItem_SongMenu (GameObject item, Direction direction, ListInfo listInfo)
	{
		GameObject tempo = null;
		
		switch (direction) {
		case Direction.Up:
			if (listInfo.frontIndex > -1) {
				
				// The window moves as in CreateNextItem_SongMenu, but the row passed in is reused
				// when its type fits.
				tempo = UpdateInstances (item, categorySongList [listInfo.frontIndex], listInfo);
				SetItemIndexInCategory (listInfo.frontIndex, listInfo);
				listInfo.frontIndex -= 1;
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.endIndex -= 1;
				}
				
				if (listInfo.frontIndex == -1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.firstItem = null;
				}
			}
			break;
		case Direction.Down:
			if (listInfo.endIndex < categorySongList.Count) {
				
				tempo = UpdateInstances (item, categorySongList [listInfo.endIndex], listInfo);
				SetItemIndexInCategory (listInfo.endIndex, listInfo);
				listInfo.endIndex += 1;
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.frontIndex += 1;
				}
				
				if (listInfo.endIndex == categorySongList.Count) {
					listInfo.lastItem = tempo;
				} else if (listInfo.endIndex == 1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.lastItem = null;
				}
				
			}
			break;
		}
		return (tempo);
	
	}

	/// <summary>
	/// This function updates daily challenge list
	/// </summary>
	/// <returns>The next item daily challenge menu.</returns>
	/// <param name="item">Item.</param>
	/// <param name="direction">Direction.</param>
	/// <param name="listInfo">List info.</param>
	public GameObject UpdateNextItem_DailyChallengeMenu (GameObject item, Direction direction, ListInfo listInfo)
	{
		GameObject tempo = null;
		
		switch (direction) {
		case Direction.Up:
			if (listInfo.frontIndex > -1) {
				tempo = UpdateInstances (item, listInfo.frontIndex, listInfo);
				
				
				listInfo.frontIndex -= 1;
				
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.endIndex -= 1;
				}
				
				if (listInfo.frontIndex == -1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.firstItem = null;
				}
			}
			break;
		case Direction.Down:
			if (listInfo.endIndex < dailyChallengeList[listInfo.currentCategory].Count) {
				tempo = UpdateInstances (item, listInfo.endIndex, listInfo);
				listInfo.endIndex += 1;
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.frontIndex += 1;
				}
				
				if (listInfo.endIndex == dailyChallengeList[listInfo.currentCategory].Count) {
					listInfo.lastItem = tempo;
				} else if (listInfo.endIndex == 1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.lastItem = null;
				}
				
			}
			break;
		}
		return (tempo);
	}
	
	public GameObject UpdateNextItem_SearchSongMenu (GameObject item, Direction direction, ListInfo listInfo)
	{
		GameObject tempo = null;
		
		switch (direction) {
		case Direction.Up:
			if (listInfo.frontIndex > -1) {
				
				tempo = UpdateInstances (item, (int)searchedSongs [listInfo.frontIndex], listInfo);
				
				
				SetItemIndexInCategory (listInfo.frontIndex, listInfo);
				listInfo.frontIndex -= 1;
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.endIndex -= 1;
				}
				
				
				if (listInfo.frontIndex == -1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.firstItem = null;
				}
			}
			break;
		case Direction.Down:
			if (listInfo.endIndex < searchedSongs.Count) {
				tempo = UpdateInstances (item, (int)searchedSongs [listInfo.endIndex], listInfo);
				
				SetItemIndexInCategory (listInfo.endIndex, listInfo);
				listInfo.endIndex += 1;
				if (listInfo.endIndex - listInfo.frontIndex - 1 > listInfo.itemCount) {
					listInfo.frontIndex += 1;
				}
				
				if (listInfo.endIndex == searchedSongs.Count) {
					listInfo.lastItem = tempo;
				} else if (listInfo.endIndex == 1) {
					listInfo.firstItem = tempo;
				} else {
					listInfo.lastItem = null;
				}
				
			}
			break;
		}
		return (tempo);
	}

	/// <summary>
	/// This function loads Json file from file system at fileName path
	/// </summary>
	/// <returns>The json file.</returns>
	/// <param name="fileName">File name.</param>
	public string LoadJsonFile (string fileName)
	{
		
		// fileName is a path under a Resources folder, without extension. A missing asset leaves
		// jsonInf null.
		TextAsset jsonInf = (TextAsset)Resources.Load (fileName, typeof(TextAsset));
		return (jsonInf.text);
	}

	#region Back
	private void OnAndroidBackClick ()
	{
		// Unity reports the Android back button as KeyCode.Escape, which Update routes here. In
		// each scene the main layout navigates away or closes the scene, and any other layout is
		// treated as a popup and closed. The store's pack-opening layout and the in-game
		// achievement popup ignore back, and the pause menu resumes play instead.
		LayoutState current = LayoutController.GetCurrentLayout ();
		switch (LayoutController.CurrentScene) {
		
		case SceneState.Achievement:
			if (current.State == UIStates.Main) {
				SoundManager.Instance.PlaySound (Sound.NormalBtnClick);
				LoadManager.Instance.LoadLevel (SceneState.MainMenu);
			} else {
				
				current.Element.GetComponent <Popup> ().Close ();
			}
			break;
		
		case SceneState.DailyChallenge:
			
			if (current.State == UIStates.Main) {
				
				current.Element.GetComponent <DailyChallengeScene> ().Close ();
				
			} else {
				
				current.Element.GetComponent <Popup> ().Close ();
			}
			break;
		
		case SceneState.Store:
			
			if (current.State == UIStates.Main) {
				SoundManager.Instance.PlaySound (Sound.NormalBtnClick);
				LoadManager.Instance.LoadLevel (SceneState.MainMenu);
			} else if (!current.Name.Equals ("PackOpenning")) {
				
				current.Element.GetComponent <Popup> ().Close ();
			}
			break;
		
		case SceneState.Game:
			
			if (current.State == UIStates.Main) {
				
				ScoreSystem.GamePlayTimeHint.OnPauseButtonClick ();
			} else if (current.Name.Equals ("PauseMenu")) {
				
				current.Element.GetComponent <PauseMenu>().OnResume ();
			} else if (! current.Name.Equals ("AchievementReachedPopup")) {
				current.Element.GetComponent <Popup> ().Close ();
			}
			break;
		
		case SceneState.MainMenu:
			
			if (current.State == UIStates.Main) {
				
				// At the top of the main menu and start-up screens, back asks to quit instead of
				// leaving.
				Popup.Show ("QuitPopup");
			} else {
				
				current.Element.GetComponent <Popup> ().Close ();
			}
			break;
		
		case SceneState.SongMenu:
			
			if (current.State == UIStates.Main) {
				current.Element.GetComponent <SongBookScene> ().Close ();
			} else {
				
				current.Element.GetComponent <Popup> ().Close ();
			}
			break;
		
		case SceneState.StartUp:
			
			if (current.State == UIStates.Main) {
				
				Popup.Show ("QuitPopup");
			} else {
				current.Element.GetComponent <Popup> ().Close ();
			} 
			
			break;

		}
		
	}
	#endregion
	public void ResetCahllenges ()
	{
		// Clears all challenge state, then marks the challenge IDs as not loaded and asks
		// LoadManager to load the challenge content again.
		challengeRemainingTime = 0;
		
		todayChallengeIndex = -1;
		
		dailyChallengeList.Clear ();
		
		LoadManager.Instance.IsLoaded_ChallengeIDs = false;
		
		LoadManager.Instance.LoadDailyChallengeContent ();
	}

	public void SetEndOfDay ()
	{
		// A tiny positive value lets the next Update cross zero and raise DailyChallengeEndOfDay,
		// the same path a natural expiry takes.
		challengeRemainingTime = 0.00001f;

	}

	public bool IsEndOfDay ()
	{
		return (DailyChallengeEndOfDay);
	}

	#region repositry

	//prompety for getting item in the pool

	public SongButtonContent GetSongButtonFromRepository ()
	{
		// A pooled row is free while its GameObject is inactive. The first free row is activated,
		// detached from the repository and reset to scale 1, so the multiplying resize in
		// AdjustPrefab starts from 1. Null means the caller must build a new row.
		for (int i = 0; i < SongButtons.Count; i++) {
			if (! SongButtons [i].gameObject.activeSelf) {
				
				SongButtons [i].gameObject.SetActive (true);
				SongButtons [i].transform.SetParent (null);
				Vector3 tampo = SongButtons [i].transform.localScale;

				tampo.x = tampo.y = tampo.z = 1.0f;

				SongButtons [i].transform.localScale = tampo;
				
				return (SongButtons [i]);
			}
		}
		return (null);
	}
	
	public CategoryButtonContent GetCategoryButtonFromRepository ()
	{
		for (int i = 0; i < CategoryButtons.Count; i++) {
			if (! CategoryButtons [i].gameObject.activeSelf) {
				
				CategoryButtons [i].gameObject.SetActive (true);
				CategoryButtons [i].transform.SetParent (null);

				CategoryButtons [i].transform.localScale = new Vector3 (1, 1, 1);

				return (CategoryButtons [i]);
			}
		}
		return (null);
	}
	
	public TitleButtonContent GetTitleButtonFromRepository ()
	{
		for (int i = 0; i < TitleButtons.Count; i++) {
			if (! TitleButtons [i].gameObject.activeSelf) {
				
				TitleButtons [i].gameObject.SetActive (true);
				TitleButtons [i].transform.SetParent (null);

				TitleButtons [i].transform.localScale = new Vector3 (1, 1, 1);
				
				return (TitleButtons [i]);
			}
		}
		return (null);
	}
	
	public ButtonContent GetNoItemFromRepositpry ()
	{
		for (int i = 0; i < NoItemButtons.Count; i++) {
			if (! NoItemButtons [i].gameObject.activeSelf) {
				
				NoItemButtons [i].gameObject.SetActive (true);
				NoItemButtons [i].transform.SetParent (null);

				NoItemButtons [i].transform.localScale = new Vector3 (1, 1, 1);
				
				return (NoItemButtons [i]);
			}
		}
		return (null);
	}
	
	public DailyChallengeButtonContent GetDailyChallengeItemFromRepositpry ()
	{
		for (int i = 0; i < DailyChallengeListItems.Count; i++) {
			if (! DailyChallengeListItems [i].gameObject.activeSelf) {
				
				DailyChallengeListItems [i].gameObject.SetActive (true);
				DailyChallengeListItems [i].transform.SetParent (null);
				DailyChallengeListItems [i].transform.localScale = new Vector3 (1, 1, 1);
				return (DailyChallengeListItems [i]);
			}
		}
		return (null);
	}

	/// <summary>
	/// Sets daily challenge prefab list pool.
	/// </summary>
	/// <param name="DailyChallengeItems">Daily challenge items.</param>
	/// <param name="Repository">Repository.</param>
	public void SetDailyChallengeObjectsInRepository (List<DailyChallengeButtonContent> DailyChallengeItems, GameObject Repository)
	{
		// Takes the given list as the pool and deactivates every entry, which makes all of them
		// free. The previous list object is cleared first.
		repository = Repository;
		if(DailyChallengeListItems!=null) DailyChallengeListItems.Clear();
		DailyChallengeListItems = DailyChallengeItems;
		for (int i = 0; i < DailyChallengeListItems.Count; i++) {
			DailyChallengeListItems [i].gameObject.SetActive (false);
		}
	}
	public void SetSongBookObjectsInRepository (List <SongButtonContent> Songs, List <CategoryButtonContent> Category, List <TitleButtonContent> Title, List <ButtonContent> NoItem, GameObject Repository)
	{
		// Installs the four song-book pools the same way, all sharing one repository parent.
		repository = Repository;
		int i = 0;
		if(SongButtons != null) SongButtons.Clear();
		SongButtons = Songs;
		for (i = 0; i < SongButtons.Count; i++) {
			SongButtons [i].gameObject.SetActive (false);
		}
		
		if(TitleButtons != null) TitleButtons.Clear();
		TitleButtons = Title;
		for (i=0; i < TitleButtons.Count; i++) {
			TitleButtons [i].gameObject.SetActive (false);
		}
		if(CategoryButtons != null) CategoryButtons.Clear();
		CategoryButtons = Category;
		for (i =0; i < CategoryButtons.Count; i++) {
			CategoryButtons [i].gameObject.SetActive (false);
		}

		if(NoItemButtons != null) NoItemButtons.Clear();
		NoItemButtons = NoItem;
		for (i =0; i < NoItemButtons.Count; i++) {
			NoItemButtons [i].gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Return this the prefab component object to repository.
	/// </summary>
	/// <param name="button">Button.</param>
	public void ReturnObjectToRepository (GameObject button)
	{
		// Returning a row reparents it under the repository and deactivates it, which is what
		// makes the getters treat it as free again.
		button.transform.SetParent (repository.transform);
		button.transform.localPosition = Vector3.zero; 
		button.SetActive (false);
	}
	#endregion

	public void DeleteObject (GameObject obj)
	{
		// Rows are never destroyed; deleting only hands them back to the pool.
		ReturnObjectToRepository (obj);
	}

	// Update is called once per frame
	void Update ()
	{
		// Counts down with frame time. Reaching zero stops the countdown and raises the end-of-day
		// flag for SetNewDay, and a timer already at 0 stays idle.
		if (challengeRemainingTime > 0) {
			
			challengeRemainingTime -= Time.deltaTime;
			if (challengeRemainingTime <= 0) {
				challengeRemainingTime = 0;
				DailyChallengeEndOfDay = true;
			}
		}
		
		// The achievement timer only clamps at 0 and raises no flag.
		if(achievementRemainigTime>0)
		{
			achievementRemainigTime-=Time.deltaTime;
			if(achievementRemainigTime<0)
			{
				achievementRemainigTime=0f;
			}
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnAndroidBackClick ();
		}
	}
}
