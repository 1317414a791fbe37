// Plain stand-in for Unity's UnityEngine.Camera and Canvas (the engine is not rebuilt): orthographic maths, looking along +z.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        // The first enabled camera on an active live object.
        public static Camera main
        {
            // Unity's Camera.main returns the first enabled camera tagged MainCamera; this stub
            // checks no tag, so any enabled camera on an active object qualifies.
            get
            {
                foreach (GameObject g in EngineHost.objects)
                    if (!g.destroyed && g.activeInHierarchy)
                        foreach (Component c in g.components) if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2 * HalfWidth, p.y + (position.y - 0.5f) * 2 * orthographicSize, p.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(((position.x - p.x) / (2 * HalfWidth) + 0.5f) * Screen.width,
                ((position.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, position.z - p.z);
        }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; }
        public Camera worldCamera { get; set; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }
}
