// Plain stand-in for Unity's asset and renderer classes: blank placeholders, nothing is drawn (the engine is not rebuilt).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; }
        public int height { get; }
    }

    public class Texture2D : Texture { }
    public class Material : Object { }
    public class Font : Object { }

    public class TextAsset : Object
    {
        public string text { get; }
    }

    public class Sprite : Object
    {
        internal Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        // World-space size: the mesh's local size (a unit quad here) times the world scale.
        public Bounds bounds
        {
            get
            {
                Vector3 size = LocalSize;
                for (Transform t = transform; t != null; t = t.parent) size = Vector3.Scale(size, t.localScale);
                return new Bounds(new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z)));
            }
        }
        internal virtual Vector3 LocalSize => new Vector3(1, 1, 0);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        // 100 pixels per unit, Unity's default import setting.
        internal override Vector3 LocalSize => sprite == null ? new Vector3(0, 0, 0) : new Vector3(sprite.rect.width / 100f, sprite.rect.height / 100f, 0);
    }
}
