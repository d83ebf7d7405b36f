// Stand-in for DOTween's Sequence: tweens, intervals and callbacks on one timeline, played in order.
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        float lastAt;
        int fired;

        internal Sequence() : base(0) { ease = Ease.Linear; }

        public Sequence Append(Tween t) { lastAt = duration; return Insert(duration, t); }

        // Starts with the last appended tween.
        public Sequence Join(Tween t) { return Insert(lastAt, t); }

        public Sequence AppendInterval(float interval) { lastAt = duration; duration += interval; return this; }

        public Sequence AppendCallback(TweenCallback callback) { items.Add((duration, null, callback)); return this; }

        /// <summary>
        /// Private here, while DOTween's Sequence offers Insert publicly; only Append and Join
        /// reach it.
        /// </summary>
        Sequence Insert(float at, Tween t)
        {
            t.nested = true;
            items.Add((at, t, null));
            if (at + t.duration > duration) duration = at + t.duration;
            return this;
        }

        protected override void Apply(float f)
        {
            float t = f * duration;
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (t < item.at) continue;
                if (item.tween != null) item.tween.Goto(t - item.at);
                else if (i >= fired) { fired = i + 1; item.callback(); }
                if (killed) return;
            }
        }
    }
}
