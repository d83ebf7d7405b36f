// Stand-in for the engine's UnityEngine.Assertions namespace (Assert): imported by the code, none of it used.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
