// Stand-in for UnityEngine (Unity 5.4 API): Input, KeyCode, Touch and TouchPhase (keys as EngineDriver sets them; no mouse or touches).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        I = 105,
        J = 106,
        K = 107,
        S = 115,
        U = 117,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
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
        public int fingerId { get; internal set; }

        public Vector2 position { get; internal set; }

        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_requested = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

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

        /// <summary>
        /// This is always false for any button number. Unity reports the real button state.
        /// </summary>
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

        /// <summary>
        /// This is always the origin. Unity gives the pointer's position in screen pixels.
        /// </summary>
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
            get { return new Touch[0]; }
        }
    }
}
