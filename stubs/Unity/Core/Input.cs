// Stand-in for Unity's Input and KeyCode (UnityEngine): the host presses a key or button with Input.Press; it is down during the next frame only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
    }

    public static class Input
    {
        static HashSet<string> pending = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> prev = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["Fire1"] = new[] { KeyCode.Mouse0, KeyCode.LeftControl },
            ["Fire2"] = new[] { KeyCode.Mouse1, KeyCode.LeftAlt },
            ["Fire3"] = new[] { KeyCode.Mouse2, KeyCode.LeftShift },
            ["Jump"] = new[] { KeyCode.Space },
            ["Submit"] = new[] { KeyCode.Return, KeyCode.KeypadEnter },
            ["Cancel"] = new[] { KeyCode.Escape },
        };

        public static Vector3 mousePosition { get; set; }
        public static bool mousePresent => true;
        public static int touchCount => 0;
        public static bool anyKey => down.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static string inputString => "";

        // Host: the key (KeyCode name, a letter or a digit) or button ("Fire1") is down during the next frame only.
        public static void Press(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return;
            name = name.Trim();
            pending.Add(ParseKey(name, out var k) ? k.ToString() : name);
        }

        internal static bool ParseKey(string name, out KeyCode key)
        {
            key = KeyCode.None;
            if (name.Length == 1 && char.IsDigit(name[0])) { key = KeyCode.Alpha0 + (name[0] - '0'); return true; }
            if (name.Length == 1 && char.IsLetter(name[0])) return Enum.TryParse(name.ToUpperInvariant(), out key);
            string n = name.Replace(" ", "");
            switch (n.ToLowerInvariant())
            {
                case "enter": key = KeyCode.Return; return true;
                case "esc": key = KeyCode.Escape; return true;
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
                case "leftctrl": key = KeyCode.LeftControl; return true;
                case "rightctrl": key = KeyCode.RightControl; return true;
            }
            foreach (char ch in n) if (!char.IsLetterOrDigit(ch)) return false;
            return !char.IsDigit(n[0]) && Enum.TryParse(n, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
        }

        internal static void BeginFrame()
        {
            prev = down;
            down = pending;
            pending = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        internal static void Reset()
        {
            pending.Clear(); down.Clear(); prev.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKey(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => prev.Contains(key.ToString()) && !down.Contains(key.ToString());
        public static bool GetKeyDown(string name) => ParseKey(name, out var k) && GetKeyDown(k);
        public static bool GetKey(string name) => ParseKey(name, out var k) && GetKey(k);
        public static bool GetKeyUp(string name) => ParseKey(name, out var k) && GetKeyUp(k);

        static bool ButtonIn(HashSet<string> set, string buttonName)
        {
            if (buttonName == null) return false;
            if (set.Contains(buttonName)) return true;
            if (buttons.TryGetValue(buttonName, out var keys)) foreach (var k in keys) if (set.Contains(k.ToString())) return true;
            return false;
        }
        public static bool GetButtonDown(string buttonName) => ButtonIn(down, buttonName);
        public static bool GetButton(string buttonName) => ButtonIn(down, buttonName);
        public static bool GetButtonUp(string buttonName) => ButtonIn(prev, buttonName) && !ButtonIn(down, buttonName);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => 0f;
        public static float GetAxisRaw(string axisName) => 0f;
    }
}
