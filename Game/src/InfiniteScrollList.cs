using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the lists that keep only itemCount objects and recycle them from one end to the other
/// while scrolling.
/// </summary>
abstract class InfiniteScrollList : ScrollList
{
    public int itemCount;                                                       // number of objects kept alive at a time
    protected ListStatus listStatus;
    protected Vector3 panelFirstPos;                                            // where the background is pinned every frame
    protected Transform backGroundItem;
    protected Direction listDirection;

    // Reuses the last object as a new first item.
    protected abstract void MoveToBegginingOfList();
    // Reuses the first object as a new last item.
    protected abstract void MoveToEndOfList();
    protected abstract bool FirstOutOfBoundry();
    protected abstract bool LastOutOfBoundry();

    /// <summary>
    /// A see-through image of the panel's size behind the items; pinned at panelFirstPos, it still
    /// catches drags where the panel has scrolled away.
    /// </summary>
    protected void CreateBackground()
    {
        GameObject background = new GameObject("Background");
        background.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        RectTransform backgroundRect = background.GetComponent<RectTransform>();
        backgroundRect.SetParent(transform, false);
        backgroundRect.sizeDelta = containerRectTransform.sizeDelta;
        backGroundItem = backgroundRect;
    }
}
