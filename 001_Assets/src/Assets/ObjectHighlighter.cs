using System.Collections.Generic;
using UnityEngine;

namespace Assets
{
    /// <summary>
    /// Selection outlines of one object through cakeslice outlines: SetOutlineImmediate lights them
    /// in a colour for the current frame, and Update (after everyone's frame) puts out those not lit
    /// again, so an outline lasts only while someone keeps asking for it.
    /// </summary>
    public class ObjectHighlighter
    {
        static readonly List<ObjectHighlighter> lit = new List<ObjectHighlighter>();
        readonly List<cakeslice.Outline> outlines = new List<cakeslice.Outline>();
        bool on;
        bool setThisFrame;

        public static ObjectHighlighter SetupOutlines(GameObject obj, List<MeshRenderer> meshes)
        {
            return SetupOutlines(obj, meshes, null);
        }

        public static ObjectHighlighter SetupOutlines(GameObject obj, List<MeshRenderer> meshes, List<SkinnedMeshRenderer> skinnedMeshes)
        {
            ObjectHighlighter h = new ObjectHighlighter();
            if (meshes != null)
                foreach (MeshRenderer r in meshes)
                    h.outlines.Add(new cakeslice.Outline(r, r.GetComponent<MeshFilter>(), null, obj));
            if (skinnedMeshes != null)
                foreach (SkinnedMeshRenderer r in skinnedMeshes)
                    h.outlines.Add(new cakeslice.Outline(r, null, r, obj));
            return h;
        }

        /// <summary>Outlines the object in colour index color (0 hover, 1 selected, 2 other team) for this frame.</summary>
        public void SetOutlineImmediate(int color)
        {
            foreach (cakeslice.Outline o in outlines)
            {
                o.color = color;
                if (!on)
                    o.Enable();
            }
            if (!on)
                lit.Add(this);
            on = setThisFrame = true;
        }

        public static void Update()
        {
            for (int i = lit.Count - 1; i >= 0; i--)
            {
                if (lit[i].setThisFrame)
                    lit[i].setThisFrame = false;
                else
                    lit[i].Release();
            }
        }

        /// <summary>Puts the outlines out (the object is going away or no longer lit).</summary>
        public void Release()
        {
            if (!on)
                return;
            foreach (cakeslice.Outline o in outlines)
                o.Disable();
            on = setThisFrame = false;
            lit.Remove(this);
        }
    }
}
