// Stand-in for DOTween's Tween and Tweener: a value moved over a duration by the frame loop, eased, then done.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, InCirc }
    public enum UpdateType { Normal }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool independentUpdate, started, complete, killed, nested;

        protected Tween(float duration) { this.duration = duration; DOTween.Track(this); }

        public void Kill() { killed = true; }

        protected virtual void Startup() { }
        protected abstract void Apply(float easedFraction);

        // Sets the tween to its state at time t (clamped to its duration); the first call starts it.
        internal void Goto(float t)
        {
            if (killed || complete) return;
            if (!started) { started = true; Startup(); }
            elapsed = Math.Min(t, duration);
            float f = duration > 0 ? elapsed / duration : 1;
            Apply(ease == Ease.InCirc ? 1 - MathF.Sqrt(1 - f * f) : ease == Ease.OutQuad ? f * (2 - f) : f);
            complete = elapsed >= duration;
        }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        // startup reads the start value when the tween begins; apply sets the value at an eased fraction.
        internal Tweener(float duration, Action startup, Action<float> apply) : base(duration) { this.startup = startup; this.apply = apply; }

        protected override void Startup() { startup?.Invoke(); }
        protected override void Apply(float f) { apply(f); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        // Independent update: runs on unscaled time, so it plays while the game is paused.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { return t.SetUpdate(isIndependentUpdate); }
    }
}
