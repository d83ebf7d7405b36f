// Stand-in for the engine's UnityEngine.Ray: an origin and a unit direction.
using System.Globalization;
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 o,d;
        public Ray(Vector3 origin,Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get => o; set => o = value; }
        public Vector3 direction { get => d; set => d = value.normalized; }
        public Vector3 GetPoint(float distance) => o+d*distance;
        public override string ToString() => "Origin: " + o + ", Dir: " + d;
    }
}
