/*
 * Contract for drawing an overlay at a world origin, gated by placing and selection flags.
 */
using UnityEngine;

namespace Assets.Code.Interface
{
    interface IOverlayUser
    {
        public bool OverlayWhenPlacing { get; }
        public bool OverlayWhenSelected { get; }

        public void DrawOverlay(Vector3 origin);
    }
}
