using System;
using UnityEngine;

/// <summary>
/// A building that grows through levels up to maxLevel (the keep, one level for each great room
/// built). Each level may show its own model in levelModels; the building's upgrade animation
/// takes the model before it down.
/// </summary>
public class Upgradeable : MonoBehaviour
{
    [Serializable]
    public class UpgradeableSaveData : SaveClass<Upgradeable, UpgradeableSaveData>
    {
        int level;

        public override UpgradeableSaveData Pack(Upgradeable u)
        {
            level = u.level;
            return this;
        }

        public override Upgradeable Unpack(Upgradeable u)
        {
            u.level = level;
            for (int i = 0; i < u.levelModels.Length; i++)
                if (u.levelModels[i])
                    u.levelModels[i].SetActive(i == level);
            return u;
        }
    }

    public int maxLevel = 3;
    public int level;
    public GameObject[] levelModels = new GameObject[0];
    public float upgradeTime = 2f;

    /// <summary>One level up, with the build effects, and the storage caps that come with it.</summary>
    public void TryUpgrade()
    {
        if (level >= maxLevel)
            return;
        level++;
        Building b = GetComponent<Building>();
        if (level < levelModels.Length && levelModels[level])
        {
            levelModels[level].SetActive(true);
            if (levelModels[level - 1])
                StartCoroutine(b.AnimateUpgrade(upgradeTime, levelModels[level - 1]));
        }
        b.SendMessage("UpgradeTo", SendMessageOptions.DontRequireReceiver);
        Player.inst.CalcMaxResources();
    }
}
