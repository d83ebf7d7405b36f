// Stand-in for the engine's UnityEngine.Random: a seedable xorshift128 generator.
using System;
namespace UnityEngine
{
    public static class Random
    {
        static uint s0,s1,s2,s3;
        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            s0 = (uint)seed; s1 = s0*1812433253u+1u; s2 = s1*1812433253u+1u; s3 = s2*1812433253u+1u;
        }
        static uint Next()
        {
            uint t = s0 ^ (s0<<11); s0 = s1; s1 = s2; s2 = s3;
            return s3 = s3 ^ (s3>>19) ^ t ^ (t>>8);
        }

        // In [0,1], both ends included.
        public static float value => (Next() & 0x7FFFFFu)/8388607f;
        // max included for floats, excluded for ints.
        public static float Range(float min,float max) => min+(max-min)*value;
        public static int Range(int min,int max) => min < max ? min+(int)(Next()%(uint)(max-min)) : min > max ? min-(int)(Next()%(uint)(min-max)) : min;

        public static Vector2 insideUnitCircle { get { float a = value*2f*Mathf.PI, r = Mathf.Sqrt(value); return new Vector2(r*Mathf.Cos(a),r*Mathf.Sin(a)); } }
        public static Vector3 onUnitSphere { get { float z = Range(-1f,1f), a = value*2f*Mathf.PI, r = Mathf.Sqrt(1f-z*z); return new Vector3(r*Mathf.Cos(a),r*Mathf.Sin(a),z); } }
        public static Vector3 insideUnitSphere => onUnitSphere*Mathf.Pow(value,1f/3f);
    }
}
