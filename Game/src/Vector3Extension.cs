using UnityEngine;

/// <summary>
/// Vector3 is a struct, so these return a changed copy for the caller to assign back.
/// </summary>
public static class Vector3Extension
{
    public static Vector3 SetX(this Vector3 v, float x)
    {
        v.x = x;
        return v;
    }

    public static Vector3 SetY(this Vector3 v, float y)
    {
        v.y = y;
        return v;
    }
}
