/*
 * Reacts to building additions on this landmass by queuing a well at the new building's cell when
 * the building can burn and its well protection is below 0.1, one well build at a time. Tick
 * clears the build when it is done.
 */
using System;
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class Intention_SuppressFires : AIIntention
{
    private EventHandler<Player.OnBuildingAddRemove> eventHandler;

    private Intention_BuildBuilding buildWellIntention;

    private Timer timer = new Timer(5f);

    public void Init()
    {
        eventHandler = Player.inst.ListenForBuildingAddRemoveAny(BuildingAddRemove);
    }

    private void BuildingAddRemove(object sender, Player.OnBuildingAddRemove obj)
    {
        // While a well build is pending, further unprotected buildings are ignored rather than
        // queued.
        if(obj.targetBuilding.LandMass() == LandMass
           && obj.added
           && buildWellIntention == null
           && !World.IsImmuneToFire(obj.targetBuilding)
           && Well.GetProtectionPercentageOfCell(obj.targetBuilding.GetCell()) < 0.1f)
        {
            buildWellIntention = AddSubIntention<Intention_BuildBuilding>("build new well");
            // Any slot type may hold the well.
            buildWellIntention.Init("well", AIBuildingBlockType.Any, obj.targetBuilding.GetCell().Position);
        }
    }

    public override void OnDisableInternal()
    {
        Player.inst.UnlistenForBuildingAddRemoveAny(eventHandler);
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);

        if (buildWellIntention != null && buildWellIntention.Done)
        {
            DestroyIntention(buildWellIntention);
            buildWellIntention = null;
        }
    }
}
