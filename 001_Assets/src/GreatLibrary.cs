using System;
using UnityEngine;

/// <summary>
/// Researches one upgrade at a time (ResearchUI buys it for GetCost gold): staffed and open, the
/// research takes researchYears years, then the kingdom has the upgrade. Its worker panel's own button opens ResearchUI.
/// </summary>
public class GreatLibrary : Tickable, IWorkerUIDisplay
{
    [Serializable]
    public class GreatLibrarySaveData : SaveClass<GreatLibrary, GreatLibrarySaveData>
    {
        Player.UpgradeType research;
        float progress;

        public override GreatLibrarySaveData Pack(GreatLibrary g)
        {
            research = g.research;
            progress = g.progress;
            return this;
        }

        public override GreatLibrary Unpack(GreatLibrary g)
        {
            g.research = research;
            g.progress = progress;
            return g;
        }
    }

    public Player.UpgradeType research = Player.UpgradeType.None;
    public float researchYears = 2f;
    /// <summary>Gold by Player.UpgradeType.</summary>
    public int[] costs = { 0, 200, 200, 300, 300, 400, 500, 500 };

    Building b;
    float progress;

    void Awake()
    {
        b = GetComponent<Building>();
    }

    public int GetCost(Player.UpgradeType type)
    {
        return costs[(int)type];
    }

    /// <summary>Game seconds a whole research takes.</summary>
    public float GetMaxYears()
    {
        return researchYears * Weather.inst.TimeInYear();
    }

    public float GetProgress()
    {
        return progress;
    }

    public bool ShowCustomButton() => true;
    public bool ShowOpenClose() => true;
    public bool ShowDemolish() => true;
    public string CustomButtonTitle() => I2.Loc.LocalizationManager.GetTranslation(I2.Loc.ScriptTerms.GreatLibraryResearchButton);
    public string CustomButtonText() => string.Empty;
    public Sprite CustomButtonImage() => null;
    public void CustomButtonClicked() => ResearchUI.Show();

    public void CancelResearch()
    {
        research = Player.UpgradeType.None;
        progress = 0f;
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (research == Player.UpgradeType.None || !b.IsBuilt() || !b.IsOpen())
            return;
        progress += dt * b.GetWorkerPercent() / GetMaxYears();
        if (progress >= 1f)
        {
            Player.inst.AddUpgrade(research);
            CancelResearch();
            ResearchUI.UpdateForNewSelection(); // a research screen open on it shows the upgrade done
        }
    }
}
