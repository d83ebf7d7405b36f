/// <summary>
/// Resources that can be carried. NumTypes counts only the entries above it, and None comes after
/// it so it stays out of per-type arrays.
/// </summary>
public enum FreeResourceType {
    Wheat,
    Tree,
    Stone,
    Charcoal,
    Gold,
    IronOre,
    Tools,
    Armament,
    /// <summary>
    /// A dead villager is carried like any other resource.
    /// </summary>
    DeadVillager, //Well, there was a villager, but they are dead
    NumTypes,
    None
};
