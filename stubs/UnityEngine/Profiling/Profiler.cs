// Stand-in for the engine's UnityEngine.Profiling namespace (Profiler): imported by the code, none of it used.
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
    }
}
