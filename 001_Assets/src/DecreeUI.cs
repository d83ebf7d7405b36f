using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The decrees: the job categories of the focused landmass as cards, top priority first, in a
/// list of the ones worked and a list of the ones switched off. Dragging a card between or within
/// the lists sets the landmass's job priority order and enabled flags.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class DecreeUI : UIWindowBase
{
    public static DecreeUI inst;

    public RectTransform enabledList;
    public RectTransform disabledList;
    /// <summary>A card with a TextMeshProUGUI label, a template kept hidden; each card gets its own follower.</summary>
    public DragableDecreeItem itemPrefab;
    public GameObject followerPrefab;
    public Transform followerContainer;

    readonly Dictionary<DragableDecreeItem, JobCategory> categories = new Dictionary<DragableDecreeItem, JobCategory>();
    int landMass = int.MinValue;
    DragableDecreeItem held;
    RectTransform dropList;
    int dropIndex;

    public override void AwakeInternal()
    {
        inst = this;
    }

    public override void SetVisible(bool v)
    {
        landMass = int.MinValue;
        base.SetVisible(v);
    }

    public override void UpdateInternal(float dt)
    {
        if (landMass != Player.inst.FocusedLandMass)
            Rebuild();
    }

    void Rebuild()
    {
        foreach (DragableDecreeItem card in categories.Keys)
        {
            Destroy(card.follower);
            Destroy(card.gameObject);
        }
        categories.Clear();
        landMass = Player.inst.FocusedLandMass;
        if (landMass < 0)
            return;
        int[] order = Player.inst.GetJobPriorityOrder(landMass);
        bool[] enabled = Player.inst.GetJobEnabledFlags(landMass);
        itemPrefab.gameObject.SetActive(false);
        for (int i = 0; i < order.Length; i++)
        {
            DragableDecreeItem card = Instantiate(itemPrefab);
            card.follower = Instantiate(followerPrefab);
            card.follower.transform.SetParent(followerContainer, false);
            card.transform.SetParent(enabled[i] ? enabledList : disabledList, false);
            card.gameObject.SetActive(true);
            categories[card] = (JobCategory)order[i];
            UpdateLabel(card);
        }
    }

    /// <summary>A card reads "category filled/jobs" for the focused landmass.</summary>
    void UpdateLabel(DragableDecreeItem card)
    {
        JobCategory c = categories[card];
        int filled = 0, total = 0;
        if (landMass >= 0 && landMass < JobSystem.inst.jobs.Count && (int)c < JobSystem.inst.jobs.data[landMass].Count)
            foreach (Job j in JobSystem.inst.jobs.data[landMass].data[(int)c])
            {
                total++;
                if (j.HasEmployee())
                    filled++;
            }
        TextMeshProUGUI label = card.GetComponentInChildren<TextMeshProUGUI>() ?? card.gameObject.AddComponent<TextMeshProUGUI>();
        label.text = I2.Loc.LocalizationManager.GetTranslation("JobCategory" + c) + " " + filled + "/" + total;
    }

    /// <summary>A worker took (added) or left a job of the category: its card's count changes.</summary>
    public void UpdateCategoryWithChange(JobCategory category, bool added)
    {
        foreach (KeyValuePair<DragableDecreeItem, JobCategory> kv in categories)
            if (kv.Value == category)
                UpdateLabel(kv.Key);
    }

    public void PickupItem(DragableDecreeItem item)
    {
        held = item;
        dropList = null;
    }

    /// <summary>The drop goes to the list nearest the pointer, below the cards that stand above it.</summary>
    public void Dragging(PointerEventData eventData)
    {
        dropList = null;
        float best = float.MaxValue;
        foreach (RectTransform list in new[] { enabledList, disabledList })
        {
            if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(list, eventData.position, eventData.pressEventCamera, out Vector3 p) || Mathf.Abs(p.x - list.position.x) >= best)
                continue;
            best = Mathf.Abs(p.x - list.position.x);
            dropList = list;
            dropIndex = 0;
            for (int i = 0; i < list.childCount; i++)
                if (list.GetChild(i).position.y > p.y)
                    dropIndex++;
        }
    }

    /// <summary>Puts the dragged card in place and hands the lists' order to the player.</summary>
    public void DropoffItem()
    {
        if (held != null && dropList != null)
        {
            held.transform.SetParent(dropList, false);
            held.transform.SetSiblingIndex(dropIndex);
        }
        held = null;
        List<int> order = new List<int>();
        List<bool> enabled = new List<bool>();
        foreach (RectTransform list in new[] { enabledList, disabledList })
            for (int i = 0; i < list.childCount; i++)
                if (list.GetChild(i).GetComponent<DragableDecreeItem>() is DragableDecreeItem card && categories.ContainsKey(card))
                {
                    order.Add((int)categories[card]);
                    enabled.Add(list == enabledList);
                }
        if (landMass >= 0)
            Player.inst.SetJobPriorityOrder(landMass, order.ToArray(), enabled.ToArray());
        ForceItemPositions();
    }

    /// <summary>Every card's follower jumps to its card (after the list moved under them).</summary>
    public void ForceItemPositions()
    {
        foreach (DragableDecreeItem card in categories.Keys)
            card.SnapPosition();
    }
}
