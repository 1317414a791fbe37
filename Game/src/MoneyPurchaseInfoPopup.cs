/*
 * Reports a purchase result: true in Parameters[0] shows the success sentence, and false shows the
 * failure sentence.
 */
using NBidi;
using UnityEngine;
using UnityEngine.UI;

internal class MoneyPurchaseInfoPopup : Popup
{
	public Text Message;

	private void Start()
	{
		if ((bool)Parameters[0])
		{
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PurchaseSucc));
		}
		else
		{
			Message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PurchaseFailed));
		}
	}

	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
		base.Close();
	}
}
