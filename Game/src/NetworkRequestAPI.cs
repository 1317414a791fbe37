/*
 * Routes each account, song, shop and challenge call to one of two back ends, chosen by the static
 * networkRequestAPI field, which nothing here changes at run time. In WWWNetworking mode every
 * method forwards its arguments to the WWWNetworking singleton and returns that object's request
 * ID. In HTTPRequest mode GetBytes does nothing, and RegisterUser and the username/password Login
 * start a ServerAPI request. The other methods make no request: they invoke OnComplete at once,
 * before returning, with an empty-string node or with JSON parsed from a local content file. Every
 * HTTPRequest branch, and any mode without a case, returns 0, so 0 means no request ID is
 * available.
 */
using UnityEngine;
using System.Text;
using System;
using SimpleJSON;

/// <summary>this is a singleton that handles redirection to different network request methods.
/// </summary>
static class NetworkRequestAPI
{
    //change this to either make the whole game go online or not go at all.
    static NetWorkRequestAPIMode networkRequestAPI = NetWorkRequestAPIMode.WWWNetworking;

    //so we know by who to deal.
    public static NetWorkRequestAPIMode RequestMode { get { return networkRequestAPI; } }

    /// <summary>Get the bytes from a path file. can be multiple.
    /// </summary>
    /// <param name="url">the url.</param>
    /// <param name="OnDownloadComplete">When success with result.</param>
    /// <param name="OnDownloadFailed">When Fail with the cause.</param>
    /// <param name="OnDownloadProgress">(optional) every percentage.</param>
    /// <returns>the ID of the request</returns>
    public static int GetBytes(string url, Action<byte[]> OnDownloadComplete = null, Action<string> OnDownloadFailed = null, Action<float> OnDownloadProgress = null)
    {
        // The mode is read on every call, so changing the field's initializer switches all methods
        // together. A value not covered by a case falls through to return 0 without invoking any
        // callback.
        switch (networkRequestAPI)
        {
            // In HTTPRequest mode no download starts and no callback runs, not even
            // OnDownloadFailed. The caller only gets 0 back.
            case NetWorkRequestAPIMode.HTTPRequest:
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                // The optional callbacks are passed on as given, nulls included, and the returned
                // ID is whatever WWWNetworking.GetBytes assigns.
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetBytes(url, OnDownloadComplete, OnDownloadFailed, OnDownloadProgress);
        }
        // Reached for HTTPRequest mode and any unlisted mode. Callers should read 0 as having no
        // request handle.
        return 0;
    }

    /// <summary>register user
    /// </summary>
    /// <returns>the id</returns>
    public static int RegisterUser(string Username, string Password, string Email, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // ServerAPI.RegisterUser returns void, so the request it posts has no ID to hand
                // back. This path ends in return 0 even though a request is running, and
                // OnComplete arrives later with the parsed server reply.
                MonoBehaviourSingleton<ServerAPI>.Instance.RegisterUser(Username, Password, Email, OnComplete, OnFailed);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.RegisterUser(Username, Password, Email, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int SetEmail(string Email, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // The empty string converts implicitly to a SimpleJSON node, so OnComplete runs
                // synchronously before this method returns and the email is never sent. OnComplete
                // must not be null in this mode or the call throws NullReferenceException;
                // OnFailed is never used.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.SetEmail(Email, OnComplete, OnFailed);
        }
        return 0;
    }

    /// <summary>login user.
    /// </summary>
    /// <returns>the id</returns>
    public static int Login(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // No login request is made in this mode. The caller receives an empty node through
                // OnComplete, on the same call stack, as if the login had completed.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.Login(OnComplete, OnFailed);
        }
        return 0;
    }

    /// <summary>login user.
    /// </summary>
    /// <returns>the id</returns>
    public static int Login(string Username, string Password, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // Unlike the parameterless overload, this one reaches the server in HTTPRequest
                // mode. ServerAPI posts the credentials to account/securelogin/ and calls
                // OnComplete later, but the ID it creates is not returned, so the method still
                // yields 0.
                MonoBehaviourSingleton<ServerAPI>.Instance.Login(Username, Password, OnComplete, OnFailed);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                // Both Login overloads forward to WWWNetworking.Login. Which one runs depends only
                // on whether Username and Password are passed.
                return MonoBehaviourSingleton<WWWNetworking>.Instance.Login(Username, Password, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int SetUserName(string Username, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // The new name is not sent anywhere in HTTPRequest mode. Callers that inspect the
                // node will find only an empty value, and the same holds for SetPassword below.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.SetUserName(Username, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int SetPassword(string Password, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.SetPassword(Password, OnComplete, OnFailed);
        }
        return 0;
    }

    /// <summary>GetSongPurchaseConfirm.
    /// </summary>
    /// <returns>the id</returns>
    public static int GetSongPurchaseConfirm(int SongID, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // No purchase is confirmed with any server in this mode. OnComplete runs
                // immediately with an empty node, so code waiting on it sees a completion that
                // carries no data.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetSongPurchaseConfirm(SongID, OnComplete, OnFailed);
        }
        return 0;
    }

