// Stand-in for the engine's UnityEngine.Transform: position, rotation, scale and the hierarchy.
namespace UnityEngine
{
    public class Transform : Component
    {
    }
}
