/// <summary>
/// Spreads work over frames: Trigger is true once every interval frames. Each updater takes the
/// next slot from a shared counter, so updaters sharing it fire on different frames.
/// </summary>
public class FrameUpdater
{
    int frame;
    int interval;

    public FrameUpdater(ref int slot, int interval = 60)
    {
        this.interval = interval;
        frame = slot++ % interval;
    }

    public void Update()
    {
        frame = (frame + 1) % interval;
    }

    public bool Trigger()
    {
        return frame == 0;
    }
}
