using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows Info and Hints to the user.
/// </summary>
class PlayTimeHint : MonoBehaviour
{
    [Range(1, 10)]
    public float TextFadeOutTime = 0.5f;    /*!< The time for text to fade out. */
    public Text label;  /*!< text label component. it will be used to instantiate rTLText */
    public Text score;  /*!< Player score text. */
    public Text xpLabel;  /*!< Player XP Gain text. */
    public Text SongName;
    public Text composer;
    public GameObject pauseBtn;

    //Waiting message shown before a song finishes
    public Text Loading;
    /// <summary>
    /// Read once when the component is created, so later language changes don't affect it.
    /// </summary>
    string waitForSentence = Language.GetSentence(Sentence.WaitFewMoments);

    Text rTLText;   /*!< part of te UI, Text that is right to left. used for hebrew language. */
    [Range(1, 100)]
    public float NameFadeOutTime = 1.0f;

    Vector2 buttonBounds = Vector2.zero;
    bool showName = true;
    bool isVisible = false;
    bool magnifyText = false;

    /// <summary>
    /// Init the instance.
    /// </summary>
    void Awake()
    {
        // label is already a Text, so rTLText refers to the same component.
        rTLText = label.GetComponent<Text>();

        if (LayoutController.CurrentScene != SceneState.Tutorial)
        {
            // Names go through NBidi so right-to-left text is shown in visual order.
            SongName.text = NBidi.NBidi.LogicalToVisual(PlayTimeData.CurrentSong.Name);
            composer.text = NBidi.NBidi.LogicalToVisual(PlayTimeData.CurrentSong.Composer);
        }
        else
        {
            SongName.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Welcome));
            composer.text = NBidi.NBidi.LogicalToVisual(string.Empty);
        }

        score.text = 0.ToString();
        ScoreSystem.GamePlayTimeHint = this;
    }

    public void ShowWaitMessage()
    {
        Loading.gameObject.SetActive(true);
    }

    /// <summary>
    /// Did user click on pause button?
    /// </summary>
    /// <param name="mousePos"></param>
    /// <returns></returns>
    public bool IsClickedOnPauseBtn(Vector3 mousePos)
    {
        // Hit test is only a lower-left corner check: any point right of and above it counts as
        // the pause button.
        if (mousePos.x > this.buttonBounds.x && mousePos.y > this.buttonBounds.y)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Init the instance.
    /// </summary>
    void Start()
    {
        this.rTLText.alignment = TextAnchor.MiddleRight;
        RectTransform rectTransform = this.pauseBtn.GetComponent<RectTransform>();
        // Corner of the pause button: center minus half its size, scaled by this object's scale.
        this.buttonBounds = new Vector2(rectTransform.position.x - rectTransform.rect.width / 2 * this.transform.localScale.x,
                                        rectTransform.position.y - rectTransform.rect.height / 2 * this.transform.localScale.y);
        
        SetTextAlpha(1, composer);
        SetTextAlpha(1, SongName);

        this.Loading.gameObject.SetActive(false);

        //Disable pause button on tutorial if user is playing tutorial is here
        if (LayoutController.CurrentScene == SceneState.Tutorial)
        {
            pauseBtn.SetActive(false);
        }

        score.alignment = TextAnchor.MiddleLeft;
        xpLabel.alignment = TextAnchor.MiddleCenter;
        label.alignment = TextAnchor.MiddleRight;

        ResetWaitTime();
    }

    /// <summary>
    /// Update the instance.
    /// </summary>
    void Update()
    {
        if (showName)
        {
            // Alpha drops by 1/NameFadeOutTime per second; example: a 1 s time fades fully in one
            // second.
            SetTextAlpha(composer.color.a - 1 / NameFadeOutTime * Time.deltaTime, composer);
            SetTextAlpha(SongName.color.a - 1 / NameFadeOutTime * Time.deltaTime, SongName);
            // Only the composer alpha ends the fade; the name fades at the same rate.
            if (composer.color.a <= 0.0f)
            {
                showName = false;
            }
        }
        if (isVisible)
        {
            SetTextAlpha(label.color.a - 1 / TextFadeOutTime * Time.deltaTime, label);
        }
        if (magnifyText)
        {
            this.xpLabel.transform.localScale += new Vector3(2 * Time.deltaTime, 2 * Time.deltaTime, 0);
            SetXpAlpha(xpLabel.color.a - 1 / TextFadeOutTime * Time.deltaTime);
            if (xpLabel.color.a <= 0.0f)
            {
                magnifyText = false;
            }
        }
    }

    /// <summary>
    /// Alter Text UI Alpha
    /// </summary>
    void SetTextAlpha(float Value, Text text)
    {
        Color tColor = text.color;

        tColor.a = Value;
        text.color = tColor;

        
        // Only the label's own alpha turns the label fade on or off.
        if (text == label)
            this.isVisible = Value > 0 ? true : false;
    }

    void SetXpAlpha(float Value)
    {
        Color tColor = xpLabel.color;

        tColor.a = Value;
        xpLabel.color = tColor;
        // The XP text keeps growing until its alpha reaches 0.
        magnifyText = Value > 0 ? true : false;
    }

    /// <summary>
    /// When pause button is clicked.
    /// Pause the game ans show the popup menu.
    /// </summary>
    public void OnPauseButtonClick()
    {
        //If game is not over pause the game
        if (!MonoBehaviourInstance<MidiPlayer>.Instance.GameFinished)
        {
            MonoBehaviourInstance<MidiPlayer>.Instance.Pause();
        }

        //Once the game has been paused or finished show the popup
        Popup.Show("PauseMenu");
    }
    public void ShowXPText(string txt)
    {
        magnifyText = true;
        xpLabel.transform.localScale = new Vector3(1f, 1f, 1f);
        xpLabel.text = txt;
        SetXpAlpha(1);
    }

    /// <summary>
    /// Displays text.
    /// </summary>
    /// <param name="Text">The text to display.</param>
    public void ShowText(string Text)
    {
        rTLText.text = NBidi.NBidi.LogicalToVisual(Text);
        SetTextAlpha(1, label);
    }

    /// <summary>
    /// Displays the palyer score.
    /// </summary>
    /// <param name="text">The score to display.</param>
    public void SetScore(string text)
    {
        score.text = text;
    }

    public bool CheckOnHudClicked()
    {
        return false;
    }

    //Show wiat time for finishing the song in midi player
    public void SetWaitTime(float time)
    {
        Loading.text = NBidi.NBidi.LogicalToVisual(waitForSentence + "\n" + time.ToString());
    }

    public void ResetWaitTime()
    {
        // Shows 30 as the starting wait time.
        Loading.text = NBidi.NBidi.LogicalToVisual(waitForSentence + "\n" + Constants.EndGameRequestTimeOut.ToString());
    }
}
