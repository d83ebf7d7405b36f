/*
 * Runs the order form that sets how much of each resource the selected building wants. Awake
 * builds one row per resource type, stored at the type's int value, with null slots where there is
 * no row. UpdateForNewSelection binds the first IResourceOrderable on the selected building that
 * asks for this UI and loads its desired amounts and lock flags into the rows. Update refreshes
 * stored counts and stockpile capacity when the one-second timer fires. Every frame while the form
 * is shown, it also writes the rows back as the orderable's DesiredResources and non-surplus
 * flags.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Interface;

public class ResourceOrderFormUI : MonoBehaviour {

    /// <summary>
    /// Index i holds the row for (FreeResourceType)i, so the list must hold exactly NumTypes
    /// entries for the loops below to line up.
    /// </summary>
    List<Order> resourceOrders = new List<Order>();

    public Transform orderLinePrefab;
    public Transform orderContainer;
    public TextMeshProUGUI currTxt;
    public TextMeshProUGUI maxTxt;
    public Transform lockIconTitle;

    /// <summary>
    /// References into one prefab instance: child 0 is the icon, child 1 the amount field, child 2
    /// the stored count and child 4 the lock toggle.
    /// </summary>
    private class Order
    {
        public Transform parent;
        public TMP_InputField inputField;
        public TextMeshProUGUI currText;
        public Toggle nonSurplusPrivate;
    }

    private IResourceOrderable orderable;

    private List<IResourceOrderable> orderables = new List<IResourceOrderable>();

    private void Awake()
    {
        // Covers every resource type, as every loop below does.
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            // Gold gets no row: its slot stays null, as a missing texture's does.
            if (i == (int)FreeResourceType.Gold)
            {
                resourceOrders.Add(null);
                continue;
            }
            // Unity's object test treats a missing texture as false, so that type gets a null slot
            // instead of a row.
            if (Player.inst.resourceTextures[i])
            {
                
                Transform t = Instantiate(orderLinePrefab) as Transform;
                t.GetChild(0).GetComponent<Image>().sprite = Player.inst.resourceTextures[i];
                // Passing false keeps the prefab's local layout under the container instead of
                // preserving its world position.
                t.SetParent(orderContainer, false);
                Order o = new Order();
                o.parent = t;
                o.inputField = t.GetChild(1).GetComponent<TMP_InputField>();
                o.currText = t.GetChild(2).GetComponent<TextMeshProUGUI>();
                o.nonSurplusPrivate = t.GetChild(4).GetComponent<Toggle>();
                resourceOrders.Add(o);
                
                // Alphanumeric hotkeys are turned off while a field is being edited and turned
                // back on when editing ends, so typing digits does not trigger them.
                o.inputField.onSelect.AddListener(delegate (string val)
                {
                    GameState.inst.AlphaNumericHotkeysEnabled = false;
                });
                o.inputField.onEndEdit.AddListener(delegate (string val)
                {
                    GameState.inst.AlphaNumericHotkeysEnabled = true;
                });

                t.gameObject.SetActive(true);
            }
            else      //Don't have a texture for this, skip it.
            {
                resourceOrders.Add(null);
            }
        }
    }

	public void UpdateForNewSelection()
    {
        // If Awake has built no rows there is nothing to fill.
        if (resourceOrders.Count == 0)
            return;
        
        // Clearing the old binding first means that if no component qualifies, Update writes
        // nothing to the previous building.
        orderables.Clear();
        orderable = null;
        if (GameUI.inst.GetBuildingSelected())
        {
            GameUI.inst.GetBuildingSelected().GetComponents<IResourceOrderable>(orderables);
            
            for (int j = 0; j < orderables.Count; j++)
            {
                // Only the first component that wants the order UI is bound, and the loop breaks
                // after loading it.
                if (orderables[j].ShowOrderUI() == false)
                    continue;

                lockIconTitle.gameObject.SetActive(orderables[j].ShowLockNonSurplus());

                orderable = orderables[j];
                for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
                {
                    if (resourceOrders[i] != null)
                    {
                        resourceOrders[i].inputField.text = orderables[j].DesiredResources.Get((FreeResourceType)i).ToString();
                        resourceOrders[i].nonSurplusPrivate.gameObject.SetActive(orderables[j].ShowLockNonSurplus());

                        // Acceptance is checked only when the orderable is also storage; otherwise
                        // every row with a texture stays visible.
                        IResourceStorage irs = orderable as IResourceStorage;
                        if (irs != null && irs.AcceptsType((FreeResourceType)i) == false)
                        {
                            resourceOrders[i].parent.gameObject.SetActive(false);
                        }
                        else
                            resourceOrders[i].parent.gameObject.SetActive(true);

                        // Lock toggles are loaded from the building even when they are hidden
                        // because the building does not show them.
                        resourceOrders[i].nonSurplusPrivate.isOn = orderables[j].GetNonSurplusPrivate((FreeResourceType)i);
                    }
                }
                break;
            }
            
            // Forcing expiry makes the next Update refresh the stored counts at once instead of up
            // to a second later.
            updater.ForceExpire();
        }
    }

    /// <summary>
    /// Refresh timer fed unscaled time; Update on it returns true when it fires.
    /// </summary>
    Timer updater = new Timer(1);

    public bool ShouldShow()
    {
        return GameUI.inst.SelectedBuildingIs<IResourceOrderable>();
    }

    public void OnDisable()
    {
        orderable = null;
    }

    public void OnEnable()
    {
        orderable = null;
    }
    
    void Update()
    {
        // Stored counts only need refreshing on timer ticks, unlike the per-frame write-back
        // below.
        if (updater.Update(Time.unscaledDeltaTime) && orderable != null)
        {
            IResourceStorage rs = orderable as IResourceStorage;
            if (rs != null)
            {
                for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
                {
                    if (resourceOrders[i] != null)
                    {
                        // The stored column shows public stored amounts, not the total.
                        resourceOrders[i].currText.text = rs.StoredPublicResources().Get((FreeResourceType)i).ToString();
                    }
                }

                Stockpile sp = rs as Stockpile;
                if(sp)
                {
                    int maxStorage = 0;
                    for(int i = 0; i < sp.stackPrefabs.Length; ++i)
                    {
                        // Capacity comes from the first non-null stack prefab: stack positions
                        // minus three, times that prefab's max stack count. For example, 12
                        // positions with a max of 10 gives 120 - 30 = 90.
                        if(sp.stackPrefabs[i])
                        {
                            maxStorage = sp.StackPositions.childCount * sp.stackPrefabs[i].maxStackCount;
                            maxStorage -= 3 * sp.stackPrefabs[i].maxStackCount;
                            break;
                        }
                    }
                    int current = 0;
                    // The current total sums sp.stored over every type, then is clamped into
                    // 0..maxStorage for display.
                    for (int i = 0; i < (int)FreeResourceType.NumTypes; ++i)
                        current += sp.stored.Get((FreeResourceType)i);

                    current = Mathff.Clamp(current, 0, maxStorage);

                    currTxt.SetText("{0}", current);
                    maxTxt.SetText("{0}", maxStorage);
                }
            }
        }

        // Runs every frame, so edits in the fields reach the building without a confirm step.
        if (ShouldShow() && orderable != null)
        {
            ResourceAmount ra = new ResourceAmount();
            for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
            {
                if (resourceOrders[i] != null)
                {
                    int v;
                    // A field that does not parse, such as an empty one, leaves its type absent
                    // from the new amount, so the building's desired amount for it becomes 0.
                    if (int.TryParse(resourceOrders[i].inputField.text, out v))
                    {
                        ra.Set((FreeResourceType)i, v);
                    }

                    orderable.SetNonSurplusPrivate((FreeResourceType)i, resourceOrders[i].nonSurplusPrivate.isOn);
                }
            }
            // Replaces the whole desired set, so only the rows parsed this frame remain desired.
            orderable.DesiredResources = ra;
        }
    }
}
