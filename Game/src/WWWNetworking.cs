/*
 * Wraps Unity's WWW in callback-driven requests. Get and Post store each request in the static
 * RequestList under a rising integer index and start CheckRequest, which polls it once per frame,
 * reports progress, and handles stops and timeouts. CheckRequest then calls at most one of the
 * failed or complete callbacks, disposes the WWW and removes the entry. The Json and Bytes
 * variants wrap the complete callback to hand over parsed or raw data. The endpoint methods build
 * a form or URL, often with PlayerInfo.Token, send it to BaseURL plus a path, and return the index
 * that StopNetworkRequest accepts.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class WWWNetworking : MonoBehaviourSingleton<WWWNetworking>
{
    /// <summary>
    /// Read once when the class initializes. Every endpoint appends a relative path with no leading
    /// slash, so this value must end with a slash.
    /// </summary>
    static string BaseURL = Constants.FinalAddress;

 
    /// <summary>
    /// The next request index, shared by all instances because it is static. It rises by one per
    /// Get or Post and is never reused.
    /// </summary>
    static int counter = 0;
    /// <summary>
    /// Holds requests still in flight. CheckRequest removes an entry when it finishes, so a missing
    /// key means the request has ended or was never issued.
    /// </summary>
    static Dictionary<int, WWWRequest> RequestList = new Dictionary<int, WWWRequest>();
    /// <summary>
    /// Only the presence of a key matters; CheckRequest consumes the flag on its next loop pass.
    /// </summary>
    static Dictionary<int, bool> StopRequestList = new Dictionary<int, bool>();

    /// <summary>
    /// Returns the identifier Unity reports for the device; RegisterUser and both Login overloads
    /// send it.
    /// </summary>
    public string GetSystemUDID()
    {
        string UDID = SystemInfo.deviceUniqueIdentifier;
        if (Constants.Debug_Mode)
        {
            return UDID;
        }
        return UDID;
    }
    /// <summary>
    /// Stops the network request.
    /// THIS MUST BE CALLED AFTER YOUR REQUEST NOT BEFORE!
    /// </summary>
    /// <returns><c>true</c>, if network request found, <c>false</c> otherwise.</returns>
    /// <param name="requestIndex">Request index.</param>
    public bool StopNetworkRequest(int requestIndex)
    {
        // Only flags the request. The coroutine sees the flag on its next pass, disposes the WWW
        // and reports "stoped" to OnDownloadFailed. Returns false once the request has finished.
        if (RequestList.ContainsKey(requestIndex))
        {
            if (!StopRequestList.ContainsKey(requestIndex))
                StopRequestList.Add(requestIndex, true);
            return true;
        }
        return false;

    }
    /// <summary>
    /// Post the specified url, form, OnDownloadComplete, OnDownloadFailed and OnDownloadProgress.
    /// Post Will post a from to an url. Also you can get reauest progess, get alert of request falied and get request complete
    /// </summary>
    ///
    /// <returns>The post.</returns>
    /// <param name="url">URL.</param>
    /// <param name="form">Form.</param>
    /// <param name="OnDownloadComplete">On download complete.</param>
    /// <param name="OnDownloadFailed">On download failed.</param>
    /// <param name="OnDownloadProgress">On download progress.</param>
    public int Post(String url, WWWForm form, Action<WWW> OnDownloadComplete = null, Action<String> OnDownloadFailed = null, Action<float> OnDownloadProgress = null)
    {
        WWWRequest myreq = new WWWRequest();
        myreq.OnDownloadComplete = OnDownloadComplete;
        myreq.OnDownloadFailed = OnDownloadFailed;
        myreq.OnDownloadProgress = OnDownloadProgress;
        // Constructing WWW with a form starts a POST right away.
        myreq.request = new WWW(url, form);
        // The index is used as a key before the increment: the first call registers 0, leaves
        // counter at 1 and returns 0.
        RequestList.Add(counter, myreq);
        // Unity runs the coroutine up to its first yield inside StartCoroutine, so the progress
        // callback can fire before this method returns.
        StartCoroutine(CheckRequest(counter));
        
        counter++;
        return counter - 1;
    }
    /// <summary>
    /// Get Will request an url. Also you can get reauest progess, get alert of request falied and get request complete
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="OnDownloadComplete">On download complete.</param>
    /// <param name="OnDownloadFailed">On download failed.</param>
    /// <param name="OnDownloadProgress">On download progress.</param>
    public int Get(String url, Action<WWW> OnDownloadComplete = null, Action<String> OnDownloadFailed = null, Action<float> OnDownloadProgress = null)
    {
        WWWRequest myreq = new WWWRequest();
        myreq.OnDownloadComplete = OnDownloadComplete;
        myreq.OnDownloadFailed = OnDownloadFailed;
        myreq.OnDownloadProgress = OnDownloadProgress;
        // Constructing WWW without a form starts a GET right away.
        myreq.request = new WWW(url);
        RequestList.Add(counter, myreq);


        StartCoroutine(CheckRequest(counter));

        counter++;
        return counter - 1;
    }
    /// <returns>The request.</returns>
    /// <param name="requestIndex">Request index.</param>
    IEnumerator CheckRequest(int requestIndex)
    {
        // The request must already be registered; Get and Post add it before starting this
        // coroutine.
        WWWRequest request = RequestList[requestIndex];

        float passedTime = 0;
        bool timeIsOut = false;
        // The loop also ends when an error appears, even if isDone is still false.
        while (!request.request.isDone && string.IsNullOrEmpty(request.request.error))
        {

            // Time.deltaTime is scaled game time, so the timeout does not advance while
            // Time.timeScale is 0.
            passedTime += Time.deltaTime;
            if (StopRequestList.ContainsKey(requestIndex))
            {
                // Removing the flag here keeps a stale stop from lingering under this index.
                StopRequestList.Remove(requestIndex);
                request.stop = true;
                break;
            }

            // A timeOut of 0 means no limit. With timeOut 10, the request fails with "timeout" on
            // the first frame after passedTime exceeds 10.
            if (request.timeOut != 0 && passedTime > request.timeOut)
            {
                timeIsOut = true;
                request.stop = true;
                break;
            }
            if (request.OnDownloadProgress != null)
                request.OnDownloadProgress(request.request.progress);
            // Waits one frame; the yielded index has no effect beyond that.
            yield return requestIndex;
        }
        // Both break paths above set stop, so this branch covers a stop request or a timeout.
        if (request.stop)
        {
            // Disposing aborts the transfer; callers receive the literal strings "timeout" or
            // "stoped" and can compare against them.
            request.request.Dispose();
            if (request.OnDownloadFailed != null)
            {
                if (timeIsOut)
                    request.OnDownloadFailed("timeout");
                else
                    request.OnDownloadFailed("stoped");
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(request.request.error))
            {
                if (request.OnDownloadFailed != null)
                {
                    // On an error, the callback gets Unity's STATUS header, which holds the HTTP
                    // status line, when any headers came back, and an empty string when none did.
                    if (request.request.responseHeaders.Count > 0)
                    {
                        request.OnDownloadFailed(request.request.responseHeaders["STATUS"]);
                    }
                    else
                    {
                        request.OnDownloadFailed(string.Empty);
                    }

                }
            }
            else
            {
                // The WWW is disposed just after this call, so the complete callback must read
                // text or bytes before it returns and must not keep the object for later use.
                if (request.OnDownloadComplete != null)
                    request.OnDownloadComplete(RequestList[requestIndex].request);
            }
            request.request.Dispose();
        }
        // Once the entry is removed, StopNetworkRequest returns false for this index.
        request.request = null;
        RequestList.Remove(requestIndex);
    }
    /// <summary>
    /// Posts the json.
    /// </summary>
    /// <returns>The json.</returns>
    /// <param name="url">URL.</param>
    /// <param name="form">Form.</param>
    /// <param name="OnDownloadComplete">On download complete.</param>
    /// <param name="OnDownloadFailed">On download failed.</param>
    /// <param name="OnDownloadProgress">On download progress.</param>
    public int PostJson(String url, WWWForm form, Action<JSONNode> OnDownloadComplete = null, Action<String> OnDownloadFailed = null, Action<float> OnDownloadProgress = null)
    {
        // Success text goes through JSONNode.Parse before the caller sees it; failure and progress
        // callbacks pass through unchanged, and the returned index is the one Post assigned.
        return Post(url, form, delegate (WWW request)
        {
            if (OnDownloadComplete != null)
                OnDownloadComplete(JSONNode.Parse(request.text));
        }, OnDownloadFailed, OnDownloadProgress);
    }
    /// <summary>
    /// Gets the json.
    /// </summary>
    /// <returns>The json.</returns>
    /// <param name="url">URL.</param>
    /// <param name="OnDownloadComplete">On download complete.</param>
    /// <param name="OnDownloadFailed">On download failed.</param>
    /// <param name="OnDownloadProgress">On download progress.</param>
    public int GetJson(String url, Action<JSONNode> OnDownloadComplete = null, Action<String> OnDownloadFailed = null, Action<float> OnDownloadProgress = null)
    {
        // Same wrapping as PostJson, for a GET.
        return Get(url, delegate (WWW request)
        {
            if (OnDownloadComplete != null)
                OnDownloadComplete(JSONNode.Parse(request.text));
        }, OnDownloadFailed, OnDownloadProgress);
    }
    /// <summary>
    /// Gets the bytes.
    /// </summary>
    /// <returns>The bytes.</returns>
    /// <param name="url">URL.</param>
    /// <param name="OnDownloadComplete">On download complete.</param>
    /// <param name="OnDownloadFailed">On download failed.</param>
    /// <param name="OnDownloadProgress">On download progress.</param>
    public int GetBytes(String url, Action<byte[]> OnDownloadComplete = null, Action<String> OnDownloadFailed = null, Action<float> OnDownloadProgress = null)
    {
        // The bytes are read inside the success callback, before the WWW is disposed.
        return Get(url, delegate (WWW request)
        {
            if (OnDownloadComplete != null)
                OnDownloadComplete(request.bytes);
        }, OnDownloadFailed, OnDownloadProgress);
    }



    #region http request



    public int RegisterUser(string Username, string Password, string Email, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        // Like every endpoint below, this returns the request index, so it can be cancelled with
        // StopNetworkRequest.
        WWWForm _form = new WWWForm();

        _form.AddField("UserName", Username);
        _form.AddField("Password", Password);
        _form.AddField("Email", Email);
        _form.AddField("ID", GetSystemUDID());
        return PostJson(BaseURL + "account/registeruser/", _form, OnComplete, OnFailed);
    }
    public int SetEmail(string Email, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        // PlayerInfo.Token is read at call time, so each token request sends whatever token is
        // stored when it runs.
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("Email", Email);
      
        return PostJson(BaseURL + "account/setemail/",_form, OnComplete, OnFailed);
    }
    public int Login(Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        // Sends a fixed OsType of 1 and Market of 3, with the version taken from
        // PlayTimeData.VersionUpdatorInstance.
        WWWForm _form = new WWWForm();
        _form.AddField("DeviceId", GetSystemUDID());
        _form.AddField("OsType", 1);
        _form.AddField("Market", 3);
        _form.AddField("Version", PlayTimeData.VersionUpdatorInstance.Version);
        return PostJson(BaseURL + "account/loginviaudid/", _form, OnComplete, OnFailed);
    }
    public int Login(string Username, string Password, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        // Unlike the device-id login, this sends the operating system description string, Market 1
        // and Version 1.
        WWWForm _form = new WWWForm();
        _form.AddField("Username", Username);
        _form.AddField("Password", Password);
        _form.AddField("DeviceId", GetSystemUDID());
        _form.AddField("OsType", SystemInfo.operatingSystem);
        _form.AddField("Market", 1);
        _form.AddField("Version", 1);
        return PostJson(BaseURL + "account/loginviausername/", _form, OnComplete, OnFailed);
    }

    public int SetUserName(string Username, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("Username", Username);
        return PostJson(BaseURL + "account/setusername/", _form, OnComplete, OnFailed);
    }
    public int SetPassword(string Password, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("Password", Password);
        return PostJson(BaseURL + "account/setpassword/", _form, OnComplete, OnFailed);
    }
    /// <summary>
    /// Buy confirmation
    /// </summary>
    /// <param name="SongID"></param>
    /// <param name="OnComplete"></param>
    /// <param name="OnFailed"></param>
    /// <returns></returns>
    public int GetSongPurchaseConfirm(int SongID, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("SongId", SongID);
        return PostJson(BaseURL+"shop/buysinglesong/", _form, OnComplete, OnFailed);
        
    }

    /// <summary>
    /// UnLock confirmation
    ///
    /// </summary>
    /// <param name="SongID"></param>
    /// <param name="OnComplete"></param>
    /// <param name="OnFailed"></param>
    /// <returns></returns>
    public int GetUnlockSongConfirm(int SongID, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("SongId", SongID);
        // Uses the same endpoint as GetSongPurchaseConfirm; the only difference is the added
        // LevelConfirm field set to "true".
        _form.AddField("LevelConfirm","true");
        return PostJson(BaseURL + "shop/buysinglesong/", _form, OnComplete, OnFailed);
    }
    public int GetSongsPackList(Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        return PostJson(BaseURL + "shop/buysongpack/", _form, OnComplete, OnFailed);
    }

    public int GetSongsTypeList(Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {

        // The list GETs need no token and go straight to GetJson.
        return GetJson(BaseURL + "song/songtypes", OnComplete, OnFailed);
    }
    public int GetSongsCategoryList(Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {

        return GetJson(BaseURL + "song/songcategories", OnComplete, OnFailed);
    }

    public int GetSongsInfoList(Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {

        return GetJson(BaseURL + "song/songs", OnComplete, OnFailed);
    }

    public int GetMySongsList(Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {

        // The token becomes a path segment: with token abc the URL is BaseURL followed by
        // account/songs/abc/.
        return GetJson(BaseURL + "account/songs/" + PlayerInfo.Token + "/", OnComplete, OnFailed);
    }

    /// <summary>
    /// Commits the game result to record/commit
    /// </summary>
    /// <param name="OnComplete"></param>
    /// <param name="OnFailed"></param>
    /// <returns></returns>
    public int CommitGame(Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        // Score, XP and stars are read from ScoreSystem at call time, so the values sent are
        // whatever it holds when this runs. Mode is sent as the integer value of DifficultyLevel.
        _form.AddField("Score", ScoreSystem.GetScoreForCommit());
        _form.AddField("SongId", PlayTimeData.SongID);
        _form.AddField("Mode",(int)PlayTimeData.DifficultyLevel);
        _form.AddField("XP", ScoreSystem.TotalXp.GetNumber());
        _form.AddField("Star", ScoreSystem.Stars);
        return PostJson(BaseURL+"record/commit", _form, OnComplete, OnFailed);
    }
    /// <summary>
    /// Sets the step at account/account/setstep
    /// </summary>
    /// <param name="step"></param>
    /// <param name="OnComplete"></param>
    /// <param name="OnFailed"></param>
    /// <returns></returns>
    public int SetStep(int step,Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("Step", step);
        return PostJson(BaseURL + "account/account/setstep", _form, OnComplete, OnFailed);

    }


    #region  DailyChallengeDataManager

    public int GetChallenges(Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        return GetJson(BaseURL + "challenge", OnComplete, OnFailed);
    }
    public int GetChallengeInfo(int challengeID, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        // With token abc and challenge 7, the URL is BaseURL followed by
        // challenge/challenge/abc/7.
        return GetJson(BaseURL + "challenge/challenge/" + PlayerInfo.Token + "/" + challengeID, OnComplete, OnFailed);
    }

    public int CommitDailyRecord(int challengeID, int score, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("ChallengeId", challengeID);
       _form.AddField("Score", score);
        return PostJson(BaseURL + "challenge/record/save", _form, OnComplete, OnFailed);
    }
    public int ClaimChallenge(int challengeID, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("ChallengeId", challengeID);
        return PostJson(BaseURL + "challenge/claim", _form, OnComplete, OnFailed);
    }

  

    #endregion


    #region  Moneypackmanager
    public int BuyItemClaim(int itemID, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("ItemId", itemID);
        // The stored PlayerInfo.PhoneNumber is sent along with the item id.
        _form.AddField("PhoneNumber", PlayerInfo.PhoneNumber);
        return PostJson(BaseURL + "shop/buymarketitem", _form, OnComplete, OnFailed);
    }
    #endregion

    #region userinfoManager
    public int ClaimAchievement(int achievementID, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("Achievement", achievementID);
        return PostJson(BaseURL + "record/claim/achievement", _form, OnComplete, OnFailed);
    }
    #endregion




    public int GetMoneyPackInfo(Action<JSONNode>OnComplete, Action<String> OnFailed = null)
    {
        return GetJson(BaseURL+"shop/marketitems",OnComplete,OnFailed);

    }

    #region RegisterOption

    public int ConfirmEmail(string code, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {

        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("Code", code);
        return PostJson(BaseURL + "account/confirmeemail", _form, OnComplete, OnFailed);
    }

    public int SetPhoneNumber(string phoneNumber, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("Phone", phoneNumber);
        return PostJson(BaseURL + "account/setphone", _form, OnComplete, OnFailed);
    }

    public int ConfirmPhoneNumber(string code, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {

        WWWForm _form = new WWWForm();
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("Code", code);
        return PostJson(BaseURL + "account/confirmephone", _form, OnComplete, OnFailed);
    }
    #endregion

    /// <summary>
    /// Server چالش روزانه تایید آغاز کردن
    /// 
    /// </summary>
    /// <param name="challengeID"></param>
    /// <param name="OnComplete"></param>
    /// <param name="OnFailed"></param>
    /// <returns></returns>
    public int ConfirmStartChallenge(int challengeID, Action<JSONNode> OnComplete, Action<String> OnFailed = null)
    {
        WWWForm _form = new WWWForm();
        // The form matches ClaimChallenge's but goes to challenge/record/start.
        _form.AddField("Token", PlayerInfo.Token);
        _form.AddField("ChallengeId", challengeID);
        return PostJson(BaseURL + "challenge/record/start", _form, OnComplete, OnFailed);
    }

    #endregion
}
