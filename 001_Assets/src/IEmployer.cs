using Assets.Code;
using UnityEngine;

/// <summary>
/// NumCategories is the count of real categories and must stay last so it can size per-category
/// arrays; Undefined and the others sit before it and are counted too.
/// </summary>
public enum JobCategory
{
    Builders, //All builders will show up the same
    Farms,    //Wheat and vegetable farms both show up in the farm category
    Orchards, //Orchards will show up as their own category
    Markets,
    Archers,
    Ballista,
    Taverns,
    Hospitals,
    Stockpiles,
    FireFighter, //This will show when the town hall has at least one fire house. Used to assign firefighters
    WaterSystem, //the water system of buildings created by the town hall. what are called just "buildings" in the ui
    Undefined, //Don't use me!
    Homemakers, //Used to fill in people when nothing else is available... Villagers will only be assigned here if an employer requests
    Infantry, //This will show up regardless of how many infantry are created
    Blacksmiths,
    CharcoalMakers,
    Churches,
    Library,
    Mason,
    Bakers,
    Docks,
    WoodCutting,
    IronMines,
    Quarries,
    Granaries,
    Castle,
    TreasureRoom,
    Townsquare,
    Windmill,
    MilitaryStaff,
    Cemetery,
    FireFighterProfessional,
    NumCategories
};
/// <summary>
/// A building or role that villagers can be assigned to work at.
/// </summary>
public interface IEmployer
{
    /// <summary>
    /// Where the given villager should stand while working here.
    /// </summary>
    public Vector3 GetPositionForPerson(Villager p);

    public bool IsOpen();
    public void OnAssigned(Villager p);
    /// <summary>
    /// Takes no villager, so the employer cannot tell which worker left.
    /// </summary>
    public void OnUnAssigned();
    public string GetUsedSkill();
    /// <summary>
    /// Employers are matched with villagers on the same land mass.
    /// </summary>
    public int LandMass();
    public JobCategory GetJobCategory();
}
