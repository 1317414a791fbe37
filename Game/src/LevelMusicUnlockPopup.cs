/*
 * Offers to unlock a level-locked song for its price plus a level-gap cost, and on success opens
 * the next popup for that song. Onclick disables both buttons and sends the unlock request. Either
 * callback turns them back on. On an "OK" reply that PurchaseSong accepts, the coin bar shows the
 * change, gold is set to the server's amount and the song button in Parameters[3] is refreshed.
 * Parameters hold the song ID at 1, a challenge flag at 2 and the song button GameObject at 3.
 */
using NBidi;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

internal class LevelMusicUnlockPopup : Popup
{
	public Transform Coin;

	public Transform Spend;

	public Text PriceText;

	public Button Button;

	public Text Message;

	public Button CloseBtn;

	private int songId;

	private SongNode song;

	private int songCost;

	protected void Start()
	{
		if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
		{
			Coin.localPosition = new Vector3(0f - Coin.localPosition.x, Coin.localPosition.y, Coin.localPosition.z);
			Spend.localPosition = new Vector3(0f - Spend.localPosition.x, Spend.localPosition.y, Spend.localPosition.z);
			PriceText.transform.localPosition = new Vector3(0f - PriceText.transform.localPosition.x, PriceText.transform.localPosition.y, PriceText.transform.localPosition.z);
		}
		songId = (int)Parameters[1];
		song = MonoBehaviourSingleton<Contents>.Instance.SearchSongByID(songId);
		int levelDifferenceCost = MonoBehaviourSingleton<Contents>.Instance.GetLevelDifferenceCost(song.Level);
		// A level-gap cost of -1 closes this popup and shows the LevelLessThanRequired error.
		if (levelDifferenceCost == -1)
		{
			Close();
			Popup.Show("ErrorPopup", Language.GetSentence(Sentence.LevelLessThanRequired), null);
		}
		// Example: a price of 100 and a gap cost of 50 shows 150.
		songCost = song.Price + levelDifferenceCost;
		PriceText.text = songCost.ToString();
	}

	private void OnConfirmComplete(JSONNode info)
	{
		CloseBtn.interactable = true;
		Button.interactable = true;
		string msg = string.Empty;
		if (info["Msg"] != null)
		{
			msg = (string)info["Msg"];
		}
		if (msg.Equals("OK"))
		{
			int gold = info["Data"]["Gold"].AsInt;
			if (MonoBehaviourSingleton<Contents>.Instance.PurchaseSong(songId, updateScreen: true))
			{
				// The change is found before SetGold overwrites the local gold. Example: 500
				// locally and 350 from the server animates -150.
				PlayTimeData.CoinBar.StartAnim(gold - PlayerInfo.Gold);
				PlayerInfo.SetGold(gold);
				((GameObject)Parameters[3]).GetComponent<SongButtonContent>().SetLevelInfo();
				MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.Purchase);
				Close();
				// Songs that are still level-locked reopen this popup; any other status goes to
				// the download.
				if (song.GetPlayingStatus() != SongPrePlayMode.LevelBase)
				{
					Popup.Show("DownloadSong", Parameters);
				}
				else
				{
					Popup.Show("LevelMusicUnlockPopup", Parameters);
				}
			}
		}
		else if (msg.Equals("insufficient_credit"))
		{
			// base.Close closes without the click sound.
			base.Close();
			Popup.Show("NoMoney");
		}
		else
		{
			MonoBehaviourSingleton<LoadManager>.Instance.PrintError(msg, Message);
		}
	}

	private void OnConfirmFailed(string error)
	{
		// A callback that comes after Message is destroyed does nothing.
		if (Message != null)
		{
			CloseBtn.interactable = true;
			Button.interactable = true;
			// Any error text containing "400" is treated as too little gold.
			if (error.Contains("400"))
			{
				Close();
				Popup.Show("NoMoney");
			}
			else
			{
				MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, Message);
			}
		}
	}

	public void Onclick()
	{
		CloseBtn.interactable = false;
		Button.interactable = false;
		// The local check uses only song.Price. A shortfall the server reports as
		// "insufficient_credit" also ends at NoMoney.
		if (PlayerInfo.Gold < song.Price)
		{
			Close();
			Popup.Show("NoMoney");
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
			Message.color = Color.black;
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
			NetworkRequestAPI.GetUnlockSongConfirm(songId, OnConfirmComplete, OnConfirmFailed);
		}
	}

	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		base.Close();
	}

	/// <summary>
	/// The challenge flag in Parameters[2] sets the scene to go back to before the download popup
	/// opens.
	/// </summary>
	public void PlaySong()
	{
		Close();
		if ((bool)Parameters[2])
		{
			LayoutController.PreviousScene = SceneState.DailyChallenge;
		}
		else
		{
			LayoutController.PreviousScene = SceneState.SongMenu;
		}
		Popup.Show("DownloadSong", Parameters);
	}
}
