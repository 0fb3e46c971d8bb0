// Stand-in for UnityEngine.Time: a clock that the engine advances by EngineHost.frameStep each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static float now, unscaledNow;
        internal static int frames;
        static float scale = 1f;

        public static float time { get { return now; } }
        public static float timeSinceLevelLoad { get { return now - Engine.levelLoadTime; } }
        public static float unscaledTime { get { return unscaledNow; } }
        public static float realtimeSinceStartup { get { return unscaledNow; } }
        public static float deltaTime { get { return EngineHost.frameStep * scale; } }
        public static float unscaledDeltaTime { get { return EngineHost.frameStep; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get { return now; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get { return frames; } }
        public static int renderedFrameCount { get { return frames; } }
        public static float timeScale { get { return scale; } set { scale = value; } }

        internal static void Advance()
        {
            now += EngineHost.frameStep * scale;
            unscaledNow += EngineHost.frameStep;
            frames++;
        }
        internal static void Reset() { now = 0f; unscaledNow = 0f; frames = 0; scale = 1f; }
    }
}
