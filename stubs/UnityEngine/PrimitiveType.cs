// Stand-in for the engine's UnityEngine.PrimitiveType: the built-in shapes the code makes.
namespace UnityEngine
{
    public enum PrimitiveType { Cube = 3 }
}
