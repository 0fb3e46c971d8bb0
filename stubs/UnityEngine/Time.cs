// Stand-in for UnityEngine.Time: a clock that the engine advances by EngineHost.frameStep each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static float now, unscaledNow;
        internal static int frames;
        static float scale = 1f;

        public static float time { get { return now; } }
        public static float unscaledTime { get { return unscaledNow; } }
        /// <summary>
        /// Moves only when Advance runs, by the fixed step; in Unity it is wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledNow; } }
        public static float deltaTime { get { return EngineHost.frameStep * scale; } }
        public static float unscaledDeltaTime { get { return EngineHost.frameStep; } }
        public static int frameCount { get { return frames; } }

        internal static void Advance()
        {
            now += EngineHost.frameStep * scale;
            unscaledNow += EngineHost.frameStep;
            frames++;
        }
        internal static void Reset() { now = 0f; unscaledNow = 0f; frames = 0; scale = 1f; }
    }
}
