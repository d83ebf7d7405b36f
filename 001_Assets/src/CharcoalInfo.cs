/*
 * Builds the charcoal info text for the focused land mass from last year's production and
 * consumption figures. It refreshes only while the info panel is active and the inherited timer's
 * Update returns true, and it reuses one StringBuilder for every refresh.
 */
using I2.Loc;
using System;
using System.Text;
using TMPro;
using UnityEngine;

public class CharcoalInfo : InfoBase
{
    public TextMeshProUGUI Text;

    private StringBuilder builder = new StringBuilder(500);

    private void Update()
    {
        if (info.activeSelf && timer.Update(Time.deltaTime))
        {
            // -1 means no land mass is focused, and the text is left as it was.
            if (Player.inst.FocusedLandMass != -1)
            {
                Player.Consumption consumption = Player.inst.GetLastConsumption(Player.inst.FocusedLandMass);
                Player.Production production = Player.inst.GetLastProduction(Player.inst.FocusedLandMass);
                float a_yield = (float)production.charcoalCharcoalMaker + production.amtByShip.Get(FreeResourceType.Charcoal);
                this.builder.Clear();
                this.builder.Append(ScriptLocalization.CharcoalInfoDesc);
                this.builder.Append("\n\n");
                this.builder.Append(ScriptLocalization.LastYearsReport);
                this.builder.Append(Environment.NewLine);
                // Net is the truncated yield minus the rounded total consumption: yield 12 and
                // consumption 7.4 give 12 - 7 = 5, shown as "+ 5", while 0 stays "0" and -3 shows
                // "-3".
                int num = (int)a_yield - Mathf.RoundToInt((float)(consumption.charcoalHomes + consumption.charcoalBakers + (float)consumption.charcoalBlacksmiths + consumption.amtByShip.Get(FreeResourceType.Charcoal)));
                string text = string.Empty;
                if (num > 0)
                {
                    text = "+ ";
                }
                text += num.ToString();
                this.builder.AppendFormat(ScriptLocalization.CharcoalInfoDetails, new object[]
                {
                    Mathf.RoundToInt((float)production.charcoalCharcoalMaker),
                    Mathf.RoundToInt((float)consumption.charcoalHomes),
                    Mathf.RoundToInt((float)consumption.charcoalBakers),
                    Mathf.RoundToInt((float)consumption.charcoalBlacksmiths)
                });
                // Charcoal shipped in minus charcoal shipped out, passed on separately from the
                // total text.
                int num2 = production.amtByShip.Get(FreeResourceType.Charcoal) - consumption.amtByShip.Get(FreeResourceType.Charcoal);
                this.AppendShippingAndTotal(this.builder, num2, text);
                this.Text.text = this.builder.ToString();
            }
        }
    }
}
