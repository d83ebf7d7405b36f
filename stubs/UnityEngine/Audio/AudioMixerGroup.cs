// Stand-in for the engine's UnityEngine.Audio.AudioMixerGroup: a channel of a mixer.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer = new AudioMixer(); // every group belongs to a mixer
    }
}
