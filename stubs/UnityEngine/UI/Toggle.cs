// Stand-in for the engine's UnityEngine.UI.Toggle: an on/off switch raising onValueChanged when it changes; one turned on turns
// the others of its group off.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public ToggleGroup group;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group != null) foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t != this && t.group == group) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable() && (!isOn || group == null || group.allowSwitchOff)) isOn = !isOn;
        }
    }
}
