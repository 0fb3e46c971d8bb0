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
        /// <summary>
        /// The refresh rate here is always 60 and the size repeats the window fields; in Unity this
        /// reports the display's own current mode.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = screenWidth, height = screenHeight, refreshRate = 60 }; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; } = true;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
}
