/*
 * Shows a localized sentence in a UI Text, reordering it with NBidi for display and adjusting font
 * and alignment to the language's reading direction. Awake finds the Text component if none is
 * assigned, applies the direction settings and then sets the sentence. The Text setter reorders
 * new values the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using NBidi;

internal class GameText : MonoBehaviour
{
    public Text textObject = null;
    public Sentence SentenceText;

    public string Text
    {
        get
        {
            // Returns the displayed, already reordered text, not the value that was set.
            return textObject.text;
        }
        set
        {
            if(textObject != null)
                textObject.text = NBidi.NBidi.LogicalToVisual(value);
        }
    }

    void Awake()
    {
        if(textObject == null)
            textObject = GetComponent<Text>();

        if(textObject != null)
        {
            ChangeTextAlignment();
            textObject.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(SentenceText));
        }
    }

    void ChangeTextAlignment()
    {
        // Left-to-right languages use the ErasDemi font without bold and move right-anchored text
        // to the left; other languages use Beirut and move left-anchored text to the right.
        // Centered anchors stay unchanged in both branches.
        if(Language.LanguageDirection == ArrangeDirection.LeftToRight)
        {
            textObject.font = Contents.Instance.GetFont("ErasDemi");
            if (textObject.fontStyle == FontStyle.Bold)
                textObject.fontStyle = FontStyle.Normal;

            switch (textObject.alignment)
            {
                case TextAnchor.UpperRight:
                    textObject.alignment = TextAnchor.UpperLeft;
                    break;
                case TextAnchor.MiddleRight:
                    textObject.alignment = TextAnchor.MiddleLeft;
                    break;
                case TextAnchor.LowerRight:
                    textObject.alignment = TextAnchor.LowerLeft;
                    break;
            }
        }
        else
        {
            textObject.font = Contents.Instance.GetFont("Beirut");

            switch (textObject.alignment)
            {
                case TextAnchor.UpperLeft:
                    textObject.alignment = TextAnchor.UpperRight;
                    break;
                case TextAnchor.MiddleLeft:
                    textObject.alignment = TextAnchor.MiddleRight;
                    break;
                case TextAnchor.LowerLeft:
                    textObject.alignment = TextAnchor.LowerRight;
                    break;
            }
        }
    }
}
