// Plain stand-in for Unity's UI classes (UnityEngine.UI, UnityEngine.EventSystems): state only, nothing is drawn (the engine is not rebuilt).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold }
    public enum TextAnchor { UpperLeft, UpperRight = 2, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerRight = 8 }

    public interface ICanvasRaycastFilter { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public TextAnchor alignment { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
    }

    public class Image : Graphic
    {
        public enum Type { Filled = 3 }
        public enum FillMethod { Radial360 = 4 }
        public enum Origin360 { Top = 2 }

        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0f, 1f); }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public int fillOrigin { get; set; }
        public Type type { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Only the interactable flag counts here; Unity's version also returns false when a parent
        /// CanvasGroup blocks interaction.
        /// </summary>
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
        /// <summary>
        /// Always false here; in Unity it is true while the field is being edited.
        /// </summary>
        public bool isFocused { get; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public enum MovementType { Unrestricted, Elastic }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        // Content is not moved: nothing is laid out or drawn.
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
