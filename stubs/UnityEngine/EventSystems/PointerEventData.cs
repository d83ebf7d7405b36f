// Stand-in for the engine's UnityEngine.EventSystems event data: what a pointer event carries.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public readonly EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, pressPosition, scrollDelta;
        public Camera pressEventCamera;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
