using Assets.Code;

/// <summary>
/// Works toward the gold the kingdom asks for, checked every 5 seconds: while short, a throne room
/// is ordered if the treasury cannot hold the goal (throne rooms store gold and collect taxes),
/// otherwise taxes go up a step; once the goal is met they come back down to the usual rate.
/// </summary>
public class Intention_GenerateGold : AIIntention
{
    private int goal;
    private Timer timer = new Timer(5f);
    private Intention_BuildBuilding buildThroneRoom;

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
        if (buildThroneRoom != null && buildThroneRoom.Done)
        {
            DestroyIntention(buildThroneRoom);
            buildThroneRoom = null;
        }
        if (!timer.Update(dt))
            return;
        LandmassOwner owner = ManagerReference.Kingdom.LandmassOwner;
        if (owner.Gold >= goal)
        {
            if (Player.inst.GetTaxRate(LandMass) > 1f)
                Player.inst.DecreaseTaxRate(LandMass);
        }
        else if (owner.MaxGoldStorage < goal)
        {
            if (buildThroneRoom == null)
            {
                buildThroneRoom = AddSubIntention<Intention_BuildBuilding>("build new throne room");
                if (!buildThroneRoom.Init("throneroom", AIBuildingBlockType.Civic, KingdomCenter))
                {
                    DestroyIntention(buildThroneRoom);
                    buildThroneRoom = null;
                }
            }
        }
        else
        {
            Player.inst.IncreaseTaxRate(LandMass);
        }
    }
}
