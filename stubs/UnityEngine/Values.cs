// Stand-in for the Unity engine (UnityEngine): value types, time, screen, input, camera and 2D overlaps.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>
    /// Time and Input hold plain static state that the host sets, rather than state read from a
    /// device.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1f, 0f, 0f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color white => new Color(1f, 1f, 1f);
        public static Color Lerp(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        static byte Byte(float f) => (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
        public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so max is never returned, unlike Unity, whose float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        static readonly Stopwatch watch = Stopwatch.StartNew();
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime, timeScale = 1f;
        /// <summary>The wall clock; a host that steps frames faster than real time gives its own.</summary>
        public static Func<float> wallClock = () => (float)watch.Elapsed.TotalSeconds;
        public static float realtimeSinceStartup => wallClock();
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath = ".";
        public static void Quit() => Engine.quit = true;
        public static void OpenURL(string url) => Engine.log.Add("open " + url);
        /// <summary>
        /// Only stores the name in Engine.level, unlike Unity, which loads the scene.
        /// </summary>
        public static void LoadLevel(string name) => Engine.level = name;
    }

    public enum KeyCode { None, Escape }

    /// <summary>The input of the current frame, which the host sets.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static int touchCount;
        internal static bool down, up, held;
        internal static KeyCode? key;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode k) => key == k;
        public static void Press(Vector3 screen) { mousePosition = screen; down = held = true; }
        public static void Release(Vector3 screen) { mousePosition = screen; up = true; held = false; }
        public static void Press(KeyCode k) => key = k;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// The Camera component's enabled flag is not checked here, unlike Unity, which needs an
        /// enabled camera.
        /// </summary>
        public static Camera main => Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();
        float halfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// Always orthographic, ignores s.z and sets z to 0, unlike Unity, which uses the camera's
        /// projection and the given z.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            new Vector3((s.x / Screen.width * 2f - 1f) * halfWidth + transform.position.x, (s.y / Screen.height * 2f - 1f) * orthographicSize + transform.position.y, 0f);

        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3(((p.x - transform.position.x) / halfWidth + 1f) / 2f * Screen.width, ((p.y - transform.position.y) / orthographicSize + 1f) / 2f * Screen.height, 0f);
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        static List<CircleCollider2D> Hits(Vector2 point, float radius)
        {
            var hits = new List<CircleCollider2D>();
            // Only CircleCollider2D counts, and the collider's enabled flag and the object's scale
            // are ignored, unlike Unity, where disabled colliders are skipped and the radius grows
            // with scale.
            foreach (var o in Engine.objects)
                if (o.activeInHierarchy && o.GetComponent<CircleCollider2D>() is CircleCollider2D c && Vector2.Distance(point, o.transform.position) < c.radius + radius)
                    hits.Add(c);
            hits.Sort((a, b) => Vector2.Distance(point, a.transform.position).CompareTo(Vector2.Distance(point, b.transform.position)));
            return hits;
        }

        public static Collider2D OverlapPoint(Vector2 point) => Hits(point, 0f).Find(c => true);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Hits(point, radius).ToArray();
    }
}
