/*
 * Lets a decree item be dragged out of a scrollable list while a separate follower object trails
 * it. Start routes the EventTrigger's drag and scroll events here, passing scroll on to the
 * ScrollRect so the list still scrolls over items. DecreeUI hears of pickup, movement and dropoff;
 * DroppedCorrectly must be called before EndDrag to keep the new placement, otherwise the item
 * returns to its old parent and index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using I2.Loc;

public class DragableDecreeItem : MonoBehaviour
{
    private RectTransform m_DraggingPlane;
    public GameObject follower;

    public ScrollRect scrollRect;

    Transform startParent;
    Transform startParentContent;
    int startSiblingIndex;
    Vector2 grabOffset;
    bool dragging;
    bool droppedCorrectly;

    bool snapRequired;

    void Start()
    {
        // The dragging plane is the parent at Start time, so later drags still map the pointer
        // onto that original rect.
        m_DraggingPlane = transform.parent.GetComponent<RectTransform>();

        EventTrigger trigger = GetComponent<EventTrigger>();

        // When a drag begins, run some code
        EventTrigger.Entry entryBeginDrag = new EventTrigger.Entry();
        entryBeginDrag.eventID = EventTriggerType.BeginDrag;
        entryBeginDrag.callback.AddListener((data) =>
        {
            OnBeginDrag((PointerEventData)data);
        });
        trigger.triggers.Add(entryBeginDrag);

        EventTrigger.Entry entryDrag = new EventTrigger.Entry();
        entryDrag.eventID = EventTriggerType.Drag;
        entryDrag.callback.AddListener((data) =>
        {
            OnDrag((PointerEventData)data);
        });
        trigger.triggers.Add(entryDrag);

        EventTrigger.Entry entryEndDrag = new EventTrigger.Entry();
        entryEndDrag.eventID = EventTriggerType.EndDrag;
        entryEndDrag.callback.AddListener((data) =>
        {
            EndDrag((PointerEventData)data);
        });
        trigger.triggers.Add(entryEndDrag);

        EventTrigger.Entry entryScroll = new EventTrigger.Entry();
        entryScroll.eventID = EventTriggerType.Scroll;
        entryScroll.callback.AddListener((data) =>
        {
            Scroll((PointerEventData)data);
        });
        trigger.triggers.Add(entryScroll);
    }

    public void Scroll(PointerEventData eventData)
    {
        scrollRect.OnScroll(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        DecreeUI.inst.PickupItem(this);

        startParent = transform.parent;
        startParentContent = follower.transform.parent;

        startSiblingIndex = transform.GetSiblingIndex();
        // Moves the item three levels up, keeping its world position, and puts the follower under
        // that same parent so both leave the list during the drag.
        transform.SetParent(transform.parent.parent.parent, true);
        follower.transform.SetParent(transform.parent, true);
        // Stores where in the item's rect the pointer hit; OnDrag subtracts it from the pointer
        // position.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out grabOffset);

        SfxSystem.inst.PlayFromBank("ui_pickup", Camera.main.transform.position);

        droppedCorrectly = false;
        dragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, eventData.position - grabOffset, eventData.pressEventCamera, out globalMousePos))
        {
            transform.position = globalMousePos;
        }

        DecreeUI.inst.Dragging(eventData);
    }

    public void EndDrag(PointerEventData eventData)
    {
        // Ignores calls when no drag is active, so a second EndDrag does nothing.
        if (!dragging)
        {
            return;
        }

        if (!droppedCorrectly)
        {
            transform.SetParent(startParent);
            transform.SetSiblingIndex(startSiblingIndex);
        }

        // A null eventData ends the drag without the drop sound.
        if (eventData != null)
        {
            SfxSystem.inst.PlayFromBank("ui_drop", Camera.main.transform.position);
        }

        // The follower always returns to its starting content parent, even after a correct drop.
        follower.transform.SetParent(startParentContent);

        DecreeUI.inst.DropoffItem();

        dragging = false;
    }
    
    public void DroppedCorrectly()
    {
        droppedCorrectly = true;
    }

    void Update()
    {
        if (dragging)
        {
            follower.transform.position = transform.position;
        }
        else
        {
            // Unscaled time keeps the follower gliding at 10 units per second even when the time
            // scale is zero.
            follower.transform.position = Vector3.MoveTowards(follower.transform.position, transform.position, Time.unscaledDeltaTime * 10);
        }
    }

    void LateUpdate()
    {
        if (snapRequired)
        {
            snapRequired = false;
            follower.transform.position = transform.position;
        }
    }

    /// <summary>
    /// Defers the jump to LateUpdate, after Update's glide, so the follower lands on the item that
    /// frame.
    /// </summary>
    public void SnapPosition()
    {
        snapRequired = true;
    }

    void OnEnable()
    {
        // Starts the follower on the item so it doesn't glide in from an old position.
        follower.transform.position = transform.position;
        follower.SetActive(true);
    }

    void OnDisable()
    {
        follower.SetActive(false);
    }
}
