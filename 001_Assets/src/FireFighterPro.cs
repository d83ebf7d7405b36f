using System;
using Assets.Code;
using UnityEngine;

/// <summary>
/// A fire house's professional: waits at the house, runs to the closest fire within range and
/// puts it out twice as fast as a volunteer, then returns.
/// </summary>
public class FireFighterPro : Job
{
    [Serializable]
    public class FireFighterProJobSaveData : JobSaveData<FireFighterPro, FireFighterProJobSaveData>
    {
    }

    public static float range = 15f;

    Building house;
    Fire target;
    Timer search = new Timer(1f);

    public FireFighterPro(Building b) : base(b)
    {
        house = b;
    }

    public override void OnEmployeeQuit()
    {
        target = null;
        base.OnEmployeeQuit();
    }

    public override void UpdateWithEmployee(float dt)
    {
        base.UpdateWithEmployee(dt);
        Villager v = Employee;
        if (target != null && (target.Dying || !target.gameObject.activeInHierarchy))
        {
            target = null;
            v.MoveToDeferred(house.GetPositionForPerson(v));
        }
        if (target == null)
        {
            if (search.Update(dt) && (target = FireManager.inst.ClosestFireWithinRadius(house.Center(), range, true)) != null)
                v.MoveToDeferred(target.transform.position);
            return;
        }
        if (Mathff.DistXZ(v.pos, target.transform.position) < 1.5f)
        {
            target.ContributeToExtinguish();
            target.ContributeToExtinguish();
        }
    }
}
