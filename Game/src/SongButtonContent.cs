/*
 * Fills and drives one song entry in the song book. SetInfo stores the SongNode, id and
 * daily-challenge flag, writes the bidi-converted texts, picks the card color and type logo,
 * toggles the vocal and new badges, and rewires the click handler. It ends by laying out the lower
 * row through SetLevelInfo. Both the lower row and the click branch on the song's SongPrePlayMode,
 * showing price or level badges and opening the matching unlock, purchase or download popup. While
 * the type's sprite is still downloading, SetTypeLogo is subscribed to a Messenger event named
 * after the type. SetInfo must run before the entry is shown or clicked, since both paths read
 * song.
 */
#region Using
using UnityEngine;
using UnityEngine.UI;
using System;
using NBidi;
#endregion

/// <summary>
/// Contoller for button and content in song book
/// Data shoulbe be updated before get in the view at first
/// </summary>
class SongButtonContent : ButtonContent
{	
	#region Public Variables
	public Image logo;
	public Image vocal;
	public Image card;
	public GameObject newSong;
	public Text songName;
	public Text composerName;

	public DifficultyBoard difficultyBoard;
	public GameObject levelInfo;
	public Text levelNumber;

	public GameObject coinInfo;
	public Text coinNumber;
	public GameObject play;
	public bool skipDifficulty;
	#endregion
	
	#region Private Variables
	/// <summary>
	/// Stays -1 until SetInfo assigns the id.
	/// </summary>
	int songID = -1;

	/// <summary>
	/// Holds the Messenger event SetTypeLogo is subscribed to. When it is null or empty,
	/// RemoveListener does nothing.
	/// </summary>
	string eventName;
	SongNode song;

	/// <summary>
	/// Local x positions used when the coin and level badges are shown together: coin at 100 and
	/// level at -80. A badge shown alone is placed at 10 instead.
	/// </summary>
	float coinX;
	float levelX;
	#endregion
	
	#region Delegetes
	static UnityEngine.Events.UnityAction bc;
	#endregion
	
	#region Unity Methodes
	void Awake()
	{
		coinX = 100f;
		levelX = -80f;
	}	
	#endregion
	
	#region Public Properties
	public int SongID {get{return songID;}}
	#endregion
	
	#region Private Methodes
	/// <summary>
	/// Sets texts
	/// </summary>
	/// <param name="song">Song name</param>
	/// <param name="composer">Composer name</param>
	public void SetText(string song,string composer)
	{
		// A null or empty song name falls back to the localized Unknown sentence. The composer
		// text has no such fallback.
		if (string.IsNullOrEmpty(song))
			songName.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence (Sentence.Unknown));
		else
			songName.text = NBidi.NBidi.LogicalToVisual(song);

