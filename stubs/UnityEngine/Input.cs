// Stand-in for the Unity engine: Input fed by the host, and Time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        // What the host holds now, and what this frame and the previous one saw.
        internal static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> current = new HashSet<string>(), previous = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse;

        internal static void NextFrame()
        {
            previous = current;
            current = new HashSet<string>(held);
        }

        internal static void Clear()
        {
            held.Clear();
            current = new HashSet<string>();
            previous = new HashSet<string>();
            axes.Clear();
            mouse = Vector3.zero;
        }

        static bool Down(string id) => current.Contains(id) && !previous.Contains(id);
        static bool Up(string id) => !current.Contains(id) && previous.Contains(id);

        /// <summary>
        /// A button name that is not defined in the input settings gives false here, where Unity
        /// throws an ArgumentException.
        /// </summary>
        public static bool GetButton(string buttonName) => current.Contains("button:" + buttonName);
        public static bool GetButtonDown(string buttonName) => Down("button:" + buttonName);
        public static bool GetButtonUp(string buttonName) => Up("button:" + buttonName);
        public static bool GetKey(KeyCode key) => current.Contains("key:" + key);
        public static bool GetKeyDown(KeyCode key) => Down("key:" + key);
        public static bool GetKeyDown(string name) => Down("key:" + name);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// Returns the same value as GetAxis here. In Unity, only GetAxisRaw skips the smoothing
        /// that the input settings apply.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetMouseButton(int button) => current.Contains("mouse:" + button);
        public static Vector3 mousePosition => mouse;
    }

    public static class Time
    {
        internal static double timeD;
        public static float time => (float)timeD;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
