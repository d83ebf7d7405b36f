/*
 * Binds a toggle to the selected dock's foreign-merchant setting, shown only while a dock is
 * selected.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DockUI : MonoBehaviour
{
    public Toggle toggle;

    int dockHash = "dock".GetHashCode();

    Dock dock;

	void Start ()
    {
        toggle.onValueChanged.AddListener(b =>
        {
            if (dock != null)
            {
                // The toggle is inverted: on means foreign merchants are allowed; with no dock
                // found, changes are ignored.
                dock.disallowForeignMerchants = !toggle.isOn;
            }
        });
	}
	
	void Update () {
	}

    internal void UpdateForNewSelection()
    {
        var b = GameUI.inst.GetBuildingSelected();
        if (b != null)
        {
            dock = b.GetComponent<Dock>();
            if (dock != null)
            {
                toggle.isOn = !dock.disallowForeignMerchants;
            }
        }
    }

    public bool ShouldShow()
    {
        return GameUI.inst.SelectedBuildingIs(dockHash);
    }
}
