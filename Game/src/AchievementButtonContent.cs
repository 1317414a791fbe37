/*
 * Shows one achievement as a button with a radial progress arc, a logo, a tick and, for category
 * achievements, a countdown. SetInfo must run first: it stores the node that Start, SetArc and
 * OnClaimAchievement read, wires the click to open a description popup, and picks colors and the
 * logo by id. While the shared remaining time is positive, Start locks a category button. Update
 * then redraws its timer each frame and unlocks the button once the time reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

class AchievementButtonContent : ButtonContent {
    
    public Button button;
    public Image Background , Logo;
    public Text text, Timer;
    public Image Arc;
    public Image Tick;
    /// <summary>
    /// Index given by SetInfo. It picks the colors and logo and is passed to the description popup;
    /// it stays -1 until SetInfo runs.
    /// </summary>
    int ID = -1;
    bool timerOn=false;
    AchievementNode achievement;
    
    /// <summary>
    /// Draws the arc as a radial fill starting at the top, filled to the achievement's Percent,
    /// which Image reads as a 0 to 1 fraction.
    /// </summary>
    private void SetArc(Color color)
    {
        
        Arc.type = Image.Type.Filled;
        Arc.fillMethod = Image.FillMethod.Radial360;
        Arc.fillOrigin =(int) Image.Origin360.Top;
        Arc.fillAmount = achievement.Percent;
        Arc.color = color;
    }

    void Start()
    {
        if (achievement.Type == AchivementType.Category)
        {
            // While time remains, the category button is locked: the arc is emptied, the
            // background is reset and the logo drops to 40% alpha. Update restores the alpha when
            // the time runs out.
            if (Contents.Instance.GetAchievementRemainingTime() > 0)
            {
                Arc.fillAmount = 0;
                timerOn = true;
                button.interactable = false;
                Timer.gameObject.SetActive(true);
                Background.color = Constants.AchievementButtonDefualtColor;
                Logo.color = new Color(0, 0, 0, 0.4f);

            }
            else
            {
                Timer.gameObject.SetActive(false);
            }
        }
        else
        {
            Timer.gameObject.SetActive(false);
        }

    }

    public void OnClaimAchievement()
    {
        if (achievement.Type == AchivementType.Category)
        {
            // Re-running Start locks the button again for the new wait. The label then switches to
            // the daily quest's name, if there is one.
            Start();
            AchievementNode tmpachievement = Achievements.GetDailyQuestAchievement();
            if (tmpachievement != null)
            {
                text.text = NBidi.NBidi.LogicalToVisual(tmpachievement.Name);
            }
        }
        else
        {
            Tick.gameObject.SetActive(true);
        }
    }

    public void SetText( string st)
    {
        if (!string.IsNullOrEmpty(st))
        {
            text.text = NBidi.NBidi.LogicalToVisual(st);
        }
    }
    public void SetInfo(AchievementNode achive , int id , GameObject menu)
    {
        achievement = achive;
        SetText(achievement.Name);
        button.onClick.RemoveAllListeners(); 
        ID = id;
        button.onClick.AddListener(() =>
        {
            OnClick();
        });
        // Example: with 4 color rows and id 9, idMod is 1 and logoId is 9 % 7 + 1 = 3, so the
        // sprite is "a3". Logos cycle through a1 to a7.
        int idMod = (int)(id % UIConstants.AchievementColors.GetLongLength(0));
        int logoId = (id % 7)+1;

        // Unavailable gifts keep the prefab's colors and sprite, but the arc is still drawn below
        // in the logo's current color.
        if (achievement.GiftState != GiftStatus.Unavailable)
        {
            Background.color = UIConstants.AchievementColors[idMod, 0];
            Logo.sprite = ResourcesManager.GetSprite("a" + logoId.ToString());
            Logo.color = UIConstants.AchievementColors[idMod, 1];
            Tick.color = Background.color;
            if (achievement.GiftState == GiftStatus.Claimed)
            {

                Tick.gameObject.SetActive(true);
            }
        }
        SetArc(Logo.color);
    }

    public void OnClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
        Popup.Show("AchievementDescription", ID, this);
    }
    
    
    public Button GetButtonInfo()
    {
        return button;
    }

    void Update()
    {
        if (timerOn)
        {
            int[] time = Contents.Instance.GetAchievementRemainingFullTime();
            // Zero-pads each of the three parts to two digits, so {1, 5, 30} becomes "01:05:30".
            Timer.text = ((time[0] < 10) ? "0" : "") + time[0] + ":" + ((time[1] < 10) ? "0" : "") + time[1] + ":" + ((time[2] < 10) ? "0" : "") + time[2];
            
            // When the time expires, the button is unlocked, the logo's alpha is restored and the
            // category check is rerun with -1.
            if ( Contents.Instance.GetAchievementRemainingTime() <= 0)
            {
                timerOn = false;
                button.interactable = true;
                Timer.gameObject.SetActive(false);
                Logo.color = new Color(Logo.color.r, Logo.color.g, Logo.color.b, 1);
                Achievements.CheckCategoryAchievement(-1);
            }
        }

    }
}
