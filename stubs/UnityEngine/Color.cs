// Stand-in for the engine's UnityEngine.Color: an RGBA colour of floats with the engine's constants and math.
using System;
using System.Globalization;
namespace UnityEngine
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r,g,b,a;
        public Color(float r,float g,float b,float a) { this.r=r;this.g=g;this.b=b;this.a=a; }
        public Color(float r,float g,float b) { this.r=r;this.g=g;this.b=b;a=1f; }

        public static Color red => new Color(1,0,0,1);
        public static Color green => new Color(0,1,0,1);
        public static Color blue => new Color(0,0,1,1);
        public static Color white => new Color(1,1,1,1);
        public static Color black => new Color(0,0,0,1);
        public static Color yellow => new Color(1,0.92156863f,0.015686275f,1);
        public static Color cyan => new Color(0,1,1,1);
        public static Color magenta => new Color(1,0,1,1);
        public static Color gray => new Color(0.5f,0.5f,0.5f,1);
        public static Color grey => gray;
        public static Color clear => new Color(0,0,0,0);

        public float grayscale => 0.299f*r+0.587f*g+0.114f*b;
        public float maxColorComponent => Math.Max(Math.Max(r,g),b);

        public float this[int i]
        {
            get { switch (i) { case 0: return r; case 1: return g; case 2: return b; case 3: return a; default: throw new IndexOutOfRangeException("Invalid Color index(" + i + ")!"); } }
            set { switch (i) { case 0: r=value; break; case 1: g=value; break; case 2: b=value; break; case 3: a=value; break; default: throw new IndexOutOfRangeException("Invalid Color index(" + i + ")!"); } }
        }

        public static Color Lerp(Color x,Color y,float t) => LerpUnclamped(x,y,Mathf.Clamp01(t));
        public static Color LerpUnclamped(Color x,Color y,float t) => new Color(x.r+(y.r-x.r)*t,x.g+(y.g-x.g)*t,x.b+(y.b-x.b)*t,x.a+(y.a-x.a)*t);

        public static Color HSVToRGB(float h,float s,float v) => HSVToRGB(h,s,v,true);
        public static Color HSVToRGB(float h,float s,float v,bool hdr)
        {
            if (s == 0f) return new Color(v,v,v,1);
            float h6 = (h - (float)Math.Floor(h))*6f; int i = (int)Math.Floor(h6); float f = h6-i;
            float p = v*(1-s), q = v*(1-s*f), t = v*(1-s*(1-f));
            Color c;
            switch (i)
            {
                case 0: c = new Color(v,t,p); break;
                case 1: c = new Color(q,v,p); break;
                case 2: c = new Color(p,v,t); break;
                case 3: c = new Color(p,q,v); break;
                case 4: c = new Color(t,p,v); break;
                default: c = new Color(v,p,q); break;
            }
            if (!hdr) { c.r = Mathf.Clamp01(c.r); c.g = Mathf.Clamp01(c.g); c.b = Mathf.Clamp01(c.b); }
            return c;
        }
        public static void RGBToHSV(Color c,out float h,out float s,out float v)
        {
            float max = c.maxColorComponent, min = Math.Min(Math.Min(c.r,c.g),c.b), d = max-min;
            v = max; s = max > 0 ? d/max : 0;
            if (d <= 0) { h = 0; return; }
            if (max == c.r) h = (c.g-c.b)/d;
            else if (max == c.g) h = 2f+(c.b-c.r)/d;
            else h = 4f+(c.r-c.g)/d;
            h /= 6f; if (h < 0) h += 1f;
        }

        public static Color operator +(Color x,Color y) => new Color(x.r+y.r,x.g+y.g,x.b+y.b,x.a+y.a);
        public static Color operator -(Color x,Color y) => new Color(x.r-y.r,x.g-y.g,x.b-y.b,x.a-y.a);
        public static Color operator *(Color x,Color y) => new Color(x.r*y.r,x.g*y.g,x.b*y.b,x.a*y.a);
        public static Color operator *(Color x,float k) => new Color(x.r*k,x.g*k,x.b*k,x.a*k);
        public static Color operator *(float k,Color x) => x*k;
        public static Color operator /(Color x,float k) => new Color(x.r/k,x.g/k,x.b/k,x.a/k);
        public static bool operator ==(Color x,Color y) => (Vector4)x == (Vector4)y;
        public static bool operator !=(Color x,Color y) => !(x==y);
        public static implicit operator Vector4(Color c) => new Vector4(c.r,c.g,c.b,c.a);
        public static implicit operator Color(Vector4 v) => new Color(v.x,v.y,v.z,v.w);

        /// <summary>
        /// Components are compared with ==, so a colour holding NaN is never equal to itself here,
        /// whereas Unity compares them with float.Equals, which treats NaN as equal.
        /// </summary>
        public bool Equals(Color o) => r==o.r && g==o.g && b==o.b && a==o.a;
        public override bool Equals(object o) => o is Color c && Equals(c);
        public override int GetHashCode() => ((Vector4)this).GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture,"RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})",r,g,b,a);
    }

    // Stand-in for the engine's UnityEngine.Color32: an RGBA colour of bytes.
    [Serializable]
    public struct Color32
    {
        public byte r,g,b,a;
        public Color32(byte r,byte g,byte b,byte a) { this.r=r;this.g=g;this.b=b;this.a=a; }
        static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f)*255f);
        public static implicit operator Color32(Color c) => new Color32(B(c.r),B(c.g),B(c.b),B(c.a));
        public static implicit operator Color(Color32 c) => new Color(c.r/255f,c.g/255f,c.b/255f,c.a/255f);
        public override string ToString() => string.Format("RGBA({0}, {1}, {2}, {3})",r,g,b,a);
    }
}
