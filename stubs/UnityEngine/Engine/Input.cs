// Stand-in for UnityEngine.Input, KeyCode and Gyroscope: input state fed by EngineHost (Unity engine, not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha1 = 49,
        Alpha2 = 50,
        A = 97,
        D = 100,
        E = 101,
        I = 105,
        K = 107,
        Q = 113,
        R = 114,
        S = 115,
        W = 119,
        X = 120,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        RightControl = 305,
        Menu = 319,
        Mouse0 = 323,
        JoystickButton0 = 330,
        JoystickButton1 = 331,
        JoystickButton3 = 333,
        JoystickButton6 = 336,
        JoystickButton8 = 338,
        JoystickButton9 = 339,
        JoystickButton10 = 340,
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        /// <summary>
        /// These three stay Vector3.zero here because nothing sets them, unlike Unity, where they
        /// report the device's sensor readings.
        /// </summary>
        public Vector3 gravity { get; }
        public Vector3 rotationRate { get; }
        public Vector3 userAcceleration { get; }
    }

    public static class Input
    {
        private static readonly object s_Gate = new object();
        private static readonly List<(KeyCode key, bool down)> s_Queue = new List<(KeyCode, bool)>();
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Vector3 s_MousePosition;

        public static Gyroscope gyro { get; } = new Gyroscope();
        public static Vector3 mousePosition => s_MousePosition;

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            lock (s_Gate) return s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        }

        /// <summary>
        /// Gives exactly what GetAxis gives, since neither is smoothed here; in Unity GetAxis is
        /// smoothed and only GetAxisRaw skips that smoothing.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        internal static void Enqueue(KeyCode key, bool down)
        {
            lock (s_Gate) s_Queue.Add((key, down));
        }

        internal static void SetAxis(string axisName, float value)
        {
            lock (s_Gate) s_Axes[axisName] = value;
        }

        // Applies queued presses and releases; a key gets at most one edge per frame, the rest waits for the next.
        internal static void BeginFrame()
        {
            lock (s_Gate)
            {
                var touched = new HashSet<KeyCode>();
                var later = new List<(KeyCode, bool)>();
                foreach (var (key, down) in s_Queue)
                {
                    if (touched.Contains(key)) { later.Add((key, down)); continue; }
                    if (down ? s_Held.Add(key) : s_Held.Remove(key))
                    {
                        (down ? s_Down : s_Up).Add(key);
                        touched.Add(key);
                    }
                }
                s_Queue.Clear();
                s_Queue.AddRange(later);
            }
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void Clear()
        {
            lock (s_Gate)
            {
                s_Queue.Clear();
                s_Axes.Clear();
            }
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_MousePosition = Vector3.zero;
        }
    }
}
