// Stand-in for the engine's UnityEngine.Application: paths, version; Quit sets Host.QuitRequested, OpenURL only logs.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string version => (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Version.ToString(3);
        /// <summary>The folder in PERSISTENT_DATA_PATH, else one under the user's home; created.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static void Quit() => Host.QuitRequested = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }
}
