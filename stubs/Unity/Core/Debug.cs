// Stand-in for Unity's Debug, LogType, Application and Screen (UnityEngine): logs go to Application.logMessageReceived; paths are settable by the host.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unity also defines Assert with value 1, which this stub leaves out.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {

        public static void Log(object message) => Emit(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here, while Unity uses it to link the console entry to
        /// that object.
        /// </summary>
        public static void Log(object message, Object context) => Emit(LogType.Log, message);
        public static void LogWarning(object message) => Emit(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Emit(LogType.Warning, message);
        public static void LogError(object message) => Emit(LogType.Error, message);
        public static void LogError(object message, Object context) => Emit(LogType.Error, message);

        public static void LogException(Exception exception)
        {
            exception = Unwrap(exception);
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        internal static Exception Unwrap(Exception e)
        {
            while (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            return e;
        }

        static void Emit(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string stack = type == LogType.Error ? StackText() : "";
            Application.Raise(text, stack, type);
        }

        static string StackText()
        {
            var sb = new StringBuilder();
            foreach (var f in new StackTrace(2, false).GetFrames())
            {
                var m = f.GetMethod();
                if (m == null || m.DeclaringType == null) continue;
                if (m.DeclaringType.Namespace == "System.Reflection" || m.DeclaringType.Namespace == "System.RuntimeMethodHandle") break;
                sb.Append(m.DeclaringType.FullName).Append(':').Append(m.Name).Append("()\n");
            }
            return sb.ToString();
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static string m_DataPath = TrimEnd(AppContext.BaseDirectory);
        static string m_PersistentDataPath = Path.Combine(TrimEnd(AppContext.BaseDirectory), "PersistentData");

        public static string dataPath => m_DataPath;
        public static string streamingAssetsPath => Path.Combine(m_DataPath, "StreamingAssets");
        public static string persistentDataPath { get => m_PersistentDataPath; set => m_PersistentDataPath = TrimEnd(value); }
        public static bool isPlaying => true;

        static string TrimEnd(string p) => p.TrimEnd('/', '\\');

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes in this stub, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }
}
