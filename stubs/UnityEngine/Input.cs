// Stand-in for UnityEngine's Input: keys and mouse buttons as set by the host or a test for the coming frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<int> s_Held = new HashSet<int>();
        static HashSet<int> s_Now = new HashSet<int>(), s_Before = new HashSet<int>();
        const int Mouse = 1000;

        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool held) { if (held) s_Held.Add((int)key); else s_Held.Remove((int)key); }
        public static void SetMouseButton(int button, bool held) { if (held) s_Held.Add(Mouse + button); else s_Held.Remove(Mouse + button); }

        internal static void NextFrame()
        {
            s_Before = s_Now;
            s_Now = new HashSet<int>(s_Held);
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Now = new HashSet<int>();
            s_Before = new HashSet<int>();
            mousePosition = Vector3.zero;
        }

        public static bool anyKey { get { return s_Now.Count > 0; } }
        public static bool GetKey(KeyCode key) { return s_Now.Contains((int)key); }
        public static bool GetKeyDown(KeyCode key) { return s_Now.Contains((int)key) && !s_Before.Contains((int)key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Now.Contains((int)key) && s_Before.Contains((int)key); }
        public static bool GetMouseButton(int button) { return s_Now.Contains(Mouse + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown((KeyCode)(Mouse + button)); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp((KeyCode)(Mouse + button)); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, LeftControl = 306, LeftAlt = 308,
    }
}
