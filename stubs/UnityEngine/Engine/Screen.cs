// Stand-in for Unity's Screen: the size comes from the host (Host.screenWidth/screenHeight).
namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
        public static float dpi { get { return 326f; } }
        public static ScreenOrientation orientation { get { return Host.screenWidth > Host.screenHeight ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait; } set { } }
        public static int sleepTimeout { get; set; }
    }
}
