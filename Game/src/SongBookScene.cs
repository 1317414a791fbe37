/*
 * Runs the song book screen. Start sets up sound, layout and version popups. Update polls the
 * LoadManager singleton each frame until the song book content is ready, then fills the button
 * lists and places the header title once. After that it keeps the header and the horizontal
 * category list matched to whatever card is first on screen in the vertical list. SetTitleObject
 * does this matching, using the scroll delta that Update accumulates and the changeText flag to
 * step back at most one category per change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

class SongBookScene : MonoBehaviour
{
    public GameObject Repository;

    public GameObject loading;
    public GameObject title;
    public VerticalInfiniteScrollList cardList;
    public HorizontalScrollList categoryList;
    public SearchBar Search;
    private bool contentLoaded = false;
    /// <summary>
    /// Sum of cardList.DeltaY since the last reset. Only its sign is read: a negative value is what
    /// lets SetTitleObject move the header back one category.
    /// </summary>
    private float ListDeltaY = 0;
    public List<SongButtonContent> SongButtons = new List<SongButtonContent>();
    public List<CategoryButtonContent> CategoryButtons = new List<CategoryButtonContent>();
    public List<TitleButtonContent> TitleButtons = new List<TitleButtonContent>();
    public List<ButtonContent> NoItemButtons = new List<ButtonContent>();
    /// <summary>
    /// Limits the step back to one per category change. It is set true when a title button switches
    /// the category and false after a step back, so further scrolling over the same cards does not
    /// keep lowering the index.
    /// </summary>
    private bool changeText = true;
    /// <summary>
    /// -1 matches no category index, so the first real title button seen always sets the header.
    /// </summary>
    private int currentCategoryIndex = -1;

    void Start()
    {
        // IsMainSongOn holds the "isMute" pref that StartUpScene restores, and only the value 1
        // plays the theme.
        if (PlayTimeData.IsMainSongOn == 1)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.MainTheme, false);
        }
        LayoutController.LoadNewScene(SceneState.SongMenu, gameObject);
        if (!MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook)
        {
            // The header stays hidden until Update has loaded the content and
            // InitializeTitleObject places and re-enables it.
            title.SetActive(false);
        }

        Search.gameObject.SetActive(false);

    if (PlayTimeData.NewVersionDownloadStatus == DownloadVersionStatus.Done)
    {
      Popup.Show("InstallNewVersion");
    }
    else if (PlayTimeData.NewVersionDownloadStatus == DownloadVersionStatus.Error)
    {
      Popup.Show("ErrorPopup", new object[] { Language.GetSentence(Sentence.ErrorDownloadNewVersion), null });
      // Reset after showing, so the download error popup appears once rather than on every later
      // load of this scene.
      PlayTimeData.NewVersionDownloadStatus = DownloadVersionStatus.NoDownload;
    }
  }

  public void OnSearchClick()
  {
    MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
    Search.gameObject.SetActive(true);
  }

  /// <summary>
  /// Back action: while the search bar is open, this only closes the search through the bar's own
  /// back handler; otherwise it returns to the main menu.
  /// </summary>
  public void Close()
  {
    if (Search.gameObject.activeSelf)
    {
      Search.OnBackClick();
    }
    else
    {
      MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick, false);
      MonoBehaviourSingleton<LoadManager>.Instance.LoadLevel(SceneState.MainMenu);
    }
  }

  private void InitializeTitleObject()
  {
    RectTransform cardListRT = cardList.gameObject.GetComponent<RectTransform>();
    RectTransform titleRT = title.GetComponent<RectTransform>();
    MonoBehaviourSingleton<Contents>.Instance.JustifyObjectSizeFromWidth(title, cardListRT.rect.width);
    // Pins the scaled title to the top edge of the card list plus 5 units. For example, a list 800
    // high with a title 100 high at scale 1 gives y = 400 - 50 + 5 = 355.
    title.transform.localPosition = new Vector3(0,+cardListRT.rect.height/2-titleRT.rect.height/2*title.transform.localScale.y+5f, 0);
    title.SetActive(true);
  }

  /// <summary>
  /// Called every frame from Update with the first visible card, and updates the header and the
  /// selected category only when the category has to change.
  /// </summary>
  private void SetTitleObject(GameObject firstScreenObject)
  {
    int currentCatID = 0;
    PrefabType type = firstScreenObject.GetComponent<ButtonContent>().Type;

    switch (type)
    {
      case PrefabType.TitleButton:
                {
                    currentCatID = firstScreenObject.GetComponent<TitleButtonContent>().CategoryID;
                    // Title IDs below UIConstants.NoItem belong to a real category. Integer
                    // division by CategoryMultiplier turns the title ID into the category ID and
                    // drops the remainder.
                    if (currentCatID < UIConstants.NoItem)
                    {
                        currentCatID = currentCatID / UIConstants.CategoryMultiplier;
                        // Only a change of category touches the header, so the same title staying
                        // on top costs only this check per frame.
                        if (MonoBehaviourSingleton<Contents>.Instance.GetCategoryIndex(currentCatID) != currentCategoryIndex)
                        {
                            string titleText = MonoBehaviourSingleton<Contents>.Instance.GetCategoryNameByID(currentCatID);
                            title.GetComponent<TitleButtonContent>().SetInfo(titleText, currentCatID);
                            currentCategoryIndex = MonoBehaviourSingleton<Contents>.Instance.GetCategoryIndex(currentCatID);
                            // Selects the matching entry in the horizontal category list, which
                            // keeps both lists aligned with the header.
                            categoryList.GetElementAt(currentCategoryIndex).GetComponent<CategoryButtonContent>().OnSongBookCategoryClick(cardList.gameObject, false);
                            ListDeltaY = 0;
                            changeText = true;
                        }
                    }
                    else
                    {
                        // A placeholder entry (ID at or above NoItem) on top after negative
                        // scrolling moves the header back to the previous category, once per
                        // change. If the list was just refreshed or the delta is not negative, the
                        // accumulator is cleared instead.
                        if (changeText)
                        {
                            if (!cardList.GetJustRefresh() && ListDeltaY < 0)
                            {
                                if (currentCategoryIndex > 0)
                                {
                                    currentCategoryIndex--;
                                    string titleText = MonoBehaviourSingleton<Contents>.Instance.GetCategoryNameByIndex(currentCategoryIndex);
                                    title.GetComponent<TitleButtonContent>().SetInfo(titleText, MonoBehaviourSingleton<Contents>.Instance.GetCategoryID(currentCategoryIndex));
                                    categoryList.GetElementAt(currentCategoryIndex).GetComponent<CategoryButtonContent>().OnSongBookCategoryClick(cardList.gameObject, false);
                                    changeText = false;
                                }
                            }
                            else
                            {
                                ListDeltaY = 0;
                            }
                        }
                    }
                    break;
                }
      // Same step back for song cards, but here ListDeltaY is cleared only once changeText is
      // already false; a just-refreshed list leaves it untouched.
      case PrefabType.SongButton:
        {
          if (changeText)
          {
            if (!cardList.GetJustRefresh())
            {
              if (ListDeltaY < 0 && currentCategoryIndex > 0)
              {
                currentCategoryIndex--;
                string titleText = MonoBehaviourSingleton<Contents>.Instance.GetCategoryNameByIndex(currentCategoryIndex);
                title.GetComponent<TitleButtonContent>().SetInfo(titleText, MonoBehaviourSingleton<Contents>.Instance.GetCategoryID(currentCategoryIndex));
                categoryList.GetElementAt(currentCategoryIndex).GetComponent<CategoryButtonContent>().OnSongBookCategoryClick(cardList.gameObject, false);
                changeText = false;
              }
            }
          }
          else
          {
            ListDeltaY = 0;
          }
          break;
        }
      default:
        break;
    }
  }

    void Update()
    {
        // One-time setup when the content reports loaded: update purchasable songs, fill the
        // repository lists, set up the sub menus, remove the loading object, then place the
        // header.
        if (!contentLoaded)
        {
            if (MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook)
            {
                MonoBehaviourSingleton<Contents>.Instance.UpdatePurchasableSongs();
                MonoBehaviourSingleton<Contents>.Instance.SetSongBookObjectsInRepository(SongButtons, CategoryButtons, TitleButtons, NoItemButtons, Repository);                
                MonoBehaviourSingleton<Contents>.Instance.InitializeSubMenus(Menu.SongMenu);
                Destroy(loading);
                InitializeTitleObject();
                contentLoaded = true;
            }
            else if (MonoBehaviourSingleton<LoadManager>.Instance.Error_SongBook)
            {
                // On a load error it asks LoadManager to load again and keeps polling on later
                // frames.
                MonoBehaviourSingleton<LoadManager>.Instance.LoadSongBookContent();
            }

        }
        else
        {
            // Scroll delta keeps adding up until SetTitleObject clears it, so its sign shows the
            // net scroll direction since the last reset.
            ListDeltaY += cardList.DeltaY;
            GameObject firstScreenObject = cardList.GetFisrtObjectOnTheScreen();
            if (firstScreenObject != null)
            {
                SetTitleObject(firstScreenObject);
            }
        }
    }
}
