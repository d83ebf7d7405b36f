using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The selected building's fire risk (1 less its well protection): a bar and a low/medium/high verdict.</summary>
public class FireRiskUI : MonoBehaviour
{
    public Slider riskBar;
    public TextMeshProUGUI riskText;

    /// <summary>risk 0..1; stoneImmune for buildings that cannot burn.</summary>
    public void UpdateRiskUI(float risk, bool stoneImmune = false)
    {
        riskBar.value = risk;
        string term = stoneImmune ? ScriptTerms.FireRiskStoneImmune : risk <= 0f ? ScriptTerms.FireRiskFullProtection : risk < 0.34f ? ScriptTerms.FireRiskLowRisk : risk < 0.67f ? ScriptTerms.FireRiskMediumRisk : ScriptTerms.FireRiskHighRisk;
        riskText.text = LocalizationManager.GetTranslation(term);
    }
}
