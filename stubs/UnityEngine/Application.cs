// Stand-in for Unity's Application and Debug. The host sets Application.platform; Quit asks the host
// to end its run. Each Debug call prints one line to standard output.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// Settable in this stub, unlike Unity, where platform is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool isQuitting { get; internal set; }

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Quit only sets isQuitting and logs a line in this stub, unlike Unity, whose built player
        /// closes.
        /// </summary>
        public static void Quit()
        {
            isQuitting = true;
            Debug.Log("Application.Quit");
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            string where = type == LogType.Exception ? " " + (stackTrace ?? "").Trim().Split('\n')[0].Trim() : "";
            Console.WriteLine("[" + type + "] " + message + where);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message?.ToString() ?? "Null", "", LogType.Log); }
        public static void LogWarning(object message) { Application.Log(message?.ToString() ?? "Null", "", LogType.Warning); }
        public static void LogError(object message) { Application.Log(message?.ToString() ?? "Null", "", LogType.Error); }
        public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception); }
    }
}
