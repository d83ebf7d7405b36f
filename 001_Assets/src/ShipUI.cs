/*
 * Drives the transport ship panel: it turns the selected ship's orders into destination rows, and
 * any row add, delete or move writes the whole order list back to the ship. SetSelectedShip clears
 * the old rows and rebuilds them. The ordersLocked flag stops that rebuild from writing half-built
 * orders back. Every frame UpdateInternal refreshes the status texts, the error marker, the hold
 * rows and the capacity totals from the ship. Toggle handlers and name editing push the player's
 * choices into the Ship component.
 */
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ShipUI : UIWindowBase
{
	/// <summary>
	/// Set when name editing ends and cleared on the next UpdateInternal, so the name field becomes
	/// non-interactable one update after the edit rather than inside the end-edit callback.
	/// </summary>
	bool deferTitleTextInteractibleFalse = false;
	public GameObject holdLineItem;
	public Button viewHold, closeHold;
	public Button editTitleButton;
	public Transform destinationPrefab;
	public Transform destinationsContainer;
	public Transform resourceEntryPrefab;
	public VRLineToUI VRLine;

	/// <summary>
	/// True while PopulateUI adds rows, so the SaveToShip call inside each OnClickedAddDestination
	/// does nothing until every saved order has a row.
	/// </summary>
	private bool ordersLocked;

	public Transform strongerSails;
	public TMP_InputField shipName;
	internal ShipBase ship;
	public Transform holdContainer;
	public Toggle repeatToggle;
	public Toggle stopToggle;
	public Transform error;
	public TextMeshProUGUI helperText;
	public TextMeshProUGUI behaviorText;
	public TextMeshProUGUI statusText;
	public Transform pauseHighlight;
	public TextMeshProUGUI holdCurrTxt;
	public TextMeshProUGUI holdMaxTxt;
	public Toggle play;
	public Toggle pause;

	public void Awake()
	{
		viewHold.onClick.AddListener(() =>
		{
			holdContainer.gameObject.SetActive(!holdContainer.gameObject.activeSelf);
			if (holdContainer.gameObject.activeSelf)
				SfxSystem.PlayUiSelect();
			else
				SfxSystem.PlayUiCancel();
		});
		closeHold.onClick.AddListener(()=>
		{
			holdContainer.gameObject.SetActive(false);
			SfxSystem.PlayUiCancel();
		});
		// Creates eight hidden hold rows. Each row is moved to childCount-2, which keeps the
		// container's existing last child at the end. UpdateInternal fills rows from index 1
		// through childCount-2.
		for (int i = 0; i < 8; ++i)
		{
			var instance = Instantiate(holdLineItem);
			instance.transform.SetParent(holdContainer, false);
			instance.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
			instance.gameObject.SetActive(false);
			instance.transform.SetSiblingIndex(holdContainer.transform.childCount-2);
		}

		// Alphanumeric hotkeys stay off while the name is typed and come back on in onEndEdit.
		shipName.onSelect.AddListener((val) =>
		{
			GameState.inst.AlphaNumericHotkeysEnabled = false;
		});

		shipName.onEndEdit.AddListener((val) =>
		{
			if (ship)
				ship.GetComponent<Ship>().shipName = shipName.text;
			GameState.inst.AlphaNumericHotkeysEnabled = true;
			deferTitleTextInteractibleFalse = true;
		});

		editTitleButton.onClick.AddListener(() =>
		{
			shipName.interactable = !shipName.interactable;
			if (shipName.interactable)
				shipName.ActivateInputField();
			else
				shipName.DeactivateInputField();
			SfxSystem.inst.PlayFromBank("ui_edit", Camera.main.transform.position);
		});

		resourceEntryPrefab.gameObject.SetActive(false);
	}

	public void OnClickedClose()
	{
		ship = null;
		SetVisible(false);
		SfxSystem.PlayUiCancel();
	}

	public void OnClickedAddDestination()
	{
		SfxSystem.PlayUiSelect();
		var newDest = Instantiate(destinationPrefab);
		newDest.gameObject.SetActive(true);
		newDest.SetParent(destinationsContainer, false);
		newDest.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
		// Each row's delete, up and down buttons capture their own row transform and resave all
		// orders after the change.
		newDest.GetComponent<ShipDestinationUI>().deleteButton.onClick.AddListener(() =>
		{
			// Destroy only takes effect at the end of the frame, so the row is detached first and
			// the SaveToShip that follows no longer counts it.
			newDest.SetParent(null);
			GameObject.Destroy(newDest.gameObject);
			SaveToShip();
			SfxSystem.PlayUiCancel();
		});
		newDest.GetComponent<ShipDestinationUI>().moveUpButton.onClick.AddListener(() =>
		{
			newDest.SetSiblingIndex(newDest.GetSiblingIndex()-1);
			SaveToShip();
		});
		newDest.GetComponent<ShipDestinationUI>().moveDownButton.onClick.AddListener(() =>
		{
			newDest.SetSiblingIndex(newDest.GetSiblingIndex() + 1);
			SaveToShip();
		});

		// A new row is saved at once, so the ship gets an order for it straight away unless
		// PopulateUI holds ordersLocked.
		SaveToShip();
		newDest.GetComponent<RectTransform>().SetAsLastSibling();
	}

	public void SaveToShip()
	{
		if (!ordersLocked)
		{
			// Orders are cleared and re-added in sibling order, so row position becomes visit
			// order. For example, moving the third row up makes it the second order.
			ship.GetComponent<Ship>().ClearOrders();
			var currOrderIdx = ship.GetComponent<Ship>().orderIdx;
			for (int i = 0; i < destinationsContainer.childCount; ++i)
			{
				var destInstance = destinationsContainer.GetChild(i);
				var destUi = destInstance.GetComponent<ShipDestinationUI>();
				var destination = destUi.GetDestinationGuid();
				ResourceAmount load, unload;
				load = new ResourceAmount();
				unload = new ResourceAmount();
				destUi.GetAmounts(ref load,ref unload);
				ship.GetComponent<Ship>().AddOrder(destination, load, unload);
			}
		}
	}

	public void OnClickedDeleteDestination()
	{

	}

	void ClearUI()
	{
		// Destroyed rows stay children until the end of the frame, which is why PopulateUI picks
		// the last child rather than child i.
		for (int i = 0; i < destinationsContainer.childCount; ++i)
		{
			GameObject.Destroy(destinationsContainer.GetChild(i).gameObject);
		}
	}

	void PopulateUI()
	{
		if (ship)
		{
			strongerSails.gameObject.SetActive(Player.inst.HasUpgrade(Player.UpgradeType.StrongerSails));
			ordersLocked = true;
			var shipScript = ship.GetComponent<Ship>();
			for (int i = 0; i < shipScript.orders.Count; ++i)
			{
				OnClickedAddDestination();
				// The row just added is always the last sibling, so it lines up with order i.
				var ui = destinationsContainer.GetChild(destinationsContainer.childCount-1).GetComponent<ShipDestinationUI>();
				ui.SetDestination(shipScript.orders[i].buildingGuid);
				ui.SetAmounts(shipScript.orders[i].toLoad, shipScript.orders[i].toUnload);
			}
			ordersLocked = false;

			repeatToggle.isOn = shipScript.behavior == Ship.Behavior.Repeat;
			stopToggle.isOn = !(shipScript.behavior == Ship.Behavior.Repeat);

			// Both toggles are set so the pair mirrors the ship's paused flag.
			play.isOn = !shipScript.Paused;
			pause.isOn = shipScript.Paused;

			if (string.IsNullOrEmpty(shipScript.shipName))
				shipName.text = I2.Loc.ScriptLocalization.ShipUITitle;
			else
				shipName.text = shipScript.shipName;

			//No don't auto expand
			holdContainer.gameObject.SetActive(false);
		}
	}

	public void SetSelectedShip(ShipBase v)
	{
		// The ship is assigned before the rebuild because PopulateUI and the later saves read it.
		ship = v;
		ClearUI();
		PopulateUI();

		if (VR.inVR && v != null)
		{
			VRUtil.FloatUI(this.transform.parent.GetComponent<GenericUIVR>(), v.transform.position, VRLine);
			VRLine.gameObject.SetActive(true);
		}
	}

	void OnDisable()
	{
		if(VRLine != null)
			VRLine.gameObject.SetActive(false);
	}

	public override void UpdateInternal(float dt) {
		base.UpdateInternal(dt);

		if (deferTitleTextInteractibleFalse)
		{
			shipName.interactable = false;
			deferTitleTextInteractibleFalse = false;
		}
		if (ship)
		{
			var shipScript = ship.GetComponent<Ship>();
			helperText.gameObject.SetActive(shipScript.orders.Count == 0);
			if (ship.pathFailed && shipScript.orders.Count > 0)
				error.gameObject.SetActive(true);
			else
				error.gameObject.SetActive(false);
			if (shipScript.behavior == Ship.Behavior.Repeat)
				behaviorText.text = I2.Loc.ScriptLocalization.TransportShipRepeat;
			else
				behaviorText.text = I2.Loc.ScriptLocalization.TransportShipStop;
			if (shipScript.Paused)
				statusText.text = I2.Loc.ScriptLocalization.TransportShipPaused;
			else
				statusText.text = I2.Loc.ScriptLocalization.TransportShipSailing;
			pauseHighlight.gameObject.SetActive(shipScript.Paused);

			if (holdContainer.gameObject.activeSelf)
			{
				// Index 0 is not a resource row, so filling starts at 1. If the hold has two kinds
				// of resource with amounts above zero, rows 1 and 2 are shown and rows 3 through
				// childCount-2 are hidden by the next loop.
				int count = 1;
				for (int i = 0; i < (int)FreeResourceType.NumTypes; ++i)
				{
					int amount = shipScript.hold.Get((FreeResourceType)i);
					if (amount > 0)
					{
						var line = holdContainer.transform.GetChild(count);
						line.gameObject.SetActive(true);
						line.GetComponentInChildren<Image>().sprite = Player.inst.resourceTextures[i];
						line.GetComponentInChildren<TextMeshProUGUI>().SetText("{0}", amount);
						count += 1;
					}
				}
				for (int i = count; i < holdContainer.transform.childCount-1; ++i)
				{
					holdContainer.transform.GetChild(i).gameObject.SetActive(false);
				}

				// Capacity is taken from the first non-null stack prefab only: stack positions
				// times that prefab's maxStackCount. For example, 4 positions with a max of 25
				// gives 100. It stays 0 if every prefab is null.
				int maxCount = 0;
				for (int i = 0; i < shipScript.stockpile.stackPrefabs.Length; ++i)
				{
					if (shipScript.stockpile.stackPrefabs[i])
					{
						maxCount = shipScript.stockpile.StackPositions.childCount * shipScript.stockpile.stackPrefabs[i].maxStackCount;
						break;
					}
				}

				// The total sums stockpile.stored, while the rows above read shipScript.hold.
				int currCount = 0;
				for (int i = 0; i < (int)FreeResourceType.NumTypes; ++i)
				{
					currCount += shipScript.stockpile.stored.Get((FreeResourceType)i);
				}
				holdCurrTxt.SetText("{0}", currCount);
				holdMaxTxt.SetText("{0}", maxCount);
			}

			if (VR.inVR)
				VRLine.SetEnd(ship.transform.position);
		}
	}

	public void OnToggleBehavior(bool playSound)
	{
		if (ship)
		{
			if (playSound)
				SfxSystem.PlayUiSelect();
			var shipScript = ship.GetComponent<Ship>();
			if (repeatToggle.isOn)
				shipScript.behavior = Ship.Behavior.Repeat;
			else
				shipScript.behavior = Ship.Behavior.Stop;
		}
	}
	public void OnTogglePlayPause(bool playSound)
	{
		if (ship)
		{
			if (playSound)
				SfxSystem.PlayUiSelect();
			var shipScript = ship.GetComponent<Ship>();
			// Play is checked first, so if both toggles are on the ship is unpaused. If neither is
			// on, nothing changes.
			if (play.isOn)
				shipScript.SetPause(false);
			else if (pause.isOn)
				shipScript.SetPause(true);
		}
	}

	public override void SetVisible(bool visible)
	{
		base.SetVisible(visible);
		if (visible)
		{
			// Opening this panel hides the creative mode options.
			GameUI.inst.creativeModeOptions.GetComponent<CreativeModeOptions>().HideOptions();
		}
	}

	public void OnDestroyShip()
	{
		if (ship)
		{
			EffectsMan.inst.BuildPuff.CreateAndPlay(ship.transform.position);
			SfxSystem.inst.PlayFromBank("DestroyTransportShip", ship.transform.position);
			// The window is hidden after the ship is destroyed, and ship is not cleared here.
			Destroy(ship.gameObject);
			SetVisible(false);
		}
	}
}
