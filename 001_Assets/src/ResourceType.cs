/// <summary>
/// Terrain resource kinds; None is first, so it is value 0 and the default.
/// </summary>
public enum ResourceType
{
    None,
    Wood,
    Stone,
    Water,
    UnusableStone,
    IronDeposit,
    EmptyCave,
    WolfDen,
    WitchHut
}
