using UnityEngine;
using UnityEngine.UI;
using TMPro;

using I2.Loc;

/// <summary>
/// Viking counterpart of the dragon timer: a years-remaining label and a progress bar toward the
/// next raid, with "!!!" during a raid. Near the end the background pulses.
/// </summary>
public class NextVikingProgressUI : MonoBehaviour {

    public Image bg;
    public Slider progressBar;
    public TextMeshProUGUI yearToNextAttack;

    private float totalTime = 0;
    public Color bg1;
    public Color bg2;

    public void RefreshVisibility()
    {
        // Visible only when viking spawning is allowed, timers are enabled and difficulty is not
        // Peaceful.
        if (RaiderSystem.inst.AllowSpawningVikings() && Assets.Settings.inst.VikingDragonTimers && Player.inst.difficulty != PlayerSystem.DifficultySetting.Peaceful)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (RaiderSystem.inst.IsRaidInProgress())
        {
            yearToNextAttack.SetText("!!!");
            bg.color = bg1;
        }
        else
        {
            yearToNextAttack.SetText(ScriptLocalization.YearsRemain, RaiderSystem.inst.yearsUntilNextAttack + 1);

            float currYear = Weather.inst.GetYearProgress();
            // Example: totalYears 3, yearsUntil 0 and year progress 0.25 give yn 3.25 and tn 4, so
            // the bar reads 0.8125 and the label shows 1.
            float yn = RaiderSystem.inst.totalYearsUntilNextAttack - RaiderSystem.inst.yearsUntilNextAttack + currYear;
            float tn = RaiderSystem.inst.totalYearsUntilNextAttack + 1;
            progressBar.value = yn / tn;

            if (progressBar.value > 0.9f)
            {
                // Pulse time accumulates only while the bar is above 0.9, keeping t in 0..1.
                totalTime += Time.unscaledDeltaTime;
                float t = Mathf.Sin(totalTime * 5) * 0.5f + 0.5f;
                bg.color = Color.Lerp(bg1, bg2, t);
            }

        }
    }
}
