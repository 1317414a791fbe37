/*
 * Holds a song category: name, id, colour and an image whose sprite is fetched through FileManager
 * with SetSprite as the callback. Building from JSON starts the fetch at once, RestoreInfo starts
 * it while reading the cached string, and DlTxtr repeats it. When a sprite arrives in the song
 * menu, it is broadcast through Messenger under the category name to any listener registered for
 * it.
 */
using SimpleJSON;
using System;
using UnityEngine;

public class TypeNode
{
    private string imageUrl;
    private string name;
    private Sprite sprite;
    private int id;
    /// <summary>
    /// Starts as opaque white; the JSON path never changes it.
    /// </summary>
    private Color typeColor = new Color(1f, 1f, 1f, 1f);
    private bool downloadFinished;

    public TypeNode()
    {
        imageUrl = null;
        name = null;
    }

    public TypeNode(JSONNode info)
    {
        SetInfo(info);
    }

    public bool DownloadFinished
    {
        get
        {
            return downloadFinished;
        }
    }

    public Color TypeColor
    {
        get
        {
            return typeColor;
        }
        set
        {
            typeColor = value;
        }
    }

    public string ImageURL
    {
        get
        {
            return imageUrl;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

    public Sprite SpriteType
    {
        get
        {
            return sprite;
        }
    }

    public int ID
    {
        get
        {
            return id;
        }
    }

    public void SetInfo(JSONNode info)
    {
        // An empty name becomes "---".
        if (String.IsNullOrEmpty(info[ "Name" ]))
            name = "---";
        else
            name = info[ "Name" ];
        imageUrl = info[ "Image" ];
        id = info[ "Id" ].AsInt;
        // A failed fetch only logs, leaving the sprite null and DownloadFinished false.
        MonoBehaviourSingleton<FileManager>.Instance.GetSprite(imageUrl, SetSprite, (error) => { Debug.Log("Download Texture Failed "); }, null, false);
    }

    /// <summary>
    /// Repeats the fetch SetInfo(JSONNode) issues, using the current imageUrl.
    /// </summary>
    public void DlTxtr()
    {
        MonoBehaviourSingleton<FileManager>.Instance.GetSprite(imageUrl, SetSprite, (error) => { Debug.Log("Download Texture Failed "); }, null, false);
    }

    public string GetInfoAsString()
    {
        // Colour is stored as separate r, g and b fields, and the image as the MD5 of its URL.
        // Offline, as in FileManager.WWWGet, the URL already is that stored name. RestoreInfo reads
        // them in this order.
        return name + "%" + typeColor.r + "%" + typeColor.g + "%" + typeColor.b + "%" + (PlayerInfo.OfflineMode ? imageUrl : FileManager.Md5Hash(imageUrl)) + "%" + id + "%";
    }

    /// <summary>
    /// Reads fields in GetInfoAsString's order, storing each when its % is reached, e.g.
    /// "Pop%1%0.5%0%abc%7%" gives name Pop, colour 1, 0.5, 0, image abc and id 7. Alpha keeps its
    /// previous value, and int.Parse and float.Parse throw on malformed numbers.
    /// </summary>
    public void RestoreInfo(string info)
    {
        int state = 0;
        int index = 0;
        string temp = string.Empty;
        for (; index < info.Length; index++)
        {
            if (info[index] == '%')
            {
                switch (state)
                {
                    case 0:
                        name = temp;
                        break;
                    case 1:
                        typeColor.r = float.Parse(temp);
                        break;
                    case 2:
                        typeColor.g = float.Parse(temp);
                        break;
                    case 3:
                        typeColor.b = float.Parse(temp);
                        break;
                    case 4:
                        imageUrl = temp;
                        // The fetch starts mid-parse, before the id field has been read.
                        MonoBehaviourSingleton<FileManager>.Instance.GetSprite(imageUrl, SetSprite, (error) => { Debug.Log("Download Texture Failed "); }, null, true);
                        break;
                    case 5:
                        this.id = int.Parse(temp);
                        break;
                }
                temp = string.Empty;
                state++;
            }
            else
            {
                temp += info[index];
            }
        }
    }

    /// <summary>
    /// Neither fetches a sprite nor sets the id.
    /// </summary>
    public void SetInfo(string img, string name, Color color)
    {
        imageUrl = img;
        this.name = name;
        this.typeColor = color;
    }

    /// <summary>
    /// A null sprite is ignored, so DownloadFinished turns true only on success. The broadcast goes
    /// out only when a listener exists for this name, so types sharing a name share an event.
    /// </summary>
    public void SetSprite(Sprite sp)
    {
        if (sp != null)
        {
            sprite = sp;
            downloadFinished = true;
            if (LayoutController.CurrentScene == SceneState.SongMenu && Messenger.eventTable.ContainsKey(name))
            {
                Messenger.Broadcast<UnityEngine.Sprite>(name, sp);
            }
        }
    }
}
