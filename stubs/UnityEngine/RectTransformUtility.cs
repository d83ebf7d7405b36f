// Stand-in for the engine's UnityEngine.RectTransformUtility: screen points onto a UI rectangle's plane.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // With no camera (an overlay canvas) the ray runs straight into the screen, as the engine does.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
            bool hit = plane.Raycast(ray, out float d);
            worldPoint = hit ? ray.GetPoint(d) : Vector3.zero;
            return hit;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            bool hit = ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 w);
            localPoint = hit ? (Vector2)rect.InverseTransformPoint(w) : Vector2.zero;
            return hit;
        }
    }
}
