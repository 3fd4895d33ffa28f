// Stand-in for the Unity engine: Input. No device is here: the player's side (the start, a test) presses and
// releases keys with PressKey/ReleaseKey; the next frame reads them as the engine does (down for one frame,
// held until released, up for one frame). Axes are the keys' plain -1/0/1 (no smoothing); the mouse is where MoveMouse put it (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public partial struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> s_Pending = new List<KeyValuePair<KeyCode, bool>>();

        /// <summary>The player presses a key: from the next frame on it is down, then held.</summary>
        public static void PressKey(KeyCode key) => s_Pending.Add(new KeyValuePair<KeyCode, bool>(key, true));

        /// <summary>The player lets go of a key: the next frame reads it up.</summary>
        public static void ReleaseKey(KeyCode key) => s_Pending.Add(new KeyValuePair<KeyCode, bool>(key, false));

        // At the start of each frame, the presses and releases since the last frame take effect.
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            inputString = "";
            foreach (var p in s_Pending)
            {
                if (p.Value && s_Held.Add(p.Key))
                {
                    s_Down.Add(p.Key);
                    if ((int)p.Key < 128)
                    {
                        char ch = (char)p.Key;
                        // Here Shift only changes the case of letters, and Caps Lock is ignored.
                        // Unity's inputString holds the characters the keyboard actually types, so
                        // Shift with 1 gives '!' there but '1' here.
                        inputString += s_Held.Contains(KeyCode.LeftShift) || s_Held.Contains(KeyCode.RightShift) ? char.ToUpperInvariant(ch) : ch;
                    }
                }
                else if (!p.Value && s_Held.Remove(p.Key)) s_Up.Add(p.Key);
            }
            s_Pending.Clear();
        }

        /// <summary>The player moves the mouse to a point of the screen, in pixels.</summary>
        public static void MoveMouse(Vector3 screenPoint) => mousePosition = screenPoint;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// The wheel never moves in this stub: this is always zero, while Unity reports how far the
        /// mouse wheel scrolled this frame.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool anyKeyDown => s_Down.Count > 0;
        public static string inputString { get; private set; } = "";
        /// <summary>
        /// No touch is ever reported here: each call returns a new empty array, while Unity lists
        /// the current touches on touch devices.
        /// </summary>
        public static Touch[] touches => new Touch[0];

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyNamed(name));
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(KeyNamed(name));
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetButton(string buttonName) => System.Array.Exists(ButtonKeys(buttonName), GetKey);
        public static bool GetButtonDown(string buttonName) => System.Array.Exists(ButtonKeys(buttonName), GetKeyDown);
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Pair(KeyCode.D, KeyCode.RightArrow) - Pair(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Pair(KeyCode.W, KeyCode.UpArrow) - Pair(KeyCode.S, KeyCode.DownArrow);
                // Mouse movement and wheel axes always read 0 in this stub, while Unity gives the
                // mouse's movement this frame.
                case "Mouse X": case "Mouse Y": case "Mouse ScrollWheel": return 0f;
                default: throw new System.ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        static float Pair(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        // The keys of the engine's default input manager buttons.
        static KeyCode[] ButtonKeys(string name)
        {
            switch (name)
            {
                case "Jump": return new[] { KeyCode.Space };
                case "Fire1": return new[] { KeyCode.LeftControl, KeyCode.Mouse0 };
                case "Fire2": return new[] { KeyCode.LeftAlt, KeyCode.Mouse1 };
                case "Fire3": return new[] { KeyCode.LeftShift, KeyCode.Mouse2 };
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter };
                case "Cancel": return new[] { KeyCode.Escape };
                default: throw new System.ArgumentException("Input Button " + name + " is not setup.");
            }
        }

        // The engine's key names: "a", "1", "f1", "space", "left shift", "up", "[1]" (keypad), "mouse 0".
        static KeyCode KeyNamed(string name)
        {
            string n = name.ToLowerInvariant();
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
            n = n.Replace("ctrl", "control").Replace(" ", "");
            if (System.Enum.TryParse(n, true, out KeyCode key)) return key;
            throw new System.ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Delete = 127,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        F13 = 294,
        F14 = 295,
        F15 = 296,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        Exclaim = 33,
        DoubleQuote = 34,
        Hash = 35,
        Dollar = 36,
        Percent = 37,
        Ampersand = 38,
        Quote = 39,
        LeftParen = 40,
        RightParen = 41,
        Asterisk = 42,
        Plus = 43,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Colon = 58,
        Semicolon = 59,
        Less = 60,
        Equals = 61,
        Greater = 62,
        Question = 63,
        At = 64,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        Caret = 94,
        Underscore = 95,
        BackQuote = 96,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        LeftCurlyBracket = 123,
        Pipe = 124,
        RightCurlyBracket = 125,
        Tilde = 126,
        Numlock = 300,
        CapsLock = 301,
        ScrollLock = 302,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        LeftMeta = 310,
        LeftCommand = 310,
        LeftApple = 310,
        LeftWindows = 311,
        RightMeta = 309,
        RightCommand = 309,
        RightApple = 309,
        RightWindows = 312,
        AltGr = 313,
        Help = 315,
        Print = 316,
        SysReq = 317,
        Break = 318,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326,
        Mouse4 = 327,
        Mouse5 = 328,
        Mouse6 = 329
    }
}
