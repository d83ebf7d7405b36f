/*
 * Drives a windmill's blades and its area of effect. Tick shows the blades once the building is
 * built, spins them while it is open and staffed, and when staffing switches between none and
 * some, refreshes the bonuses of farm fields in the extended neighbor cells. InZone and
 * DrawOverlay run the same neighbor query, for a membership test and for painting the terrain
 * overlay. All three share one scratch array that each call overwrites.
 */
using UnityEngine;

public class Windmill : Tickable, Assets.Code.Interface.IOverlayUser
    {
    public Transform blades;
    private Building b;

    private void Awake()
        {
        b = GetComponent<Building>();
        }


    private void Start()
        {
        b = GetComponent<Building>();
        }

    /// <summary>
    /// Hides the blades and gives the first four blade children the landmass material; blades needs
    /// at least four children or GetChild throws.
    /// </summary>
    private void OnInit()
        {
        blades.gameObject.SetActive(false);
        var mat = World.GetUniMaterialFor(GetComponent<Building>().LandMass());
        blades.GetChild(0).GetComponent<MeshRenderer>().material = mat;
        blades.GetChild(1).GetComponent<MeshRenderer>().material = mat;
        blades.GetChild(2).GetComponent<MeshRenderer>().material = mat;
        blades.GetChild(3).GetComponent<MeshRenderer>().material = mat;
        }

    /// <summary>
    /// Whether workers were allocated at the last tick. Fields refresh only when this flips, so
    /// going from 0 to 3 workers refreshes once and going from 3 to 5 refreshes nothing.
    /// </summary>
    private bool workersAround;
    public float radius = 1.5f;
    Cell[] scratchNeighbors = new Cell[8];

    public override void Tick(float dt)
        {
        base.Tick(dt);
        if (b != null)
            {
            blades.gameObject.SetActive(b.IsBuilt());

            // Turns 30 degrees per second about local x, so a 0.5 s tick rotates the blades by -15
            // degrees.
            if (b.IsOpen() && b.WorkersAllocated > 0)
                blades.Rotate(dt * -30, 0, 0);

            if (workersAround != (b.WorkersAllocated > 0))
                {
                workersAround = (b.WorkersAllocated > 0);
                World.inst.GetNeighborCellsExtended(b.GetCell(), ref scratchNeighbors);
                for (int i = 0; i < scratchNeighbors.Length; i++)
                    {
                    var c = scratchNeighbors[i];
                    if (c == null)
                        continue;
                    var f = c.StructureFind(World.farmHash);
                    if (f == null)
                        continue;
                    var farm = f.GetComponent<Field>();
                    if (farm == null)
                        continue;
                    farm.RefreshBonuses();
                    }
                }
            }
        }

    private void OnBuilt()
        {
        blades.gameObject.SetActive(true);
        }

    public bool InZone(Cell c)
        {
        // Membership is by reference among the cells the query returns for the windmill's cell.
        World.inst.GetNeighborCellsExtended(b.GetCell(), ref scratchNeighbors);
        for (int i = 0; i < scratchNeighbors.Length; i++)
            if (scratchNeighbors[i] == c)
                return true;
        return false;
        }

    private Color overlayColor = new Color(0.3f, 0.3f, 1f, 0.2f);

    public bool OverlayWhenPlacing { get { return true; } }
    public bool OverlayWhenSelected { get { return true; } }

    public void DrawOverlay(Vector3 origin)
        {
        var c = World.inst.GetCellData(origin);
        if (c == null)
            return;
        TerrainGen.inst.ClearOverlay(false);
        TerrainGen.inst.SetOverlayPixelColor((int)c.Center.x, (int)c.Center.z, overlayColor);

        World.inst.GetNeighborCellsExtended(c, ref scratchNeighbors);
        for (int i = 0; i < scratchNeighbors.Length; i++)
            {
            if (scratchNeighbors[i] == null)
                continue;
            TerrainGen.inst.SetOverlayPixelColor((int)scratchNeighbors[i].Center.x, (int)scratchNeighbors[i].Center.z, overlayColor);
            }

        TerrainGen.inst.UpdateOverlayTextures();
        TerrainGen.inst.FadeOverlay(1f);
        }
    }
