using System.Collections.Generic;
using UnityEngine;

namespace cakeslice
{
    /// <summary>
    /// Camera effect that keeps the set of outlined objects and the outline colour; drawing is
    /// left to the renderer.
    /// </summary>
    public class OutlineEffect : MonoBehaviour
    {
        public Color lineColor1 = Color.green;

        readonly HashSet<Outline> outlines = new HashSet<Outline>();

        public void AddOutline(Outline outline) { outlines.Add(outline); }

        public void RemoveOutline(Outline outline) { outlines.Remove(outline); }
    }
}
