/*
 * Keeps a fixed pool of instanced tree transforms spread over the world grid, plus a separate pool
 * of up to 200 trees that are growing or falling. Settled trees occupy the first inUseCount
 * entries of treeData, and each entry owns one slot in the five 1023-matrix batches that Update
 * draws every frame. PlaceTree and GrowTree add trees through SetTree, which appends at the end.
 * FellTree, DeleteTreesAt and RemoveTree take trees out by moving the last live tree into the
 * freed slot and telling both owning cells about the new index. Tweened animations write into
 * animTreeData and its parallel animMatrices until they finish and release their slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using DG.Tweening;

public class TreeSystem : MonoBehaviour {
    public static TreeSystem inst;
    public Mesh treeMesh;
    public Material material;
    /// <summary>
    /// One settled tree; matrixList and matrixIdx fix where its matrix lives in the batches and
    /// never change after TryInit, so swapping a slot's contents keeps the matrix location valid.
    /// </summary>
    public struct TreeData {
        public Quaternion rotation;
        public Vector3 pos;
        public Vector3 scale;
        public int matrixList;
        public int matrixIdx;

        public Cell owner;
    }
    internal TreeData[] treeData;
    /// <summary>
    /// Entries 0 to inUseCount-1 of treeData are live; Update draws only these, and RemoveTree
    /// keeps them contiguous.
    /// </summary>
    int inUseCount;

    /// <summary>
    /// Parallel to animTreeData by index and always drawn whole when instancing is supported, so
    /// free slots must hold a collapsed matrix, which ResetAnimData gives them through a zero
    /// scale.
    /// </summary>
    Matrix4x4[] animMatrices = new Matrix4x4[200];
    public struct AnimTreeData {
        public Quaternion rotation;
        public Vector3 pos;
        public Vector3 scale;
        public Cell cell;
        public bool inUse;
        public Sequence anim;
    }
    AnimTreeData[] animTreeData = new AnimTreeData[200];
    List<Matrix4x4[]> matrices = new List<Matrix4x4[]>();

    /// <summary>
    /// Default-valued tree returned by GetTree for the id -1 that cells use to mark an empty tree
    /// slot.
    /// </summary>
    TreeData invalidData = new TreeData();
    public MinMax yScale = new MinMax(1, 1.5f);
    Vector3 up = new Vector3(0, 1, 0);
    // Start is called before the first frame update
    void Start() {
        // A default Quaternion is all zeros rather than identity, so animation slots are given a
        // usable rotation before their matrices are built.
        Quaternion rot = Quaternion.identity;
        for (int i = 0; i < animTreeData.Length; i++) {
            animTreeData[i].rotation = rot;
        }
        inst = this;
    }

    void UpdateAnimMatrixFor(int i) {
        animMatrices[i] = Matrix4x4.TRS(animTreeData[i].pos, animTreeData[i].rotation, animTreeData[i].scale);
    }
    internal int GetSystemMax() {
        return treeData.Length;
    }
    internal int GetTreeCount() {
        return inUseCount;
    }

    /// <summary>
    /// For a stale index this logs an error but still returns whatever is stored in that slot.
    /// </summary>
    internal TreeData GetTree(int idx) {
        if (idx == -1) {
            return invalidData;
        }
        if (idx >= inUseCount) {
            Debug.LogError("Stale idx");
        }
        return treeData[idx];
    }
    void UpdateMatrixFor(int i) {
        matrices[treeData[i].matrixList][treeData[i].matrixIdx] =
            Matrix4x4.TRS(treeData[i].pos, treeData[i].rotation, treeData[i].scale);
    }
    /// <summary>
    /// Runs lazily from PlaceTree and Update because it reads the grid size from World.inst; the
    /// batches are filled only once, when the list is still empty.
    /// </summary>
    void TryInit() {
        if (matrices.Count == 0) {
            int listCount = 5;
            for (int i = 0; i < listCount; i++) {
                matrices.Add(new Matrix4x4[1023]);
            }
            treeData = new TreeData[listCount * 1023];
            int g = 0;
            // Slot g maps to list g / 1023 and index g % 1023; for example g = 1030 gives list 1,
            // index 7, for 5 × 1023 = 5115 slots in all.
            for (int i = 0; i < listCount; i++) {
                for (int j = 0; j < 1023; j++) {
                    treeData[g].matrixList = i;
                    treeData[g].matrixIdx = j;
                    treeData[g].pos = new Vector3(SRand.Range(0, World.inst.GridWidth), 0, SRand.Range(0, World.inst.GridHeight));
                    treeData[g].scale = Vector3.one;
                    treeData[g].rotation = Quaternion.identity;
                    UpdateMatrixFor(g);
                    g++;
                }
            }
        }
    }
    /// <summary>
    /// Tries up to 20 random spots within ±0.35 of the cell centre and rejects any spot closer than
    /// 0.4 to an existing tree, since 0.2 × 0.2 × 4 = 0.16 is 0.4 squared. If every try fails it
    /// still returns the last candidate.
    /// </summary>
    public Vector3 GetPosForNewTree(Cell cell) {
        int tries = 20;
        Vector3 pos = cell.Center;
        bool badSpot = false;
        do {
            pos.x = cell.Center.x + SRand.Range(-0.35f, 0.35f);
            pos.y = 0;
            pos.z = cell.Center.z + SRand.Range(-0.35f, 0.35f);

            badSpot = false;
            for (int i = 0; i < cell.TreeIds.Length; i++) {
                if (cell.TreeIds[i] == -1) {
                    continue;
                }
                if (Vector3.SqrMagnitude(GetTree(cell.TreeIds[i]).pos - pos) < .2f * .2f * 4) {
                    badSpot = true;
                }
            }
            tries--;
        } while (badSpot && tries > 0);
        return pos;
    }

    public int AnimCount (Cell cell)
    {
        int count = 0;
        for (int i = 0; i < animTreeData.Length; i++) {
            if (animTreeData[i].cell == cell) {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// freeIdx ends up as the highest-indexed free animation slot, or -1 if none is free;
    /// animatingTrees counts only busy slots tagged with this cell.
    /// </summary>
    void AnimIdxCount (Cell cell, out int freeIdx, out int animatingTrees) {
        freeIdx = -1;
        animatingTrees = 0;
        for (int i = 0; i < animTreeData.Length; i++) {
            if (!animTreeData[i].inUse) {
                freeIdx = i;
            }
            else if (animTreeData[i].cell == cell) {
                animatingTrees += 1;
            }
        }
    }
    public void GrowTree(Cell cell) {
        if (inUseCount == treeData.Length) {
            Debug.Log("All trees in use, can't place");
            return;
        }

        int freeIdx = -1;
        int animatingTrees = 0;
        AnimIdxCount(cell, out freeIdx, out animatingTrees);
        
        // Trees still growing count toward the cell's limit of four; for example 2 placed plus 2
        // growing already reaches 4, so nothing new is started.
        int treesAfterAnim = cell.TreeAmount + animatingTrees;
        if ((int)treesAfterAnim >= 4) {
            return;
        }

        float sxz = SRand.Range(0, 10) > 3 ? SRand.Range(-.2f, -.1f) : .1f;
        Vector3 scale = new Vector3(1 + sxz, 1 + yScale.Rand(), 1 + sxz);
        // If SRand.value lies in 0..1, this factor lies in 0.75..1.
        float smallerMod = 0.75f +  (SRand.value * 1f / 2) * 0.5f;
        scale *= smallerMod;
        // Yaw is a random 0–35 degrees plus a multiple of 45 degrees about the world up axis.
        Quaternion rot = Quaternion.AngleAxis(SRand.value * 35 + SRand.Range(0, 3) * 45, up);

        // With a free animation slot the tree grows in place; otherwise it is placed at once at
        // full size.
        if (freeIdx != -1) {
            animTreeData[freeIdx].pos = GetPosForNewTree(cell);
            animTreeData[freeIdx].rotation = rot;
            animTreeData[freeIdx].cell = cell;
            animTreeData[freeIdx].inUse = true;

            // Joined tweens run together, so all three axes grow from 0 to smallerMod over 5
            // seconds, and the slot's matrix is rebuilt on every step.
            var s = DOTween.Sequence();
            s.Join(DOTween.To(x => {
                animTreeData[freeIdx].scale.x = x;
                UpdateAnimMatrixFor(freeIdx);
            }, 0, smallerMod, 5));

            s.Join(DOTween.To(x => {
                animTreeData[freeIdx].scale.y = x;
                UpdateAnimMatrixFor(freeIdx);
            }, 0, smallerMod, 5));

            s.Join(DOTween.To(x => {
                animTreeData[freeIdx].scale.z = x;
                UpdateAnimMatrixFor(freeIdx);
            }, 0, smallerMod, 5));
            // When growth finishes, the animated tree becomes a settled one and its slot is
            // released. SetTree can still refuse if the cell has become busy or full in the
            // meantime.
            s.AppendCallback(() => {
                SetTree(cell, animTreeData[freeIdx].pos, animTreeData[freeIdx].scale, 
                    animTreeData[freeIdx].rotation);
                ResetAnimData(freeIdx);
            });
            animTreeData[freeIdx].anim = s;
        } else {
            SetTree(cell, GetPosForNewTree(cell), scale, rot);

        }
    }

    void ResetAnimData(int idx)
    {
        animTreeData[idx].cell = null;
        animTreeData[idx].inUse = false;
        animTreeData[idx].scale = Vector3.zero;
        animTreeData[idx].anim = null;
        UpdateAnimMatrixFor(idx);
    }
    public void PlaceTree(Cell cell) {
        TryInit();

        // Trees are placed only on cells that carry no resource.
        if (cell.Type != ResourceType.None)
            return;
        float sxz = SRand.Range(0, 10) > 3 ? SRand.Range(-.2f, -.1f) : .1f;
        Vector3 scale = new Vector3(1 + sxz, 1 + yScale.Rand(), 1 + sxz);
        float smallerMod = 0.75f + (SRand.value * 1f / 2) * 0.5f;
        scale *= smallerMod;
        Quaternion rot = Quaternion.AngleAxis(SRand.value * 35 + SRand.Range(0, 3) * 45, up);

        SetTree(cell, GetPosForNewTree(cell), scale, rot);

    }

    /// <summary>
    /// Appends the tree at index inUseCount; the matrix is written before the count grows, so
    /// Update never draws a slot that is only half set.
    /// </summary>
    void SetTree(Cell cell, Vector3 pos, Vector3 scale, Quaternion rot) {

        if (cell.Busy || cell.TreeAmount >= 4) {
            return;
        }

        int idx = inUseCount;
        if (idx == treeData.Length) {
            Debug.Log("All trees in use, can't place");
            return;
        }
        treeData[idx].pos = pos;
        treeData[idx].scale = scale;
        treeData[idx].rotation = rot;
        UpdateMatrixFor(idx);
        cell.AddTreeId(idx);
        treeData[idx].owner = cell;
        inUseCount += 1;
    }

    internal void FellTree(Cell cell, int idx) {

        int freeIdx = -1;
        int animTrees = 0;

        // The transform is read before RemoveTree, because removal overwrites slot idx with the
        // data of the last live tree.
        var pos = treeData[idx].pos;
        var scale = treeData[idx].scale;
        var rot = treeData[idx].rotation;

        AnimIdxCount(cell,out freeIdx, out animTrees);
        RemoveTree(idx);

        // The felled tree lives on only as an animation; its slot's cell stays unset, so falling
        // trees do not count toward a cell's growth limit.
        if (freeIdx != -1) {

            animTreeData[freeIdx].pos = pos;
            animTreeData[freeIdx].scale = scale;
            animTreeData[freeIdx].rotation = rot;
            animTreeData[freeIdx].inUse = true;
            UpdateAnimMatrixFor(freeIdx);

            // The tip-over takes 1.7 seconds, or 0.85 seconds when the chop-faster flag is on.
            // After that the trunk sinks 0.6 units over 6 seconds.
            float t = Assets.StreamerEffects.Flag_ChopFaster ? .5f : 1f;

            var s = DOTween.Sequence();
            s.Append(DOTween.To(x => {
                var a = animTreeData[freeIdx].rotation.eulerAngles;
                a.x = x;
                animTreeData[freeIdx].rotation = Quaternion.Euler(a);
                UpdateAnimMatrixFor(freeIdx);
            }, animTreeData[freeIdx].rotation.eulerAngles.x,
                animTreeData[freeIdx].rotation.eulerAngles.x + 90, 1.7f * t).SetEase(Ease.InCirc));

            s.Append(DOTween.To(x => {
                var a = animTreeData[freeIdx].pos;
                a.y = x;
                animTreeData[freeIdx].pos = a;
                UpdateAnimMatrixFor(freeIdx);
            }, animTreeData[freeIdx].pos.y,
            animTreeData[freeIdx].pos.y - 0.6f, 6));

            s.AppendCallback(() => {
                ResetAnimData(freeIdx);
            });
        }

    }

    /// <summary>
    /// Every slot in the cell is set to -1 and its count to zero, even for ids that were already
    /// empty.
    /// </summary>
    internal void DeleteTreesAt(Cell c) {
        for (int i = 0; i < c.TreeIds.Length; i++) {
            if (c.TreeIds[i] != -1) {
                RemoveTree(c.TreeIds[i]);
            }
            c.TreeIds[i] = -1;
        }
        c.TreeAmount = 0;
    }

    /// <summary>
    /// Removes by swapping with the last live tree. For example, with inUseCount 5, removing 1
    /// copies slot 4 into slot 1, renumbers slot 4's owner from 4 to 1, and leaves 4 live trees.
    /// </summary>
    void RemoveTree(int idx) {
        if (idx >= inUseCount) {
            Debug.LogError("Stale idx");
            return;
        }
        int p = inUseCount - 1;
        TreeData temp = treeData[idx];
        treeData[idx].pos = treeData[p].pos;
        treeData[idx].scale = treeData[p].scale;
        treeData[idx].rotation = treeData[p].rotation;

        if (treeData[idx].owner != null) {
            treeData[idx].owner.RemoveTreeId(idx);
        }
        if (treeData[p].owner != null) {
            treeData[p].owner.ReplaceTreeIdx(p, idx);
        }
        treeData[idx].owner = treeData[p].owner;

        UpdateMatrixFor(idx);
        inUseCount -= 1;
    }

    internal void FellAllTrees(Cell cell) {
        if (cell == null || cell.Busy) {
            return;
        }


        for (int i = 0; i < cell.TreeIds.Length; i++) {
            if (cell.TreeIds[i] != -1) {
                FellTree(cell, cell.TreeIds[i]);
            }
        }
    }

    /// <summary>
    /// Drops every settled tree just by zeroing the count, since slots are overwritten on reuse. It
    /// kills running grow tweens and clears all animation slots.
    /// </summary>
    internal void Reset() {
        inUseCount = 0;
        for (int i = 0; i < animTreeData.Length; i++) {
            if (animTreeData[i].anim != null) {
                animTreeData[i].anim.Kill();
                animTreeData[i].anim = null;
            }
            ResetAnimData(i);
        }
        
    }

    private void Update() {
        TryInit();
        material.SetFloat("_Snow", TerrainGen.inst.GetSnowFade());
        material.SetVector("_SnowColor", TerrainGen.inst.snowColor);

        // DrawMeshInstanced takes at most 1023 instances per call. With inUseCount 1500, batch 0
        // draws 1023, batch 1 draws 477 and the rest draw 0.
        if (Assets.Settings.inst.supportsInstancing) {
            for (int j = 0, m = matrices.Count; j < m; j++) {
                int l = Mathf.Clamp(inUseCount - j * 1023, 0, 1023);
                Graphics.DrawMeshInstanced(treeMesh, 0, material, matrices[j], l);
            }
            Graphics.DrawMeshInstanced(treeMesh, 0, material, animMatrices);
        } else {
            // Without instancing, only settled trees are drawn, one mesh call each.
            for (int j = 0; j < matrices.Count; j++) {
                int l = Mathf.Clamp(inUseCount - j * 1023, 0, 1023);
                for (int i = 0; i < l; i++) {
                    Graphics.DrawMesh(treeMesh, matrices[j][i], material, 0);
                }
            }
        }
    }
    /// <summary>
    /// Shakes the tree's Euler angles for the given duration and rebuilds its matrix on every step.
    /// </summary>
    internal void ShakeTree(int idx, float duration) {
        var s = DOTween.Sequence();
        s.Append(DOTween.Shake(() => {
            return treeData[idx].rotation.eulerAngles;
        }, x => {
            treeData[idx].rotation.eulerAngles = x;
            UpdateMatrixFor(idx);
        }, duration, 10, 10, 90));
    }
}
