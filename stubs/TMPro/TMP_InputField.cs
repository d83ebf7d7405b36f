// Stand-in for TextMesh Pro's TMP_InputField: an editable text raising its events on change, on selection and at the end of an edit.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent(), onSubmit = new SubmitEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        [SerializeField] string m_Text = "";
        bool m_Editing;

        public string text
        {
            get { return m_Text; }
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
        }

        // Selecting the field starts an edit; leaving it (deselect or deactivate) ends the edit.
        public override void OnSelect(BaseEventData eventData) { m_Editing = true; onSelect.Invoke(m_Text); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            if (EventSystem.current.currentSelectedGameObject != gameObject) Select();
            m_Editing = true;
        }

        public void DeactivateInputField()
        {
            if (!m_Editing) return;
            m_Editing = false;
            onEndEdit.Invoke(m_Text);
        }

        // While editing, takes the keys pressed this frame: a printable key adds its character (a letter
        // upper case with Shift held), Backspace removes the last one, Return submits and ends the edit.
        void LateUpdate()
        {
            if (!m_Editing) return;
            bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            string t = m_Text;
            for (int k = 32; k < 127; k++)
                if (Input.GetKeyDown((KeyCode)k)) t += shift ? char.ToUpperInvariant((char)k) : (char)k;
            if (Input.GetKeyDown(KeyCode.Backspace) && t.Length > 0) t = t.Substring(0, t.Length - 1);
            text = t;
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) { onSubmit.Invoke(m_Text); DeactivateInputField(); }
        }
    }
}
