// Stand-in for Unity's Screen: the size comes from the host (Host.screenWidth/screenHeight).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
    }
}
