using UnityEngine;

/// <summary>
/// A single row holding every item at once, laid out in the reading direction (categories,
/// instruments, money packs).
/// </summary>
class HorizontalScrollList : ScrollList
{
    protected override void Start()
    {
        // Initialize may already have run Start when it was called first.
        if (listInfo != null) return;
        arrangeDirection = Language.LanguageDirection;
        base.Start();

        listInfo.listWidth = containerRectTransform.rect.width * parentScale.x;
        listInfo.listHeight = containerRectTransform.rect.height * parentScale.y;
        MonoBehaviourSingleton<Contents>.Instance.InitializeMenuInfo(listInfo, prefabs, gameObject, prefabsPadding);
    }

    /// <summary>
    /// Creates every item Contents has, the first one a padding in from the start edge; a count of
    /// 0 keeps the stored total.
    /// </summary>
    public void Initialize(int totalItemCount)
    {
        if (listInfo == null) Start();
        if (totalItemCount > 0) listInfo.totalItemCount = totalItemCount;

        float side = arrangeDirection == ArrangeDirection.LeftToRight ? 1 : -1;
        float edge = side > 0 ? containerRectOriginalMinOffset.x + listInfo.padding : containerRectOriginalMaxOffset.x - listInfo.padding;

        for (GameObject newPlaceObj = CreateNewItem(Direction.None); newPlaceObj != null; newPlaceObj = CreateNewItem(Direction.None))
        {
            RectTransform placeRect = newPlaceObj.GetComponent<RectTransform>();
            float halfWidth = placeRect.rect.width * placeRect.localScale.x * parentScale.x / 2;

            placeRect.position = new Vector3(edge + side * halfWidth, containerRectTransform.position.y, containerRectTransform.position.z);
            edge += side * (2 * halfWidth + listInfo.margin);
            itemList.AddLast(newPlaceObj);
        }
    }
}
