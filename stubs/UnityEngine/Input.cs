// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode (state set by the host through Engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly Dictionary<object, bool> keys = new Dictionary<object, bool>();
        internal static readonly Dictionary<object, bool> buttons = new Dictionary<object, bool>();
        internal static readonly HashSet<object> down = new HashSet<object>(), up = new HashSet<object>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Touch[] touchList = new Touch[0];
        internal static Vector3 mousePos;

        internal static void Set(Dictionary<object, bool> table, object key, bool held)
        {
            table.TryGetValue(key, out bool was);
            if (was == held) return;
            table[key] = held;
            (held ? down : up).Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            keys.Clear();
            buttons.Clear();
            EndFrame();
            axes.Clear();
            touchList = new Touch[0];
            mousePos = Vector3.zero;
        }

        static bool Held(Dictionary<object, bool> table, object key) => table.TryGetValue(key, out bool h) && h;

        public static bool GetKey(KeyCode key) => Held(keys, key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => Held(keys, (KeyCode)((int)KeyCode.Mouse0 + button));
        public static bool GetMouseButtonDown(int button) => down.Contains((KeyCode)((int)KeyCode.Mouse0 + button));
        public static bool GetMouseButtonUp(int button) => up.Contains((KeyCode)((int)KeyCode.Mouse0 + button));
        public static bool GetButtonDown(string name) => down.Contains(name);
        /// <summary>
        /// An axis name the host never set gives 0 in this stub, whereas Unity throws an
        /// ArgumentException for an axis not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;

        public static Vector3 mousePosition => mousePos;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only part of Unity's KeyCode list is declared, with Unity's numeric values.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }
}
