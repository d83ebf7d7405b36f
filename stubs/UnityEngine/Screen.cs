// Stand-in for the engine's UnityEngine.Screen: a fixed 1920x1080 screen; the settings the game makes are held.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>Unknown, as the engine reports it: 0.</summary>
        public static float dpi => 0;
        public static bool fullScreen = true;
        public static ScreenOrientation orientation = ScreenOrientation.Landscape;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        internal static void Reset() { width = 1920; height = 1080; fullScreen = true; }
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public enum ScreenOrientation { Landscape = 3 }
}
