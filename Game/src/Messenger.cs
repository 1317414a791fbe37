using System;
using System.Collections.Generic;

/// <summary>
/// Static event bus: listeners are kept per event name and called by Broadcast with one argument.
/// </summary>
public static class Messenger
{
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener<T>(string eventType, Action<T> handler)
    {
        Delegate d;
        eventTable.TryGetValue(eventType, out d);
        eventTable[eventType] = (Action<T>)d + handler;
    }

    /// <summary>
    /// The name is dropped once its last listener is gone, so eventTable.ContainsKey tells whether
    /// anyone still listens.
    /// </summary>
    public static void RemoveListener<T>(string eventType, Action<T> handler)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            d = (Action<T>)d - handler;
            if (d == null)
                eventTable.Remove(eventType);
            else
                eventTable[eventType] = d;
        }
    }

    public static void Broadcast<T>(string eventType, T arg)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Action<T> callback = d as Action<T>;
            if (callback != null)
                callback(arg);
        }
    }

    public static void Cleanup()
    {
        eventTable.Clear();
    }
}
