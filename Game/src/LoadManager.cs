/*
 * Fetches game content through NetworkRequestAPI and hands each OK reply to the Contents
 * singleton; a reply whose Msg is not "OK" is handled like a network failure. The song book loads
 * as a chain: type list, then categories, then songs, then the player's songs. Each step starts
 * the next on success and retries up to Constants.ContentsMaxTryCount before setting
 * Error_SongBook and showing a popup that quits. Daily challenges load their IDs first, then each
 * challenge's info one at a time, while money packs retry on their own counter. LoadAll starts all
 * three once.
 */
using System;
using System.Collections.Generic;
using NBidi;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

internal class LoadManager : MonoBehaviourSingleton<LoadManager>
{
	/// <summary>
	/// Each reading*Count is 0 before its step first runs, set to 1 when its request is sent and
	/// raised after every failure; the Load* methods read it to decide whether to request or skip
	/// ahead.
	/// </summary>
	private int readingCategoryCount;

	private int readingSongListCount;

	private int readingTypeListCount;

	private int readingMySongsListCount;

	private int readingMoneyPackCount = 1;

	private bool IsLoading_SongBook;

	/// <summary>
	/// Index into the challenge list held by Contents of the challenge being fetched; only
	/// ResetDailyChallengeLoadingInfo moves it back.
	/// </summary>
	private int dailyChallengeNumber;

	/// <summary>
	/// One retry counter shared by the ID request and the per-challenge requests.
	/// </summary>
	private int readingDailyChallengeCount;

	private Dictionary<string, int> categoryRequest = new Dictionary<string, int>();

	private bool firstTimeLoaded;

	public bool IsLoaded_ChallengeIDs;

	public bool IsLoaded_SongBook;

	public bool IsLoaded_DailyChallenge;

	public bool Error_SongBook;

	public bool Error_DailyChallenge;

	public bool Error_MoneyPack;

	public bool IsLoadedMoneyPack;

	public bool readIDsOnly;

	private void Awake()
	{
		// Reading Instance makes MonoBehaviourSingleton find or create the Console object when
		// this manager wakes.
		global::Console instance = MonoBehaviourSingleton<global::Console>.Instance;
	}

	public void OnMoneyPackPurchaseCompleted(string purchaseToken)
	{
	}

	public void OnMoneyPackPurchaseFailed(string error)
	{
		MonoBehaviourSingleton<Contents>.Instance.SetCurrentMoneyPackId(-1);
	}

