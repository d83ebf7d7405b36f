// Stand-in for the engine's UnityEngine.GameObject: a named object holding components and children.
namespace UnityEngine
{
    public class GameObject : Object
    {
        public Transform transform;
    }
}
