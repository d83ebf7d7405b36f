using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton holding the rival AI kingdoms. On a new map it gives each rival chosen in the
/// rival settings its own landmass (of those with room for a town, the largest is left to the
/// player and the next largest go to the rivals in turn) and starts its base; it clears them
/// before a load and saves them.
/// </summary>
public class AIBrainsContainer : MonoBehaviour
{
    public static AIBrainsContainer inst;

    public List<AIKingdom> AIs = new List<AIKingdom>();

    /// <summary>Land cells a landmass needs to hold a town.</summary>
    private const int MinLandCells = 100;

    private void Awake()
    {
        inst = this;
    }

    public void BeginBaseBuilding()
    {
        ClearAIs();
        Cell[] cells = World.inst.GetCellsData();
        int[] landCells = new int[World.inst.NumLandMasses];
        for (int i = 0; i < cells.Length; i++)
        {
            if (cells[i].landMassIdx >= 0 && cells[i].Type != ResourceType.Water)
                landCells[cells[i].landMassIdx]++;
        }
        List<int> landMasses = new List<int>();
        for (int i = 0; i < landCells.Length; i++)
        {
            if (landCells[i] >= MinLandCells)
                landMasses.Add(i);
        }
        landMasses.Sort((a, b) => landCells[b] - landCells[a]);

        int next = 1;
        RivalItemUI[] rivals = RivalKingdomSettingsUI.inst.rivalItems;
        for (int i = 0; i < rivals.Length && next < landMasses.Count; i++)
        {
            if (!rivals[i].gameObject.activeSelf)
                continue;
            AIKingdom kingdom = NewKingdom();
            kingdom.SetupBase(landMasses[next++], rivals[i].rivalCode, rivals[i].personality);
            StartKingdom(kingdom);
            kingdom.BeginBase();
        }
    }

    private AIKingdom NewKingdom()
    {
        GameObject go = new GameObject("AIKingdom");
        go.transform.SetParent(transform);
        // AIIntentionManager and LandmassOwner come with it (RequireComponent). Team 0 is the
        // player's, 1 the raiders'.
        AIKingdom kingdom = go.AddComponent<AIKingdom>();
        kingdom.GetComponent<LandmassOwner>().teamId = AIs.Count + 2;
        AIs.Add(kingdom);
        return kingdom;
    }

    /// <summary>
    /// Gives a set-up kingdom its colour and the intentions that grow its town: food, housing and
    /// the wood collector.
    /// </summary>
    private void StartKingdom(AIKingdom kingdom)
    {
        kingdom.LandmassOwner.BuildingMaterial = new Material(World.inst.uniMaterial) { color = kingdom.GetColor() };
        AIIntentionManager manager = kingdom.IntentionManager;
        kingdom.enoughFoodIntention = manager.AddIntention<Intention_EnoughFood>("enough food");
        kingdom.enoughFoodIntention.Init();
        kingdom.enoughFoodResidential = manager.AddIntention<Intention_EnoughResidential>("enough residential");
        kingdom.enoughFoodResidential.Init();
        kingdom.collectWoodIntention = manager.AddIntention<Intention_CollectWood>("always collect wood");
    }

    /// <summary>Removes every AI kingdom and frees its landmasses.</summary>
    public void ClearAIs()
    {
        for (int i = 0; i < AIs.Count; i++)
        {
            LandmassOwner owner = AIs[i].GetComponent<LandmassOwner>();
            for (int j = 0; j < owner.ownedLandMasses.Count; j++)
            {
                int landMass = owner.ownedLandMasses.data[j];
                if (World.GetLandmassOwner(landMass) == owner)
                    World.LandMassOwnerLookup.Remove(landMass);
            }
            owner.ReleaseOwnership();
            Destroy(AIs[i].gameObject);
        }
        AIs.Clear();
        if (AIKingdom.aiOnLandmass != null)
            AIKingdom.aiOnLandmass.Clear();
    }

    [Serializable]
    public class SaveData : SaveClass<AIBrainsContainer, SaveData>
    {
        public AIKingdom.AIKingdomSaveData[] kingdoms;

        public override SaveData Pack(AIBrainsContainer v)
        {
            kingdoms = new AIKingdom.AIKingdomSaveData[v.AIs.Count];
            for (int i = 0; i < kingdoms.Length; i++)
                kingdoms[i] = new AIKingdom.AIKingdomSaveData().Pack(v.AIs[i]);
            return this;
        }

        public override AIBrainsContainer Unpack(AIBrainsContainer v)
        {
            v.ClearAIs();
            for (int i = 0; i < kingdoms.Length; i++)
            {
                AIKingdom kingdom = kingdoms[i].Unpack(v.NewKingdom());
                v.StartKingdom(kingdom);
            }
            return v;
        }
    }
}
