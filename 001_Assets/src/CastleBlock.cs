using UnityEngine;

/// <summary>
/// A castle block joins the blocks and gates beside it at its height: the wall piece toward each
/// such neighbour shows (connectors: +x, -x, +z, -z), open sides keep their battlements.
/// </summary>
public class CastleBlock : MonoBehaviour
{
    static readonly int[] dx = { 1, -1, 0, 0 }, dz = { 0, 0, 1, -1 };

    public GameObject[] connectors = new GameObject[4];

    Building b;

    void Awake()
    {
        b = GetComponent<Building>();
    }

    void OnBuildingPlacement()
    {
        UpdateNeighborBlocks(b.GetCell());
    }

    void OnFinishedLoad()
    {
        UpdateNeighborBlocks(b.GetCell());
    }

    void OnShutdown()
    {
        UpdateNeighborBlocks(b.GetCell());
    }

    /// <summary>Refreshes the castle blocks on the cell and its four neighbours.</summary>
    public static void UpdateNeighborBlocks(Cell c)
    {
        for (int d = -1; d < 4; d++)
        {
            Cell n = d < 0 ? c : World.inst.GetCellData(c.x + dx[d], c.z + dz[d]);
            if (n == null)
                continue;
            for (int i = 0; i < n.OccupyingStructure.Count; i++)
            {
                CastleBlock cb = n.OccupyingStructure[i].GetComponent<CastleBlock>();
                if (cb)
                    cb.UpdateConnectors();
            }
        }
    }

    void UpdateConnectors()
    {
        Cell c = b.GetCell();
        for (int d = 0; d < 4; d++)
        {
            Cell n = World.inst.GetCellData(c.x + dx[d], c.z + dz[d]);
            bool joined = false;
            for (int i = 0; n != null && i < n.OccupyingStructure.Count; i++)
            {
                Building o = n.OccupyingStructure[i];
                joined |= o != b && o.isActiveAndEnabled && (o.categoryHash == World.castleblockHash || o.categoryHash == World.gateHash)
                    && Mathf.Abs(o.transform.position.y - b.transform.position.y) < 0.1f;
            }
            if (connectors[d])
                connectors[d].SetActive(joined);
        }
    }
}
