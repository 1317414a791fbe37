using UnityEngine;

/// <summary>
/// One DifficultyNode per difficulty, Easy first, each showing the stars a song earned there.
/// </summary>
class DifficultyBoard : MonoBehaviour
{
    public DifficultyNode[] nodes = new DifficultyNode[3];

    public void SetStars(PlayedSongInfo playedInfo)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i].ShowOnScreen(playedInfo.getStarsNumber(i), (DifficultyLevel)(i + 1));
        }
    }
}
