/*
 * Drives a popup that pages through real-money packs one at a time. Start sets the in-popup flag
 * and mirrors the arrow buttons for the layout direction. When online, it either loads the pack
 * list or reuses the one Contents already holds, and both routes end in GetPackInfoCompleted,
 * which sizes the list and shows the first pack. Arrow clicks and category clicks both move
 * currentPack and refresh the chest button, then ShowNextButtons hides whichever arrow would leave
 * the range.
 */
using System;
using NBidi;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;






/// <summary>
/// Pager over the real-money packs; currentPack is the shown index and packCount the pack count,
/// valid indices 0..packCount-1.
/// </summary>
internal class RealMoneyPurchase : Popup
{
	public HorizontalScrollList list;
	public ChestButtonContent chestButton;
	public HorizontalScrollList categoryList;
	public Text Loading;
	public GameObject NextBtn;
	public GameObject PreviousBtn;

	private int currentPack;
	private int packCount;



	// Use this for initialization
	private void Start()
	{
		PlayTimeData.IsInRealMoneyPopup = true;
		// For left-to-right layouts the two arrow objects are swapped, and OnNextButtonClick
		// negates its step to match, so each arrow still moves toward its own side.
		if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
		{
			GameObject a = NextBtn;
			NextBtn = PreviousBtn;
			PreviousBtn = a;
		}
		if (PlayerInfo.OfflineMode)
		{
			return;
		}
		Loading.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Loading));
		// Reloads when the last load failed or nothing is held, and the chest button stays hidden
		// until the data arrives. Otherwise the completion handler runs at once with an empty
		// node, which it does not read.
		if (MonoBehaviourSingleton<LoadManager>.Instance.Error_MoneyPack || (MonoBehaviourSingleton<Contents>.Instance.GetMoneyPackCount() == 0)) {
			MonoBehaviourSingleton<LoadManager>.Instance.LoadMoneyPack(GetPackInfoCompleted, GetPackInfoFailed);
			chestButton.gameObject.SetActive(false);
		}else
			GetPackInfoCompleted(string.Empty);
	}

	public void GetPackInfoCompleted(JSONNode info)
	{
		// Unity reports a destroyed object as null, so a response arriving after the popup is gone
		// does nothing.
		if (NextBtn != null)
		{
			packCount = Contents.Instance.GetMoneyPackCount();
			this.list.Initialize(this.packCount);
			this.chestButton.gameObject.SetActive(true);
			// A step of 0 keeps index 0, which shows the first pack and selects its category.
			OnNextButtonClick(0);
			Destroy(this.Loading.gameObject);
		}
	}

	public void GetPackInfoFailed(string error)
	{
		if (NextBtn != null)
		{
			Loading.color = Color.red;
			Loading.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NoServerContact));
		}
	}
	private void ShowNextButtons()
	{
		if (currentPack == 0)
		{
			PreviousBtn.SetActive(false);
		}
		else
		{
			PreviousBtn.SetActive(true);
		}

		if (currentPack == (packCount - 1))
		{
			NextBtn.SetActive(false);
		}
		else
		{
			NextBtn.SetActive(true);
		}
	}

	public void OnNextButtonClick(int number)
	{
		if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
		{
			number = -number;
		}

		// No paging happens while a pack id other than -1 is set or no packs exist, and the arrows
		// are not refreshed either.
		if((Contents.Instance.GetCurrentMoneyPackId() != -1) || (packCount ==0 ))
			return;

		int current = currentPack + number;

		// Out-of-range steps are ignored. With 3 packs at index 2, a step of +1 gives 3, so
		// nothing changes and only the arrows are refreshed.
		if ((current > -1) && (current < packCount))
		{
			currentPack = current;
			this.chestButton.SetInfo(current, null);
			GameObject moneyPack = this.categoryList.GetElementAt(current);
			if (moneyPack != null)
			{
				moneyPack.GetComponent<CategoryButtonContent>().OnChestCategoryClick(this.gameObject, false);
			}
		}

		ShowNextButtons();
	}

	public void OnCategoryButtonClick(int number)
	{
		currentPack = number;

		this.chestButton.SetInfo(number, null);
		ShowNextButtons();
	}

	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		base.Close();
		PlayTimeData.IsInRealMoneyPopup = false;
	}
}
