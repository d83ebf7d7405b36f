// Stand-in for the engine's UnityEngine.Screen: a 1920x1080 screen offering a few common resolutions; the settings the game makes are held,
// and kept in the game's data folder for the next start.
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>Unknown, as the engine reports it: 0.</summary>
        public static float dpi => 0;
        public static bool fullScreen { get => full; set => SetResolution(width, height, value); }
        static bool full = true;
        static string Saved => Path.Combine(Application.persistentDataPath, "screen.txt");
        public static ScreenOrientation orientation = ScreenOrientation.Landscape;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { (1280, 720), (1600, 900), (1920, 1080), (2560, 1440), (1680, 1050) }.Select(r => new Resolution { width = r.Item1, height = r.Item2, refreshRate = 60 }).ToArray();
        internal static void Reset()
        {
            string[] s = (File.Exists(Saved) ? File.ReadAllText(Saved) : "1920 1080 True").Split(' ');
            width = int.Parse(s[0]); height = int.Parse(s[1]); full = bool.Parse(s[2]);
        }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; full = fullscreen;
            File.WriteAllText(Saved, $"{width} {height} {fullscreen}");
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public enum ScreenOrientation { Landscape = 3 }
}
