/*
 * Drives the start-up screen: it restores a few saved prefs, logs in, reads the login data and
 * decides whether an app update must be offered, forced or skipped. Without an update, it
 * downloads the tutorial MIDI when the player's step is below the tutorial step, then hands off to
 * LoadManager.CheckUserStep after a short frame delay. The progress bar is shared. Update fills it
 * by 0.01 per frame up to a random 10–19%, StartTheGameNormaly moves it to a 0.5 base, and file
 * progress fills the second half. Failures from login or download show the retry and offline
 * buttons.
 */
using UnityEngine.UI;
using UnityEngine;
using SimpleJSON;
using System;

class StartUpScene : MonoBehaviour
{
    public GameObject DownloadBar;
    public Text Message;
    public Text UpdateMessage;
    public Button RetryButton;
    public Button OfflineButton;
    public GameObject UpdateMenu;
    public GameObject InstallMenu;
    public GameObject DownloadMenu;
    public GameObject InstallErrorMenu;
    public GameObject DownloadErrorMenu;

    /// <summary>
    /// Bar width is totalDownloadPercent plus half of currentFileDownloadPercent; see
    /// SetDownloadPercent.
    /// </summary>
    private float totalDownloadPercent = 0.0f;
    private float currentFileDownloadPercent = 0f;    
    /// <summary>
    /// Target of the fake fill in Update. Random.Range with ints excludes 20, so this is 0.10 to
    /// 0.19.
    /// </summary>
    private float randomPercent = 0.0f;
    /// <summary>
    /// Set when loading is ready to move on; Update then counts 10 frames before handing off.
    /// </summary>
    private bool setStep = false;
    private float newVersionVolume;
    /// <summary>
    /// Stays -1 until a login returns a step, and OnClickTryAgain uses that to choose between
    /// retrying the login and retrying the tutorial download.
    /// </summary>
    private int step = -1;
    private string seenMessages;
    /// <summary>
    /// Defaults to 1 when no saved value exists; either way, it is written back after a successful
    /// login.
    /// </summary>
    private int canChangeName = 1;
    private int counter = 0;

    void Start()
    {
        var console = MonoBehaviourSingleton<Console>.Instance;
        PlayerPrefs.SetString("test", "TestAndroid");
        PlayerPrefs.Save();
        UpdateMenu.SetActive(false);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        MonoBehaviourSingleton<SoundManager>.Instance.Initialize();
        LayoutController.LoadNewScene(SceneState.StartUp, gameObject);        
        randomPercent = UnityEngine.Random.Range(10, 20) / 100f;
        Message.enabled = false;
        RetryButton.gameObject.SetActive(false);
        OfflineButton.gameObject.SetActive(false);
        ShowDownlaodMenu();
        if (PlayerPrefs.HasKey("isMute"))
        {
            PlayTimeData.IsMainSongOn = PlayerPrefs.GetInt("isMute");
        }

        // These saved values are written back in OnLogInComplete right after
        // PlayerPrefs.DeleteAll, which is how they survive a successful login.
        if (PlayerPrefs.HasKey("seenMessages"))
        {
            seenMessages = PlayerPrefs.GetString("seenMessages");
            MonoBehaviourSingleton<Contents>.Instance.RestoreSeenMessages(seenMessages);
        }

        if (PlayerPrefs.HasKey("canChangeName"))
        {
            canChangeName = PlayerPrefs.GetInt("canChangeName");
        }
        NetworkRequestAPI.Login(OnLogInComplete, OnLogInFailed);
    }

