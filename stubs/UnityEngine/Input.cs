// Stand-in for UnityEngine.Input, KeyCode and Cursor (Unity engine, not available here): keys, mouse buttons, pads and axes driven by the typed commands.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262,
        Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268,
        KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
        JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339,
        JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344,
        JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349,
    }

    public enum CursorMode { Auto = 0 }

    public class Cursor
    {
        /// <summary>
        /// This stub does nothing, while Unity replaces the cursor image with the given texture and
        /// hotspot.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public class Input
    {
        // The object that `click NAME` presses, during its press and release frames.
        internal static GameObject clickTarget;

        // Keys and mouse buttons (as Mouse0..Mouse6) held, and those that went down/up this frame.
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static float[] joyAxes = new float[11];
        internal static List<string> pads = new List<string>();

        internal class Axis { internal KeyCode neg, pos, altNeg, altPos; internal int joy; internal KeyCode[] buttons; }
        internal static Dictionary<string, Axis> axes = new Dictionary<string, Axis>();

        public static bool anyKeyDown => down.Count > 0;
        /// <summary>
        /// This is always the origin here, while Unity gives the pointer's position in screen
        /// pixels.
        /// </summary>
        public static Vector3 mousePosition => new Vector3(0f, 0f, 0f);
        /// <summary>
        /// This is always 0 here, while Unity counts the touches on the screen.
        /// </summary>
        public static int touchCount => 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        public static string[] GetJoystickNames() => pads.ToArray();

        // Keys give -1/0/1 at once; a pad axis wins when its magnitude is larger.
        public static float GetAxis(string axisName)
        {
            if (!axes.TryGetValue(axisName, out Axis a))
            {
                // The mouse axes always read 0 here, while Unity reports the mouse movement of the
                // frame.
                if (axisName == "Mouse X" || axisName == "Mouse Y") return 0f;
                throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
            if (a.buttons != null) return AnyHeld(a.buttons) ? 1f : 0f;
            // Unity's GetAxis eases toward the key target by the axis's sensitivity and gravity;
            // this stub jumps straight to the value.
            float v = 0f;
            if (held.Contains(a.pos) || held.Contains(a.altPos)) v += 1f;
            if (held.Contains(a.neg) || held.Contains(a.altNeg)) v -= 1f;
            float j = a.joy >= 1 && a.joy <= 10 ? joyAxes[a.joy] : 0f;
            return Math.Abs(j) > Math.Abs(v) ? j : v;
        }
        /// <summary>
        /// This is the same value as GetAxis here; in Unity only GetAxisRaw skips the smoothing.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetButtonDown(string buttonName) => AnyIn(Button(buttonName), down);

        static KeyCode[] Button(string name)
        {
            if (!axes.TryGetValue(name, out Axis a)) throw new ArgumentException("Input Button " + name + " is not setup.");
            return a.buttons ?? new[] { a.pos, a.altPos, a.neg, a.altNeg };
        }
        static bool AnyHeld(KeyCode[] keys) => AnyIn(keys, held);
        static bool AnyIn(KeyCode[] keys, HashSet<KeyCode> set)
        {
            foreach (KeyCode k in keys) if (k != KeyCode.None && set.Contains(k)) return true;
            return false;
        }

        internal static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
        internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }

        // After each frame: keys pressed or released this frame are no longer "down"/"up".
        internal static void EndFrame() { down.Clear(); up.Clear(); }

        internal static void Reset()
        {
            clickTarget = null;
            held.Clear(); down.Clear(); up.Clear();
            Array.Clear(joyAxes, 0, joyAxes.Length);
            pads.Clear();
            axes.Clear();
        }
    }
}
