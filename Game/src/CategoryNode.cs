using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A song-book category. items holds song ids until Contents copies them into its flat list;
/// from then on the category is the rows StartIndex .. StartIndex + ItemCount there.
/// </summary>
class CategoryNode
{
    private string name;
    private int startIndex;
    private int itemCount;

    public List<int> items = new List<int>();

    public CategoryNode() { }

    public CategoryNode(JSONNode info)
    {
        name = info["Name"];
    }

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    public int StartIndex
    {
        get
        {
            return startIndex;
        }
        set
        {
            startIndex = value;
        }
    }

    public int ItemCount
    {
        get
        {
            return itemCount;
        }
        set
        {
            itemCount = value;
        }
    }

    public void SetInfo(string name, int startIndex, int itemCount)
    {
        this.name = name;
        this.startIndex = startIndex;
        this.itemCount = itemCount;
    }
}
