// Stand-in for TextMesh Pro's TMP_FontAsset: a font's characters by code (none: no font data is loaded).
using System.Collections.Generic;

namespace TMPro
{
    public class TMP_Glyph { }

    public class TMP_FontAsset : UnityEngine.Object
    {
        public Dictionary<int, TMP_Glyph> characterDictionary = new Dictionary<int, TMP_Glyph>();
    }
}
