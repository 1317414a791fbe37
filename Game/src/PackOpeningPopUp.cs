/*
 * Shows the songs of an opened pack as up to three cards, reading rows of song id and returned
 * credit from the first popup parameter. Start fills one card per row until it reaches a song id
 * of zero or less, buys each song locally and hides the unused cards. addCardFliped counts flips
 * and pays out credit. Update closes the popup on a touch once every filled card is flipped.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using NBidi;

/// <summary>
/// This class manage the pack opening feature. 
/// </summary>
class PackOpeningPopUp : Popup
{
    /// <summary>
    /// An array containing the 3 buttons of the pack
    /// </summary>
    public GameObject[] cards = new GameObject[3];

    /// <summary>
    /// How many cards were flipped
    /// </summary>
    private int cardFlipedCount = 0;

    /// <summary>
    /// A count on how many cards can be clicked
    /// </summary>
    private int flipableCards = 0;

    public void addCardFliped(int index)
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.CardFlip);
        cardFlipedCount++;
        // Column 1 of the row is the returned credit. For example, a row {12, 50} adds 50 gold and
        // animates the coin bar by 50, while 0 adds nothing.
        int returnCredit = ((int[,])Parameters[0])[index, 1];

        if (returnCredit > 0)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.Purchase);
            PlayTimeData.CoinBar.StartAnim(returnCredit);
            PlayerInfo.SetGold(PlayerInfo.Gold + returnCredit);
        }
    }    

    /// <summary>
    /// A click counts as outside only if it does not hit any visible card
    /// </summary>
    /// <param name="mousePos"></param>
    /// <returns></returns>
    protected override bool CheckClickOut(Vector2 mousePos)
    {
        // Card positions are compared in screen space, so the world point is converted first.
        mousePos = Camera.main.WorldToScreenPoint(new Vector3(mousePos.x, mousePos.y, 0));

        // The first card's size is used as the bounds of every card.
        RectTransform rect = this.cards[0].GetComponent<RectTransform>();
        float halfWidth = (rect.rect.width * rect.localScale.x) / 2;
        float halfHeight = (rect.rect.height * rect.localScale.y) / 2;
                
        bool retVal = true;
        for (int cardIndex = 0; cardIndex < this.cards.Length; cardIndex++) {
            // Hidden cards are skipped, so a touch where an unused card would be counts as
            // outside.
            if (this.cards[cardIndex].activeSelf) {
                if (mousePos.x >= this.cards[cardIndex].transform.position.x - halfWidth) {
                    if (mousePos.x <= this.cards[cardIndex].transform.position.x + halfWidth) {
                        if (mousePos.y >= this.cards[cardIndex].transform.position.y - halfHeight) {
                            if (mousePos.y <= this.cards[cardIndex].transform.position.y + halfHeight) {
                                retVal = false;
                            }
                        }
                    }
                }
            }
        }
        return retVal;
	}

    ///<summary>
    ///Fills a card for every song of the pack and purchases it<para/>
    ///Hides the cards that are not used
    ///</summary>
    private void Start()
    {
        int itteration = 0;
        int songId = 0;
        PackOpenButtonContent packOpenButtonContent = null;
        int[,] info = (int[,])Parameters[0];
        SongNode song = null;

        if (info.Length > 0)
        {
            // The bound check comes first, so a full pack of three never reads past the array. For
            // rows {12,0},{0,0},{0,0}, only card 0 is filled and flipableCards ends at 1.
            for (itteration = 0; itteration < 3 && info[itteration, 0] > 0; itteration++)
            {
                songId = info[itteration, 0];
                packOpenButtonContent = this.cards[itteration].GetComponent<PackOpenButtonContent>();
                song = MonoBehaviourSingleton<Contents>.Instance.SearchSongByID(songId);
                var purchased = MonoBehaviourSingleton<Contents>.Instance.PurchaseSong(songId, false);
                var songButtonPreview = packOpenButtonContent.GetSongButton().GetComponent<SongButtonContent>();
                songButtonPreview.SetInfo(song, songId, false);
                // A false result from PurchaseSong shows the sold badge on that card.
                if (!purchased)
                {
                    packOpenButtonContent.ActivateSoldBadge(true);
                }
                else
                {
                    packOpenButtonContent.ActivateSoldBadge(false);
                }

                this.flipableCards++;
            }

            if (itteration < 3)
            {
                for (; itteration < 3; itteration++)
                {
                    this.cards[itteration].SetActive(false);
                }
            }
        }
        else
        {
            // Length counts every cell, so this only triggers for an empty array.
            this.Close();
        }
    }

    void Update() 
    {
		if (InputManager.IsThereAnyTouch) 
        {
			// Touches are ignored until every filled card has been flipped.
			if (this.cardFlipedCount == this.flipableCards) 
            {
				if (this.QuitOnClickOut) 
                {
					for (int i = 0; i < InputManager.TouchesCount; i++) 
                    {
						if (InputManager.IsTouchDown(i)) 
                        {
							Close();
						}
					}
				}
			}
		}
    }
}
