// Stand-in for Unity's immediate-mode GUI (UnityEngine GUI, GUILayout, GUILayoutOption): nothing is drawn; each pass's controls are recorded as text lines for the host, and the host can press a button by its text.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        public static bool enabled = true;
        public static bool changed;

        private static List<string> current = new List<string>();
        private static IReadOnlyList<string> drawn = new string[0];
        private static readonly HashSet<string> pending = new HashSet<string>();
        private static HashSet<string> pressed = new HashSet<string>();

        static GUI() { EngineLoop.Resetting += Reset; }

        private static void Reset()
        {
            color = contentColor = backgroundColor = Color.white;
            enabled = true; changed = false;
            current = new List<string>(); drawn = new string[0];
            pending.Clear(); pressed = new HashSet<string>();
        }

        public static IReadOnlyList<string> Drawn { get { return drawn; } }

        public static void Press(string text) { pending.Add(text ?? ""); }

        internal static void BeginPass()
        {
            current = new List<string>();
            pressed = new HashSet<string>(pending);
            pending.Clear();
        }

        internal static void EndPass()
        {
            drawn = current.ToArray();
            pressed.Clear();
        }

        internal static void Record(string kind, string text) { current.Add(kind + ": " + text); }

        internal static bool TakePress(string text) { return pressed.Remove(text ?? ""); }

        public static void Label(Rect position, string text) { Record("Label", text); }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record("Window", text);
            // The window function runs at once inside the caller's pass, while Unity runs window
            // functions after the rest of the OnGUI pass.
            func?.Invoke(id);
            return clientRect;
        }
    }

    public sealed class GUILayoutOption
    {
        public readonly string type;
        public readonly float value;
        internal GUILayoutOption(string type, float value) { this.type = type; this.value = value; }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The options are ignored and no layout is done, unlike Unity's GUILayout.Window, which
        /// sizes the window to its contents.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            return GUI.Window(id, screenRect, func, text);
        }


        public static bool Button(string text, params GUILayoutOption[] options)
        {
            GUI.Record("Button", text);
            return GUI.enabled && GUI.TakePress(text);
        }

        public static string TextArea(string text, params GUILayoutOption[] options) { GUI.Record("TextArea", text); return text; }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }

        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
    }
}
