/*
 * Derives water rendering data from the world grid. It marks salt water bands along the map edges
 * and grows shallow water outward from land. It then gives each water cell a deep or shallow
 * status, a landmass index, a height and a terrain colour, and bakes a per-cell shore texture for
 * the water material. SetupSaltwater and SetupShallowWater write into the World's Cell objects,
 * and UpdateWaterTexture reads Type and saltWater from those same cells, so the texture reflects
 * whatever state the setup passes have left. Shallow growth uses int arrays holding -1 for deep
 * water and a landmass index otherwise, double-buffered between passes. Distance tests compare
 * squared integer distances.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Water : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so other code can reach the component through Water.inst.
        /// </summary>
        public static Water inst;
        Texture2D vectorMap;
        public FilterMode mode; 
        public Material waterMat;

        /// <summary>
        /// Number of growth passes in SetupShallowWater. Each pass extends shallow water by one
        /// cell, so 4 gives a shallow band up to four cells wide around land.
        /// </summary>
        public int shallowWaterRange = 4;
        public int shallowWaterSeparation = 3;
        public float frequency = 2.0f;
        public float amplitude = 1.0f;

        void Awake() { inst = this; }

        public void UpdateWaterTexture()
        {
            Vector2 gridDimentions = TerrainGen.inst.GridDimensions();
            // The texture spans three grid widths and three grid heights, so it covers the map
            // plus a grid-sized margin on every side; for a 100×100 grid it is 300×300.
            vectorMap = new Texture2D((int)gridDimentions.x * 3, (int)gridDimentions.y * 3, TextureFormat.ARGB32, false);

            // Loop coordinates run from -size to 2·size-1 and are shifted by +size when written,
            // so in the example grid cell (0,0) lands on pixel (100,100). Cells outside the map
            // are sampled through the clamped lookup in ShoreVector.
            for (int z = -(int)gridDimentions.y; z < gridDimentions.y * 2; z++)
            {
                for (int x = -(int)gridDimentions.x; x < gridDimentions.x * 2; x++)
                {
                    vectorMap.SetPixel(x + (int)gridDimentions.x, z + (int)gridDimentions.y, ShoreVector(x, z));
                }
            }
            // Apply uploads the pixels; without it the SetPixel writes would not reach the
            // material.
            vectorMap.filterMode = mode;
            vectorMap.Apply();
            // Reading renderer.material gives this renderer its own material instance, and that
            // instance receives the texture.
            GetComponent<MeshRenderer>().material.mainTexture = vectorMap;
        }

        /// <summary>
        /// Works in squared distance to avoid square roots and only ever lowers closestDist, so the
        /// caller's starting value acts as an exclusive cut-off.
        /// </summary>
        private void EvalClosest2DDistSqrd(int x1, int z1, int x2, int z2, ref int closestDist)
        {
            int dist = (x1 - x2) * (x1 - x2) + (z1 - z2) * (z1 - z2);
            if (dist < closestDist)
            {
                closestDist = dist;
            }
        }

        private Color ShoreVector(int x, int z)
        {
            // Clamped lookup means points outside the map repeat the nearest edge cell's values.
            Cell cell = World.inst.GetCellDataClamped(x, z);
            if (cell.Type != ResourceType.Water)
            {
                // Land pixels get blue 1 and alpha 0. Water pixels, returned below, carry
                // saltAlpha in green, shallowAlpha in blue and the default alpha of 1 from the
                // three-argument Color constructor.
                return new Color(0, 0, 1, 0);
            }

            int gridWidth = World.inst.GridWidth;
            int gridHeight = World.inst.GridHeight;
            Cell[] cellData = World.inst.GetCellsData();
            
            float shallowAlpha = 0.0f;
            {
                // shallow water is antialiased over ShallowAlphaDist cells
                const int ShallowAlphaDist = 4;
                // Starts at the cut-off 4² = 16, so only land strictly closer than four cells
                // affects the result.
                int farClosestCellDist = (ShallowAlphaDist * ShallowAlphaDist);
                // Checks square rings of radius 1, 2 and 3 around the cell, visiting only each
                // ring's perimeter, and stops at the first ring that holds qualifying land.
                for (int i = 1; i < ShallowAlphaDist; i++)
                {
                    int r = i;
                    // Ring bounds are clamped to the grid, so near an edge the ring is cut short
                    // and the clamped side column or row is examined again at larger radii.
                    int minX = Mathff.Clamp(x - r, 0, gridWidth - 1);
                    int maxX = Mathff.Clamp(x + r, 0, gridWidth - 1);
                    int minZ = Mathff.Clamp(z - r, 0, gridHeight - 1);
                    int maxZ = Mathff.Clamp(z + r, 0, gridHeight - 1);

                    // top and bottom
                    {
                        int nz = minZ;
                        for (int nx = minX; nx <= maxX; nx++)
                        {
                            // Row-major index z * gridWidth + x into the flat cell array.
                            if (cellData[nz * gridWidth + nx].Type != ResourceType.Water)
                            {
                                EvalClosest2DDistSqrd(nx, nz, x, z, ref farClosestCellDist);
                            }
                        }
                        //bottom
                        nz = maxZ;
                        for (int nx = minX; nx <= maxX; nx++)
                        {
                            if (cellData[nz * gridWidth + nx].Type != ResourceType.Water)
                            {
                                EvalClosest2DDistSqrd(nx, nz, x, z, ref farClosestCellDist);
                            }
                        }
                    }
                    //left and right but not top and bottom corners
                    {
                        int nx = minX;
                        // Rows minZ and maxZ were handled above, so the side columns run strictly
                        // between them and the corners are not tested twice.
                        for (int nz = minZ + 1; nz < maxZ; nz++)
                        {
                            if (cellData[nz * gridWidth + nx].Type != ResourceType.Water)
                            {
                                EvalClosest2DDistSqrd(nx, nz, x, z, ref farClosestCellDist);
                            }
                        }
                        //right
                        nx = maxX;
                        for (int nz = minZ + 1; nz < maxZ; nz++)
                        {
                            if (cellData[nz * gridWidth + nx].Type != ResourceType.Water)
                            {
                                EvalClosest2DDistSqrd(nx, nz, x, z, ref farClosestCellDist);
                            }
                        }
                    }

                    if (farClosestCellDist < (ShallowAlphaDist * ShallowAlphaDist))
                    {
                        // Fades linearly with true distance. An orthogonal land neighbour (d² = 1)
                        // gives 1 − 1/4 = 0.75, a diagonal one (d² = 2) gives about 0.65, and land
                        // at offset (3, 2) (d² = 13) gives about 0.10.
                        shallowAlpha = Mathf.Lerp(1, 0, Mathf.Sqrt(farClosestCellDist) / ShallowAlphaDist);
                        break;
                    }
                }
            }

            float saltAlpha = 0.0f;
            // Cells already marked salt are fully salty; fresh water cells fade toward nearby salt
            // cells over a smaller radius.
            if (cell.saltWater)
            {
                saltAlpha = 1.0f;
            }
            else
            {
                // salt water is antialiased over SaltAlphaDist cells
                const int SaltAlphaDist = 3;
                // Cut-off 3² = 9 with rings of radius 1 and 2, so an adjacent salt cell gives 1 −
                // 1/3 ≈ 0.67 and one at offset (2, 0) gives 1 − 2/3 ≈ 0.33.
                int saltClosestCellDist = (SaltAlphaDist * SaltAlphaDist);

                for (int i = 1; i < SaltAlphaDist; i++)
                {
                    int r = i;
                    int minX = Mathff.Clamp(x - r, 0, World.inst.GridWidth - 1);
                    int maxX = Mathff.Clamp(x + r, 0, World.inst.GridWidth - 1);
                    int minZ = Mathff.Clamp(z - r, 0, World.inst.GridHeight - 1);
                    int maxZ = Mathff.Clamp(z + r, 0, World.inst.GridHeight - 1);

                    // top and bottom
                    {
                        int nz = minZ;
                        for (int nx = minX; nx <= maxX; nx++)
                        {
                            // Unlike the shallow search, neighbours here are read through
                            // GetCellData instead of by indexing the flat array.
                            if (World.inst.GetCellData( nx, nz).saltWater)
                            {
                                EvalClosest2DDistSqrd(nx, nz, x, z, ref saltClosestCellDist);
                            }
                        }
                        //bottom
                        nz = maxZ;
                        for (int nx = minX; nx <= maxX; nx++)
                        {
                            if (World.inst.GetCellData(nx, nz).saltWater)
                            {
                                EvalClosest2DDistSqrd(nx, nz, x, z, ref saltClosestCellDist);
                            }
                        }
                    }
                    //left and right but not top and bottom corners
                    {
                        int nx = minX;
                        for (int nz = minZ + 1; nz < maxZ; nz++)
                        {
                            if (World.inst.GetCellData(nx, nz).saltWater)
                            {
                                EvalClosest2DDistSqrd(nx, nz, x, z, ref saltClosestCellDist);
                            }
                        }
                        //right
                        nx = maxX;
                        for (int nz = minZ + 1; nz < maxZ; nz++)
                        {
                            if (World.inst.GetCellData(nx, nz).saltWater)
                            {
                                EvalClosest2DDistSqrd(nx, nz, x, z, ref saltClosestCellDist);
                            }
                        }
                    }

                    if (saltClosestCellDist < (SaltAlphaDist * SaltAlphaDist))
                    {
                        saltAlpha = Mathf.Lerp(1, 0, Mathf.Sqrt(saltClosestCellDist) / SaltAlphaDist);
                        break;
                    }
                }
            }

            return new Color(0, saltAlpha, shallowAlpha);
        }

        /// <summary>
        /// Marks a water cell as salt and returns false on land, so the edge runs in SetupSaltwater
        /// stop at the first land cell.
        /// </summary>
        bool TrySetSaltWater(int x, int z)
        {
            Cell cell = World.inst.GetCellDataUnsafe(x, z);
            if (cell.Type == ResourceType.Water)
            {				
				cell.saltWater = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Breadth-first flood from one land cell across every cell that deepWaterIn marks as not
        /// deep, meaning land plus shallow water found in earlier passes. Each deep water cell it
        /// touches receives, in deepWaterOut, the value of a marked 3×3 neighbour and is not
        /// expanded, so each pass grows the marked area by one cell.
        /// </summary>
        private void GrowShallowWater(Cell start, int[] deepWaterIn, int[] deepWaterOut, bool[] visited, bool doPerlinTest)
        {
            int gridWidth = World.inst.GridWidth;
            int gridHeight = World.inst.GridHeight;

            List<Cell> toVisit = new List<Cell>();
            // toVisit acts as a FIFO queue: items are taken from index 0 and appended at the end.
            toVisit.Add(start);

            while (toVisit.Count > 0)
            {
                Cell cell = toVisit[0];
                toVisit.RemoveAt(0);

                int cellIdx = cell.z * gridWidth + cell.x;
                // visited is shared by every start cell in a pass, so each cell is processed at
                // most once per pass even though SetupShallowWater starts a flood from every land
                // cell.
                if (visited[cellIdx])
                {
                    continue;
                }
                visited[cellIdx] = true;
                // A -1 in the input buffer means deep water as of the start of this pass. Cells
                // marked earlier in the same pass were written only to deepWaterOut, so they still
                // read -1 here and cannot seed further growth until the buffers are copied.
                if (deepWaterIn[cellIdx] == -1)
                {
                    int otherLandMass = -1;
                    for (int x = cell.x - 1; x <= cell.x + 1; x++)
                    {
                        for (int z = cell.z - 1; z <= cell.z + 1; z++)
                        {
                            Cell n = World.inst.GetCellDataClamped(x, z);
                            int nIdx = n.z * gridWidth + n.x;
                            int val = deepWaterIn[nIdx];
                            // If several neighbours are marked, the last one scanned wins: the
                            // largest x and, among those, the largest z.
                            if (val != -1) { otherLandMass = val; }
                        }
                    }

                    deepWaterOut[cellIdx] = otherLandMass;
                }
                else
                {
                    // Neighbours are queued only when their coordinate lies between 3 and size − 3
                    // inclusive, so the flood never walks the outermost rows and columns.
                    if (cell.x + 1 < gridWidth - 2)
                    {
                        toVisit.Add(World.inst.GetCellDataClamped(cell.x + 1, cell.z));
                    }
                    if (cell.x - 1 > 2)
                    {
                        toVisit.Add(World.inst.GetCellDataClamped(cell.x - 1, cell.z));
                    }
                    if (cell.z + 1 < gridHeight - 2)
                    {
                        toVisit.Add(World.inst.GetCellDataClamped(cell.x, cell.z + 1));
                    }
                    if (cell.z - 1 > 2)
                    {
                        toVisit.Add(World.inst.GetCellDataClamped(cell.x, cell.z - 1));
                    }
                }
            }
        }

        /// <summary>
        /// Relabels every entry equal to oldLandmassIdx across the whole array, one full scan per
        /// call.
        /// </summary>
        private void ReplaceLandmassIdx(int[] deepWaterIn, int oldLandmassIdx, int newLandmassIdx)
        {
            for (int i = 0; i < deepWaterIn.Length; i++)
            {
                if (deepWaterIn[i] == oldLandmassIdx)
                {
                    deepWaterIn[i] = newLandmassIdx;
                }
            }
        }

        /// <summary>
        /// For each land cell, scans its 7×7 neighbourhood. At the first land cell with a different
        /// landmass index it relabels that whole landmass to this cell's index, and the merged flag
        /// then ends the scan for this cell after a single merge.
        /// </summary>
        private void MergeNearbyLandmasses(int[] deepWaterIn)
        {
            int gridWidth = World.inst.GridWidth;
            for (int i = 0; i < deepWaterIn.Length; i++)
            {
                Cell cell = World.inst.GetCellDataUnsafe(i);
                if (cell.Type == ResourceType.Water) { continue; }
                int cellLandmassIdx = deepWaterIn[cell.z * gridWidth + cell.x];
                bool merged = false;
                for (int x = cell.x - 3; x <= cell.x + 3 && !merged; x++)
                {
                    for (int z = cell.z - 3; z <= cell.z + 3; z++)
                    {
                        Cell n = World.inst.GetCellDataClamped(x, z);
                        if (n == cell) { continue; }
                        if (n.Type == ResourceType.Water) { continue; }

                        int nIdx = n.z * gridWidth + n.x;
                        int nLandmassIdx = deepWaterIn[nIdx];

                        if (cellLandmassIdx != nLandmassIdx)
                        {
                            ReplaceLandmassIdx(deepWaterIn, nLandmassIdx, cellLandmassIdx);
                            merged = true;
                            break;
                        }
                    }
                }
            }
        }

        internal void SetupSaltwater()
        {
            // Salt bands reach 20% of the grid size in from each edge: for a 100×100 grid that is
            // 20 cells before the per-column offset.
            float width = World.inst.GridWidth * 0.2f;
            float height = World.inst.GridHeight * 0.2f;
            for (int x = 0; x < World.inst.GridWidth; x++)
            {
                // (int)(Sin(x) * 2) truncates toward zero, giving a small whole-number wobble in
                // band depth per column. For x = 1, sin 1 ≈ 0.84, so the offset is 1 and the run
                // covers z = 0 to 20.
                int saltDepth = (int)(Mathf.Sin(x) * 2);
                for (int z = 0; z < height + saltDepth; z++)
                {
                    // Each run starts at the edge and stops at the first land cell, so salt only
                    // spreads inward through unbroken water from the border.
                    if (!TrySetSaltWater(x, z))
                    {
                        break;
                    }
                }
                for (int z = 0; z < height + saltDepth; z++)
                {
                    if (!TrySetSaltWater(x, World.inst.GridHeight - 1 - z))
                    {
                        break;
                    }
                }
            }
            // The same pattern runs per row from the left and right edges, using the width-based
            // depth.
            for (int z = 0; z < World.inst.GridHeight; z++)
            {
                int saltDepth = (int)(Mathf.Sin(z) * 2);
                for (int x = 0; x < width + saltDepth; x++)
                {
                    if (!TrySetSaltWater(x, z))
                    {
                        break;
                    }
                }
                for (int x = 0; x < width + saltDepth; x++)
                {
                    if (!TrySetSaltWater(World.inst.GridWidth - 1 - x, z))
                    {
                        break;
                    }
                }
            }
        }


        internal void SetupShallowWater()
        {
            // visited is reset before each pass; deepWaterInfo is the read buffer and
            // deepWaterInfoSwap the write buffer.
            bool[] visited = new bool[World.inst.GridWidth * World.inst.GridHeight];
            int[] deepWaterInfo = new int[World.inst.GridWidth * World.inst.GridHeight];
            int[] deepWaterInfoSwap = new int[World.inst.GridWidth * World.inst.GridHeight];
            for (int i = 0, e = World.inst.GridWidth * World.inst.GridHeight; i < e; i++)
            {
                Cell c = World.inst.GetCellDataUnsafe(i);
                // -1 marks water, which counts as deep until growth reaches it; land cells carry
                // their existing landmass index.
                deepWaterInfo[i] = c.Type == ResourceType.Water ? -1 : c.landMassIdx;
                deepWaterInfoSwap[i] = deepWaterInfo[i];
            }

            int shallowDepth = shallowWaterRange;
            {
                System.Array.Copy(deepWaterInfo, deepWaterInfoSwap, deepWaterInfoSwap.Length);
                // Each pass grows from every land cell into the write buffer, then copies it back
                // so the next pass sees the new shallow cells as growable. After shallowWaterRange
                // passes, shallow water reaches up to that many cells from land.
                for (int i = 0; i < shallowDepth; i++)
                {
                    for (int d = 0; d < visited.Length; d++)
                    {
                        visited[d] = false;
                    }
                    for (int d = 0; d < visited.Length; d++)
                    {
                        Cell c = World.inst.GetCellDataUnsafe(d);
                        if (c.Type != ResourceType.Water)
                        {
                            GrowShallowWater(c, deepWaterInfo, deepWaterInfoSwap, visited, i == shallowDepth - 1);
                        }
                    }
                    System.Array.Copy(deepWaterInfoSwap, deepWaterInfo, deepWaterInfoSwap.Length);
                }

                // eliminate items with diagonals to remove pinch points
                {
                    // Pairs of (z, x) offsets: the four orthogonal neighbours first, then the four
                    // diagonals.
                    int[] offsets =
                    {
                        -1, 0, 1, 0, 0, 1, 0, -1,
                        -1, 1, 1, 1, -1, -1, 1, -1
                    };
                    // Two smoothing passes, each reading deepWaterInfo and writing
                    // deepWaterInfoSwap, so a fill made in one pass can enable further fills only
                    // in the next.
                    const int Iterations = 2;
                    for (int it = 0; it < Iterations; it++)
                    {
                        int gridWidth = World.inst.GridWidth;
                        int gridHeight = World.inst.GridHeight;
                        // The outer row and column of the grid are skipped so every offset stays
                        // inside the array.
                        for (int z = 1; z < gridHeight - 1; z++)
                        {
                            for (int x = 1; x < gridWidth - 1; x++)
                            {
                                int cellIdx = z * gridWidth + x;
                                if (deepWaterInfo[cellIdx] == -1)
                                {
                                    int count = 0;
                                    int landmass = -1;
                                    for (int i = 0; i < offsets.Length; i += 2)
                                    {
                                        int nIdx = (z + offsets[i + 0]) * gridWidth + (x + offsets[i + 1]);
                                        int v = deepWaterInfo[nIdx];
                                        if (v != -1)
                                        {
                                            count++;
                                            // landmass stores the neighbour's array index, not its
                                            // value; the value is read through it when the cell is
                                            // filled.
                                            landmass = nIdx;
                                        }
                                    }
                                    // A deep cell with exactly 4, or with 6 to 8, marked
                                    // neighbours out of 8 becomes shallow and takes the last
                                    // marked neighbour's landmass index. Counts of 5 or below 4
                                    // leave it deep.
                                    if (count == 4 ||
                                        count >= 6)
                                    {
                                        deepWaterInfoSwap[cellIdx] = deepWaterInfo[landmass];
                                    }
                                }
                            }
                        }
                        System.Array.Copy(deepWaterInfoSwap, deepWaterInfo, deepWaterInfoSwap.Length);
                    }
                }

                // Eight-slot buffer reused for every GetNeighborCellsExtended call.
                Cell[] cellsNeighbors = new Cell[8];
                // The four terrain colours are read once from the water material's shader
                // properties before the loop.
                Color waterColor = waterMat.GetColor("_Color");
                Color deepColor = waterMat.GetColor("_DeepColor");
                Color saltColor = waterMat.GetColor("_SaltColor");
                Color saltDeepColor = waterMat.GetColor("_SaltDeepColor");
                for (int i = 0, e = World.inst.GridWidth * World.inst.GridHeight; i < e; i++)
                {
                    Cell cell = World.inst.GetCellDataUnsafe(i);

                    if (cell.Type != ResourceType.Water)
                    {
                        cell.deepWater = false;
                    }
                    else if (deepWaterInfoSwap[i] != -1 && cell.Type == ResourceType.Water)
                    {
                        TerrainGen.inst.SetTileHeight(cell, TerrainGen.waterHeightShallow - SRand.value * 0.1f);
                        cell.deepWater = false;
                    }
                    else
                    {
                        // Water still at -1 after growth and smoothing is deep.
                        cell.deepWater = true;
                    }
                    
                    // Land keeps its own index, shallow water takes the index of the landmass it
                    // grew from, and deep water gets -1.
                    cell.landMassIdx = deepWaterInfoSwap[i];

                    if (cell.Type == ResourceType.Water)
                    {
                        World.inst.GetNeighborCellsExtended(cell, ref cellsNeighbors);
                        bool hasLand = false;
                        for (int j = 0; j < cellsNeighbors.Length; j++)
                        {
                            // Null slots in the neighbour buffer are skipped.
                            if (cellsNeighbors[j] != null &&
                                cellsNeighbors[j].Type != ResourceType.Water)
                            {
                                hasLand = true;
                                break;
                            }
                        }
                        // Only water with no land among its extended neighbours gets a terrain
                        // pixel colour here, chosen from the four material colours by deep or
                        // shallow and salt or fresh. Cells next to land keep their current colour.
                        if (!hasLand)
                        {
                            if (cell.deepWater)
                            {
                                if (cell.saltWater)
                                {
                                    TerrainGen.inst.SetTerrainPixelColor(cell.x, cell.z, saltDeepColor);
                                }
                                else
                                {
                                    TerrainGen.inst.SetTerrainPixelColor(cell.x, cell.z, deepColor);
                                }
                            }
                            else
                            {
                                if (cell.saltWater)
                                {
                                    TerrainGen.inst.SetTerrainPixelColor(cell.x, cell.z, saltColor);
                                }
                                else
                                {
                                    TerrainGen.inst.SetTerrainPixelColor(cell.x, cell.z, waterColor);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
