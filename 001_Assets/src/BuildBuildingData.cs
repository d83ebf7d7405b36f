/*
 * Contract returning a Building and whether that entry is enabled.
 */
using UnityEngine;

public interface BuildBuildingData
{
    public Building GetBuilding();
    public bool IsEnabled();
}
