// Stand-in for the engine's UnityEngine.RectTransform: a UI transform holding its anchors, pivot and size; no layout.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition { get => new Vector2(localPosition.x, localPosition.y); set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        // Corners in local space: bottom left, top left, top right, bottom right.
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            float x = -pivot.x * sizeDelta.x, y = -pivot.y * sizeDelta.y;
            fourCornersArray[0] = new Vector3(x, y, 0);
            fourCornersArray[1] = new Vector3(x, y + sizeDelta.y, 0);
            fourCornersArray[2] = new Vector3(x + sizeDelta.x, y + sizeDelta.y, 0);
            fourCornersArray[3] = new Vector3(x + sizeDelta.x, y, 0);
        }
    }
}
