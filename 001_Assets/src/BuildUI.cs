/*
 * SetTabActive destroys the previous cards and builds one per tab name that has a prefab. In the
 * VR menu these are BuildItemVR cards, which are kept only for removal and are never refreshed or
 * clicked through this class. Refresh runs every UpdateInternal and after each click and hover. It
 * checks each card against the focused landmass through BuildInfoFloating, sets its button and
 * label, and feeds the hovered card to the floating panel. Clicks look the card up by unique name
 * and pass it to GameUI.OnBuild.
 */
using System;
using System.Collections.Generic;
using Assets.Code;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The build menu: one tab at a time lists the placeable buildings of its category (those of the
/// tab's names that GameState.internalPrefabs holds) as cards; picking an enabled card starts its
/// placement through GameUI.OnBuild.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class BuildUI : UIWindowBase
{
    [Serializable]
    public class Tab
    {
        public string name;
        public string[] buildings;
    }

    /// <summary>A card of the open tab.</summary>
    class Item : BuildBuildingData
    {
        public Building building;
        public Button button;
        public TextMeshProUGUI label;
        /// <summary>
        /// Set by Refresh and read through IsEnabled.
        /// </summary>
        public bool enabled;
        public Building GetBuilding() { return building; }
        public bool IsEnabled() { return enabled; }
    }

    public static BuildUI inst;

    /// <summary>The menu layout: each tab's buildings in the order they are listed.</summary>
    public Tab[] tabs = new Tab[] {
        new Tab { name = "Castle", buildings = new[] { "castleblock", "woodcastleblock", "castlestairs", "gate", "woodengate", "drawbridge", "moat", "archer", "ballista", "barracks", "archerschool", "chamberofwar", "throneroom" } },
        new Tab { name = "Town", buildings = new[] { "keep", "outpost", "road", "stoneroad", "bridge", "stonebridge", "smallhouse", "largehouse", "manorhouse", "smallstockpile", "largestockpile", "well", "market", "tavern", "church", "cathedral", "townsquare", "garden", "fountain", "largefountain", "statue_barbara", "statue_levi", "bathhouse", "library", "greatlibrary", "clinic", "hospital", "cemetery", "cemetery44", "cemeteryCircle", "cemeteryDiamond", "cemeterykeeper", "firehouse", "destructioncrew", "greathall", "aqueduct", "reservoir", "noria" } },
        new Tab { name = "Food", buildings = new[] { "farm", "orchard", "windmill", "smallgranary", "largegranary", "baker" } },
        new Tab { name = "Industry", buildings = new[] { "forester", "quarry", "ironmine", "charcoalmaker", "blacksmith", "Mason" } },
        new Tab { name = "Maritime", buildings = new[] { "dock", "pier", "transportship", "trooptransportship" } },
    };

    /// <summary>A card: a Button with a TextMeshProUGUI label below it.</summary>
    public Button itemPrefab;
    public Transform itemContainer;
    public TextMeshProUGUI tabTitle;
    /// <summary>A card of the VR menu.</summary>
    public BuildItemVR vrItemPrefab;

    string activeTab;
    bool vrMenu;
    readonly List<Item> items = new List<Item>();
    readonly List<BuildItemVR> vrItems = new List<BuildItemVR>();
    Item hovered;

    public override void AwakeInternal()
    {
        inst = this;
    }

    public bool IsTabActive(string tab)
    {
        return activeTab == tab;
    }

    public override void SetVisible(bool v)
    {
        base.SetVisible(v);
        if (!v)
        {
            // Hiding ends VR mode, so a later SetTabActive without SetTabVRActive builds flat
            // cards.
            vrMenu = false;
            hovered = null;
        }
    }

    public bool VRMenuActive()
    {
        return vrMenu && Visible;
    }

    public void SetTabVRActive(string tab)
    {
        SetVisible(true);
        // The VR menu is used only when the game is in VR.
        vrMenu = VR.inVR;
        SetTabActive(tab);
    }

    /// <summary>Rebuilds the cards for the tab's buildings that exist as prefabs.</summary>
    public void SetTabActive(string tab)
    {
        activeTab = tab;
        hovered = null;
        // Both kinds of old cards are removed and the lists cleared, so name lookups never reach a
        // destroyed button.
        foreach (Item old in items)
            Destroy(old.button.gameObject);
        items.Clear();
        foreach (BuildItemVR old in vrItems)
            Destroy(old.gameObject);
        vrItems.Clear();
        Tab t = Array.Find(tabs, x => x.name == tab);
        if (tabTitle)
            tabTitle.text = I2.Loc.LocalizationManager.GetTranslation(tab);
        // An unknown tab name still sets the title but shows no cards.
        if (t == null)
            return;
        foreach (string uniqueName in t.buildings)
        {
            // Names with no matching prefab are skipped, and null prefab entries are passed over.
            Building prefab = GameState.inst.internalPrefabs.Find(b => b && b.UniqueName == uniqueName);
            if (prefab == null)
                continue;
            if (vrMenu)
            {
                BuildItemVR vrItem = Instantiate(vrItemPrefab);
                vrItem.transform.SetParent(itemContainer, false);
                vrItem.prefab = prefab;
                vrItem.buildingObject = prefab.gameObject;
                vrItem.titleText.text = prefab.FriendlyName;
                vrItems.Add(vrItem);
                continue;
            }
            Item item = new Item { building = prefab, button = Instantiate(itemPrefab) };
            item.button.name = uniqueName;
            item.button.transform.SetParent(itemContainer, false);
            // Uses the first TextMeshProUGUI under the button, or adds one to the button itself.
            item.label = item.button.GetComponentInChildren<TextMeshProUGUI>() ?? item.button.gameObject.AddComponent<TextMeshProUGUI>();
            // Each loop iteration has its own uniqueName, so every card reports its own building.
            item.button.onClick.AddListener(() => OnItemClicked(uniqueName));
            // Reuses an EventTrigger already on the card, or adds one.
            EventTrigger trigger = item.button.GetComponent<EventTrigger>() ?? item.button.gameObject.AddComponent<EventTrigger>();
            AddTrigger(trigger, EventTriggerType.PointerEnter, () => OnItemHovered(uniqueName));
            AddTrigger(trigger, EventTriggerType.PointerExit, () => OnItemHovered(null));
            items.Add(item);
        }
        Refresh();
    }

    static void AddTrigger(EventTrigger trigger, EventTriggerType id, Action action)
    {
        EventTrigger.Entry e = new EventTrigger.Entry { eventID = id };
        e.callback.AddListener(data => action());
        trigger.triggers.Add(e);
    }

    /// <summary>A card's click: an enabled building goes onto the cursor, a disabled one flickers its cost.</summary>
    public void OnItemClicked(string uniqueName)
    {
        // A name without a flat card, such as one from a VR card, does nothing.
        Item item = items.Find(i => i.building.UniqueName == uniqueName);
        if (item == null)
            return;
        // Refreshing first makes the item's enabled flag match current resources before it is
        // handed on.
        Refresh();
        GameUI.inst.OnBuild(item);
    }

    /// <summary>Pointer over a card (null when it leaves): the floating info follows that card.</summary>
    public void OnItemHovered(string uniqueName)
    {
        // A null name clears the hover and fades the panel out.
        hovered = uniqueName == null ? null : items.Find(i => i.building.UniqueName == uniqueName);
        if (hovered == null)
            BuildInfoFloating.inst.Hide();
        else
            BuildInfoFloating.inst.PointAt(hovered.button.transform);
        Refresh();
    }

    /// <summary>Each card shows name and cost, and is enabled while affordable and its prerequisites hold.</summary>
    void Refresh()
    {
        int landMass = Player.inst.FocusedLandMass;
        foreach (Item item in items)
        {
            Building b = item.building;
            bool afford = BuildInfoFloating.CanAfford(landMass, b);
            BuildInfoFloating.SpecialBuildingPrereq special;
            // No prerequisite building is passed, so only affordability and the special rule
            // decide.
            item.enabled = BuildInfoFloating.inst.CheckPrereqs(b, afford, null, out special);
            item.button.interactable = item.enabled;
            item.label.text = b.FriendlyName + " " + b.GetCost().ToString(" ");
            if (item == hovered)
                BuildInfoFloating.inst.UpdateWithData(b, afford, BuildInfoFloating.GetResourceAvailableForBuilding(landMass, b), null, special);
        }
    }

    public override void UpdateInternal(float dt)
    {
        // Refreshing every frame keeps the cards in step with resources that change while the menu
        // is open.
        Refresh();
    }
}
