// Stand-in for DOTween's DOTween: makes tweens and plays them each frame from a hidden runner object.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> playing = new List<Tween>();
        static Runner runner;

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(duration, () => from = getter(), f => setter(from + (endValue - from) * f));
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(duration, null, f => setter(startValue + (endValue - startValue) * f));
        }

        // Shakes around the start value: vibrato swings a second in random directions (randomness: degrees
        // of turn away from straight back), in the XY plane, fading out and ending at the start value.
        public static Tweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength = 3, int vibrato = 10, float randomness = 90)
        {
            int n = Mathf.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 1];
            float angle = Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                angle += 180 + Random.Range(-randomness, randomness);
                points[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0) * strength * (1 - (float)i / n);
            }
            Vector3 from = Vector3.zero;
            return new Tweener(duration, () => from = getter(), f =>
            {
                float x = f * n;
                int k = Mathf.Min((int)x, n - 1);
                setter(from + Vector3.Lerp(points[k], points[k + 1], x - k));
            }).SetEase(Ease.Linear);
        }

        internal static void Track(Tween t)
        {
            if (runner == null)
            {
                playing.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            playing.Add(t);
        }

        // Advances every playing tween that no sequence owns; drops the killed and the complete.
        class Runner : MonoBehaviour
        {
            void Update()
            {
                for (int i = 0, n = playing.Count; i < n; i++)
                {
                    Tween t = playing[i];
                    // Steps by the raw frame time; DOTween also scales by its global and per-tween
                    // timeScale, which this stub lacks.
                    if (!t.nested && !t.killed)
                        t.Goto(t.elapsed + (t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime));
                }
                playing.RemoveAll(t => t.nested || t.killed || t.complete);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return DOTween.To(() => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);
        }

        public static Tweener DOVector(this Material target, Vector4 endValue, string property, float duration)
        {
            Vector4 from = Vector4.zero;
            return new Tweener(duration, () => from = target.GetVector(property), f => target.SetVector(property, from + (endValue - from) * f));
        }
    }
}
