/*
 * Builds the gold panel text while the panel is visible and the inherited timer fires. Yearly
 * wages of open, built, staffed wage payers are summed into category buckets and a net cost. Wages
 * of player-team generals are added to the general wage line. Estimated taxes come from each
 * residence using its landmass's collector effectiveness. The net yearly change is taxes minus
 * wages, shown after the tax-rate lines and the wage breakdown.
 */
using System.Text;
using TMPro;
using static UnitSystem;
using UnityEngine;

/// <summary>
/// Concerned mostly with updating the UI, this class is responsible for getting/displaying gold info the player. 
/// </summary>
public class GoldInfo : InfoBase
{
    public TextMeshProUGUI Text;

    private StringBuilder builder = new StringBuilder(500);

    // Cached ids for easy lookup
    int archerTowerHash = "archer".GetHashCode();
    int hospitalHash = "hospital".GetHashCode();
    int clinicHash = "clinic".GetHashCode();
    int bathhouseHash = "bathhouse".GetHashCode();
    int libraryHash = "library".GetHashCode();
    int greatlibraryHash = "greatlibrary".GetHashCode();
    int noriaHash = "noria".GetHashCode();
    int cemeterykeeperHash = "cemeterykeeper".GetHashCode();
    int firehouseHash = "firehouse".GetHashCode();


    void Update()
    {
        // Recomputing only on timer ticks while shown avoids walking every wage payer and
        // residence on every frame.
        if (info.activeSelf && timer.Update(Time.deltaTime))
        {
            float profitLoss = 0;

            // Calculate wages_____________________________________
            float totalWages = 0;
            float hospitalWages = 0;
            float libraryWages = 0;
            float bathhouseWages = 0;
            float noriaWages = 0;
            float cemeterykeeperWages = 0;
            float firefighterWages = 0;
            for (int i = 0; i < Player.inst.WagePayers.Count; i++)
            {
                WagePayer wagePayer = Player.inst.WagePayers.data[i];
                float wage = 0f;
                // A payer with no workers, or one closed or unbuilt, adds nothing; wage times
                // paydays turns each payment into a yearly figure.
                if (wagePayer.bi.IsOpen() && wagePayer.bi.GetWorkerPercent() > 0f && wagePayer.bi.IsBuilt())
                {
                    wage = wagePayer.GetGoldWage();
                    wage *= wagePayer.PaydaysPerYear();

                    if (wagePayer.bi.uniqueNameHash == hospitalHash || wagePayer.bi.uniqueNameHash == clinicHash)
                    {
                        hospitalWages += wage;
                    }
                    else if (wagePayer.bi.uniqueNameHash == libraryHash || wagePayer.bi.uniqueNameHash == greatlibraryHash)
                    {
                        libraryWages += wage;
                    }
                    else if (wagePayer.bi.uniqueNameHash == noriaHash)
                    {
                        noriaWages += wage;
                    }
                    else if (wagePayer.bi.uniqueNameHash == bathhouseHash)
                    {
                        bathhouseWages += wage;
                    }
                    else if (wagePayer.bi.uniqueNameHash == cemeterykeeperHash)
                    {
                        cemeterykeeperWages += wage;
                    }
                    else if (wagePayer.bi.uniqueNameHash == firehouseHash)
                    {
                        firefighterWages += wage;
                    }
                    else
                    {
                        totalWages += wage;
                    }
                    // Every category goes into profitLoss, so the buckets only split up the
                    // display, not the net total.
                    profitLoss += wage;
                }
            }

            // Generals. These have special costs.
            for (int i = 0; i < UnitSystem.inst.ArmyCount(); ++i)
            {
                UnitSystem.Army a = UnitSystem.inst.GetAmry(i);
                if (a.teamId == 0)
                {
                    // Uses the base wagePerYear, without the hazard-pay multiplier that
                    // General.YearlyWage applies.
                    totalWages += a.general.GetComponent<General>().wagePerYear;
                }
            }


            // Calculate taxes_____________________________________
            float[] collectorEffs = new float[World.inst.NumLandMasses];
            for (int i = 0; i < collectorEffs.Length; i++)
            {
                // Indexed by landmass number so that each residence below looks up its own rate.
                collectorEffs[i] = Player.inst.GetTaxCollectorsEffectiveness(i);
            }

            float possibleTaxes = 0;
            for (int i = 0; i < Player.inst.Residentials.Count; i++)
            {
                IResidence r = Player.inst.Residentials[i];
                int landmass = r.LandMass();
                possibleTaxes += r.GetEstimatedTaxYield(collectorEffs[landmass]);
            }

            // Overall Totals
            int deltaGold = (int)possibleTaxes - Mathf.RoundToInt(profitLoss);
            string income = ((deltaGold > 0) ? "+ " : string.Empty) + deltaGold;

            // Only the focused landmass's rate is shown, though taxes above used each landmass's
            // own rate.
            float taxCollectionRate = Player.inst.GetTaxCollectorsEffectiveness(Player.inst.FocusedLandMass);

            builder.Clear();
            // Below 80% the rate line is yellow, and below 99% a yellow warning line follows; so
            // at 90%, only the warning is coloured.
            if (taxCollectionRate < 0.8f)
            {
                builder.Append("<color=yellow>");      // If low taxes, color yellow
            }
            builder.Append(string.Format(I2.Loc.ScriptLocalization.TaxCollectionRate, (int)(taxCollectionRate * 100)));
            if (taxCollectionRate < 0.8f)
            {
                builder.Append("</color>");            // If low taxes, color yellow
            }
            builder.Append("\n");
            if (taxCollectionRate < 0.99f)
            {
                builder.Append("<color=yellow>");      // If low taxes, color yellow
                builder.Append(I2.Loc.ScriptLocalization.TaxCollectionRateWarning);
                builder.Append("</color>\n\n");    // If low taxes, color yellow
            }

            // The first details line takes taxes, general wages, hospital and clinic wages, and
            // library wages, in that order.
            builder.AppendFormat(I2.Loc.ScriptLocalization.GoldInfoDetails, (int)possibleTaxes, Mathf.RoundToInt(totalWages), Mathf.RoundToInt(hospitalWages), Mathf.RoundToInt(libraryWages));
            builder.Append("\n");
            builder.AppendFormat(I2.Loc.ScriptLocalization.GoldInfoBathhouseWage, Mathf.RoundToInt(bathhouseWages));
            builder.Append("\n");
            builder.AppendFormat(I2.Loc.ScriptLocalization.GoldInfoCemeteryKeeper, Mathf.RoundToInt(cemeterykeeperWages));
            builder.Append("\n");
            builder.AppendFormat(I2.Loc.ScriptLocalization.GoldInfoFireFighter, Mathf.RoundToInt(firefighterWages));

            builder.Append("\n--------------------\n");
            builder.AppendFormat(I2.Loc.ScriptLocalization.GoldInfoSummary, income);
            Text.text = builder.ToString();
        }
    }
}
