/*
 * Keeps a vertical list of recycled item objects, in one or more columns, inside a ScrollRect.
 * Only the items near the viewport are held in itemList, and the Contents singleton is asked to
 * create, refill or delete them. Start measures the container and registers listInfo with
 * Contents. Initialize, Reset or Refresh then fill itemList from the top. Each Update while active
 * reports the list's edge state to the parent InfiniteScrollRect and derives the scroll direction
 * from last frame's vertical movement. It then moves items that left the view from one end of
 * itemList to the other, with HandleNewObjectPlace placing each one next to a neighbor item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a list item object with a padding value. The constructor's defaults leave obj null and
/// padding -1.
/// </summary>
struct ListItemsInfo {
    public GameObject obj;
    public float padding;
    public ListItemsInfo(GameObject gameObj = null, float pad = -1) {
        obj = gameObj;
        padding = pad;
    }
}

class VerticalInfiniteScrollList : InfiniteScrollList {
    /// <summary>
    /// Number of columns set from outside. Start treats 0 as a single column.
    /// </summary>
    public int columnCount;
    /// <summary>
    /// Scaled y of this transform as stored by the last SetParrentDirection call, first set in
    /// Start. The next frame's deltaY is measured from it.
    /// </summary>
    private float panelPrevY;
    /// <summary>
    /// Gates all per-frame work in Update. Initialize, Reset and SetActive set it. It stays false
    /// when Initialize finds nothing to show.
    /// </summary>
    private bool isActive = false;
    /// <summary>
    /// Scaled vertical movement of this transform during the last frame. It is positive while
    /// content rises, negative while it drops, and zero when still.
    /// </summary>
    private float deltaY;
    /// <summary>
    /// Node of the topmost item whose bottom reaches below the container's top edge.
    /// RefreshOnNewIndices anchors on it and dereferences it, so it must have been found first.
    /// </summary>
    private LinkedListNode<GameObject> firstObjectOnTheScreen;
    protected InfiniteScrollRect ParentScrollRect;
    public float DeltaY
    {
        get { return deltaY; }
    }

	protected override void Start () {
        // Decides which edge rows start from: max x for LeftToRight, min x otherwise.
        arrangeDirection = Language.LanguageDirection;
        base.Start();
        
        // columnCount is the divisor in the item-width formula below and in the column modulo of
        // HandleNewObjectPlace, so 0 is replaced by 1.
        if (columnCount == 0)
        {
            listInfo.columnCount = 1;
        }
        else
        {
            listInfo.columnCount = columnCount;
        }
        
        // Here and in all the geometry below, positions and sizes are multiplied by parentScale.
        // panelFirstPos is where Update pins the background every frame.
        panelFirstPos = new Vector3(containerRectTransform.position.x * parentScale.x, containerRectTransform.position.y * parentScale.y, containerRectTransform.position.z * parentScale.z);
        panelPrevY = containerRectTransform.position.y * parentScale.y;
        listInfo.listWidth = containerRectTransform.rect.width * parentScale.x;
        // Width of one column: the list width minus the gaps between columns and the padding on
        // both sides, split evenly. For example, width 1000, 3 columns, margin 20 and padding 30
        // give (1000 - 40 - 60) / 3 = 300.
        listInfo.itemWidth = (listInfo.listWidth - (listInfo.columnCount - 1) * listInfo.margin - 2 * listInfo.padding) / listInfo.columnCount;
        listInfo.listHeight = containerRectTransform.rect.height * parentScale.y;
        listInfo.itemCount = itemCount;

        // The parent ScrollRect is forced to vertical-only, Unrestricted scrolling, so it does no
        // clamping of its own. Edge alignment comes from the snapping in IsEndOfList and
        // IsBeginingOfList.
        ScrollRect parentRect = this.transform.parent.gameObject.GetComponent<ScrollRect>();
        parentRect.vertical = true;
        parentRect.horizontal = false;
        parentRect.movementType = ScrollRect.MovementType.Unrestricted;
        CreateBackground();
        
        // Hands listInfo, the prefabs and this object to Contents, which from then on creates and
        // refills the items. The list state is read back only after that.
        MonoBehaviourSingleton<Contents>.Instance.InitializeMenuInfo(listInfo, prefabs, gameObject, prefabsPadding);
        listStatus = listInfo.CheckListCurrentState();

        // Update, Reset and Refresh all call into this parent, so they rely on Start having run.
        ParentScrollRect = this.transform.parent.GetComponent<InfiniteScrollRect>();
	}

    /// <summary>
    /// Runs the whole Start setup again, which re-measures the container and registers listInfo
    /// with Contents once more.
    /// </summary>
    public void ReStart()
    {
        Start();
    }

    /// <summary>
    /// Builds itemList from empty. The first item is pinned to the container's top corner, and up
    /// to listInfo.itemCount - 1 more are chained after it. A positive argument replaces the stored
    /// total. A stored total of 0, or no first item from Contents, returns before isActive is set.
    /// The chain stops at the first null from Contents.
    /// </summary>
    public void Initialize(int totalItemCount = 0)
    {
        int i = 0;
        GameObject newPlaceObj = null;
        GameObject prevObj = null;

        if(totalItemCount > 0) listInfo.totalItemCount = totalItemCount;   
        if (listInfo.totalItemCount == 0) return;   

        newPlaceObj = CreateNewItem(Direction.Down);
        // With TopPadding the first item sits listInfo.padding below the top edge; otherwise it is
        // flush with it.
        float paddingTop = this.TopPadding ? listInfo.padding : 0;

        if (newPlaceObj != null)
        {
            RectTransform placeRect = newPlaceObj.GetComponent<RectTransform>();

            // Marks the start of the data, which IsBeginingOfList and IsEndOfList measure against.
            listInfo.firstItem = newPlaceObj;

            // The center is the corner minus the item's scaled half size: the max-x corner for
            // LeftToRight, the min-x corner otherwise, with the item's half height below the top
            // edge.
            if (arrangeDirection == ArrangeDirection.LeftToRight)
            {
                placeRect.position = new Vector3(containerRectOriginalMaxOffset.x - listInfo.itemPadding[listInfo.TemproryPadding] - placeRect.rect.width * placeRect.localScale.x * parentScale.x / 2,
                    containerRectOriginalMaxOffset.y - paddingTop - placeRect.rect.height * placeRect.localScale.y * parentScale.y / 2, containerRectTransform.position.z * parentScale.z);
            }
            else
            {
                placeRect.position = new Vector3(containerRectOriginalMinOffset.x + listInfo.itemPadding[listInfo.TemproryPadding] + placeRect.rect.width * placeRect.localScale.x * parentScale.x / 2,
                    containerRectOriginalMaxOffset.y - paddingTop - placeRect.rect.height * placeRect.localScale.y * parentScale.y / 2, containerRectTransform.position.z * parentScale.z);
            }

            listInfo.listLength += placeRect.rect.height + listInfo.padding;
            itemList.AddLast(newPlaceObj);
            prevObj = newPlaceObj;
        }
        else
        {
            return;
        }

        // Starts at 1 because the first item is already placed. listInfo.itemCount was copied from
        // itemCount in Start.
        for (i = 1; i < listInfo.itemCount; i++)
        {
            newPlaceObj = CreateNewItem(Direction.Down);

            if (newPlaceObj != null)
            {
                HandleNewObjectPlace(newPlaceObj, prevObj, Direction.Down);
                itemList.AddLast(newPlaceObj);
                prevObj = newPlaceObj;
            }
            else
            {
                break;
            }
        }

        isActive = true;
    }

    /// <summary>
    /// Positions newObject next to prevObject in a grid. For Down, it stays in prevObject's row if
    /// the gap to the row's far edge fits its scaled width plus margin; otherwise it starts the
    /// next row below, one margin under prevObject. For Up, the item moves toward the row's start
    /// edge, and when it wraps to the row above it goes into the column given by currentIndex %
    /// columnCount. Sizes are truncated to int before each comparison, so fractions of a unit do
    /// not force a wrap.
    /// </summary>
    private void HandleNewObjectPlace(GameObject newObject, GameObject prevObject, Direction dir = Direction.Down)
    {
        RectTransform prevRect = prevObject.GetComponent<RectTransform>();
        RectTransform newRect = newObject.GetComponent<RectTransform>();
        float xPlace = 0F;
        // Column used only when wrapping upward. For example, columnCount 3 and currentIndex 5
        // give column 2, whose center lies 2.5 item widths plus 2 margins in from the row's start
        // edge, past itemPadding.
        int order = listInfo.currentIndex % listInfo.columnCount;

        // LeftToRight rows start at the max-x edge. Down fills toward min x, and Up fills toward
        // max x.
        if (arrangeDirection == ArrangeDirection.LeftToRight)
        {
            switch (dir)
            {
                case Direction.Up:
                    xPlace = prevRect.position.x + prevRect.rect.width * prevRect.localScale.x * parentScale.x / 2;
                    // For example, edge 500, prevObject's side at 180, width 300 and margin 20
                    // give 320 >= 320, so the item stays in prevObject's row.
                    if ((int)(containerRectOriginalMaxOffset.x - xPlace) >= (int)(newRect.rect.width * newRect.localScale.x * parentScale.x + listInfo.margin))
                    {
                        newRect.position = new Vector3(xPlace + listInfo.margin + newRect.rect.width * newRect.localScale.x * parentScale.x / 2,
                        prevRect.position.y, prevRect.position.z);
                    }
                    else if ((int)(newRect.rect.width * newRect.localScale.x * parentScale.x) <= (int)listInfo.itemWidth)
                    {
                        // Only items no wider than one column are placed by column. A wider item
                        // goes to the start edge of the row above, in the branch below. The new
                        // row's y is prevObject's top plus a margin plus the new item's half
                        // height.
                        newRect.position = new Vector3(containerRectOriginalMaxOffset.x - listInfo.itemPadding[listInfo.TemproryPadding] - (order + 0.5f) * (newRect.rect.width * newRect.localScale.x * parentScale.x)
                            - order * listInfo.margin, prevRect.position.y + prevRect.rect.height * prevRect.localScale.y * parentScale.y / 2 + listInfo.margin + newRect.rect.height * newRect.localScale.y * parentScale.y / 2, prevRect.position.z);
                    }
                    else
                    {
                        newRect.position = new Vector3(containerRectOriginalMaxOffset.x - listInfo.itemPadding[listInfo.TemproryPadding] - newRect.rect.width * newRect.localScale.x * parentScale.x / 2, prevRect.position.y + prevRect.rect.height * prevRect.localScale.y * parentScale.y / 2 + listInfo.margin + newRect.rect.height * newRect.localScale.y * parentScale.y / 2, prevRect.position.z);
                    }
                    break;
                case Direction.Down:
                    // For Down, the free space lies between prevObject's min-x side and the
                    // container's min-x edge. When it is too small, the item opens a new row back
                    // at the max-x edge.
                    xPlace = prevRect.position.x - prevRect.rect.width * prevRect.localScale.x * parentScale.x / 2;
                    if ((int)(xPlace - containerRectOriginalMinOffset.x) >= (int)(newRect.rect.width * newRect.localScale.x * parentScale.x + listInfo.margin))
                    {
                        newRect.position = new Vector3(xPlace - listInfo.margin - newRect.rect.width * newRect.localScale.x * parentScale.x / 2, prevRect.position.y, prevRect.position.z);
                    }
                    else
                    {
                        newRect.position = new Vector3(containerRectOriginalMaxOffset.x - listInfo.itemPadding[listInfo.TemproryPadding] - newRect.rect.width * newRect.localScale.x * parentScale.x / 2, prevRect.position.y - prevRect.rect.height * prevRect.localScale.y * parentScale.y / 2 - listInfo.margin - newRect.rect.height * newRect.localScale.y * parentScale.y / 2, prevRect.position.z);
                    }
                    break;
            }
        }
        else
        {
            // Mirror of the branch above: rows start at the min-x edge, Down fills toward max x,
            // and Up fills toward min x.
            switch (dir)
            {
                case Direction.Up:
                    xPlace = prevRect.position.x - prevRect.rect.width * prevRect.localScale.x * parentScale.x / 2;
                    if ((int)(xPlace - containerRectOriginalMinOffset.x) >= (int)(newRect.rect.width * newRect.localScale.x * parentScale.x + listInfo.margin))
                    {
                        newRect.position = new Vector3(xPlace - listInfo.margin - newRect.rect.width * newRect.localScale.x * parentScale.x / 2,
                        prevRect.position.y, prevRect.position.z);
                    }
                    else if ((int)(newRect.rect.width * newRect.localScale.x * parentScale.x) <= (int)listInfo.itemWidth)
                    {
                        newRect.position = new Vector3(containerRectOriginalMinOffset.x + listInfo.itemPadding[listInfo.TemproryPadding] + (order + 0.5f) * (newRect.rect.width * newRect.localScale.x * parentScale.x)
                            + order * listInfo.margin, prevRect.position.y + prevRect.rect.height * prevRect.localScale.y * parentScale.y / 2 + listInfo.margin + newRect.rect.height * newRect.localScale.y * parentScale.y / 2, prevRect.position.z);
                    }
                    else
                    {
                        newRect.position = new Vector3(containerRectOriginalMinOffset.x + listInfo.itemPadding[listInfo.TemproryPadding] + newRect.rect.width * newRect.localScale.x * parentScale.x / 2, prevRect.position.y + prevRect.rect.height * prevRect.localScale.y * parentScale.y / 2 + listInfo.margin + newRect.rect.height * newRect.localScale.y * parentScale.y / 2, prevRect.position.z);
                    }
                    break;
                case Direction.Down:
                    xPlace = prevRect.position.x + prevRect.rect.width * prevRect.localScale.x * parentScale.x / 2;
                    if ((int)(containerRectOriginalMaxOffset.x - xPlace) >= (int)(newRect.rect.width * newRect.localScale.x * parentScale.x) + listInfo.margin)
                    {
                        newRect.position = new Vector3(xPlace + listInfo.margin + newRect.rect.width * newRect.localScale.x * parentScale.x / 2, prevRect.position.y, prevRect.position.z);
                    }
                    else
                    {
                        newRect.position = new Vector3(containerRectOriginalMinOffset.x + listInfo.itemPadding[listInfo.TemproryPadding] + newRect.rect.width * newRect.localScale.x * parentScale.x / 2, prevRect.position.y - prevRect.rect.height * prevRect.localScale.y * parentScale.y / 2 - listInfo.margin - newRect.rect.height * newRect.localScale.y * parentScale.y / 2, prevRect.position.z);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Asks Contents for the next item in the given direction and parents it under this list. A
    /// null result means Contents had nothing to give and is passed back unchanged.
    /// </summary>
    override protected GameObject CreateNewItem(Direction direction)
    {
        GameObject newPlaceObj =  MonoBehaviourSingleton<Contents>.Instance.CreateNextItem(direction, listInfo);

        if (newPlaceObj != null)
        {
            newPlaceObj.transform.SetParent(gameObject.transform);
        }

        return newPlaceObj;
    }

    /// <summary>
    /// Asks Contents to refill currentItem for the given direction. The result may be currentItem
    /// itself or another object. Callers delete currentItem through Contents only when the two
    /// differ. Null means no item exists in that direction.
    /// </summary>
    private GameObject UpdateNewItem(Direction direction, GameObject currentItem)
    {
        GameObject newPlaceObj = MonoBehaviourSingleton<Contents>.Instance.UpdateNextItem(currentItem, direction, listInfo);

        if (newPlaceObj != null)
        {
            newPlaceObj.transform.SetParent(this.gameObject.transform);
        }

        return newPlaceObj;
    }

    /// <summary>
    /// Recycles the bottom item to the top. It is refilled with the item before the current first
    /// one, placed above itemList.First, and moved to the front. When Contents returns null,
    /// itemList is left unchanged.
    /// </summary>
    protected override void MoveToBegginingOfList()
    {
        GameObject currentlastObject = itemList.Last.Value;
        // This object is leaving the bottom, so the last-item marker no longer applies to it.
        if (currentlastObject == listInfo.lastItem)
        {
            listInfo.lastItem = null;
        }

        GameObject newPlaceObj = UpdateNewItem(Direction.Up, currentlastObject);
       
        if (newPlaceObj != null) 
        {
            // Placed before RemoveLast: with a single item, First and Last are the same node, and
            // removing it first would leave no neighbor to place against.
            HandleNewObjectPlace(newPlaceObj, itemList.First.Value, Direction.Up);
            itemList.RemoveLast();

            if (newPlaceObj != currentlastObject)
            {
                MonoBehaviourSingleton<Contents>.Instance.DeleteObject(currentlastObject);
            }
            itemList.AddFirst(newPlaceObj);
        }
    }

    /// <summary>
    /// Mirror of MoveToBegginingOfList: the top item is refilled with the item after the current
    /// last one, placed below itemList.Last, and moved to the end.
    /// </summary>
    override protected void MoveToEndOfList()
    {
        GameObject currentFirstObject = itemList.First.Value;
        if (currentFirstObject == listInfo.firstItem)
        {
            listInfo.firstItem = null;
        }
        
        GameObject newPlaceObj = UpdateNewItem(Direction.Down, currentFirstObject);

        if (newPlaceObj != null)
        {
            HandleNewObjectPlace(newPlaceObj, itemList.Last.Value, Direction.Down);
            itemList.RemoveFirst();

            if (newPlaceObj != currentFirstObject)
            {
                MonoBehaviourSingleton<Contents>.Instance.DeleteObject(currentFirstObject);
            }
            itemList.AddLast(newPlaceObj);
        }
    }

    /// <summary>
    /// Scans from the top for the first node whose bottom edge, raised by a tolerance, is below the
    /// container's top edge. The tolerance is the margin, or the padding when the margin is 0. When
    /// no node qualifies, the previous node is kept.
    /// </summary>
    private void SetFirstObjectOnTheScreen()
    {
        RectTransform objectRect = null;

        for (LinkedListNode<GameObject> node = itemList.First; node != null; node = node.Next)
        {
            objectRect = node.Value.GetComponent<RectTransform>();

            float padding = listInfo.margin > 0 ? listInfo.margin : listInfo.padding;
            //padding이 0일때는 약간(5%) 더 여유를 준다.
            if (padding == 0) padding = 0.05f * listInfo.itemHeight;

            if (objectRect.position.y - objectRect.rect.height * objectRect.localScale.y * parentScale.y / 2 + padding < containerRectOriginalMaxOffset.y)
            {
                firstObjectOnTheScreen = node;
                return;
            }
        }
    }

    /// <summary>
    /// Returns the object of the node found by SetFirstObjectOnTheScreen, or null before any node
    /// has been found.
    /// </summary>
    public GameObject GetFisrtObjectOnTheScreen()
    {
        if(firstObjectOnTheScreen != null)
        {
            return firstObjectOnTheScreen.Value;
        }

        return null;
    }

    /// <summary>
    /// True once the top item's bottom edge is above the line half a margin below the container's
    /// top edge, meaning it has left the view. For example, top edge 400 and margin 20 with the
    /// bottom at 395 give 405 &gt; 400. It is always false at EndOfList or when itemList is empty.
    /// </summary>
    override protected bool FirstOutOfBoundry() {
        if (listInfo.CheckListCurrentState() != ListStatus.EndOfList && itemList.Count > 0) {
            GameObject firstObject = itemList.First.Value;
            RectTransform objectRect = firstObject.GetComponent<RectTransform>();
            if (objectRect.position.y - objectRect.rect.height * objectRect.localScale.y * parentScale.y / 2 + listInfo.margin / 2 > containerRectOriginalMaxOffset.y) {
                return true; //must need more item
            }
        }

        return false;
    }

    /// <summary>
    /// Bottom counterpart: true once the last item's top edge is below the line half a margin above
    /// the container's bottom edge. It is always false at BeginingOfList or when itemList is empty.
    /// </summary>
    override protected bool LastOutOfBoundry() {
        if (listInfo.CheckListCurrentState() != ListStatus.BeginingOfList && itemList.Count > 0)
        {
            GameObject lastObject = itemList.Last.Value;
            RectTransform objectRect = lastObject.GetComponent<RectTransform>();
            if (objectRect.position.y + objectRect.rect.height * objectRect.localScale.y * parentScale.y / 2 - listInfo.margin / 2 < containerRectOriginalMinOffset.y)
            {
                return true; //must need more item
            }
        }

        return false;
    }

    /// <summary>
    /// Checks whether the end of the data is in place, and may move the list. A known last item
    /// counts as the end when the whole span from the first item's top to its bottom fits the
    /// container height. Otherwise it counts only when its bottom, less padding, is at or above the
    /// bottom edge, and then this transform is moved down by that gap.
    /// </summary>
    private bool IsEndOfList()
    {
        if (listInfo.lastItem != null)
        {
            RectTransform lastRect = listInfo.lastItem.GetComponent<RectTransform>();
            if (listInfo.firstItem != null)
            {
                RectTransform firstRect = listInfo.firstItem.GetComponent<RectTransform>();
                if (firstRect.position.y + firstRect.rect.height * firstRect.localScale.y * parentScale.y / 2 - (lastRect.position.y - lastRect.rect.height * lastRect.localScale.y * parentScale.y / 2) <= containerRectTransform.rect.height * parentScale.y)
                {
                    return true;
                }
            }

            float posY = lastRect.position.y - lastRect.rect.height * lastRect.localScale.y * parentScale.y / 2;
            float listPadding = listInfo.padding;
            // For example, last bottom -380, padding 10 and bottom edge -400 give cornerPlace 10,
            // so the list moves down 10 and the bottom padding lands on the edge.
            float cornerPlace = posY - listPadding - containerRectOriginalMinOffset.y;

            if (cornerPlace >= 0)
            {
                this.transform.position = new Vector3(containerRectTransform.position.x, containerRectTransform.position.y - cornerPlace, containerRectTransform.position.z);
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Top counterpart: when the first item's top plus the top padding is at or below the
    /// container's top edge, this transform is moved up by the gap and the method returns true.
    /// </summary>
    private bool IsBeginingOfList()
    {
        if (listInfo.firstItem != null)
        {
            RectTransform firstRect = listInfo.firstItem.GetComponent<RectTransform>();
            float paddingTop = this.TopPadding ? listInfo.padding : 0;
            float posY = firstRect.position.y + firstRect.rect.height * firstRect.localScale.y * parentScale.y / 2 + paddingTop;
            float cornerPlace = containerRectOriginalMaxOffset.y - posY;

            if (cornerPlace >= 0)
            {
                this.transform.position = new Vector3(containerRectTransform.position.x, containerRectTransform.position.y + cornerPlace, containerRectTransform.position.z);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Both checks run every time, and either can move this transform. IsBeginingOfList runs
    /// second, so when both snap, the top alignment is the one that remains.
    /// </summary>
    private void CheckListStatusForParrent()
    {
        ListStatus listStatus = listInfo.CheckListCurrentState();
        bool endOfList = IsEndOfList();
        bool beginOfList = IsBeginingOfList();
        if (endOfList && beginOfList)
        {
            ParentScrollRect.SetListStatus(ListStatus.EndAndBeginOfList);
        }
        else if (!endOfList && !beginOfList)
        {
            ParentScrollRect.SetListStatus(ListStatus.MiddleOfList);
        }
        else if (beginOfList)
        {
            ParentScrollRect.SetListStatus(ListStatus.BeginingOfList);
        }
        else if (endOfList)
        {
            ParentScrollRect.SetListStatus(ListStatus.EndOfList);
        }
    }

    /// <summary>
    /// Compares this transform's scaled y with the stored value from last frame: a rise is Up, a
    /// drop is Down, and no change is None. Any movement clears justRefresh.
    /// </summary>
    private void SetParrentDirection()
    {
        Direction scrollDirection = Direction.None;
        // For example, 120 last frame and 135 now give deltaY 15, so the direction is Up.
        deltaY = (this.transform.position.y * parentScale.y) - panelPrevY;

        if (deltaY > 0)
        {
            scrollDirection = Direction.Up;
            listInfo.justRefresh = false;
        }
        else if (deltaY < 0)
        {
            scrollDirection = Direction.Down;
            listInfo.justRefresh = false;
        }
        
        ParentScrollRect.SetScrollDirection(scrollDirection);
        panelPrevY = this.transform.position.y * parentScale.y;
        listDirection = scrollDirection;
    }
    
    //SongList를 맨 위로 다시 불러옴
    public void Reset(int newTotalItemCount = 0, int categoryID = -1)
    {
        // A null listInfo is filled in by running Start first.
        if(listInfo == null)
        {
            Start();
        }

        if(newTotalItemCount > 0) listInfo.totalItemCount = newTotalItemCount;   

        ParentScrollRect.StopRect();
        // Reset before Initialize, which asks Contents for items by passing it this listInfo.
        listInfo.IndexReset(categoryID);

        // Each object goes back through Contents.DeleteObject before the list is rebuilt from the
        // top.
        while (itemList.Count > 0)
        {
            MonoBehaviourSingleton<Contents>.Instance.DeleteObject(itemList.First.Value);
            itemList.RemoveFirst();
        }

        Initialize();
        // Stays true until SetParrentDirection sees the first movement.
        listInfo.justRefresh = true;
        isActive = true;

        //현재 리스트 상황 상위 리스트로 보냄
        CheckListStatusForParrent();
    }

    //Sorting하기 위해 SongList 기리잡기
    //for chart, level, ... list
    public void SetActive(bool order)
    {
        isActive = order;
    }

    /// <summary>
    /// Refills the objects already in itemList for a new category instead of deleting and
    /// recreating them. Each object is handed to Contents to be refilled, first downward from the
    /// top, then, once nothing is left below, upward above the first item. If Contents rejects the
    /// category, nothing changes.
    /// </summary>
    public void Refresh(int categoryIndex, int newTotalItemCount = 0)
    {
        if(newTotalItemCount > 0) listInfo.totalItemCount = newTotalItemCount; 

        GameObject newPlaceObj = null;
        GameObject prevObj = null;
        GameObject deleteObj = null;
        ArrayList tempItemList = new ArrayList();
        int i = 0, j = 0;

        // Saved so the early return below can put the indices back.
        int originalFrontIndex = listInfo.frontIndex;
        int originalEndIndex = listInfo.endIndex;

        ParentScrollRect.StopRect();

        if (!MonoBehaviourSingleton<Contents>.Instance.SetCategoryIndex(categoryIndex, listInfo)) return;

        while (itemList.Count > 0)
        {
            tempItemList.Add(itemList.First.Value);
            itemList.RemoveFirst();
        }

        // An empty list has no object to refill, and is left as it is below.
        newPlaceObj = tempItemList.Count > 0 ? UpdateNewItem(Direction.Down, ((GameObject)tempItemList[0])) : null;
        float paddingTop = this.TopPadding ? listInfo.padding : 0;

        if (newPlaceObj != null)
        {
            RectTransform placeRect = newPlaceObj.GetComponent<RectTransform>();
            
            // As in Initialize: the max x edge for LeftToRight, the min x edge otherwise.
            if (arrangeDirection == ArrangeDirection.LeftToRight)
            {
                // Compared with Initialize, the extra + listInfo.padding lifts the item. With
                // TopPadding its top lands exactly on the top edge; without it, the top sits
                // padding above the edge.
                placeRect.position = new Vector3(containerRectOriginalMaxOffset.x - listInfo.itemPadding[listInfo.TemproryPadding] - placeRect.rect.width * placeRect.localScale.x * parentScale.x / 2,
                    containerRectOriginalMaxOffset.y - paddingTop - placeRect.rect.height * placeRect.localScale.y * parentScale.y / 2 + listInfo.padding, containerRectTransform.position.z * parentScale.z);
            }
            else
            {
                placeRect.position = new Vector3(containerRectOriginalMinOffset.x + listInfo.itemPadding[listInfo.TemproryPadding] + placeRect.rect.width * placeRect.localScale.x * parentScale.x / 2,
                    containerRectOriginalMaxOffset.y - paddingTop - placeRect.rect.height * placeRect.localScale.y * parentScale.y / 2 + listInfo.padding, containerRectTransform.position.z * parentScale.z);
            }

            // frontIndex -1 means nothing precedes this item in the data, so it becomes the
            // first-item marker. Otherwise the marker is cleared.
            if (listInfo.frontIndex == -1)
            {
                listInfo.firstItem = newPlaceObj;
            }
            else
            {
                listInfo.firstItem = null;
            }

            itemList.AddLast(newPlaceObj);
            prevObj = newPlaceObj;
            deleteObj = ((GameObject)tempItemList[0]);
            if (newPlaceObj != deleteObj)
            {
                MonoBehaviourSingleton<Contents>.Instance.DeleteObject(deleteObj);
            }
            i++;
        }
        else
        {
            // Nothing could be refilled, so the old objects go back in their original order and
            // the saved indices are restored.
            for (j = 0; j < tempItemList.Count; j++)
            {
                itemList.AddLast((GameObject)tempItemList[j]);
            }
            listInfo.frontIndex = originalFrontIndex;
            listInfo.endIndex = originalEndIndex;
            return;
        }

        // On a null the loop breaks without advancing j, so that same object is the first one
        // tried upward below.
        for (j = 1; j < tempItemList.Count; j++)
        {
            newPlaceObj = UpdateNewItem(Direction.Down, ((GameObject)tempItemList[j]));

            if (newPlaceObj != null)
            {
                HandleNewObjectPlace(newPlaceObj, prevObj, Direction.Down);
                itemList.AddLast(newPlaceObj);
                deleteObj = ((GameObject)tempItemList[j]);
                if (newPlaceObj != deleteObj)
                {
                    MonoBehaviourSingleton<Contents>.Instance.DeleteObject(deleteObj);
                }
                prevObj = newPlaceObj;
            }
            else
            {
                break;
            }
        }

        // The remaining objects are refilled upward. Each is placed above, and added before, the
        // current first node.
        for (; j < tempItemList.Count; j++)
        {
            newPlaceObj = UpdateNewItem(Direction.Up, ((GameObject)tempItemList[j]));

            if (newPlaceObj != null)
            {
                HandleNewObjectPlace(newPlaceObj, itemList.First.Value, Direction.Up);
                prevObj = newPlaceObj;
                deleteObj = ((GameObject)tempItemList[j]);
                if (newPlaceObj != deleteObj)
                {
                    MonoBehaviourSingleton<Contents>.Instance.DeleteObject(deleteObj);
                }
                itemList.AddFirst(newPlaceObj);
            }
            else
            {
                // Nothing is left to show above either, so the object goes back to Contents.
                MonoBehaviourSingleton<Contents>.Instance.DeleteObject((GameObject)tempItemList[j]);
            }
        }

        listInfo.justRefresh = true;
        CheckListStatusForParrent();
    }

    public void UpdateIndices(int start, int end, int itemNumber)
    {
        if (listInfo.UpdateIndices(start, end, itemNumber) == false)
        {
            //새로운 첫번째 또는 마지막 아이템 페이지가 발견됨
            RefreshOnNewIndices();
        }
    }

    /// <summary>
    /// Re-syncs the objects around firstObjectOnTheScreen with new indices, keeping that node as
    /// the anchor. Contents gives the anchor's index. Each walk outward first skips nodes that
    /// Contents reports as already in place (1) and stops at -1. After the first other answer,
    /// every later node is refilled in place and placed beside the previous one.
    /// </summary>
    public void RefreshOnNewIndices()
    {
        GameObject newPlaceObj = null;
        GameObject prevObj = null;
        LinkedListNode<GameObject> node;
        int exception = 0;
        bool meetExceptionalCase = true;

        listInfo.frontIndex = MonoBehaviourSingleton<Contents>.Instance.SearchIndexOnSongList(firstObjectOnTheScreen.Value, listInfo.frontIndex);
        prevObj = firstObjectOnTheScreen.Value;
        listInfo.endIndex = listInfo.frontIndex;
        // Afterwards frontIndex is one below the front item and endIndex one past the last. For
        // example, an anchor at index 3 leaves frontIndex 2 here, and endIndex 4 before the
        // forward walk.
        listInfo.frontIndex--;

        node = firstObjectOnTheScreen.Previous;

        while (node != null)
        {
            exception = MonoBehaviourSingleton<Contents>.Instance.CheckInListPlace(node.Value, listInfo.frontIndex);

            if (meetExceptionalCase == true && exception == 1)
            {
                //새로 생성된 앞 또는 뒤에 있는 이미 보이고 있던 아이템
                listInfo.frontIndex--;
                prevObj = node.Value;

                // For example, a node checked against 0 drops frontIndex to -1, so that node holds
                // the first item and becomes the marker.
                if (listInfo.frontIndex == -1)
                {
                    listInfo.firstItem = node.Value;
                }

                node = node.Previous;
                continue;
            }
            else if (exception == -1)
            {
                //새로 생성된 아이템 리스트의 처음을 마주침
                break;
            }

            // From here on a 1 is no longer taken as already in place, so every further node is
            // refilled.
            meetExceptionalCase = false;
            newPlaceObj = UpdateNewItem(Direction.Up, node.Value);

            if (newPlaceObj != null)
            {
                HandleNewObjectPlace(newPlaceObj, prevObj, Direction.Up);

                if (newPlaceObj != node.Value)
                {
                    MonoBehaviourSingleton<Contents>.Instance.DeleteObject(node.Value);
                }

                // The node keeps its position in itemList; only its object changes. When Contents
                // returns null, the old object stays and prevObj is not advanced.
                node.Value = newPlaceObj;
                prevObj = newPlaceObj;
            }

            node = node.Previous;
        }

        prevObj = firstObjectOnTheScreen.Value;
        listInfo.endIndex++;
        meetExceptionalCase = true;

        node = firstObjectOnTheScreen.Next;

        while (node != null)
        {
            exception = MonoBehaviourSingleton<Contents>.Instance.CheckInListPlace(node.Value, listInfo.endIndex);

            if (meetExceptionalCase == true && exception == 1)
            {
                //새로 생성된 아이템을 마주침
                listInfo.endIndex++;
                prevObj = node.Value;

                // For example, with a total of 10, a node checked against 9 moves endIndex to 10,
                // so that node holds the last item.
                if (listInfo.endIndex >= listInfo.totalItemCount)
                {
                    listInfo.lastItem = node.Value;
                }

                node = node.Next;
                continue;
            }
            else if (exception == -1)
            {
                // A -1 ends the forward walk, as in the backward walk above.
                break;
            }

            meetExceptionalCase = false;
            newPlaceObj = UpdateNewItem(Direction.Down, node.Value);

            if (newPlaceObj != null)
            {
                HandleNewObjectPlace(newPlaceObj, prevObj, Direction.Down);

                if (newPlaceObj != node.Value)
                {
                    MonoBehaviourSingleton<Contents>.Instance.DeleteObject(node.Value);
                }

                node.Value = newPlaceObj;
                prevObj = newPlaceObj;
            }

            node = node.Next;
        }

        CheckListStatusForParrent();
    }

    /// <summary>
    /// True after Reset or Refresh until the list next moves.
    /// </summary>
    public bool GetJustRefresh()
    {
        return listInfo.justRefresh;
    }

    /// <summary>
    /// Returns every object to Contents and empties itemList. isActive and listInfo are left as
    /// they are.
    /// </summary>
    public void EmptyList()
    {
        while (itemList.Count > 0)
        {
			MonoBehaviourSingleton<Contents>.Instance.DeleteObject(itemList.First.Value);
            itemList.RemoveFirst();
        }
    }

	/// <summary>
	/// While active, each frame pins the background, reports the edge status (which may snap the
	/// list), and updates the direction and the first visible node. It then recycles: when moving
	/// Down, out-of-view bottom items go to the top until none remain; when moving Up, top items go
	/// to the bottom. Nothing is recycled when the whole list fits or the movement is None.
	/// </summary>
	void Update () {
        if(isActive)
        {
            // Reset to the position captured in Start each frame, so the background stays put
            // while this transform scrolls.
            backGroundItem.position = panelFirstPos;
            CheckListStatusForParrent();
            SetParrentDirection();
            SetFirstObjectOnTheScreen();

            ListStatus listStatus = listInfo.CheckListCurrentState();

            if (listStatus != ListStatus.EndAndBeginOfList)
            {
                switch (listDirection)
                {
                    case Direction.Down:
                        {
                            if (listStatus != ListStatus.BeginingOfList)
                            {
                                while (LastOutOfBoundry())
                                {
                                    MoveToBegginingOfList();
                                }
                            }
                        }
                        break;
                        
                    case Direction.Up:
                        {
                            if (listStatus != ListStatus.EndOfList)
                            {
                                while (FirstOutOfBoundry())
                                {
                                    MoveToEndOfList();
                                }
                            }
                        }
                        break;
                }    
            }
        }
        else
        {
            // While inactive, the parent is told every frame that the list is at both ends.
            ParentScrollRect.SetListStatus(ListStatus.EndAndBeginOfList);
        }
	}
}
