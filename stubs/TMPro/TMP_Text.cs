// Stand-in for TextMesh Pro's text components (TMP_Text, TextMeshProUGUI, TextMeshPro): hold their text and style, draw nothing.
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { Left = 257, Center = 514 }
    public enum FontStyles { Normal = 0, Bold = 1 }

    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public float fontSize = 36f;
        public FontStyles fontStyle;
        public TextAlignmentOptions alignment = TextAlignmentOptions.Left;
        public TMP_FontAsset font;

        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, float arg0) { SetText(sourceText, new[] { arg0 }); }
        public void SetText(string sourceText, float arg0, float arg1) { SetText(sourceText, new[] { arg0, arg1 }); }

        // {i} is the i-th argument with no decimals, {i:d} with d decimals.
        void SetText(string sourceText, float[] args)
        {
            text = Regex.Replace(sourceText, @"\{(\d)(?::(\d))?\}", m =>
                args[m.Groups[1].Value[0] - '0'].ToString("F" + (m.Groups[2].Success ? m.Groups[2].Value : "0"), CultureInfo.InvariantCulture));
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
