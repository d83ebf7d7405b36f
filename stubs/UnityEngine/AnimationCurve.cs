// Stand-in for the engine's UnityEngine.AnimationCurve: keyframes evaluated by Hermite interpolation.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time,float value) { this.time=time;this.value=value;inTangent=0;outTangent=0; }
        public Keyframe(float time,float value,float inTangent,float outTangent) { this.time=time;this.value=value;this.inTangent=inTangent;this.outTangent=outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> k = new List<Keyframe>();
        public WrapMode preWrapMode = WrapMode.ClampForever, postWrapMode = WrapMode.ClampForever;

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys { get => k.ToArray(); set { k.Clear(); if (value != null) k.AddRange(value); k.Sort((a,b) => a.time.CompareTo(b.time)); } }
        public int length => k.Count;
        public Keyframe this[int i] => k[i];

        /// <summary>
        /// This stub gives the new key flat tangents of zero, whereas Unity computes smooth
        /// tangents for a key added by time and value.
        /// </summary>
        public int AddKey(float time,float value) => AddKey(new Keyframe(time,value));
        public int AddKey(Keyframe key)
        {
            if (k.Exists(e => e.time == key.time)) return -1;
            int i = 0; while (i < k.Count && k[i].time < key.time) i++;
            k.Insert(i,key); return i;
        }
        /// <summary>
        /// If another key already sits at key.time, this stub drops the moved key and returns -1,
        /// whereas Unity keeps it at its old time.
        /// </summary>
        public int MoveKey(int i,Keyframe key) { k.RemoveAt(i); return AddKey(key); }
        public void RemoveKey(int i) => k.RemoveAt(i);

        public float Evaluate(float t)
        {
            int n = k.Count;
            if (n == 0) return 0f;
            if (n == 1) return k[0].value;
            float t0 = k[0].time, t1 = k[n-1].time, len = t1-t0;
            WrapMode m = t < t0 ? preWrapMode : t > t1 ? postWrapMode : WrapMode.Clamp;
            if (m == WrapMode.Loop) t = t0+Mathf.Repeat(t-t0,len);
            else if (m == WrapMode.PingPong) t = t0+Mathf.PingPong(t-t0,len);
            if (t <= t0) return k[0].value;
            if (t >= t1) return k[n-1].value;
            int i = 1; while (k[i].time < t) i++;
            Keyframe a = k[i-1], b = k[i];
            float dt = b.time-a.time;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent) || dt <= 0f) return a.value;
            float s = (t-a.time)/dt, s2 = s*s, s3 = s2*s;
            return (2*s3-3*s2+1)*a.value + (s3-2*s2+s)*dt*a.outTangent + (-2*s3+3*s2)*b.value + (s3-s2)*dt*b.inTangent;
        }

        public static AnimationCurve Linear(float t0,float v0,float t1,float v1)
        {
            float tan = t1 != t0 ? (v1-v0)/(t1-t0) : 0f;
            return new AnimationCurve(new Keyframe(t0,v0,0,tan),new Keyframe(t1,v1,tan,0));
        }
        public static AnimationCurve EaseInOut(float t0,float v0,float t1,float v1) => new AnimationCurve(new Keyframe(t0,v0),new Keyframe(t1,v1));
        public static AnimationCurve Constant(float t0,float t1,float v) => new AnimationCurve(new Keyframe(t0,v),new Keyframe(t1,v));
    }
}
