/*
 * Holds one message read from JSON by SetInfo (id, title, content, optional url, type) and exposes
 * it read-only.
 */
using SimpleJSON;

internal class MessageTypeNode
{
    private MessageType messageType;
    private int id;
    private string title = string.Empty;
    private string contex = string.Empty;
    private string url = string.Empty;

    public MessageTypeNode(string Title, string Content)
    {
        title = Title;
        contex = Content;
    }

    public MessageTypeNode() { }

    public string Url
    {
        get
        {
            return url;
        }
    }

    public void SetInfo(JSONNode info)
    {
        id = info[ "Id" ].AsInt;
        title = info[ "Title" ];
        // Url is read only when the key is present; otherwise it stays empty.
        if (info["Url"] != null)
        {
            url = info[ "Url" ];
            // Removes every occurrence of the text "null", so a null written as text becomes an
            // empty url.
            url = url.Replace("null", string.Empty);
        }
        contex = info[ "Content" ];
        // The integer is cast to MessageType without a range check.
        messageType = (MessageType)info[ "Type" ].AsInt;
    }

    public string Contex
    {
        get
        {
            return contex;
        }
    }

    public string Title
    {
        get
        {
            return title;
        }
    }

    public MessageType Type
    {
        get
        {
            return messageType;
        }
    }

    public int ID
    {
        get
        {
            return id;
        }
    }
}
