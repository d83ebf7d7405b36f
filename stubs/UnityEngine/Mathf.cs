// Stand-in for the engine's UnityEngine.Mathf: float math helpers with the engine's behaviour.
using System;
namespace UnityEngine
{
    /// <summary>
    /// Fewer members than the engine's Mathf: ClosestPowerOfTwo, NextPowerOfTwo, GammaToLinearSpace
    /// and LinearToGammaSpace, among others, are absent.
    /// </summary>
    public struct Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI/180f;
        public const float Rad2Deg = 180f/PI;
        /// <summary>
        /// Always the smallest denormal float here, while the engine gives the smallest normal
        /// float where denormals are flushed to zero, as on ARM.
        /// </summary>
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Acos(float f) => (float)Math.Acos(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y,float x) => (float)Math.Atan2(y,x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Pow(float f,float p) => (float)Math.Pow(f,p);
        public static float Exp(float p) => (float)Math.Exp(p);
        public static float Log(float f) => (float)Math.Log(f);
        public static float Log(float f,float b) => (float)Math.Log(f,b);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Min(float a,float b) => a < b ? a : b;
        public static int Min(int a,int b) => a < b ? a : b;
        public static float Min(params float[] v) { float m = v.Length > 0 ? v[0] : 0; foreach (float f in v) if (f < m) m = f; return m; }
        public static int Min(params int[] v) { int m = v.Length > 0 ? v[0] : 0; foreach (int f in v) if (f < m) m = f; return m; }
        public static float Max(float a,float b) => a > b ? a : b;
        public static int Max(int a,int b) => a > b ? a : b;
        public static float Max(params float[] v) { float m = v.Length > 0 ? v[0] : 0; foreach (float f in v) if (f > m) m = f; return m; }
        public static int Max(params int[] v) { int m = v.Length > 0 ? v[0] : 0; foreach (int f in v) if (f > m) m = f; return m; }
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static bool IsPowerOfTwo(int v) => v > 0 && (v & (v-1)) == 0;

        public static float Clamp(float v,float min,float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v,int min,int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
        public static float Lerp(float a,float b,float t) => a+(b-a)*Clamp01(t);
        public static float LerpUnclamped(float a,float b,float t) => a+(b-a)*t;
        public static float InverseLerp(float a,float b,float v) => a != b ? Clamp01((v-a)/(b-a)) : 0f;
        public static float LerpAngle(float a,float b,float t) { float d = Repeat(b-a,360f); if (d > 180f) d -= 360f; return a+d*Clamp01(t); }
        public static float SmoothStep(float from,float to,float t) { t = Clamp01(t); t = -2f*t*t*t+3f*t*t; return to*t+from*(1f-t); }
        public static bool Approximately(float a,float b) => Math.Abs(b-a) < Math.Max(1e-6f*Math.Max(Math.Abs(a),Math.Abs(b)),Epsilon*8f);
        public static float Repeat(float t,float length) => Clamp(t-Floor(t/length)*length,0f,length);
        public static float PingPong(float t,float length) { t = Repeat(t,length*2f); return length-Math.Abs(t-length); }
        public static float DeltaAngle(float cur,float target) { float d = Repeat(target-cur,360f); return d > 180f ? d-360f : d; }
        public static float MoveTowards(float cur,float target,float maxDelta) => Math.Abs(target-cur) <= maxDelta ? target : cur+Sign(target-cur)*maxDelta;
        public static float MoveTowardsAngle(float cur,float target,float maxDelta)
        {
            float d = DeltaAngle(cur,target);
            if (-maxDelta < d && d < maxDelta) return target;
            return MoveTowards(cur,cur+d,maxDelta);
        }

        public static float SmoothDamp(float cur,float target,ref float vel,float smoothTime,float maxSpeed,float deltaTime)
        {
            smoothTime = Math.Max(0.0001f,smoothTime);
            float omega = 2f/smoothTime, k = omega*deltaTime, exp = 1f/(1f+k+0.48f*k*k+0.235f*k*k*k);
            float maxChange = maxSpeed*smoothTime, change = Clamp(cur-target,-maxChange,maxChange), to = cur-change;
            float temp = (vel+omega*change)*deltaTime;
            vel = (vel-omega*temp)*exp;
            float r = to+(change+temp)*exp;
            if ((target-cur > 0f) == (r > target)) { r = target; vel = 0f; }
            return r;
        }
        public static float SmoothDamp(float cur,float target,ref float vel,float smoothTime,float maxSpeed) => SmoothDamp(cur,target,ref vel,smoothTime,maxSpeed,Time.deltaTime);
        public static float SmoothDamp(float cur,float target,ref float vel,float smoothTime) => SmoothDamp(cur,target,ref vel,smoothTime,Infinity,Time.deltaTime);

        // 2D gradient noise (improved Perlin) in [0,1], deterministic; permutation from a fixed LCG shuffle.
        static readonly int[] perm = MakePerm();
        static int[] MakePerm()
        {
            int[] p = new int[512]; uint s = 1013904223u;
            for (int i=0;i<256;i++) p[i] = i;
            for (int i=255;i>0;i--) { s = s*1664525u+1013904223u; int j = (int)((s>>8)%(uint)(i+1)); int t = p[i]; p[i] = p[j]; p[j] = t; }
            for (int i=0;i<256;i++) p[256+i] = p[i];
            return p;
        }
        static float Fade(float t) => t*t*t*(t*(t*6f-15f)+10f);
        static float Grad(int h,float x,float y) { switch (h & 7) { case 0: return x+y; case 1: return -x+y; case 2: return x-y; case 3: return -x-y; case 4: return x; case 5: return -x; case 6: return y; default: return -y; } }
        /// <summary>
        /// Gives other values than the engine's noise at the same point, since the permutation and
        /// gradients here are their own; the engine's result may also stray slightly below 0 or
        /// above 1, where this one is clamped.
        /// </summary>
        public static float PerlinNoise(float x,float y)
        {
            float fx = Floor(x), fy = Floor(y);
            int X = (int)fx & 255, Y = (int)fy & 255;
            x -= fx; y -= fy;
            float u = Fade(x), v = Fade(y);
            int a = perm[X]+Y, b = perm[X+1]+Y;
            float n = LerpUnclamped(LerpUnclamped(Grad(perm[a],x,y),Grad(perm[b],x-1,y),u), LerpUnclamped(Grad(perm[a+1],x,y-1),Grad(perm[b+1],x-1,y-1),u), v);
            return Clamp01(n*0.5f+0.5f);
        }
    }
}
