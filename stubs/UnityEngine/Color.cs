// Plain stand-in for Unity's Color and Random (the engine is not rebuilt).
namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color red => new Color(1f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color yellow => new Color(1f, 0.921568632f, 0.0156862754f);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        // max is excluded.
        public static int Range(int min, int max) => rng.Next(min, max);
        /// <summary>
        /// Unity's float Range can return max; this one cannot, as NextDouble stays below 1.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }
}
