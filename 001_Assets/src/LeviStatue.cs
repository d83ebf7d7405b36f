/*
 * Every 30 s of tick time, once the building is built, picks a random cell near its center and
 * grows a tree there if the cell allows planting.
 */
using UnityEngine;


public class LeviStatue : Tickable
{
    Building b;
    Timer treeTimer = new Timer(30);
    public override void Tick(float dt) {
        if (!b) {
            b = GetComponent<Building>();
        }

        if (treeTimer.Update(dt)) {
            if (b.IsBuilt()) {
                Vector3 c = GetComponent<Building>().Center();
                int r = SRand.Range(0, 100);
                // A draw above 25 limits offsets to 2 cells in each direction, otherwise 4, so
                // most plantings land close to the statue.
                int extents = SRand.Range(0, 100) > 25 ? 2 : 4;
                int x = SRand.Range(-extents, extents);
                int z = SRand.Range(-extents, extents);
                // The cell lookup is clamped, so offsets near the map edge still resolve to a cell
                // inside the world.
                Cell cell = World.inst.GetCellDataClamped(new Vector3(x, 0, z) + c);
                if (TreeGrowth.IsValidForTreePlanting(cell)) {
                    TreeSystem.inst.GrowTree(cell);
                }
            } 
        }
        base.Tick(dt);
    }
}
