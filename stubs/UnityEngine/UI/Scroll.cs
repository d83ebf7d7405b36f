// Stand-in for the engine's UnityEngine.UI.Scrollbar and ScrollRect: hold their scroll values, lay out nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value;
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : UIBehaviour, IScrollHandler
    {
        public RectTransform content;
        public Vector2 velocity;
        float m_Vertical = 1f;
        public float verticalNormalizedPosition { get { return m_Vertical; } set { m_Vertical = Mathf.Clamp01(value); } }

        public override bool IsActive() { return base.IsActive() && content != null; }

        // Moves the content by the wheel delta (its y flipped: up is positive in the UI); no bounds: no layout.
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive()) return;
            content.anchoredPosition += new Vector2(data.scrollDelta.x, -data.scrollDelta.y);
        }
    }
}
