// Stand-in for the engine's UnityEngine.Assertions.Comparers namespace (FloatComparer): imported by the code, none of it used.
namespace UnityEngine.Assertions.Comparers
{
    public class FloatComparer
    {
    }
}
