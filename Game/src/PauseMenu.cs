/*
 * Pause popup offering resume, restart with a new difficulty choice, or exit back to the song book
 * or daily challenge scene. Restart is disabled when the game came from the daily challenge.
 */
using UnityEngine;
using UnityEngine.UI;

internal class PauseMenu : Popup
{

    public Button Restart;

	#region Unity_FN
	// Use this for initialization
    void Start()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        if(LayoutController.PreviousScene == SceneState.DailyChallenge)
        {
            Restart.interactable = false;
        }

    }
	#endregion
	#region MEMBER_FN
	public void OnResume()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);

        // Once the game has finished, resuming only closes the popup.
        if(!MidiPlayer.Instance.GameFinished)
        {
            MidiPlayer.Instance.Pause();
        }

        Close();
    }

    public void OnRestart()
    {
        // After a finished game, these two player flags are set before scores are reset.
        if(MidiPlayer.Instance.GameFinished)
        {
            MidiPlayer.Instance.NoApplyForLateAnswer = true;
            MidiPlayer.Instance.ExtraCountAllow = false;
        }
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        ScoreSystem.Reset();
        Close();
        Popup.Show("Difficulty");
    }

    public void OnExitToMenu()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        ScoreSystem.Reset();
        Close();
        Popup.Show("Loading");
        // The scene to return to follows the scene that opened the game.
        if(LayoutController.PreviousScene == SceneState.DailyChallenge)
        {
            Application.LoadLevel("DailyChallenge");
        }
        else
        {
            Application.LoadLevel("SongBook");
        }
    }
	#endregion
}
