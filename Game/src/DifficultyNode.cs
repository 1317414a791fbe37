using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Three star slots in the colour of one difficulty; only the earned stars are shown.
/// </summary>
class DifficultyNode : MonoBehaviour
{
    public Image background;
    public GameObject[] stars = new GameObject[3];                              // each has a ScalingAnim and a TranslateAnim

    public void ShowOnScreen(int starCount, DifficultyLevel difficulty)
    {
        background.color = UIConstants.DifficultyNodeColor[(int)difficulty - 1, 0];
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starCount);
        }
    }

    public GameObject GetStar(int index)
    {
        return stars[index];
    }
}
