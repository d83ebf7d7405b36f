// Stand-in for the engine's UnityEngine.MaterialPropertyBlock: per-renderer texture overrides, held.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value) => textures[name] = value;
    }
}
