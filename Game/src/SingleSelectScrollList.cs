/*
 * Remembers which button GameObject is currently checked, so callers can read and replace it;
 * nothing here changes the buttons themselves.
 */
using UnityEngine;

internal class SingleSelectScrollList : MonoBehaviour
{
    private GameObject checkedBtn;

    public GameObject GetCheckedButton()
    {
        return checkedBtn;
    }

    public void ChangeCheckedButton(GameObject newCheckedBtn)
    {
        checkedBtn = newCheckedBtn;
    }

    private void Update()
    {
    }
}
