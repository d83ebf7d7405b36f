using Assets.Code;

/// <summary>
/// Keeps the wood the kingdom asks for coming: while the landmass stores less than the goal, with the
/// felled logs still lying on its ground, up to three wooded tiles near the kingdom centre are
/// cleared at a time (a new one every 5 seconds).
/// </summary>
public class Intention_CollectWood : AIIntention
{
    private const int MaxTiles = 3;
    private int goal;
    private Timer timer = new Timer(5f);

    public void SetNewGoalAmount(int amount)
    {
        goal = amount;
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        for (int i = subIntentions.Count - 1; i >= 0; i--)
        {
            if (((Intention_ChopTileWood)subIntentions[i]).TileClear)
                DestroyIntention(subIntentions[i]);
        }
        if (timer.Update(dt) && subIntentions.Count < MaxTiles
            && ManagerReference.Kingdom.CurrentResources.Get(FreeResourceType.Tree) + LooseLogs() < goal)
        {
            Cell tile = World.inst.FindMatchingSurroundingCell(KingdomCenter, false, 30,
                c => c.landMassIdx == LandMass && c.TreeAmount > 0 && !c.Busy);
            if (tile != null)
                AddSubIntention<Intention_ChopTileWood>("chop tile wood").Init(tile);
        }
    }

    private int LooseLogs()
    {
        // Logs lying loose are the landmass's wood providers that are free resources (not stores).
        ArrayExt<Assets.Code.Interface.IResourceProvider> wood = FreeResourceManager.inst.GetResourceListFor(FreeResourceType.Tree, LandMass);
        int n = 0;
        for (int i = 0; i < wood.Count; i++)
        {
            if (wood.data[i] is Assets.FreeResource)
                n++;
        }
        return n;
    }
}
