/*
 * Checks the food balance at each season change and queues farm and granary builds as
 * sub-intentions, destroying them once done; it acts only when no earlier builds are still
 * pending.
 */
using System;
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class Intention_EnoughFood : AIIntention
{
    private Vector3 lastFoodStorage;

    private int FOOD_TO_FARM = 10;

    private int FOOD_TO_ORCHARD = 10;

    private int waitSeasons = -1;
    
    public void Init()
    {
        Weather.inst.OnSeasonChange += OnSeasonChange;
        lastFoodStorage = KingdomCenter;
    }

    private void OnSeasonChange(object sender, Weather.SeasonChangeArgs e)
    {
        Player.Production production = Player.inst.GetLastProduction(LandMass);
        Player.Consumption consumption = Player.inst.GetLastConsumption(LandMass);
        float food = production.foodBakery + production.foodFarm + production.foodOrchard;
        float dumpfood = consumption.foodPeople + consumption.foodTaverns;
        //if there are no intentions(ai kingdom has taken care of all previous and no other are going), and we do not have enough food
        if (subIntentions.Count == 0)
        {
            if (food <= dumpfood)
            {
                // Queues one farm per FOOD_TO_FARM of shortfall, rounded up; a shortfall of 25
                // runs i = 0, 10, 20 and queues three farms, while an exact balance queues none.
                for (int i = 0; i < Math.Max(0f, dumpfood - food); i+= FOOD_TO_FARM)
                {
                    Intention_BuildBuilding buildBuildingIntention = AddSubIntention<Intention_BuildBuilding>("build new farm");
                    buildBuildingIntention.Init("farm", AIBuildingBlockType.Food, lastFoodStorage);
                }
            }

            // waitSeasons starts at -1, so the first qualifying season with rot may build a
            // granary; after one is built it is reset to 4 and only reaches 0 again on the fourth
            // counted season after.
            waitSeasons--;
            if (consumption.foodRot > 0f && waitSeasons <= 0)
            {
                Intention_BuildBuilding buildBuildingIntention = AddSubIntention<Intention_BuildBuilding>("build new granary");
                buildBuildingIntention.Init("smallgranary", AIBuildingBlockType.Food, lastFoodStorage);
                // Later farms and granaries are sited near this latest granary.
                lastFoodStorage = buildBuildingIntention.transform.position;
                waitSeasons = 4;
            }
        }
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        for(int i =0; i<subIntentions.Count; i++)
        {
            if (subIntentions[i].Done)
                DestroyIntention(subIntentions[i]);
        }
    }
}
