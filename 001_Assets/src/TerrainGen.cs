using UnityEngine;

/// <summary>
/// The ground of the map, built from World's cells as chunks of ChunkSize tiles: a height per
/// tile (land 0, water below), a colour per tile (fertility, shore, water), snow that settles in
/// winter, and two per-tile textures laid over it: the overlay (ranges and brushes) and the
/// territory (where the held building may go). Rebuilt whenever the grid size or seed changes;
/// edits mark chunks dirty and reach them at the end of the frame or on UpdateTextures.
/// </summary>
public class TerrainGen : MonoBehaviour
{
    public static TerrainGen inst;

    public static float waterHeightShallow = -0.5f;
    public static float waterHeightDeep = -1f;
    public static float waterHeightMoat = -0.35f;

    public const int ChunkSize = 32;

    public Material terrainMaterial;
    public Color tileColor = new Color(0.45f, 0.55f, 0.25f);
    public Color fertileColor = new Color(0.25f, 0.45f, 0.1f);
    public Color shoreColor = new Color(0.75f, 0.7f, 0.5f);
    public Color snowColor = new Color(0.95f, 0.95f, 1f);
    public Color outsideTerritoryColor = new Color(0f, 0f, 0f, 0.5f);
    public float noise = 0.05f;
    public float snowFadeTime = 10f;
    public float overlayFadeTime = 0.25f;
    public float territoryBlendTime = 0.25f;

    public float snowFade;

    int width, height, seed;
    float[] tileHeight;
    TerrainChunk[] chunks;
    int chunksX, chunksZ;
    Texture2D overlay, territory, territoryOld;
    float pulse;

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Builds the chunks from the cells when the world is new or resized.
    /// </summary>
    void EnsureGrid()
    {
        World w = World.inst;
        if (chunks != null && w.GridWidth == width && w.GridHeight == height && w.seed == seed)
        {
            return;
        }
        if (chunks != null)
        {
            foreach (var c in chunks)
            {
                Destroy(c.gameObject);
            }
        }
        width = w.GridWidth;
        height = w.GridHeight;
        seed = w.seed;
        tileHeight = new float[width * height];
        chunksX = (width + ChunkSize - 1) / ChunkSize;
        chunksZ = (height + ChunkSize - 1) / ChunkSize;
        chunks = new TerrainChunk[chunksX * chunksZ];
        overlay = NewTexture(Color.clear);
        territory = NewTexture(Color.clear);
        territoryOld = NewTexture(Color.clear);
        for (int j = 0; j < chunksZ; j++)
        {
            for (int i = 0; i < chunksX; i++)
            {
                var go = new GameObject("TerrainChunk");
                go.transform.SetParent(transform);
                go.transform.position = new Vector3(i * ChunkSize, 0f, j * ChunkSize);
                go.AddComponent<MeshFilter>().mesh = new Mesh();
                go.AddComponent<MeshRenderer>().material = terrainMaterial;
                go.AddComponent<MeshCollider>();
                var chunk = go.AddComponent<TerrainChunk>();
                chunk.x = i;
                chunk.z = j;
                chunk.SetColors(tileColor, fertileColor, shoreColor, snowColor);
                chunk.Generate(Mathff.Min(ChunkSize, width - i * ChunkSize), Mathff.Min(ChunkSize, height - j * ChunkSize));
                chunk.UpdateDimensions(new Vector4(width, height, i * ChunkSize, j * ChunkSize));
                chunk.ApplyOverlayTexture(overlay);
                chunk.SetTerritoryTextures(territoryOld, territory, territoryBlendTime);
                chunk.SetOverlayFade(0f);
                chunk.UpdateFade(0f);
                chunks[j * chunksX + i] = chunk;
            }
        }
        for (int z = 0; z < height; z++)
        {
            for (int x = 0; x < width; x++)
            {
                Cell c = w.GetCellData(x, z);
                if (c.Type == ResourceType.Water)
                {
                    SetTileHeight(c, c.deepWater ? waterHeightDeep : waterHeightShallow);
                    SetTerrainPixelColor(x, z, shoreColor);
                }
                else
                {
                    UpdateTileFertility(x, z);
                }
            }
        }
        UpdateTextures();
    }

    Texture2D NewTexture(Color fill)
    {
        var t = new Texture2D(width, height, TextureFormat.ARGB32, false);
        t.filterMode = FilterMode.Point;
        Color[] px = t.GetPixels();
        for (int i = 0; i < px.Length; i++)
        {
            px[i] = fill;
        }
        t.SetPixels(px);
        t.Apply(false);
        return t;
    }

    TerrainChunk ChunkAt(int x, int z)
    {
        return chunks[(z / ChunkSize) * chunksX + x / ChunkSize];
    }

    public Vector2 GridDimensions()
    {
        EnsureGrid();
        return new Vector2(width, height);
    }

