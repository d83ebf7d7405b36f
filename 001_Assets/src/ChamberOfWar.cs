/*
 * Holds hero-training state and up to five hero army slots for a chamber of war building, and
 * turns hazard pay off whenever the building has no workers. OnBuilt fills the slots with team-0
 * armies whose general stands on the building's land mass, and TrainHero only records which slot
 * is training and resets its progress. A nested save class stores the training fields and the hero
 * army GUIDs; Unpack places the GUIDs in heroLoadGuids and sets a flag that Update clears on the
 * first frame. The UI interfaces show demolish and the staff deficiency message but no custom
 * button or output text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using DG.Tweening;
using UnityEngine.AI;


public class ChamberOfWar : MonoBehaviour, IWorkerUIDisplay, IOutputInfo
{
    public Building b;

    public float HeroTrainTime = 20;
    public int swordHeroCost;
    public int arrowHeroCost;
    /// <summary>
    /// Set by TrainHero; starts at -1 until a slot is chosen.
    /// </summary>
    [HideInInspector] public int  trainingHeroIdx = -1;
    [HideInInspector] public bool training;
    [HideInInspector] public float trainPercent;

    private bool runCodeOnFirstFrame;

    public Transform[] spawnPoints;

    //primary
    [HideInInspector] public UnitSystem.Army[] heros = new UnitSystem.Army[5];
    //loading only
    public System.Guid[] heroLoadGuids = new Guid[5];

    [Serializable]
    public class ChamberOfWarSaveData : SaveClass<ChamberOfWar, ChamberOfWarSaveData>
    {
       public int trainingHeroIdx;
       public bool training;
       public float trainPercent;
       public Guid[] heroLoadGuids = new System.Guid[5];

        /// <summary>
        /// Stores the GUID for each filled hero slot; empty slots leave their entry as it was.
        /// </summary>
        public override ChamberOfWarSaveData Pack(ChamberOfWar obj)
        {
            for (int i = 0; i < obj.heros.Length; i++)
            {
                if(obj.heros[i] != null)
                    heroLoadGuids[i] = obj.heros[i].guid;
            }
            trainingHeroIdx = obj.trainingHeroIdx;
            training = obj.training;
            trainPercent = obj.trainPercent;
            
            return this;
        }

        public override ChamberOfWar Unpack(ChamberOfWar obj)
        {
            obj.training = training;
            obj.trainPercent = trainPercent;
            obj.trainingHeroIdx = trainingHeroIdx;
            obj.heroLoadGuids = heroLoadGuids;

            // Update clears this flag on the next frame.
            obj.runCodeOnFirstFrame = true;

            return obj;
        }
    }

    #region Base stuff
    // Start is called before the first frame update
    void Start()
    {
        b = GetComponent<Building>();
    }

    /// <summary>
    /// Scans every army and takes, in order, those on team 0 whose general's cell lies on this
    /// building's land mass, stopping once all five slots are filled.
    /// </summary>
    void OnBuilt()
    {
        // try to assign temporary heros if you place it near a player army / time ease onboarding
        int heroIdx = 0;
        for (int i = 0; i < UnitSystem.inst.ArmyCount(); i++)
        {
            UnitSystem.Army slot = UnitSystem.inst.GetAmry(i);
            Transform n = slot.general;
            Cell p = World.inst.GetCellData(n.position);
            // heroIdx advances only when a slot is filled, so the chosen armies are packed into
            // the first slots.
            if(slot.teamId == 0 && p.landMassIdx == b.LandMass() && Extensions.IndexInBounds(heroIdx, heros))
            {
                heros[heroIdx++] = slot;
            }
        }
    }

    /// <summary>
    /// Only records the request; trainPercent starts again from 0 each time.
    /// </summary>
    public void TrainHero(int idx)
    {
        trainingHeroIdx = idx;
        training = true;
        trainPercent = 0f;
    }
    private void Update()
    {
        if (runCodeOnFirstFrame)
        {
            //loading code that requires full object initialization
            runCodeOnFirstFrame = false;
            
        }

        // Hazard pay is switched off once staffing falls to effectively zero.
        if(Player.inst.hazardPay && b.GetWorkerPercent() < .0001f)
        {
            Player.inst.ChangeHazardPayActive(false, false);
        }
    }

    #endregion

    #region Building UI Common Stuff
    public bool ShowCustomButton()
    {
        return false;
    }
    public bool ShowOpenClose()
    {
        return false;
    }
    public bool ShowDemolish()
    {
        return true;
    }
    public string CustomButtonTitle()
    {
        return string.Empty;
    }
    public string CustomButtonText()
    {
        return string.Empty;
    }
    public Sprite CustomButtonImage()
    {
        return null;
    }
    public void CustomButtonClicked()
    {

    }
    public string GetTitle()
    {
        return string.Empty;
    }

    public string GetNum()
    {
        return string.Empty;
    }
    public string GetExplanation(Assets.OutputTileUI outputTile)
    {
        return string.Empty;
    }

    public string GetUnit()
    {
        return string.Empty;
    }
    public string GetError()
    {
        return null;
    }

    public bool ShowStaffDeficiencyMessage()
    {
        return true;
    }

    public Vector3 GetPositionForPerson(Villager p)
    {
        return b.Center();
    }

    public bool IsOpen()
    {
        return b.IsOpen();
    }

    public void OnAssigned(Villager p)
    {
        
    }

    public void OnUnAssigned()
    {
        
    }

    public string GetUsedSkill()
    {
        return string.Empty;
    }


    #endregion

    #region Building Placement

    /// <summary>
    /// Placing the building asks the player's keep, if one exists, to try to level up.
    /// </summary>
    void OnBuildingPlacement()
    {
        if (Player.inst.keep != null)
            Player.inst.keep.TryLevelUp();
    }

    #endregion

}
