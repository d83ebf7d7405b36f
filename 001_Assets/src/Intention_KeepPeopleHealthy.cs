/*
 * Keeps the clinic count at one per 50 workers on this landmass, checking each time its timer
 * fires while no clinic build is pending, and sites new clinics in any slot type near the latest
 * house added.
 */
using System;
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class Intention_KeepPeopleHealthy : AIIntention
{
    private EventHandler<Player.OnBuildingAddRemove> eventHandler;

    private Intention_BuildBuilding buildIntention;

    private Vector3 lastResidenceMade;

    private Timer timer = new Timer(5f);

    public void Init()
    {
        eventHandler = Player.inst.ListenForBuildingAddRemoveAny(BuildingAddRemove);
        lastResidenceMade = KingdomCenter;
    }

    /// <summary>
    /// Only additions of houses on this landmass update the site; other events are ignored.
    /// </summary>
    private void BuildingAddRemove(object sender, Player.OnBuildingAddRemove obj)
    {
        if (obj.targetBuilding.LandMass() == LandMass
            && obj.added && obj.targetBuilding.CategoryName == "house")
        {
            lastResidenceMade = obj.targetBuilding.transform.position;
        }
    }

    public override void OnDisableInternal()
    {
        Player.inst.UnlistenForBuildingAddRemoveAny(eventHandler);
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if(timer.Update(dt) && buildIntention == null)
        {
            ArrayExt<Building> clinics = Player.inst.GetBuildingListForLandMass(LandMass, World.clinicHash);
            // e.g. 149 workers want 2 clinics, so with one existing a build is queued.
            int desiredClinics = Player.inst.TotalWorkersForLandMass(LandMass) / 50;
            if (desiredClinics > clinics.Count)
            {
                buildIntention = AddSubIntention<Intention_BuildBuilding>("build new clinic");
                buildIntention.Init("clinic", AIBuildingBlockType.Any, lastResidenceMade);
            }
        }

        // Dropping the finished intention lets the next timer firing queue another.
        if (buildIntention != null && buildIntention.Done)
        {
            DestroyIntention(buildIntention);
            buildIntention = null;
        }
    }

}
