using System;
using UnityEngine;

/// <summary>
/// A field of fruit trees: worked and harvested like a farm, but the young trees bear fruit only
/// once they are yearsToBearFruit years old. A fire burns the trees back to saplings.
/// </summary>
public class Orchard : Field
{
    [Serializable]
    public class OrchardSaveData : SaveClass<Orchard, OrchardSaveData>
    {
        float age;

        public override OrchardSaveData Pack(Orchard o)
        {
            age = o.age;
            return this;
        }

        public override Orchard Unpack(Orchard o)
        {
            o.age = age;
            return o;
        }
    }

    public float yearsToBearFruit = 3f;

    float age;

    public override void Tick(float dt)
    {
        if (b.IsBuilt())
            age += dt;
        base.Tick(dt);
    }

    protected override bool CanGrow()
    {
        return age >= yearsToBearFruit * Weather.inst.TimeInYear();
    }

    protected override void AddProduction(int amount)
    {
        Player.inst.GetCurrProduction(LandMass()).foodOrchard += amount;
    }

    public override void timeReset()
    {
        age = 0f;
        base.timeReset();
    }
}
