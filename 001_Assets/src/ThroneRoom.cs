/*
 * Supplies the worker UI settings for this building: open/close and demolish shown, custom button
 * hidden, with a localized title. On placement, asks the player's keep, if there is one, to try to
 * level up.
 */
using UnityEngine;

public class ThroneRoom : MonoBehaviour, IWorkerUIDisplay {
	string taxRate = string.Empty;

	public bool ShowCustomButton()
    {
		return false;
    }

	public bool ShowOpenClose()
    {
		return true;
    }

	public bool ShowDemolish()
    {
        return true;
    }

	public string CustomButtonTitle()
    {
		return I2.Loc.ScriptLocalization.ThroneRoomTaxRate;
    }

	public string CustomButtonText()
    {
		return taxRate;
    }

    public Sprite CustomButtonImage()
    {
        return null;
    }

	public void CustomButtonClicked()
    {
	
    }

	void OnBuildingPlacement()
    {
        if(Player.inst.keep != null)
        {
            Player.inst.keep.TryLevelUp();
        }
    }
}
