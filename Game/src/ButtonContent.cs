/*
 * Base for list buttons: holds the prefab type, an optional click sound and an untyped info list.
 * PlaySoundEffect plays the sound unless it is Sound.None.
 */
using UnityEngine;
using System.Collections;

internal class ButtonContent : MonoBehaviour {
    public PrefabType Type;
    public Sound sound = Sound.None;
    public System.Collections.ArrayList Info = new System.Collections.ArrayList();
    
	// Use this for initialization
	void Start () {
	
	}
   
    public void PlaySoundEffect()
    {
        if (sound != Sound.None)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(sound, false);
        }
    }
	
}
