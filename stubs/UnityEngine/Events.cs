// Plain stand-in for Unity's UnityEngine.Events (the engine is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        // As in Unity, a listener that throws is logged and the others still run.
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try { call(); }
                catch (Exception e) { Debug.LogError(e); }
            }
        }
    }
}
