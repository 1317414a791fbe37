/*
 * Offers another try at the daily challenge for the price given in Parameters[0]. Onclick closes
 * this popup in both branches and then opens either the no-money popup or the start confirmation
 * with the same price.
 */
using UnityEngine;
using UnityEngine.UI;
using NBidi;

class DailyChallengeTryPopup : Popup {
	
	public Transform Coin;
	public Transform Spend;
	public Text PriceText;
	public Button Button;
	public Button CloseBtn;
	int price;
	SongNode song;
	
	protected void Start() {
		// For left-to-right languages the coin icon, label and price are mirrored by negating
		// their local x.
		if(Language.LanguageDirection == ArrangeDirection.LeftToRight)
		{
			Coin.localPosition = new Vector3(-Coin.localPosition.x, Coin.localPosition.y,Coin.localPosition.z);
			Spend.localPosition = new Vector3(-Spend.localPosition.x, Spend.localPosition.y, Spend.localPosition.z);			
			PriceText.transform.localPosition = new Vector3(-PriceText.transform.localPosition.x, PriceText.transform.localPosition.y, PriceText.transform.localPosition.z);			
		}
		price =  (int) Parameters[0];
		
		PriceText.text = price.ToString();
	}

	public void Onclick()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		// A gold total equal to the price is enough: with 50 gold and a price of 50, the
		// confirmation opens.
		if(PlayerInfo.Gold < price)
		{
			Close();
			Popup.Show("NoMoney");
		}
		else
		{
			Close();
			Popup.Show("StartChallenegeConfirm", new object[] { price});
		}
	}
	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		base.Close();
	}
}
