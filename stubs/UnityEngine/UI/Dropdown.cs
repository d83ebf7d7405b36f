// Stand-in for the engine's UnityEngine.UI.Dropdown (and the base TMPro's TMP_Dropdown shares): a list of options and the chosen index.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class DropdownBase<TOption> : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<TOption> options = new List<TOption>();
        [SerializeField] int m_Value;

        // Kept within the options; raises onValueChanged when it changes.
        public int value
        {
            get { return m_Value; }
            // Unlike Unity, which also refreshes the caption text and image, this only stores the
            // clamped index and raises the event.
            set { if (value == m_Value || options.Count == 0) return; m_Value = Math.Clamp(value, 0, options.Count - 1); onValueChanged.Invoke(m_Value); }
        }

        protected abstract TOption Option(string text);
        public void AddOptions(List<TOption> options) { this.options.AddRange(options); }
        public void AddOptions(List<string> options) { foreach (string s in options) this.options.Add(Option(s)); }
        public void ClearOptions() { options.Clear(); m_Value = 0; }
    }

    public class Dropdown : DropdownBase<Dropdown.OptionData>
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        protected override OptionData Option(string text) { return new OptionData(text); }
    }
}
