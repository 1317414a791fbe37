/*
 * Shows one ranked row with index, name and score, each reordered for display by NBidi. An empty
 * name shows the localized Unknown sentence. For left-to-right languages, Start mirrors the three
 * fields' x positions.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

internal class DailyChallengeButtonContent : ButtonContent {

    // Use this for initialization
    void Start()
    {
        if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
        {
            Name.transform.localPosition = new Vector3(-Name.transform.localPosition.x, Name.transform.localPosition.y, Name.transform.localPosition.z);
            Score.transform.localPosition = new Vector3(-Score.transform.localPosition.x, Score.transform.localPosition.y, Score.transform.localPosition.z);
            Index.transform.localPosition = new Vector3(-Index.transform.localPosition.x, Index.transform.localPosition.y, Index.transform.localPosition.z);
        }
    }

    public Text Name
    , Score
    , Index;

    public void SetText(string index, string name, string score)
    {
        Index.text = NBidi.NBidi.LogicalToVisual(index);

        if (string.IsNullOrEmpty(name))
        {
            Name.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Unknown));
        }
        else
        {
            Name.text = NBidi.NBidi.LogicalToVisual(name);
        }

        Score.text = NBidi.NBidi.LogicalToVisual(score);
    }
    /// <summary>
    /// Forwards to SetText, matching the SetInfo naming of the other buttons.
    /// </summary>
    public void SetInfo(string index, string name, string score)
    {
        SetText(index,name, score);
    }
}
