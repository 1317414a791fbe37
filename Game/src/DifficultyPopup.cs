/*
 * Lets the player pick a difficulty for the current song and then loads the Game scene. Start
 * fills in the song name, personal best and stars, creating empty played info first when the song
 * has none. OnClick stores the level, adds the song to the player's songs, saves PlayerPrefs and
 * loads the game. Close from within the Game scene loads SongBook instead of only closing.
 */
using UnityEngine;
using UnityEngine.UI;
using NBidi;

class DifficultyPopup : Popup {
	
	public DifficultyBoard difficultyBoard;
	
	public Text songName;
	public Text score;



	
	void Start() {
		// With no current song, whatever scene came before, there is nothing to show, and the popup
		// closes.
		if(PlayTimeData.CurrentSong != null)
		{
			PlayedSongInfo playedInfo = PlayTimeData.CurrentSong.PlayedInfo;
			if(playedInfo == null)
			{
				// A song with no played info is given a None level with zero values before its
				// stars are drawn.
				PlayTimeData.CurrentSong.UpdatePlayedInfo(DifficultyLevel.None, 0,0);
			}

			difficultyBoard.SetStars(PlayTimeData.CurrentSong.PlayedInfo);
			
			songName.text =  NBidi.NBidi.LogicalToVisual(PlayTimeData.CurrentSong.Name);
			score.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence( Sentence.PersonalBest).Replace("%s", PlayTimeData.CurrentSong.LastRecord.ToString()));
		}
		else
		{
			Close();
		}
	}
	
	public void OnClick(int Level)
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		
		// Level comes from the button and is cast directly, so each button's int must match a
		// DifficultyLevel value.
		PlayTimeData.DifficultyLevel = (DifficultyLevel)Level;
		 
		MonoBehaviourSingleton<Contents>.Instance.AddPlayedSongToMySongs(PlayTimeData.SongID ,false);
		PlayerPrefs.Save();
		
		// base.Close skips the override, which in the Game scene would load SongBook.
		base.Close();
		Popup.Show("Loading");
		Application.LoadLevel("Game");
	}
	
	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		if(LayoutController.CurrentScene == SceneState.Game)
		{
			base.Close();
			Application.LoadLevel("SongBook");
		}
		else
		{
			base.Close();	
		}
	}
}
