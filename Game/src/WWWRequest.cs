using UnityEngine;
using System;

/// <summary>WWW Request struct will help caputer the request as the stop and callback
/// </summary>
struct WWWRequest
{
    public Action<WWW> OnDownloadComplete;
    public Action<string> OnDownloadFailed;
    public Action<float> OnDownloadProgress;
    public WWW request;

    public float timeOut;
    public bool stop;

    /// <summary>
    /// Every field starts null or zero, with stop false, the same as default(WWWRequest).
    /// </summary>
    public WWWRequest(bool start = true)
    {
        OnDownloadComplete = null;
        OnDownloadFailed = null;
        OnDownloadProgress = null;
        request = null;
        timeOut = 0;
        stop = false;
    }

    public void Halt()
    {
        // Only the flag is set; request itself is not touched here.
        stop = true;
    }
}
