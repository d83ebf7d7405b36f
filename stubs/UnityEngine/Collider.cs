// Stand-in for the engine's colliders: shapes placed by their transform that rays can hit.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        // This collider's shape in its own space, as a box; the shapes that are not boxes override Cast.
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero,Vector3.one);
        internal Matrix4x4 ToWorld => Matrix4x4.TRS(transform.position,transform.rotation,transform.lossyScale);

        // Nearest entry of the ray within maxDistance; a ray starting inside misses, as in the engine.
        internal virtual bool Cast(Ray ray,float maxDistance,out RaycastHit hit)
        {
            hit = default;
            Matrix4x4 m = ToWorld, inv = m.inverse;
            Vector3 lo = inv.MultiplyPoint3x4(ray.origin);
            Ray local = new Ray(lo,inv.MultiplyVector(ray.direction));
            Bounds b = LocalBox;
            if (!b.IntersectRay(local,out float d) || d < 0f) return false;
            Vector3 lp = local.GetPoint(d), q = lp-b.center, n = Vector3.zero;
            int axis = 0; float best = -1f;
            for (int i=0;i<3;i++) { float f = b.extents[i] > 0f ? System.Math.Abs(q[i])/b.extents[i] : 0f; if (f > best) { best = f; axis = i; } }
            n[axis] = q[axis] < 0f ? -1f : 1f;
            Vector3 s = transform.lossyScale;
            return Hit(ray,m.MultiplyPoint3x4(lp),transform.rotation*new Vector3(n.x/s.x,n.y/s.y,n.z/s.z),maxDistance,out hit);
        }

        internal bool Hit(Ray ray,Vector3 point,Vector3 normal,float maxDistance,out RaycastHit hit)
        {
            float d = Vector3.Distance(ray.origin,point);
            hit = new RaycastHit { point = point, normal = normal.normalized, distance = d, collider = this };
            return d <= maxDistance;
        }

        public bool Raycast(Ray ray,out RaycastHit hitInfo,float maxDistance) { hitInfo = default; return enabled && Cast(ray,maxDistance,out hitInfo); }
    }

    // Stand-in for the engine's UnityEngine.BoxCollider: a box of size around center.
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center,size);
    }

    // Stand-in for the engine's UnityEngine.CapsuleCollider: taken as the box around the capsule.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Bounds LocalBox { get { Vector3 s = Vector3.one*(2f*radius); s[direction] = Mathf.Max(height,2f*radius); return new Bounds(center,s); } }
    }

    // Stand-in for the engine's UnityEngine.MeshCollider: taken as the bounds of its mesh (a unit box without one).
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override Bounds LocalBox => sharedMesh != null ? sharedMesh.bounds : base.LocalBox;
    }

    // Stand-in for the engine's UnityEngine.SphereCollider: a sphere scaled by the largest axis of its transform.
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override bool Cast(Ray ray,float maxDistance,out RaycastHit hit)
        {
            hit = default;
            Vector3 s = transform.lossyScale, c = ToWorld.MultiplyPoint3x4(center), oc = ray.origin-c;
            float r = radius*Mathf.Max(Mathf.Abs(s.x),Mathf.Max(Mathf.Abs(s.y),Mathf.Abs(s.z)));
            float b = Vector3.Dot(oc,ray.direction), cc = oc.sqrMagnitude-r*r, disc = b*b-cc;
            if (cc <= 0f || b > 0f || disc < 0f) return false;
            Vector3 p = ray.GetPoint(-b-Mathf.Sqrt(disc));
            return Hit(ray,p,p-c,maxDistance,out hit);
        }
    }
}
