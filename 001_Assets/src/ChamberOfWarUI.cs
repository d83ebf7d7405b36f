/*
 * Drives the hazard pay toggle and its warm-up progress bar in the panel for a selected chamber of
 * war. Turning the toggle on charges the owner of the chamber's land mass 50 gold and plays a sale
 * sound; turning it off plays the select sound, and both then flip Player hazard pay. Update
 * allows the toggle only with staffing above 95% and at least 50 gold, or while hazard pay is on,
 * never during warm-up, and greys it out through _Desaturate.
 */
using UnityEngine;
using UnityEngine.UI;


using TMPro;

using DG.Tweening;
using UnityEngine.AI;

public class ChamberOfWarUI : MonoBehaviour
{
    ChamberOfWar selectedChamberOfWar;
    public Toggle hazardPayToggle;
    public BatchMaterial batchMaterial;
    public Slider progressBar;

    readonly int chamberOfWarHash = "chamberofwar".GetHashCode();

    // Start is called before the first frame update
    void Start()
    {
        hazardPayToggle.onValueChanged.AddListener(OnHazardButtonToggled);
    }

    void OnHazardButtonToggled(bool value)
    {
        // Reads the state before the flip, so the gold is charged only when turning hazard pay on.
        if (!Player.inst.hazardPay)
        {
            World.GetLandmassOwner(selectedChamberOfWar.b.LandMass()).Gold -= 50;
            SfxSystem.inst.PlayFromBank("ui_merchant_sellto", Camera.main.transform.position);
        }
        else
        {
            SfxSystem.PlayUiSelect();
        }
        Player.inst.ChangeHazardPayActive(!Player.inst.hazardPay, true);
    }

    public void UpdateForNewSelection()
    {
        if (GameUI.inst.SelectedBuildingIs(chamberOfWarHash))
        {
            selectedChamberOfWar = GameUI.inst.GetBuildingSelected().GetComponent<ChamberOfWar>();
            // The listener is detached while isOn is synced, so showing the current state doesn't
            // count as a click and charge gold.
            hazardPayToggle.onValueChanged.RemoveListener(OnHazardButtonToggled);
            hazardPayToggle.isOn = Player.inst.hazardPay;
            hazardPayToggle.onValueChanged.AddListener(OnHazardButtonToggled);
        }
    }

    public bool ShouldShow()
    {
        return GameUI.inst.SelectedBuildingIs(chamberOfWarHash);
    }

    // Update is called once per frame
    void Update()
    {
        if (selectedChamberOfWar != null)
        {
            progressBar.gameObject.SetActive(Player.inst.hazardPayWarmup.Enabled);
            // Fraction of the warm-up done; for example, 5 of 20 gives 0.25.
            progressBar.value = (Player.inst.hazardPayWarmup.CurrTime / (Player.inst.hazardPayWarmup.Duration));
            hazardPayToggle.interactable = (selectedChamberOfWar.b.GetWorkerPercent() > .95 && World.GetLandmassOwner(selectedChamberOfWar.b.LandMass()).Gold >= 50) || Player.inst.hazardPay;
            if (progressBar.gameObject.activeSelf)
            {
                hazardPayToggle.interactable = false;
            }
            batchMaterial.SetFloat("_Desaturate", hazardPayToggle.interactable?0:1);
            // A toggle left on without active hazard pay or a running warm-up is switched back off
            // silently.
            if (hazardPayToggle.isOn && !Player.inst.hazardPay && !progressBar.gameObject.activeSelf)
            {
                hazardPayToggle.onValueChanged.RemoveListener(OnHazardButtonToggled);
                hazardPayToggle.isOn = false;
                hazardPayToggle.onValueChanged.AddListener(OnHazardButtonToggled);
            }
        }
    }
}
