/*
 * Keeps one AudioSource component on this GameObject for each named sound, each instrument and
 * each note ID, loading clips through ResourcesManager on first request and reusing the cached
 * source afterwards. Initialize preloads three sounds, and PlaySound loads any other sound on
 * demand. EmptyNoteSoundList destroys every note source, so the next LoadNoteSound call reloads
 * clips for whatever PlayTimeData.Instrument is at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

class SoundManager : MonoBehaviourSingleton<SoundManager>
{
	/// <summary>
	/// A key is present only when its clip loaded, so ContainsKey here means the source is
	/// playable.
	/// </summary>
	private Dictionary<Sound, AudioSource> soundList = new Dictionary<Sound, AudioSource>();
	private Dictionary<Instrument, AudioSource> instrumentList = new Dictionary<Instrument, AudioSource>();
	/// <summary>
	/// Indexed directly by note ID, so IDs run from 1 to 199; any ID outside 0..199 throws
	/// IndexOutOfRangeException.
	/// </summary>
	private AudioSource[] noteSoundList = new AudioSource[200];

	public void Initialize ()
	{
		// Only the main theme loops; Credits and the button click play once.
		LoadSound (Sound.MainTheme, true);
		LoadSound (Sound.Credits, false);
		LoadSound (Sound.NormalBtnClick);
	}

	public bool LoadSound (Sound soundName, bool loop = false)
	{
		// A sound that is already loaded keeps its first loop setting, and the loop argument is
		// ignored for it.
		if (soundList.ContainsKey (soundName))
			return true;

		// The AudioSource is added before the clip is checked, and removed again when the load
		// fails.
		AudioSource newSound = gameObject.AddComponent<AudioSource> ();
		newSound.playOnAwake = false;
		newSound.loop = loop;
        newSound.clip = ResourcesManager.GetSoundEffectClip(soundName.ToString ());
		if (newSound.clip == null)
		{
			Destroy (newSound);
			return false;
		}
		soundList.Add (soundName, newSound);

		return true;
	}

	public void EmptyNoteSoundList ()
	{
		for (int i = 0; i < noteSoundList.Length; i++)
		{
			if (noteSoundList[i] != null)
				Destroy (noteSoundList[i]);
			noteSoundList[i] = null;
		}

	}

	/// <summary>
	/// Returns the cached clip for a note ID, or null for ID 0. A failed load is not cached, so it
	/// is retried on every call.
	/// </summary>
	public AudioClip LoadNoteSound (int noteID)
	{
		if (noteID == 0)
        {
            return null;
		}
		if (noteSoundList[noteID] != null)
			return noteSoundList[noteID].clip;

		AudioSource newSound = gameObject.AddComponent<AudioSource> ();
		newSound.playOnAwake = false;
		newSound.loop = false;
        // The instrument is read only when the note is first loaded; after that the clip stays
        // cached per ID until EmptyNoteSoundList runs.
        newSound.clip = ResourcesManager.GetInsrumentNote(PlayTimeData.Instrument, NoteUtilities.GetFullNoteName(noteID));
		if (newSound.clip == null)
		{
			Destroy (newSound);
			return null;
		}
		noteSoundList[noteID] = newSound;
	
		return newSound.clip;

	}

	/// <summary>
	/// With noRepeat, a sound that is already playing is left alone; without it, Play restarts the
	/// clip from the beginning.
	/// </summary>
	public void PlaySound (Sound soundName, bool noRepeat = false)
	{
		if (soundName == Sound.None)
			return;

		if (soundList.ContainsKey (soundName))
		{
			if (noRepeat)
			{
				if (!soundList[soundName].isPlaying)
					soundList[soundName].Play ();
			} else
				soundList[soundName].Play ();
		} else
		{
			if (LoadSound (soundName))
				soundList[soundName].Play ();
		}
	}

	/// <summary>
	/// The note is used only the first time an instrument is seen. Later calls replay that first
	/// clip whatever note is passed.
	/// </summary>
	public bool PlayInstrumnetSound (Instrument instrument, string note)
	{
		if (!instrumentList.ContainsKey (instrument))
		{
			AudioSource newSound = gameObject.AddComponent<AudioSource> ();
			newSound.playOnAwake = false;
            newSound.clip = ResourcesManager.GetInsrumentNote(instrument, note);
			if (newSound.clip == null)
			{
				Destroy (newSound);
				return false;
			}
			instrumentList.Add (instrument, newSound);
		}

		instrumentList[instrument].Play ();

		return true;
	}

	/// <summary>
	/// Does nothing for a sound that was never loaded or is already silent.
	/// </summary>
	public void StopSound (Sound sound)
	{
		if (soundList.ContainsKey (sound))
			if (soundList[sound].isPlaying)
				soundList[sound].Stop ();
	}
}
