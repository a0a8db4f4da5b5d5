// Stand-in for UnityEngine.Debug and LogType (Unity engine, not available here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert = 1, which is absent here.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        // Host-facing: raised for every message (condition, stack trace, type), e.g. for Application's log callbacks.
        public static event Action<string, string, LogType> MessageLogged;

        private static readonly object Gate = new object();

        private static void Write(LogType type, string message, string stackTrace)
        {
            lock (Gate)
            {
                var w = type == LogType.Log ? Console.Out : Console.Error;
                w.WriteLine(type == LogType.Log ? message : type + ": " + message);
            }
            MessageLogged?.Invoke(message, stackTrace ?? string.Empty, type);
        }

        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Write(LogType.Log, Text(message), null);
        public static void LogWarning(object message) => Write(LogType.Warning, Text(message), null);
        public static void LogError(object message) => Write(LogType.Error, Text(message), null);

        public static void LogException(Exception exception)
        {
            if (exception == null) return;
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }

        /// <summary>
        /// Draws nothing here, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