		composerName.text = NBidi.NBidi.LogicalToVisual(composer);
	}

	/// <summary>
	/// Sets the type logo.
	/// </summary>
	/// <param name="sp">Sp.</param>
	void SetTypeLogo(Sprite sp)
	{
		// A null sprite leaves the current logo in place.
		if (sp != null)
			logo.sprite = sp;

		eventName = null;
	}
	#endregion

	#region Public Methodes
	/// <summary>
	/// Set all down prefabs in inactive
	/// </summary>
	public void SetDownElementInActive()
	{	
		difficultyBoard.gameObject.SetActive(false);
		levelInfo.SetActive(false);
		coinInfo.SetActive(false);
		play.SetActive(false);
	}
	
	/// <summary>
	/// Sets the level info.
	/// </summary>
	public void SetLevelInfo()
	{
		// Hiding all four elements first ensures nothing from an earlier fill stays visible before
		// one case turns its own elements on.
		SetDownElementInActive();

		if (PlayerInfo.OfflineMode) {
			play.SetActive(true);
			return;
		}

		SongPrePlayMode playingStatus;
		// Forcing Playable sends the daily challenge to the default case, which only shows the
		// play element.
		if (skipDifficulty) // If we're in daily challenge
			playingStatus = SongPrePlayMode.Playable;
		else
			playingStatus = song.GetPlayingStatus();

		switch (playingStatus) {
			case SongPrePlayMode.PurchasableAndLevelBase:
				coinInfo.SetActive(true);
				levelInfo.SetActive(true);
				levelNumber.text = song.Level.ToString();
				coinNumber.text = song.Price.ToString();
				coinInfo.transform.localPosition = new Vector3(coinX, coinInfo.transform.localPosition.y, coinInfo.transform.localPosition.z);
				levelInfo.transform.localPosition = new Vector3(levelX,levelInfo.transform.localPosition.y, levelInfo.transform.localPosition.z);
			break;
			
			case SongPrePlayMode.Purchasable:
				coinInfo.SetActive(true);
				coinNumber.text = song.Price.ToString();
				coinInfo.transform.localPosition = new Vector3(10f, coinInfo.transform.localPosition.y, coinInfo.transform.localPosition.z);
			break;
			
			case SongPrePlayMode.LevelBase:
				levelInfo.SetActive(true);
				levelNumber.text = song.Level.ToString();
				levelInfo.transform.localPosition = new Vector3(10f,levelInfo.transform.localPosition.y, levelInfo.transform.localPosition.z);
			break;
			
			case SongPrePlayMode.HasPlayedBefore:
				difficultyBoard.gameObject.SetActive(true);
				difficultyBoard.SetStars(song.PlayedInfo);
			break;
			
			default:
				play.SetActive(true);
			break;
		}
	}
	
	
	/// <summary>
	/// Sets the type of the play.
	/// </summary>
	void SetPlayType()
	{
		// The vocal badge appears only when the song has an Mp3. Its sprite is looked up by the
		// name of PlayType.Harmony.
		if (string.IsNullOrEmpty(song.Mp3))
			vocal.gameObject.SetActive(false);
		else
		{
			vocal.gameObject.SetActive(true);
			vocal.sprite = ResourcesManager.GetSprite(PlayType.Harmony.ToString());
		}
	}
	
	/// <summary>
	/// Determines whether this instance is new.
	/// </summary>
	void SetNew()
	{
		if (song.IsNew)
			newSong.SetActive(true);
		else
			newSong.SetActive(false);
	}

	/// <summary>
	/// Sets the button content information.
	/// </summary>
	/// <param name="song">Song.</param>
	/// <param name="sId">Song id.</param>
	/// <param name="skipDifficulty">If set to <c>true</c>, skip difficulty choice.</param>
	public void SetInfo(SongNode song,int sId,bool skipDifficulty = false)
	{
		this.song = song;
		this.skipDifficulty = skipDifficulty;
		songID = sId;

		SetText(song .Name, song.Composer);

		// Must run before eventName is reset below, so a reused entry drops the subscription left
		// by the previous song's type.
		RemoveListener ();
		
		// Set logo
		eventName = null;
		TypeNode node = Contents.Instance.GetTypeInfo(song.Type);
		if (node != null)
		{
			card.color = Contents.Instance.GetTypeColor( song.Type);
			
			if (node.DownloadFinished)
			{
				if (node.SpriteType != null)
					logo.sprite = node.SpriteType;
			}
			else
			{
				// The event name is remembered so RemoveListener can later unsubscribe with the
				// same name and handler.
				Messenger.AddListener<Sprite>(node.Name, SetTypeLogo);
				eventName = node.Name;
			}
		}

		// Set Type and new information
		SetPlayType ();
		SetNew ();

		var button = gameObject.GetComponent<Button>();
		
		// Clearing first keeps a refilled entry from stacking handlers, which would otherwise open
		// several popups per click.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(()=>
		{
            OnClickButton();
		});

		// Runs last because it reads song and skipDifficulty, which are assigned above.
		SetLevelInfo();
	}

	/// <summary>
	/// Makes the button open the song book on click.
	/// </summary>
	public void ResetOnClickToSongBook()
	{
		var button = gameObject.GetComponent<Button>();

		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(()=>
		{
			Popup.Show(Constants.Popup_Loading);
			Application.LoadLevel(Constants.Scene_SongBook);
		});
	}

	#endregion

    #region Private Methods

    private void OnClickButton()
	{
		// In the store scene a click only plays the error sound.
		if (LayoutController.CurrentScene == SceneState.Store)
		{
			SoundManager.Instance.PlaySound(Sound.ErrorBtnClick);
			return;				
		}

		SoundManager.Instance.PlaySound(Sound.SongChooseBtn);
		PlaySoundEffect();			

		// A daily challenge goes straight to the download popup with DailyChallenge as the
		// previous scene, skipping the status check.
		if (skipDifficulty)
		{
			LayoutController.PreviousScene = SceneState.DailyChallenge;
			Popup.Show(Constants.Popup_DownloadSong,this.song,songID,skipDifficulty);
			return;
		}

		var song = this.song;

		switch ( song.GetPlayingStatus())
		{
			// Both level-gated statuses open the unlock popup, and they also pass this entry's
			// GameObject. Any status not listed, such as Playable or HasPlayedBefore, reaches the
			// default case and downloads with SongMenu as the previous scene.
			case SongPrePlayMode.PurchasableAndLevelBase:
				Popup.Show(Constants.Popup_LevelMusicUnlockPopup,song,songID,skipDifficulty, gameObject);
			break;
			
			case SongPrePlayMode.LevelBase:
				Popup.Show(Constants.Popup_LevelMusicUnlockPopup,song,songID,skipDifficulty, gameObject);
			break;
			
			case SongPrePlayMode.Purchasable:				
				Popup.Show(Constants.Popup_MusicPurchaseConfirm,song, songID, skipDifficulty, gameObject);					
			break;		

			default:
				LayoutController.PreviousScene = SceneState.SongMenu;
				Popup.Show(Constants.Popup_DownloadSong, song,songID,skipDifficulty);					
			break;
		}
	}
	void RemoveListener()
	{
		if (!string.IsNullOrEmpty (eventName))
			Messenger.RemoveListener<Sprite>(eventName,SetTypeLogo);
	}
	/// <summary>
	/// Unsubscribing here keeps the Messenger from calling SetTypeLogo on a destroyed entry.
	/// </summary>
	void OnDestroy()
	{
		RemoveListener ();
	}
	#endregion
}
