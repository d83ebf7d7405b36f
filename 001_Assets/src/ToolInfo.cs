/*
 * Runs the tools panel. Three toggles write into the player data whether foresters, quarries and
 * mines may use tools. Update rebuilds the text for last year's tool production and consumption on
 * the focused landmass whenever the timer fires. Each toggle forces that timer to expire, so the
 * text refreshes on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Text;

public class ToolInfo : InfoBase
{
    public static ToolInfo inst;

    public Toggle foresterToggle;
    public Toggle quarryToggle;
    public Toggle mineToggle;

    public TextMeshProUGUI Text;
    StringBuilder builder = new StringBuilder(500);

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Copies the player's tool-use flags into the three toggles.
    /// </summary>
    public void SetTogglesFromPlayerData()
    {
        foresterToggle.isOn = Player.inst.forestersCanUseTools;
        quarryToggle.isOn = Player.inst.quarriesCanUseTools;
        mineToggle.isOn = Player.inst.minesCanUseTools;
    }

    public void ToggleForesters()
    {
        Player.inst.forestersCanUseTools = foresterToggle.isOn;
        timer.ForceExpire();
        SfxSystem.PlayUiSelect();
    }

    public void ToggleQuarries()
    {
        Player.inst.quarriesCanUseTools = quarryToggle.isOn;
        timer.ForceExpire();
        SfxSystem.PlayUiSelect();
    }

    public void ToggleMines()
    {
        Player.inst.minesCanUseTools = mineToggle.isOn;
        timer.ForceExpire();
        SfxSystem.PlayUiSelect();
    }

    void Update()
    {
        if (info.activeSelf)
        {
            if (timer.Update(Time.deltaTime))
            {
                Player.Consumption consume = Player.inst.GetLastConsumption(Player.inst.FocusedLandMass);
                Player.Production produce = Player.inst.GetLastProduction(Player.inst.FocusedLandMass);

                float totalMade = produce.toolsBlacksmith + produce.amtByShip.Get(FreeResourceType.Tools);
                // Production is truncated and consumption is rounded. For example, 12.7 from the
                // blacksmith plus 3 by ship gives 15, and consumption of 10.4 rounds to 10, so
                // change is 5 and shows as "+ 5". Negative values keep their own minus sign and
                // zero shows no sign.
                int change = (int)totalMade - Mathf.RoundToInt(consume.toolsIronMine + consume.toolsQuarry + consume.toolsForester + consume.amtByShip.Get(FreeResourceType.Tools));
                string numStr = (change > 0 ? "+ " : string.Empty) + change;

                builder.Clear();
                builder.AppendFormat(I2.Loc.ScriptLocalization.ToolInfoTitle);
                builder.Append("\n\n");
                builder.Append(I2.Loc.ScriptLocalization.LastYearsReport);
                builder.Append("\n");
                builder.AppendFormat(I2.Loc.ScriptLocalization.ToolInfoDetails, Mathf.RoundToInt(produce.toolsBlacksmith)
                    , Mathf.RoundToInt(consume.toolsForester), Mathf.RoundToInt(consume.toolsQuarry), Mathf.RoundToInt(consume.toolsIronMine));
                // Net tools moved by ship, counted as tools received minus tools sent, is passed
                // along with the overall change to the shared formatter.
                int shippingDelta = produce.amtByShip.Get(FreeResourceType.Tools) - consume.amtByShip.Get(FreeResourceType.Tools);
                AppendShippingAndTotal(builder, shippingDelta, numStr);
                Text.text = builder.ToString();
            }
        }
    }

}
