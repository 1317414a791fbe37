/*
 * Issues HTTP requests through the WebRequest singleton and turns its events back into per-request
 * callbacks. Each Add...Request call starts a request, subscribes this object's handlers to the
 * returned RequestResult, and stores a RequestCallback under the request's ID in byteRequests or
 * jsonRequests. When a failure, completion or progress event arrives, the handler looks the ID up
 * and invokes the stored callback, and on failure or completion it removes the entry. JSON replies
 * are decoded as UTF-8 and parsed with SimpleJSON. The public account, song, shop and battle
 * methods build paths under Constants.Site plus "v1/" and drop the ID before calling the caller's
 * OnComplete.
 */
using UnityEngine;
using Networking;
using System;
using System.Collections.Generic;
using SimpleJSON;
using System.Text;

/// <summary>Handles URL request (for responses), works with a generic dictionary to store
/// responses based on IDs. depricated.
/// </summary>

class ServerAPI : MonoBehaviourSingleton<ServerAPI>
{
    /// <summary>
    /// Holds one request's callbacks together with its ID, so handlers keyed only by event ID can
    /// call back with the same ID the caller got. Each dictionary lookup yields a copy of the
    /// struct, which is harmless because its fields are set only in the constructor.
    /// </summary>
    private struct RequestCallback<T>
    {
        string iD;
        Action<string> failedCallback;
        Action<string, T> completeCallback;     // string is the ID
        Func<float, bool> progressChanged;

        public RequestCallback(string ID, Action<string, T> OnComplete, Action<string> OnFailed, Func<float, bool> OnProgressChanged = null)
        {
            iD = ID;
            completeCallback = OnComplete;
            failedCallback = OnFailed;
            progressChanged = OnProgressChanged;
        }

        public void OnFailed()
        {
            if (failedCallback != null)
                failedCallback(iD);
        }

        public void OnComplete(T Item)
        {
            if (completeCallback != null)
                completeCallback(iD, Item);
        }

        /// <summary>
        /// ByteProgressChanged assigns this result to e.Cancel. With no progress callback it
        /// returns false, leaving the download running.
        /// </summary>
        public bool OnProgressChanged(float Percentage)
        {
            if (progressChanged != null)
                return progressChanged(Percentage);
            return false;
        }
    }

    const string BaseAddress = "";
    /// <summary>
    /// Placed after Constants.Site in every JSON request, so "song/songs" becomes Constants.Site +
    /// "v1/song/songs". AddByteRequest does not use it.
    /// </summary>
    const string BaseURL = "v1/";
    /// <summary>
    /// Passed as the try count to each WebRequest call made here.
    /// </summary>
    const int TryCount = 2;

    /// <summary>
    /// Pending requests keyed by WebRequest ID. An entry lives from its Add call until its failed
    /// or completed event, and every handler indexes the dictionary directly, so an event for an ID
    /// already removed throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, RequestCallback<byte[]>> byteRequests = new Dictionary<string, RequestCallback<byte[]>>();
    Dictionary<string, RequestCallback<JSONNode>> jsonRequests = new Dictionary<string, RequestCallback<JSONNode>>();

    public ServerAPI()
    {

    }

    void Awake()
    {
        // Configures the shared WebRequest before any Add call uses it: single-threaded callbacks,
        // up to 5 concurrent connections, and a WebRequestsCachePortal for CacheSystem.
        WebRequest.Instance.SingleThreadedCallback = true;
        WebRequest.Instance.ConcurrentConnectionsCount = 5;
        CacheSystem.Instance.Portal = new WebRequestsCachePortal();

        // The lost and found handlers only log, so connection changes leave pending entries
        // untouched.
        WebRequest.Instance.ConnectionLost += ConnectionLost;
        WebRequest.Instance.ConnectionFound += ConnectionFound;
    }

    // Update is called once per frame
    void Update()
    {
        // WebRequest is pumped once per frame from this component's Update.
        WebRequest.Instance.Update();
    }

    private void ConnectionLost(ConnectionLostEventArgs e)
    {
        Debug.Log("Connection Lost");
    }

    private void ConnectionFound(ConnectionFoundEventArgs e)
    {
        Debug.Log("Connection Found");
    }

    public string AddByteRequest(string URL, Action<string, byte[]> OnComplete, Action<string> OnFailed = null, Func<float, bool> OnProgressChanged = null)
    {
        Debug.Log("URL is " + URL);
        // Unlike the JSON helpers, the URL is used as given, with no Constants.Site or "v1/"
        // prefix. Only byte requests subscribe to progress.
        RequestResult RResult = WebRequest.Instance.AsyncGet(URL, null, TryCount);
        RResult.Failed += ByteRequestFailed;
        RResult.GetCompleted += ByteRequestGetCompleted;
        RResult.ProgressChanged += ByteProgressChanged;

        // Because the dictionary indexer is used, a repeated ID overwrites the older entry instead
        // of throwing.
        byteRequests[RResult.ID] = new RequestCallback<byte[]>(RResult.ID, OnComplete, OnFailed, OnProgressChanged);
        return RResult.ID;
    }

    private void ByteRequestFailed(FailedEventArgs e)
    {
        byteRequests[e.ID].OnFailed();
        byteRequests.Remove(e.ID);
        Debug.Log("ByteRequest Failed : " + e.URI.ToString());
    }

    private void ByteRequestGetCompleted(GetCompletedEventArgs e)
    {
        byteRequests[e.ID].OnComplete(e.Data);
        byteRequests.Remove(e.ID);
    }

