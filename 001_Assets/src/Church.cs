/*
 * Runs a church building. Its RadiusBonus takes happiness from GetHappiness and its output text
 * from this class. A custom button lets the player tithe 10 gold from the land mass owner, and the
 * running total, kept in totalTithed, is what the save data stores.
 */
using Assets;
using Assets.Code;
using Assets.Code.Jobs;
using I2.Loc;
using System;
using UnityEngine;

public class Church : MonoBehaviour, IOutputInfo, IWorkerUIDisplay
{
    [Serializable]
    public class ChurchSaveData : SaveClass<Church, ChurchSaveData>
    {
        private int totalTithed;

        public ChurchSaveData()
        {
        }

        public override ChurchSaveData Pack(Church obj)
        {
            this.totalTithed = obj.totalTithed;
            return this;
        }

        public override Church Unpack(Church obj)
        {
            obj.totalTithed = this.totalTithed;
            return obj;
        }
    }

    public int baseHappiness = 4;
    private int totalTithed;
    private RadiusBonus radBonus;
    private Building b;

    /// <summary>
    /// Button caption only; the 10 gold actually charged is set in CustomButtonClicked, so the two
    /// must be changed together.
    /// </summary>
    string titheRate = "10<sprite name=icon_gold>";

    public bool ShowCustomButton()
    {
        return true;
    }

    public bool ShowOpenClose()
    {
        return true;
    }

    public bool ShowDemolish()
    {
        return true;
    }
    public string CustomButtonTitle()
    {
        return ScriptLocalization.ChurchTithe;
    }

    public string CustomButtonText()
    {
        return titheRate;
    }

    public Sprite CustomButtonImage()
    {
        return null;
    }

    /// <summary>
    /// Gold is taken only when the owner has at least 10; otherwise nothing is charged and the gold
    /// display flashes red.
    /// </summary>
    public void CustomButtonClicked()
    {
        int num = 10;
        if (World.GetLandmassOwner(b.LandMass()).Gold >= num)
        {
            World.GetLandmassOwner(b.LandMass()).Gold -= num;
            totalTithed += num;

            KingdomLog.TryLog("tithe", ScriptLocalization.ChurchThankYou, KingdomLog.LogStatus.Neutral);
        }
        else
        {
            GameUI.inst.resourceUI.FlashResourcesUIRed(ResourceAmount.Make(FreeResourceType.Gold, num));
        }
    }

    string IOutputInfo.GetError()
    {
        return null;
    }

    string IOutputInfo.GetUnit()
    {
        return string.Empty;
    }

    string IOutputInfo.GetTitle()
    {
        return string.Format(ScriptLocalization.ChurchTitle, GetHappiness());
    }

    string IOutputInfo.GetNum()
    {
        return string.Empty;
    }

    string IOutputInfo.GetExplanation(OutputTileUI tileOutput)
    {
        var building = GetComponent<Building>();
        string text = string.Format(ScriptLocalization.ChurchBaseHappiness, this.baseHappiness);
        text += Environment.NewLine;
        if (building.DoSkillBonus())
        {
            text += ScriptLocalization.ChurchMasterPriests;
        }
        return text;
    }

    public bool ShowStaffDeficiencyMessage()
    {
        return true;
    }

    /// <summary>
    /// Hooks this church into RadiusBonus; GetHappiness needs b, which OnInit sets.
    /// </summary>
    public void Start()
    {
        this.radBonus = base.GetComponent<RadiusBonus>();
        this.radBonus.delegateOutputInfo = this;
        this.radBonus.happinessFunc = new RadiusBonus.HappinessFunc(this.GetHappiness);
    }

    private void OnInit()
    {
        this.b = base.GetComponent<Building>();
    }

    /// <summary>
    /// Base plus 2 for the skill bonus, scaled by staffing and truncated: 4 + 2 at 0.6 staffing
    /// gives 3.6, reported as 3, and no workers gives 0.
    /// </summary>
    public int GetHappiness()
    {
        return (int)((float)(baseHappiness + (b.DoSkillBonus() ? 2 : 0)) * b.GetWorkerPercent());
    }
}
