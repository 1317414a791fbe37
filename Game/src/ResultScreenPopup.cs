/*
 * Shows the end-of-song results and plays their reveal in stages. Start fills the texts for the
 * scene the player came from, records the play when online, and collects each star's scaling and
 * translate animations. Update waits one second and then starts the rate arc. The arc's end event
 * switches on the star sequence, which reveals stars one by one up to ScoreSystem.Stars. Close and
 * OnRetryClick both stop the star and arc sounds, and Close also clears the current song and loads
 * the next scene.
 */
using System;
using NBidi;
using UnityEngine.UI;
using UnityEngine;

using Random = UnityEngine.Random;


using System.Collections;










internal class ResultScreenPopup : Popup
{
	public Text songName;
	public Text xp;
	public Text score;
	public Text message;

	public ArcCircleAnim RateCircle;
	public DifficultyNode difficulty;

	private float timer;

	private int currentStar = 0;
	public ImageAnim starExplosion;
	private ScalingAnim currentScaleAnim;
	private TranslateAnim currenttranslateAnim;

	/// <summary>
	/// Holds one entry per star, each an ArrayList with that star's ScalingAnim then TranslateAnim.
	/// Update empties an entry once it has started those animations.
	/// </summary>
	private ArrayList starFunctions = new ArrayList();

	public GameObject Again;
	public Text NewSong;

	private bool startCircleAnim = true;
	private bool playSound = true;
	private bool startStarsAnim;


