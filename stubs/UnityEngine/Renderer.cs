// Stand-in for the engine's UnityEngine.Renderer: materials and bounds are held and computed; nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        internal MaterialPropertyBlock propertyBlock;
        // Replaced, never written in place, so a copied renderer never shares a change.
        [SerializeField] Material[] mats = new Material[0];

        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
        }

        // The first read gives this renderer its own copy of the shared material, as the engine does.
        public Material material
        {
            get
            {
                Material m = sharedMaterial ?? (sharedMaterial = new Material { name = "Blank" }); // missing art: a blank material
                if (m.owner == this) return m;
                sharedMaterial = m = new Material(m) { name = m.name + " (Instance)", owner = this };
                return m;
            }
            set => sharedMaterial = value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            propertyBlock = new MaterialPropertyBlock();
            foreach (var t in properties.textures) propertyBlock.textures[t.Key] = t.Value;
        }

        protected virtual Mesh BoundsMesh => null;

        // The world box around the corners of the mesh's bounds as placed by the transform.
        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 c = mesh.bounds.center, e = mesh.bounds.extents;
                var r = new Bounds(transform.TransformPoint(c - e), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    r.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return r;
            }
        }
    }
}
