// Plain stand-in for Unity's UnityEngine.Input and touches (the engine is not rebuilt): fed by EngineHost.
namespace UnityEngine
{
    public static class Input
    {
        public static int touchCount => EngineHost.touches.Length;
        public static Touch[] touches => (Touch[])EngineHost.touches.Clone();
        // A key pressed through EngineHost.PressKey goes down and up within the next frame.
        public static bool GetKeyDown(KeyCode key) => EngineHost.keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => EngineHost.keys.Contains(key);
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode { Escape = 27, BackQuote = 96 }
}
