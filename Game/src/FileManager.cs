using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

internal class FileManager : MonoBehaviourSingleton<FileManager>
{
    private string basePath = string.Empty;
    public string Path { get { return basePath; } }

    private MD5 md5 = null;

    private void Awake()
    {
        md5 = MD5.Create();

        basePath = Application.persistentDataPath + "/Files/";
        if (Directory.Exists(basePath) == false)
            Directory.CreateDirectory(basePath);
    }

    public string GetExistFileByName(string name)
    {
        string path = this.basePath + name;
        if (File.Exists(path) == true)
            return path;

        return null;
    }

    public string GetExistFileByURL(string URL)
    {
        string path = this.basePath + URL;
        if (File.Exists(path) == true)
            return path;

        return null;
    }

    public bool IsFileExistsByURL(string URL, bool hasSignature = true)
    {
        string path = null;
        // This builds the same path as WWWGet, so the check matches what WWWGet would find or
        // write.
        if (PlayerInfo.OfflineMode == true)
            path = this.basePath + URL;
        else if (hasSignature == true)
            path = this.basePath + Md5Hash(GetFileName(URL));
        else
            path = this.basePath + Md5Hash(URL);

        if (File.Exists(path) == true)
            return true;

        return false;
    }

    public int Get(string URL, Action<string> OnComplete, Action<string> OnFailed = null, Action<float> OnProgressChanged = null)
    {
        // Lets callers use the cache even if Awake has not yet set basePath and md5.
        if (string.IsNullOrEmpty(basePath) == true || md5 == null)
            Awake();

        switch (NetworkRequestAPI.RequestMode)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                ServerAPIGet(URL, OnComplete, OnFailed, OnProgressChanged);
                return 0;

            case NetWorkRequestAPIMode.WWWNetworking:
                return WWWGet(URL, OnComplete, OnFailed, OnProgressChanged);
        }

        return 0;
    }

    public int GetSprite(string URL, Action<Sprite> OnComplete, Action<string> OnFailed = null, Action<float> OnProgressChanged = null, bool hasSignature = true)
    {
        if (string.IsNullOrEmpty(basePath) == true || md5 == null)
            Awake();

        switch (NetworkRequestAPI.RequestMode)
        {
            case NetWorkRequestAPIMode.HTTPRequest:
                ServerAPIGetSprite(URL, OnComplete, OnFailed, OnProgressChanged);
                return 0;

            case NetWorkRequestAPIMode.WWWNetworking:
                return WWWGetSprite(URL, OnComplete, OnFailed, OnProgressChanged, hasSignature);
        }

        return 0;
    }

    public int WWWGetSprite(string URL, Action<Sprite> OnComplete, Action<string> OnFailed = null, Action<float> OnProgressChanged = null, bool hasSignature = true)

    {
        return WWWGet(URL, delegate (string path)
        {
            // Only offline mode hands back a null path, when the file is not cached.
            if (path == null)
            {
                OnComplete(null);
                return;
            }

            WWW www = new WWW("file://" + path);

            StartCoroutine(WhenDone(www, delegate
            {
                Texture2D texture = www.texture;
                // The sprite covers the full texture, with its pivot at the bottom-left corner.
                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0f, 0f));
                OnComplete(sprite);
            }));
        }, OnFailed, OnProgressChanged, hasSignature);
    }

    public void ServerAPIGetSprite(string URL, Action<Sprite> OnComplete, Action<string> OnFailed = null, Action<float> OnProgressChanged = null)
    {
        ServerAPIGet(URL, delegate (string path)
        {
            WWW www = new WWW("file://" + path);

            StartCoroutine(WhenDone(www, delegate
            {
                Texture2D texture = www.texture;
                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0f, 0f));
                OnComplete(sprite);
            }));
        }, OnFailed, OnProgressChanged);
    }

    /// <summary>
    /// Runs OnDone once www has finished loading; until then its texture is only a dummy image.
    /// </summary>
    private IEnumerator WhenDone(WWW www, Action OnDone)
    {
        // yield return null resumes on the next frame, so isDone is checked once per frame.
        while (www.isDone == false)
            yield return null;

        OnDone();
    }

    public string GetFileName(string URL)
    {
        // Appending the user name gives each user separate cache entries for the same URL.
        return URL + PlayerInfo.UserName;
    }

    public int WWWGet(string URL, Action<string> OnComplete, Action<string> OnFailed = null, Action<float> OnProgressChanged = null, bool hasSignature = true)
    {
        string path = null;
        if (PlayerInfo.OfflineMode == true)
            path = this.basePath + URL;
        else if (hasSignature == true)
            path = this.basePath + Md5Hash(GetFileName(URL));
        else
            path = this.basePath + Md5Hash(URL);

        // A cache hit calls OnComplete synchronously, before WWWGet returns.
        if (File.Exists(path))
        {
            OnComplete(path);
            return 0;
        }

        if (PlayerInfo.OfflineMode == true)
        {
            OnComplete(null);
            return 0;
        }

        // The returned value is whatever WWWNetworking.GetBytes returns; the downloaded bytes are
        // written to the precomputed path before OnComplete runs.
        return WWWNetworking.Instance.GetBytes(URL, delegate (byte[] bytes)
        {
            File.WriteAllBytes(path, bytes);
            OnComplete(path);
        }, OnFailed, OnProgressChanged);
    }

    public void ServerAPIGet(string URL, Action<string> OnComplete, Action<string> OnFailed = null, Action<float> OnProgressChanged = null)
    {
        // Unlike WWWGet, this name is always hashed together with the user name and comes from
        // MakeHash, so it is uppercase hex, while Md5Hash gives lowercase.
        string path = this.basePath + MakeHash(GetFileName(URL));
        if (System.IO.File.Exists(path) == true)
        {
            OnComplete(path);
            return;
        }

        ServerAPI.Instance.AddByteRequest(URL, delegate (string ID, byte[] Data)
        {
            System.IO.File.WriteAllBytes(path, Data);
            OnComplete(path);
        }, OnFailed, delegate (float Percentage)
        {
            // Progress is forwarded only when a listener was given; the delegate always returns
            // false.
            if (OnProgressChanged != null)
                OnProgressChanged(Percentage);

            return false;
        });
    }

    private string MakeHash(string Value)
    {
        // Encoding.ASCII turns any non-ASCII character into '?' before hashing.
        byte[] HashValue = md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(Value));

        string HashText = string.Empty;
        foreach (byte CurrentByte in HashValue)
            HashText += CurrentByte.ToString("X2");

        return HashText;
    }

    public static string Md5Hash(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Convert.ToString(10, 16) gives "a", which is padded to "0a", so the result is 32
            // lowercase hex digits of the UTF-8 bytes' hash.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
