// Stand-in for the engine's UnityEngine.Matrix4x4: a real 4x4 transform matrix (mRC = row R, column C).
using System;
using System.Globalization;
namespace UnityEngine
{
    /// <summary>
    /// Fewer members than the engine's type: determinant, isIdentity, LookAt, Ortho, Frustum and
    /// ValidTRS are absent.
    /// </summary>
    [Serializable]
    public struct Matrix4x4 : IEquatable<Matrix4x4>
    {
        public float m00,m10,m20,m30, m01,m11,m21,m31, m02,m12,m22,m32, m03,m13,m23,m33;

        public Matrix4x4(Vector4 c0,Vector4 c1,Vector4 c2,Vector4 c3)
        {
            m00=c0.x;m10=c0.y;m20=c0.z;m30=c0.w; m01=c1.x;m11=c1.y;m21=c1.z;m31=c1.w;
            m02=c2.x;m12=c2.y;m22=c2.z;m32=c2.w; m03=c3.x;m13=c3.y;m23=c3.z;m33=c3.w;
        }

        public float this[int row,int col] { get => this[row+col*4]; set => this[row+col*4] = value; }
        public float this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                    case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                    case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                    case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (i)
                {
                    case 0: m00=value; break; case 1: m10=value; break; case 2: m20=value; break; case 3: m30=value; break;
                    case 4: m01=value; break; case 5: m11=value; break; case 6: m21=value; break; case 7: m31=value; break;
                    case 8: m02=value; break; case 9: m12=value; break; case 10: m22=value; break; case 11: m32=value; break;
                    case 12: m03=value; break; case 13: m13=value; break; case 14: m23=value; break; case 15: m33=value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        public static Matrix4x4 zero => new Matrix4x4();
        public static Matrix4x4 identity => new Matrix4x4 { m00=1, m11=1, m22=1, m33=1 };

        public Vector4 GetColumn(int i) => new Vector4(this[0,i],this[1,i],this[2,i],this[3,i]);
        public Vector4 GetRow(int i) => new Vector4(this[i,0],this[i,1],this[i,2],this[i,3]);
        public void SetColumn(int i,Vector4 v) { this[0,i]=v.x; this[1,i]=v.y; this[2,i]=v.z; this[3,i]=v.w; }
        public void SetRow(int i,Vector4 v) { this[i,0]=v.x; this[i,1]=v.y; this[i,2]=v.z; this[i,3]=v.w; }
        public Vector3 GetPosition() => new Vector3(m03,m13,m23);
        public Quaternion GetRotation() => rotation;
        public Vector3 lossyScale => new Vector3(((Vector3)GetColumn(0)).magnitude,((Vector3)GetColumn(1)).magnitude,((Vector3)GetColumn(2)).magnitude);

        // The rotation part (scale divided out).
        public Quaternion rotation
        {
            get
            {
                Vector3 s = lossyScale;
                float a00=m00/s.x,a10=m10/s.x,a20=m20/s.x, a01=m01/s.y,a11=m11/s.y,a21=m21/s.y, a02=m02/s.z,a12=m12/s.z,a22=m22/s.z;
                float tr = a00+a11+a22; Quaternion q;
                if (tr > 0) { float k = (float)Math.Sqrt(tr+1f)*2f; q = new Quaternion((a21-a12)/k,(a02-a20)/k,(a10-a01)/k,0.25f*k); }
                else if (a00 > a11 && a00 > a22) { float k = (float)Math.Sqrt(1f+a00-a11-a22)*2f; q = new Quaternion(0.25f*k,(a01+a10)/k,(a02+a20)/k,(a21-a12)/k); }
                else if (a11 > a22) { float k = (float)Math.Sqrt(1f+a11-a00-a22)*2f; q = new Quaternion((a01+a10)/k,0.25f*k,(a12+a21)/k,(a02-a20)/k); }
                else { float k = (float)Math.Sqrt(1f+a22-a00-a11)*2f; q = new Quaternion((a02+a20)/k,(a12+a21)/k,0.25f*k,(a10-a01)/k); }
                return q.normalized;
            }
        }

        public static Matrix4x4 Translate(Vector3 v) { Matrix4x4 m = identity; m.m03=v.x; m.m13=v.y; m.m23=v.z; return m; }
        public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4 { m00=v.x, m11=v.y, m22=v.z, m33=1 };
        public static Matrix4x4 Rotate(Quaternion q)
        {
            float x=q.x,y=q.y,z=q.z,w=q.w;
            return new Matrix4x4 {
                m00=1-2*(y*y+z*z), m01=2*(x*y-z*w),   m02=2*(x*z+y*w),
                m10=2*(x*y+z*w),   m11=1-2*(x*x+z*z), m12=2*(y*z-x*w),
                m20=2*(x*z-y*w),   m21=2*(y*z+x*w),   m22=1-2*(x*x+y*y), m33=1 };
        }
        public static Matrix4x4 TRS(Vector3 pos,Quaternion q,Vector3 s)
        {
            Matrix4x4 m = Rotate(q);
            m.m00*=s.x; m.m10*=s.x; m.m20*=s.x; m.m01*=s.y; m.m11*=s.y; m.m21*=s.y; m.m02*=s.z; m.m12*=s.z; m.m22*=s.z;
            m.m03=pos.x; m.m13=pos.y; m.m23=pos.z;
            return m;
        }
        public void SetTRS(Vector3 pos,Quaternion q,Vector3 s) { this = TRS(pos,q,s); }

        // OpenGL-style projection, as the engine builds it (view space looks down -z).
        public static Matrix4x4 Perspective(float fov,float aspect,float zNear,float zFar)
        {
            float cot = 1f/(float)Math.Tan(fov*Mathf.Deg2Rad/2f);
            return new Matrix4x4 { m00=cot/aspect, m11=cot, m22=(zFar+zNear)/(zNear-zFar), m23=2f*zFar*zNear/(zNear-zFar), m32=-1f };
        }

        public Matrix4x4 transpose { get { Matrix4x4 r = new Matrix4x4(); for (int i=0;i<4;i++) for (int j=0;j<4;j++) r[i,j]=this[j,i]; return r; } }

        // Gauss-Jordan elimination with partial pivoting; zero for a singular matrix.
        public Matrix4x4 inverse
        {
            get
            {
                Matrix4x4 a = this, r = identity;
                for (int c=0;c<4;c++)
                {
                    int p = c;
                    for (int i=c+1;i<4;i++) if (Math.Abs(a[i,c]) > Math.Abs(a[p,c])) p = i;
                    if (Math.Abs(a[p,c]) < 1e-12f) return zero;
                    if (p != c) for (int j=0;j<4;j++) { float t=a[c,j]; a[c,j]=a[p,j]; a[p,j]=t; t=r[c,j]; r[c,j]=r[p,j]; r[p,j]=t; }
                    float d = a[c,c];
                    for (int j=0;j<4;j++) { a[c,j]/=d; r[c,j]/=d; }
                    for (int i=0;i<4;i++)
                    {
                        if (i == c) continue;
                        float f = a[i,c];
                        if (f != 0) for (int j=0;j<4;j++) { a[i,j]-=f*a[c,j]; r[i,j]-=f*r[c,j]; }
                    }
                }
                return r;
            }
        }
        public static Matrix4x4 Inverse(Matrix4x4 m) => m.inverse;

        public Vector3 MultiplyPoint(Vector3 p)
        {
            Vector3 r = MultiplyPoint3x4(p);
            float w = m30*p.x+m31*p.y+m32*p.z+m33;
            return r/w;
        }
        public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(m00*p.x+m01*p.y+m02*p.z+m03, m10*p.x+m11*p.y+m12*p.z+m13, m20*p.x+m21*p.y+m22*p.z+m23);
        public Vector3 MultiplyVector(Vector3 v) => new Vector3(m00*v.x+m01*v.y+m02*v.z, m10*v.x+m11*v.y+m12*v.z, m20*v.x+m21*v.y+m22*v.z);

        public static Matrix4x4 operator *(Matrix4x4 a,Matrix4x4 b)
        {
            Matrix4x4 r = new Matrix4x4();
            for (int i=0;i<4;i++) for (int j=0;j<4;j++) r[i,j] = a[i,0]*b[0,j]+a[i,1]*b[1,j]+a[i,2]*b[2,j]+a[i,3]*b[3,j];
            return r;
        }
        public static Vector4 operator *(Matrix4x4 m,Vector4 v) => new Vector4(
            m.m00*v.x+m.m01*v.y+m.m02*v.z+m.m03*v.w, m.m10*v.x+m.m11*v.y+m.m12*v.z+m.m13*v.w,
            m.m20*v.x+m.m21*v.y+m.m22*v.z+m.m23*v.w, m.m30*v.x+m.m31*v.y+m.m32*v.z+m.m33*v.w);
        /// <summary>
        /// Compares all sixteen floats exactly, while the engine's == compares column by column as
        /// Vector4 values, which count as equal within a tiny distance, so matrices the engine
        /// calls equal can differ here.
        /// </summary>
        public static bool operator ==(Matrix4x4 a,Matrix4x4 b) => a.Equals(b);
        public static bool operator !=(Matrix4x4 a,Matrix4x4 b) => !a.Equals(b);

        public bool Equals(Matrix4x4 o) { for (int i=0;i<16;i++) if (this[i] != o[i]) return false; return true; }
        public override bool Equals(object o) => o is Matrix4x4 m && Equals(m);
        public override int GetHashCode() => GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode()<<2) ^ (GetColumn(2).GetHashCode()>>2) ^ (GetColumn(3).GetHashCode()>>1);
        public override string ToString()
        {
            string s = "";
            for (int i=0;i<4;i++) s += string.Format(CultureInfo.InvariantCulture,"{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n",this[i,0],this[i,1],this[i,2],this[i,3]);
            return s;
        }
    }
}
