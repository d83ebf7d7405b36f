// Stand-in for the engine's UnityEngine.UI layout components: a horizontal or vertical group places its children in a
// row or column; the others hold their settings and lay out nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutGroup : UIBehaviour { }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        // Each frame the active children stand side by side from the group's upper left corner, each in a slot of its own
        // size, top down in a vertical group, left to right in a horizontal one.
        void LateUpdate()
        {
            RectTransform r = (RectTransform)transform;
            float x = -r.pivot.x * r.sizeDelta.x, y = (1 - r.pivot.y) * r.sizeDelta.y;
            for (int i = 0; i < r.childCount; i++)
                if (r.GetChild(i) is RectTransform c && c.gameObject.activeSelf)
                {
                    c.localPosition = new Vector3(x + c.pivot.x * c.sizeDelta.x, y - (1 - c.pivot.y) * c.sizeDelta.y, c.localPosition.z);
                    if (this is VerticalLayoutGroup) y -= c.sizeDelta.y; else x += c.sizeDelta.x;
                }
        }
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }
    public class ContentSizeFitter : UIBehaviour { }
    public class RectMask2D : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }

    public static class LayoutRebuilder
    {
        // No layout: nothing to rebuild.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
