/*
 * Offers a locked song for its price, buys it through the server and then opens the download or
 * the level-unlock popup. Onclick disables both buttons and sends the purchase request. Either
 * callback turns them back on. On an "OK" reply that PurchaseSong accepts, the coin bar shows the
 * change, gold is set to the server's amount and the song button in Parameters[3] is refreshed.
 * Parameters hold the song ID at 1, a challenge flag at 2 and the song button GameObject at 3.
 */
using NBidi;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

internal class MusicPurchasePopup : Popup
{
	public Transform Coin;

	public Transform Spend;

	public Text PriceText;

	public Button Button;

	public Text Message;

	public Button CloseBtn;

	private int songId;

	private SongNode song;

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
		// Only the song's own price is shown, with no level-gap cost added.
		PriceText.text = song.Price.ToString();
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
			// The server's gold total replaces the local value rather than subtracting the price
			// here.
			int gold = info["Data"]["Gold"].AsInt;
			if (MonoBehaviourSingleton<Contents>.Instance.PurchaseSong(songId, updateScreen: true))
			{
				// The change is found before SetGold. Example: 300 locally and 200 from the server
				// animates -100.
				PlayTimeData.CoinBar.StartAnim(gold - PlayerInfo.Gold);
				PlayerInfo.SetGold(gold);
				((GameObject)Parameters[3]).GetComponent<SongButtonContent>().SetLevelInfo();
				MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.Purchase);
				Close();
				// A purchased song that is still level-locked goes on to the unlock popup; any
				// other status goes to the download.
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
		if (Message != null)
		{
			CloseBtn.interactable = true;
			Button.interactable = true;
			// Any error text containing "400" is treated as too little gold and opens NoMoney.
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
		// The buttons are disabled before the local check, so they stay off if the popup closes
		// for NoMoney.
		if (PlayerInfo.Gold < song.Price)
		{
			Close();
			Popup.Show("NoMoney");
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Wait));
			NetworkRequestAPI.GetSongPurchaseConfirm(songId, OnConfirmComplete, OnConfirmFailed);
		}
	}

	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		base.Close();
	}

	public void PlaySong()
	{
		Close();
		// The challenge flag in Parameters[2] decides which scene the download returns to.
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
