// Stand-in for the Unity engine: Debug (log to the console, raising Application.logMessageReceived) and StackTraceUtility.
using System;

namespace UnityEngine
{
    /// <summary>The kind of a log message.</summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    /// <summary>Logging to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, null);

        public static void Log(object message, Object context) => Write(LogType.Log, message, context);

        public static void LogWarning(object message) => Write(LogType.Warning, message, null);

        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);

        public static void LogError(object message) => Write(LogType.Error, message, null);

        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context) =>
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, context, exception.StackTrace ?? string.Empty, exception.ToString());

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed", null);
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message, null);
            }
        }

        /// <summary>
        /// The context argument is ignored here. In Unity, it is the object that the editor console
        /// highlights when the message is selected.
        /// </summary>
        private static void Write(LogType type, object message, Object context) =>
            Write(type, message, context, Application.HasLogListeners ? StackTraceUtility.ExtractStackTrace() : string.Empty, null);

        private static void Write(LogType type, object message, Object context, string stackTrace, string printed)
        {
            string text = message?.ToString() ?? "Null";
            string prefix = type == LogType.Log ? string.Empty : type + ": ";
            lock (typeof(Debug))
            {
                Console.Out.WriteLine(prefix + (printed ?? text));
            }

            Application.RaiseLog(text, stackTrace, type);
        }
    }

    /// <summary>Stack traces as text.</summary>
    public static class StackTraceUtility
    {
        /// <summary>
        /// This gives .NET's stack-trace text, which starts past this method's own frame. Unity
        /// formats each frame in its own style.
        /// </summary>
        public static string ExtractStackTrace() => new System.Diagnostics.StackTrace(1, false).ToString();
    }
}
