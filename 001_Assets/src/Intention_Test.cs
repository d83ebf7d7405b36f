using UnityEngine;

/// <summary>
/// Debug intention (End key): orders one small house near the kingdom centre through the whole
/// build chain, logging when it is done or cannot be placed.
/// </summary>
public class Intention_Test : AIIntention
{
    private Intention_BuildBuilding build;

    public void Init()
    {
        build = AddSubIntention<Intention_BuildBuilding>("test build");
        if (!build.Init("smallhouse", AIBuildingBlockType.Residential, KingdomCenter))
        {
            Debug.Log("Intention_Test: no place for a small house");
            Done = true;
        }
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (build.Done)
        {
            Debug.Log("Intention_Test: small house built at " + build.transform.position);
            Done = true;
        }
    }
}
