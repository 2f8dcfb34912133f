// Stand-in for Unity's Input, Screen and Cursor: state the host sets (Host.SetKey, SetMouseButton, SetMousePosition, SetAxis; Screen.SetResolution).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Unity's key numbers for the keys the project reads.
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        A = 97,
        C = 99,
        D = 100,
        R = 114,
        S = 115,
        V = 118,
        W = 119,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304
    }

    public static class Input
    {
        // Unity's default input settings' axes.
        private static readonly string[] axisNames = { "Horizontal", "Vertical", "Fire1", "Fire2", "Fire3", "Jump", "Mouse X", "Mouse Y", "Mouse ScrollWheel", "Submit", "Cancel" };

        private static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDownNext = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly bool[] heldButtons = new bool[3];
        private static readonly bool[] buttonsDownNext = new bool[3];
        private static readonly bool[] buttonsUpNext = new bool[3];
        private static readonly bool[] buttonsDown = new bool[3];
        private static readonly bool[] buttonsUp = new bool[3];
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key)
        {
            return heldKeys.Contains(key) || keysDown.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return Button(button) && (heldButtons[button] || buttonsDown[button]);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Button(button) && buttonsDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return Button(button) && buttonsUp[button];
        }

        // No smoothing: the same value as GetAxisRaw.
        public static float GetAxis(string axisName)
        {
            return GetAxisRaw(axisName);
        }

        // Horizontal and Vertical follow the arrow keys and WASD unless the host has set them; the others are what the host set.
        public static float GetAxisRaw(string axisName)
        {
            if (Array.IndexOf(axisNames, axisName) < 0)
            {
                throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            }
            float value;
            if (axes.TryGetValue(axisName, out value))
            {
                return value;
            }
            if (axisName == "Horizontal")
            {
                return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
            }
            if (axisName == "Vertical")
            {
                return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
            }
            return 0f;
        }

        private static float KeyAxis(KeyCode a, KeyCode b)
        {
            return GetKey(a) || GetKey(b) ? 1f : 0f;
        }

        private static bool Button(int button)
        {
            if (button < 0 || button > 2)
            {
                throw new ArgumentException("Invalid mouse button index.");
            }
            return true;
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && heldKeys.Add(key))
            {
                keysDownNext.Add(key);
            }
            else if (!down)
            {
                heldKeys.Remove(key);
            }
        }

        internal static void SetMouseButton(int button, bool down)
        {
            Button(button);
            if (down != heldButtons[button])
            {
                heldButtons[button] = down;
                (down ? buttonsDownNext : buttonsUpNext)[button] = true;
            }
        }

        internal static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // At the start of each frame: presses and releases since the last frame become this frame's Down and Up.
        internal static void BeginFrame()
        {
            keysDown = new HashSet<KeyCode>(keysDownNext);
            keysDownNext.Clear();
            for (int i = 0; i < 3; i++)
            {
                buttonsDown[i] = buttonsDownNext[i];
                buttonsUp[i] = buttonsUpNext[i];
                buttonsDownNext[i] = false;
                buttonsUpNext[i] = false;
            }
        }

        internal static void ResetState()
        {
            heldKeys.Clear();
            keysDownNext.Clear();
            keysDown.Clear();
            axes.Clear();
            for (int i = 0; i < 3; i++)
            {
                heldButtons[i] = buttonsDownNext[i] = buttonsUpNext[i] = buttonsDown[i] = buttonsUp[i] = false;
            }
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The fullscreen argument is ignored and the new size applies at once, whereas Unity also
        /// sets full-screen mode and applies the change when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public static class Cursor
    {
        // The cursor image last set (null: the system arrow) and its hot spot.
        internal static Texture2D texture;
        internal static Vector2 hotspot;

        /// <summary>
        /// The cursor mode is ignored here, whereas Unity uses it to choose between a hardware and
        /// a software cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
        }
    }
}
