// Stand-in for the engine's UnityEngine.AudioSource: holds its settings and plays silently on the unscaled frame clock.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, Spread }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool mute, bypassEffects, bypassListenerEffects, bypassReverbZones, loop, playOnAwake = true;
        public int priority = 128;
        public float volume = 1f, pitch = 1f, panStereo, spatialBlend, reverbZoneMix = 1f, dopplerLevel = 1f, spread;
        public float minDistance = 1f, maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        readonly Dictionary<AudioSourceCurveType, AnimationCurve> curves = new Dictionary<AudioSourceCurveType, AnimationCurve>();

        bool on;        // between Play and Stop
        float startAt;  // unscaled time the sound (re)starts at position from
        float from;
        float pos;      // position set while stopped, taken by the next Play

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) => curves[type] = curve;
        public AnimationCurve GetCustomCurve(AudioSourceCurveType type) => curves.TryGetValue(type, out AnimationCurve c) ? c : null;

        // As in the engine, the source starts when it comes alive if playOnAwake is set, and stops when disabled.
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();

        public void Play() => PlayDelayed(0f);

        // Without a clip there is nothing to play.
        public void PlayDelayed(float delay)
        {
            on = clip != null; startAt = Time.unscaledTime + delay; from = pos; pos = 0f;
        }

        public void Stop() { on = false; pos = 0f; }

        float Position => from + Math.Max(0f, Time.unscaledTime - startAt) * Math.Abs(pitch);

        // Playing from Play until Stop, or until a clip that does not loop has run its length.
        public bool isPlaying => on && clip != null && (loop || Position < clip.length);

        public float time
        {
            get => !isPlaying ? pos : loop && clip.length > 0f ? Position % clip.length : Position;
            set
            {
                if (!isPlaying) { pos = value; return; }
                from = value; startAt = Math.Max(startAt, Time.unscaledTime);
            }
        }
    }
}
