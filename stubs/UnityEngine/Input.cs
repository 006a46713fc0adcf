// Stand-in for UnityEngine.Input: the state the host's commands set (keys, buttons, axes, mouse), held until changed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input state that the host's setters hold until they change it, read through the usual Input
    /// queries. Names are folded to lowercase with prefixes per kind.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // A name is held while in 'held'; 'down' and 'up' last the frame after the change.
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        static string Key(KeyCode k) => "key:" + k.ToString().ToLowerInvariant();
        static string Key(string name) => "key:" + name.Replace(" ", "").ToLowerInvariant();
        public static bool GetKey(KeyCode key) => held.Contains(Key(key));
        public static bool GetKeyDown(KeyCode key) => down.Contains(Key(key));
        public static bool GetKeyUp(KeyCode key) => up.Contains(Key(key));
        public static bool GetKey(string name) => held.Contains(Key(name));
        public static bool GetKeyDown(string name) => down.Contains(Key(name));
        public static bool GetKeyUp(string name) => up.Contains(Key(name));
        public static bool GetButtonDown(string name) => down.Contains("button:" + name);
        public static bool GetButtonUp(string name) => up.Contains("button:" + name);
        public static bool GetMouseButton(int button) => held.Contains("mouse:" + button);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse:" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("mouse:" + button);
        /// <summary>
        /// An axis the host never set reads 0 here, where Unity throws for a name not set up in its
        /// input settings. GetAxisRaw below returns this same value, without the smoothing Unity
        /// gives GetAxis.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);

        // ---- set by the host ----
        static void Set(string name, bool pressed)
        {
            if (pressed) { if (held.Add(name)) down.Add(name); }
            else if (held.Remove(name)) up.Add(name);
        }
        public static void SetKey(string name, bool pressed) => Set(Key(name), pressed);
        public static void SetButton(string name, bool pressed) => Set("button:" + name, pressed);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetMouse(Vector3 position, int button, bool? pressed)
        {
            mousePosition = position;
            if (pressed.HasValue) Set("mouse:" + button, pressed.Value);
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); touches.Clear(); mousePosition = Vector3.zero; }
    }
}
