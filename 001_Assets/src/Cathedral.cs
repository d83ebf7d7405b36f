/*
 * Every 5 seconds of ticks, the cathedral rolls a 10 percent chance to convert a nearby enemy
 * army. It picks the first army with a nonzero team whose general stands within 65 percent of the
 * RadiusBonus maximum radius from the building centre. It logs the event and strikes lightning at
 * the general. Each unit on the cathedral's land mass is then replaced by a new homeless villager
 * at the unit's position. The army's general life is then set to zero.
 */
using System;
using UnityEngine;

public class Cathedral : Tickable
{
    Timer convertTimer = new Timer(5f);

    public override void Tick(float dt)
    {
        // last stand of the christian folk
        if (convertTimer.Update(dt))
        {
            const int chanceOfOneHundred = 10;
            int rngRoll = SRand.Range(0, 100);
            // Rolls below 10 succeed.
            if (rngRoll < chanceOfOneHundred)
            {
                RadiusBonus rb = GetComponent<RadiusBonus>();
                // Example: radiusMax 10 gives an effective radius of 6.5, compared as 42.25
                // squared.
                float radiusSqrd = rb.radiusMax*0.65f * (rb.radiusMax*0.65f);

                Building building = GetComponent<Building>();
                Vector3 pos = building.Center();

                for (int i = 0; i < UnitSystem.inst.ArmyCount(); i++)
                {
                    var amry = UnitSystem.inst.GetAmry(i);

                    // Team 0 armies are never converted.
                    if (amry.teamId == 0)
                        continue;

                    Vector3 friendlyPos = amry.group.generalPos;
                    float distsqrd = Mathff.DistSqrdXZ(friendlyPos, pos);
                    if (distsqrd < radiusSqrd)
                    {
                        KingdomLog.TryLog("vikingsconverted", string.Format(I2.Loc.ScriptLocalization.LogVikingsConverted, amry.group.units.Count ), KingdomLog.LogStatus.Neutral);

                        Weather.inst.LightningStrike(friendlyPos, icy:false, turnToAshes:true);

                        UnitSystem.UnitGroup group = amry.group;
                        for (int j = 0; j < group.units.Count; j++)
                        {
                            UnitSystem.Unit unit = group.units.data[j];

                            // Only allow conversion of units that are on the same
                            // land mass as the cathedral to prevent boat interactions
                            Cell cell = World.inst.GetCellData(unit.pos);
                            if (cell != null && cell.landMassIdx == building.LandMass())
                            {
                                Villager newWorker = World.inst.personModel.CreateVillager();
                                newWorker.hunger = SRand.value;
                                Player.inst.Workers.Add(newWorker);
                                // Each converted villager joins both the worker and the homeless
                                // lists.
                                Player.inst.Homeless.Add(newWorker);

                                newWorker.TeleportTo(unit.pos);
                                UnitSystem.inst.QuickDeath(unit);
                            }
                        }

                        // General life is zeroed even when some units stood off the land mass and
                        // were left alive.
                        amry.generalLife = 0f;
                        break; // only convert one
                    }
                }
            }
        }

        // The base tick runs after any conversion, on every tick.
        base.Tick(dt);
    }
}
