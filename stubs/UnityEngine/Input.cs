// Stands in for UnityEngine.Input and KeyCode; UnityStandIn.HostInput is how the host and tests press keys and tilt the device.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) => UnityStandIn.HostInput.held.Contains(key) || UnityStandIn.HostInput.down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => UnityStandIn.HostInput.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => UnityStandIn.HostInput.up.Contains(key);
        /// <summary>The device's acceleration in g (flat on a table: (0, 0, -1)).</summary>
        public static Vector3 acceleration => UnityStandIn.HostInput.Acceleration;
        public static bool multiTouchEnabled { get; set; } = true;
    }

    /// <summary>Key codes with Unity's numbers.</summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        LeftBracket = 91, Backslash = 92, RightBracket = 93,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>Keyboard and accelerometer input fed by the host or a test between frames.</summary>
    public static class HostInput
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();   // went down this frame
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();     // went up this frame
        static readonly HashSet<KeyCode> tapped = new HashSet<KeyCode>();          // pressed this frame, released at its end

        public static Vector3 Acceleration = new Vector3(0, 0, -1);

        /// <summary>A press and release: GetKeyDown and GetKey are true for the next frame, GetKeyUp the frame after.</summary>
        public static void PressKey(KeyCode k) { down.Add(k); tapped.Add(k); }

        /// <summary>Start or stop holding a key (GetKey true while held; GetKeyDown/GetKeyUp on the change).</summary>
        public static void Hold(KeyCode k, bool isDown)
        {
            if (isDown) { if (held.Add(k)) down.Add(k); }
            else if (held.Remove(k)) up.Add(k);
        }

        /// <summary>Called by Engine.Step at the end of each frame.</summary>
        public static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var k in tapped) if (!held.Contains(k)) up.Add(k);
            tapped.Clear();
        }
    }
}