    private void ShowUpdateMenu()
    {
        InstallMenu.SetActive(false);
        DownloadMenu.SetActive(false);
        UpdateMenu.SetActive(true);
    DownloadErrorMenu.SetActive(false);
    InstallErrorMenu.SetActive(false);

        // The rounded size from CheckUpdate replaces %s in the localized sentence.
        UpdateMessage.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.VersionReadyToDownload).Replace("%s", newVersionVolume.ToString()));
    }

    private void ShowInstallMenu()
    {
        InstallMenu.SetActive(true);
        DownloadMenu.SetActive(false);
        UpdateMenu.SetActive(false);
    DownloadErrorMenu.SetActive(false);
    InstallErrorMenu.SetActive(false);
  }

    private void ShowDownlaodMenu(bool showButtons = true)
    {
        InstallMenu.SetActive(false);
        DownloadMenu.SetActive(true);
        UpdateMenu.SetActive(false);
    DownloadErrorMenu.SetActive(false);
    InstallErrorMenu.SetActive(false);
    // Only hides the buttons. Passing true leaves them as they were, so buttons shown after an
    // earlier failure stay visible.
    if (!showButtons)
        {
            RetryButton.gameObject.SetActive(false);
            OfflineButton.gameObject.SetActive(false);
        }
  }

  /// <summary>
  /// Registered as the updater's OnUpdateError in CheckUpdate: 1 means a download error, 2 an
  /// install error, and any other value does nothing.
  /// </summary>
  public void ShowErrorMenu(int type)
  {
    switch (type)
    {
      case 1:
        ShowDownloadErrorMenu();
        break;
      case 2:
        ShowInstallErrorMenu();
        break;
      default:
        break;
    }    
  }

  private void ShowInstallErrorMenu()
  {
    // The blocking install error menu appears only for forced updates; the popup with code 2 shows
    // either way.
    if(PlayTimeData.VersionUpdatorInstance.IsForce)
    {
      InstallErrorMenu.SetActive(true);
    }
    
    Popup.Show("AppUpdateError", new object[] { 2 });
  }

  private void ShowDownloadErrorMenu()
  {
    InstallMenu.SetActive(false);
    DownloadMenu.SetActive(false);
    UpdateMenu.SetActive(false);
    DownloadErrorMenu.SetActive(true);
    InstallErrorMenu.SetActive(false);

    Popup.Show("AppUpdateError", new object[] { 1 });
  }

  private void CheckUpdate(JSONNode update)
    {
        int NewVersion = update["Version"].AsInt;
    // The error callback is set before the version test, so it is in place even when no update is
    // needed.
    PlayTimeData.VersionUpdatorInstance.OnUpdateError = ShowErrorMenu;
    if (NewVersion > PlayTimeData.VersionUpdatorInstance.Version)
        {
            bool force = update["Force"].AsBool;
            PlayTimeData.VersionUpdatorInstance.DownloadLink = (string)update["Link"];
            PlayTimeData.VersionUpdatorInstance.Version = NewVersion;
      // Size is divided by 1024 and rounded to one decimal, so 25600 gives 25.0. This value goes
      // into the update message and the forced download.
      newVersionVolume = (float)System.Math.Round(update["Size"].AsFloat / 1024f, 1);
            // A forced update does not start the game: an already downloaded build is installed,
            // otherwise ForceDownloadVersion runs with the progress bar.
            if (force)
            {
        PlayTimeData.VersionUpdatorInstance.SetForce();
                if (PlayTimeData.VersionUpdatorInstance.IsDownloadedNewVersion())
                {
          PlayTimeData.VersionUpdatorInstance.InstallVersion();
                }
                else
                {
                    ForceDownloadVersion();
                }              
            }
            else
            {
                // Optional update: the install menu shows if the build is already downloaded,
                // otherwise the update menu with its size.
                if (PlayTimeData.VersionUpdatorInstance.IsDownloadedNewVersion())
                {
                    PlayTimeData.VersionUpdatorInstance.Version = NewVersion;
                    ShowInstallMenu();
                }
                else
                {
                    ShowUpdateMenu();
                }
                
            }
        }
        else
        {
            StartTheGameNormaly();
        }
    }


    public void Quit()
    {
        Application.Quit();
    }

    public void OpenInternetAddress()
    {
        Application.OpenURL(PlayTimeData.VersionUpdatorInstance.DownloadLink);
    }

    /// <summary>
    /// Repeats CheckUpdate's choice using the stored force flag and version data, without a new
    /// login.
    /// </summary>
    public void ResetDownload()
    {
    if (PlayTimeData.VersionUpdatorInstance.IsForce)
        {
            if(PlayTimeData.VersionUpdatorInstance.IsDownloadedNewVersion())
            {
        PlayTimeData.VersionUpdatorInstance.InstallVersion();
            }
            else
            {
                ForceDownloadVersion();
            }
        }
        else
        {
            if (PlayTimeData.VersionUpdatorInstance.IsDownloadedNewVersion())
            {
                ShowInstallMenu();
            }
            else
            {
                ShowUpdateMenu();
            }
        }
    }

    public void StartInstall()
    {
    PlayTimeData.VersionUpdatorInstance.InstallVersion();
    }

    public void InstallLater()
    {
        // The menu shows with buttons left as they are, but StartTheGameNormaly then hides them
        // with ShowDownlaodMenu(false).
        ShowDownlaodMenu();
        StartTheGameNormaly();
    }

    public void StartTheGameNormaly()
    {
        ShowDownlaodMenu(false);
        // Setting the base to 0.5 also ends the fake fill in Update, since randomPercent is at
        // most 0.19.
        totalDownloadPercent = 0.5f;
        currentFileDownloadPercent = 0;
        // currentFileDownloadPercent was just zeroed, so this call always redraws: 0.5 + 0.4 * 0.5
        // = 0.7.
        SetDownloadPercent(0.4f);
        // Set afterwards, so a later progress report of exactly 0.01 is skipped as unchanged.
        currentFileDownloadPercent = 0.01f;
        // Players below the tutorial step download the tutorial MIDI first. Everyone else gets a
        // full bar and goes straight to CheckUserStep.
        if (step < Constants.Step_PlayTutorial)
        {
            MonoBehaviourSingleton<FileManager>.Instance.Get(Constants.TutorialMidiAddress, OnTutorialDownloadComplete, OnLogInFailed, OnTutorialDownloadProgress);
        }
        else
        {
            SetDownloadPercent(1f);           
            MonoBehaviourSingleton<LoadManager>.Instance.CheckUserStep(step);            
        }
    }

    public void DownloadVersionBackground()
    {
        PlayTimeData.VersionUpdatorInstance.StartDownloadBackGround();
        StartTheGameNormaly();
    }

    public void ForceDownloadVersion()
    {
        ShowDownlaodMenu(false);
    PlayTimeData.VersionUpdatorInstance.StartForceDownload(ScaleMaskObject, Message, newVersionVolume);    
    }

    

    /// <summary>
    /// Picks the tutorial song ID by debug mode and appends it plus "/1" to whatever
    /// TutorialMidiAddress holds at the time of the call.
    /// </summary>
    public void CheckTutorialAddress()
    {
        if (Constants.Debug_Mode)
        {
            Constants.TutorialMidiSongID = 14;
        }
        else
        {
            Constants.TutorialMidiSongID = 149;
        }
        Constants.TutorialMidiAddress +=  Constants.TutorialMidiSongID.ToString()+"/1";
    }

    /// <summary>
    /// Redraws only when the value changes. For example, tutorial progress 0.6 after
    /// StartTheGameNormaly gives 0.5 + 0.6 * 0.5 = 0.8.
    /// </summary>
    private void SetDownloadPercent(float percent)
    {
        if (currentFileDownloadPercent != percent)
        {
            currentFileDownloadPercent = percent;            
            ScaleMaskObject(totalDownloadPercent + currentFileDownloadPercent * 0.5f);
        }
    }


    /// <summary>
    /// Also handed to the version updater for forced-download progress. It rescales only while the
    /// x scale is at most 1, so once a value above 1 is set, the bar stays there.
    /// </summary>
    public void ScaleMaskObject(float percent)
    {
        if(DownloadBar.transform.localScale.x <= 1)
        {
            DownloadBar.transform.localScale = new Vector3(percent, DownloadBar.transform.localScale.y, DownloadBar.transform.localScale.z);
        }
    }

    private void OnLogInComplete(JSONNode data)
    {
        string msg = string.Empty;
        if (data["Msg"] != null)
        {
            msg = (string)data["Msg"];
        }        

        // A missing "Msg" leaves the empty string, which falls through to OnLogInFailed.
        if (msg.Equals("OK"))
        {
            RetryButton.interactable = true;
            if (data["Data"] != null)
            {
                // Wipes every stored pref, then writes back the three values read in Start, so
                // those are the only earlier prefs kept.
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetInt("isMute", PlayTimeData.IsMainSongOn);
                PlayerPrefs.SetString("seenMessages", seenMessages);
                PlayerPrefs.SetInt("canChangeName", canChangeName);
                PlayerInfo.SetInfo(data["Data"]);
                step = data["Data"]["Step"].AsInt;
                Constants.TutorialMidiSongID = data["Data"]["Tutorial"]["Id"].AsInt;
                Constants.TutorialMidiAddress = (string)data["Data"]["Tutorial"]["Midi"];
                if (data["Data"]["Messages"] != null)
                {
                    MonoBehaviourSingleton<Contents>.Instance.SetServerMessages(data["Data"]["Messages"]);
                }

                Constants.PackPurchaseCoinAmount = data["Data"]["PackCost"].AsInt;
                Constants.CanPurchasePack = data["Data"]["SongPack"].AsBool;
                if (data["Data"]["SkipLevelCost"] != null)
                {
                    MonoBehaviourSingleton<Contents>.Instance.SetLevelDifferenceCost(data["Data"]["SkipLevelCost"]);
                }
                // The update field is tested through its text form: anything containing "null"
                // counts as no update.
                if (data["Data"]["Update"].ToString().Contains("null"))
                {
                    StartTheGameNormaly();
                }
                else
                {
                    CheckUpdate(data["Data"]["Update"]);
                }               

                // Persists the restored values after the update check or the normal start has been
                // triggered.
                PlayerPrefs.Save();
                
            }
            else
            {
                // Without user data, step becomes Constants.Step_PlayTutorial. That is not below
                // itself, so StartTheGameNormaly skips the tutorial download and calls
                // CheckUserStep.
                PlayerInfo.SetNullInfo();
                step = Constants.Step_PlayTutorial;
                CheckUpdate(data["Data"]["Update"]);
            }
        }
        else if (msg.Equals("user_banned"))
        {
            // Banned or deactivated accounts get only a message; no retry or offline buttons are
            // shown.
            this.Message.enabled = true;
            Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.AcountBanned));
        }
        else if (msg.Equals("user_deactivate"))
        {
            this.Message.enabled = true;
            Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.AccountTemproryBanned));
        }
        else
        {
            OnLogInFailed(msg);
        }
    }
    
    private void OnTutorialDownloadProgress(float percent)
    {        
        SetDownloadPercent(percent);
    }

    private void OnTutorialDownloadComplete(string midiPath)
    {
        
        // An empty path counts as a failed download and goes through the same failure display as a
        // failed login.
        if (!string.IsNullOrEmpty(midiPath))
        {
            SetDownloadPercent(1f);            
            currentFileDownloadPercent = 1;
            PlayTimeData.MidiFilePathToPlay = midiPath;
            // Update hands off to CheckUserStep 10 frames later.
            setStep = true;
        }
        else
        {
            OnLogInFailed("error");
        }
    }
    
    /// <summary>
    /// Shared by login errors, tutorial download errors and empty download results. It shows the
    /// error and re-enables the buttons that OnClickTryAgain disabled.
    /// </summary>
    private void OnLogInFailed(string error)
    {        
        MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, Message);
        Message.enabled = true;
        MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, Message);
        RetryButton.gameObject.SetActive(true);
        OfflineButton.gameObject.SetActive(true);
        RetryButton.interactable = true;
        OfflineButton.interactable = true;        
    }

    public void OnClickPlayOffline()
    {
        PlayerInfo.SetOffline();
        PlayerInfo.SetOfflineInfo();
        MonoBehaviourSingleton<LoadManager>.Instance.LoadOffline();
        ScaleMaskObject(1.0f);
        // In offline mode, the hand-off in Update loads the main menu instead of checking the user
        // step.
        setStep = true;
    }

    public void OnClickTryAgain()
    {
        Message.color = Color.white;
        Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Loading));

        // Still -1 means the login itself failed; otherwise the login worked and only the tutorial
        // download is retried.
        if (step == -1)
        {
            NetworkRequestAPI.Login(OnLogInComplete, OnLogInFailed);
        }
        else
        {           
            MonoBehaviourSingleton<FileManager>.Instance.Get(Constants.TutorialMidiAddress, OnTutorialDownloadComplete, OnLogInFailed, OnTutorialDownloadProgress);
        }
        // Disabled until a callback answers: OnLogInFailed re-enables both, and a successful login
        // re-enables retry.
        RetryButton.interactable = false;
        OfflineButton.interactable = false;       
    }

    void Update()
    {
        // Fake progress: each frame adds 0.01 to the bar's current x scale until the total reaches
        // randomPercent.
        if(totalDownloadPercent < randomPercent)
        {
            totalDownloadPercent = DownloadBar.transform.localScale.x + 0.01f;
            ScaleMaskObject(totalDownloadPercent);
        }

        if (setStep)
        {
            counter++;
            // The 10-frame wait counts frames, not time, so its length depends on frame rate.
            if (counter >= 10)
            {
                if (PlayerInfo.OfflineMode)
                {
                    MonoBehaviourSingleton<LoadManager>.Instance.LoadLevel(SceneState.MainMenu);
                }
                else
                {
                    MonoBehaviourSingleton<LoadManager>.Instance.CheckUserStep(step);
                    setStep = false;
                }
            }
        }
    }
}
