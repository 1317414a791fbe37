/*
 * Sizes this object's RectTransform to what GetWorldSize reports for the main camera, lays it out
 * at 100 units per world unit, then scales it back down by the same factor.
 */
using UnityEngine;

public class UICanvas : MonoBehaviour {

    private void Awake() {
        CalculateSize();
    }

    public void CalculateSize() {
        RectTransform rect = gameObject.GetComponent<RectTransform>();

        Camera currentCamera = Camera.main;
        Vector3 size = currentCamera.GetWorldSize();
        float width = size.x / 2 * 100;
        float height = size.y / 2 * 100;
        rect.offsetMin = new Vector3(-width, -height, rect.position.z);
        rect.offsetMax = new Vector3(width, height, rect.position.z);
        // For example, a world width of 10 gives a width of 500, a rect 1000 wide, and a scale of
        // 10 / 1000 = 0.01.
        float scale = size.x / (width * 2);
        transform.localScale = new Vector3(scale, scale, 1);
    }
}
