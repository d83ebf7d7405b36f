// Stand-in for the engine's UnityEngine.Light: holds its settings, lights nothing.
namespace UnityEngine
{
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public float intensity = 1f, shadowStrength = 1f;
        public LightShadows shadows;
    }
}
