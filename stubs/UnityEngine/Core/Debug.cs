// Stand-in for Unity's Debug: log lines go to Host.output ("log", "warning", "error"); drawing is a no-op.
using System;

namespace UnityEngine
{
    public class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Host.output("log", Text(message)); }
        public static void LogWarning(object message) { Host.output("warning", Text(message)); }
        public static void LogError(object message) { Host.output("error", Text(message)); }
        public static void LogException(Exception exception) { Host.output("error", Lifecycle.Describe(exception)); }
    }
}
