// Stand-in for UnityEngine (Unity 5.4 API): Debug and LogType (lines go to EngineDriver.LogWriter and Application.logMessageReceived).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, ToText(message), null);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, ToText(message), null);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, ToText(message), null);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        private static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        internal static void Write(LogType type, string condition, string stackTrace)
        {
            string tag;
            switch (type)
            {
                case LogType.Warning: tag = "[warning] "; break;
                case LogType.Error: case LogType.Assert: tag = "[error] "; break;
                case LogType.Exception: tag = "[exception] "; break;
                default: tag = "[log] "; break;
            }
            System.IO.TextWriter w = EngineDriver.LogWriter ?? Console.Out;
            lock (w)
            {
                w.WriteLine(tag + condition);
                if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace))
                {
                    w.WriteLine(stackTrace);
                }
                w.Flush();
            }
            Application.RaiseLog(condition, stackTrace ?? "", type);
        }
    }
}
