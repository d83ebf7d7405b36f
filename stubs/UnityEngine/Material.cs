// Stand-in for the engine's UnityEngine.Material: a shader and its named properties, held, never rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        internal Object owner; // the renderer whose .material copy this is
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Material holder; // whom the dictionaries belong to: an Instantiate copy takes its own before its first change

        public Material(Shader shader) { this.shader = shader; holder = this; }
        // A blank material (the start's placeholder for missing art): like every material, it has a shader.
        internal Material() : this(new Shader { name = "" }) { }

        public Material(Material source)
        {
            name = source.name; shader = source.shader; floats = source.floats; vectors = source.vectors; textures = source.textures;
        }

        void Own()
        {
            if (holder == this) return;
            floats = new Dictionary<string, float>(floats);
            vectors = new Dictionary<string, Vector4>(vectors);
            textures = new Dictionary<string, Texture>(textures);
            holder = this;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        // A property exists once it has been set: the stand-in's shaders declare none.
        public bool HasProperty(string name) => floats.ContainsKey(name) || vectors.ContainsKey(name) || textures.ContainsKey(name);

        public void SetFloat(string name, float value) { Own(); floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        // Colours and vectors share one slot, as in the engine.
        public void SetVector(string name, Vector4 value) { Own(); vectors[name] = value; }
        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out Vector4 v) ? v : default;
        public void SetColor(string name, Color value) => SetVector(name, value);
        public Color GetColor(string name) => GetVector(name);
        public void SetTexture(string name, Texture value) { Own(); textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }
}
