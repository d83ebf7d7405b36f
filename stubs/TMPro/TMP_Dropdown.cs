// Stand-in for TextMesh Pro's TMP_Dropdown: a list of options and the chosen index.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : DropdownBase<TMP_Dropdown.OptionData>
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable]
        public class OptionDataList
        {
            public List<OptionData> options = new List<OptionData>();
        }

        protected override OptionData Option(string text) { return new OptionData(text); }
    }
}
