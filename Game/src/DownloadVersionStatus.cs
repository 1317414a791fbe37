/// <summary>
/// Result of the background new-version download, kept in PlayTimeData.NewVersionDownloadStatus.
/// </summary>
public enum DownloadVersionStatus
{
    NoDownload,
    Done,
    Error
}
