/// <summary>
/// Default is 0, the value a field of this type holds until set.
/// </summary>
public enum UIStates
{
    Default,
    Main,
    Popup
}
