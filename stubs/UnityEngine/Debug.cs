// Stand-in for UnityEngine.Debug: log lines go to EngineHost.log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception, context); }

        internal static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Warning) text = "Warning: " + text;
            else if (type == LogType.Error || type == LogType.Assert) text = "Error: " + text;
            else if (type == LogType.Exception) text = "Exception: " + text;
            // Unity uses the context object only to highlight it in the Editor; this stub appends
            // its name to the logged text instead.
            if (!Object.IsNull(context)) text += " (" + context.name + ")";
            Action<string> sink = EngineHost.log;
            if (sink != null) sink(text);
            else Console.Error.WriteLine(text);
            Application.RaiseLog(message == null ? "Null" : message.ToString(), message is Exception e ? e.StackTrace ?? "" : "", type);
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
}
