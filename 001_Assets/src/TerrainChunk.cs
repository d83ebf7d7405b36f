/*
 * Builds and maintains one terrain chunk: a flat mesh where each tile is a fan of eight triangles
 * around its center, plus a one-pixel-per-tile point-filtered texture. Vertices are never shared,
 * so a lookup from each half-tile grid point to every vertex copy lets SetVert move a point
 * consistently. Edits collect in the vertex and pixel arrays until FinalizeChanges or
 * ApplyMainTexture pushes them to the mesh and texture; the other setters pass values straight to
 * the renderer's material for the shader. SetColors must come before Generate, which fills the
 * texture with the tile color.
 */
using UnityEngine;
using System.Collections.Generic;
using PackRect = RectanglePacker.PackRect;
using DG.Tweening;
using Steamworks;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class TerrainChunk : MonoBehaviour {
    internal int x, z;
    private int xSize, zSize, meshSizeX, meshSizeZ;
    private Mesh mesh;
    private MeshRenderer meshRenderer;
    private Vector3[] verticies;
    private List<int> indicies;
    private List<Vector2> uvs;

    /// <summary>
    /// For grid point (gx, gz), entry gx + gz * meshSizeX lists the index of every vertex placed
    /// there.
    /// </summary>
    private ArrayExt<ArrayExt<int>> indexLookup;

    private Texture2D terrainTexture;
    private Color[] pixels;
    #region Colors for each shading
    private Color tileColor, fertileColor, shoreColor, snowColor;
    #endregion

    public int SizeX { get { return xSize; } set { xSize = value; } }
    public int SizeZ { get { return zSize; } set { zSize = value; } }

    public bool dirtyVerts;

    private int vIdx=0;

    public void SetColors(Color tileColor, Color fertileColor, Color shoreColor, Color snowColor) {
        this.tileColor = tileColor;
        this.fertileColor = fertileColor;
        this.shoreColor = shoreColor;
        this.snowColor = snowColor;
    }

    public void Generate(int xSize, int zSize) {
        this.xSize = xSize;
        this.zSize = zSize;
        mesh = GetComponent<MeshFilter>().mesh;
        mesh.Clear();

        //have to pad one on the right for hexcell generation..
        meshSizeX = xSize * 2 + 1; meshSizeZ = zSize * 2 + 1;
        vIdx = 0;
        // Each tile spans grid points 2x to 2x+2 and emits 8 triangles of 3 vertices, so a 4 by 4
        // chunk has a 9 by 9 grid and 384 vertices.
        verticies = new Vector3[((meshSizeX-1)/2) * ((meshSizeZ-1)/2) * 24];
        indicies = new List<int>();
        uvs = new List<Vector2>();
        //lookup table
        indexLookup = new ArrayExt<ArrayExt<int>>(meshSizeX * meshSizeZ);
        for(int i = 0; i < indexLookup.data.Length; i++) {
            // A tile's center point gets eight copies, one per triangle.
            indexLookup.Add(new ArrayExt<int>(64));
        }


        // Steps by 2 so each pass covers one tile centered at (x+1, z+1); every triangle starts at
        // that center.
        for(int z = 0; z < meshSizeZ - 1; z += 2) {
            for(int x = 0; x < meshSizeX - 1; x += 2) {
                //first tri
                AddVertex(x + 1, z + 1);
                AddVertex(x, z);
                AddVertex(x, z + 1);

                AddVertex(x + 1, z + 1);
                AddVertex(x + 1, z);
                AddVertex(x, z);

                AddVertex(x + 1, z + 1);
                AddVertex(x, z + 1);
                AddVertex(x, z + 2);

                //second tri 
                AddVertex(x + 1, z + 1);
                AddVertex(x, z + 2);
                AddVertex(x + 1, z + 2);

                AddVertex(x + 1, z + 1);
                AddVertex(x + 1, z + 2);
                AddVertex(x + 2, z + 2);

                AddVertex(x + 1, z + 1);
                AddVertex(x + 2, z + 2);
                AddVertex(x + 2, z + 1);

                AddVertex(x + 1, z + 1);
                AddVertex(x + 2, z + 1);
                AddVertex(x + 2, z );

                AddVertex(x + 1, z + 1);
                AddVertex(x + 2, z);
                AddVertex(x + 1, z);
            }
        }

        mesh.vertices = verticies;
        mesh.SetUVs(0, uvs);
        mesh.SetTriangles(indicies, 0);

        meshRenderer = GetComponent<MeshRenderer>();
        // One texel per tile, indexed x + z * xSize as SetChunkPixelColor does; point filtering
        // keeps tile colors hard-edged.
        terrainTexture = new Texture2D(xSize, zSize, TextureFormat.ARGB32, false);
        pixels = terrainTexture.GetPixels();
        terrainTexture.filterMode = FilterMode.Point;

        for(int i = 0; i < pixels.Length; i++) {
            pixels[i] = tileColor;
        }

        RecomputeTextureAndNormals();

        GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    public void AddVertex(int x, int z) {
        // Grid units are half a world unit, so a tile is 1 by 1 and grid point (3, 5) sits at
        // (1.5, 0, 2.5).
        float xPos = (float)x / 2, zPos = (float)z / 2;

        verticies[vIdx++] = new Vector3(xPos, 0, zPos);

        // UVs run from 0 to 1 across the whole chunk.
        Vector2 uv = new Vector2((float)x / (meshSizeX-1), (float)z / (meshSizeZ-1));
        uvs.Add(uv);

        //adds an index
        int index =  indicies.Count;
        indicies.Add(index);
        //z * meshSizeX + x is 2d indexing into an array
        indexLookup.data[x + z * meshSizeX].Add(index);
    }

    public void RecomputeTextureAndNormals() {
        ApplyMainTexture();
        mesh.RecalculateNormals();
    }

    public void FinalizeChanges() {
        // Staged vertex edits from SetVert reach the mesh only here; normals are then recalculated
        // so lighting matches the new heights.
        mesh.vertices = verticies;
        RecomputeTextureAndNormals();
    }

    public void ApplyMainTexture() {
        terrainTexture.SetPixels(pixels);
        terrainTexture.Apply(false);
        // Reading material gives this renderer its own material instance, so these settings affect
        // only this chunk.
        meshRenderer.material.SetTexture("_MainTex", terrainTexture);
    }

    public void ApplyOverlayTexture(Texture overlayTexture) {
        meshRenderer.material.SetTexture("_OverlayTex", overlayTexture);
    }

    public void SetTerritoryTextures(Texture2D oldTex, Texture newTex, float blendTime) {
        meshRenderer.material.SetTexture("_TerritoryTexOld", oldTex);
        meshRenderer.material.SetTexture("_TerritoryTexNew", newTex);
        meshRenderer.material.SetFloat("_TerritoryBlend", 1f);
    }

    public void SetChunkPixelColor(int x, int z, Color color) {
        // Only the CPU copy changes; ApplyMainTexture uploads it.
        pixels[x + z * xSize] = color;
    }

    public void UpdateCursorPosition(Vector4 packedCursorInfo) {
        meshRenderer.material.SetVector("_Cursor", packedCursorInfo);
    }

    public void UpdateCursorColor(Color color) {
        meshRenderer.material.SetColor("_CursorColor", color);
    }
    
    public void UpdateDimensions(Vector4 dimensions) {
        meshRenderer.material.SetVector("_TerrainDimensions", dimensions);
    }

    public void UpdateHighlight(float intensity) {
        meshRenderer.material.SetFloat("_TerritoryPulse", intensity);
    }

    public void UpdateFade(float fade) {
        meshRenderer.material.SetFloat("_TerritoryFade", fade);
    }

    public void SetSnowFade(float fade) {
        meshRenderer.material.SetFloat("_SnowAlpha", fade);
    }

    public void SetOverlayFade(float endFade)
    {
        meshRenderer.material.SetFloat("_OverlayAlpha", endFade);
    }

    public void SetOverlayFadeOverTime(float endFade, float duration)
    {
        DOGetter<float> getter = () => meshRenderer.material.GetFloat("_OverlayAlpha");
        DOSetter<float> setter = (float value) => meshRenderer.material.SetFloat("_OverlayAlpha", value);

        DG.Tweening.DOTween.To(
            getter,
            setter,
            endFade,
            duration).SetUpdate(UpdateType.Normal, true);
    }

    public void UpdateWaterHeight(float height) {
        meshRenderer.material.SetFloat("_TerritoryYCutoff", height);
    }

    public bool IsWaterTile(int x, int z) {
        // Tile (3, 4) has its center at grid (7, 9); the tile counts as water when that center's
        // height is exactly -1.
        int gridX = x * 2 + 1, gridZ = z * 2 + 1;
        return GetVertY(gridX, gridZ) == -1;
    }

    public float GetVertY(int gridX, int gridZ) {
        // Reads the first copy; SetVert keeps every copy at the same height.
        return verticies[indexLookup.data[gridX + gridZ * meshSizeX].data[0]].y;
    }

    public void SetVert(int gridX, int gridZ, float y) {
        ArrayExt<int> ptrs = indexLookup.data[gridX + gridZ * meshSizeX];
        for(int i = 0, l = ptrs.Count; i < l; i++) {
            int p = ptrs.data[i]; Vector3 v = verticies[p];
            verticies[p] = new Vector3(v.x, y, v.z);
        }
        // Marks that vertex data has changed; the flag is not cleared here.
        dirtyVerts = true;
    }

    private bool VertOutOfBounds(int gridX, int gridZ) {
        return gridX < 0 || gridX > meshSizeX || gridZ < 0 || gridZ > meshSizeZ;
    }

    private void Update() {
        // meshRenderer is set only in Generate, so chunks not yet generated are skipped.
        if(meshRenderer) {
            meshRenderer.material.SetFloat("_UnscaledTime", Time.unscaledTime);
        }
    }
}
