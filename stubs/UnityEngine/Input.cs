// Stand-in for UnityEngine (Unity 5.4 API): Input, KeyCode, Touch and TouchPhase (state set by EngineDriver).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106,
        K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116,
        U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_requested = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        private static readonly Touch[] s_noTouches = new Touch[0];

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                s_requested.Add(key);
            }
            else
            {
                s_requested.Remove(key);
            }
        }

        // At the start of a frame: the keys whose state changed since the last frame give their edges.
        internal static void BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode k in s_requested)
            {
                if (!s_held.Contains(k))
                {
                    s_down.Add(k);
                }
            }
            foreach (KeyCode k in s_held)
            {
                if (!s_requested.Contains(k))
                {
                    s_up.Add(k);
                }
            }
            s_held.Clear();
            s_held.UnionWith(s_requested);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_up.Contains(key);
        }

        public static bool anyKey
        {
            get { return s_held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return s_down.Count > 0; }
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return s_noTouches; }
        }

        public static Touch GetTouch(int index)
        {
            return s_noTouches[index];
        }

        public static bool multiTouchEnabled { get; set; }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }
    }
}
