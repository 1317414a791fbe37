/*
 * Confirms buying a coin pack and starts the purchase through AndroidBridge. Parameters[0] is the
 * pack id; Onclick records it as the current pack in Contents, disables both buttons and sets
 * Noback, which makes Close show a wait message instead of closing. Each result callback, from the
 * server or the store, clears Noback and resets the current pack id to -1. A server OK updates
 * gold from the returned total and shows the coins-added popup, while known error codes close this
 * popup and open an error popup.
 */
using SimpleJSON;
using NBidi;
using UnityEngine.UI;
using UnityEngine;

class CoinPurchaseConfirm : Popup {
	public Text Question;
	public Text Message;
	public Button Btn;
	public Button ChangeNumberBtn;
	bool Noback;
	
	MoneyPackInfo pack;
	void Start()
	{
		Message.text = string.Empty;
		
		// The displayed price uses integer math, so a price of 1000 with Off 20 shows 800, and 999
		// with Off 15 shows 849 (84915 / 100, truncated).
		pack = MonoBehaviourSingleton<Contents>.Instance.GetMoneyPackInfo((int)Parameters[0]);
		// "%s" is replaced by the price after the discount, as the chest shows it, and "%d" by the phone
		// number, both as plain text.
		Question.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Question_CoinPurchaseConfirm).
		                                            Replace("%s", (pack.Price * (100 - pack.Off) / 100).ToString()).
		                                            Replace("%d", PlayerInfo.PhoneNumber)
		                                            );

	}
	void OnServerConfirmComplete(JSONNode info)
	{
		Btn.interactable = true;
		ChangeNumberBtn.interactable = true;
		Noback = false;
		MonoBehaviourSingleton<Contents>.Instance.SetCurrentMoneyPackId(-1);
		
		string msg = string.Empty;
		if (info ["Msg"] != null)
			msg = (string)info ["Msg"];
		
		if(msg.Equals("OK"))
		{
			// Data.Gold is the new total; the bar animates the gain from the local total before
			// that total is overwritten.
			int totalGold = info["Data"]["Gold"].AsInt;
			PlayTimeData.CoinBar.StartAnim(totalGold - PlayerInfo.Gold);
			PlayerInfo.SetGold(totalGold);
			
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.Purchase, false);
			base.Close();
			Popup.Show("AddCoinInfoPopUp", new object[] {pack.GoldCount});
		}
		else if(msg.Equals("insufficient_credit"))
		{
			base.Close();
			Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.NotEnoughPhoneCredit), null});
		}
		else if(msg.Equals("wrong_data"))
		{
			base.Close();
			Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.InvalidPhoneNumber), null});
		}
		else
		{
			// Unknown messages leave the popup open with both buttons re-enabled, so the player
			// can retry.
			MonoBehaviourSingleton<LoadManager>.Instance.PrintError(msg, Message);
		}
		
	}
	
	public void OnServerConfirmFailed(string error)
	{
		Noback = false;
		MonoBehaviourSingleton<Contents>.Instance.SetCurrentMoneyPackId(-1);
		if(Message !=null)
		{
			Btn.interactable = true;
			ChangeNumberBtn.interactable = true;
			MonoBehaviourSingleton<LoadManager>.Instance.PrintError(error, Message);
		}
		
	}
	
	public void Onclick()
	{
		Btn.interactable = false;
		ChangeNumberBtn.interactable = false;
		Noback = true;
		MonoBehaviourSingleton<Contents>.Instance.SetCurrentMoneyPackId((int)Parameters[0]);
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Loading));
		AndroidBridge.Instance.Purchase(this, (int)Parameters[0]);
	}
	
	public void OnChangePhoneNumber()
	{
		Close();
		Popup.Show("GetPhoneNumber");
	}
	public void OnBazarPurchaseFailed()
	{
		Noback = false;
		MonoBehaviourSingleton<Contents>.Instance.SetCurrentMoneyPackId(-1);
		base.Close();
		Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.BazarPurchaseFailed), null});
	}
	
	public void OnBazarPurchaseComplete()
	{
		Noback = false;
		MonoBehaviourSingleton<Contents>.Instance.SetCurrentMoneyPackId(-1);
		base.Close();
		Popup.Show("ErrorPopup", new object[] {"Successfull Bazar Purchase", null});
	}
	
	public override void Close()
	{
		if(Noback)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
			base.Close();
		}
	}
}