    private void ByteProgressChanged(ProgressChangedEventArgs e)
    {
        // The stored callback's return value becomes the event's Cancel flag, so returning true
        // from OnProgressChanged asks WebRequest to cancel.
        e.Cancel = byteRequests[e.ID].OnProgressChanged(e.Percentage);
    }

    public string AddJSONRequestPost(string URL, JSONClass data, Action<string, JSONNode> OnComplete, Action<string> OnFailed)
    {
        Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>();
        headers.Add("content-type", "application/json");
        // The body is the UTF-8 text of data with a JSON content-type header. Completion for a
        // send arrives through SendCompleted, not GetCompleted.
        RequestResult RResult = WebRequest.Instance.AsyncSend(Constants.Site + BaseURL + URL, Encoding.UTF8.GetBytes(data.ToString()), headers, TryCount);

        RResult.Failed += JSONRequestFailed;
        RResult.SendCompleted += JSONRequestSendCompleted;

        jsonRequests[RResult.ID] = new RequestCallback<JSONNode>(RResult.ID, OnComplete, OnFailed);
        return RResult.ID;
    }

    public string AddJSONRequest(string URL, Action<string, JSONNode> OnComplete, Action<string> OnFailed)
    {
        return AddJSONRequest(URL, string.Empty, OnComplete, OnFailed);
    }

    public string AddJSONRequest(string URL, string Params, Action<string, JSONNode> OnComplete, Action<string> OnFailed)
    {
        // Params is appended with no separator, so callers supply any slash or braces themselves;
        // for example, GetSongsIDList(7) requests Constants.Site + "v1/song/songs/{7}".
        RequestResult RResult = WebRequest.Instance.AsyncGet(Constants.Site + BaseURL + URL + Params, null, TryCount);

        RResult.Failed += JSONRequestFailed;
        RResult.GetCompleted += JSONRequestGetCompleted;

        jsonRequests[RResult.ID] = new RequestCallback<JSONNode>(RResult.ID, OnComplete, OnFailed);
        return RResult.ID;
    }

    private void JSONRequestFailed(FailedEventArgs e)
    {
        jsonRequests[e.ID].OnFailed();
        jsonRequests.Remove(e.ID);
        Debug.LogError("JSONRequest Failed : " + e.ID + " " + e.URI.ToString() + " - " + e.Error);
    }

    private void JSONRequestGetCompleted(GetCompletedEventArgs e)
    {
        // The callback runs before the entry is removed, so an exception thrown by it or by
        // ParseData leaves the entry in jsonRequests.
        jsonRequests[e.ID].OnComplete(ParseData(e.Data));
        jsonRequests.Remove(e.ID);
    }

    private void JSONRequestSendCompleted(SendCompletedEventArgs e)
    {
        jsonRequests[e.ID].OnComplete(ParseData(e.Data));
        jsonRequests.Remove(e.ID);
    }

    JSONNode ParseData(byte[] Data)
    {
        // Every occurrence of the text "null" is removed before parsing, wherever it appears,
        // including inside keys and string values.
        return JSONNode.Parse(Encoding.UTF8.GetString(Data).Replace("null", string.Empty));
    }

    /// <summary>Register a user. With username, password, email.
    /// </summary>
    public void RegisterUser(string Username, string Password, string Email, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        // The password goes in the POST body, with the fields the WWWNetworking path sends, not in the URL.
        JSONClass data = new JSONClass();
        data.Add("UserName", Username ?? string.Empty);
        data.Add("Password", Password ?? string.Empty);
        data.Add("Email", Email ?? string.Empty);
        // The device identifier is sent as the ID field alongside the credentials.
        data.Add("ID", SystemInfo.deviceUniqueIdentifier);
        AddJSONRequestPost("account/registeruser/", data,
            (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }

    public void Login(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        // The device ID is wrapped in literal braces, giving the path v1/account/login/{deviceId}.
        AddJSONRequest("account/login/{" + SystemInfo.deviceUniqueIdentifier + "}",
            (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }


    public void Login(string Username, string Password, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        // The password goes in the POST body, not in the URL.
        JSONClass data = new JSONClass();
        data.Add("Username", Username ?? string.Empty);
        data.Add("Password", Password ?? string.Empty);
        AddJSONRequestPost("account/securelogin/", data,
            (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }

    public void GetSongsTypeList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        AddJSONRequest("song/songtypes", (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }

    public void GetSongsCategoryList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        AddJSONRequest("song/songcategories", (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }

    public void GetSongsInfoList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        AddJSONRequest("song/songs", (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }

    public void GetMySongsInfoList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        // The path is "v1/song/" followed directly by the device ID, with no braces, unlike Login.
        AddJSONRequest("song/", string.Empty + SystemInfo.deviceUniqueIdentifier, (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }

    public string GetSongsIDList(int CategoryID, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        return AddJSONRequest("song/songs/", "{" + CategoryID + "}", (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }

    public string GetSongPurchaseConfirm(int SongID, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        // For SongID 12 the path ends in shop/buysinglesong/<device id>/12. The request ID is
        // returned here, unlike the void methods above.
        return AddJSONRequest("shop/buysinglesong/", string.Empty + SystemInfo.deviceUniqueIdentifier + "/" + SongID, (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }

    public string GetSongsPackList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        return AddJSONRequest("shop/buysongpack/", string.Empty + SystemInfo.deviceUniqueIdentifier, (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }

    ///<summary>Commit a game to the server.
    ///</summary>
    public string CommitGame(int score, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        // The score becomes the last path segment; for example, score 1500 requests Constants.Site
        // + "v1/battle/commit/1500".
        return AddJSONRequest("battle/commit/", string.Empty + score, (string s, JSONNode j) => { OnComplete(j); }, OnFailed);
    }
}
