/*
 * Builds the wood report for the focused landmass from last year's production and consumption,
 * refreshed when the panel is open and its timer fires. It lists clear-cutting, forester and
 * charcoal amounts, then shipping and the net change.
 */
using System.Text;
using UnityEngine;
using TMPro;

public class WoodInfo : InfoBase
{
    public TextMeshProUGUI Text;

    StringBuilder builder = new StringBuilder( 500 );
    void Update()
    {
        if (info.activeSelf && timer.Update( Time.deltaTime ))
        {
            int landMass = Player.inst.FocusedLandMass;
            if (landMass == -1)
            {
                return;
            }

            var consumption = Player.inst.GetLastConsumption( landMass );
            var production = Player.inst.GetLastProduction( landMass );

            float gained = production.woodForester + production.woodClearCutting + production.amtByShip.Get(FreeResourceType.Tree);
            // Gain is truncated while consumption is rounded; gains of 10.6 + 5 = 15.6 become 15,
            // consumption 3.4 becomes 3, giving "+ 12".
            int delta = (int)gained - Mathf.RoundToInt( consumption.woodCharcoalMakers + consumption.amtByShip.Get( FreeResourceType.Tree ) );

            string gainedStr = ( delta > 0 ? "+ " : string.Empty ) + delta;
            builder.Clear();
            builder.AppendFormat( I2.Loc.ScriptLocalization.WoodInfoTitle );
            builder.Append( "\n\n" );
            builder.AppendFormat( I2.Loc.ScriptLocalization.LastYearsReport );
            builder.Append( "\n" );
            builder.AppendFormat( I2.Loc.ScriptLocalization.WoodInfoDetails, Mathf.RoundToInt( production.woodClearCutting ), Mathf.RoundToInt( production.woodForester ), Mathf.RoundToInt( consumption.woodCharcoalMakers ) );
            // Shipping change is wood shipped in minus wood shipped out.
            int shippingChange = production.amtByShip.Get( FreeResourceType.Tree ) - consumption.amtByShip.Get( FreeResourceType.Tree );
            AppendShippingAndTotal( builder, shippingChange, gainedStr );
            Text.text = builder.ToString();
        }
    }
}
