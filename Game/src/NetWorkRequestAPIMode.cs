/// <summary>
/// None is 0 and the default; the other two name request modes.
/// </summary>
public enum NetWorkRequestAPIMode
{
    None,
    HTTPRequest,
    WWWNetworking
}
