using Assets.Code;

/// <summary>
/// Asks the kingdom each tick for an amount of resources; done on the first tick that all of it
/// is available. Each unmet request also sets the kingdom's collectors to work for it.
/// </summary>
public class Intention_CaptureResource : AIIntention
{
    private ResourceAmount amount;

    public void Init(ResourceAmount amount)
    {
        this.amount = amount;
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        Done = ManagerReference.Kingdom.ResourcesTryCapture(amount) == amount;
    }
}
