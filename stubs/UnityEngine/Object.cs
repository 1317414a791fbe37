// Plain stand-in for Unity's UnityEngine.Object, Component, Behaviour and MonoBehaviour (the engine is not rebuilt).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        // Set when the engine destroys the object; from then on it compares equal to null, as in Unity.
        [NonSerialized] internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => EngineHost.DestroyLater(obj);
        public static void DestroyObject(Object obj) => EngineHost.DestroyLater(obj);
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => EngineHost.KeepOnLoad(target);
        public static Object FindObjectOfType(Type type) => EngineHost.FindLive(type);

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject g) return (T)(Object)EngineHost.Clone(g, g);
            if (original is Component c) return (T)EngineHost.Clone(c.gameObject, c);
            Object copy = (Object)((Object)original).MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        // Null for a component made with `new` instead of AddComponent.
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform => owner.transform;
        public override string name { get { return owner == null ? base.name : owner.name; } set { if (owner == null) base.name = value; else owner.name = value; } }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        // Lifecycle state: Awake ran, Start ran, OnEnable ran without a matching OnDisable.
        [NonSerialized] internal bool awoken, started, isOn;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject != null && gameObject.activeInHierarchy) EngineHost.SetOn(this, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    }

    // Returned by StartCoroutine; the engine steps it once a frame after Update.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int lastFrame;
    }
}
