/*
 * Edits one ship destination: a dock chosen in a dropdown whose options follow the player's dock
 * list by index, and resource entry children that each give a resource, load or unload, and an
 * amount. Every edit, added entry or deleted entry calls the ship panel's SaveToShip, which reads
 * the row back through GetDestinationGuid and GetAmounts. SetDestination and SetAmounts fill the
 * row from stored data. Entries run from child 2 up to the second-to-last child, and every lookup
 * here depends on that order.
 */
using Assets.Code;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions.Comparers;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShipDestinationUI : MonoBehaviour
{
	public Button deleteButton;
	public Button moveUpButton;
	public Button moveDownButton;
	public TMP_Dropdown destinationDrop;
	
	public void AddResourceEntry(bool silentAdd = false)
	{
		Transform newEntry = GameObject.Instantiate(GameUI.inst.shipUI.resourceEntryPrefab);
		newEntry.gameObject.SetActive(true);
		newEntry.SetParent(transform, false);
		newEntry.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);

		// Placing the entry at childCount - 2 keeps the final child last, and SetAmounts reads the
		// new entry back from that slot.
		newEntry.SetSiblingIndex(transform.childCount - 2);
		ResourceEntryUI r = newEntry.GetComponent<ResourceEntryUI>();
		r.deleteButton.onClick.AddListener(() => {
			// Unity defers Destroy, so unparenting first takes the entry out of the child list at
			// once and the save that follows no longer counts it.
			newEntry.SetParent(null);
			GameObject.Destroy(newEntry.gameObject);
			GameUI.inst.shipUI.SaveToShip();
			SfxSystem.PlayUiCancel();
		});

		if (!silentAdd)
		{
			SfxSystem.PlayUiSelect();
		}
		r.resourceDrop.onValueChanged.AddListener(SaveToShip);
		r.loadUnloadDrop.onValueChanged.AddListener(SaveToShip);
		r.valueTxt.onValueChanged.AddListener(SaveToShip);

		// Child 2 is the first entry; when it exists, the new entry's dropdown is refreshed from
		// it.
		ResourceEntryUI lastRes = transform.GetChild(2).GetComponent<ResourceEntryUI>();
		if (lastRes)
		{
			r.RefreshDropdown(lastRes.transform);
		}

		GameUI.inst.shipUI.SaveToShip();
	}

	void SaveToShip(int i)
	{
		GameUI.inst.shipUI.SaveToShip();
	}

	void SaveToShip(string str)
	{
		GameUI.inst.shipUI.SaveToShip();
	}

	class DockDropdownData : Dropdown.OptionData
	{
		public Guid buildingId;
	}

	void RefreshDestinationDropdown()
	{
		// Options follow dock list order, so the other methods use a dropdown value directly as a
		// dock list index.
		destinationDrop.ClearOptions();
		var curr = Player.inst.GetBuildingList("dock");

		List<string> data = new List<string>();
		for (int i = 0; i < curr.Count; i++)
		{
			data.Add(curr.data[i].customName);
		}

		destinationDrop.AddOptions(data);
	}

	public void OnDestinationDropdownChanged()
	{
		GameUI.inst.shipUI.SaveToShip();
		SfxSystem.PlayUiSelect();
	}

	void OnEnable()
	{
		RefreshDestinationDropdown();
	}

	void Start()
	{
		RefreshDestinationDropdown();
	}

	internal void SetAmounts(ResourceAmount toLoad, ResourceAmount toUnload)
	{
		for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
		{
			FreeResourceType curr = (FreeResourceType)i;

			if (toLoad.Get(curr) > 0)
			{
				AddResourceEntry(true);
				var last = transform.GetChild(transform.childCount - 2).GetComponent<ResourceEntryUI>();
				// Types from 4 up map to one lower dropdown option, so type 6 selects option 5,
				// while types 0 to 3 map unchanged.
				if (i >= 4)
				{
					last.resourceDrop.value = i - 1;
				}
				else
				{
					last.resourceDrop.value = i;
				}
				last.loadUnloadDrop.value = 0;
				last.valueTxt.text = toLoad.Get(curr).ToString();
			}

			if(toUnload.Get(curr) > 0)
			{
				AddResourceEntry(true);
				var last = transform.GetChild(transform.childCount - 2).GetComponent<ResourceEntryUI>();
				if (i >= 4)
				{
					last.resourceDrop.value = i - 1;
				}
				else
				{
					last.resourceDrop.value = i;
				}
				last.loadUnloadDrop.value = 1;
				last.valueTxt.text = toUnload.Get(curr).ToString();
			}
		}
	}

	internal void SetDestination(Guid buildingGuid)
	{
		var docks = Player.inst.GetBuildingList("dock");
		for (int i = 0; i < docks.Count; i++)
		{
			if(docks.data[i].guid == buildingGuid)
			{
				destinationDrop.value = i;
				break;
			}
		}
	}

	public void OnClickedCamToDestinationSelectedValue()
	{
		var data = Player.inst.GetBuildingList("dock");
		if (data.data.Length > 0 && destinationDrop.value >= 0 && destinationDrop.value < data.data.Length)
		{
			Cam.inst.SetDesiredTrackingPos(data.data[destinationDrop.value].Center());
		}
	}

	public void OnClickedCamToDestination(Transform curr)
	{
		// The sibling index minus one is the dock index, so the item at sibling 3 centres the
		// camera on dock 2.
		int index = curr.GetSiblingIndex() - 1;
		var data = Player.inst.GetBuildingList("dock");

		Cam.inst.SetDesiredTrackingPos(data.data[index].Center());
	}

	public void UpdateCameraForHighlightEnter(RectTransform t)
	{
	}

	public void UpdateCameraForHighlightExit(RectTransform t)
	{
	}

	public Guid GetDestinationGuid()
	{
		var data = Player.inst.GetBuildingList("dock");

		if (data.Count > 0)
		{
			// Clamping keeps a stale selection in range after docks are removed; with no docks the
			// default Guid is returned.
			return data.data[Mathff.Clamp(destinationDrop.value, 0, data.Count - 1)].guid;
		}
		return new Guid();
	}

	public void GetAmounts(ref ResourceAmount toLoad, ref ResourceAmount toUnload)
	{
		toLoad = new ResourceAmount();
		toUnload = new ResourceAmount();

		ResourceEntryUI curr = transform.GetChild(2).GetComponent<ResourceEntryUI>();
		while (curr)
		{
			curr.AddAmountToLoadUnload(ref toLoad, ref toUnload);

			int index = curr.transform.GetSiblingIndex();
			++index;

			var obj = curr.transform.parent.GetChild(index);
			if (obj)
			{
				curr = obj.GetComponent<ResourceEntryUI>();
			}
			else
			{
				break;
			}
		}
	}
}
