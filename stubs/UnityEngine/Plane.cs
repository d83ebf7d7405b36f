// Stand-in for the engine's UnityEngine.Plane: a unit normal and the distance from the origin.
namespace UnityEngine
{
    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        public Plane(Vector3 inNormal,Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal,inPoint); }
        public Plane(Vector3 inNormal,float d) { normal = inNormal.normalized; distance = d; }
        public Plane(Vector3 a,Vector3 b,Vector3 c) : this(Vector3.Cross(b-a,c-a),a) { }

        public float GetDistanceToPoint(Vector3 p) => Vector3.Dot(normal,p)+distance;
        public bool GetSide(Vector3 p) => GetDistanceToPoint(p) > 0f;
        public Vector3 ClosestPointOnPlane(Vector3 p) => p-normal*GetDistanceToPoint(p);

        // enter is the distance along the ray; false (enter 0 when parallel) if the plane is behind or parallel.
        public bool Raycast(Ray ray,out float enter)
        {
            float vdot = Vector3.Dot(ray.direction,normal), ndot = -Vector3.Dot(ray.origin,normal)-distance;
            if (Mathf.Approximately(vdot,0f)) { enter = 0f; return false; }
            enter = ndot/vdot;
            return enter > 0f;
        }
    }
}
