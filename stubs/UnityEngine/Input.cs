// Stand-in for the Unity engine's input: mouse (button 0), touches and key presses that the host
// sets for the next frame. Plain behaviour for the game's scripts, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
        public int fingerId;
    }

    public static partial class Input
    {
        static readonly Touch[] none = new Touch[0];
        static Vector3 nextMouse;
        static bool nextHeld, heldNow, heldBefore;
        static Touch[] nextTouches = none, touchesNow = none;
        static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;   // no effect

        public static bool GetMouseButtonDown(int button) => button == 0 && heldNow && !heldBefore;
        public static bool GetMouseButton(int button) => button == 0 && heldNow;
        public static bool GetMouseButtonUp(int button) => button == 0 && !heldNow && heldBefore;

        public static int touchCount => touchesNow.Length;
        public static Touch[] touches => (Touch[])touchesNow.Clone();
        public static Touch GetTouch(int index) => touchesNow[index];

        public static bool GetKeyDown(KeyCode key) => keysNow.Contains(key);
    }

    /// <summary>The host's side.</summary>
    public static partial class Input
    {
        /// <summary>State for the next Step, which derives the down/up edges from the previous
        /// frame's held state. It stays until set again.</summary>
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            nextMouse = screenPosition;
            nextHeld = held;
        }

        /// <summary>Touches seen in the next Step only, with the phases given.</summary>
        public static void SetTouches(Touch[] touches) => nextTouches = touches ?? none;

        /// <summary>Key down in the next Step only.</summary>
        public static void PressKey(KeyCode key) => nextKeys.Add(key);

        internal static void NextFrame()
        {
            heldBefore = heldNow;
            heldNow = nextHeld;
            mousePosition = nextMouse;
            touchesNow = nextTouches;
            nextTouches = none;
            keysNow = nextKeys;
            nextKeys = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            nextMouse = mousePosition = Vector3.zero;
            nextHeld = heldNow = heldBefore = false;
            nextTouches = touchesNow = none;
            nextKeys = new HashSet<KeyCode>();
            keysNow = new HashSet<KeyCode>();
            multiTouchEnabled = true;
        }
    }
}
