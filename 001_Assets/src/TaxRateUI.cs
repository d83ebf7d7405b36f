/*
 * Shows and adjusts the tax rate of the land mass the player is focused on; the buttons work only
 * when that land mass has a throne room building, and the tooltip is shown instead while they are
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class TaxRateUI : MonoBehaviour {
    public Button increase;
    public Button decrease;
    public TextMeshProUGUI taxRateTxt;
    private StaticTooltipHook toolTip;
    private int currLandMass = -1;

    private void Start()
    {
        this.toolTip = base.GetComponent<StaticTooltipHook>();
        this.increase.onClick.AddListener(delegate () {
            // Clicks are ignored until Update has picked up a focused land mass.
            if (this.currLandMass != -1) {
                Player.inst.IncreaseTaxRate(this.currLandMass);
            }
        });
        this.decrease.onClick.AddListener(delegate () {
            if (this.currLandMass != -1) {
                Player.inst.DecreaseTaxRate(this.currLandMass);
            }
        });
    }

    private void Update() {
        if (this.currLandMass == -1 || Player.inst.GetBuildingListForLandMass(currLandMass, "throneroom".GetHashCode()).Count <= 0) {
            this.decrease.interactable = false;
            this.increase.interactable = false;
            this.toolTip.enabled = true;
        } else {
            this.decrease.interactable = true;
            this.increase.interactable = true;
            this.toolTip.enabled = false;
        }
        this.currLandMass = Player.inst.FocusedLandMass;
        if (this.currLandMass != -1) {
            // The rate is scaled by 10 and truncated, so 1.57 becomes 15 and is shown as "15%".
            float f = Player.inst.GetTaxRate(this.currLandMass) * 10f;
            this.taxRateTxt.SetText("{0}%", (float)((int)f));
        }
    }
}
