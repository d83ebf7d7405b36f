// Stand-in for the engine's UnityEngine.AudioClip: a sound's length in seconds, no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }
}
