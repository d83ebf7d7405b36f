// Stand-in for the engine's UnityEngine.Gizmos: editor-only debug drawing; draws nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
