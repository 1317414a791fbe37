/*
 * Eases the bar's horizontal scale toward the share of notes created so far and keeps the head
 * image at the bar's end.
 */
using UnityEngine;

public class GameProgressBar : MonoBehaviour
{
	RectTransform head;
    RectTransform bar;
    private void Start()
    {
        bar = transform.Find("Image").gameObject.GetComponent<RectTransform>();
		head = transform.Find("head").gameObject.GetComponent<RectTransform>();
    }
    void Update()
    {
        // A zero total is skipped to avoid dividing by zero.
        if (bar.localScale.x <= 1f && PlayTimeData.TotalNotesCount != 0)
        {
            // Each frame closes a tenth of the gap: progress 0.5 with a scale of 0.3 gives a new
            // scale of 0.32.
            float progress = (float)ScoreSystem.TotalCreatedNoteCount / (float)PlayTimeData.TotalNotesCount;
            float gap = progress - bar.transform.localScale.x;
            bar.transform.localScale = new Vector3(bar.transform.localScale.x + gap / 10, bar.transform.localScale.y, 1);

			head.localPosition = new Vector3(bar.rect.xMax * bar.localScale.x - head.rect.width*0.08f, head.localPosition.y, head.localPosition.z);
        }
    }
}
