/*
 * Fills the stone info panel. While the panel is open and the timer fires, it rebuilds the text
 * from the focused land mass's production and consumption for last year. The text lists quarry
 * output, use by stone masons, net shipping and the overall change.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class StoneInfo : InfoBase {

    public TextMeshProUGUI Text;

    StringBuilder builder = new StringBuilder(500);

    void Update() {
        if (info.activeSelf && timer.Update(Time.deltaTime)) {
            // -1 means no land mass is focused, and the text is left as it was.
            if (Player.inst.FocusedLandMass != -1) {

                var consumed = Player.inst.GetLastConsumption(Player.inst.FocusedLandMass);
                var produced = Player.inst.GetLastProduction(Player.inst.FocusedLandMass);

                float specificStonePlusShippingProduction = produced.stoneQuarry + produced.amtByShip.Get(FreeResourceType.Stone);

                // The production side is truncated and the consumption side rounded. For example,
                // quarry 120.6 plus 10 shipped in gives 130, masons 40.4 plus 5 shipped out rounds
                // to 45, and the total is 85.
                var shippingTotal = (int)(specificStonePlusShippingProduction) - Mathf.RoundToInt(consumed.stoneMasons + consumed.amtByShip.Get(FreeResourceType.Stone));
                // Only positive totals get a plus prefix; negative totals already carry their
                // minus sign from the number.
                var totalStr = (shippingTotal > 0 ? "+ " : string.Empty) + shippingTotal;

                builder.Clear();
                builder.Append(ScriptLocalization.StoneInfoTitle);
                builder.Append("\n\n");
                builder.AppendFormat(ScriptLocalization.LastYearsReport);
                builder.Append("\n");
                builder.AppendFormat(ScriptLocalization.StoneInfoDetails, Mathf.RoundToInt(produced.stoneQuarry), Mathf.RoundToInt(consumed.stoneMasons));
                
                // Net shipping on its own, which AppendShippingAndTotal prints with its sign.
                var shipping = produced.amtByShip.Get(FreeResourceType.Stone) - consumed.amtByShip.Get(FreeResourceType.Stone);
                AppendShippingAndTotal(builder, shipping , totalStr);

                Text.text = builder.ToString();
            }
        }
    }
}
