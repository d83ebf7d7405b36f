// Stand-in for the engine's UnityEngine.QualitySettings: holds the values set.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }
}
