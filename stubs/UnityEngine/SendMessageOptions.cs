// Stand-in for the engine's UnityEngine.SendMessageOptions.
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
