// Stand-in for Unity's Input and KeyCode (UnityEngine): the host presses a key or button with Input.Press; it is down during the next frame only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        LeftControl = 306, Mouse0 = 323,
    }

    public static class Input
    {
        static HashSet<string> pending = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["Fire1"] = new[] { KeyCode.Mouse0, KeyCode.LeftControl },
        };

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
            foreach (char ch in n) if (!char.IsLetterOrDigit(ch)) return false;
            return !char.IsDigit(n[0]) && Enum.TryParse(n, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
        }

        internal static void BeginFrame()
        {
            down = pending;
            pending = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        internal static void Reset()
        {
            pending.Clear(); down.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());

        static bool ButtonIn(HashSet<string> set, string buttonName)
        {
            if (buttonName == null) return false;
            if (set.Contains(buttonName)) return true;
            if (buttons.TryGetValue(buttonName, out var keys)) foreach (var k in keys) if (set.Contains(k.ToString())) return true;
            return false;
        }
        /// <summary>
        /// A name that is not in the button table only matches a pressed name of the same text
        /// here, while Unity throws ArgumentException for a button not set up in its Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => ButtonIn(down, buttonName);
    }
}
