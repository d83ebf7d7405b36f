/*
 * Two enums; TotalTypes has value 4, counting None plus the three block categories.
 */
using Assets.Code;
using TMPro;
using UnityEngine;

public enum AIBuildingBlockType
{
    None,

    Civic,
    Food,
    Residential,
    TotalTypes,
    Any,
};
public enum AIPersonality
{
    Peaceful,
    Normal,
    Aggressive,
}
