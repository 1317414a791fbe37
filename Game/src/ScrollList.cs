/*
 * Base for scrolling lists that keep their rows as GameObjects in a linked list. Start multiplies
 * the local scales up to the enclosing Canvas, builds a fresh ListInfo, and converts padding and
 * margin from fractions of the container width into scaled units. It also records the container's
 * scaled edges. CreateNewItem asks the Contents singleton for the next row and parents it under
 * this object, and subclasses decide how rows are added to and removed from itemList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Abstract class ScrollList is the model of scrolling list using Linked list to take care of items.
/// And contains basic functions for scrolling lists.
/// </summary>
abstract class ScrollList : MonoBehaviour
{
    /// <summary>
    /// Four prefab slots; prefabsPadding below uses the same indices.
    /// </summary>
    public GameObject[] prefabs = new GameObject[4];
    public float padding;														// Distance between the objects
    /// <summary>
    /// -1 means "use padding"; any other value is a fraction of the container width, e.g. 0.05 on
    /// an 800-wide container at scale 1 gives 40.
    /// </summary>
    public float[] prefabsPadding = new float[] { -1, -1, -1, -1 };
    /// <summary>
    /// Fraction of the container width, scaled like padding in Start.
    /// </summary>
    public float margin;
    public bool TopPadding = true;
    protected ListInfo listInfo;												// Fundumental information about this particular objects' list

    public Menu listContentGroup;
    public ArrangeDirection arrangeDirection;
    protected RectTransform containerRectTransform;

    protected LinkedList<GameObject> itemList = new LinkedList<GameObject>();	// The list to store rows of objects

    protected Vector2 containerRectOriginalMinOffset = new Vector2();
    protected Vector2 containerRectOriginalMaxOffset = new Vector2();

    protected Vector3 parentScale = new Vector3(1, 1, 1);						// This feild is because the canvas' scale maybe less or more than (1,1,1), for instance when it's parent gets SetActive(false)

    // creates empty items and return it.
    protected virtual GameObject CreateNewItem(Direction direction)
    {
        // May return null when Contents has no next item; callers must handle that, and nothing is
        // parented then.
        GameObject newPlaceObj = MonoBehaviourSingleton<Contents>.Instance.CreateNextItem(direction, listInfo);

        if (newPlaceObj != null)
        {
            newPlaceObj.transform.SetParent(gameObject.transform);
        }

        return newPlaceObj;
    }

    private void Awake()
    {
        containerRectTransform = gameObject.GetComponent<RectTransform>();
    }

    protected void DisaturateThePanel()
    {
        Image image = gameObject.GetComponent<Image>();

        if (image)
        {
            // Only alpha is set to 0, so the panel's Image becomes invisible while its colour
            // channels stay.
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0.0f);
        }
    }

    /// <summary>
    /// Walks the linked list from the head, so the cost grows with the index; out-of-range indices
    /// give null.
    /// </summary>
    public GameObject GetElementAt(int index)
    {
        int count = 0;

        if (index >= 0 && index < itemList.Count)
        {
            foreach (GameObject element in itemList)
            {
                if (index == count++)
                {
                    return element;
                }
            }
        }
        return null;
    }

    public int GetNumberOfItems()
    {
        return itemList.Count;
    }

    public ListInfo GetListInfo()
    {
        return listInfo;
    }

    /// <summary>
    /// Multiplies local scales from the parent up to and including the first Canvas, e.g. a parent
    /// at 2 under a canvas at 0.5 gives 1. A zero result falls back to 1.
    /// </summary>
    protected virtual void SetParentScale()
    {
        // The object must have a parent, because the do-while reads t before testing it.
        Transform t = transform.parent;
        parentScale = new Vector3(1, 1, 1);
        do
        {
            if (t.gameObject.GetComponent<Canvas>() != null)
            {
                parentScale.x *= t.localScale.x;
                parentScale.y *= t.localScale.y;
                parentScale.z *= t.localScale.z;
                break;
            }
            else
            {
                parentScale.x *= t.localScale.x;
                parentScale.y *= t.localScale.y;
                parentScale.z *= t.localScale.z;
                t = t.parent;
            }
        } while (t != null);
        if (parentScale.x == 0 || parentScale.y == 0)
            parentScale = new Vector3(1, 1, 1);
    }

    // Initial all fundamantal information about the list and calculate sizes based on the container's width.
    protected virtual void Start()
    {
        SetParentScale();
        listInfo = new ListInfo();
        containerRectTransform = gameObject.GetComponent<RectTransform>();

        listInfo.listLength = 0;
        // Width fraction to scaled units, e.g. 0.02 × 500 × 1 gives 10.
        listInfo.padding = padding * containerRectTransform.rect.width * parentScale.x;
        listInfo.margin = margin * containerRectTransform.rect.width * parentScale.x;
        listInfo.listIdentifier = listContentGroup;

        DisaturateThePanel();

        // Treats position as the rect's centre, so each edge is the centre plus or minus half the
        // scaled size.
        containerRectOriginalMinOffset.y = containerRectTransform.position.y - containerRectTransform.rect.height * parentScale.y / 2;
        containerRectOriginalMinOffset.x = containerRectTransform.position.x - containerRectTransform.rect.width * parentScale.x / 2;
        containerRectOriginalMaxOffset.y = containerRectTransform.position.y + containerRectTransform.rect.height * parentScale.y / 2;
        containerRectOriginalMaxOffset.x = containerRectTransform.position.x + containerRectTransform.rect.width * parentScale.x / 2;

        // Rewrites prefabsPadding in place, so running Start a second time would scale the values
        // again.
        for (int i = 0; i < prefabsPadding.Length; ++i)
        {
            if (prefabsPadding[i] != -1)
            {
                prefabsPadding[i] = prefabsPadding[i] * containerRectTransform.rect.width * parentScale.x;
            }
            else
            {
                prefabsPadding[i] = listInfo.padding;
            }
        }
    }
}
