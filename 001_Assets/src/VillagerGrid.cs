/*
 * Holds a villager array and a list of radius bonuses.
 */
using System.Collections.Generic;
public class VillagerGrid {
    public  ArrayExt<Villager> villagers = new ArrayExt<Villager>(20);
}

public class CellInfluence {
    public List<RadiusBonus> radiusBonuses;
}
