/*
 * Shows the player's level and an XP bar, and animates newly earned XP into the bar. Start picks
 * one of three setups from ScoreSystem state: no pending XP, so the bar is drawn at the current
 * XP; pending XP within one level, so the bar starts at the XP before the gain; or a recorded
 * level change in ScoreSystem.OldXpRange, so the bar and label start in the previous level.
 * StartAddingAnim splits a gain at the level boundary, and Update grows the bar each frame,
 * switches to the new level's range and plays the level-up effect. Start resets TotalXp and clears
 * OldXpRange, so each pending gain is animated only once. Separately, Update fires the "Shake"
 * trigger every 10 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour
{
    public Text levelNumber;

    public RectTransform head, bar;

    public ImageAnim levelUp;

    public Animator InfoShake;

    public float speed;

    public int range;

    public bool isLevelUp;

    /// <summary>
    /// Bar scale per XP point, 1/range, so a full range gives scale 1; a range of 200 gives 0.005.
    /// </summary>
    float addingScale;
    /// <summary>
    /// XP still to animate inside the level the bar is showing.
    /// </summary>
    float currentAddingAmount;

    bool addingAnim;

    int currentXp;
    /// <summary>
    /// XP carried into the next level after the bar fills; 0 when none.
    /// </summary>
    int nextAddingAmount;

    /// <summary>
    /// Seconds since the last shake trigger.
    /// </summary>
    float timer;

    void Start()
    {
        levelUp.gameObject.SetActive(false);
        levelNumber.alignment = TextAnchor.MiddleCenter;

        if (ScoreSystem.TotalXp.GetNumber() == 0)
        {
            range = PlayerInfo.GetXpRange();
            // XP measured from the level's minimum, e.g. Xp 350 with MinXP 300 gives 50.
            currentXp = PlayerInfo.Xp - PlayerInfo.MinXP;

            if (range == 0)
                addingScale = 1;
            else
                addingScale = 1.0f / range;

            SetLevel(PlayerInfo.Level);
        }
        else if (ScoreSystem.OldXpRange == null)
        {
            range = PlayerInfo.GetXpRange();
            // The pending gain is subtracted so the bar starts where it stood before the gain, and
            // the animation adds it back.
            currentXp = PlayerInfo.Xp - ScoreSystem.TotalXp.GetNumber() - PlayerInfo.MinXP;

            addingScale = range == 0 ? 1 : 1.0f / range;

            SetLevel(PlayerInfo.Level);
            StartAddingAnim(ScoreSystem.TotalXp.GetNumber());
            ScoreSystem.TotalXp.Reset();
        }
        else
        {
            // OldXpRange holds the previous level's lower and upper XP bounds, so the bar is drawn
            // in that level's range.
            range = ScoreSystem.OldXpRange[1] - ScoreSystem.OldXpRange[0];
            currentXp = PlayerInfo.Xp - ScoreSystem.TotalXp.GetNumber() - ScoreSystem.OldXpRange[0];

            addingScale = range == 0 ? 1 : 1.0f / range;

            // The label shows the previous level until Update switches it when the carried XP
            // starts.
            SetLevel(PlayerInfo.Level - 1);
            StartAddingAnim(ScoreSystem.TotalXp.GetNumber());
            ScoreSystem.TotalXp.Reset();

            ScoreSystem.OldXpRange = null;
        }

        // An empty bar is drawn at 5% so it stays visible, e.g. range 200 gives 10.
        // StartAddingAnim has already run, so the overflow split uses the unadjusted value.
        if (currentXp == 0)
            currentXp = (int)(0.05f * range);

        bar.localScale = new Vector3(currentXp * addingScale, bar.localScale.y, 1);
        // The head follows the bar's scaled left edge, offset by 30% of its width; Update uses 1%
        // while animating.
        head.localPosition = new Vector3(bar.rect.xMin * bar.localScale.x + head.rect.width * 0.3f, head.localPosition.y, head.localPosition.z);
        InfoShake.SetTrigger("Shake");
    }

    /// <summary>
    /// Sets addingAnim so Update starts moving the bar; currentXp and range must already hold the
    /// bar's level, because the split reads them.
    /// </summary>
    public void StartAddingAnim(int amount)
    {
        addingAnim = true;
        currentAddingAmount = amount;

        // A gain that overflows the range is split: currentAddingAmount fills the bar,
        // nextAddingAmount carries into the next level. E.g. range 100, currentXp 80, amount 50
        // gives 20 now and 30 next. A zero range has no next level to carry into.
        if (amount + currentXp <= range || range == 0)
            currentAddingAmount = amount;
        else
        {
            // Makes Update play the level-up effect once the first part finishes.
            isLevelUp = true;
            nextAddingAmount = amount + currentXp - range;
            currentAddingAmount = amount - nextAddingAmount;
        }
    }

    void Update()
    {
        if (addingAnim)
        {
            // XP moved this frame, e.g. speed 40 at 0.02 s moves 0.8 XP.
            float amount = Time.deltaTime * speed;

            if (currentAddingAmount - amount > 0)
            {
                bar.transform.localScale = new Vector3(bar.transform.localScale.x + amount * addingScale, bar.transform.localScale.y, 1);
                currentAddingAmount -= amount;
            }
            else
            {
                // The last step adds only the remainder, so the bar stops exactly at the target
                // instead of overshooting.
                bar.transform.localScale = new Vector3(bar.transform.localScale.x + currentAddingAmount * addingScale, bar.transform.localScale.y, 1);
                currentAddingAmount = 0;

                if (nextAddingAmount > 0)
                {
                    currentAddingAmount = nextAddingAmount;
                    nextAddingAmount = 0;
                    // The bar is emptied for the new level, and addingScale and the label switch
                    // to PlayerInfo's current range and level.
                    bar.localScale = new Vector3(0, 1, 1);
                    addingScale = PlayerInfo.GetXpRange() == 0 ? 1 : 1.0f / PlayerInfo.GetXpRange();
                    SetLevel(PlayerInfo.Level);
                }
                else
                {
                    addingAnim = false;
                }

                // Runs only once the first part of an overflowing gain has finished.
                if (isLevelUp)
                {
                    isLevelUp = false;
                    levelUp.gameObject.SetActive(true);
                    levelUp.StartAnim();
                    MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.LevelUp);
                }
            }

            head.localPosition = new Vector3(bar.rect.xMin * bar.localScale.x + head.rect.width * 0.01f, head.localPosition.y, head.localPosition.z);
        }
        // The shake timer runs whether or not the bar is animating.
        timer += Time.deltaTime;
        if (timer > 10)
        {
            if (InfoShake != null)
                InfoShake.SetTrigger("Shake");
            timer = 0;
        }
    }

    public void OnClickLevelBar()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        Popup.Show("PureInfoPopup", Language.GetSentence(Sentence.LevelPromotionInfo));
    }

    void SetLevel(int level)
    {
        // Passed through NBidi.LogicalToVisual so mixed-direction text displays in visual order.
        levelNumber.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Level) + "  " + level.ToString());
    }
}
