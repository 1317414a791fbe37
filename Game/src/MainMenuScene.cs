/*
 * Runs the main menu. Start loads the sound-toggle sprites, starts the content loads through
 * LoadManager when needed, plays the theme if enabled, and sets the notification badges, hiding
 * both offline. It also shows unseen server messages and the phone-gift reminder, and reports the
 * new-version download result. The button handlers play a click sound, then open popups or load
 * other scenes, recording the current scene as LayoutController.PreviousScene before a scene load.
 * OnSoundClick flips PlayTimeData.IsMainSongOn between 0 and 1, a value that also indexes
 * soundSprites, and saves it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainMenuScene : MonoBehaviour
{

    public GameObject DailyChallengeNotification;
    public GameObject AchievementNotification;

    public Text SignUpButton;

    public Image SoundBtn;
    public Animator ConversationAnimator;
    public Text Conversation;

    /// <summary>
    /// Index 0 is the sound-off sprite and index 1 sound-on, so IsMainSongOn (0 or 1) picks the
    /// sprite; 1 means the theme plays.
    /// </summary>
    private Sprite[] soundSprites = new Sprite[2];
    /// <summary>
    /// Set only by OnSoundClick, so SaveSoundState writes nothing unless the player has toggled the
    /// sound.
    /// </summary>
    private bool changeSoundState;

    /// <summary>
    /// Instance field, so the count starts at 0 each time the menu scene loads.
    /// </summary>
    private int tapCount;

    // Use this for initialization
    void Start()
    {

        soundSprites[0] = ResourcesManager.GetSprite("SoundOff");
        soundSprites[1] = ResourcesManager.GetSprite("SoundOn");
        SoundBtn.sprite = soundSprites[PlayTimeData.IsMainSongOn];

        LayoutController.LoadNewScene(SceneState.MainMenu, gameObject);

        // Content loads start only when the song book is not loaded and the player is online. If
        // it is loaded but flagged with an error, only the song book is reloaded.
        if (!MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook)
        {
            if (!PlayerInfo.OfflineMode)
            {
                MonoBehaviourSingleton<LoadManager>.Instance.LoadAll();
            }
        }
        else if (MonoBehaviourSingleton<LoadManager>.Instance.Error_SongBook)
        {
            MonoBehaviourSingleton<LoadManager>.Instance.LoadSongBookContent();
        }

        if (PlayTimeData.IsMainSongOn == 1)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.MainTheme, true);
        }

        //if has connection
        if (!PlayerInfo.OfflineMode)
        {

            // has daily challenge	
            DailyChallengeNotification.SetActive(MonoBehaviourSingleton<Contents>.Instance.HasDailyChallengeNotification());
            AchievementNotification.SetActive(Achievements.HasAchievementNotification());
        }
        else
        {
            DailyChallengeNotification.SetActive(false);
            AchievementNotification.SetActive(false);
        }

        SetSignUpButton();
        ShowMassages();

        // The download error status is reset to NoDownload, so its popup shows only once.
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

    public void OnMelodiaClick()
    {
        // Messages appear at 10 and 20 taps, then every 50 taps from 100 to 500. Past 500, a
        // closing line appears every 100 taps, for example at 600 and 700 but not at 550.
        tapCount++;

        switch (tapCount)
        {
            case 10:
                Conversation.text = NBidi.NBidi.LogicalToVisual("سلام \n به ملودیا خوش آمدید");
                ConversationAnimator.SetTrigger("Show"); break;

            case 20:
                Conversation.text = NBidi.NBidi.LogicalToVisual("آفرین ادامه بده");
                ConversationAnimator.SetTrigger("Show"); break;

            case 100:
                Conversation.text = NBidi.NBidi.LogicalToVisual("احسنت");
                ConversationAnimator.SetTrigger("Show"); break;

            case 150:
                Conversation.text = NBidi.NBidi.LogicalToVisual("احسنت و تبارک الله");
                ConversationAnimator.SetTrigger("Show"); break;

            case 200:
                Conversation.text = NBidi.NBidi.LogicalToVisual("ماشالا به این پشتکار");
                ConversationAnimator.SetTrigger("Show"); break;

            case 250:
                Conversation.text = NBidi.NBidi.LogicalToVisual("این پشکار و تو زندگی\nداشتی الان بیل گیتس بودی!!!");
                ConversationAnimator.SetTrigger("Show"); break;

            case 300:
                Conversation.text = NBidi.NBidi.LogicalToVisual("خوب دیگه چه خبر ؟؟");
                ConversationAnimator.SetTrigger("Show"); break;

            case 350:
                Conversation.text = NBidi.NBidi.LogicalToVisual("خوبی؟");
                ConversationAnimator.SetTrigger("Show"); break;

            case 400:
                Conversation.text = NBidi.NBidi.LogicalToVisual("حال انگشتت چطوره؟");
                ConversationAnimator.SetTrigger("Show"); break;

            case 450:
                Conversation.text = NBidi.NBidi.LogicalToVisual("واقعا این پشتکارت تبریک داره");
                ConversationAnimator.SetTrigger("Show"); break;

            case 500:
                Conversation.text = NBidi.NBidi.LogicalToVisual("خدا قوت پهلوون");
                ConversationAnimator.SetTrigger("Show"); break;

            default:
                if (tapCount > 500 && (tapCount % 100) == 0)
                {
                    Conversation.text = NBidi.NBidi.LogicalToVisual(" من دیگه حرفی ندارم");
                    ConversationAnimator.SetTrigger("Show"); break;
                }
                break;
        }
    }

    /// <summary>
    /// On Sound button click event.
    /// </summary>
    public void OnSoundClick()
    {
        // Toggles between 1 (theme on) and 0 (theme off); the new value picks the button sprite
        // and is saved at once.
        if (PlayTimeData.IsMainSongOn == 1)
        {
            PlayTimeData.IsMainSongOn = 0;
            MonoBehaviourSingleton<SoundManager>.Instance.StopSound(Sound.MainTheme);
        }
        else
        {
            PlayTimeData.IsMainSongOn = 1;
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.MainTheme, false);
        }

        SoundBtn.sprite = soundSprites[PlayTimeData.IsMainSongOn];
        changeSoundState = true;
        SaveSoundState();
    }

    /// <summary>
    /// Saves the sound state.
    /// </summary>
    private void SaveSoundState()
    {
        if (changeSoundState)
        {
            // Stores IsMainSongOn under the isMute key, so a stored 1 means the theme is on, and
            // writes PlayerPrefs to disk right away.
            PlayerPrefs.SetInt("isMute", PlayTimeData.IsMainSongOn);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Shows the massages.
    /// </summary>
    private void ShowMassages()
    {
        List<MessageTypeNode> massages = MonoBehaviourSingleton<Contents>.Instance.GetServerMessages();
        // Works from the front of the list and removes each entry after handling it, so the loop
        // ends when the list is empty. Messages already marked seen are skipped.
        while (massages.Count > 0)
        {
            if (!MonoBehaviourSingleton<Contents>.Instance.IsMessageSeen(massages[0].ID))
                Popup.Show("InfoPopup", massages[0]);

            massages.RemoveAt(0);
        }
    }

    /// <summary>
    /// Sets the sign up button.
    /// </summary>
    private void SetSignUpButton()
    {

        SignUpButton.text = NBidi.NBidi.LogicalToVisual(PlayerInfo.ShortUserName);

        // The phone-number reward reminder appears only while that gift has not been received and
        // the player has just come from the tutorial or start-up scene. The %s in the sentence is
        // replaced by the coin amount.
        if (!PlayerInfo.VerifiedPhoneGift)
        {
            if (LayoutController.PreviousScene == SceneState.Tutorial || LayoutController.PreviousScene == SceneState.StartUp)
            {
                Popup.Show("InfoPopup", new MessageTypeNode(Language.GetSentence(Sentence.Attention), Language.GetSentence(Sentence.EnterPhoneNumberWinCoin).Replace("%s", Constants.CoinGiftAmountRegisterMail.ToString())));
            }
        }
    }

    /// <summary>
    /// On loading Sign Up scene event
    /// </summary>
    public void LoadSignUP()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);

        Popup.Show("AccountMenuPhone");
    }

    /// <summary>
    /// On loading Daily challenge scene event
    /// </summary>
    public void LoadDailyChallengeScene()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        // PreviousScene is stored in LayoutController before the new scene loads.
        LayoutController.PreviousScene = LayoutController.CurrentScene;
        Application.LoadLevel("DailyChallenge");

    }

    /// <summary>
    /// On loading Song Book scene event
    /// </summary>
    public void LoadSongBookScene()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.OpenSongBook);
        // A loading popup is shown while the song book scene loads.
        Popup.Show("Loading");
        LayoutController.PreviousScene = LayoutController.CurrentScene;
        Application.LoadLevel("SongBook");
    }

    /// <summary>
    /// On loading purchase pack scene event
    /// </summary>
    public void LoadPurchasePackScene()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);

        // Offline, the store is not opened and an error popup is shown instead.
        if (PlayerInfo.OfflineMode)
        {
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoPurchaseCoinInOffline), null);
        }
        else
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
            LayoutController.PreviousScene = LayoutController.CurrentScene;
            Application.LoadLevel("Store");
        }
    }


    /// <summary>
    /// On loading Credit Popup.
    /// </summary>
    public void LoadCredit()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        Popup.Show("Credit");
    }

    /// <summary>
    /// On loading acheivement scene event
    /// </summary>
    public void LoadAchivement()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        // Uses the same loading popup and PreviousScene step as the song book.
        Popup.Show("Loading");
        LayoutController.PreviousScene = LayoutController.CurrentScene;
        Application.LoadLevel("Achievement");
    }

}
