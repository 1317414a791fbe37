/*
 * Shows one achievement's description, coin reward and icon in a popup, and lets the player claim
 * its gift from the server. Start reads the achievement id and the list button from Parameters,
 * copies the button's logo and background with full alpha, and enables the claim button only for a
 * claimable gift. OnClaimClick locks the button and sets isClaiming, which makes Close refuse to
 * shut the popup until OnClaimComplete or OnClaimFailed clears the flag. On success the gold total
 * is updated, the list button is refreshed in the achievement scene, and a coins-added popup
 * follows.
 */
using UnityEngine;
using NBidi;
using UnityEngine.UI;
using SimpleJSON;

class AchievementDescription : Popup
{

	public Transform Coin;
	public Transform YourGift;
	public Image Logo;
	public Image LogoBg;
	public Text Description;
	public Text CoinNumber;
	public Button ClaimBtn;
	public Text Error;
	public Text ButtonText;
	
	private AchievementNode achievement;
	private bool isClaiming;
	AchievementButtonContent achievementButton;
	int achievementID = -1;
	void Awake()
	{
		ClaimBtn.interactable = false;
	}
	
	void Start()
	{
		
		// The prefab is laid out for right-to-left text; for left-to-right languages the coin
		// icon, gift label and coin count are mirrored by negating their local x.
		if(Language.LanguageDirection == ArrangeDirection.LeftToRight)
		{
			Coin.localPosition = new Vector3(-Coin.localPosition.x, Coin.localPosition.y,Coin.localPosition.z);
			YourGift.localPosition = new Vector3(-YourGift.localPosition.x, YourGift.localPosition.y, YourGift.localPosition.z);
			CoinNumber.transform.localPosition = new Vector3(-CoinNumber.transform.localPosition.x, CoinNumber.transform.localPosition.y, CoinNumber.transform.localPosition.z);
		}
		// Parameters must hold the achievement id as an int at index 0 and the list button at
		// index 1; any other types make these casts throw.
		achievementButton = (AchievementButtonContent)Parameters[1];
		achievementID = (int)Parameters[0];
		achievement = Achievements.GetAchivementFromList(achievementID);
		Description.text = NBidi.NBidi.LogicalToVisual(achievement.Description);
		
		Color c;
		
		var image = achievementButton.Logo;
		Logo.sprite = image.sprite;
		c = image.color;
		// The popup keeps the list icon's tint but always shows it fully opaque.
		c.a = 1;
		Logo.color = c;
		
		
		var imageBg = achievementButton.Background;
		LogoBg.sprite = imageBg.sprite;
		c = imageBg.color;
		c.a = 1;
		LogoBg.color = c;

		CoinNumber.text = achievement.Coin.ToString();
		achievementID -= 2;
		
		// A gift that is neither claimable nor claimed leaves the button disabled with its default
		// label; only a claimed gift gets the Claimed text.
		if(achievement.GiftState == GiftStatus.Claimable)
		{
			ClaimBtn.interactable = true;
		}
		else
		{
			if(achievement.GiftState == GiftStatus.Claimed)
				ButtonText.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Claimed));
			
			ClaimBtn.interactable = false;
		}
		
		
	}
	public override void Close()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		// While a claim is in flight the popup stays open and shows a wait message.
		if (isClaiming)
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.ErrorBtnClick, false);
			Error.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.WaitTillDone));
		}
		else
		{
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
			base.Close();
		}

	}
	public void OnClaimClick()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
		ButtonText.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Loading));
		ClaimBtn.interactable = false;
		isClaiming = true;
		// Asked last, so a failure callback that runs synchronously resets the state set above.
		NetworkRequestAPI.ClaimAchievement(achievement.ID,OnClaimComplete,OnClaimFailed);
	}
	
	/// <summary>
	/// Success needs Msg to be exactly "OK"; a missing Msg leaves an empty string, which goes to
	/// OnClaimFailed like any other text.
	/// </summary>
	void OnClaimComplete(JSONNode info)
	{
		string msg = string.Empty;
		if (info["Msg"] != null)
			msg = (string)info["Msg"];
		
		if (msg.Equals("OK"))
		{
			int coin = 0;
			isClaiming = false;
			// Category achievements return Data.Gold as [new total, reward]; the bar animates the
			// difference from the local total, so a local 100 and a server total of 150 animate
			// +50, and the category is then reset from Data.
			if(achievement.Type == AchivementType.Category)
			{
				coin = info["Data"]["Gold"][1].AsInt;
				int currentTotalGold = info["Data"]["Gold"][0].AsInt;
				PlayTimeData.CoinBar.StartAnim(currentTotalGold - PlayerInfo.Gold);
				PlayerInfo.SetGold(currentTotalGold);
				Achievements.ResetCategory(info["Data"]);
				
			}
			else
			{
				// Other types return only the reward in Data, which is added to the local total.
				coin = info["Data"].AsInt;
				PlayTimeData.CoinBar.StartAnim(coin);
				PlayerInfo.SetGold(PlayerInfo.Gold + coin);
			}
			
			
			achievement.GetGift();
			if(LayoutController.CurrentScene == SceneState.Achievement)
			{
				achievementButton.OnClaimAchievement();
			}
			// isClaiming was cleared above, so this Close goes through instead of showing the wait
			// message.
			Close();
			
			Popup.Show("AddCoinInfoPopUp", new object[] {coin});
		}
		else
			OnClaimFailed(msg);
	}
	
	void OnClaimFailed(string err)
	{
		isClaiming = false;
		// In the game scene closing the error popup resumes the achievement sequence (ErrorPopUp.Close),
		// so it does not stall on a failed claim.
		if(LayoutController.CurrentScene == SceneState.Game)
		{
			Close();
			Popup.Show("ErrorPopup", new object[] {
				Language.GetSentence(Sentence.NoServerContactForAchievement), null
				});
		}
		else
		{
			// Outside the game scene the popup stays open and the button is re-enabled for a
			// retry; if PrintError returns false, the generic claim-failed text is shown.
			ClaimBtn.interactable = true;
			ButtonText.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.ClaimGift));
			Debug.Log(" Claim Failed ");
			if (!MonoBehaviourSingleton<LoadManager>.Instance.PrintError (err, Error)) {
				Error.text = NBidi.NBidi.LogicalToVisual (Language.GetSentence (Sentence.ErrorInGiftClaim));
			}
		}
	}
}
