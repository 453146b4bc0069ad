// Stand-in for the Unity engine (UnityEngine): Debug log to the console and EngineHost.log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message, Object context = null) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message, Object context = null) { Write("Error: ", message); }

        static void Write(string level, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.WriteLine(level + text);
            EngineHost.log.Add(text);
        }
    }
}
