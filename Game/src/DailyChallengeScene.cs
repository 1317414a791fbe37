/*
 * Runs the daily challenge screen, which shows one challenge at a time by listNumber, with index 0
 * being today's. Update first waits until LoadManager has the song book and challenge IDs, then
 * draws index 0 through OnClickNextButton, which moves listNumber and calls LoadList to fill the
 * date, leaderboard, player row and song card from Contents. When the shown challenge's data is
 * not ready, LoadList sets loadingState and Update polls the challenge's request state to redraw
 * it. Once the challenge content is loaded, Update requests fresh challenge IDs from the server,
 * and a claim locks navigation until the server answers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleJSON;



class DailyChallengeScene : MonoBehaviour
{
    public GameObject Repository;
    public VerticalInfiniteScrollList NameList;
    public SongButtonContent songButtonContent;
    public GameObject loading;
    public Text ListMessage;
    public Text ChallengeMessage;
    public DailyChallengeButtonContent playerChallengeInfo;

    public Text Date;
    public Text CardText;
    public Text RemainedTime;

    public GameObject NextBtn;
    public GameObject PreviousBtn;
    public Button ClaimButton;
    public Text OfflineMessage;

    public GameObject TryAgainButton;
    public Text TryAgainText;

    /// <summary>
    /// Passed with Repository to Contents in Start, which prepares the objects used for the
    /// challenge list entries.
    /// </summary>
    public List<DailyChallengeButtonContent> DailyChallengeListItems = new List<DailyChallengeButtonContent>();


    /// <summary>
    /// Tells Update what to poll: totalLoading waits for the shown challenge's data, RankLoading
    /// waits for its rank refresh, and None polls nothing.
    /// </summary>
    enum LoadingState { totalLoading, RankLoading, None }
    private LoadingState loadingState = LoadingState.None;

    /// <summary>
    /// Index of the shown challenge in Contents, where 0 is today's when todayChallengeID is not
    /// -1. The arrow buttons move it by -1 or +1, and a challenge-ID read that changes the IDs adds
    /// 1.
    /// </summary>
    private int listNumber;
    /// <summary>
    /// Set once both the song book and the challenge IDs are loaded; it switches Update from its
    /// waiting branch to its running branch.
    /// </summary>
    private bool loaded;
    /// <summary>
    /// Gates OnClickNextButton; it stays false offline and when there are no challenges.
    /// </summary>
    private bool isActive;
    /// <summary>
    /// Set by ReadChallengeIDs, so Update sends the challenge-ID request only once.
    /// </summary>
    private bool loadToday;
    /// <summary>
    /// True only while today's challenge is shown with its data drawn; Update then refreshes the
    /// countdown every frame.
    /// </summary>
    private bool updateTime;
    /// <summary>
    /// When true, LoadList rebuilds NameList. A finished rank refresh clears it for one redraw, and
    /// LoadList sets it back to true.
    /// </summary>
    private bool resetList = true;

    private Button songButton;

    /// <summary>
    /// -1 means there is no challenge for today.
    /// </summary>
    private int todayChallengeID = -1;
    private int currentChallengeID;
    /// <summary>
    /// Number of retries made for the challenge-ID request, compared with
    /// Constants.ContentsMaxTryCount.
    /// </summary>
    private int countTry;

    private DailyChallengeInfo currentChallenge;

    /// <summary>
    /// True from ClaimForReward until the claim reply or failure arrives; while set, it blocks the
    /// arrow buttons and Close.
    /// </summary>
    private bool isClaiming;
    /// <summary>
    /// Set after the server's challenge IDs are read; LoadList then reloads the challenge content
    /// when a rank refresh starts.
    /// </summary>
    private bool updateDailyChallengeIDs;

    void Start()
    {
        LayoutController.LoadNewScene(SceneState.DailyChallenge, gameObject);

        // Offline, the spinner is removed and the arrow buttons are set, while isActive stays
        // false so arrow clicks do nothing.
        if (PlayerInfo.OfflineMode)
        {
            DestroyObject(loading);
            ShowNextButtons();
            isActive = false;
        }
        else
        {
            Destroy(OfflineMessage.gameObject);
        }

        // preparing needed objects for instantiating dailychallengebuttoncontents

        MonoBehaviourSingleton<Contents>.Instance.SetDailyChallengeObjectsInRepository(DailyChallengeListItems, Repository);

        // Cached so LoadList and the claim handlers can switch whether the song card can be
        // clicked.
        songButton = songButtonContent.gameObject.GetComponent<Button>();
        ClaimButton.gameObject.SetActive(false);
        songButtonContent.gameObject.SetActive(false);

        TryAgainButton.SetActive(false);


        ChallengeMessage.gameObject.SetActive(false);
        ListMessage.gameObject.SetActive(false);


        todayChallengeID = MonoBehaviourSingleton<Contents>.Instance.GetTodaysChallengeID();

        playerChallengeInfo.gameObject.SetActive(false);

        // Today's entry is index 0. Emptying its leaderboard and setting WaitForAction means
        // LoadList will not treat it as Done, and shows it as loading until fresh data arrives,
        // unless its resetRank flag is set.
        if (todayChallengeID != -1)
        {
            DailyChallengeInfo dailyChallengeInfo = MonoBehaviourSingleton<Contents>.Instance.GetChallengeInfo(0);
            dailyChallengeInfo.EmptyLeaderBoard();
            dailyChallengeInfo.RequsetState = RequsetState.WaitForAction;
        }

		// A finished download prompts the install. A failed one shows an error and resets the
		// status to NoDownload, so that error appears only once.
		if (PlayTimeData.NewVersionDownloadStatus == DownloadVersionStatus.Done)
        { 
           
            Popup.Show("InstallNewVersion");
            
        }
        else if (PlayTimeData.NewVersionDownloadStatus == DownloadVersionStatus.Error)
        {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.ErrorDownloadNewVersion), null);
            PlayTimeData.NewVersionDownloadStatus = DownloadVersionStatus.NoDownload;
        }
    }

    /// <summary>
    /// On info click event
    /// </summary>
    public void OnInfoClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        Popup.Show("PureInfoPopup", Language.GetSentence(Sentence.DailyChallengeInfo));
    }


    /// <summary>
    /// This fucntion reads daily challange for once
    /// </summary>
    public void ReadChallengeIDs()
    {
        // Set before the request is sent, so Update, which checks it every frame, does not send a
        // second one.
        loadToday = true;

        NetworkRequestAPI.GetChallenges(ReadDailyChallengeIDsCompleted, ReadDailyChallengeIDsFailed);
    }

    public void ReadDailyChallengeIDsCompleted(JSONNode info)
    {
        // A reply without Msg keeps the empty string, which fails the "OK" test and goes to the
        // failure path, so it is retried like a network error.
        string result = string.Empty;
        if (info["Msg"] != null)
        {
            result = (string)info["Msg"];
        }

        if (result.Equals("OK"))
        {
            // A destroyed Unity object compares equal to null, so a reply that arrives after the
            // scene has been left does nothing.
            if (ListMessage != null)
            {
                // When Contents reports changed IDs, listNumber moves up by one; the challenge
                // loading info is then reset and the content requested again.
                if (MonoBehaviourSingleton<Contents>.Instance.UpdateDaillyChallengeIDs(info))
                    listNumber++;
                MonoBehaviourSingleton<LoadManager>.Instance.ResetDailyChallengeLoadingInfo();
                MonoBehaviourSingleton<LoadManager>.Instance.LoadDailyChallengeContent();

                //has updated dailychallengeIDS
                updateDailyChallengeIDs = true;
            }
        }
        else
        {
            ReadDailyChallengeIDsFailed(result);
        }
    }
    public void ReadDailyChallengeIDsFailed(string error)
    {
        if (ListMessage != null)
        {
            // countTry is checked before it is incremented. With a limit of 3, failures at counts
            // 0, 1 and 2 are retried, and the fourth failure shows the leave-section error.
            if (countTry < Constants.ContentsMaxTryCount)
            {
                NetworkRequestAPI.GetChallenges(ReadDailyChallengeIDsCompleted, ReadDailyChallengeIDsFailed);
                countTry++;
            }
            else
            {
                Popup.Show("ErrorPopup", Language.GetSentence(Sentence.ErrorLeaveSection), null);
            }
        }
    }

    public void OnClaimCompleted(JSONNode info)
    {
        string result = string.Empty;
        if (info["Msg"] != null)
        {
            result = (string)info["Msg"];
        }

        if (result.Equals("OK"))
        {
            // Data holds the coin gift, which is animated on the coin bar, added to the player's
            // gold and shown in a popup.
            int coinGift = info["Data"].AsInt;
            PlayTimeData.CoinBar.StartAnim(coinGift);
            PlayerInfo.SetGold(PlayerInfo.Gold + coinGift);

            Popup.Show("AddCoinInfoPopUp", coinGift);

            // The claim button is hidden and the song card and arrows are unlocked. Marking the
            // challenge Claimed makes a later LoadList take the Claimed case, which never shows
            // the claim button.
            ClaimButton.interactable = true;
            ClaimButton.gameObject.SetActive(false);
            songButton.interactable = true;
            isClaiming = false;

            currentChallenge.SetChallengeState(DailyChallengeState.Claimed);
        }
        else
        {
            OnClaimFailed(result);
        }
    }

    public void OnClaimFailed(string error)
    {
        //Already_gifted_gold
        if (error.Contains("400") || error.Equals("wrong_data"))
        {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.AlreadyClaimedGift), null);
        }
        else
        {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoServerContact), null);
        }
        // On either error message the buttons are re-enabled and isClaiming is cleared, so the
        // claim button stays visible for another try.
        ClaimButton.interactable = true;
        songButton.interactable = true;
        isClaiming = false;
    }

    /// <summary>
    /// On click event to claim daily special challenge for reward
    /// </summary>
    public void ClaimForReward()
    {
        // Uses currentChallengeID, which LoadList set. Both buttons stay locked, and isClaiming
        // blocks the arrows and Close, until OnClaimCompleted or OnClaimFailed runs.
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);

        NetworkRequestAPI.ClaimChallenge(currentChallengeID, OnClaimCompleted, OnClaimFailed);

        isClaiming = true;
        songButton.interactable = false;
        ClaimButton.interactable = false;
    }

    /// <summary>
    /// Arranges next and previous buttons for this scene
    /// </summary>
    private void ShowNextButtons()
    {
        // With 5 challenges, listNumber 0 hides Previous and listNumber 4 hides Next. With 0
        // challenges, Next is hidden whatever listNumber is.
        if (listNumber == 0)
        {
            PreviousBtn.SetActive(false);
        }
        else
        {
            PreviousBtn.SetActive(true);
        }

        int challengesCount = MonoBehaviourSingleton<Contents>.Instance.GetDailyChallengesCount();

        if (challengesCount == 0 || listNumber == challengesCount - 1)
        {
            NextBtn.SetActive(false);
        }
        else
        {
            NextBtn.SetActive(true);
        }
    }

    private void SetTodayPlayedCardInfo(int challengeCost)
    {
        // A cost of -1 shows the Played text and points the card back at the song book. Any other
        // cost shows a try-again button with the price; for example, a cost of 50 gives the
        // play-again sentence followed by " 50".
        songButtonContent.SetDownElementInActive();
        if (challengeCost == -1)
        {
            TryAgainButton.SetActive(false);
            CardText.gameObject.SetActive(true);
            songButtonContent.ResetOnClickToSongBook();
            CardText.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Played));
        }
        else
        {
            CardText.gameObject.SetActive(false);
            TryAgainButton.SetActive(true);
            TryAgainText.alignment = TextAnchor.MiddleLeft;
            TryAgainText.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PlayAgainWithMoney) + " " + challengeCost);
        }
    }

    /// <summary>
    /// This Function arranges loaded data after loading them
    /// </summary>
    private void LoadList()
    {

        // Rereads today's ID and points currentChallenge at the entry for listNumber. isToday
        // holds only for index 0 while a challenge exists today.
        todayChallengeID = MonoBehaviourSingleton<Contents>.Instance.GetTodaysChallengeID();
        DailyChallengeInfo dailyChallengeInfo = MonoBehaviourSingleton<Contents>.Instance.GetChallengeInfo(listNumber);

        currentChallenge = dailyChallengeInfo;
        currentChallengeID = dailyChallengeInfo.ChallengeID;
        Date.text = NBidi.NBidi.LogicalToVisual(MonoBehaviourSingleton<Contents>.Instance.GetDayOfWeek(dailyChallengeInfo.DayOfWeek));
        ClaimButton.gameObject.SetActive(false);
        songButton.interactable = true;
        bool isToday = listNumber == 0 && todayChallengeID != -1 ? true : false;

        // Data that is Done, or a challenge flagged resetRank, is drawn now; anything else falls
        // through to totalLoading at the bottom.
        if (dailyChallengeInfo.RequsetState == RequsetState.Done || dailyChallengeInfo.resetRank)
        {
            if (isToday)
            {
                updateTime = true;
            }
            else
            {
                RemainedTime.text = string.Empty;
                updateTime = false;
            }

            loadingState = LoadingState.None;

            // An empty leaderboard shows NoRecords and sets resetList, so the next non-empty draw
            // rebuilds the list.
            if (dailyChallengeInfo.Count == 0)
            {
                NameList.EmptyList();
                ListMessage.gameObject.SetActive(true);
                ListMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoRecords));
                resetList = true;
            }
            else
            {
                ListMessage.gameObject.SetActive(false);
                // resetList is false only right after a rank refresh finishes, so NameList keeps
                // its current entries this once and the flag is restored.
                if (resetList)
                {
                    NameList.Reset(dailyChallengeInfo.Count, listNumber);
                }
                else
                {
                    resetList = true;
                }
            }

            if (!dailyChallengeInfo.resetRank)
            {
                // Past challenges show TimeFinished on the card, with the card pointed back at the
                // song book.
                if (!isToday)
                {
                    CardText.gameObject.SetActive(true);
                    TryAgainButton.SetActive(false);
                    songButtonContent.SetDownElementInActive();
                    songButtonContent.ResetOnClickToSongBook();
                    CardText.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.TimeFinished));
                }

                // The player row shows rank, short name and score only for Comitted and Claimed;
                // NotPlayed and UnComitted show a status sentence instead.
                switch (dailyChallengeInfo.ChallengeState)
                {
                    case DailyChallengeState.NotPlayed:
                        playerChallengeInfo.SetInfo(" ", Language.GetSentence(Sentence.FailedToParticipate), " ");
                        if (isToday)
                        {
                            CardText.text = NBidi.NBidi.LogicalToVisual(string.Empty);
                        }
                        break;
                    case DailyChallengeState.UnComitted:
                        playerChallengeInfo.SetInfo(" ", Language.GetSentence(Sentence.FailedInChallenge), " ");
                        if (isToday)
                        {
                            SetTodayPlayedCardInfo(dailyChallengeInfo.AttempCost);
                        }
                        break;
                    case DailyChallengeState.Comitted:
                        playerChallengeInfo.SetInfo(dailyChallengeInfo.PlayerRank.ToString(), PlayerInfo.ShortUserName, dailyChallengeInfo.PlayerScore.ToString());
                        if (isToday)
                        {
                            SetTodayPlayedCardInfo(dailyChallengeInfo.AttempCost);
                        }
                        else
                        {
                            // The claim button appears only on a past challenge the player
                            // committed to, and only when CanClaimGift allows it.
                            if (dailyChallengeInfo.CanClaimGift())
                            {
                                ClaimButton.gameObject.SetActive(true);
                            }
                        }
                        break;
                    case DailyChallengeState.Claimed:
                        playerChallengeInfo.SetInfo(dailyChallengeInfo.PlayerRank.ToString(), PlayerInfo.ShortUserName, dailyChallengeInfo.PlayerScore.ToString());
                        if (isToday)
                        {
                            SetTodayPlayedCardInfo(dailyChallengeInfo.AttempCost);
                        }
                        break;
                }
            }
            else
            {
                // During a rank refresh, the player row shows Loading and the song card is locked.
                // Update redraws once the request state turns Done, keeping the list's entries.
                loadingState = LoadingState.RankLoading;
                playerChallengeInfo.SetInfo(string.Empty, Language.GetSentence(Sentence.Loading), string.Empty);

                // Updating data containers
                if (updateDailyChallengeIDs)
                {
                    MonoBehaviourSingleton<LoadManager>.Instance.LoadDailyChallengeContent();
                }

                CardText.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Loading));
                songButtonContent.SetDownElementInActive();

                songButton.interactable = false;
            }
        }
        else
        {
            // When the data is not loaded yet, Update polls the request state and redraws through
            // OnClickNextButton(0) once it is Done.
            loadingState = LoadingState.totalLoading;
            ListMessage.gameObject.SetActive(true);
            NameList.EmptyList();
            playerChallengeInfo.SetInfo("?", PlayerInfo.ShortUserName, "?");
            ListMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Loading));
            CardText.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
            songButtonContent.SetDownElementInActive();
            songButton.interactable = false;
        }
    }


    /// <summary>
    /// Handles play btn in song buttons
    /// </summary>
    public void PlayBtnSong()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
    }

    /// <summary>
    /// This function listen to button clicks to change content ( D = 0, -1 , +1 )
    /// </summary>
    /// <param name="number"></param>
    public void OnClickNextButton(int number)
    {
        // number is -1, 0 or +1, and 0 redraws the current challenge. For example, at listNumber 2
        // with +1, Contents is asked for the song of index 3. A -1 reply means there is no
        // challenge there, so listNumber and the card stay as they are; the arrow buttons are
        // refreshed either way.
        if (isActive && !isClaiming)
        {
            int songID = MonoBehaviourSingleton<Contents>.Instance.GetCurrentDailyChallengeSongID(listNumber + number);

            if (songID != -1)
            {
                SongNode song = MonoBehaviourSingleton<Contents>.Instance.SearchSongByID(songID);
                songButtonContent.SetInfo(song, songID, true);

                listNumber += number;

                LoadList();
            }

            ShowNextButtons();
        }
    }

    void Update()
    {
        if (!loaded)
        {
            // First phase: wait for both loads, retrying whichever LoadManager reports as failed.
            // Then either show the no-challenge message, or build the list and draw index 0.
            if (MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook && MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_ChallengeIDs)
            {
                loaded = true;

                // Destroying the Loading
                DestroyObject(loading);

                playerChallengeInfo.gameObject.SetActive(true);

                if (MonoBehaviourSingleton<Contents>.Instance.GetDailyChallengesCount() == 0)
                {
                    playerChallengeInfo.gameObject.SetActive(false);
                    ChallengeMessage.gameObject.SetActive(true);
                    ChallengeMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoChallengeAvailable));
                    isActive = false;
                }
                else
                {
                    isActive = true;
                    NameList.Initialize(0);
                    songButtonContent.gameObject.SetActive(true);
                    OnClickNextButton(0);
                }
            }
            else
            {
                if (MonoBehaviourSingleton<LoadManager>.Instance.Error_SongBook)
                {
                    MonoBehaviourSingleton<LoadManager>.Instance.LoadSongBookContent();
                }

                if (MonoBehaviourSingleton<LoadManager>.Instance.Error_DailyChallenge)
                {
                    MonoBehaviourSingleton<LoadManager>.Instance.LoadDailyChallengeContent();
                }
            }
        }
        else
        {
            // Second phase: once the challenge content is loaded, fresh IDs are requested a single
            // time.
            if (!loadToday && MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_DailyChallenge)
            {
                ReadChallengeIDs();
            }


            if (updateTime)
            {
                // time holds hours, minutes and seconds, and only the largest non-zero unit is
                // shown. For example, {0, 12, 30} gives "12" with the minute word, and {0, 0, 0}
                // gives "0" seconds.
                int[] time = MonoBehaviourSingleton<Contents>.Instance.GetChallengeRemainingTime();
                if (time[0] != 0)
                {
                    RemainedTime.text = NBidi.NBidi.LogicalToVisual(time[0] + " " + Language.GetSentence(Sentence.Hour));
                }
                else if (time[1] != 0)
                {
                    RemainedTime.text = NBidi.NBidi.LogicalToVisual(time[1] + " " + Language.GetSentence(Sentence.Minute));
                }
                else
                {
                    RemainedTime.text = NBidi.NBidi.LogicalToVisual(time[2] + " " + Language.GetSentence(Sentence.Second));
                }
            }

            // Polls the challenge that LoadList left in a loading state. RankLoading clears
            // resetList first, so the redraw keeps the list's entries.
            switch (loadingState)
            {
                case LoadingState.totalLoading:
                    if (currentChallenge.RequsetState == RequsetState.Done)
                    {
                        OnClickNextButton(0);
                    }
                    break;
                case LoadingState.RankLoading:
                    if (currentChallenge.RequsetState == RequsetState.Done)
                    {
                        resetList = false;
                        OnClickNextButton(0);
                    }
                    break;
            }

            // At the end of the day, Contents moves to the new day and the scene reloads, so Start
            // and the load wait run again.
            if (MonoBehaviourSingleton<Contents>.Instance.IsEndOfDay())
            {
                // Refreshing challengeIDs
                MonoBehaviourSingleton<Contents>.Instance.SetNewDay();
                Application.LoadLevel("DailyChallenge");
            }
        }
    }

    /// <summary>
    /// Closes the curent scene
    /// </summary>   
    public void Close()
    {
        // While a claim is pending, leaving is refused with an error sound.
        if (!isClaiming)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
            MonoBehaviourSingleton<LoadManager>.Instance.LoadLevel(SceneState.MainMenu);
        }
        else
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick);
        }
    }
}
