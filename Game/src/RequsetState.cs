/// <summary>
/// A daily challenge's request starts at NotDownloaded, the first value, until it is set.
/// </summary>
public enum RequsetState
{
    NotDownloaded,
    NotSent,
    Pending,
    WaitForAction,
    Done,
    Error
}
