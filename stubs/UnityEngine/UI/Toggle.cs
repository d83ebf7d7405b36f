// Stand-in for the engine's UnityEngine.UI.Toggle: an on/off switch raising onValueChanged when it changes; in an active
// group, turned on it turns the group's others off, and the group's last one on stays on unless the group allows none.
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
                if (group != null && group.isActiveAndEnabled && IsActive() && (m_IsOn || !group.AnyTogglesOn() && !group.allowSwitchOff))
                {
                    m_IsOn = true;
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }
}