    /// <summary>UnlockSongConfirm.
    /// </summary>
    /// <returns>the id</returns>
    public static int GetUnlockSongConfirm(int SongID, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // Same immediate empty-node completion as GetSongPurchaseConfirm; SongID only
                // matters in WWWNetworking mode.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetUnlockSongConfirm(SongID, OnComplete, OnFailed);
        }
        return 0;
    }
    /// <summary>GetSongsPackList.
    /// </summary>
    /// <returns>the id</returns>
    public static int GetSongsPackList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // In HTTPRequest mode the pack list is an empty node rather than data loaded from
                // a local file, unlike the type, category and song lists below.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetSongsPackList(OnComplete, OnFailed);
        }
        return 0;
    }

    public static int GetSongsTypeList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // Local data path: the text Contents.LoadJsonFile returns for "TypeList" is parsed
                // with JSONNode.Parse and passed to OnComplete synchronously. Any exception from
                // loading or parsing propagates out of this call, because OnFailed is never
                // invoked on this path.
                OnComplete.Invoke(JSONNode.Parse(MonoBehaviourSingleton<Contents>.Instance.LoadJsonFile("TypeList")));
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetSongsTypeList(OnComplete, OnFailed);
        }
        return 0;
    }

    public static int GetSongsCategoryList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // Same local-file path as GetSongsTypeList, using the "CategoryList" content name.
                OnComplete.Invoke(JSONNode.Parse(MonoBehaviourSingleton<Contents>.Instance.LoadJsonFile("CategoryList")));
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetSongsCategoryList(OnComplete, OnFailed);
        }
        return 0;
    }

    public static int GetSongsInfoList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // The song list is parsed from the "SongList" local content in this mode. It
                // carries real data, while per-user results such as GetMySongsList get an empty
                // node.
                OnComplete.Invoke(JSONNode.Parse(MonoBehaviourSingleton<Contents>.Instance.LoadJsonFile("SongList")));
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetSongsInfoList(OnComplete, OnFailed);
        }
        return 0;
    }
    public static int GetMySongsList(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetMySongsList(OnComplete, OnFailed);
        }
        return 0;
    }

    public static int CommitGame(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // CommitGame takes no score here. In HTTPRequest mode nothing is committed;
                // OnComplete fires at once with an empty node.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.CommitGame(OnComplete, OnFailed);
        }
        return 0;
    }

    ///<summary>Set the step to continue.
    ///</summary>
    public static int SetStep(int step, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // The step value is dropped in HTTPRequest mode and only reaches
                // WWWNetworking.SetStep.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.SetStep(step, OnComplete, OnFailed);
        }
        return 0;
    }

    ///<summary>Gets the current challenges.
    ///</summary>
    public static int GetChallenges(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // The challenge, claim, shop, contact and confirmation calls from here to the end
                // follow the same split: WWWNetworking in online mode, otherwise an immediate
                // empty-node completion with their IDs, scores and codes ignored.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetChallenges(OnComplete, OnFailed);
        }
        return 0;
    }

    ///<summary>Gets the information on a specific challenges based on id.
    ///</summary>
    public static int GetChallengeInfo(int challengeID, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetChallengeInfo(challengeID, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int CommitDailyRecord(int challengeID, int score, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // In HTTPRequest mode score is discarded. With WWWNetworking, challengeID and
                // score are passed through in that order.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.CommitDailyRecord(challengeID, score, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int ClaimChallenge(int challengeID, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.ClaimChallenge(challengeID, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int BuyItemClaim(int itemID, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // No item claim is sent in this mode, and OnComplete reports completion before the
                // method returns.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.BuyItemClaim(itemID, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int ClaimAchievement(int achievementID, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.ClaimAchievement(achievementID, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int GetMoneyPackInfo(Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.GetMoneyPackInfo(OnComplete, OnFailed);
        }
        return 0;
    }

    public static int ConfirmEmail(string code, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // Verification codes are not checked in HTTPRequest mode: any code, including an
                // empty one, completes immediately.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.ConfirmEmail(code, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int SetPhoneNumber(string phoneNumber, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                // The phone number is not stored or sent in HTTPRequest mode; only
                // WWWNetworking.SetPhoneNumber receives it.
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.SetPhoneNumber(phoneNumber, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int ConfirmPhoneNumber(string code, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.ConfirmPhoneNumber(code, OnComplete, OnFailed);
        }
        return 0;
    }

    public static int ConfirmStartChallenge(int challengeID, Action<JSONNode> OnComplete, Action<string> OnFailed = null)
    {
        switch (networkRequestAPI)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                OnComplete.Invoke(string.Empty);
                break;
            case NetWorkRequestAPIMode.WWWNetworking:
                return MonoBehaviourSingleton<WWWNetworking>.Instance.ConfirmStartChallenge(challengeID, OnComplete, OnFailed);
        }
        // As throughout this class, 0 here only signals that no WWWNetworking request ID exists.
        return 0;
    }
}
