// Stand-in for the engine's UnityEngine.EventSystems.EventSystem: the selected UI object and the one under the pointer (the host moves and clicks the pointer).
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current
        {
            get { if (s_Current == null) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>(); return s_Current; }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject { get; private set; }
        // The UI object under the pointer, null when none.
        public GameObject pointerOver { get; private set; }

        public bool IsPointerOverGameObject() { return pointerOver != null; }
        public bool IsPointerOverGameObject(int pointerId) { return pointerOver != null; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            BaseEventData data = new BaseEventData(this);
            if (currentSelectedGameObject != null) ExecuteEvents.Execute(currentSelectedGameObject, data, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            if (selected != null) ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }

        // The host's pointer: moves it onto go (null: off the UI), sending exit and enter events.
        public void SetPointerOver(GameObject go)
        {
            if (go == pointerOver) return;
            if (pointerOver != null) ExecuteEvents.ExecuteHierarchy(pointerOver, new PointerEventData(this), ExecuteEvents.pointerExitHandler);
            pointerOver = go;
            if (go != null) ExecuteEvents.ExecuteHierarchy(go, new PointerEventData(this), ExecuteEvents.pointerEnterHandler);
        }

        // The host's click on go: selects the interactable Selectable holding it (else clears the
        // selection), then sends the click to go or its nearest parent handling it; returns that object.
        public GameObject Click(GameObject go, Vector2 position)
        {
            Selectable s = go.GetComponentInParent<Selectable>();
            SetSelectedGameObject(s != null && s.IsInteractable() ? s.gameObject : null);
            PointerEventData data = new PointerEventData(this) { position = position, pressPosition = position };
            return ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
        }
    }
}
