/*
 * Holds one mesh and material pair with its transform matrix for instanced drawing. The matrix is
 * always kept in hiddenMatrix, and while the instance is visible each update is also written into
 * the silo matrix array slot set by UpdateIndex. Showing, hiding or swapping the mesh or material
 * adds or removes it through InstanceManager.
 */
using UnityEngine;

// Used by Mesh Silo in order to sort by render mesh/material
public class RenderInstance {
    public Mesh mesh = null;
    public Material material = null;
    Matrix4x4 hiddenMatrix;

    /// <summary>
    /// Hash of the material name followed by the mesh name, so any two instances whose names match
    /// get the same code; GenerateCode recomputes it whenever either is swapped.
    /// </summary>
    public int sortCode = 0;
    /// <summary>
    /// listIndex picks the matrix list inside the silo and arrayIndex the slot within it; both are
    /// set only by UpdateIndex.
    /// </summary>
    public int listIndex = 0;
    public int arrayIndex = 0;
    public InstanceSilo silo;

    ArrayExt<Matrix4x4> cachedArray;

    public RenderInstance(Mesh mesh, Material material) {
        this.mesh = mesh;
        this.material = material;
        GenerateCode();
    }

    void GenerateCode() {
        sortCode = (material.name + mesh.name).GetHashCode();
    }

    /// <summary>
    /// Caches silo.matricies[listIndex] so later matrix writes go straight into the slot without
    /// looking the silo up again.
    /// </summary>
    public void UpdateIndex(InstanceSilo silo, int listIndex, int arrayIndex) {
        this.silo = silo;
        this.listIndex = listIndex;
        this.arrayIndex = arrayIndex;
        cachedArray = silo.matricies[listIndex];
    }

    public Matrix4x4 GetMatrix() {
        return hiddenMatrix;
    }

    /// <summary>
    /// hiddenMatrix is stored even while hidden, so the latest matrix can be copied back when the
    /// instance becomes visible.
    /// </summary>
    public void UpdateMatrix(Matrix4x4 matrix) {
        if (Visible)
        {
            cachedArray.data[arrayIndex] = matrix;
        } 

        hiddenMatrix = matrix;
    }

    public void UpdateTS(Vector3 pos, Vector3 scale) {
        Mathff.SetTS(ref hiddenMatrix, pos, scale);
        
        if (Visible)
        {
            cachedArray.data[arrayIndex] =  hiddenMatrix;       
        }
    }

    public void UpdateTRS(Vector3 pos, Quaternion rot, Vector3 scale) {
        Mathff.SetTRS(ref hiddenMatrix, pos, rot, scale);
        if (Visible)
        {
            cachedArray.data[arrayIndex] = hiddenMatrix;
        }

    }

    /// <summary>
    /// The instance is removed and re-added around the change because its sortCode changes with the
    /// material, and it is registered under the new code.
    /// </summary>
    public void SetMaterial(Material material) {
        if (Visible) {
            InstanceManager.inst.Remove(this);
        }

        this.material = material;

        GenerateCode();

        if (Visible) {
            InstanceManager.inst.Add(this);
        }
    }

    public void SetMesh(Mesh mesh) {
        if (Visible) {
            InstanceManager.inst.Remove(this);
        }

        this.mesh = mesh;
        
        GenerateCode();

        if (Visible) {
            InstanceManager.inst.Add(this);
        }
    }

    bool visible = false;
    public bool Visible {
        get {
            return visible;
        }
        set {
            if (!value && visible) {
                InstanceManager.inst.Remove(this);
            }
            if (value && !visible) {
                InstanceManager.inst.Add(this);
            }
            // Setting true copies hiddenMatrix into the slot after Add, even when already visible,
            // so updates made while hidden appear on screen.
            if (value) {
                cachedArray.data[arrayIndex] = hiddenMatrix;
            }
            visible = value;
        }
    }
}
