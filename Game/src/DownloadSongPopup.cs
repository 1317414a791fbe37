/*
 * Downloads a song's MIDI file and, if the song has one, its MP3 through FileManager, shows the
 * combined progress by widening a mask, and then opens either the instrument chooser or an error.
 * Start issues the requests and counts them in filesCount. The completion and error callbacks each
 * add one to downloadedCount. Update waits until the two counts match, waits half a second more,
 * and then decides by whether a MIDI path was stored. Progress callbacks keep one fraction per
 * file, and the mask shows their sum divided by filesCount. Close stops any request whose index is
 * nonzero.
 */
using NBidi;
using System;
using UnityEngine;
using UnityEngine.UI;

internal class DownloadSongPopup : Popup
{
	public Transform LoadingText;

	public GameObject maskObject;

	public Text SongName;

	public Text Percent;

	private int downloadedCount;

	private int filesCount;

	private float timer;

	/// <summary>
	/// Highest progress seen so far for the MP3 request, on the 0–1 scale that ScaleMaskObject
	/// expects.
	/// </summary>
	private float mp3Downloadpercent;

	private float midiDownloadpercent;

	private bool downloadError;

	/// <summary>
	/// Request indices returned by FileManager.Get; they stay 0 when no request was made, which
	/// Close relies on.
	/// </summary>
	private int mp3DLRequestIndex;

	private int midiDLRequestIndex;

	private void SetMp3DownloadPercent(float percent)
	{
		// Progress only moves forward and is ignored after an error. Example with two files: MP3
		// at 0.5 and MIDI at 1.0 gives (0.5 + 1.0) / 2 = 0.75 of the mask.
		if (maskObject != null && !downloadError && mp3Downloadpercent < percent)
		{
			mp3Downloadpercent = percent;
			ScaleMaskObject((mp3Downloadpercent + midiDownloadpercent) / (float)filesCount);
		}
	}

	private void SetMidiDownloadPercent(float percent)
	{
		if (maskObject != null && !downloadError && midiDownloadpercent < percent)
		{
			midiDownloadpercent = percent;
			ScaleMaskObject((mp3Downloadpercent + midiDownloadpercent) / (float)filesCount);
		}
	}

	private void Start()
	{
		// For left-to-right languages the loading text and percent label are mirrored by negating
		// their x positions.
		if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
		{
			LoadingText.localPosition = new Vector3(0f - LoadingText.localPosition.x, LoadingText.localPosition.y, LoadingText.localPosition.z);
			Percent.transform.localPosition = new Vector3(0f - Percent.transform.localPosition.x, Percent.transform.localPosition.y, Percent.transform.localPosition.z);
		}
		SongNode songNode = (SongNode)Parameters[0];
		SongName.text = NBidi.NBidi.LogicalToVisual(songNode.Name);
		// Clear both paths so files left from an earlier song can't be played for this one.
		PlayTimeData.MidiFilePathToPlay = PlayTimeData.MP3FilePathToPlay = string.Empty;
		// Without a MIDI URL no request is made and filesCount stays 0, so Update finds the counts
		// equal at once and shows the loading error.
		if (!string.IsNullOrEmpty(songNode.Midi))
		{
			midiDLRequestIndex = MonoBehaviourSingleton<FileManager>.Instance.Get(songNode.Midi, OnMidiComplete, DownloadError, SetMidiDownloadPercent);
			filesCount++;
			if (!string.IsNullOrEmpty(songNode.Mp3))
			{
				mp3DLRequestIndex = MonoBehaviourSingleton<FileManager>.Instance.Get(songNode.Mp3, OnMP3Complete, DownloadError, SetMp3DownloadPercent);
				filesCount++;
			}
			// The percent sign goes before the number for left-to-right and after it otherwise,
			// then passes through LogicalToVisual.
			if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
			{
				Percent.text = NBidi.NBidi.LogicalToVisual("%" + 0);
			}
			else
			{
				Percent.text = NBidi.NBidi.LogicalToVisual(0 + "%");
			}
		}
		// If the counts already match right after the requests, every callback ran inside Get.
		// Offline, any missing path then shows MissingFiles.
		if (PlayerInfo.OfflineMode && downloadedCount == filesCount)
		{
			switch (filesCount)
			{
			case 1:
				if (string.IsNullOrEmpty(PlayTimeData.MidiFilePathToPlay))
				{
					// Zeroing the count makes it differ from the nonzero filesCount, so Update
					// won't also show its own loading error.
					downloadedCount = 0;
					Close();
					Popup.Show("ErrorPopup", Language.GetSentence(Sentence.MissingFiles), null);
				}
				break;
			case 2:
				if (string.IsNullOrEmpty(PlayTimeData.MidiFilePathToPlay) || string.IsNullOrEmpty(PlayTimeData.MP3FilePathToPlay))
				{
					downloadedCount = 0;
					Close();
					Popup.Show("ErrorPopup", Language.GetSentence(Sentence.MissingFiles), null);
				}
				break;
			}
		}
	}

