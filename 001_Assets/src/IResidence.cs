using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A building that houses villagers.
/// </summary>
public interface IResidence
{
    public Vector3 GetPositionForPerson(Villager p);
    public bool Open();
    /// <summary>
    /// Must never exceed GetTotalResidentialSlots.
    /// </summary>
    public int GetAvailableResidentialSlots();

    public int GetTotalResidentialSlots();
    public void AddResident(Villager person);

    public void RemoveResident(Villager person);

    public int GetHappiness();

    public List<Villager> GetResidents();

    /// <summary>
    /// The value c is a coin amount, and the result is the expected tax output for it.
    /// </summary>
    public float GetEstimatedTaxYield(float c);  //assuming we are given c coins, how much will we output?
    /// <summary>
    /// Residents are matched with homes on the same land mass.
    /// </summary>
    public int LandMass();
}
