// Stand-in for the engine's UnityEngine.SystemInfo: headless, no graphics device.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsInstancing => false;
    }
}
