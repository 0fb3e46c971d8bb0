// Stand-in for UnityEngine.Input: keys, mouse, touches and axes as the host set them for this frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static string pendingString = "";
        static string frameString = "";
        internal static Vector3 mousePos;
        static readonly bool[] mousePending = new bool[3], mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        internal static Touch[] touchList = new Touch[0];
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return held.Contains(key) || IsMouseKey(key, mouseHeld); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key) || IsMouseKey(key, mouseDown); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key) || IsMouseKey(key, mouseUp); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
        public static bool anyKey { get { return held.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2]; } }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2]; } }
        public static string inputString { get { return frameString; } }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
        public static bool GetButtonDown(string buttonName) { return GetAxis(buttonName) != 0f; }
        public static bool GetButtonUp(string buttonName) { return false; }

        public static Vector3 mousePosition { get { return mousePos; } }
        public static Vector2 mouseScrollDelta { get { return new Vector2(0f, GetAxis("Mouse ScrollWheel")); } }
        public static bool mousePresent { get { return true; } }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && mouseUp[button]; }

        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool touchSupported { get { return false; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;

        public static IMECompositionMode imeCompositionMode { get; set; }
        public static string compositionString { get { return ""; } }
        public static Vector2 compositionCursorPos { get; set; }
        public static bool imeIsSelected { get { return false; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }
        public static void ResetInputAxes() { axes.Clear(); }

        static bool IsMouseKey(KeyCode key, bool[] state)
        {
            int i = key - KeyCode.Mouse0;
            return i >= 0 && i < 3 && state[i];
        }

        static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            string n = name.Replace(" ", "");
            foreach (KeyCode k in System.Enum.GetValues(typeof(KeyCode)))
                if (string.Equals(k.ToString(), n, System.StringComparison.OrdinalIgnoreCase)) return k;
            return KeyCode.None;
        }

        internal static void SetMouseButton(int button, bool pressed) { if (button >= 0 && button < 3) mousePending[button] = pressed; }

        // Keys the host pressed go down now and come up at the next frame; the typed string lasts one frame.
        internal static void BeginFrame()
        {
            up.Clear();
            up.UnionWith(held);
            held.Clear();
            down.Clear();
            down.UnionWith(pendingKeys);
            held.UnionWith(pendingKeys);
            up.ExceptWith(held);
            pendingKeys.Clear();
            frameString = pendingString;
            pendingString = "";
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = mousePending[i] && !mouseHeld[i];
                mouseUp[i] = !mousePending[i] && mouseHeld[i];
                mouseHeld[i] = mousePending[i];
            }
        }

        internal static void Reset()
        {
            pendingKeys.Clear(); held.Clear(); down.Clear(); up.Clear();
            pendingString = ""; frameString = "";
            mousePos = Vector3.zero;
            for (int i = 0; i < 3; i++) mousePending[i] = mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
            touchList = new Touch[0];
            axes.Clear();
        }
    }

    public enum IMECompositionMode { Auto = 0, On = 1, Off = 2 }
    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float radius { get; set; }
        public TouchType type { get; set; }
    }
}
