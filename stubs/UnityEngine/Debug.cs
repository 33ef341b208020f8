// Stand-in for the Unity engine (UnityEngine): Debug logging and Application (platform, log event, screenshots).
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, OSXPlayer, LinuxPlayer, Android, IPhonePlayer }

    public static class Debug
    {
        static readonly object gate = new object();

        public static void Log(object message) => Write(LogType.Log, "Log", message);
        public static void LogWarning(object message) => Write(LogType.Warning, "Warning", message);
        public static void LogError(object message) => Write(LogType.Error, "Error", message);

        public static void LogException(Exception exception) =>
            Emit(LogType.Exception, "Exception", exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");

        /// <summary>
        /// Draws nothing in this stub; in Unity it draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(LogType type, string tag, object message) =>
            Emit(type, tag, message?.ToString() ?? "Null", new System.Diagnostics.StackTrace(2, true).ToString());

        static void Emit(LogType type, string tag, string text, string trace)
        {
            lock (gate) Console.WriteLine("[" + tag + "] " + text);
            Application.Raise(text, trace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Settable here and starts as WindowsPlayer; in Unity platform is read-only and reports
        /// the actual running platform.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            try { logMessageReceived?.Invoke(condition, stackTrace, type); }
            catch (Exception e) { Console.WriteLine("[Exception] log handler: " + e.Message); }
        }

        /// <summary>Writes a blank 1x1 PNG at the path (the stand-in renders nothing).</summary>
        public static void CaptureScreenshot(string filename)
        {
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllBytes(filename, Convert.FromBase64String(
                    "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mNgYGAAAAAEAAHI6uv5AAAAAElFTkSuQmCC"));
            }
            catch (Exception e) { Debug.LogError("CaptureScreenshot failed: " + e.Message); }
        }
    }
}
