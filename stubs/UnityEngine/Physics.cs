// Stand-in for the engine's UnityEngine.Physics: ray queries against the enabled colliders of the live scene.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1<<2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0f,-9.81f,0f);

        // Every hit within maxDistance on the layers of layerMask, nearest first.
        static List<RaycastHit> Hits(Ray ray,float maxDistance,int layerMask)
        {
            List<RaycastHit> l = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1<<c.gameObject.layer)) != 0 && c.Cast(ray,maxDistance,out RaycastHit h)) l.Add(h);
            // Results are sorted nearest first here, while Unity returns RaycastAll and
            // RaycastNonAlloc hits in no set order.
            l.Sort((a,b) => a.distance.CompareTo(b.distance));
            return l;
        }

        public static bool Raycast(Ray ray,out RaycastHit hitInfo,float maxDistance = Mathf.Infinity,int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> l = Hits(ray,maxDistance,layerMask);
            hitInfo = l.Count > 0 ? l[0] : default;
            return l.Count > 0;
        }
        public static bool Raycast(Ray ray,float maxDistance = Mathf.Infinity,int layerMask = DefaultRaycastLayers) => Raycast(ray,out RaycastHit _,maxDistance,layerMask);
        public static bool Raycast(Vector3 origin,Vector3 direction,out RaycastHit hitInfo,float maxDistance = Mathf.Infinity,int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin,direction),out hitInfo,maxDistance,layerMask);
        public static RaycastHit[] RaycastAll(Ray ray,float maxDistance = Mathf.Infinity,int layerMask = DefaultRaycastLayers) => Hits(ray,maxDistance,layerMask).ToArray();
        public static int RaycastNonAlloc(Ray ray,RaycastHit[] results,float maxDistance = Mathf.Infinity,int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> l = Hits(ray,maxDistance,layerMask);
            int n = Math.Min(l.Count,results.Length);
            l.CopyTo(0,results,0,n);
            return n;
        }
    }
}
