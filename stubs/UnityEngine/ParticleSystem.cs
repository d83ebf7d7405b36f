// Stand-in for the engine's UnityEngine.ParticleSystem: play state and module settings are held; no particle is simulated.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct Particle
        {
        }

        [Serializable]
        public class MainModule
        {
            public int maxParticles = 1000;
            public float gravityModifierMultiplier;
            public MinMaxCurve startSpeed = 5f;
        }

        [Serializable]
        public class EmissionModule
        {
            public bool enabled = true;
            public MinMaxCurve rateOverTime = 10f;
        }

        [SerializeField] MainModule mainModule = new MainModule();
        [SerializeField] EmissionModule emissionModule = new EmissionModule();
        public MainModule main => mainModule;
        public EmissionModule emission => emissionModule;
        public float time;
        bool playing;

        public float emissionRate { get => emission.rateOverTime.constant; set => emission.rateOverTime = value; }
        public bool enableEmission { get => emission.enabled; set => emission.enabled = value; }
        public bool isPlaying => playing;
        public bool isEmitting => playing && emission.enabled;
        // With no particles alive after a stop, a stopped system is at once fully stopped and dead.
        public bool isStopped => !playing;
        public bool IsAlive() => playing;

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.playing = true; }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p.playing = false;
        }
        public void Clear() { }

        // Moves the system's clock on (from zero when restart is set) and leaves it paused, as the engine does.
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.time = restart ? t : p.time + t; p.playing = false; }
        }
    }
}
