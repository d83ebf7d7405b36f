/*
 * Each time cleanupTimer fires, demolishes one random rubble building on this landmass through the
 * layout, without reclaiming resources, which also frees the slot under it.
 */
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class Intention_KeepCleanOfRubble : AIIntention
{

    private Timer cleanupTimer = new Timer(5);
    
    public void Init()
    {

    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (cleanupTimer.Update(dt))
        {
            ArrayExt<Building> ruble = Player.inst.GetBuildingListForLandMass(LandMass, World.rubbleHash);
            if (ruble.Count > 0)
                ManagerReference.Kingdom.Layout.RemoveBuilding(ruble.RandomElement(), false);
        }
    }
}
