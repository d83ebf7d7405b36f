using UnityEngine;

/// <summary>
/// Something the player can select by click or drag box.
/// </summary>
public interface ISelectable
{
    /// <summary>
    /// Returns true to stop this object being selected together with other objects.
    /// </summary>
    public bool ExclusiveSelect(); //return true if it cant be selected with something else. used to block palced units from being selected with other units
    public bool ValidToSelect();
    public void SetHighlightImmediate(int colorIdx);
    public void OnSelected();
    /// <summary>
    /// The bounds are given in integer x and z grid coordinates.
    /// </summary>
    public bool InsideSelectionBounds(int minx, int minz, int maxx, int maxz);
    public int TeamID();
}
