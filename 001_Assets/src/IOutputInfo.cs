using Assets;
using UnityEngine;

/// <summary>
/// Data shown in one UI output tile; every value is returned as display text.
/// </summary>
public interface IOutputInfo
{
    public string GetTitle();
    public string GetNum();
    public string GetExplanation(OutputTileUI outputTile);
    public string GetUnit();
    public string GetError();
    /// <summary>
    /// Returns true when the tile should show staff demand errors.
    /// </summary>
    public bool ShowStaffDeficiencyMessage(); //returns true if the ui will show staff demand errors
}
