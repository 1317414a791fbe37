// Plain stand-in for the Unity engine's own loop (the engine is not rebuilt); EngineHost lets a host or a test run frames and feed it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
        internal static Touch[] touches = new Touch[0];
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static int screenWidth = 1280, screenHeight = 720, frame;
        internal static float time, deltaTime, realtime, timeScale = 1;
        internal static Application.LogCallback logCallback;
        static string pendingScene;

        public static string LoadedScene { get; private set; }
        public static string OpenedUrl { get; internal set; }
        public static bool QuitCalled { get; internal set; }
        public static List<string> Errors { get; } = new List<string>();
        // The device id SystemInfo reports; when null, a stable id kept under persistentDataPath.
        public static string DeviceId { get; set; }

        // One whole frame: Start for new behaviours, Update, coroutine steps, end-of-frame destroys, a pending LoadLevel.
        public static void Frame(float deltaTime = 1f / 60f)
        {
            frame++;
            EngineHost.deltaTime = deltaTime * timeScale;
            time += EngineHost.deltaTime;
            realtime += deltaTime;
            keys = pressed;
            pressed = new HashSet<KeyCode>();
            List<Behaviour> all = new List<Behaviour>();
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b) all.Add(b);
            foreach (Behaviour b in all)
                if (b.awoken && !b.started && Runs(b)) { b.started = true; Call(b, Start); }
            foreach (Behaviour b in all)
                if (b.started && Runs(b)) Call(b, Update);
            foreach (Coroutine co in coroutines.ToArray())
                if (co.lastFrame < frame && coroutines.Contains(co) && !Step(co)) coroutines.Remove(co);
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null) LoadScene();
            keys = new HashSet<KeyCode>();
        }

        public static void Frames(int count, float dt = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Frame(dt);
        }

        // Runs frames until done() holds; the short sleep lets background downloads finish.
        public static bool RunUntil(Func<bool> done, int maxFrames = 10000, float dt = 1f / 60f)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                Frame(dt);
                Thread.Sleep(1);
            }
            return done();
        }

        // Destroys every object (also those kept on load) and forgets prefabs, input, time and records.
        public static void Reset()
        {
            while (objects.Count > 0)
            {
                Transform t = objects[0].transform;
                while (t.parentT != null) t = t.parentT;
                DestroyNow(t.gameObject);
            }
            toDestroy.Clear();
            coroutines.Clear();
            prefabs.Clear();
            placeholders.Clear();
            touches = new Touch[0];
            keys = new HashSet<KeyCode>();
            pressed = new HashSet<KeyCode>();
            screenWidth = 1280; screenHeight = 720;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            frame = 0;
            time = deltaTime = realtime = 0;
            timeScale = 1;
            logCallback = null;
            pendingScene = LoadedScene = OpenedUrl = DeviceId = null;
            QuitCalled = false;
            lock (Errors) Errors.Clear();
            AndroidJavaObject.Calls.Clear();
            AndroidJavaObject.answerPaid = false;
        }

        // What a scene or prefab would hold: T on the object, each empty public GameObject or component field (and
        // theirs, two levels down) given a fresh child; on a live object Awake runs after, as when a scene loads.
        public static T Build<T>(GameObject go) where T : Component
        {
            bool active = go.activeSelf;
            go.SetActive(false);
            T c = go.AddComponent<T>();
            Fill(c, go.transform, 2);
            go.SetActive(active);
            return c;
        }

        static void Fill(Component c, Transform parent, int depth)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (f.IsInitOnly || (f.GetValue(c) is Object o && o != null) || t.IsAbstract
                    || (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))) continue;
                GameObject g = new GameObject(f.Name);
                g.transform.SetParent(parent, false);
                Component added = t == typeof(GameObject) || t == typeof(Transform) ? null : g.AddComponent(t);
                f.SetValue(c, t == typeof(GameObject) ? g : (object)(added ?? g.transform));
                if (added != null && depth > 0 && t.Assembly != typeof(EngineHost).Assembly) Fill(added, g.transform, depth - 1);
            }
        }

        // A new prefab asset, loaded by Resources.Load<GameObject>(resourcesPath); what is added to it or under it stays an asset.
        public static GameObject CreatePrefab(string resourcesPath, string name = null)
        {
            GameObject go = new GameObject(name ?? resourcesPath.Substring(resourcesPath.LastIndexOf('/') + 1)) { asset = true };
            prefabs[resourcesPath] = go;
            return go;
        }

        public static void SetTouches(params Touch[] touches) => EngineHost.touches = touches ?? new Touch[0];

        // The key reads as pressed and released during the next frame only.
        public static void PressKey(KeyCode key) => pressed.Add(key);

        internal static void LoadLevel(string name) => pendingScene = name;

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.asset && !g.keep && g.transform.parent == null) DestroyNow(g);
            // Unity would build the named scene's objects at this point; here nothing is created,
            // only LoadedScene changes, and OnLevelWasLoaded gets 0 rather than the scene's build
            // index.
            LoadedScene = name;
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.awoken && g.activeInHierarchy) Call(b, LevelLoaded, 0);
        }

        static bool Runs(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        // ---- callbacks, found by name on the behaviour's class (any access), cached per type ----
        const int Awake = 0, Start = 1, Update = 2, OnDestroy = 3, OnEnable = 4, OnDisable = 5, LevelLoaded = 6;
        /// <summary>
        /// Unity also calls LateUpdate, FixedUpdate and other message methods; only these seven
        /// names are ever invoked here.
        /// </summary>
        static readonly string[] names = { "Awake", "Start", "Update", "OnDestroy", "OnEnable", "OnDisable", "OnLevelWasLoaded" };
        static readonly Dictionary<Type, MethodInfo[]> callbacks = new Dictionary<Type, MethodInfo[]>();

        static void Call(Behaviour b, int which, object arg = null)
        {
            if (!callbacks.TryGetValue(b.GetType(), out MethodInfo[] found))
            {
                found = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++)
                    for (Type t = b.GetType(); found[i] == null && t != typeof(Behaviour); t = t.BaseType)
                        found[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                            null, i == LevelLoaded ? new[] { typeof(int) } : Type.EmptyTypes, null);
                callbacks[b.GetType()] = found;
            }
            if (found[which] == null) return;
            try { found[which].Invoke(b, which == LevelLoaded ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // The object became active (Awake if not yet run, then OnEnable) or inactive (OnDisable).
        internal static void Activate(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, Awake); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) SetOn(b, true);
        }

        internal static void SetOn(Behaviour b, bool on)
        {
            if (b.isOn == on) return;
            b.isOn = on;
            Call(b, on ? OnEnable : OnDisable);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.activeInHierarchy != was) Walk(go, was);
        }

        // Deactivating also stops the coroutines, as in Unity.
        static void Walk(GameObject go, bool was)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && !b.destroyed)
                {
                    if (was) { SetOn(b, false); coroutines.RemoveAll(co => ReferenceEquals(co.owner, b)); }
                    else if (go.activeInHierarchy) Activate(b);
                }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Walk(t.gameObject, was);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            if (Step(co)) coroutines.Add(co);
            return co;
        }

        // One step; false when the routine ended or threw. Yielding any value waits one frame.
        static bool Step(Coroutine co)
        {
            if (co.owner.destroyed) return false;
            co.lastFrame = frame;
            try { return co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); return false; }
        }

        // ---- destroy and scene keeping ----
        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.parentT?.children.Remove(go.transform);
                Destroyed(go, go.activeInHierarchy);
            }
            else if (obj is Component c && c.gameObject != null && !(c is Transform))
            {
                if (c is Behaviour b) Ending(b, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        static void Destroyed(GameObject go, bool active)
        {
            active &= go.activeSelf;
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b) Ending(b, active);
                c.destroyed = true;
            }
            foreach (Transform t in go.transform.children.ToArray()) Destroyed(t.gameObject, active);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Ending(Behaviour b, bool active)
        {
            if (b.destroyed) return;
            if (active) SetOn(b, false);
            coroutines.RemoveAll(co => ReferenceEquals(co.owner, b));
            if (b.awoken) Call(b, OnDestroy);
            b.destroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            // Unity's DontDestroyOnLoad works only on root objects and warns for others; this one
            // climbs to the root and keeps that whole tree.
            Transform t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t?.parent != null) t = t.parent;
            if (t != null) t.gameObject.keep = true;
        }

        internal static Object FindLive(Type type)
        {
            foreach (GameObject g in objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // ---- Instantiate ----
        // A component as the engine makes it; a class with no parameterless constructor is left uninitialised.
        internal static Component Create(Type type) =>
            (Component)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));

        // Clones the hierarchy of src and returns the clone of `wanted` (src itself or one of its components).
        internal static Object Clone(GameObject src, Object wanted)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Make(src, map);
            foreach (KeyValuePair<Object, Object> pair in map) CopyFields(pair.Key, pair.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.parentT = null;
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            ActiveChanged(root, false);
            return map[wanted];
        }

        static GameObject Make(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.name, (Transform)Create(src.transform.GetType()));
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (Component c in src.components)
                if (!(c is Transform)) { Component d = Create(c.GetType()); copy.Attach(d); map[c] = d; }
            foreach (Transform t in src.transform.children) Make(t.gameObject, map);
            return copy;
        }

        // Engine classes copy every field; game classes only what Unity serializes (public fields of
        // serializable types), the rest keeping their initial values.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                // Unity also copies private fields marked SerializeField; here a game class's
                // private fields keep the values its constructor gave them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (engine || f.IsPublic && !f.IsInitOnly && Serialized(f.FieldType)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
            to.name = from.name;
        }

        static bool Serialized(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Object).Assembly || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray ? Serialized(t.GetElementType())
                : t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0])
                : t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));

        // Object references into the source hierarchy point at their clones, also inside arrays and lists.
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case UnityEvent e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(CopyValue(x, map));
                    return nl;
                default: return v;
            }
        }
    }
}
