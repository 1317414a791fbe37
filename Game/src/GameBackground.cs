/*
 * Fans BackgroundElement copies around the top-left corner of the main camera's view and spins the
 * whole fan about that point.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBackground : MonoBehaviour
{
    private Vector3 position;
    public float YRotSpeed = 7f;
    public float RotSpeed = 20f;
    public float distance = 7f;
    private List<GameObject> elements = new List<GameObject>();

    void Start () {

        Camera cam = Camera.main;
        Vector3 halfWorldSize = cam.GetWorldSize() / 2;
        Vector3 camCenterPos = cam.GetWorldCenter();

        // Camera center x minus half the width, and center y plus half the height, give the view's
        // top-left corner.
        position = new Vector3(camCenterPos.x - halfWorldSize.x, camCenterPos.y + halfWorldSize.y, 0);
        transform.position = position;


        GameObject element = null;
        float deg = 18f; // 각도 간격

        // Angles 0, 18, ..., 342 give 20 elements; the bound of 350 stops before 360, which would
        // repeat 0.
        for (float j = 0f; j < 350f; j += deg)
        {
            element = ResourcesManager.InstantiateFromPrefab("BackgroundElement");
            element.transform.position = position ;
            element.transform.parent = transform;
            element.transform.localEulerAngles = new Vector3(0f, 0f , j);

            SpriteRenderer elementRenderer = element.GetComponent<SpriteRenderer>();
            // Keeps each sprite's color but sets its alpha to half.
            elementRenderer.color = new Color(elementRenderer.color.r, elementRenderer.color.g, elementRenderer.color.b, 0.5f);

            elements.Add(element);
        }
    }
	
    void Awake()
    {
        
    }
	
	void Update () {
        // The pivot equals this object's position, so the fan turns in place at RotSpeed degrees
        // per second.
        transform.RotateAround(position, Vector3.forward, Time.deltaTime * RotSpeed);
    }
}
