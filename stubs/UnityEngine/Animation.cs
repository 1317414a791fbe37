// Plain stand-in for Unity's Animator and Animation: Animator records its triggers, nothing moves (the engine is not rebuilt).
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
        public bool Play() => true;
    }
}
