/*
 * Shows the scrolling credits. Start triggers the animator's move trigger and, when the main song
 * setting is on, swaps the main theme for the credits music; Close swaps it back. Update closes
 * the popup by itself once 30 seconds have passed.
 */
using UnityEngine;

class CreditPopUp : Popup {
	
	public GameObject Credit;
	public float Speed;
	float timer;
	public Animator animator;
	// Use this for initialization
	void Start () {
		if(PlayTimeData.IsMainSongOn == 1)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.StopSound(Sound.MainTheme);
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.Credits, false);
		}
		animator.SetTrigger("move");
	}
	public override void Close()
	{
		if(PlayTimeData.IsMainSongOn == 1)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.StopSound(Sound.Credits);
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.MainTheme, false);
		}
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		base.Close();
	}
	
	
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= 30)
		{
			Close();
		}
		
	}
}
