// Stand-in for the Unity player itself: the host's and tests' handle on the engine (frames, scenes, keys, paths, log).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public static class EngineDriver
    {
        internal static bool s_quitRequested;

        // Folder holding Resources/ (Application.dataPath).
        public static string DataPath = Directory.GetCurrentDirectory();

        // Application.persistentDataPath (the PlayerPrefs file and the device id live here).
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStubs", "persistent");

        // Debug.Log* lines go here: "[log] ..", "[warning] ..", "[error] ..", "[exception] ..".
        public static TextWriter LogWriter = Console.Out;

        // As SceneManager.LoadScene: Resources/Scenes/<name>.view replaces the world's roots
        // (except DontDestroyOnLoad ones). Called between frames, it loads at once.
        public static void LoadScene(string name)
        {
            World.RequestSceneLoad(name, null);
        }

        // One frame: time advance, input edges, finished WWW requests, messages from the phone side
        // (UnityImplTools), async scene loads, Start,
        // FixedUpdate, Update, coroutines, nav agents, LateUpdate, end-of-frame coroutines,
        // destroys, a pending scene load, and the quit if one was asked for.
        public static void Frame()
        {
            World.Frame();
        }

        // Frames at about 60 a second for that many wall-clock seconds (stops early after a quit).
        public static void RunFor(float seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            const double frameSeconds = 1.0 / 60.0;
            double next = 0;
            while (clock.Elapsed.TotalSeconds < seconds && !s_quitRequested)
            {
                Frame();
                next = Math.Max(next + frameSeconds, clock.Elapsed.TotalSeconds);
                double until = Math.Min(next, seconds);
                double left;
                while ((left = until - clock.Elapsed.TotalSeconds) > 0)
                {
                    Thread.Sleep(Math.Max(1, (int)Math.Ceiling(left * 1000)));
                }
            }
        }

        // Held state of a key; GetKeyDown/GetKeyUp answer true during the next frame after a change.
        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        // Application.Quit sets it. The frame in which it is set ends with OnApplicationQuit to all
        // behaviours and the destruction of every object; later frames do nothing.
        public static bool QuitRequested
        {
            get { return s_quitRequested; }
        }

        // The world's root objects, active and inactive, in creation order.
        public static List<GameObject> RootObjects()
        {
            return World.Roots();
        }
    }
}
