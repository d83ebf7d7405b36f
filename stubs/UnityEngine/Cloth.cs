// Stand-in for the engine's UnityEngine.Cloth: a cloth simulation that can be switched off; simulates nothing.
namespace UnityEngine
{
    public class Cloth : Component
    {
        public bool enabled = true;
    }
}
