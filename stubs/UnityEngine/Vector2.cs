// Stand-in for the engine's UnityEngine.Vector2: real 2D vector math.
using System;
using System.Globalization;
namespace UnityEngine
{
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x,y;
        public Vector2(float x,float y) { this.x=x;this.y=y; }

        public float this[int i]
        {
            get { switch (i) { case 0: return x; case 1: return y; default: throw new IndexOutOfRangeException("Invalid Vector2 index!"); } }
            set { switch (i) { case 0: x=value; break; case 1: y=value; break; default: throw new IndexOutOfRangeException("Invalid Vector2 index!"); } }
        }

        public static Vector2 zero => new Vector2(0,0);
        public static Vector2 one => new Vector2(1,1);
        public static Vector2 up => new Vector2(0,1);
        public static Vector2 down => new Vector2(0,-1);
        public static Vector2 left => new Vector2(-1,0);
        public static Vector2 right => new Vector2(1,0);

        public float sqrMagnitude => x*x+y*y;
        public float magnitude => (float)Math.Sqrt(x*x+y*y);
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this/m : zero; } }
        public void Normalize() { this = normalized; }
        public void Set(float nx,float ny) { x=nx;y=ny; }

        public static float Dot(Vector2 a,Vector2 b) => a.x*b.x+a.y*b.y;
        public static float Distance(Vector2 a,Vector2 b) => (a-b).magnitude;
        public static Vector2 Lerp(Vector2 a,Vector2 b,float t) => LerpUnclamped(a,b,Mathf.Clamp01(t));
        public static Vector2 LerpUnclamped(Vector2 a,Vector2 b,float t) => new Vector2(a.x+(b.x-a.x)*t,a.y+(b.y-a.y)*t);
        public static Vector2 MoveTowards(Vector2 cur,Vector2 target,float maxDelta) { Vector2 d = target-cur; float m = d.magnitude; return (m <= maxDelta || m == 0f) ? target : cur+d/m*maxDelta; }
        public static Vector2 Scale(Vector2 a,Vector2 b) => new Vector2(a.x*b.x,a.y*b.y);
        public static Vector2 Min(Vector2 a,Vector2 b) => new Vector2(Math.Min(a.x,b.x),Math.Min(a.y,b.y));
        public static Vector2 Max(Vector2 a,Vector2 b) => new Vector2(Math.Max(a.x,b.x),Math.Max(a.y,b.y));
        public static float Angle(Vector2 a,Vector2 b) => Vector3.Angle(a,b);
        /// <summary>
        /// Math.Sign returns 0 when the cross term is 0, but Unity's Mathf.Sign returns 1 there. So
        /// for the opposite vectors (1,0) and (-1,0), this stub gives 0 where Unity gives 180. If
        /// the cross term is NaN, Math.Sign throws an ArithmeticException, which Mathf.Sign does
        /// not.
        /// </summary>
        public static float SignedAngle(Vector2 a,Vector2 b) => Angle(a,b)*Math.Sign(a.x*b.y-a.y*b.x);

        public static Vector2 operator +(Vector2 a,Vector2 b) => new Vector2(a.x+b.x,a.y+b.y);
        public static Vector2 operator -(Vector2 a,Vector2 b) => new Vector2(a.x-b.x,a.y-b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x,-a.y);
        public static Vector2 operator *(Vector2 a,Vector2 b) => new Vector2(a.x*b.x,a.y*b.y);
        public static Vector2 operator /(Vector2 a,Vector2 b) => new Vector2(a.x/b.x,a.y/b.y);
        public static Vector2 operator *(Vector2 a,float d) => new Vector2(a.x*d,a.y*d);
        public static Vector2 operator *(float d,Vector2 a) => new Vector2(a.x*d,a.y*d);
        public static Vector2 operator /(Vector2 a,float d) => new Vector2(a.x/d,a.y/d);
        public static bool operator ==(Vector2 a,Vector2 b) => (a-b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector2 a,Vector2 b) => !(a==b);

        public bool Equals(Vector2 o) => x==o.x && y==o.y;
        public override bool Equals(object o) => o is Vector2 v && Equals(v);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode()<<2);
        public override string ToString() => "(" + x.ToString("F2",CultureInfo.InvariantCulture) + ", " + y.ToString("F2",CultureInfo.InvariantCulture) + ")";
    }
}
