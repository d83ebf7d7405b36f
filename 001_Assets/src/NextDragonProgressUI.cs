/*
 * Shows time until the next dragon attack as a years-remaining label and a progress bar. Past 90%
 * the bar's background pulses between two colors. While any dragon exists, the label shows "!!!"
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class NextDragonProgressUI : MonoBehaviour {

    public Image bg;
    public Slider progressBar;
    public TextMeshProUGUI yearToNextAttack;

    private float totalTime = 0;
    public Color bg1;
    public Color bg2;

    void Start()
    {
    }

    public void RefreshVisibility()
    {
        // Shown only when dragon spawning is allowed, attack timers are enabled and difficulty is
        // not Peaceful.
        if (DragonSpawn.inst.AllowSpawning() && Assets.Settings.inst.VikingDragonTimers && Player.inst.difficulty != PlayerSystem.DifficultySetting.Peaceful)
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
        if (DragonSpawn.inst.currentDragons.Count > 0)
        {
            yearToNextAttack.SetText("!!!");
            bg.color = bg1;
        }
        else
        {
            yearToNextAttack.SetText(ScriptLocalization.YearsRemain, DragonSpawn.inst.yearsUntilNextAttack + 1);

            float currYear = Weather.inst.GetYearProgress();
            // Example: totalYears 5, yearsUntil 2 and year progress 0.5 give yn 3.5 and tn 6, so
            // the bar reads about 0.58 while the label shows 3.
            float yn = DragonSpawn.inst.totalYearsUntilNextAttack - DragonSpawn.inst.yearsUntilNextAttack + currYear;
            float tn = DragonSpawn.inst.totalYearsUntilNextAttack + 1;
            progressBar.value = yn / tn;

            if (progressBar.value > 0.9f)
            {
                // totalTime advances only above 0.9, and the sine maps it into 0..1 to blend the
                // two colors.
                totalTime += Time.unscaledDeltaTime;
                float t = Mathf.Sin(totalTime * 5) * 0.5f + 0.5f;
                bg.color = Color.Lerp(bg1, bg2, t);
            }

        }
    }
}
