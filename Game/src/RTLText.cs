/*
 * Keeps a string and shows it in right-to-left visual order in one or more UI Text components.
 * Awake falls back to the Text components on the same object when none are assigned, gives each
 * one the Beirut font, and passes the stored text through the setter.
 */
using NBidi;
using UnityEngine;
using UnityEngine.UI;

class RTLText : MonoBehaviourBase
{
    public string text;
    public Text[] textObjects;

    public string Text
    {
        get { return text; }
        set
        {
            // The logical string stays stored unchanged, and each Text gets its own
            // LogicalToVisual conversion.
            text = value;
            if (textObjects != null)
            {
                for (int i = 0; i < textObjects.Length; i++)
                {
                    textObjects[i].text = NBidi.NBidi.LogicalToVisual(text);
                }
            }
        }
    }

    void Awake()
    {
        if (textObjects == null || textObjects.Length == 0)
        {
            textObjects = this.GetComponents<Text>();
        }

        if (textObjects != null)
        {
            Font font = ResourcesManager.GetFont("Beirut");
            for (int i = 0; i < textObjects.Length; i++)
            {
                textObjects[i].font = font;
            }
        }

        // Set the text to ensure it's displayed correctly.
        Text = text;
    }
}
