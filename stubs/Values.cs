// Stand-in for Unity's value types and small static services: vectors, colours, Mathf, Random, Screen, Debug,
// Application, Input (set by the host) and the layer tables.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude == 0 ? zero : new Vector2(x / magnitude, y / magnitude);
        public override string ToString() => "(" + x + ", " + y + ")";
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    // Turns about z are all the game makes, so a rotation is kept as its Euler angles.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
    }

    public class Gradient { }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float LerpAngle(float a, float b, float t)
        {
            float d = (b - a) % 360f;
            if (d > 180) d -= 360;
            if (d < -180) d += 360;
            return a + d * Clamp01(t);
        }
        public static float Min(float a, float b) => a < b ? a : b;
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>
        /// Unity includes maxInclusive in the float range, but NextDouble stays below 1, so this
        /// stub never returns the maximum itself.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
    }

    public struct LayerMask
    {
        /// <summary>
        /// A fixed table of four layers takes the place of the project's layer settings that Unity
        /// reads, so GetMask("Good", "Boost") gives 256 | 2048 = 2304 and any other name adds
        /// nothing.
        /// </summary>
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "Good", 8 }, { "Barrier", 9 }, { "Boost", 11 } };
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) if (layers.TryGetValue(n, out int l)) mask |= 1 << l;
            return mask;
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }
        internal static bool Ignored(int a, int b) => ignored.Contains((a, b));
        internal static void Reset() => ignored.Clear();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 pixels whatever the window; Unity reports the current screen or
        /// window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static string persistentDataPath
        {
            get
            {
                // The GAME_DATA variable, or else a save folder under the working directory, is
                // used instead of Unity's per-platform folder, and the folder is created on every
                // read.
                string path = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Unity opens the URL; this stub only prints it, and the tests look for that printed line.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static Touch finger;
        public static int touchCount { get; private set; }
        public static Vector3 acceleration { get; set; }
        /// <summary>As in Unity, a touch that is not on the screen can't be read.</summary>
        public static Touch GetTouch(int index) => index < touchCount ? finger : throw new ArgumentException("Index out of bounds.");

        /// <summary>The host puts a finger on the screen at pixel x, y.</summary>
        public static void Press(float x, float y)
        {
            finger.position = new Vector2(x, y);
            touchCount = 1;
        }

        /// <summary>The host lifts the finger.</summary>
        public static void Lift() => touchCount = 0;

        internal static void Reset()
        {
            finger = default;
            touchCount = 0;
            acceleration = Vector3.zero;
        }
    }
}
