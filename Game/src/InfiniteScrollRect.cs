using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ScrollRect of an infinite list: the list reports where it stands and which way it moves, and
/// a move past a reached end is stopped.
/// </summary>
class InfiniteScrollRect : ScrollRect
{
    private ListStatus listStatus = ListStatus.EndAndBeginOfList;

    public void SetListStatus(ListStatus status)
    {
        listStatus = status;
    }

    /// <summary>
    /// Up moves toward the end of the list and Down toward its beginning.
    /// </summary>
    public void SetScrollDirection(Direction direction)
    {
        bool atBegining = listStatus == ListStatus.BeginingOfList || listStatus == ListStatus.EndAndBeginOfList;
        bool atEnd = listStatus == ListStatus.EndOfList || listStatus == ListStatus.EndAndBeginOfList;

        if ((direction == Direction.Up && atEnd) || (direction == Direction.Down && atBegining))
            StopRect();
    }

    public void StopRect()
    {
        // Disabling and re-enabling the component with inertia off halts the current movement.
        enabled = false;
        inertia = false;
        enabled = true;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // A new drag moves freely again.
        inertia = true;
        base.OnBeginDrag(eventData);
    }
}
