/// <summary>
/// Flags set while computing the water network.
/// </summary>
public interface IWaterSystemUser
{
    public bool HasWater { get; set; }
    public bool IsConnected { get; set; }
    /// <summary>
    /// Must be reset before each network search, or nodes visited in an earlier pass would be
    /// skipped.
    /// </summary>
    public bool IsVisited //Used in the pathfinding algorithm
    {
        get;set;
    }

}
