// Plain stand-in for Unity's Animator and Animation: they record what was asked, nothing moves (the engine is not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2 }

    public class Animator : Behaviour
    {
        // Host-side record of SetTrigger calls, in order.
        public readonly List<string> Triggers = new List<string>();
        public void SetTrigger(string name) => Triggers.Add(name);
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode { get; set; }
        // Host-side count of Play calls.
        public int PlayCount { get; private set; }
        public bool Play() { PlayCount++; return true; }
    }
}
