/*
 * Raises and lowers a drawbridge while ships pass. Each tick it checks whether any ship's
 * position, or either of its next two targets, falls on the bridge's cell or the neighbouring cell
 * along bridgeFwd. The result drives the open and close sounds and an openTime value from 0 to 1
 * that tilts the bridge up to 90 degrees. Enabling, disabling and building refresh the surrounding
 * roads' rotation.
 */
using UnityEngine;

public class DrawBridge : Tickable
{
    public Transform bridge;

    private Building b;

    private Vector3 bridgeFwd;

    private bool wasOpen;

    internal float openTime;

    public override void OnEnableInternal()
    {
        // Places the first child at a fixed offset before anything reads it. OnBuildingPlacement
        // later reads its forward vector.
        base.transform.GetChild(0).localPosition = new Vector3(0.5f, -0.4f, 0.5f);
        b = GetComponent<Building>();
        Road.RefreshSurroundingRotation(GetComponent<Building>());
        base.OnEnableInternal();
    }

    public override void OnDisableInternal()
    {
        Road.RefreshSurroundingRotation(GetComponent<Building>());
        base.OnDisableInternal();
    }

    private void OnBuilt()
    {
        Road.RefreshSurroundingRotation(GetComponent<Building>());
    }

    private void OnBuildingPlacement()
    {
        // The reversed child forward gives the direction of the second cell checked in Tick.
        bridgeFwd = -base.transform.GetChild(0).forward;
    }

    private bool TestShipPos(Vector3 currPos, Cell buildingCell, Cell buildingCell2)
    {
        // Off-grid positions have no cell and never count.
        Cell cellData = World.inst.GetCellData(currPos);
        if (cellData != null)
        {
            int num = (int)currPos.x;
            int num2 = (int)currPos.z;
            // The position's cell must be within one cell of the bridge on both axes. Its
            // truncated coordinates must also match the bridge cell or the neighbouring cell.
            if (Mathff.Abs(cellData.x - buildingCell.x) <= 1 && Mathff.Abs(cellData.z - buildingCell.z) <= 1)
            {
                if (num == buildingCell.x && num2 == buildingCell.z)
                {
                    return true;
                }
                if (num == buildingCell2.x && num2 == buildingCell2.z)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public override void Tick(float dt)
    {
        bool flag = false;
        Cell cell = b.GetCell();
        if (cell != null)
        {
            // bridgeFwd is truncated to whole cells, so a forward of (-1, 0, 0) selects the cell
            // at x - 1.
            Cell cellData = World.inst.GetCellData(cell.x + (int)bridgeFwd.x, cell.z + (int)bridgeFwd.z);
            for (int i = 0; i < ShipSystem.inst.ships.Count; i++)
            {
                ShipBase obj = ShipSystem.inst.ships.data[i];
                Vector3 pos = obj.dynamics.Pos;
                Vector3 targetPos = obj.GetTargetPos(0);
                Vector3 targetPos2 = obj.GetTargetPos(1);
                if (TestShipPos(pos, cell, cellData) || TestShipPos(targetPos, cell, cellData) || TestShipPos(targetPos2, cell, cellData))
                {
                    flag = true;
                    break;
                }
            }
        }
        // Sounds play only on a change compared with the last tick, not every tick while open.
        if (flag && !wasOpen)
        {
            SfxSystem.inst.PlayFromBank("drawBridgeDown", base.transform.position);
        }
        if (!flag && wasOpen)
        {
            SfxSystem.inst.PlayFromBank("drawBridgeUp", base.transform.position);
        }
        wasOpen = flag;
        // A full swing takes one second of accumulated dt. With a dt of 0.25 the bridge opens or
        // closes in four ticks.
        openTime += (flag ? dt : (0f - dt));
        openTime = Mathff.Clamp01(openTime);
        bridge.localRotation = Quaternion.Euler(Mathff.Lerp(0f, 90f, openTime), 0f, 0f);
        base.Tick(dt);
    }
}
