// Stand-in for the engine's UnityEngine.UI.Scrollbar and ScrollRect: hold their scroll values, lay out nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        float m_Value;
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : UIBehaviour, IScrollHandler
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public float scrollSensitivity = 1f;
        public Vector2 velocity;
        float m_Vertical = 1f;
        public float verticalNormalizedPosition { get { return m_Vertical; } set { m_Vertical = Mathf.Clamp01(value); } }

        // Moves the content by the wheel delta (its y flipped: up is positive in the UI); no bounds: no layout.
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive()) return;
            Vector2 delta = data.scrollDelta;
            delta.y *= -1;
            if (vertical && !horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (horizontal && !vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            content.anchoredPosition += delta * scrollSensitivity;
        }
    }
}