    public float GetTileHeight(Cell c)
    {
        EnsureGrid();
        return tileHeight[c.z * width + c.x];
    }

    /// <summary>
    /// Sets the tile's height. Its centre takes the height; every other mesh point takes the
    /// lowest height of the tiles around it, so shores slope down into the water.
    /// </summary>
    public void SetTileHeight(Cell c, float h)
    {
        EnsureGrid();
        tileHeight[c.z * width + c.x] = h;
        for (int gz = 2 * c.z; gz <= 2 * c.z + 2; gz++)
        {
            for (int gx = 2 * c.x; gx <= 2 * c.x + 2; gx++)
            {
                SetPoint(gx, gz, PointHeight(gx, gz));
            }
        }
    }

    float PointHeight(int gx, int gz)
    {
        if ((gx & 1) == 1 && (gz & 1) == 1)
        {
            return tileHeight[(gz / 2) * width + gx / 2];
        }
        float h = float.MaxValue;
        for (int z = (gz - 1) / 2; z <= gz / 2; z++)
        {
            for (int x = (gx - 1) / 2; x <= gx / 2; x++)
            {
                if (x >= 0 && z >= 0 && x < width && z < height)
                {
                    h = Mathff.Min(h, tileHeight[z * width + x]);
                }
            }
        }
        return h;
    }

    /// <summary>
    /// A mesh point on a chunk border belongs to every chunk that touches it.
    /// </summary>
    void SetPoint(int gx, int gz, float y)
    {
        for (int j = Mathff.Max(0, (gz - 1) / (2 * ChunkSize)); j <= Mathff.Min(chunksZ - 1, gz / (2 * ChunkSize)); j++)
        {
            for (int i = Mathff.Max(0, (gx - 1) / (2 * ChunkSize)); i <= Mathff.Min(chunksX - 1, gx / (2 * ChunkSize)); i++)
            {
                TerrainChunk chunk = chunks[j * chunksX + i];
                int lx = gx - 2 * ChunkSize * i, lz = gz - 2 * ChunkSize * j;
                if (lx >= 0 && lz >= 0 && lx <= 2 * chunk.SizeX && lz <= 2 * chunk.SizeZ)
                {
                    chunk.SetVert(lx, lz, y);
                }
            }
        }
    }

    public void AddNoise(Cell c)
    {
        SetTileHeight(c, GetTileHeight(c) + SRand.Range(-noise, noise));
    }

    public void SetLandTile(int x, int z)
    {
        EnsureGrid();
        SetTileHeight(World.inst.GetCellData(x, z), 0f);
        UpdateTileFertility(x, z);
    }

    public void SetWaterTile(int x, int z)
    {
        EnsureGrid();
        SetTileHeight(World.inst.GetCellData(x, z), waterHeightShallow);
        SetTerrainPixelColor(x, z, shoreColor);
    }

    public void SetFertileTile(int x, int z, int fertile)
    {
        EnsureGrid();
        World.inst.GetCellData(x, z).fertile = fertile;
        UpdateTileFertility(x, z);
    }

    /// <summary>
    /// Colours the tile by its fertility with irrigation, from plain (0) to lush (3).
    /// </summary>
    public void UpdateTileFertility(int x, int z)
    {
        SetTerrainPixelColor(x, z, Color.Lerp(tileColor, fertileColor, World.inst.GetCellData(x, z).GetEffectiveFertility() / 3f));
    }

    public void SetTerrainPixelColor(int x, int z, Color c)
    {
        EnsureGrid();
        TerrainChunk chunk = ChunkAt(x, z);
        chunk.SetChunkPixelColor(x % ChunkSize, z % ChunkSize, c);
        chunk.dirtyVerts = true;
    }

    /// <summary>
    /// Sends the edited heights and colours to the chunks now.
    /// </summary>
    public void UpdateTextures()
    {
        EnsureGrid();
        foreach (var c in chunks)
        {
            if (c.dirtyVerts)
            {
                c.FinalizeChanges();
                c.dirtyVerts = false;
            }
        }
    }

    public float GetSnowFade()
    {
        return snowFade;
    }

    public void UpdateCursorPosition(Vector4 cursor)
    {
        EnsureGrid();
        foreach (var c in chunks)
        {
            c.UpdateCursorPosition(cursor);
        }
    }

    public Color GetOverlayPixelColor(int x, int z)
    {
        EnsureGrid();
        return overlay.GetPixel(x, z);
    }

    public void SetOverlayPixelColor(int x, int z, Color c)
    {
        EnsureGrid();
        overlay.SetPixel(x, z, c);
    }

    /// <summary>
    /// Sends the overlay pixels to the chunks.
    /// </summary>
    public void UpdateOverlayTextures()
    {
        EnsureGrid();
        overlay.Apply(false);
        foreach (var c in chunks)
        {
            c.ApplyOverlayTexture(overlay);
        }
    }

