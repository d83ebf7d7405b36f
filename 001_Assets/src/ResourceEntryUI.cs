/*
 * One row of a resource load/unload editor. It has a sprite dropdown for the resource, a text
 * field for the amount, and a load or unload choice. AddAmountToLoadUnload adds the row's amount
 * to one of two totals, and alphanumeric hotkeys are off while the amount is being edited.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using Assets.Code;

public class ResourceEntryUI : MonoBehaviour
{
    public TMP_InputField valueTxt;
    public Button deleteButton;
    public Dropdown resourceDrop;
    public TMP_Dropdown loadUnloadDrop;

    private void Start()
    {
        valueTxt.onSelect.AddListener((val) => {
            GameState.inst.AlphaNumericHotkeysEnabled = false;
        });
        valueTxt.onEndEdit.AddListener((val) => {
            GameState.inst.AlphaNumericHotkeysEnabled = true;
        });
    }

    Sprite GetSelectedResourceSprite()
    {
        return resourceDrop.options[resourceDrop.value].image;
    }

    public void RefreshDropdown(Transform firstEntry)
    {
        List<Dropdown.OptionData> allOptions = new List<Dropdown.OptionData>();
        // Stops one short of NumTypes, so the last resource type never gets an option. Null textures
        // get none either.
        for (int i = 0; i < (int)FreeResourceType.NumTypes-1; i++)
        {
            if (Player.inst.resourceTextures[i] != null)
            {
                Dropdown.OptionData opt = new Dropdown.OptionData();
                opt.text = string.Empty;
                opt.image = Player.inst.resourceTextures[i];
                allOptions.Add(opt);
            }
        }
        resourceDrop.ClearOptions();
        resourceDrop.AddOptions(allOptions);
    }

    FreeResourceType GetTypeFromResourceDropdown()
    {
        int foundIndex = -1;
        // Options skip null textures, so the dropdown index can differ from the resource index.
        // The selected sprite is therefore matched against resourceTextures, with Tree used if
        // nothing matches.
        Sprite spr = resourceDrop.options[resourceDrop.value].image;
        for (int i = 0; i < Player.inst.resourceTextures.Count; i++)
        {
            if (spr == Player.inst.resourceTextures[i])
            {
                foundIndex = i;
                break;
            }
        }
        return (FreeResourceType)(foundIndex != -1 ? (FreeResourceType)foundIndex : FreeResourceType.Tree);
    }

    public void AddAmountToLoadUnload(ref ResourceAmount toLoad, ref ResourceAmount toUnload)
    {
        int amt = 0;
        // TryParse leaves amt at 0 for empty or non-numeric text, so bad input adds nothing.
        int.TryParse(valueTxt.text, out amt);

        FreeResourceType curResType = GetTypeFromResourceDropdown();
        // Option 0 means load and any other option means unload.
        if (loadUnloadDrop.value == 0)
        {
            toLoad += ResourceAmount.Make(curResType, amt);
        }
        else
        {
            toUnload += ResourceAmount.Make(curResType, amt);
        }
    }
}
