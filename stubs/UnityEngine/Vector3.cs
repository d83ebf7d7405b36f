// Stand-in for the engine's UnityEngine.Vector3: real 3D vector math (left-handed, y up).
using System;
using System.Globalization;
namespace UnityEngine
{
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public const float kEpsilon = 1e-5f;
        public float x,y,z;
        public Vector3(float x,float y,float z) { this.x=x;this.y=y;this.z=z; }
        public Vector3(float x,float y) { this.x=x;this.y=y;z=0; }

        public float this[int i]
        {
            get { switch (i) { case 0: return x; case 1: return y; case 2: return z; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
            set { switch (i) { case 0: x=value; break; case 1: y=value; break; case 2: z=value; break; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
        }

        public static Vector3 zero => new Vector3(0,0,0);
        public static Vector3 one => new Vector3(1,1,1);
        public static Vector3 up => new Vector3(0,1,0);
        public static Vector3 down => new Vector3(0,-1,0);
        public static Vector3 left => new Vector3(-1,0,0);
        public static Vector3 right => new Vector3(1,0,0);
        public static Vector3 forward => new Vector3(0,0,1);
        public static Vector3 back => new Vector3(0,0,-1);
        public static Vector3 positiveInfinity => new Vector3(float.PositiveInfinity,float.PositiveInfinity,float.PositiveInfinity);
        public static Vector3 negativeInfinity => new Vector3(float.NegativeInfinity,float.NegativeInfinity,float.NegativeInfinity);

        public float sqrMagnitude => x*x+y*y+z*z;
        public float magnitude => (float)Math.Sqrt(x*x+y*y+z*z);
        public Vector3 normalized => Normalize(this);
        public void Normalize() { this = Normalize(this); }
        public void Set(float nx,float ny,float nz) { x=nx;y=ny;z=nz; }
        public void Scale(Vector3 s) { x*=s.x;y*=s.y;z*=s.z; }

        public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > kEpsilon ? v/m : zero; }
        public static float Dot(Vector3 a,Vector3 b) => a.x*b.x+a.y*b.y+a.z*b.z;
        public static Vector3 Cross(Vector3 a,Vector3 b) => new Vector3(a.y*b.z-a.z*b.y, a.z*b.x-a.x*b.z, a.x*b.y-a.y*b.x);
        public static float Distance(Vector3 a,Vector3 b) => (a-b).magnitude;
        public static float Magnitude(Vector3 v) => v.magnitude;
        public static float SqrMagnitude(Vector3 v) => v.sqrMagnitude;
        public static Vector3 Scale(Vector3 a,Vector3 b) => new Vector3(a.x*b.x,a.y*b.y,a.z*b.z);
        public static Vector3 Min(Vector3 a,Vector3 b) => new Vector3(Math.Min(a.x,b.x),Math.Min(a.y,b.y),Math.Min(a.z,b.z));
        public static Vector3 Max(Vector3 a,Vector3 b) => new Vector3(Math.Max(a.x,b.x),Math.Max(a.y,b.y),Math.Max(a.z,b.z));
        public static Vector3 Lerp(Vector3 a,Vector3 b,float t) => LerpUnclamped(a,b,Mathf.Clamp01(t));
        public static Vector3 LerpUnclamped(Vector3 a,Vector3 b,float t) => new Vector3(a.x+(b.x-a.x)*t,a.y+(b.y-a.y)*t,a.z+(b.z-a.z)*t);
        public static Vector3 ClampMagnitude(Vector3 v,float max) { float s = v.sqrMagnitude; return s > max*max ? v*(max/(float)Math.Sqrt(s)) : v; }
        public static Vector3 Project(Vector3 v,Vector3 n) { float d = Dot(n,n); return d < Mathf.Epsilon ? zero : n*(Dot(v,n)/d); }
        public static Vector3 ProjectOnPlane(Vector3 v,Vector3 n) => v - Project(v,n);
        public static Vector3 Reflect(Vector3 d,Vector3 n) => d - 2f*Dot(n,d)*n;

        public static Vector3 MoveTowards(Vector3 cur,Vector3 target,float maxDelta)
        {
            Vector3 d = target-cur; float m = d.magnitude;
            return (m <= maxDelta || m == 0f) ? target : cur + d/m*maxDelta;
        }

        public static float Angle(Vector3 from,Vector3 to)
        {
            float den = (float)Math.Sqrt(from.sqrMagnitude*to.sqrMagnitude);
            if (den < 1e-15f) return 0f;
            return (float)Math.Acos(Mathf.Clamp(Dot(from,to)/den,-1f,1f))*Mathf.Rad2Deg;
        }

        /// <summary>
        /// Math.Sign returns 0 when the dot of the axis with the cross product is 0, but Unity's
        /// Mathf.Sign returns 1 there. For example, with from (1,0,0), to (0,1,0) and axis (1,0,0),
        /// the cross is (0,0,1) and its dot with the axis is 0, so this stub gives 0 where Unity
        /// gives 90. Opposite vectors likewise give 0 instead of 180. If that dot is NaN, Math.Sign
        /// throws an ArithmeticException.
        /// </summary>
        public static float SignedAngle(Vector3 from,Vector3 to,Vector3 axis) => Angle(from,to)*Math.Sign(Dot(axis,Cross(from,to)));

        public static Vector3 SmoothDamp(Vector3 cur,Vector3 target,ref Vector3 vel,float smoothTime,float maxSpeed,float deltaTime)
        {
            smoothTime = Math.Max(0.0001f,smoothTime);
            float omega = 2f/smoothTime, k = omega*deltaTime, exp = 1f/(1f+k+0.48f*k*k+0.235f*k*k*k);
            Vector3 change = ClampMagnitude(cur-target,maxSpeed*smoothTime), to = cur-change;
            Vector3 temp = (vel+omega*change)*deltaTime;
            vel = (vel-omega*temp)*exp;
            Vector3 r = to+(change+temp)*exp;
            if (Dot(target-cur,r-target) > 0) { r = target; vel = zero; }
            return r;
        }
        public static Vector3 SmoothDamp(Vector3 cur,Vector3 target,ref Vector3 vel,float smoothTime,float maxSpeed) => SmoothDamp(cur,target,ref vel,smoothTime,maxSpeed,Time.deltaTime);
        public static Vector3 SmoothDamp(Vector3 cur,Vector3 target,ref Vector3 vel,float smoothTime) => SmoothDamp(cur,target,ref vel,smoothTime,Mathf.Infinity,Time.deltaTime);

        public static Vector3 operator +(Vector3 a,Vector3 b) => new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);
        public static Vector3 operator -(Vector3 a,Vector3 b) => new Vector3(a.x-b.x,a.y-b.y,a.z-b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x,-a.y,-a.z);
        public static Vector3 operator *(Vector3 a,float d) => new Vector3(a.x*d,a.y*d,a.z*d);
        public static Vector3 operator *(float d,Vector3 a) => new Vector3(a.x*d,a.y*d,a.z*d);
        public static Vector3 operator /(Vector3 a,float d) => new Vector3(a.x/d,a.y/d,a.z/d);
        public static bool operator ==(Vector3 a,Vector3 b) => (a-b).sqrMagnitude < kEpsilon*kEpsilon;
        public static bool operator !=(Vector3 a,Vector3 b) => !(a==b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x,v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x,v.y,0);

        public bool Equals(Vector3 o) => x==o.x && y==o.y && z==o.z;
        public override bool Equals(object o) => o is Vector3 v && Equals(v);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode()<<2) ^ (z.GetHashCode()>>2);
        public override string ToString() => ToString("F2");
        public string ToString(string f) => "(" + x.ToString(f,CultureInfo.InvariantCulture) + ", " + y.ToString(f,CultureInfo.InvariantCulture) + ", " + z.ToString(f,CultureInfo.InvariantCulture) + ")";
    }
}
