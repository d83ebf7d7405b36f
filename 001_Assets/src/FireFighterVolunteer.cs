using UnityEngine;

/// <summary>
/// A villager answering a fire's call: once at the fire they help put it out. The fire removes
/// the job when it burns out or is put out.
/// </summary>
public class FireFighterVolunteer : Job
{
    Fire fire;

    public FireFighterVolunteer(Fire f) : base(f)
    {
        fire = f;
    }

    public override void UpdateWithEmployee(float dt)
    {
        base.UpdateWithEmployee(dt);
        if (Mathff.DistXZ(Employee.pos, fire.transform.position) < 1.5f)
            fire.ContributeToExtinguish();
    }
}
