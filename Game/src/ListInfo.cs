/*
 * Holds layout sizes and the window state of a scrolling list whose rows are created only around
 * the visible area. frontIndex and endIndex bound the rows currently held against totalItemCount:
 * frontIndex -1 means nothing lies above the window, and endIndex equal to totalItemCount means
 * nothing lies below it. CheckListCurrentState turns these into a ListStatus, UpdateIndices shifts
 * them when rows are inserted, and IndexReset returns to an empty window at the top.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where the held window sits relative to the two ends of the full list.
/// </summary>
public enum ListStatus
{
    EndAndBeginOfList,
    BeginingOfList,
    MiddleOfList,
    EndOfList,
}

public class ListInfo
{
    public float listHeight;												// list objects' height
    public float listWidth;													// list objects' width
    public float itemHeight;												// objects' height
    public float itemWidth;													// objects' width
    public float listLength;
    public float margin;
    public float padding;

    public int itemCount;													// number of rows displayed at a time
    public int columnCount;
    public int rowCount;
    public int currentIndex;
    public int frontIndex;													// the first object in the LinkedList Items
    public int endIndex;													// the last object in the LinkedList Items
    public int totalItemCount;												// total number of rows
    public Menu listIdentifier;
    public int currentCategory;

    public GameObject lastItem;												// the last object in the LinkedList Items
    public bool justRefresh;
    public GameObject firstItem;											// the first object in the LinkedList Items
    public PrefabType TemproryPadding;
    public Dictionary<PrefabType, float> itemPadding = new Dictionary<PrefabType, float>();

    public ListInfo()
    {
        listWidth = listHeight = itemWidth = itemHeight = 0;
        // -1 marks "nothing above the window", which CheckListCurrentState reads as the beginning.
        frontIndex = -1;
        endIndex = 0;
        listLength = 0;
        TemproryPadding = PrefabType.NoItem;
    }

    /// <summary>
    /// listLength, margin and padding keep their default of 0 here.
    /// </summary>
    public ListInfo(float l_w, float l_h, float i_w, float i_h)
    {
        listWidth = l_w;
        listHeight = l_h;
        itemWidth = i_w;
        itemHeight = i_h;

        frontIndex = -1;
        endIndex = 0;

        TemproryPadding = PrefabType.NoItem;
    }

    /// <summary>
    /// Dictionary.Add throws an ArgumentException if this prefab type already has a padding.
    /// </summary>
    public void AddPaddingItem(PrefabType index, float number)
    {
        itemPadding.Add(index, number);
    }

    /// <summary>
    /// Leaving the argument at -1 selects category 0; either way the window is emptied back to the
    /// top.
    /// </summary>
    public void IndexReset(int categoryID = -1)
    {
        if (categoryID != -1)
        {
            currentCategory = categoryID;
        }
        else
        {
            currentCategory = 0;
        }
        lastItem = firstItem = null;
        frontIndex = -1;
        endIndex = 0;
        currentIndex = 0;
    }

    public ListStatus CheckListCurrentState()
    {
        // Tested first, so a list whose every row fits in the window reports both ends rather than
        // just one.
        if (frontIndex == -1 && endIndex == totalItemCount)
        {
            return ListStatus.EndAndBeginOfList;
        }
        else if (frontIndex == -1)
        {
            return ListStatus.BeginingOfList;
        }
        else if (endIndex == totalItemCount)
        {
            return ListStatus.EndOfList;
        }
        else
        {
            return ListStatus.MiddleOfList;
        }
    }

    /// <summary>
    /// totalItemCount always grows. Returns true when the inserted rows lie past the window or at
    /// or before its front, shifting both indices in the latter case: with front 4, end 10,
    /// inserting 3 rows at 2 gives front 7 and end 13. Returns false when the insert falls inside
    /// the window, leaving the indices unchanged.
    /// </summary>
    public bool UpdateIndices(int start, int end, int newItemCount)
    {
        totalItemCount += newItemCount;

        if (start > endIndex)
        {
            return true;
        }
        else if (start <= frontIndex)
        {
            frontIndex += newItemCount;
            endIndex += newItemCount;
        }
        else
        {
            return false;
        }
        return true;
    }
}
