// Stand-in for UnityEngine.Input: keys, touches and axes as the host set them for this frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static string pendingString = "";
        static string frameString = "";
        internal static Touch[] touchList = new Touch[0];
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static string inputString { get { return frameString; } }

        /// <summary>
        /// An axis the host never set reads as 0 here, while Unity throws an ArgumentException for
        /// an axis not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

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
        }

        internal static void Reset()
        {
            pendingKeys.Clear(); held.Clear(); down.Clear(); up.Clear();
            pendingString = ""; frameString = "";
            touchList = new Touch[0];
            axes.Clear();
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
    }
}
