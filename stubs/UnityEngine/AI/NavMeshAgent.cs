// Stand-in for the engine's UnityEngine.AI namespace (NavMeshAgent): the code imports the namespace but uses none of its members.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}
