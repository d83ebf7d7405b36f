/*
 * Records one renderer's mesh sources and materials so an outline effect can draw it. Enable
 * registers the outline with the OutlineEffect on Cam.inst only while its renderer or skinned
 * renderer is active in the hierarchy, and otherwise unregisters it. Disable unregisters it from
 * the OutlineEffect of every camera that has one.
 */
using UnityEngine;
using System.Linq;

namespace cakeslice
{
    public class Outline
    {
        public int color;

        // Used by outline effect
        [HideInInspector]
        public int originalLayer;
        [HideInInspector]
        public Material[] originalMaterials;
        internal Material[] sharedMaterials;
        private GameObject parent;

        public Outline(Renderer r, MeshFilter mf, SkinnedMeshRenderer smr, GameObject p)
        {
            this.Renderer = r;
            this.MeshFilter = mf;
            this.SkinnedMeshRenderer = smr;
            // Captures the material array once, at construction.
            sharedMaterials = this.Renderer.sharedMaterials;
            parent = p;
        }

        public Renderer Renderer { get; private set; }

        public MeshFilter MeshFilter { get; private set; }

        public SkinnedMeshRenderer SkinnedMeshRenderer { get; private set; }

        public void Enable()
        {
            var outlineEffect = Cam.inst.GetComponent<OutlineEffect>();

            bool anyActiveRenderer = false;
            // Unity's implicit bool check treats destroyed renderers as false; one active renderer
            // of either kind is enough.
            anyActiveRenderer |= (Renderer && Renderer.gameObject.activeInHierarchy);
            anyActiveRenderer |= (SkinnedMeshRenderer && SkinnedMeshRenderer.gameObject.activeInHierarchy);

            if (anyActiveRenderer)
            {
                outlineEffect.AddOutline(this);
            }
            else
            {
                outlineEffect.RemoveOutline(this);
            }
        }

        public void Disable()
        {
            // Collects the OutlineEffect of every camera, skipping cameras that have none.
            var outLineEffectsForOutline =
                from c in Camera.allCameras
                let e = c.GetComponent<OutlineEffect>()
                where e != null
                select e;

            foreach (var effect in outLineEffectsForOutline)
            {
                effect.RemoveOutline(this);
            }
        }
    }
}
