/*
 * Shows a song's name, composer, type colour and type logo, and on click sends the player on to
 * start it. If the type's sprite isn't loaded yet, Start listens for a Messenger event named after
 * the type and remembers that name. SetLogo then fills in the logo, and Close removes the listener
 * if it is still waiting. Parameters hold the SongNode at 0, the song ID at 1 and a challenge flag
 * at 2.
 */
using NBidi;
using System;
using UnityEngine;
using UnityEngine.UI;

internal class InstrumentPopup : Popup
{
	public Text songName;

	public Text composerName;

	public Image Logo;

	public Image BackgroundImage;

	private string typeNameForLogo;

	private void Start()
	{
		if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
		{
			Logo.transform.localPosition = new Vector3(0f - Logo.transform.localPosition.x, Logo.transform.localPosition.y, Logo.transform.localPosition.z);
			songName.transform.localPosition = new Vector3(0f - songName.transform.localPosition.x, songName.transform.localPosition.y, songName.transform.localPosition.z);
			composerName.transform.localPosition = new Vector3(0f - composerName.transform.localPosition.x, composerName.transform.localPosition.y, composerName.transform.localPosition.z);
		}
		SongNode songNode = (SongNode)Parameters[0];
		BackgroundImage.color = MonoBehaviourSingleton<Contents>.Instance.GetTypeColor(songNode.Type);
		songName.text = NBidi.NBidi.LogicalToVisual(songNode.Name);
		composerName.text = NBidi.NBidi.LogicalToVisual(songNode.Composer);
		TypeNode typeInfo = MonoBehaviourSingleton<Contents>.Instance.GetTypeInfo(songNode.Type);
		// An unknown type leaves the default logo and registers no listener.
		if (typeInfo != null)
		{
			if (typeInfo.SpriteType == null)
			{
				Messenger.AddListener<Sprite>(typeInfo.Name, SetLogo);
				typeNameForLogo = typeInfo.Name;
			}
			else
			{
				Logo.sprite = typeInfo.SpriteType;
			}
		}
	}

	private void SetLogo(Sprite sp)
	{
		Logo.sprite = sp;
		// The listener is removed once the logo has come, and clearing the name stops Close from
		// removing it a second time.
		Messenger.RemoveListener<Sprite>(typeNameForLogo, SetLogo);
		typeNameForLogo = null;
	}

	public override void Close()
	{
		if (typeNameForLogo != null)
		{
			Messenger.RemoveListener<Sprite>(typeNameForLogo, SetLogo);
		}
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		base.Close();
	}

	/// <summary>
	/// The ID from Parameters[1] becomes the current song before the next popup opens.
	/// </summary>
	public void OnClick()
	{
		Close();
		PlayTimeData.SongID = (int)Parameters[1];
		PlayTimeData.CurrentSong = MonoBehaviourSingleton<Contents>.Instance.SearchSongByID(PlayTimeData.SongID);
		if ((bool)Parameters[2])
		{
			// In challenge mode, a positive attempt cost for challenge 0 goes to the paid-try
			// popup. A cost of 0 or less goes straight to the start confirmation.
			int attempCost = MonoBehaviourSingleton<Contents>.Instance.GetChallengeInfo(0).AttempCost;
			if (attempCost > 0)
			{
				Popup.Show("DailyChallengeTryPopup", attempCost);
			}
			else
			{
				Popup.Show("StartChallenegeConfirm", 0);
			}
		}
		else
		{
			Popup.Show("Difficulty");
		}
	}
}
