// Stand-in for UnityEngine.Input and UnityEngine.KeyCode (Unity engine): key, mouse and axis state fed by the
// host (SetKey/SetAxis/SetMousePosition/ClickMouse); down/up edges are computed once per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(),
            released = new HashSet<KeyCode>(), deferredUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), frameHeld = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => frameHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKey => frameHeld.Count > 0;
        public static bool anyKeyDown => down.Count > 0;

        /// <summary>A value set by the host; Horizontal/Vertical otherwise follow the arrow and WASD keys.</summary>
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out var v) && v != 0) return v;
            if (axisName == "Horizontal") return Dir(KeyCode.RightArrow, KeyCode.D) - Dir(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Dir(KeyCode.UpArrow, KeyCode.W) - Dir(KeyCode.DownArrow, KeyCode.S);
            return 0;
        }

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        static float Dir(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;

        // ---- host side ----
        /// <summary>Press or release a key; a press and release between two frames still shows as one down frame.</summary>
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown) { if (held.Add(key)) pressed.Add(key); }
            else if (held.Remove(key)) released.Add(key);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        public static void ClickMouse(int button)
        {
            SetKey(KeyCode.Mouse0 + button, true);
            SetKey(KeyCode.Mouse0 + button, false);
        }

        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(pressed);
            up = new HashSet<KeyCode>(deferredUp);
            deferredUp.Clear();
            foreach (var k in released)
                if (pressed.Contains(k)) deferredUp.Add(k); else up.Add(k);
            frameHeld = new HashSet<KeyCode>(held);
            frameHeld.UnionWith(down);
            pressed.Clear();
            released.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); released.Clear(); deferredUp.Clear();
            down.Clear(); up.Clear(); frameHeld.Clear(); axes.Clear();
            mousePosition = default;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3,
    }
}
