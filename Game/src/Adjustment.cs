/*
 * Toggles the main theme music on and off from a single button and saves the choice to
 * PlayerPrefs. Start loads the two sprites and starts the theme if it is on; each click flips
 * PlayTimeData.IsMainSongOn, stops or plays the theme, swaps the sprite and then saves the new
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

class Adjustment : Popup {
	public Image SoundBtn;
	bool changeSoundState = false;
	/// <summary>
	/// Indexed by IsMainSongOn: 0 picks "SoundOff", 1 picks "SoundOn", so the flag must stay 0 or
	/// 1.
	/// </summary>
	Sprite[] soundSprites = new Sprite[2];

	void Start()
	{
		soundSprites[0] =ResourcesManager.GetSprite("SoundOff");
		soundSprites[1] = ResourcesManager.GetSprite("SoundOn");
		SoundBtn.sprite = soundSprites[PlayTimeData.IsMainSongOn];
		if(PlayTimeData.IsMainSongOn == 1)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.MainTheme, true);
		}
	}
	
	public void OnSoundClick()
	{
		if(PlayTimeData.IsMainSongOn == 1)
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
		// Set just before saving, because SaveSoundState writes only when this flag is true.
		changeSoundState = true;
		SaveSoundState();
	}
	private void SaveSoundState()
	{
		if(changeSoundState)
		{
			// Persisted under "isMute" with the same 1-means-on value.
			PlayerPrefs.SetInt("isMute", PlayTimeData.IsMainSongOn);
			PlayerPrefs.Save();
		}
	}

	
}
