/// <summary>
/// Two values, Info first, so a default-initialized MessageType is Info.
/// </summary>
public enum MessageType
{
    Info,
    Error
}
