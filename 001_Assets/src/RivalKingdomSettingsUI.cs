/*
 * Manages AI rival slots on the settings screen. The add button fills the first inactive
 * RivalItemUI with a random unused rival code, and that code indexes the parallel name, banner,
 * flavour text and map colour arrays. inUseRivalCodes records the active codes. Adding or removing
 * a slot updates that list, then refreshes the add control and the map bias dropdown.
 */
using System.Collections.Generic;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;

public class RivalKingdomSettingsUI : MonoBehaviour
{

  public Texture[] allRivalBanners;
  public string[] allRivalNames;
  public string[] allRivalFlavorTexts;
  public Color[] allRivalMapColors;

  public List<int> inUseRivalCodes;

  [HideInInspector]
  public Button addRivalButton;
  public RivalItemUI[] rivalItems;
  public GameObject addRivalUI;

  public static RivalKingdomSettingsUI inst;

  public void Start()
  {
    inst = this;
    inUseRivalCodes = new List<int>();
    addRivalButton = transform.Find("Rival Loadout Layout/Add/AddRivalButton").GetComponent<Button>();
    addRivalButton.onClick.AddListener(OnRivalButtonClicked);
  }

  public int AICount()
  {
    return inUseRivalCodes.Count;
  }

  public void OnRivalButtonClicked()
  {
    for (int i = 0; i < rivalItems.Length; i++)
    {
      RivalItemUI currentRival = rivalItems[i];
      if (!currentRival.gameObject.activeSelf)
      {
        ActivateRivalItem(currentRival);
        return;
      }
    }
  }

  public void ActivateRivalItem(RivalItemUI rivalItem)
  {
    int nextRivalCode = FindUnusedRivalCode();
    rivalItem.rivalCode = nextRivalCode;

    rivalItem.rivalName.text = allRivalNames[nextRivalCode];
    rivalItem.bannerImage.texture = allRivalBanners[nextRivalCode];
    rivalItem.flavorText.text = allRivalFlavorTexts[nextRivalCode];
    rivalItem.mapColor = allRivalMapColors[nextRivalCode];

    //removeButton
    rivalItem.removeButton.onClick.RemoveAllListeners();
    // Listeners are cleared first because slots are reused. The closure captures this activation's
    // code, so removal frees the right one.
    rivalItem.removeButton.onClick.AddListener(() =>
    {
      RemoveRivalItem(rivalItem, nextRivalCode);
    });

    //personality
    rivalItem.personalityDropdown.onValueChanged.AddListener(newValue =>
    {
      rivalItem.personality = (AIPersonality)newValue;
    });

    //rebuild the layout
    rivalItem.transform.SetSiblingIndex(rivalItem.transform.parent.childCount - 2);//just before add

    inUseRivalCodes.Add(nextRivalCode);
    rivalItem.gameObject.SetActive(true);
    UpdateAddButtonVisibility();
  }

  public void RemoveRivalItem(RivalItemUI rivalItem, int code)
  {
    inUseRivalCodes.Remove(code);
    rivalItem.gameObject.SetActive(false);
    UpdateAddButtonVisibility();
  }

  public void UpdateAddButtonVisibility()
  {
    // The add control shows only while fewer than four codes are in use. The map bias is reset to
    // Island, and its dropdown stays editable only when there are no rivals.
    addRivalUI.SetActive(inUseRivalCodes.Count < 4);
    MapSettingsUI.inst.SetMapBias(World.MapBias.Island);
    MapSettingsUI.inst.mapBiasDropdown.enabled = inUseRivalCodes.Count == 0;
  }

  public int FindUnusedRivalCode()
  {
    while (true)
    {
      // Draws random indices over the banner array until one not in inUseRivalCodes comes up. The
      // other arrays are indexed with it too, so they need at least as many entries.
      int rand = Random.Range(0, allRivalBanners.Length);
      if (inUseRivalCodes.Contains(rand))
        continue;
      return rand;
    }
  }
}
