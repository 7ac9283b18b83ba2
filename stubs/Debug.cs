// Stand-in for Unity's UnityEngine.Debug and Application: log lines go to the console and to
// Application.logMessageReceived; platform is this machine's; Quit ends the host's loop.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        // Warnings and errors go to the error stream.
        private static void Write(object message, LogType type)
        {
            var text = message?.ToString() ?? "Null";
            if (type == LogType.Log)
            {
                Console.WriteLine(text);
            }
            else
            {
                Console.Error.WriteLine($"{type}: {text}");
            }
            Application.Raise(text, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// This always gives a player value taken from this machine's OS, whereas Unity reports an
        /// editor value such as WindowsEditor when run in the editor.
        /// </summary>
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        internal static void Raise(string text, LogType type)
        {
            logMessageReceived?.Invoke(text, Environment.StackTrace, type);
        }
    }
}
