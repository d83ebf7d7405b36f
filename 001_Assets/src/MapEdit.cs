/*
 * A map editor component that paints terrain, water, resources, trees, witch huts and caves onto
 * world cells, and checks whether a finished map holds the resources it needs. Each frame, Update
 * casts the pointer ray onto the ground plane to find the cell under the cursor. On a primary
 * press over a new cell, it applies the current brush around that cell, turns nearby water shallow
 * for non-water brushes, then rebuilds the terrain and water textures and stores each cell's
 * post-generation type. ApplyBrush is the shared painting path: it marks the map dirty, changes
 * one cell, then recolors water so shorelines follow the edit. ClearMap uses the same path to
 * flood the map with deep water. The brush buttons call the Set methods, which also reset lastCell
 * so the next press paints again.
 */
using TMPro;
using UnityEngine;
using Assets.Code;

public class MapEdit : MonoBehaviour
{
    /// <summary>
    /// Results of Validate; only the first missing item, in check order, is reported.
    /// </summary>
    public enum Validation
    {
        NoError = 0,
        NoStone = 1,
        NoIron = 2,
        NoFertile = 3,
        NoShallowWater = 4,
        NoTrees = 5
    }

    /// <summary>
    /// Values 1 to 11 line up with brush buttons at child index value minus 1; None has no button.
    /// </summary>
    public enum BrushMode
    {
        None = 0,
        BarrenLand = 1,
        FertileLand = 2,
        VeryFertileLand = 3,
        Forest = 4,
        ShallowWater = 5,
        DeepWater = 6,
        UnusableStone = 7,
        Stone = 8,
        Iron = 9,
        Witch = 10,
        EmptyCave = 11,
        NumBrushes = 12  //must be last element
    }

    /// <summary>
    /// Reused buffer that GetNeighborCellsExtended fills in SetWaterTileColor, so no array is
    /// created per tile; its length of 8 bounds the neighbor loop.
    /// </summary>
    Cell[] scratchArray = new Cell[8];

    /// <summary>
    /// Scans every cell once, ORing each flag, then checks in a fixed order: stone, iron, fertile,
    /// shallow water, trees. A map missing both iron and trees returns NoIron.
    /// </summary>
    public MapEdit.Validation Validate()
    {
        bool foundStone = false;
        bool foundIron = false;
        bool foundFertile = false;
        bool foundShallowWater = false;
        bool foundTrees = false;

        Cell[] cells = World.inst.GetCellsData();
        foreach (Cell c in cells)
        {
            // Deep water alone does not satisfy this; a water cell must also have deepWater false.
            foundShallowWater |= c.Type == ResourceType.Water && !c.deepWater;

            foundIron |= c.Type == ResourceType.IronDeposit;
            foundStone |= c.Type == ResourceType.Stone;

            // Any positive fertility counts, so a single fertile cell passes.
            foundFertile |= c.fertile > 0;

            foundTrees |= c.TreeAmount > 0;
        }

        if (!foundStone)
            return Validation.NoStone;
        if (!foundIron)
            return Validation.NoIron;
        if (!foundFertile)
            return Validation.NoFertile;
        if (!foundShallowWater)
            return Validation.NoShallowWater;
        if (!foundTrees)
            return Validation.NoTrees;

        return Validation.NoError;
    }

    /// <summary>
    /// Set by every ApplyBrush call, including the ones ClearMap makes; nothing here clears it.
    /// </summary>
    public bool dirty = false;
    public bool showGrid = false;

    public MapEdit.BrushMode brushMode;

    public Transform brushContainer;
    public TextMeshProUGUI brushSize;

    /// <summary>
    /// The cell painted by the last press; Update skips painting while the pointer stays on it, and
    /// null forces the next press to paint.
    /// </summary>
    private Cell lastCell = null;

    private Vector3 rightMouseDownPos;

