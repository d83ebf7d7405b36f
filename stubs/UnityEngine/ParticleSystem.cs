// Stand-in for the engine's UnityEngine.ParticleSystem: play state (on the game clock) and module settings are held; no particle is simulated.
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
            public float gravityModifierMultiplier, duration = 5f;
            public bool loop = true;
            public MinMaxCurve startSpeed = 5f, startLifetime = 5f;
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
        bool playing;
        float playedAt, pos; // game time at playback position 0; the position while paused or stopped

        public float emissionRate { get => emission.rateOverTime.constant; set => emission.rateOverTime = value; }
        public bool enableEmission { get => emission.enabled; set => emission.enabled = value; }
        public float time => playing ? Time.time - playedAt : pos;

        // A system that does not loop emits for its duration; its last particles live on for their lifetime.
        // Particles are not simulated, so once stopped a system is at once fully stopped and dead.
        public bool isPlaying => playing && (main.loop || time < main.duration + main.startLifetime.constant);
        public bool isEmitting => isPlaying && emission.enabled && (main.loop || time < main.duration);
        public bool isStopped => !isPlaying;
        public bool IsAlive() => isPlaying;

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        // Resumes a paused system, else starts it from the beginning.
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) if (!p.isPlaying) { p.playedAt = Time.time - (p.playing ? 0f : p.pos); p.playing = true; }
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.playing = false; p.pos = 0f; }
        }

        public void Clear() { }

        // Moves the system's clock on (from zero when restart is set) and leaves it paused, as the engine does.
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.pos = (restart ? 0f : p.time) + t; p.playing = false; }
        }
    }
}
