/*
 * Keeps one clear-cutting job working on a single tile until its trees are gone, reporting
 * progress through TileClear.
 */
using Assets.Code.Jobs;
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class Intention_ChopTileWood : AIIntention
{
    public bool TileClear;
    
    private ClearCutterJob cutterJob;
    
    private Cell cell;

    public void Init(Cell tile)
    {
        cell = tile;
        transform.position = tile.Center;
        if (tile.TreeAmount == 0)
        {
            TileClear = true;
        }
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        // A new job starts only while trees remain and the tile is not busy; once the job's
        // employer is null, the reference is dropped so a later tick can start another job.
        if (cutterJob == null && cell.TreeAmount > 0 && !cell.Busy)
        {
            cutterJob = new ClearCutterJob(cell);
            JobSystem.inst.AddNewJob(cutterJob, JobCategory.WoodCutting);
            cutterJob.StartChoppingAt(cell);
        }

        if (cutterJob != null && cutterJob.employer == null)
        {
            cutterJob = null;
        }

        TileClear = cell.TreeAmount == 0;
    }
}
