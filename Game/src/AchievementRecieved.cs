using UnityEngine;

/// <summary>
/// Shows one achievement reached in a game, growing in over the popup's AnimTime. Its button
/// opens the claim, whose popups go on to the next achievement; OnNextClick goes on without it.
/// </summary>
class AchievementRecieved : MonoBehaviour
{
    public AchievementButtonContent achievementButton;

    private AchievementReachedPopup parent;
    private float timer;
    private float animTime;

    public void SetParent(AchievementReachedPopup popup)
    {
        parent = popup;
    }

    /// <summary>
    /// index is the achievement's place in the achievements list.
    /// </summary>
    public void Reset(int index)
    {
        achievementButton.SetInfo(Achievements.GetAchivementFromList(index), index, gameObject);
        timer = 0;
        animTime = parent.AnimTime;
        transform.localScale = new Vector3(0, 0, 1);
        gameObject.SetActive(true);
    }

    public void OnNextClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
        parent.StartNewAnim();
    }

    void Update()
    {
        if (timer < animTime)
        {
            timer += Time.deltaTime;
            float scale = timer < animTime ? timer / animTime : 1;
            transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}
