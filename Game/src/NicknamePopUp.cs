using System;
using UnityEngine;
using UnityEngine.UI;
using NBidi;
using SimpleJSON;

/**
 * @brief   This is the class use for the nickname popup. It will make it possible
 * for the user to enter their nickname at the beginning of the game.
 */
internal class NicknamePopup : Popup
{
    public InputField NickName;         // The nickname typed by the user
    public Text Message;                // A message to tell the user if their attempt at title work or not
    public Button ContinueBtn;          // The button to validate the nickname the user typed 

    private bool waiting = false;       // A boolean to tell if the block UI must be displayed
    private bool pickedName = false;    // Tell if the username is already set in the server

    int tryCommitCount = Constants.CommitMaxTryCount;             // SetStep will be called a maximum of 3 times if it does not work

    // Use this for initialization
    private void Start()
    {
        //Check if the user already have a userName. If yes, we set it in the InputField and disable it.
        if (!string.IsNullOrEmpty(PlayerInfo.UserName))
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
            NickName.text = NBidi.NBidi.LogicalToVisual(PlayerInfo.UserName);
            NickName.interactable = false;
            this.Message.color = Color.red;
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.UserNameAlreadyPicked));
            this.pickedName = true;
        }

        if (PlayTimeData.IsMainSongOn == 1)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.MainTheme, true);
        }
    }

    // Called when the server answers the username submission
    private void OnComplete(JSONNode info)
    {
        // A missing "Msg" leaves this empty, so it falls to the generic error branch rather than
        // throwing on a null cast.
        string msg = string.Empty;
        if (info["Msg"] != null)
        {
            msg = (string)info["Msg"];
        }
        if (msg.Equals("OK"))
        {
            this.pickedName = true;
            NetworkRequestAPI.SetStep(Constants.Step_PickName, OnCompleteSetStep, OnFailedSetStep);
        }
        else if (msg.Equals("duplicate_username"))
        {
            this.ContinueBtn.interactable = true;
            this.NickName.interactable = true;
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.UserNameTaken));
            waiting = false;
        }
        else if (msg.Equals("username_already_picked"))
        {
            this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.UserNameAlreadyPicked));
            NetworkRequestAPI.SetStep(Constants.Step_PickName, OnCompleteSetStep, OnFailedSetStep);
        }
        else
        {
            this.ContinueBtn.interactable = true;
            this.NickName.interactable = true;
            MonoBehaviourSingleton<LoadManager>.Instance.PrintError(msg, this.Message);
            waiting = false;
        }
    }

    // Called if the username submition on the server failed
    private void OnFailed(string error)
    {
        // The popup may already be destroyed when the reply arrives; Message is used as the sign
        // that it is still alive.
        if (this.Message != null)
        {
            this.ContinueBtn.interactable = true;
            this.NickName.interactable = true;
            // A 400 from the username request is read as the name being taken, the same text as
            // "duplicate_username".
            if(error.Contains("400"))
            {
                this.Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.UserNameTaken));
            }
            else
            {
                MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, this.Message);
            }
            waiting = false;
        }
    }

    /// <summary>
    /// The local name is only stored, and the popup closed, once the server has accepted step 1.
    /// </summary>
    private void OnCompleteSetStep(JSONNode info)
    {
        string msg = string.Empty;
        if (info["Msg"] != null)
        {
            msg = (string)info["Msg"];
        }
        if (msg.Equals("OK"))
        {
            waiting = false;
            // A name preloaded by Start is stored already; the field shows it in visual form.
            if (string.IsNullOrEmpty(PlayerInfo.UserName))
                PlayerInfo.SetUserName(NickName.text);
            Close();
            MonoBehaviourSingleton<LoadManager>.Instance.CheckUserStep(Constants.Step_PickName);
        }
        else
        {
            OnFailedSetStep(msg);
        }
    }

    private void OnFailedSetStep(string error)
    {
        if (this.Message != null)
        {
            // Three tries in all: the first call plus up to two retries before the error is shown
            // and the UI unlocked.
            this.tryCommitCount--;
            if(this.tryCommitCount > 0)
            {
                NetworkRequestAPI.SetStep(Constants.Step_PickName, OnCompleteSetStep, OnFailedSetStep);
            }
            else
            {
                this.ContinueBtn.interactable = true;
                this.NickName.interactable = true;
                MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, this.Message);
                waiting = false;
                this.tryCommitCount = Constants.CommitMaxTryCount;
            }
        }
    }

    ///<summary>
    ///<para>Use to play the sound of the button.</para>
    /// It try to validate the nickname the user typed if it's not done yet.
    /// Otherwise, it's just go on the next step.
    /// Also, it lock the UI untill we get the server response.
    ///</summary>
    public void OnContinueClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        if (!this.pickedName)
        {
            NetworkRequestAPI.SetUserName(this.NickName.text, OnComplete, OnFailed);
        }
        else
        {
            NetworkRequestAPI.SetStep(Constants.Step_PickName, OnCompleteSetStep, OnFailedSetStep);
        }
        // Inputs stay locked until a reply handler unlocks them; waiting stops Update from turning
        // the button back on.
        ContinueBtn.interactable = false;
        this.NickName.interactable = false;
        waiting = true;
    }

    /// <summary>
    /// Open the SignIn popup
    /// </summary>
    public void OnSignInClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        Popup.Show("SignIn", "NickName");
    }

    /// <summary>
    /// Check every frame to see if the ContinueBtn must be interactable or not
    /// </summary>
    protected void Update()
    {
        // While a request is pending the button is left alone; otherwise it is enabled only when
        // the field is not empty.
        if (!this.waiting)
        {
            if (string.IsNullOrEmpty(NickName.text))
            {
                if (this.ContinueBtn.IsInteractable())
                {
                    this.ContinueBtn.interactable = false;
                }
            }
            else if (!this.ContinueBtn.IsInteractable())
            {
                this.ContinueBtn.interactable = true;
            }
        }
    }
}
