/// <summary>
/// The background path queue's state names as the ship code reads them: a free deferred path is
/// neither being searched nor waiting to be taken, which GamePath calls Uninitialized.
/// </summary>
public static class BgPathQueue
{
    public static class DeferredArmyPath
    {
        public static class Status
        {
            public const GamePath.Status Free = GamePath.Status.Uninitialized;
        }
    }
}
