// Plain stand-in for Unity's UnityEngine.GameObject (the engine is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        Transform ownTransform;
        bool selfActive = true;
        // asset: a registered prefab's root (it and its subtree get no callbacks); keep: DontDestroyOnLoad.
        [NonSerialized] internal bool asset, keep;

        public GameObject(string name) : this(name, new Transform()) { }

        internal GameObject(string name, Transform t)
        {
            this.name = name;
            Attach(t);
            EngineHost.objects.Add(this);
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (ownTransform.parent == null ? !asset : ownTransform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            EngineHost.ActiveChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t) ownTransform = t;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            for (Type b = componentType; b != null; b = b.BaseType)
                if (b.Namespace == "UnityEngine.UI" || b == typeof(Canvas)) { UseRectTransform(); break; }
            if (typeof(Transform).IsAssignableFrom(componentType))
                return componentType == typeof(RectTransform) ? UseRectTransform() : ownTransform;
            Component c = EngineHost.Create(componentType);
            Attach(c);
            if (c is Behaviour b2 && activeInHierarchy) EngineHost.Activate(b2);
            return c;
        }

        // As in Unity, UI components turn the object's Transform into a RectTransform.
        RectTransform UseRectTransform()
        {
            if (ownTransform is RectTransform r) return r;
            Transform old = ownTransform;
            r = new RectTransform { localPosition = old.localPosition, localScale = old.localScale, localRotation = old.localRotation, parentT = old.parentT, children = old.children };
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            foreach (Transform child in r.children) child.parentT = r;
            components[components.IndexOf(old)] = r;
            r.gameObject = this;
            ownTransform = r;
            old.destroyed = true;
            return r;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        // Finds an active live object by name.
        public static GameObject Find(string name) => EngineHost.objects.Find(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // Unity also gives a primitive a MeshFilter and a collider; this stub adds only the
            // renderer, whose bounds use the unit-quad size.
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public enum PrimitiveType { Quad = 5 }

    public class MeshRenderer : Renderer { }
}
