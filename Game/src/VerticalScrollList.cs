using UnityEngine;

/// <summary>
/// A list holding every item at once, in rows of up to columnCount items from the top down
/// (achievements).
/// </summary>
class VerticalScrollList : ScrollList
{
    public int columnCount;

    protected override void Start()
    {
        // Initialize may already have run Start when it was called first.
        if (listInfo != null) return;
        arrangeDirection = Language.LanguageDirection;
        base.Start();

        // A column count of 0 from the inspector is treated as a single column.
        listInfo.columnCount = columnCount == 0 ? 1 : columnCount;
        listInfo.listWidth = containerRectTransform.rect.width * parentScale.x;
        listInfo.listHeight = containerRectTransform.rect.height * parentScale.y;
        listInfo.itemWidth = (listInfo.listWidth - (listInfo.columnCount - 1) * listInfo.margin - 2 * listInfo.padding) / listInfo.columnCount;
        MonoBehaviourSingleton<Contents>.Instance.InitializeMenuInfo(listInfo, prefabs, gameObject, prefabsPadding);
    }

    /// <summary>
    /// Creates every item Contents has; an item that does not fit beside the previous ones starts
    /// a new row one margin below. A count of 0 keeps the stored total.
    /// </summary>
    public void Initialize(int totalItemCount)
    {
        if (listInfo == null) Start();
        if (totalItemCount > 0) listInfo.totalItemCount = totalItemCount;

        float side = arrangeDirection == ArrangeDirection.LeftToRight ? 1 : -1;
        float rowTop = containerRectOriginalMaxOffset.y - (this.TopPadding ? listInfo.padding : 0);
        float rowBottom = rowTop;
        float rowWidth = 0;                                                     // width used in the current row

        for (GameObject newPlaceObj = CreateNewItem(Direction.Down); newPlaceObj != null; newPlaceObj = CreateNewItem(Direction.Down))
        {
            RectTransform placeRect = newPlaceObj.GetComponent<RectTransform>();
            float width = placeRect.rect.width * placeRect.localScale.x * parentScale.x;
            float height = placeRect.rect.height * placeRect.localScale.y * parentScale.y;
            float itemPadding = listInfo.itemPadding[listInfo.TemproryPadding];

            // Truncated to int so sub-unit float error does not push an item that fits onto a new row.
            if (rowWidth > 0 && (int)(rowWidth + listInfo.margin + width) > (int)(listInfo.listWidth - 2 * itemPadding))
            {
                rowTop = rowBottom - listInfo.margin;
                rowWidth = 0;
            }
            if (rowWidth > 0) rowWidth += listInfo.margin;

            float start = side > 0 ? containerRectOriginalMinOffset.x + itemPadding : containerRectOriginalMaxOffset.x - itemPadding;
            placeRect.position = new Vector3(start + side * (rowWidth + width / 2), rowTop - height / 2, containerRectTransform.position.z);
            rowWidth += width;
            if (rowTop - height < rowBottom) rowBottom = rowTop - height;
            itemList.AddLast(newPlaceObj);
        }
    }
}
