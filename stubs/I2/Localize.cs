// Stand-in for I2 Localization's Localize: shows its term's translation on its GameObject's text, again on each language change.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm;
        static readonly List<Localize> enabledOnes = new List<Localize>();

        public string Term { get { return mTerm; } set { mTerm = value; OnLocalize(); } }

        void OnEnable() { enabledOnes.Add(this); OnLocalize(); }
        void OnDisable() { enabledOnes.Remove(this); }

        internal static void LocalizeAll() { foreach (var l in enabledOnes.ToArray()) l.OnLocalize(); }

        void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm)) return;
            string s = LocalizationManager.GetTranslation(mTerm);
            // Sets only TMP_Text or UI Text; I2's Localize also localizes other targets, such as
            // sprites.
            var tmp = GetComponent<TMP_Text>();
            if (tmp != null) tmp.text = s;
            else { var text = GetComponent<Text>(); if (text != null) text.text = s; }
        }
    }
}
