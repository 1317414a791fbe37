using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Downloads and installs a new version of the app. The login's Update sets the version and link;
/// the file is kept by FileManager under persistentDataPath, named after the link.
/// </summary>
class VersionUpdater
{
    public int Version = 1;                                                     // this build's version until a newer one is offered
    public string DownloadLink;
    public Action<int> OnUpdateError;                                           // 1: download failed, 2: install failed

    private bool isForce;
    public bool IsForce
    {
        get { return isForce; }
    }

    public void SetForce()
    {
        isForce = true;
    }

    public bool IsDownloadedNewVersion()
    {
        return MonoBehaviourSingleton<FileManager>.Instance.IsFileExistsByURL(DownloadLink, false);
    }

    /// <summary>
    /// The downloaded file's path, also shown to the player for installing it by hand.
    /// </summary>
    public string GetAddress()
    {
        return MonoBehaviourSingleton<FileManager>.Instance.Path + FileManager.Md5Hash(DownloadLink);
    }

    public void InstallVersion()
    {
        if (!IsDownloadedNewVersion())
        {
            OnUpdateError(2);
            return;
        }
        // The device opens the package installer for the file.
        Application.OpenURL("file://" + GetAddress());
    }

    public void StartDownloadBackGround()
    {
        Download(delegate (string path) { PlayTimeData.NewVersionDownloadStatus = DownloadVersionStatus.Done; },
            delegate (string error) { PlayTimeData.NewVersionDownloadStatus = DownloadVersionStatus.Error; }, null);
    }

    /// <summary>
    /// The player waits on this download: progress gets 0..1, message tells the size (MB), and the
    /// finished file is installed at once.
    /// </summary>
    public void StartForceDownload(Action<float> progress, Text message, float size)
    {
        message.enabled = true;
        message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NewVersionMSG_Downloading).Replace("%s", size.ToString()));
        Download(delegate (string path)
        {
            message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.NewVersionMSG_DownloadCompleted));
            InstallVersion();
        }, delegate (string error) { OnUpdateError(1); }, progress);
    }

    private void Download(Action<string> onComplete, Action<string> onFailed, Action<float> onProgress)
    {
        MonoBehaviourSingleton<FileManager>.Instance.WWWGet(DownloadLink, onComplete, onFailed, onProgress, false);
    }
}
