/*
 * Keeps the inherited tooltip text set to the translation of localizationKey and refreshes it on
 * every localize event.
 */
using UnityEngine;

public class StaticTooltipHook : TooltipHook
{
	public string localizationKey = "<localization key>";

	void Start()
	{
		I2.Loc.LocalizationManager.OnLocalizeEvent += UpdateText;
		UpdateText ();
	}

	void UpdateText()
	{
		toolTipText = I2.Loc.LocalizationManager.GetTranslation (localizationKey);
	}
}
