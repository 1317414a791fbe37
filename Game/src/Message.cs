/// <summary>
/// None is 0, the value a field of this type holds until set.
/// </summary>
public enum Message
{
    None,
    Slower,
    Faster,
    TooFarLeft,
    TooFarRight,
    Miss,
    Perfect,
    Good
}