    public void FadeOverlay()
    {
        FadeOverlay(1f);
    }

    public void FadeOverlay(float alpha)
    {
        EnsureGrid();
        foreach (var c in chunks)
        {
            c.SetOverlayFadeOverTime(alpha, overlayFadeTime);
        }
    }

    /// <summary>
    /// Empties the overlay; by default also sends it and fades it out, while ClearOverlay(false)
    /// only empties it for a redraw.
    /// </summary>
    public void ClearOverlay()
    {
        ClearOverlay(true);
    }

    public void ClearOverlay(bool apply)
    {
        EnsureGrid();
        Color[] px = overlay.GetPixels();
        for (int i = 0; i < px.Length; i++)
        {
            px[i] = Color.clear;
        }
        overlay.SetPixels(px);
        if (apply)
        {
            UpdateOverlayTextures();
            FadeOverlay(0f);
        }
    }

    /// <summary>
    /// Paints the tiles whose centres are within radius of pos and sends the overlay.
    /// </summary>
    public void SetOverlayCircle(Vector3 pos, float radius, Color color)
    {
        EnsureGrid();
        int r = Mathf.CeilToInt(radius);
        for (int z = Mathff.Max(0, (int)pos.z - r); z <= Mathff.Min(height - 1, (int)pos.z + r); z++)
        {
            for (int x = Mathff.Max(0, (int)pos.x - r); x <= Mathff.Min(width - 1, (int)pos.x + r); x++)
            {
                if (Mathff.DistSqrdXZ(new Vector3(x + 0.5f, 0f, z + 0.5f), pos) <= radius * radius)
                {
                    overlay.SetPixel(x, z, color);
                }
            }
        }
        UpdateOverlayTextures();
    }

    public void RedrawOverlayCircle(Vector3 pos, int radius, Color color)
    {
        ClearOverlay(false);
        SetOverlayCircle(pos, radius, color);
        FadeOverlay(1f);
    }

    /// <summary>
    /// Marks the tiles where the held building may go: land of the landmass, and for roads its
    /// water too; the rest is shaded. The old texture blends into the new.
    /// </summary>
    public void UpdateTerritoryTexture(bool isRoad, int landmass)
    {
        DrawTerritory(c => c.landMassIdx == landmass && (isRoad || c.Type != ResourceType.Water));
    }

    public void HighlightCurrentLandmass()
    {
        UpdateTerritoryTexture(false, Player.inst.FocusedLandMass);
        PulseTerritory();
    }

    /// <summary>
    /// The keep may start on any land.
    /// </summary>
    public void StartingLandMassEffect()
    {
        DrawTerritory(c => c.landMassIdx != -1 && c.Type != ResourceType.Water);
        PulseTerritory();
    }

    /// <summary>
    /// Outposts go on land away from the kingdom's own landmass.
    /// </summary>
    public void OutputLocationsEffect()
    {
        int own = Player.inst.FocusedLandMass;
        DrawTerritory(c => c.landMassIdx != -1 && c.landMassIdx != own && c.Type != ResourceType.Water);
        PulseTerritory();
    }

    void DrawTerritory(System.Func<Cell, bool> inside)
    {
        EnsureGrid();
        Texture2D t = territoryOld;
        territoryOld = territory;
        territory = t;
        Color[] px = territory.GetPixels();
        for (int z = 0; z < height; z++)
        {
            for (int x = 0; x < width; x++)
            {
                px[z * width + x] = inside(World.inst.GetCellData(x, z)) ? Color.clear : outsideTerritoryColor;
            }
        }
        territory.SetPixels(px);
        territory.Apply(false);
        foreach (var c in chunks)
        {
            c.SetTerritoryTextures(territoryOld, territory, territoryBlendTime);
        }
    }

    public void ShowTerritory(bool show)
    {
        EnsureGrid();
        foreach (var c in chunks)
        {
            c.UpdateFade(show ? 1f : 0f);
        }
    }

    /// <summary>
    /// Flashes the territory, e.g. after a placement it does not allow.
    /// </summary>
    public void PulseTerritory()
    {
        pulse = 1f;
    }

    void LateUpdate()
    {
        if (World.inst == null || World.inst.GridWidth <= 0 || World.inst.GridHeight <= 0)
        {
            return;
        }
        EnsureGrid();
        float dt = Time.deltaTime;
        snowFade = Mathf.MoveTowards(snowFade, Weather.inst.season == Weather.Season.Winter ? 1f : 0f, dt / snowFadeTime);
        pulse = Mathf.MoveTowards(pulse, 0f, Time.unscaledDeltaTime * 2f);
        foreach (var c in chunks)
        {
            c.SetSnowFade(snowFade);
            c.UpdateHighlight(pulse);
        }
        UpdateTextures();
    }
}
