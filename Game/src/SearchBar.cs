/*
 * Runs the song search panel, swapping between the main song list and a separate results list.
 * OnSearchClick unifies one letter form in the query and asks Contents to filter songs. It shows
 * the no-results object when none match, swaps the lists, copies the main list's layout on the
 * first search, and resets the results list to the match count. Update goes back to the main list
 * when the field is cleared while results are showing, and OnBackClick also empties the results
 * and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

internal class SearchBar : MonoBehaviour
{
    public VerticalInfiniteScrollList MainList;
    public GameObject originalListObject, searchListObject;
    public VerticalInfiniteScrollList list;
    public GameObject noItem;
    public InputField inputField;
    /// <summary>
    /// Set once the results list has copied the main list's layout.
    /// </summary>
    bool setListValues;

    void Start()
    {
        noItem.SetActive(false);
    }

    public void SetListValue()
    {
        ListInfo mainListInfo = MainList.GetListInfo();
        ListInfo searchListInfo = list.GetListInfo();
        if (MainList != null)
        {
            searchListInfo.listWidth = mainListInfo.listWidth;
            searchListInfo.itemWidth = mainListInfo.itemWidth;
            searchListInfo.itemCount = mainListInfo.itemCount;
            // The dictionary is assigned by reference, so both lists share one padding table.
            searchListInfo.itemPadding = mainListInfo.itemPadding;
            searchListInfo.margin = mainListInfo.margin;
            searchListInfo.padding = mainListInfo.padding;
            searchListInfo.columnCount = mainListInfo.columnCount;
            list.arrangeDirection = MainList.arrangeDirection; ;
        }
        setListValues = true;
    }

    public string SafeFarsiStr(string input)
    {
        // Replaces every occurrence of the first letter with the second, so the query uses one
        // letter form before matching.
        return input.Replace("ي", "ی");
    }

    public void OnSearchClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        // Searches are ignored until the song book has loaded.
        if (!MonoBehaviourSingleton<LoadManager>.Instance.IsLoaded_SongBook)
            return;
        if (!inputField.text.Equals(string.Empty))
        {
            int songCount = 0;
            noItem.SetActive(false);

            inputField.text = SafeFarsiStr(inputField.text);
            MonoBehaviourSingleton<Contents>.Instance.SearchSongsWithSubstring(inputField.text);
            songCount = MonoBehaviourSingleton<Contents>.Instance.GetSerachedSongsBySubStringCount();
            if (songCount == 0)
            {
                noItem.SetActive(true);
            }

            originalListObject.SetActive(false);
            searchListObject.SetActive(true);

            // The layout copy happens on the first search only.
            if (!setListValues)
            {
                SetListValue();
            }
            list.Reset(songCount, -1);
        }
    }

    public void SetStringNull()
    {
        inputField.text = string.Empty;
    }

    public void OnBackClick()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(Sound.NormalBtnClick);
        list.EmptyList();
        list.SetActive(false);
        SetStringNull();
        searchListObject.SetActive(false);
        originalListObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public void OnNulifySearchString()
    {
        SetStringNull();
        searchListObject.SetActive(false);
        originalListObject.SetActive(true);
        noItem.SetActive(false);
    }

    private void Update()
    {
        // Clearing the field returns to the main list without pressing back.
        if (searchListObject.activeSelf && inputField.text.Equals(string.Empty))
        {
            OnNulifySearchString();
        }
    }
}