    /// <summary>
    /// Each button child holds its highlight as its first child; all highlights are switched off
    /// and only the one at brushMode minus 1 is switched on. Forest (4) lights child 3, and None
    /// (0) lights none.
    /// </summary>
    private void RefreshButtonImages()
    {
        for (int i = 0; i < brushContainer.childCount; i++)
        {
            brushContainer.GetChild(i).GetChild(0).gameObject.SetActive(false);
            if (i == (int)brushMode-1)
            {
                brushContainer.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each time the component is enabled, the radius returns to 1 and the grid is hidden.
    /// </summary>
    private void OnEnable()
    {
        radius = 1;
        showGrid = false;
    }

    public void ToggleGrid()
    {
        showGrid = !showGrid;
    }

    /// <summary>
    /// Clearing lastCell lets the new brush paint even the cell that was painted last.
    /// </summary>
    private void SetBrushMode(MapEdit.BrushMode brush)
    {
        brushMode = brush;
        RefreshButtonImages();
        lastCell = null;
    }

    public void SetBarrenLand()
    {
        SetBrushMode(MapEdit.BrushMode.BarrenLand);
    }

    public void SetFertileLand()
    {
        SetBrushMode(MapEdit.BrushMode.FertileLand);
    }

    public void SetVeryFertileLand()
    {
        SetBrushMode(MapEdit.BrushMode.VeryFertileLand);
    }

    public void SetForest()
    {
        SetBrushMode(MapEdit.BrushMode.Forest);
    }

    public void SetShallowWater()
    {
        SetBrushMode(MapEdit.BrushMode.ShallowWater);
    }

    public void SetDeepWater()
    {
        SetBrushMode(BrushMode.DeepWater);
    }

    public void SetUnusableStone()
    {
        SetBrushMode(MapEdit.BrushMode.UnusableStone);
    }

    public void SetStone()
    {
        SetBrushMode(MapEdit.BrushMode.Stone);
    }

    public void SetIron()
    {
        SetBrushMode(MapEdit.BrushMode.Iron);
    }

    public void SetWitch()
    {
        SetBrushMode(MapEdit.BrushMode.Witch);
    }

    public void SetEmptyCave()
    {
        SetBrushMode(MapEdit.BrushMode.EmptyCave);
    }

    //Clear the map
    public void ClearMap()
    {
        // The four water colors are read once from the material and passed to every ApplyBrush
        // call.
        Color shallowColor = Water.inst.waterMat.GetColor("_Color");
        Color deepColor = Water.inst.waterMat.GetColor("_DeepColor");
        Color shallowSaltColor = Water.inst.waterMat.GetColor("_SaltColor");
        Color deepSaltColor = Water.inst.waterMat.GetColor("_SaltDeepColor");

        Cell[] cells = World.inst.GetCellsData();
        foreach (Cell c in cells)
        {
            // Every cell, edges included, becomes deep water; Update instead skips edge tiles.
            ApplyBrush(MapEdit.BrushMode.DeepWater, c, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
        }

        // Textures are rebuilt once after all cells change, followed by the same saltwater, water
        // texture, stored type and stone steps that Update runs after painting.
        TerrainGen.inst.UpdateTextures();

        Water.inst.SetupSaltwater();
        Water.inst.UpdateWaterTexture();

        foreach (Cell c in cells)
        {
            c.StorePostGenerationType();
        }
        World.inst.CombineStone();

        TreeSystem.inst.Reset();
    }

    /// <summary>
    /// Cells whose type is already None go straight to PlaceStone; any other cell first becomes
    /// barren land at fertility 0.
    /// </summary>
    private void ApplyStoneType(Cell c, ResourceType rt)
    {
        //If this is NOT a stref, we should replace with barren land
        if (c.Type != ResourceType.None)
        {
            c.Type = ResourceType.None;
            TerrainGen.inst.SetLandTile(c.x, c.z);
            TerrainGen.inst.SetFertileTile(c.x, c.z, 0);
            TerrainGen.inst.AddNoise(c);
        }

        World.inst.PlaceStone(c.x, c.z, rt);
    }

    /// <summary>
    /// Turns the cell into fertility-1 land, then registers a witch hut at its coordinates.
    /// </summary>
    private void ApplyWitch(Cell c)
    {
        c.Type = ResourceType.WitchHut;

        TerrainGen.inst.SetLandTile(c.x, c.z);
        TerrainGen.inst.SetFertileTile(c.x, c.z, 1);
        TerrainGen.inst.AddNoise(c);

        World.inst.AddWitchHut(c.x, c.z);
    }

    private void ApplyEmptyCave(Cell c)
    {
        c.Type = ResourceType.EmptyCave;

        TerrainGen.inst.SetLandTile(c.x, c.z);
        TerrainGen.inst.SetFertileTile(c.x, c.z, 1);
        TerrainGen.inst.AddNoise(c);

        Cave built = World.inst.AddEmptyCave(c.x, c.z);
        built.replaceOnKeepPlacement = true; //The map editor uses Keep objective completion to ensure that all caves are accessible
    }

    /// <summary>
    /// Marks the map dirty, clears rocks unless the brush is None, and resets deepWater before
    /// painting. The switch then changes the cell, and the final step recolors water around it.
    /// With None, no switch case matches, so only deepWater is reset and colors are refreshed.
    /// </summary>
    private void ApplyBrush(MapEdit.BrushMode brush, Cell c, Color shallowColor, Color deepColor, Color shallowSaltColor, Color deepSaltColor)
    {
        dirty = true;

        if (brush != MapEdit.BrushMode.None)
        {
            World.inst.ClearRocksDuringEdit(c);
        }

        // Only the DeepWater case sets this back to true, so painting shallow water or land over
        // deep water leaves it shallow.
        c.deepWater = false;

        switch (brush)
        {
            case MapEdit.BrushMode.BarrenLand:
                {
                    TreeSystem.inst.DeleteTreesAt(c);

                    c.Type = ResourceType.None;
                    TerrainGen.inst.SetLandTile(c.x, c.z);
                    TerrainGen.inst.SetFertileTile(c.x, c.z, 0);
                    TerrainGen.inst.AddNoise(c);
                }
                break;

            case MapEdit.BrushMode.FertileLand:
                {   
                    TreeSystem.inst.DeleteTreesAt(c);

                    c.Type = ResourceType.None;
                    TerrainGen.inst.SetLandTile(c.x, c.z);
                    TerrainGen.inst.SetFertileTile(c.x, c.z, 1);
                    TerrainGen.inst.AddNoise(c);
                }
                break;

            case MapEdit.BrushMode.VeryFertileLand:
                {
                    TreeSystem.inst.DeleteTreesAt(c);

                    c.Type = ResourceType.None;
                    TerrainGen.inst.SetLandTile(c.x, c.z);
                    TerrainGen.inst.SetFertileTile(c.x, c.z, 2);
                    TerrainGen.inst.AddNoise(c);
                }
                break;

            case MapEdit.BrushMode.Forest:
                {
                    // A non-None cell, such as water or stone, first becomes fertility-1 land; a
                    // None cell keeps its fertility.
                    if (c.Type != ResourceType.None)
                    {
                        c.Type = ResourceType.None;
                        TerrainGen.inst.SetLandTile(c.x, c.z);
                        TerrainGen.inst.SetFertileTile(c.x, c.z, 1);
                        TerrainGen.inst.AddNoise(c);
                    }

                    // Trees are added only to a cell that has none, so repainting forest never
                    // thickens it.
                    if (c.TreeAmount == 0)
                    {
                        // One count is drawn from SRand.Range(1, 5), and PlaceTree is called that
                        // many times on this cell.
                        int numTrees = SRand.Range(1, 5);
                        for (int i=0; i < numTrees; i++)
                        {
                            TreeSystem.inst.PlaceTree(c);
                        }
                    }
                }
                break;

            case MapEdit.BrushMode.ShallowWater:
                {
                    TreeSystem.inst.DeleteTreesAt(c);

                    TerrainGen.inst.SetWaterTile(c.x, c.z);
                    // The height is waterHeightShallow minus SRand.value times 0.1; a value of 0.5
                    // puts the tile 0.05 below that height.
                    TerrainGen.inst.SetTileHeight(c, TerrainGen.waterHeightShallow - SRand.value*0.1f); //some variety in the depth of the water
                    TerrainGen.inst.AddNoise(c);
                }
                break;

            case MapEdit.BrushMode.DeepWater:
                {
                    TreeSystem.inst.DeleteTreesAt(c);

                    TerrainGen.inst.SetWaterTile(c.x, c.z);
                    // Unlike shallow water, deep water gets a fixed height and no noise.
                    TerrainGen.inst.SetTileHeight(c, TerrainGen.waterHeightDeep); 
                    c.deepWater = true;
                }
                break;

            case MapEdit.BrushMode.UnusableStone:
                {
                    ApplyStoneType(c, ResourceType.UnusableStone);
                }
                break;

            case MapEdit.BrushMode.Stone:
                {
                    ApplyStoneType(c, ResourceType.Stone);
                }
                break;

            case MapEdit.BrushMode.Iron:
                {
                    ApplyStoneType(c, ResourceType.IronDeposit);
                }
                break;

            case MapEdit.BrushMode.Witch:
                {
                    ApplyWitch(c);
                }
                break;
            case MapEdit.BrushMode.EmptyCave:
                {
                    ApplyEmptyCave(c);
                }
                break;
        }

        //it's oceany stuff!
        if (c.Type == ResourceType.Water) {
            SetWaterTileColor(c, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
        }
        else
        {
            // When the painted cell is not water, each of its eight neighbors is recolored, since
            // a land edit can change which water counts as shore. Null results skip neighbors
            // outside the grid, and SetWaterTileColor ignores neighbors that are not water.
            Cell c2 = World.inst.GetCellData(c.x, c.z - 1);
            if (c2 != null)
            {
                SetWaterTileColor(c2, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
            }

            Cell c3 = World.inst.GetCellData(c.x - 1, c.z - 1);
            if (c3 != null)
            {
                SetWaterTileColor(c3, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
            }

            Cell c4 = World.inst.GetCellData(c.x + 1, c.z - 1);
            if (c4 != null)
            {
                SetWaterTileColor(c4, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
            }

            Cell c5 = World.inst.GetCellData(c.x - 1, c.z);
            if (c5 != null)
            {
                SetWaterTileColor(c5, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
            }

            Cell c6 = World.inst.GetCellData(c.x + 1, c.z);
            if (c6 != null)
            {
                SetWaterTileColor(c6, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
            }

            Cell c7 = World.inst.GetCellData(c.x, c.z + 1);
            if (c7 != null)
            {
                SetWaterTileColor(c7, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
            }

            Cell c8 = World.inst.GetCellData(c.x - 1, c.z + 1);
            if (c8 != null)
            {
                SetWaterTileColor(c8, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
            }

            Cell c9 = World.inst.GetCellData(c.x + 1, c.z + 1);
            if (c9 != null)
            {
                SetWaterTileColor(c9, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
            }
        }
    }

    /// <summary>
    /// Non-water cells are ignored. A water cell with any non-water neighbor gets shoreColor;
    /// otherwise deepWater and saltWater choose among four colors. A deep, salt cell surrounded by
    /// water gets deepSaltColor. Null neighbor entries are skipped.
    /// </summary>
    private void SetWaterTileColor(Cell c, Color shallowColor, Color deepColor, Color shallowSaltColor, Color deepSaltColor)
    {
        if (c.Type != ResourceType.Water)
        {
            return;
        }

        World.inst.GetNeighborCellsExtended(c, ref scratchArray);
        bool foundLand = false;
        for (int j = 0; j < scratchArray.Length; j++)
        {
            if (scratchArray[j] != null)
            {
                if (scratchArray[j].Type != ResourceType.Water)
                {
                    foundLand = true;
                    break;
                }
            }
        }

        if (!foundLand)
        {
            if (c.deepWater)
            {
                if (c.saltWater)
                {
                    TerrainGen.inst.SetTerrainPixelColor(c.x, c.z, deepSaltColor);
                }
                else
                {
                    TerrainGen.inst.SetTerrainPixelColor(c.x, c.z, deepColor);
                }
            }
            else
            {
                if (c.saltWater)
                {
                    TerrainGen.inst.SetTerrainPixelColor(c.x, c.z, shallowSaltColor);
                }
                else
                {
                    TerrainGen.inst.SetTerrainPixelColor(c.x, c.z, shallowColor);
                }
            }
        }
        else
        {
            TerrainGen.inst.SetTerrainPixelColor(c.x, c.z, TerrainGen.inst.shoreColor);
        }
    }

    /// <summary>
    /// Radius is passed to ForEachTileTouchingRadius and to the overlay circle. The label shows
    /// radius plus one, so radius 0 displays 1.
    /// </summary>
    private float radius = 1;
    Color cursorColor = new Color(1f, 1f, 1f, 0.25f);

    public void IncreaseRadius()
    {
        radius += 1.0f;
    }

    public void DecreaseRadius()
    {
        // Clamped at 0; IncreaseRadius has no upper bound.
        radius -= 1.0f;
        if (radius < 0)
        {
            radius = 0f;
        }
    }

    public GameObject gridOn;

    private void Update()
    {
        gridOn.SetActive(showGrid);
        brushSize.SetText("{0}", radius + 1.0f);
        treeCount.SetText("{0} / {1}", TreeSystem.inst.GetTreeCount(), TreeSystem.inst.GetSystemMax());

        Ray ray = PointingSystem.GetPointer().GetRay();
        // The cursor point is where the ray meets the y=0 plane, not the terrain surface.
        Plane plane = new Plane(new Vector3(0, 1, 0), new Vector3(0, 0, 0));
        plane.Raycast(ray, out var hitDist);

        Vector3 worldCursor = ray.GetPoint(hitDist);
        Cell c = World.inst.GetCellData(worldCursor);

        // Painting needs a primary press that is not over UI. The lastCell check stops repeated
        // painting of the same cell across frames.
        if (PointingSystem.GetPointer().GetPrimaryDownThisFrame() && !GameUI.inst.PointerOverUI())
        {

            if (lastCell != c)
            {
                //Get colors
                Color shallowColor = Water.inst.waterMat.GetColor("_Color");
                Color deepColor = Water.inst.waterMat.GetColor("_DeepColor");
                Color shallowSaltColor = Water.inst.waterMat.GetColor("_SaltColor");
                Color deepSaltColor = Water.inst.waterMat.GetColor("_SaltDeepColor");

                if (c != null)
                {
                    World.inst.ForEachTileTouchingRadius(c.Center, radius, (x, z, tile) =>
                    {
                        // Border tiles are never edited; with a GridWidth of 100, only x from 1 to
                        // 98 can change.
                        if (tile.x <= 0 || tile.z <= 0 || tile.x >= World.inst.GridWidth - 1 || tile.z >= World.inst.GridHeight - 1)
                        {
                            return; //can't edit edges
                        }

                        ApplyBrush(brushMode, tile, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
                    });

                    // The cell under the cursor is painted directly as well, under the same border
                    // rule.
                    if (c.x > 0 && c.z > 0 && c.x < World.inst.GridWidth - 1 && c.z < World.inst.GridHeight - 1)
                    {
                        ApplyBrush(brushMode, c, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
                    }

                    // A ring two tiles wider is scanned. For brushes other than None and the two
                    // water brushes, any water found there, including deep water, is repainted as
                    // shallow water, again skipping border tiles.
                    World.inst.ForEachTileTouchingRadius(c.Center, radius + 2, (x, z, tile) =>
                    {
                        if(tile.Type == ResourceType.Water && brushMode != BrushMode.None && brushMode != BrushMode.ShallowWater && brushMode != BrushMode.DeepWater)
                        {
                            if (tile.x <= 0 || tile.z <= 0 || tile.x >= World.inst.GridWidth - 1 || tile.z >= World.inst.GridHeight - 1)
                            {
                                return; //can't edit edges
                            }

                            ApplyBrush(BrushMode.ShallowWater, tile, shallowColor, deepColor, shallowSaltColor, deepSaltColor);
                        }
                    });

                    // Textures and water are rebuilt once per press, after all tiles are changed,
                    // and in the same order as ClearMap.
                    TerrainGen.inst.UpdateTextures();

                    Water.inst.SetupSaltwater();
                    Water.inst.UpdateWaterTexture();

                    Cell[] cells = World.inst.GetCellsData();
                    foreach (Cell cell in cells)
                    {
                        cell.StorePostGenerationType();
                    }
                    World.inst.CombineStone();
                }

                // Set even when c is null, so a press off the map also counts as the last cell.
                lastCell = c;
            }
        }

        // Stores the screen position at the secondary press; a release within 4 pixels of it
        // deselects the brush, while a longer drag leaves the brush unchanged.
        if (PointingSystem.GetPointer().GetSecondaryDown())
        {
            rightMouseDownPos = Input.mousePosition;
        }

        if(PointingSystem.GetPointer().GetSecondaryUp() && Vector3.Distance(rightMouseDownPos, Input.mousePosition) < 4)
        {
            brushMode = BrushMode.None;
            RefreshButtonImages();

            lastCell = null;
        }

        if (c != null && brushMode != BrushMode.None)
        {
            // The overlay circle is drawn at the cell center, with height clamped to at least 0.
            // It fades in only while a brush is active over a cell and fades out otherwise.
            Vector3 pos = c.Center;
            pos.y = Mathf.Max(0, pos.y);
            TerrainGen.inst.ClearOverlay(false);
            TerrainGen.inst.SetOverlayCircle(pos, radius, this.cursorColor);
            TerrainGen.inst.FadeOverlay(1f);
        }
        else
        {
            TerrainGen.inst.FadeOverlay(0f);
        }
    }

    /// <summary>
    /// Label that Update fills each frame with the current and maximum tree counts from TreeSystem.
    /// </summary>
    public TextMeshProUGUI treeCount;
}
