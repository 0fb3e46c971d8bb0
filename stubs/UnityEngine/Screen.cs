// Stand-in for UnityEngine.Screen: the display size and orientation the host set.
namespace UnityEngine
{
    public static class Screen
    {
        internal static int screenWidth = 1280, screenHeight = 720;
        internal static float screenDpi = 96f;

        public static int width { get { return screenWidth; } }
        public static int height { get { return screenHeight; } }
        public static float dpi { get { return screenDpi; } }
        public static Resolution currentResolution { get { return new Resolution { width = screenWidth, height = screenHeight, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
        public static Rect safeArea { get { return new Rect(0f, 0f, screenWidth, screenHeight); } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static bool showCursor { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            screenWidth = width;
            screenHeight = height;
            fullScreen = fullscreen;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