	protected void Update()
	{
		if (filesCount == downloadedCount)
		{
			// timer is still 0 only on the first frame with matching counts, so the mask jumps to
			// full once before the half-second wait.
			if (timer == 0f)
			{
				ScaleMaskObject(1f);
			}
			if (timer >= 0.5f)
			{
				// The error shows whenever there is no MIDI path (none to download, or its download
				// failed), so a song whose MP3 failed still goes on with its MIDI.
				if (string.IsNullOrEmpty(PlayTimeData.MidiFilePathToPlay))
				{
					Close();
					Popup.Show("ErrorPopup", Language.GetSentence(Sentence.ErrorInLoadingMusic), null);
				}
				else
				{
					MonoBehaviourSingleton<Contents>.Instance.SetInstrumentList(((SongNode)Parameters[0]).Device);
					Close();
					Popup.Show("ChooseInstrument", Parameters);
				}
			}
			timer += Time.deltaTime;
		}
	}

	public void ScaleMaskObject(float percent)
	{
		// The bool cast uses Unity's object check and is false once the mask object has been
		// destroyed.
		if ((bool)maskObject)
		{
			// The mask only grows and never passes full. The label shows the truncated whole
			// percent, so 0.756 shows as 75.
			if (!(maskObject.transform.localScale.x <= 1f))
			{
				return;
			}
			if (maskObject.transform.localScale.x < percent)
			{
				maskObject.transform.localScale = new Vector3(percent, maskObject.transform.localScale.y, maskObject.transform.localScale.z);
				if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
				{
					Percent.text = NBidi.NBidi.LogicalToVisual("%" + (int)(percent * 100f));
				}
				else
				{
					Percent.text = NBidi.NBidi.LogicalToVisual((int)(percent * 100f) + "%");
				}
			}
		}
	}

	public void DownloadError(string str)
	{
		if (maskObject != null)
		{
			// An error text equal to "stoped" is ignored completely: it neither counts as finished
			// nor shows an error.
			if (str.Equals("stoped"))
			{
				return;
			}
			// The flag blocks any later progress updates. Counting the failed file as done still
			// lets Update go on.
			downloadError = true;
			Percent.text = string.Empty;
			GameObject loading = transform.Find("Background/Canvas/loading").gameObject;
			Text loadingLabel = loading.GetComponent<Text>();
			loadingLabel.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.ErrorInLoadingMusic));
			maskObject.SetActive(false);
			downloadedCount++;
		}
	}

	public void OnMidiComplete(string Midi)
	{
		// Callbacks do nothing once maskObject compares equal to null, as Unity reports for
		// destroyed objects.
		if (maskObject != null)
		{
			PlayTimeData.MidiFilePathToPlay = Midi;
			downloadedCount++;
		}
	}

	public void OnMP3Complete(string MP3)
	{
		if (maskObject != null)
		{
			PlayTimeData.MP3FilePathToPlay = MP3;
			downloadedCount++;
		}
	}

	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		// Both started requests are stopped on close, so no callback runs on a popup that has
		// gone.
		if (mp3DLRequestIndex != 0)
		{
			MonoBehaviourSingleton<WWWNetworking>.Instance.StopNetworkRequest(mp3DLRequestIndex);
		}
		if (midiDLRequestIndex != 0)
		{
			MonoBehaviourSingleton<WWWNetworking>.Instance.StopNetworkRequest(midiDLRequestIndex);
		}
		base.Close();
	}
}
