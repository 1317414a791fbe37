/// <summary>
/// Up moves toward a list's end, Down toward its beginning; HorizontalScrollList creates items with
/// None.
/// </summary>
public enum Direction
{
    None,
    Up,
    Down
}
