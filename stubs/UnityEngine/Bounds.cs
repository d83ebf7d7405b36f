// Stand-in for the engine's UnityEngine.Bounds: an axis-aligned box.
using System;
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center,Vector3 size) { this.center = center; extents = size*0.5f; }

        public Vector3 size { get => extents*2f; set => extents = value*0.5f; }
        public Vector3 min { get => center-extents; set => SetMinMax(value,max); }
        public Vector3 max { get => center+extents; set => SetMinMax(min,value); }
        public void SetMinMax(Vector3 mn,Vector3 mx) { extents = (mx-mn)*0.5f; center = mn+extents; }

        public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
        public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min,p),Vector3.Max(max,p));
        public void Encapsulate(Bounds b) { Encapsulate(b.center-b.extents); Encapsulate(b.center+b.extents); }
        public void Expand(float amount) => extents += new Vector3(amount,amount,amount)*0.5f;
        public void Expand(Vector3 amount) => extents += amount*0.5f;
        public bool Intersects(Bounds b) { Vector3 a0 = min, a1 = max, b0 = b.min, b1 = b.max; return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z; }
        public Vector3 ClosestPoint(Vector3 p) => Vector3.Min(Vector3.Max(p,min),max);
        public float SqrDistance(Vector3 p) => (ClosestPoint(p)-p).sqrMagnitude;

        public bool IntersectRay(Ray ray) => IntersectRay(ray,out float _);
        // Slab test; distance is negative when the ray starts inside.
        public bool IntersectRay(Ray ray,out float distance)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, a = min, b = max;
            for (int i=0;i<3;i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < a[i] || o[i] > b[i]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (a[i]-o[i])/d[i], t2 = (b[i]-o[i])/d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin,t1); tmax = Math.Min(tmax,t2);
            }
            if (tmax < tmin || tmax < 0f) { distance = 0f; return false; }
            distance = tmin > 0f ? tmin : -tmax;
            return true;
        }

        public static bool operator ==(Bounds a,Bounds b) => a.center == b.center && a.extents == b.extents;
        public static bool operator !=(Bounds a,Bounds b) => !(a==b);
        public override bool Equals(object o) => o is Bounds b && center.Equals(b.center) && extents.Equals(b.extents);
        public override int GetHashCode() => center.GetHashCode() ^ (extents.GetHashCode()<<2);
        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }
}
