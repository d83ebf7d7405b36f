/*
 * Shows the selected villager's name, age in years, employer, current thought and ranked skills by
 * reading the villager's live fields. SetSelectedPerson stores the villager and draws once at
 * once; UpdateInternal then redraws on every update while one is set, so the panel follows changes
 * without any events.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// The selected villager's panel: name, age, workplace, thought and skills, kept up to date while
/// the villager is selected.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class PersonUI : UIWindowBase
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI ageText;
    public TextMeshProUGUI jobText;
    public TextMeshProUGUI thoughtText;
    public TextMeshProUGUI skillsText;

    public Villager villager;

    public void SetSelectedPerson(Villager v)
    {
        villager = v;
        if (v != null)
            Refresh();
    }

    public override void UpdateInternal(float dt)
    {
        if (villager != null)
            Refresh();
    }

    /// <summary>Skill values run 0..1 in four ranks.</summary>
    static string Rank(float value)
    {
        // Each threshold is tested in turn, e.g. 0.6 passes 0.25 and 0.5 and stops at 0.75, giving
        // the third rank.
        return value < 0.25f ? ScriptLocalization.PersonUISkillApprentice : value < 0.5f ? ScriptLocalization.PersonUISkillJourneyman : value < 0.75f ? ScriptLocalization.PersonUISkillMaster : ScriptLocalization.PersonUISkillGrandMaster;
    }

    void Refresh()
    {
        nameText.text = villager.name;
        // Whole years only: e.g. timeAlive 700 with a TimeInYear of 300 gives 2.33, floored to 2.
        ageText.text = Mathf.FloorToInt(villager.timeAlive / Weather.inst.TimeInYear()) + " " + ScriptLocalization.PersonUIYearsOld;
        // Without a job, or with an employer that is not a Component, the workplace line is left
        // empty.
        Component employer = villager.job != null ? villager.job.employer as Component : null;
        jobText.text = employer ? employer.GetComponent<Building>().FriendlyName : string.Empty;
        thoughtText.text = villager.textThought;
        string skills = string.Empty;
        for (int i = 0; i < villager.skills.Count; i++)
            skills += villager.skills.data[i].name + " " + Rank(villager.skills.data[i].value) + "\n";
        // TrimEnd drops the newline after the last skill, so there is no trailing empty line.
        skillsText.text = skills.TrimEnd();
    }
}
