/*
 * Toggles a settings panel: each click plays the button sound and sends either "Open" or "Close"
 * triggers to four Animators. It then flips a private state that starts Off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingButton : MonoBehaviour {

	public Button Btn;
	public Animator SettingAnim;
	public Animator SoundAnim;
	public Animator CreditsAnim;
	public Animator SettingShadowAnim;

	private BtnState state = BtnState.Off;

	void Start () {
		// Replaces any Btn assigned in the inspector with the Button on this object.
		Btn = gameObject.GetComponent<Button> ();
	}

	public void OnClick()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		// The state follows clicks only, not the animators, so the first click always opens.
		if (state == BtnState.Off) {
			SettingAnim.SetTrigger ("Open");
			SettingShadowAnim.SetTrigger ("Open");
			CreditsAnim.SetTrigger ("Open");
			SoundAnim.SetTrigger ("Open");
			state = BtnState.On;
		}
		else
		{
			SettingAnim.SetTrigger ("Close");
			SettingShadowAnim.SetTrigger ("Close");
			SoundAnim.SetTrigger ("Close");
			CreditsAnim.SetTrigger ("Close");
			state = BtnState.Off;
		}
	}

	enum BtnState
	{
		On,
		Off
	}

}
