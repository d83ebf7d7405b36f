/*
 * Keeps matricies and owners as parallel batches, where slot i of batch l holds one instance's
 * matrix and owner. Add fills the first batch with room, growing both arrays by one batch when all
 * are full. It then tells the instance its batch and slot through UpdateIndex. Remove finds the
 * instance by those stored indices. Draw makes one instanced call per non-empty batch.
 */
using System;
using UnityEngine;

/// <summary>
/// The instances of one mesh and material, drawn in batches of up to BatchSize matrices.
/// </summary>
public class InstanceSilo
{
    /// <summary>
    /// 1023 is the most matrices Graphics.DrawMeshInstanced takes in one call.
    /// </summary>
    public const int BatchSize = 1023;

    public Mesh mesh;
    public Material material;
    public ArrayExt<Matrix4x4>[] matricies = new ArrayExt<Matrix4x4>[0];
    ArrayExt<RenderInstance>[] owners = new ArrayExt<RenderInstance>[0];

    public InstanceSilo(Mesh mesh, Material material)
    {
        this.mesh = mesh;
        this.material = material;
    }

    public void Add(RenderInstance r)
    {
        int l = 0;
        // The scan starts at the first batch, so room freed by Remove is reused; with batches
        // holding 1023 and 500, l ends at 1.
        while (l < matricies.Length && matricies[l].Count >= BatchSize)
        {
            l++;
        }
        if (l == matricies.Length)
        {
            Array.Resize(ref matricies, l + 1);
            Array.Resize(ref owners, l + 1);
            matricies[l] = new ArrayExt<Matrix4x4>(BatchSize);
            owners[l] = new ArrayExt<RenderInstance>(BatchSize);
        }
        r.UpdateIndex(this, l, matricies[l].Count);
        matricies[l].Add(r.GetMatrix());
        owners[l].Add(r);
    }

    /// <summary>
    /// The batch's last instance fills the freed slot.
    /// </summary>
    public void Remove(RenderInstance r)
    {
        int l = r.listIndex, i = r.arrayIndex;
        matricies[l].RemoveAt(i);
        owners[l].RemoveAt(i);
        // When i was the last slot, no instance moved into it, so no index needs updating.
        if (i < owners[l].Count)
        {
            owners[l].data[i].UpdateIndex(this, l, i);
        }
    }

    public void Draw()
    {
        for (int l = 0; l < matricies.Length; l++)
        {
            if (matricies[l].Count > 0)
            {
                // Count limits the draw to the batch's filled entries of data.
                Graphics.DrawMeshInstanced(mesh, 0, material, matricies[l].data, matricies[l].Count);
            }
        }
    }
}
