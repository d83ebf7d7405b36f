using Assets.Code;

/// <summary>
/// Keeps the stone the kingdom asks for coming: while the landmass stores less than the goal and
/// has no quarry, a quarry is built in a free quarry slot of the layout (checked every 5 seconds).
/// </summary>
public class Intention_CollectStone : AIIntention
{
    private static int quarryHash = "quarry".GetHashCode();
    private int goal;
    private Timer timer = new Timer(5f);

    public void Init()
    {
    }

    public void SetNewGoalAmount(int amount)
    {
        goal = amount;
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (timer.Update(dt) && ManagerReference.Kingdom.CurrentResources.Get(FreeResourceType.Stone) < goal
            && Player.inst.GetBuildingListForLandMass(LandMass, quarryHash).Count == 0
            && ManagerReference.Kingdom.Layout.FindMetaBuildingOfUniqueName("quarry") != null)
            ManagerReference.Kingdom.Layout.BuildNew("quarry");
    }
}
