// Stand-in for the engine's UnityEngine.MonoBehaviour: the base of the game's scripts.
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
    }
}
