using System;
using UnityEngine;

/// <summary>
/// game play input system to achievie quicjk on the top of the screen
/// finegrained desitions on handling simultaneos touches and how toh andle them
/// </summary>
static class InputManager
{
    /// <summary>
    /// Both counts give the number of touches this frame. Input.touches builds an array on each
    /// access.
    /// </summary>
    public static int TouchesCount { get { return Input.touches.Length; } }
    public static int TouchesCountStationary { get { return Input.touchCount; } }

    public static bool IsThereAnyTouch { get { return TouchesCount != 0; } }
    public static bool IsThereAnyTouchStationary { get { return TouchesCountStationary != 0; } }

    /// <summary>
    /// gets the touch up event on the queue
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    public static bool IsTouchUp(int Index)
    {
        // Indexes outside the current touches give false instead of an exception.
        if (Index < Input.touchCount)
        {
            return Input.touches[Index].phase == TouchPhase.Ended;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// gets the touch down event on the queue
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    public static bool IsTouchDown(int Index)
    {
        if (Index < Input.touchCount)
        {
            return Input.touches[Index].phase == TouchPhase.Began;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// returns the stationery touch on the queue
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    public static bool IsTouchStationaryDown(int Index)
    {
        if (Index < Input.touchCount)
        {
            // Counts as held for any phase except Ended and Canceled.
            return Input.touches[Index].phase == TouchPhase.Began
               || Input.touches[Index].phase == TouchPhase.Moved
               || Input.touches[Index].phase == TouchPhase.Stationary;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// returns the zero index position of the touch (for multitouch index 0 : firest touch event )
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    public static Vector3 GetTouchPosition(int Index)
    {
        // No bounds check here. Index must be below Input.touchCount.
        return Input.touches[Index].position;
    }

    /// <summary>
    /// convert the touch coordinates to world coordinate
    /// because the script works on line mechanics and hence converting touch to world
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    public static Vector3 GetTouchWorldPosition(int Index)
    {
        Vector3 spot = Input.touches[Index].position;
        // The screen position has z = 0 and Camera.main must exist. The world point is taken at
        // zero depth from the camera.
        return Camera.main.ScreenToWorldPoint(spot);
    }
}