	// Use this for initialization
	private void Start()
	{
		ScoreSystem.GamePlayTimeHint.gameObject.SetActive(false);
		switch (LayoutController.PreviousScene)
		{
			case SceneState.StartUp:
				this.Again.gameObject.SetActive(false);
				this.NewSong.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Continue));
				this.songName.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Welcome));
				break;
			case SceneState.SongMenu:
				this.songName.text = NBidi.NBidi.LogicalToVisual(PlayTimeData.CurrentSong.Name);
				if (!PlayerInfo.OfflineMode)
				{
					PlayTimeData.CurrentSong.UpdatePlayedInfo(PlayTimeData.DifficultyLevel, ScoreSystem.Stars, ScoreSystem.Score);
				}
				break;
			case SceneState.Game:
				this.songName.text = NBidi.NBidi.LogicalToVisual(PlayTimeData.CurrentSong.Name);
				if (!PlayerInfo.OfflineMode)
				{
					PlayTimeData.CurrentSong.UpdatePlayedInfo(PlayTimeData.DifficultyLevel, ScoreSystem.Stars, ScoreSystem.Score);
				}
				break;
			case SceneState.DailyChallenge:
				this.songName.text = NBidi.NBidi.LogicalToVisual(PlayTimeData.CurrentSong.Name);
				this.Again.gameObject.SetActive(false);
				this.NewSong.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Continue));
				break;
		}

		this.score.text = ScoreSystem.Score.ToString();
		this.xp.text = ScoreSystem.TotalXp.GetNumber().ToString();
		this.message.text = NBidi.NBidi.LogicalToVisual(ScoreSystem.GetResultMassage());
		this.difficulty.ShowOnScreen(ScoreSystem.Stars, PlayTimeData.DifficultyLevel);
		// Three stars are always collected whatever the earned count, but only the first
		// ScoreSystem.Stars of them are animated.
		for (int i = 0; i < 3; i++)
		{
			GameObject star = this.difficulty.GetStar(i);
			ArrayList funanimlist = new ArrayList();
			funanimlist.Add(star.GetComponent<ScalingAnim>());
			funanimlist.Add(star.GetComponent<TranslateAnim>());
			this.starFunctions.Add(funanimlist);
		}

		// DifficultyLevel values serve as 1-based row indexes into the colour table, read at
		// column 1.
		this.RateCircle.SetColor(UIConstants.DifficultyNodeColor[(int)PlayTimeData.DifficultyLevel - 1, 1]);
		this.RateCircle.FinalPercent = ScoreSystem.GameRatio;
		this.RateCircle.SetEndEvent(this.StartStarsAnimation);
		this.starExplosion.gameObject.SetActive(false);

		// currentStar is 1-based while animating. It stays 0 when no stars were earned, which
		// keeps the star block in Update from ever running.
		if (ScoreSystem.Stars > 0)
		{
			this.currentStar++;
		}
	}

	public void StopSounds()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.StopSound(Sound.Star);
		MonoBehaviourSingleton<SoundManager>.Instance.StopSound(Sound.ArcFilling);
	}

	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		PlayTimeData.CurrentSong = null;
		this.StopSounds();
		base.Close();


		Popup.Show("Loading");
		// Start-up returns to the main menu through LoadManager, and the daily challenge reloads
		// itself after its score is reset. Any other origin goes to the song book.
		if (LayoutController.PreviousScene == SceneState.StartUp)
		{
			MonoBehaviourSingleton<LoadManager>.Instance.LoadLevel(SceneState.MainMenu);
		}else
		if (LayoutController.PreviousScene == SceneState.DailyChallenge)
		{
			ScoreSystem.Reset();
			Application.LoadLevel(SceneState.DailyChallenge.ToString());
		}
		else
		{
			Application.LoadLevel(SceneState.SongBook.ToString());
		}
	}

	public void OnRetryClick()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		StopSounds();
		// Calls Popup.Close directly, skipping this class's override, so the current song is kept
		// and no scene is loaded before the difficulty popup opens.
		base.Close();
		Popup.Show("Difficulty");
	}

	public void StartStarsAnimation()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.StopSound(Sound.ArcFilling);
		this.startStarsAnim = true;
	}

	// Update is called once per frame
	private void Update()
	{
		if (this.startCircleAnim)
		{
			this.timer += Time.deltaTime;

			// The arc starts once more than one second of frame time has accumulated, and clearing
			// the flag stops the timer from running on.
			if (this.timer > 1f)
			{
				this.RateCircle.StartAnim();
				MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ArcFilling, false);
				this.startCircleAnim = false;
			}
		}
		if (this.startStarsAnim && (this.currentStar > 0) && (this.currentStar <= ScoreSystem.Stars))
		{
			// Each star passes through three phases across frames: start its animations, play the
			// explosion once both have finished, then advance. With Stars = 2, currentStar runs 1,
			// then 2, and stops at 3 because 3 > 2.
			ArrayList funanimlist = (ArrayList)this.starFunctions[this.currentStar - 1];
			// A full entry means this star has not started yet. Removing both items makes later
			// frames fall through to the other branches.
			if (funanimlist.Count == 2)
			{
				if (this.playSound)
				{
					MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.Star, false);
				}
				this.starExplosion.gameObject.SetActive(false);
				this.currentScaleAnim = (ScalingAnim)funanimlist[0];
				this.currentScaleAnim.StartAnim();
				funanimlist.RemoveAt(0);

				this.currenttranslateAnim = (TranslateAnim)funanimlist[0];
				this.currenttranslateAnim.StartAnim();
				funanimlist.RemoveAt(0);
				this.starExplosion.Reset();
			}
			else if (this.currentScaleAnim.IsFinished && this.currenttranslateAnim.IsFinished &&
			         !this.starExplosion.IsPlaying && !this.starExplosion.IsFinished)
			{
				// Runs only while the explosion is neither playing nor finished, so it starts once
				// per star after the Reset done when the star began.
				this.starExplosion.gameObject.SetActive(true);
                // Places the explosion 0.1 units right of and above the star, at the same depth.
                this.starExplosion.transform.localPosition = new Vector3(this.currentScaleAnim.transform.localPosition.x + 0.1f, this.currentScaleAnim.transform.localPosition.y + 0.1f, this.currentScaleAnim.transform.localPosition.z);
				this.starExplosion.StartAnim();
			}
			else if (this.starExplosion.IsFinished)
			{
				this.starExplosion.gameObject.SetActive(false);
				this.currentStar++;
			}
		}
	}
}
