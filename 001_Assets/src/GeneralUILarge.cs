/*
 * Drives the panel for a selected army. SetSelectedArmy fills in the name and icon and, in VR,
 * floats the panel at the general. Update refreshes health, the missed-wage warning and whether
 * the recooperate button is usable. It also closes the panel when the general is gone or dying.
 * DisbandArmy is static and is also used when a general goes unpaid.
 */
using Assets;
using TMPro;
using static UnitSystem;
using UnityEngine;
using UnityEngine.UI;

public class GeneralUILarge : MonoBehaviour
{
    public TextMeshProUGUI generalName;
    public TextMeshProUGUI armyHealth;
    public Button recooperateButton;
    private UnitSystem.Army army;

    public Image generalIcon;
    public Sprite archerIcon;
    public Sprite knightIcon;
    public GameObject missedWageWarning;
    public VRLineToUI VRLine;


    static int barracksHash = "barracks".GetHashCode();
    static int archerSchoolHash = "archerschool".GetHashCode();

    void Start()
    {
    }

    void OnDisable()
    {
        if (VR.inVR)
        {
            VRLine.gameObject.SetActive(false);
        }
    }

    public void SetSelectedArmy(Army v)
    {
        army = v;
        SfxSystem.inst.PlayFromBank("VillagerSelect", v.general.position);
        generalName.text = army.generalName;

        if (VR.inVR)
        {
            VRUtil.FloatUI(transform.parent.GetComponent<GenericUIVR>(), army.general.position, VRLine);
            VRLine.gameObject.SetActive(true);
        }

        if (v.armyType == ArmyType.Archer)
        {
            generalIcon.sprite = archerIcon;
        }
        else
        {
            generalIcon.sprite = knightIcon;
        }
    }

    public void OnClickedRecooperate()
    {
        // 16 is the unit cap that Update also uses when deciding whether to enable the button.
        if (army != null && army.group.units.Count < 16)
        {
            army.Recooperate();
        }
    }

    public static void DisbandArmy(Army army)
    {
        // Each unit leaves one armament stack and one new villager at its own position before the
        // whole army is released.
        for (int i = 0; i < army.group.units.Count; ++i)
        {
            Vector3 pos = army.group.units.data[i].pos;
            GameObject g = FreeResourceManager.inst.GetAutoStackFor(FreeResourceType.Armament, 1);
            g.transform.position = pos;
            Player.inst.AddVillager(pos);
        }
        UnitSystem.inst.ReleaseArmy(army);
    }
    public void OnClickedDisband()
    {
        if (army != null)
        {
            DisbandArmy(army);
            // Clearing army before hiding stops Update from touching an army that has been
            // released.
            army = null;
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (army == null)
            return;

        // A null general hides the panel; the army != null check below then skips the rest.
        if (army.general == null)
        {
            // something killed this general. Clicking on the direct object is the way to select it,
            // hide the UI since it will open too 
            army = null;
            gameObject.SetActive(false);
        }
        if (army != null)
        {
            int min = 0;
            int max = 0;
            UnitSystem.inst.CalculateMinMaxHealth(army, ref min, ref max);
            armyHealth.SetText(I2.Loc.ScriptLocalization.GeneralUIArmyHealth, min, max);
            missedWageWarning.SetActive(army.general.GetComponent<General>().missedWage > 0);

            // Recooperating needs room in the group and at least one barracks on the general's
            // landmass, or an archer school for archer armies.
            bool show = army.group.units.Count < 16;
            int barrackHash = barracksHash;
            if (army.armyType == UnitSystem.ArmyType.Archer)
            {
                barrackHash = archerSchoolHash;
            }
            show &= Player.inst.GetBuildingListForLandMass(World.inst.GetCellDataClamped(army.group.generalPos).landMassIdx, barrackHash).Count > 0;
            recooperateButton.interactable = show;
            // Greys the label text as well, since disabling the button does not recolour the
            // TextMeshPro child.
            recooperateButton.GetComponentInChildren<TextMeshProUGUI>().color = show ? Color.white : Color.gray;
            if (army.generalStatus == Army.GeneralStatus.Dying)
            {
                army = null;
                gameObject.SetActive(false);
            }
        }
    }
}
