/*
 * Lets the player resize a UI panel's height by dragging a handle, or toggle it fully open or
 * closed by clicking. Start wires the handle's EventTrigger to the click and drag handlers, which
 * only set the target height or the shrink, expand and minMode flags. Update then animates toward
 * those targets, flips the SlideAnim direction and turns the arrow once the height passes the
 * midpoint. Beginning a drag clears the animation flags so the pointer alone sets the height.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragResizeHandle : MonoBehaviour
{
    public float minSize = 45f;

    public float maxSize = 400f;

    public float openCloseSnappiness = 20f;

    public RectTransform rectTransform;

    public EventTrigger eventTrigger;

    public RectTransform arrow;

    public SlideAnim anim;

    private bool shrink;

    private bool expand;

    private bool minMode;

    private Vector2 startSizeDelta;

    private Vector2 startPosition;

    /// <summary>
    /// Each entry casts BaseEventData to PointerEventData, which holds only because these four
    /// event types are raised with pointer data.
    /// </summary>
    private void Start()
    {
        EventTrigger.Entry entry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.BeginDrag
        };
        entry.callback.AddListener(delegate(BaseEventData data)
        {
            OnBeginDrag((PointerEventData)data);
        });
        eventTrigger.triggers.Add(entry);
        EventTrigger.Entry entry2 = new EventTrigger.Entry
        {
            eventID = EventTriggerType.Drag
        };
        entry2.callback.AddListener(delegate(BaseEventData data)
        {
            OnDrag((PointerEventData)data);
        });
        eventTrigger.triggers.Add(entry2);
        EventTrigger.Entry entry3 = new EventTrigger.Entry
        {
            eventID = EventTriggerType.EndDrag
        };
        entry3.callback.AddListener(delegate(BaseEventData data)
        {
            OnEndDrag((PointerEventData)data);
        });
        eventTrigger.triggers.Add(entry3);
        EventTrigger.Entry entry4 = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerClick
        };
        entry4.callback.AddListener(delegate(BaseEventData data)
        {
            OnClick((PointerEventData)data);
        });
        eventTrigger.triggers.Add(entry4);
    }

    private void OnClick(PointerEventData data)
    {
        // Compares the current height's position between minSize and maxSize with 0.5: past the
        // midpoint a click shrinks the panel, otherwise it expands. Clearing minMode stops
        // Update's slow pull to minSize from fighting the animation.
        startSizeDelta = rectTransform.sizeDelta;
        shrink = rectTransform.sizeDelta.y.Remap(minSize, maxSize, 0f, 1f) > 0.5f;
        expand = !shrink;
        expand = !shrink;
        minMode = false;
    }

    private void OnBeginDrag(PointerEventData data)
    {
        // Records the height the drag starts from, because OnDrag measures each frame from this
        // start rather than adding up per-frame deltas.
        startSizeDelta = rectTransform.sizeDelta;
        shrink = false;
        expand = false;
        minMode = false;
    }

    private void OnDrag(PointerEventData data)
    {
        // Both points use the press camera and the panel's own rect, so they share one local space
        // and only their y difference matters.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.pressPosition, data.pressEventCamera, out var localPoint);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.position, data.pressEventCamera, out var localPoint2);
        // Press y minus current y, so dragging down grows the panel. Example: press at local y
        // 100, pointer now at 60, start height 200 gives 240, which is then clamped to
        // minSize..maxSize. Width stays at its start value.
        float num = localPoint.y - localPoint2.y;
        Vector2 vector = new Vector2(startSizeDelta.x, Mathf.Clamp(startSizeDelta.y + num, minSize, maxSize));
        rectTransform.sizeDelta = vector;
    }

    private void OnEndDrag(PointerEventData data)
    {
        shrink = false;
        expand = false;
        // A drag that ends at the floor (within 0.001) enters minMode, so Update keeps the height
        // pinned to minSize even if MinSize changes it later.
        if (rectTransform.sizeDelta.y <= minSize + 0.001f)
        {
            minMode = true;
        }
    }

    public void MinSize(float minSize)
    {
        // Adds 18 to the passed value, so MinSize(30) sets a floor of 48.
        this.minSize = minSize + 18f;
    }

    private void Update()
    {
        if (minMode)
        {
            Vector2 sizeDelta = rectTransform.sizeDelta;
            // Moves 100 units per second on unscaled time toward minSize, in either direction, so
            // it keeps working while game time is paused.
            sizeDelta.y = Mathf.MoveTowards(sizeDelta.y, minSize, Time.unscaledDeltaTime * 100f);
            rectTransform.sizeDelta = sizeDelta;
        }
        if (shrink || expand)
        {
            Vector2 sizeDelta2 = rectTransform.sizeDelta;
            if (shrink)
            {
                // Each frame covers a fraction of the gap to a target set 10 units past the limit,
                // so the clamp below reaches the limit in finite time. Example: height 200,
                // minSize 45, dt 0.02, snappiness 20 gives 200 - 165 * 0.4 = 134.
                sizeDelta2.y -= (sizeDelta2.y - (minSize - 10f)) * Time.unscaledDeltaTime * openCloseSnappiness;
            }
            else
            {
                sizeDelta2.y += (maxSize + 10f - sizeDelta2.y) * Time.unscaledDeltaTime * openCloseSnappiness;
            }
            sizeDelta2.y = Mathf.Clamp(sizeDelta2.y, minSize, maxSize);
            // Reaching the floor ends the shrink and hands over to minMode. Reaching the ceiling
            // just stops the expand.
            if (shrink && sizeDelta2.y <= minSize + 0.001f)
            {
                shrink = false;
                minMode = true;
            }
            if (expand && sizeDelta2.y >= maxSize - 0.001f)
            {
                expand = false;
            }
            rectTransform.sizeDelta = sizeDelta2;
        }
        // Runs every frame whatever the flags say, so the slide animation and arrow follow the
        // height during a drag too.
        bool b = rectTransform.sizeDelta.y.Remap(minSize, maxSize, 0f, 1f) > 0.5f;
        anim.Play(b ? SlideAnim.PlayMode.Forward : SlideAnim.PlayMode.Reverse);
        int num = (b ? 180 : 0);
        // The arrow turns at up to 720 degrees per second between 0 and 180 on x, with z fixed at
        // -90.
        arrow.rotation = Quaternion.RotateTowards(arrow.rotation, Quaternion.Euler(num, 0f, -90f), Time.unscaledDeltaTime * 360f * 2f);
    }
}
