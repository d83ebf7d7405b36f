/*
 * Keeps one rubble target on the crew's landmass and sends the employees to it. Each employee
 * within 1.5 units of the rubble adds its working seconds to progress, and once progress reaches
 * clearTime the rubble is demolished and the employees are sent back to their places. The target
 * is only looked for again after it is cleared. The save data keeps the target's guid and the
 * progress, and on load the guid is turned back into a building through Player.
 */
using System;
using UnityEngine;

/// <summary>
/// A destruction crew: its workers go to the nearest rubble on the landmass within radius and
/// clear it away after clearTime seconds of one worker's labour (more workers, sooner).
/// </summary>
public class DestructionCrew : Tickable
{
    [Serializable]
    public class DestructionCrewSaveData : SaveClass<DestructionCrew, DestructionCrewSaveData>
    {
        Guid target;
        float progress;

        public override DestructionCrewSaveData Pack(DestructionCrew d)
        {
            // No target is saved as Guid.Empty, and Unpack reads Guid.Empty back as no target.
            target = d.target ? d.target.guid : Guid.Empty;
            progress = d.progress;
            return this;
        }

        public override DestructionCrew Unpack(DestructionCrew d)
        {
            d.target = target == Guid.Empty ? null : Player.inst.GetBuilding(target);
            d.progress = progress;
            return d;
        }
    }

    public float radius = 20f;
    public float clearTime = 10f;

    Building b;
    Building target;
    float progress;
    Timer sendTimer = new Timer(2f);

    void Awake()
    {
        b = GetComponent<Building>();
    }

    Building FindRubble()
    {
        Building best = null;
        // Starting at radius means only rubble strictly closer than radius can win; with none in
        // reach the result is null.
        float bestDist = radius;
        ArrayExt<Building> rubble = Player.inst.GetBuildingListForLandMass(b.LandMass(), World.rubbleHash);
        for (int i = 0; i < rubble.Count; i++)
        {
            float d = Mathff.DistXZ(rubble.data[i].Center(), b.Center());
            if (d < bestDist)
            {
                bestDist = d;
                best = rubble.data[i];
            }
        }
        return best;
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (!b.IsBuilt() || !b.IsOpen())
            return;
        if (!target && (target = FindRubble()) == null)
            return;
        // Move orders go out only on ticks when sendTimer reports it is due, not on every tick.
        bool send = sendTimer.Update(dt);
        int working = 0;
        for (int i = 0; i < b.jobs.Count; i++)
        {
            Villager v = b.jobs[i].Employee;
            if (!b.jobs[i].HasEmployee())
                continue;
            if (Mathff.DistXZ(v.pos, target.Center()) < 1.5f)
                working++;
            else if (send)
                v.MoveToDeferred(target.Center());
        }
        // Progress counts worker-seconds: with clearTime 10 and two employees on site, the rubble
        // is cleared after 5 seconds; with nobody on site, progress holds.
        progress += working * dt;
        if (progress < clearTime)
            return;
        World.inst.DemolishBuilding(target, false);
        target = null;
        progress = 0f;
        for (int i = 0; i < b.jobs.Count; i++)
            if (b.jobs[i].HasEmployee())
                b.jobs[i].Employee.MoveToDeferred(b.GetPositionForPerson(b.jobs[i].Employee));
    }
}
