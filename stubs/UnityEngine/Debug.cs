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
        public static void Log(object message)
        {
            // The stack trace passed on is always empty here. Unity hands logMessageReceived the
            // caller's stack trace.
            Write(LogType.Log, ToText(message), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, ToText(message), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, ToText(message), "");
        }

        private static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        // "[log] ..", "[warning] ..", "[error] .." or "[exception] .." and its stack trace.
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
            Application.RaiseLog(condition, stackTrace, type);
        }
    }
}
