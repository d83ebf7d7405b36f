// Stand-in for the engine's UnityEngine.Quaternion: real rotations (left-handed, Euler order Z, X, Y).
using System;
using System.Globalization;
namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x,y,z,w;
        public Quaternion(float x,float y,float z,float w) { this.x=x;this.y=y;this.z=z;this.w=w; }

        public static Quaternion identity => new Quaternion(0,0,0,1);

        public float this[int i]
        {
            get { switch (i) { case 0: return x; case 1: return y; case 2: return z; case 3: return w; default: throw new IndexOutOfRangeException("Invalid Quaternion index!"); } }
            set { switch (i) { case 0: x=value; break; case 1: y=value; break; case 2: z=value; break; case 3: w=value; break; default: throw new IndexOutOfRangeException("Invalid Quaternion index!"); } }
        }

        public static float Dot(Quaternion a,Quaternion b) => a.x*b.x+a.y*b.y+a.z*b.z+a.w*b.w;
        public static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(Dot(q,q));
            return m < Mathf.Epsilon ? identity : new Quaternion(q.x/m,q.y/m,q.z/m,q.w/m);
        }
        public Quaternion normalized => Normalize(this);
        public void Normalize() { this = Normalize(this); }
        public void Set(float nx,float ny,float nz,float nw) { x=nx;y=ny;z=nz;w=nw; }

        public static Quaternion Inverse(Quaternion q) { float n = Dot(q,q); return new Quaternion(-q.x/n,-q.y/n,-q.z/n,q.w/n); }

        public static Quaternion AngleAxis(float angle,Vector3 axis)
        {
            axis = axis.normalized;
            double h = angle*Mathf.Deg2Rad*0.5; float s = (float)Math.Sin(h);
            return new Quaternion(axis.x*s,axis.y*s,axis.z*s,(float)Math.Cos(h));
        }
        public void ToAngleAxis(out float angle,out Vector3 axis)
        {
            Quaternion q = Normalize(this);
            angle = 2f*(float)Math.Acos(Mathf.Clamp(q.w,-1f,1f))*Mathf.Rad2Deg;
            float s = (float)Math.Sqrt(Math.Max(0f,1f-q.w*q.w));
            axis = s < 1e-6f ? Vector3.right : new Vector3(q.x/s,q.y/s,q.z/s);
        }

        // Rotates z degrees around z, then x around x, then y around y.
        public static Quaternion Euler(float x,float y,float z) => AngleAxis(y,Vector3.up)*AngleAxis(x,Vector3.right)*AngleAxis(z,Vector3.forward);
        public static Quaternion Euler(Vector3 e) => Euler(e.x,e.y,e.z);

        public Vector3 eulerAngles
        {
            get
            {
                Matrix4x4 m = Matrix4x4.Rotate(this);
                float sx = -m.m12, ex, ey, ez;
                if (Math.Abs(sx) < 0.99999f)
                {
                    ex = (float)Math.Asin(sx); ey = (float)Math.Atan2(m.m02,m.m22); ez = (float)Math.Atan2(m.m10,m.m11);
                }
                else
                {
                    ex = (float)(Math.PI/2*Math.Sign(sx)); ey = (float)Math.Atan2(-m.m20,m.m00); ez = 0;
                }
                return new Vector3(Wrap360(ex*Mathf.Rad2Deg),Wrap360(ey*Mathf.Rad2Deg),Wrap360(ez*Mathf.Rad2Deg));
            }
            set { this = Euler(value); }
        }
        static float Wrap360(float a) { a %= 360f; return a < 0 ? a+360f : a+0f; }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward,Vector3.up);
        public static Quaternion LookRotation(Vector3 forward,Vector3 up)
        {
            Vector3 f = forward.normalized;
            // A zero forward vector gives identity without the message Unity logs when the viewing
            // vector is zero.
            if (f == Vector3.zero) return identity;
            Vector3 r = Vector3.Cross(up,f);
            if (r.sqrMagnitude < 1e-12f) return FromToRotation(Vector3.forward,f);
            r = r.normalized;
            return new Matrix4x4(r,Vector3.Cross(f,r),f,new Vector4(0,0,0,1)).rotation;
        }
        public void SetLookRotation(Vector3 view,Vector3 up) { this = LookRotation(view,up); }

        public static Quaternion FromToRotation(Vector3 from,Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            float d = Vector3.Dot(a,b);
            if (d < -0.999999f)
            {
                Vector3 axis = Vector3.Cross(Vector3.right,a);
                if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up,a);
                return AngleAxis(180f,axis);
            }
            Vector3 c = Vector3.Cross(a,b);
            return Normalize(new Quaternion(c.x,c.y,c.z,1f+d));
        }
        public void SetFromToRotation(Vector3 from,Vector3 to) { this = FromToRotation(from,to); }

        public static float Angle(Quaternion a,Quaternion b)
        {
            float d = Math.Min(Math.Abs(Dot(a,b)),1f);
            return d > 0.999999f ? 0f : (float)Math.Acos(d)*2f*Mathf.Rad2Deg;
        }

        public static Quaternion Slerp(Quaternion a,Quaternion b,float t) => SlerpUnclamped(a,b,Mathf.Clamp01(t));
        public static Quaternion SlerpUnclamped(Quaternion a,Quaternion b,float t)
        {
            float d = Dot(a,b);
            if (d < 0) { d = -d; b = new Quaternion(-b.x,-b.y,-b.z,-b.w); }
            if (d > 0.9995f) return LerpUnclamped(a,b,t);
            double th = Math.Acos(d), s = Math.Sin(th);
            float wa = (float)(Math.Sin((1-t)*th)/s), wb = (float)(Math.Sin(t*th)/s);
            return new Quaternion(a.x*wa+b.x*wb,a.y*wa+b.y*wb,a.z*wa+b.z*wb,a.w*wa+b.w*wb);
        }
        public static Quaternion Lerp(Quaternion a,Quaternion b,float t) => LerpUnclamped(a,b,Mathf.Clamp01(t));
        public static Quaternion LerpUnclamped(Quaternion a,Quaternion b,float t)
        {
            if (Dot(a,b) < 0) b = new Quaternion(-b.x,-b.y,-b.z,-b.w);
            return Normalize(new Quaternion(a.x+(b.x-a.x)*t,a.y+(b.y-a.y)*t,a.z+(b.z-a.z)*t,a.w+(b.w-a.w)*t));
        }
        public static Quaternion RotateTowards(Quaternion from,Quaternion to,float maxDegreesDelta)
        {
            float angle = Angle(from,to);
            return angle == 0f ? to : SlerpUnclamped(from,to,Math.Min(1f,maxDegreesDelta/angle));
        }

        public static Quaternion operator *(Quaternion a,Quaternion b) => new Quaternion(
            a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y,
            a.w*b.y+a.y*b.w+a.z*b.x-a.x*b.z,
            a.w*b.z+a.z*b.w+a.x*b.y-a.y*b.x,
            a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
        public static Vector3 operator *(Quaternion q,Vector3 v)
        {
            Vector3 u = new Vector3(q.x,q.y,q.z);
            Vector3 t = 2f*Vector3.Cross(u,v);
            return v+q.w*t+Vector3.Cross(u,t);
        }
        public static bool operator ==(Quaternion a,Quaternion b) => Dot(a,b) > 0.999999f;
        public static bool operator !=(Quaternion a,Quaternion b) => !(a==b);

        /// <summary>
        /// This compares with ==, so a NaN component makes a quaternion unequal even to itself,
        /// while Unity uses float.Equals, which counts NaN as equal.
        /// </summary>
        public bool Equals(Quaternion o) => x==o.x && y==o.y && z==o.z && w==o.w;
        public override bool Equals(object o) => o is Quaternion q && Equals(q);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode()<<2) ^ (z.GetHashCode()>>2) ^ (w.GetHashCode()>>1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture,"({0:F5}, {1:F5}, {2:F5}, {3:F5})",x,y,z,w);
    }
}
