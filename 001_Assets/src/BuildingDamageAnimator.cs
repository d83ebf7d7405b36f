/*
 * Plays a short up-and-back bump on damaged building transforms. Callers queue an entry with
 * AddAnimation, and Tick advances every entry. Tick moves the transform toward the damage offset
 * and back, then mirrors that displacement into the "_BreakOffset" of each listed material.
 * Entries remove themselves once their time runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingDamageAnimator
{
    struct AnimData
    {
        public Transform offset;
        public Vector3 leveledDamageOffset;
        public Vector3 damagePos;
        public float animTime;
        public Vector3 oldPositionOffset;
        public List<Material> fullMaterial;
    }

    /// <summary>
    /// Each entry holds one animated transform; Tick removes entries in place.
    /// </summary>
    ArrayExt<AnimData> animData = new ArrayExt<AnimData>(100);

    public void Tick(float dt)
    {
        for (int i = 0; i < animData.Count; i++)
        {
            // Time starts at 1 and falls ten times faster than dt, so a bump lasts about 0.1
            // seconds.
            animData.data[i].animTime -= dt * 10;
            float t = animData.data[i].animTime;

            var offset = animData.data[i].offset;
            var oldPositionOffset = animData.data[i].oldPositionOffset;
            var damageOffset = animData.data[i].leveledDamageOffset;

            bool remove = false;

            if (t > 0.5f)
            {
                // While t runs from 1 down to 0.5, the blend runs from 0 to 1. For example, t =
                // 0.75 puts the transform halfway toward the damage offset.
                float heightBlend = ((1f - t) / 0.5f);
                offset.position = Vector3.Lerp(oldPositionOffset, oldPositionOffset + damageOffset, heightBlend);
            }
            else if (t > 0)
            {
                float heightBlend = ((0.5f - t) / 0.5f);
                offset.position = Vector3.Lerp(oldPositionOffset + damageOffset, oldPositionOffset, heightBlend);
            }
            else if (t <= 0)
            {
                // Snaps back to the recorded start position so no drift remains after the bump.
                offset.position = animData.data[i].oldPositionOffset;
                remove = true;
            }

            for (int j = 0; j < animData.data[i].fullMaterial.Count; j++)
            {
                if (animData.data[i].fullMaterial[j].HasProperty("_BreakOffset"))
				{
                    // Set from the same displacement, so it reaches zero when the transform
                    // returns home.
                    animData.data[i].fullMaterial[j].SetVector("_BreakOffset", oldPositionOffset - offset.position);
                }
            }

            if (remove)
            {
                animData.RemoveAt(i);
                // Steps back so the slot is examined again after removal.
                i--;
            }
        }
    }

    public bool IsAnimating(Transform offset)
    {
        for (int i = 0; i < animData.Count; i++)
        {
            if (animData.data[i].offset == offset)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes only the first entry for this transform and does not restore its position.
    /// </summary>
    public void CleanUp(Transform offset)
    {
        for (int i = 0; i < animData.Count; i++)
        {
            if (animData.data[i].offset == offset)
            {
                animData.RemoveAt(i);
                break;
            }
        }
    }

    public void Reset()
	{
        animData.Clear();
    }

    public void AddAnimation(Transform offset, Vector3 leveledDamageOffset, Vector3 damagePos, List<Material> fullMaterial)
    {
        AnimData d = new AnimData();
        d.animTime = 1;
        d.damagePos = damagePos;
        // The current world position is recorded as home; Tick returns the transform there at the
        // end.
        d.oldPositionOffset = offset.position;
        d.leveledDamageOffset = leveledDamageOffset;
        d.fullMaterial = fullMaterial;
        d.offset = offset;

        animData.Add(d);
    }
}
