/*
 * Describes one gold pack offered for purchase, filled either from explicit values or from JSON.
 * The JSON path also picks a sprite named after the id and falls back to "chest0", while SetSprite
 * can replace it afterwards.
 */
using SimpleJSON;
using UnityEngine;

public class MoneyPackInfo
{
    private int id;
    private string title;
    private int price;
    private string sku;
    private int goldCount;
    private int off;

    private string imageUrl;
    private Sprite sprite;

    public MoneyPackInfo() { }

    public int ID
    {
        get
        {
            return id;
        }
    }

    public string Title
    {
        get
        {
            return title;
        }
        set
        {
            title = value;
        }
    }

    public int Price
    {
        get
        {
            return price;
        }
    }

    public int GoldCount
    {
        get
        {
            return goldCount;
        }
    }

    public int Off
    {
        get
        {
            return off;
        }
    }

    public string Sku
    {
        get
        {
            return sku;
        }
    }

    public Sprite MoneySprite
    {
        get
        {
            return sprite;
        }
    }

    /// <summary>
    /// This overload resets the discount to 0 and does not touch the sprite, so callers set it
    /// through SetSprite.
    /// </summary>
    public void SetInfo(int id, string title, int price, int goldCount, string sku)
    {
        this.id = id;
        this.title = title;
        this.price = price;
        this.goldCount = goldCount;
        this.sku = sku;
        this.off = 0;
    }

    public void SetInfo(JSONNode info)
    {
        id = info["Id"].AsInt;
        title = (string)info["Title"];
        price = info["Price"].AsInt;
        goldCount = info["GoldCount"].AsInt;
        off = info["Off"].AsInt;
        sku = (string)info["Sku"];
        // The sprite name is built from the id, e.g. id 3 gives "chest3".
        sprite = ResourcesManager.GetSprite("chest" + id);
        if (sprite == null)
        {
            sprite = ResourcesManager.GetSprite("chest0");
        }
    }

    /// <summary>
    /// Replaces whichever sprite SetInfo picked.
    /// </summary>
    public void SetSprite(Sprite loadedSprite)
    {
        sprite = loadedSprite;
    }
}
