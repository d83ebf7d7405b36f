// Stand-in for the engine's UnityEngine.Networking namespace (UnityWebRequest): imported by the code, none of it used.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
