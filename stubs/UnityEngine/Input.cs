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
        public static bool GetMouseButtonDown(int button) { return GetKeyDown((KeyCode)(Mouse + button)); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp((KeyCode)(Mouse + button)); }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32, Comma = 44, Period = 46,
        /// <summary>
        /// Only a few keys are defined in this stub, unlike Unity's KeyCode, which names every key,
        /// mouse button and joystick button.
        /// </summary>
        A = 97, C = 99, D, E, H = 104, I, J, K, L, M, N, O, Q = 113, S = 115, U = 117, W = 119, X, Z = 122,
    }
}