	private void OnMoneyPackPurchaseCommitCompleted(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			MoneyPackInfo moneyPackInfo = MonoBehaviourSingleton<Contents>.Instance.GetMoneyPackInfo(MonoBehaviourSingleton<Contents>.Instance.GetCurrentMoneyPackId());
			// A baseline already in PreviousGold is kept; only a zero is replaced by the gold held
			// before this purchase.
			if (ScoreSystem.PreviousGold == 0)
			{
				ScoreSystem.PreviousGold = PlayerInfo.Gold;
			}
			PlayerInfo.SetGold(PlayerInfo.Gold + moneyPackInfo.GoldCount);
			Popup.Show("AddCoinInfoPopUp", moneyPackInfo.GoldCount);
			MonoBehaviourSingleton<Contents>.Instance.SetCurrentMoneyPackId(-1);
		}
		else
		{
			OnMoneyPackPurchaseCommitFailed(msg);
		}
	}

	public void OnMoneyPackPurchaseCommitFailed(string s)
	{
		MonoBehaviourSingleton<Contents>.Instance.SetCurrentMoneyPackId(-1);
		Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoServerContact), null);
	}

	/// <summary>
	/// A non-OK reply counts as a failure like a network error: it is retried, and OnFailed hears of
	/// it only once the tries are used up and the error flag is set.
	/// </summary>
	public void LoadMoneyPack(Action<JSONNode> OnComplete = null, Action<string> OnFailed = null)
	{
		// Cleared on every call, retries included, so it turns true only when OnMoneyPackFailed
		// gives up; the reply callbacks read it to decide whether to call OnFailed.
		Error_MoneyPack = false;
		NetworkRequestAPI.GetMoneyPackInfo(delegate(JSONNode info)
		{
			string msg = string.Empty;
			if (info["Msg"] != null)
			{
				msg = (string)info["Msg"];
			}
			if (msg.Equals("OK"))
			{
				OnMoneyPackCompleted(info);
				if (OnComplete != null)
				{
					OnComplete(info);
				}
			}
			else
			{
				OnMoneyPackFailed(msg, OnComplete, OnFailed);
				if (Error_MoneyPack && OnFailed != null)
				{
					OnFailed(msg);
				}
			}
		}, delegate(string error)
		{
			OnMoneyPackFailed(error, OnComplete, OnFailed);
			if (Error_MoneyPack && OnFailed != null)
			{
				OnFailed(error);
			}
		});
	}

	public void OnMoneyPackCompleted(JSONNode info)
	{
		MonoBehaviourSingleton<Contents>.Instance.SetMoneyPackList(info);
		IsLoadedMoneyPack = true;
	}

	/// <summary>
	/// readingMoneyPackCount starts at 1, so the packs are asked for ContentsMaxTryCount times in
	/// all before Error_MoneyPack is set. A retry keeps the caller's callbacks.
	/// </summary>
	public void OnMoneyPackFailed(string error, Action<JSONNode> OnComplete = null, Action<string> OnFailed = null)
	{
		// The counter is not reset in this class, so once the tries are spent a later
		// LoadMoneyPack sets the error after a single failed request.
		if (readingMoneyPackCount < Constants.ContentsMaxTryCount)
		{
			LoadMoneyPack(OnComplete, OnFailed);
			readingMoneyPackCount++;
		}
		else
		{
			Error_MoneyPack = true;
		}
	}

	public void LoadTypeList()
	{
		// A counter of 0 (never run) or above the limit (last run gave up) starts a fresh request;
		// any other value means the step succeeded or is still retrying, so the chain moves on to
		// the category list. With a limit of 3, three failures take the counter 1, 2, 3 and then
		// 4, so the next call starts again.
		if (readingTypeListCount == 0 || readingTypeListCount > Constants.ContentsMaxTryCount)
		{
			readingTypeListCount = 1;
			NetworkRequestAPI.GetSongsTypeList(ReadTypeListCompleted, ReadTypeListFailed);
		}
		else
		{
			LoadCategoryList();
		}
	}

	public void ReadTypeListCompleted(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			MonoBehaviourSingleton<Contents>.Instance.SetTypeList(info);
			LoadCategoryList();
		}
		else
		{
			ReadTypeListFailed(msg);
		}
	}

	public void ReadTypeListFailed(string s)
	{
		// The counter is raised only after this check, so starting from 1 the limit is reached
		// after ContentsMaxTryCount requests.
		if (readingTypeListCount < Constants.ContentsMaxTryCount)
		{
			NetworkRequestAPI.GetSongsTypeList(ReadTypeListCompleted, ReadTypeListFailed);
		}
		else
		{
			// Clearing IsLoading_SongBook lets LoadSongBookContent start the chain again; the
			// popup's callback quits the application.
			IsLoaded_SongBook = false;
			IsLoading_SongBook = false;
			Error_SongBook = true;
			Popup.Show("ErrorPopup", " خطا در اتصال به اینترنت\n لطفا اینترنت خود را چک کنید و دوباره وارد بازی شوید.", (Action)delegate
			{
				Application.Quit();
			});
		}
		readingTypeListCount++;
	}

	public void LoadCategoryList()
	{
		// Same counter rule as LoadTypeList; a step counted as done goes on to the song list.
		if (readingCategoryCount == 0 || readingCategoryCount > Constants.ContentsMaxTryCount)
		{
			readingCategoryCount = 1;
			NetworkRequestAPI.GetSongsCategoryList(ReadCategoryListCompleted, ReadCategoryListFailed);
		}
		else
		{
			LoadSongList();
		}
	}

	public void ReadCategoryListCompleted(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			MonoBehaviourSingleton<Contents>.Instance.SetCategoryList(info);
			LoadSongList();
		}
		else
		{
			ReadCategoryListFailed(msg);
		}
	}

	public void ReadCategoryListFailed(string s)
	{
		if (readingCategoryCount < Constants.ContentsMaxTryCount)
		{
			NetworkRequestAPI.GetSongsCategoryList(ReadCategoryListCompleted, ReadCategoryListFailed);
		}
		else
		{
			IsLoaded_SongBook = false;
			IsLoading_SongBook = false;
			Error_SongBook = true;
			Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoInternet), (Action)delegate
			{
				Application.Quit();
			});
		}
		readingCategoryCount++;
	}

	public void LoadSongList()
	{
		if (readingSongListCount == 0 || readingSongListCount > Constants.ContentsMaxTryCount)
		{
			readingSongListCount = 1;
			NetworkRequestAPI.GetSongsInfoList(ReadSongListCompleted, ReadSongListFailed);
		}
		else
		{
			LoadMySongList();
		}
	}

	public void ReadSongListCompleted(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			MonoBehaviourSingleton<Contents>.Instance.SetSongList(info);
			LoadMySongList();
		}
		else
		{
			ReadSongListFailed(msg);
		}
	}

	public void ReadSongListFailed(string s)
	{
		if (readingSongListCount < Constants.ContentsMaxTryCount)
		{
			NetworkRequestAPI.GetSongsInfoList(ReadSongListCompleted, ReadSongListFailed);
		}
		else
		{
			IsLoaded_SongBook = false;
			IsLoading_SongBook = false;
			Error_SongBook = true;
			Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoInternet), (Action)delegate
			{
				Application.Quit();
			});
		}
		readingSongListCount++;
	}

	public void LoadMySongList()
	{
		// When this last step counts as done, the song book is marked loaded and achievements
		// recalculated without a new request.
		if (readingMySongsListCount == 0 || readingMySongsListCount > Constants.ContentsMaxTryCount)
		{
			readingMySongsListCount = 1;
			NetworkRequestAPI.GetMySongsList(ReadMySongListCompleted, ReadMySongListFailed);
		}
		else
		{
			IsLoaded_SongBook = true;
			IsLoading_SongBook = false;
			Achievements.CalculateAchievements();
		}
	}

	public void ReadMySongListCompleted(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			MonoBehaviourSingleton<Contents>.Instance.SetMySongList(info, false);
			MonoBehaviourSingleton<Contents>.Instance.InitializeSongsCategoryList();
			IsLoading_SongBook = false;
			IsLoaded_SongBook = true;
			Achievements.CalculateAchievements();
		}
		else
		{
			ReadMySongListFailed(msg);
		}
	}

	public void ReadMySongListFailed(string s)
	{
		if (readingMySongsListCount < Constants.ContentsMaxTryCount)
		{
			NetworkRequestAPI.GetMySongsList(ReadMySongListCompleted, ReadMySongListFailed);
		}
		else
		{
			IsLoaded_SongBook = false;
			IsLoading_SongBook = false;
			Error_SongBook = true;
			Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoInternet), (Action)delegate
			{
				Application.Quit();
			});
		}
		readingMySongsListCount++;
	}

	public void LoadSongBookContent()
	{
		// Blocks a second chain while one runs or after the book has loaded; an error leaves both
		// flags false so a later call can retry.
		if (!IsLoaded_SongBook && !IsLoading_SongBook)
		{
			IsLoading_SongBook = true;
			LoadTypeList();
		}
	}

	public void ReadDailyChallengeIDsCompleted(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			MonoBehaviourSingleton<Contents>.Instance.SetDailyChallengesID(info);
			// Set before LoadDailyChallengeContent so that call goes on to the per-challenge
			// downloads instead of asking for IDs again.
			IsLoaded_ChallengeIDs = true;
			LoadDailyChallengeContent();
		}
		else
		{
			ReadDailyChallengeIDsFailed(msg);
		}
	}

	/// <summary>
	/// Retries while the counter is below the limit; once it reaches it, the error flag is set
	/// instead.
	/// </summary>
	public void ReadDailyChallengeIDsFailed(string error)
	{
		if (readingDailyChallengeCount < Constants.ContentsMaxTryCount)
		{
			NetworkRequestAPI.GetChallenges(ReadDailyChallengeIDsCompleted, ReadDailyChallengeIDsFailed);
			readingDailyChallengeCount++;
		}
		else
		{
			Error_DailyChallenge = true;
		}
	}

	public void ReadDailyChallengeListCompleted(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			MonoBehaviourSingleton<Contents>.Instance.SetDailyChallengeListInfo(info, dailyChallengeNumber);
			// The reply is stored under the index before it is raised; the walk then resumes at
			// the next challenge.
			dailyChallengeNumber++;
			ReadDailyChallengeListInfo();
		}
		else
		{
			ReadDailyChallengeListFailed(msg);
		}
	}

	public void ReadDailyChallengeListFailed(string error)
	{
		if (readingDailyChallengeCount < Constants.ContentsMaxTryCount)
		{
			NetworkRequestAPI.GetChallengeInfo(MonoBehaviourSingleton<Contents>.Instance.GetChallengeInfo(dailyChallengeNumber).ChallengeID, ReadDailyChallengeListCompleted, ReadDailyChallengeListFailed);
			readingDailyChallengeCount++;
		}
		else
		{
			// Once the tries are spent this challenge is marked with a download error and the walk
			// stops with the index still on it.
			MonoBehaviourSingleton<Contents>.Instance.SetDailyChallengeDownloadError(dailyChallengeNumber);
		}
	}

	public void ResetDailyChallengeLoadingInfo()
	{
		readingDailyChallengeCount = 0;
		dailyChallengeNumber = 0;
	}

	/// <summary>
	/// Walks the challenges from dailyChallengeNumber: the first one in NotDownloaded, NotSent or
	/// Error state is requested, marked Pending and given a retry counter of 1; a Pending one stops
	/// the walk to wait for its reply; any other state is skipped by recursion. With two
	/// challenges, the first in some other state and the second NotSent, index 0 is skipped and
	/// index 1 requested; its OK reply raises the index to 2, which equals the count and sets
	/// IsLoaded_DailyChallenge.
	/// </summary>
	public void ReadDailyChallengeListInfo()
	{
		int challengeCount = MonoBehaviourSingleton<Contents>.Instance.GetDailyChallengeNumber();
		DailyChallengeInfo dailyChallengeInfo = null;
		if (this.dailyChallengeNumber < challengeCount)
		{
			dailyChallengeInfo = MonoBehaviourSingleton<Contents>.Instance.GetChallengeInfo(this.dailyChallengeNumber);
			if (dailyChallengeInfo.RequsetState == RequsetState.NotDownloaded || dailyChallengeInfo.RequsetState == RequsetState.NotSent || dailyChallengeInfo.RequsetState == RequsetState.Error)
			{
				NetworkRequestAPI.GetChallengeInfo(dailyChallengeInfo.ChallengeID, ReadDailyChallengeListCompleted, ReadDailyChallengeListFailed);
				dailyChallengeInfo.RequsetState = RequsetState.Pending;
				readingDailyChallengeCount = 1;
			}
			else if (dailyChallengeInfo.RequsetState != RequsetState.Pending)
			{
				this.dailyChallengeNumber++;
				ReadDailyChallengeListInfo();
			}
		}
		else if (this.dailyChallengeNumber == challengeCount)
		{
			IsLoaded_DailyChallenge = true;
		}
	}

	public void LoadDailyChallengeContent()
	{
		Error_DailyChallenge = false;
		// Without IDs, this request raises the shared counter, from 0 to 1 on a first load.
		if (!IsLoaded_ChallengeIDs)
		{
			NetworkRequestAPI.GetChallenges(ReadDailyChallengeIDsCompleted, ReadDailyChallengeIDsFailed);
			readingDailyChallengeCount++;
		}
		else
		{
			ReadDailyChallengeListInfo();
		}
	}

	public void LoadOffline()
	{
		MonoBehaviourSingleton<Contents>.Instance.LoadOffLine();
		IsLoaded_SongBook = true;
	}

	public void LoadAll()
	{
		// Later calls do nothing, even if an earlier load ended in error.
		if (!firstTimeLoaded)
		{
			LoadSongBookContent();
			LoadDailyChallengeContent();
			LoadMoneyPack(null, null);
			firstTimeLoaded = true;
		}
	}

	/// <summary>
	/// Returns true only when a Text is given: it turns red and shows the no-internet sentence for
	/// a null or empty error, otherwise the no-server sentence, each passed through
	/// NBidi.LogicalToVisual.
	/// </summary>
	public bool PrintError(string error, Text text = null)
	{
		if (text != null)
		{
			text.color = Color.red;
			if (string.IsNullOrEmpty(error))
			{
				if (text != null)
				{
					text.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoInternet));
				}
				error = text.text;
				return true;
			}
			if (text != null)
			{
				text.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoServerContact));
			}
			error = text.text;
			return true;
		}
		return false;
	}

	private void CheckDownloadingStatus()
	{
		// Requests the player's song list only when the song book is not loaded and none of the
		// first three chain steps has run.
		if (!IsLoaded_SongBook && readingSongListCount == 0 && readingTypeListCount == 0 && readingCategoryCount == 0)
		{
			NetworkRequestAPI.GetMySongsList(ReadMySongListCompleted, ReadMySongListFailed);
		}
	}

	public void LoadLevel(SceneState scene)
	{
		// Maps a scene value to a scene name; values without a case, such as Party or None, load
		// nothing.
		switch (scene)
		{
		case SceneState.Achievement:
			Application.LoadLevel("Achievement");
			break;
		case SceneState.DailyChallenge:
			Application.LoadLevel("DailyChallenge");
			break;
		case SceneState.Game:
			Application.LoadLevel("Game");
			break;
		case SceneState.MainMenu:
			Application.LoadLevel("MainMenu_New");
			break;
		case SceneState.Store:
			Application.LoadLevel("Store");
			break;
		case SceneState.SongMenu:
			Application.LoadLevel("SongBook");
			break;
		case SceneState.StartUp:
			Application.LoadLevel("Startup");
			break;
		case SceneState.Tutorial:
			Application.LoadLevel("Tutorial");
			break;
		}
	}

	/// <summary>
	/// Step values without a case do nothing.
	/// </summary>
	public void CheckUserStep(int step)
	{
		switch (step)
		{
		case Constants.Step_New_Register:
			Popup.Show("NickName");
			break;
		case Constants.Step_PickName:
			// A player with XP is marked registered on the server, and locally once that call
			// succeeds, while the main menu loads without waiting; a new player gets the tutorial
			// song fetched and the tutorial scene loaded at once, the MIDI path being set whenever
			// the fetch calls back.
			if (PlayerInfo.Xp > 0)
			{
				NetworkRequestAPI.SetStep(Constants.Step_Registered, delegate
				{
					PlayerInfo.SetRegistered();
				}, null);
				LoadLevel(SceneState.MainMenu);
			}
			else
			{
				MonoBehaviourSingleton<FileManager>.Instance.Get(Constants.TutorialMidiAddress, delegate(string path)
				{
					PlayTimeData.MidiFilePathToPlay = path;
				}, delegate
				{
				}, null);
				PlayTimeData.SongID = Constants.TutorialMidiSongID;
				Application.LoadLevel("Tutorial");
			}
			break;
		case Constants.Step_PlayTutorial:
			LoadLevel(SceneState.MainMenu);
			break;
		case Constants.Step_Registered:
			LoadLevel(SceneState.MainMenu);
			break;
		}
	}
}
