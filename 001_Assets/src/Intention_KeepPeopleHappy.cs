/*
 * Keeps tavern and church counts in step with population. Each time the timer fires with no build
 * pending, it wants one of each per 50 workers and queues a build near the most recently added
 * house on this landmass. Taverns go into residential slots and churches into civic ones.
 */
using System;
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class Intention_KeepPeopleHappy : AIIntention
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
    /// Fires for every building added or removed anywhere, but only houses added on this landmass
    /// move the target position.
    /// </summary>
    private void BuildingAddRemove(object sender, Player.OnBuildingAddRemove obj)
    {
        if (obj.targetBuilding.LandMass() == LandMass
            && obj.added && obj.targetBuilding.CategoryName == "house")
        {
            lastResidenceMade = obj.targetBuilding.transform.position;
        }
    }

    /// <summary>
    /// Unsubscribes the handler stored in Init, so Init must have run first.
    /// </summary>
    public override void OnDisableInternal()
    {
        Player.inst.UnlistenForBuildingAddRemoveAny(eventHandler);
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if(timer.Update(dt) && buildIntention == null)
        {
            ArrayExt<Building> tavernList = Player.inst.GetBuildingListForLandMass(LandMass, World.tavernHash);
            // Integer division: 120 workers want 2 taverns, and 49 want none.
            int desiredTavern = Player.inst.TotalWorkersForLandMass(LandMass) / 50;
            if (desiredTavern > tavernList.Count)
            {
                buildIntention = AddSubIntention<Intention_BuildBuilding>("build new tavern");
                buildIntention.Init("tavern", AIBuildingBlockType.Residential, lastResidenceMade);
            }

            ArrayExt<Building> churchList = Player.inst.GetBuildingListForLandMass(LandMass, World.churchHash);
            desiredTavern = Player.inst.TotalWorkersForLandMass(LandMass) / 50;
            if (desiredTavern > churchList.Count)
            {
                buildIntention = AddSubIntention<Intention_BuildBuilding>("build new church");
                buildIntention.Init("church", AIBuildingBlockType.Civic, lastResidenceMade);
            }
        }

        // Only one build is tracked at a time; clearing it lets the next timer firing check again.
        if (buildIntention != null && buildIntention.Done)
        {
            DestroyIntention(buildIntention);
            buildIntention = null;
        }
    }

}
