// Stand-in for the Unity engine (UnityEngine): Debug (to the console) and Application (OpenURL is logged to ServiceLog).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { ServiceLog.Add("OpenURL " + url); }
    }
}
