// Stand-in for Unity's Debug, LogType, Application and Screen (UnityEngine): logs go to Application.logMessageReceived; paths are settable by the host.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild => true;

        public static void Log(object message) => Emit(LogType.Log, message);
        public static void Log(object message, Object context) => Emit(LogType.Log, message);
        public static void LogWarning(object message) => Emit(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Emit(LogType.Warning, message);
        public static void LogError(object message) => Emit(LogType.Error, message);
        public static void LogError(object message, Object context) => Emit(LogType.Error, message);
        public static void LogAssertion(object message) => Emit(LogType.Assert, message);
        public static void LogFormat(string format, params object[] args) => Emit(LogType.Log, string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Emit(LogType.Log, string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Emit(LogType.Warning, string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => Emit(LogType.Warning, string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Emit(LogType.Error, string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => Emit(LogType.Error, string.Format(format, args));
        public static void Assert(bool condition) { if (!condition) Emit(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Emit(LogType.Assert, message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }

        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
        {
            exception = Unwrap(exception);
            if (exception == null) { Emit(LogType.Exception, "Exception: (null)"); return; }
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        internal static Exception Unwrap(Exception e)
        {
            while (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            return e;
        }

        static void Emit(LogType type, object message)
        {
            string text = message == null ? "Null" : message is Object o && o == null && !(o is null) ? "null" : message.ToString();
            string stack = type == LogType.Error || type == LogType.Assert ? StackText() : "";
            Application.Raise(text, stack, type);
        }

        static string StackText()
        {
            var sb = new StringBuilder();
            var frames = new StackTrace(2, false).GetFrames();
            if (frames == null) return "";
            foreach (var f in frames)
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
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        static string m_DataPath = TrimEnd(AppContext.BaseDirectory);
        static string m_StreamingAssetsPath;
        static string m_PersistentDataPath = Path.Combine(TrimEnd(AppContext.BaseDirectory), "PersistentData");
        static int raising;

        public static string dataPath { get => m_DataPath; set { m_DataPath = TrimEnd(value); Resources.ClearCache(); } }
        public static string streamingAssetsPath { get => m_StreamingAssetsPath ?? Path.Combine(m_DataPath, "StreamingAssets"); set => m_StreamingAssetsPath = value == null ? null : TrimEnd(value); }
        public static string persistentDataPath { get => m_PersistentDataPath; set => m_PersistentDataPath = TrimEnd(value); }
        public static string temporaryCachePath => Path.Combine(Path.GetTempPath(), "UnityStandIn");
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isFocused => true;
        public static bool runInBackground { get; set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static string productName => "Game";
        public static string companyName => "";
        public static string identifier => "";
        public static string version => "1.0";
        public static string unityVersion => "2019.4.0f1";
        public static string systemLanguage => "Chinese";

        public static void Quit() { EngineLoop.QuitRequested = true; }
        public static void Quit(int exitCode) { EngineLoop.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        static string TrimEnd(string p) => string.IsNullOrEmpty(p) ? p : p.TrimEnd('/', '\\');

        internal static void RaiseQuitting()
        {
            var q = quitting;
            if (q == null) return;
            foreach (Action a in q.GetInvocationList())
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (raising > 4) { Console.Error.WriteLine("[log recursion] " + type + ": " + condition); return; }
            raising++;
            try
            {
                Call(logMessageReceived, condition, stackTrace, type);
                Call(logMessageReceivedThreaded, condition, stackTrace, type);
            }
            finally { raising--; }
        }

        static void Call(LogCallback cb, string condition, string stackTrace, LogType type)
        {
            if (cb == null) return;
            foreach (LogCallback h in cb.GetInvocationList())
            {
                try { h(condition, stackTrace, type); }
                catch (Exception e) { Console.Error.WriteLine("Exception in logMessageReceived handler: " + Debug.Unwrap(e)); }
            }
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 160f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
    }
}
