/*
 * On every tick, when residential slots on the landmass no longer exceed its workers, queues one
 * house build at a time near the kingdom centre and clears it once done.
 */
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class Intention_EnoughResidential : AIIntention
{
    private Intention_BuildBuilding buildBuildingIntention;
    public void Init()
    {

    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        int totalWorkers = Player.inst.TotalWorkersForLandMass(ManagerReference.Kingdom.Layout.LandMass);
        int slotsAvail = Player.inst.TotalResidentialSlotsOnLandMass(ManagerReference.Kingdom.Layout.LandMass);
        if (slotsAvail <= totalWorkers)
        {
            if (buildBuildingIntention == null)
            {
                int totalPop = Player.inst.TotalWorkersForLandMass(LandMass);
                string result = string.Empty;
                // rand is how many house sizes are in the draw: small only below 50 workers, small
                // or large from 50, and any of the three from 150.
                int rand = 1;
                if (totalPop >= 50)
                    rand++;
                if (totalPop >= 150)
                    rand++;
                switch (Extensions.Random0toN(rand))
                {
                    case 0:
                        result = "smallhouse";
                        break;
                    case 1:
                        result = "largehouse";
                        break;
                    case 2:
                        result = "manorhouse";
                        break;
                }

                buildBuildingIntention = AddSubIntention<Intention_BuildBuilding>("build new house");
                // If Init reports failure, the sub-intention is destroyed at once, so the next
                // tick can try again with a fresh choice.
                if (!buildBuildingIntention.Init(result, AIBuildingBlockType.Residential, KingdomCenter))
                {
                    DestroyIntention(buildBuildingIntention);
                    buildBuildingIntention = null;
                }
            }
        }
        // Clearing the reference on completion is what allows the next house to be queued.
        if (buildBuildingIntention != null && buildBuildingIntention.Done)
        {
            DestroyIntention(buildBuildingIntention);
            buildBuildingIntention = null;
        }
    }
}
