// Stand-in for the engine's UnityEngine.Camera: a perspective (or orthographic) camera from its transform; renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> live = new List<Camera>();
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
        public bool orthographic;
        public RenderTexture targetTexture;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => live.Find(c => c.gameObject.tag == "MainCamera");
        /// <summary>The camera rendering now: none, as nothing renders.</summary>
        public static Camera current => null;
        public static Camera[] allCameras => live.ToArray();
        void OnEnable() => live.Add(this);
        void OnDisable() => live.Remove(this);
        internal static void Reset() => live.Clear();

        public void Render() { }

        // Half height and width of the view at depth z (1 for a perspective camera's direction).
        Vector2 Half(float z)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 h = Half(l.z);
            return new Vector3((l.x / h.x + 1) * 0.5f, (l.y / h.y + 1) * 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 h = Half(v.z);
            return transform.position + transform.rotation * new Vector3((2 * v.x - 1) * h.x, (2 * v.y - 1) * h.y, v.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        // A ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 v = ScreenToViewportPoint(pos);
            if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }
}
