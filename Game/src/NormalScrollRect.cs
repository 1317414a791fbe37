/*
 * A drag clears the in-place flag and starts a timer that Update advances until it passes 0.5 s
 * and wraps to 0. SetObjectInPlace is accepted only in frames where the timer is 0, and Update
 * calls StopRect when the timer is 0 and the flag is set. That turns off inertia and ignores
 * further drags until the next OnBeginDrag.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// class NormalScrollRect is Unity's ScrollRect with the ability of stopping the scrolling when items are placed in the right place.
/// </summary>
public class NormalScrollRect : ScrollRect
{
    private enum ScrollState
    {
        On,
        Off,
        NoAction
    }

    private bool isInPlace;
    /// <summary>
    /// Seconds since the drag began or since the last wrap; 0 opens the check window.
    /// </summary>
    private float timer;

    private bool active = true;
    public void SetObjectInPlace(bool status)
    {
        // Reports are dropped while the timer runs, so a position reached mid-drag does not stop
        // the list.
        if (active && timer == 0)
            isInPlace = status;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        // While stopped, drag events are swallowed and inertia is kept off.
        if (active)
            base.OnDrag(eventData);
        else
            inertia = false;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        isInPlace = false;
        active = true;
        // Starting above 0 means in-place reports are ignored for the first half second of a drag.
        timer = UnityEngine.Time.deltaTime;
        base.OnBeginDrag(eventData);
    }

    /// <summary>
    /// Toggling enabled runs the component's disable and enable handlers around the inertia change.
    /// </summary>
    public void StopRect()
    {
        enabled = false;
        inertia = false;
        active = false;
        enabled = true;
    }

    private void Update()
    {
        if (active)
        {
            if (timer == 0 && isInPlace)
                StopRect();
            else
                timer += UnityEngine.Time.deltaTime;
            // After about 0.5 s the timer wraps to 0, opening another frame where SetObjectInPlace
            // is accepted.
            if (timer >= 0.5)
                timer = 0;
        }
        else
            inertia = false;
    }
}
