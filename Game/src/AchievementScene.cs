/*
 * Shows the achievements list once the song book content is available. Start asks LoadManager to
 * reload the song book if its last load failed, and registers the scene with LayoutController.
 * Offline, it marks the content as loaded and removes the spinner; online, it removes the offline
 * message. Update then waits for the song book, builds the list from index 0 and, when a
 * daily-quest achievement exists, sets that entry's x position to 0.
 */
using UnityEngine;
using UnityEngine.UI;

class AchievementScene : MonoBehaviour
{
    public VerticalScrollList list;
    public GameObject loading;
    public Text Message;

    private bool contentLoaded;

    void Start()
    {
        if (MonoBehaviourSingleton<LoadManager>.Instance.Error_SongBook)
        {
            MonoBehaviourSingleton<LoadManager>.Instance.LoadSongBookContent();
        }

        LayoutController.LoadNewScene(SceneState.Achievement, gameObject);

		if (PlayerInfo.OfflineMode) {
			contentLoaded = true;
			Destroy (loading);
		} else {
            DestroyObject(Message.gameObject);
		}
    }


    /// <summary>
    /// On info click event
    /// </summary>
    public void OnInfoClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        Popup.Show("PureInfoPopup", Language.GetSentence(Sentence.AchievementInfo));
    }

    void Update()
    {
        // contentLoaded makes this run only once, and offline mode sets it in Start, so the list
        // is never built offline.
        if (!contentLoaded && MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook)
        {
            // Destroying the Loading
            DestroyObject(loading);

            list.Initialize(0);

            if (Achievements.GetDailyQuestAchievement() != null)
            {
				GameObject element = list.GetElementAt(Achievements.DailyQuestIndex);
				element.transform.localPosition = new Vector3(0, element.transform.localPosition.y, element.transform.localPosition.z);
            }
            contentLoaded = true;
        }
    }
}
