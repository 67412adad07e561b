// Stand-in for UnityEngine.Input and UnityEngine.KeyCode (Unity engine): key, mouse and axis state fed by the
// host (SetKey/SetAxis/SetMousePosition/ClickMouse); key-down edges are computed once per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), frameHeld = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => frameHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>The value the host set (0 if none).</summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        // ---- host side ----
        /// <summary>Press or release a key; a press and release between two frames still shows as one down frame.</summary>
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown) { if (held.Add(key)) pressed.Add(key); }
            else held.Remove(key);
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
            frameHeld = new HashSet<KeyCode>(held);
            frameHeld.UnionWith(down);
            pressed.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); pressed.Clear();
            down.Clear(); frameHeld.Clear(); axes.Clear();
            mousePosition = default;
        }
    }

    public enum KeyCode
    {
        Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Backslash = 92, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        LeftShift = 304,
        Mouse0 = 323,
    }
}
