// Stand-in for UnityEngine (Unity 5.4 API): Application, Screen, SystemInfo and their enums (a desktop player).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string dataPath
        {
            get { return EngineDriver.DataPath; }
        }

        // EngineDriver.PersistentDataPath, created when first asked for.
        public static string persistentDataPath
        {
            get
            {
                string path = EngineDriver.PersistentDataPath;
                if (!string.IsNullOrEmpty(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        public static string productName
        {
            get { return "BomberMan"; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.WindowsPlayer; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        // The frame ends with OnApplicationQuit and the destruction of every object (see EngineDriver).
        public static void Quit()
        {
            EngineDriver.s_quitRequested = true;
        }

        // As in Unity, the event fires only for messages logged on the main thread.
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null || !World.IsMainThread)
            {
                return;
            }
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                System.IO.TextWriter w = EngineDriver.LogWriter ?? Console.Out;
                w.WriteLine("[exception] in logMessageReceived: " + e);
            }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1334; }
        }

        public static int height
        {
            get { return 750; }
        }

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        // A stable id kept in the persistent data folder: one folder is one device.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string folder = Application.persistentDataPath;
                if (string.IsNullOrEmpty(folder))
                {
                    return "00000000000000000000000000000000";
                }
                string file = Path.Combine(folder, "device_id.txt");
                if (File.Exists(file))
                {
                    string id = File.ReadAllText(file).Trim();
                    if (id.Length > 0)
                    {
                        return id;
                    }
                }
                string newId = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, newId);
                return newId;
            }
        }
    }
}
