/*
 * Builds the armament info text for the focused land mass, refreshed on the panel timer while the
 * panel is shown. It reads last year's production and consumption and writes the forged and used
 * amounts. It then passes the armament balance, including shipping, and the iron ore shipping
 * balance to AppendShippingAndTotal.
 */
using System.Text;
using UnityEngine;
using TMPro;
using I2.Loc;

public class ArmamentInfo : InfoBase
{
	public TextMeshProUGUI Text;

	/// <summary>
	/// Reused across refreshes; Clear empties it each time so no text carries over.
	/// </summary>
	StringBuilder builder = new StringBuilder(500);

	void Update()
	{
		if (info.activeSelf
		    && timer.Update(Time.deltaTime)
		    && Player.inst.FocusedLandMass != -1)
		{
			// Refreshes are skipped while FocusedLandMass is -1.
			Player.Production production = Player.inst.GetLastProduction(Player.inst.FocusedLandMass);
			Player.Consumption consumption = Player.inst.GetLastConsumption(Player.inst.FocusedLandMass);

			float forgedArmament = production.armamentBlacksmith + production.amtByShip.Get(FreeResourceType.Armament);

			builder.Clear();
			builder.Append(ScriptLocalization.ArmamentBuildBlacksmith);
			builder.Append("\n\n");
			builder.Append(ScriptLocalization.LastYearsReport);
			builder.Append(System.Environment.NewLine);
			builder.AppendFormat(ScriptLocalization.ArmamentForged, Mathf.RoundToInt(production.armamentBlacksmith));
			builder.Append(System.Environment.NewLine);
			builder.AppendFormat(ScriptLocalization.ArmamentUsedBlacksmith, Mathf.RoundToInt(consumption.armamentBarracks));

			// Shipping counts on both sides, e.g. 20 forged plus 5 by ship, minus 18 used and 2 by
			// ship, gives 5, shown as "+ 5"; zero or less gets no plus sign.
			int balance = (int) forgedArmament - Mathf.RoundToInt(consumption.armamentBarracks + consumption.amtByShip.Get(FreeResourceType.Armament));
			string balanceText = (balance > 0 ? "+ " : string.Empty) + balance.ToString();

			int oreBalance = production.amtByShip.Get(FreeResourceType.IronOre) - consumption.amtByShip.Get(FreeResourceType.IronOre);

			AppendShippingAndTotal(builder, oreBalance, balanceText);

			Text.text = builder.ToString();
		}
	}
}
