/*
 * A tab in a single-select scroll list. One SetInfo overload labels it with a song-book category
 * and refreshes a vertical list on click. The other labels it with a money pack title and notifies
 * RealMoneyPurchase. Both click handlers highlight this tab, deactivate the list's previously
 * checked button and register this one, so the highlight moves from tab to tab. Start must run
 * before Activate so originalFontSize is known.
 */
using UnityEngine;
using UnityEngine.UI;

internal class CategoryButtonContent : ButtonContent
{
    public Button button;
    public bool active;
    public Text text;
    int ID = -1;
    SingleSelectScrollList parrentSingleList;

    /// <summary>
    /// Font size before any highlight; Deactivate restores it exactly.
    /// </summary>
    int originalFontSize;

    // Use this for initialization
    void Start()
    {
        originalFontSize = text.fontSize;
    }

    public void SetText(string st)
    {
        if (!string.IsNullOrEmpty(st))
        {
            text.text = NBidi.NBidi.LogicalToVisual(st);
        }
    }
    public void SetInfo(CategoryNode category, int id, GameObject menu)
    {
        SetText(category.Name);
        button.onClick.RemoveAllListeners();
        ID = id;
        button.onClick.AddListener(() =>
        {
            OnSongBookCategoryClick( menu);
        });
    }

    public void SetInfo(int id, GameObject moneyPackMenu)
    {
        SetText(Contents.Instance.GetMoneyPackInfo(id).Title);
        button.onClick.RemoveAllListeners();
        ID = id;
        button.onClick.AddListener(() =>
        {
            OnChestCategoryClick( moneyPackMenu, true);
        });
    }

    /// <summary>
    /// Clicks on an already active tab do nothing. The parent list comes from the transform's
    /// parent, found on first use and then cached.
    /// </summary>
    public void OnChestCategoryClick(GameObject scene , bool actionButton )
    {

        if (!active)
        {
            PlaySoundEffect();
            Activate();
            if (actionButton)
            {
                scene.GetComponent<RealMoneyPurchase>().OnCategoryButtonClick(ID);
            }

            if (parrentSingleList == null)
            {
                parrentSingleList = transform.parent.GetComponent<SingleSelectScrollList>();
            }

            GameObject buttonObject = parrentSingleList.GetCheckedButton();
            if (buttonObject != null)
                buttonObject.GetComponent<CategoryButtonContent>().Deactivate();


            parrentSingleList.ChangeCheckedButton(this.gameObject);
        }
    }
    /// <summary>
    /// With allowRefresh false, the tab is marked selected without sound and without refreshing the
    /// list.
    /// </summary>
    public void OnSongBookCategoryClick(GameObject menu , bool allowRefresh = true)
    {
        if (!active)
        {
            Activate();

            if (allowRefresh)
            {
                PlaySoundEffect();
                menu.GetComponent<VerticalInfiniteScrollList>().Refresh(ID);
            }

            if (parrentSingleList == null)
            {
                parrentSingleList = transform.parent.GetComponent<SingleSelectScrollList>();
            }

            GameObject buttonObject = parrentSingleList.GetCheckedButton();
            if (buttonObject != null)
                buttonObject.GetComponent<CategoryButtonContent>().Deactivate();


            parrentSingleList.ChangeCheckedButton(this.gameObject);

        }
    }

    public void Activate()
    {
        if (!active)
        {
            active = true;
            text.color = UIConstants.CategoryButtonOnClickColor;
            // Grows the font by a fraction of the original size: 30 with a coefficient of 0.2
            // becomes 36. The active guard keeps the growth from stacking on repeated calls.
            text.fontSize += (int)(originalFontSize * UIConstants.AddFontSizeToCategoryButtonCoef);
        }
    }
    public void Deactivate()
    {
        if (active)
        {
            active = false;
            text.color = UIConstants.CategoryButtonNormalColor;
            text.fontSize = originalFontSize;
        }
    }

    public Button GetButtonInfo()
    {
        return button;
    }
}
