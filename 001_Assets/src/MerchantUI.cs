/*
 * Drives the merchant trading window for one MerchantShip, bound through RefreshForMerchant, with
 * Buy, Sell and Special tabs. Each Refresh method rebuilds one tab. Buy rows come from the ship's
 * hold, sell rows from the current dock's public storage, and the special tab from the ship's
 * upgrade. The Start listeners complete a transaction by summing every ResourceLineItemUI row,
 * moving resources between hold and dock storage, changing gold, then rebuilding both lists.
 * UpdateInternal recomputes totals each frame and uses the ship's status to switch between the
 * progress view and the transaction view.
 */
using System;
using System.Collections.Generic;
using Assets.Code;
using Assets.Interface;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MerchantUI : UIWindowBase
{
	private void Start()
	{
		// Each tab toggle selects its tab only when turned on, but the select sound plays on every
		// value change, including when the toggle is turned off.
		this.transactionRoot.Find("TabButtons").Find("Sell").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool b)
		{
			if (b)
			{
				this.SetTab(MerchantUI.TabType.Sell);
			}
			SfxSystem.PlayUiSelect();
		});
		this.transactionRoot.Find("TabButtons").Find("Buy").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool b)
		{
			if (b)
			{
				this.SetTab(MerchantUI.TabType.Buy);
			}
			SfxSystem.PlayUiSelect();
		});
		this.transactionRoot.Find("TabButtons").Find("Special").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool b)
		{
			if (b)
			{
				this.SetTab(MerchantUI.TabType.Special);
			}
			SfxSystem.PlayUiSelect();
		});
		base.transform.Find("Close").GetComponent<Button>().onClick.AddListener(delegate
		{
			this.SetVisible(false);
		});
		// Unlike Close, Cancel also plays the cancel sound.
		this.transactionRoot.Find("Cancel").GetComponent<Button>().onClick.AddListener(delegate
		{
			this.SetVisible(false);
			SfxSystem.PlayUiCancel();
		});
		// Buying from the merchant requires a dock. The whole order across every buy row is
		// charged to the player's landmass owner as one sum.
		this.transactionRoot.Find("buyTab").Find("CompleteTransaction").GetComponent<Button>().onClick.AddListener(delegate
		{
			Dock currentDock = this.ship.GetCurrentDock();
			if (currentDock)
			{
				int num = 0;
				ResourceAmount resourceAmount = default(ResourceAmount);
				for (int i = 0; i < this.buyContent.childCount; i++)
				{
					ResourceLineItemUI component = this.buyContent.GetChild(i).GetComponent<ResourceLineItemUI>();
					num += component.GetCost();
					resourceAmount += component.GetOrderedResources();
				}
				// An order that costs more than the player's gold is refused outright, with no
				// partial purchase.
				if (num > Player.inst.PlayerLandmassOwner.Gold)
				{
					SfxSystem.PlayUiCancel();
					return;
				}
				this.ship.RemoveFromHold(resourceAmount);
				// Deposit takes the amount by ref. Whatever resourceAmount holds after it returns
				// is spawned below as loose stacks at the dock centre.
				currentDock.loadingStorageComponent.Deposit(ref resourceAmount);
				for (int j = 0; j < (int)FreeResourceType.NumTypes; j++)
				{
					// Each type is split into stacks of at most 30, so 75 gives stacks of 30, 30
					// and 15.
					for (int k = resourceAmount.Get((FreeResourceType)j); k > 0; k -= 30)
					{
						GameObject autoStackFor = FreeResourceManager.inst.GetAutoStackFor((FreeResourceType)j, Mathff.Min(30, k));
						autoStackFor.transform.position = currentDock.bi.Center();
					}
				}
				Player.inst.PlayerLandmassOwner.Gold -= num;
				// Both lists are rebuilt because the hold and the dock stock have both changed.
				this.RefreshBuyWindow();
				this.RefreshSellWindow();
				SfxSystem.inst.PlayFromBank("ui_merchant_buyfrom", Camera.main.transform.position, null);
			}
		});
		// Selling to the merchant moves goods from the dock's storage into the hold. The dock's
		// landmass owner is paid the summed row costs.
		this.transactionRoot.Find("sellTab").Find("CompleteTransaction").GetComponent<Button>().onClick.AddListener(delegate
		{
			Dock currentDock = this.ship.GetCurrentDock();
			if (currentDock)
			{
				int num = 0;
				ResourceAmount resourceAmount = default(ResourceAmount);
				for (int i = 0; i < this.sellContent.childCount; i++)
				{
					ResourceLineItemUI component = this.sellContent.GetChild(i).GetComponent<ResourceLineItemUI>();
					num += component.GetCost();
					resourceAmount += component.GetOrderedResources();
				}
				this.ship.AddToHold(resourceAmount);
				((IResourceStorage)currentDock.loadingStorageComponent).RemoveResources(resourceAmount);
				World.GetLandmassOwner(currentDock.bi.LandMass()).Gold += num;
				this.RefreshSellWindow();
				this.RefreshBuyWindow();
				SfxSystem.inst.PlayFromBank("ui_merchant_sellto", Camera.main.transform.position, null);
			}
		});
		// The special upgrade uses upgradeIdx as last set by RefreshSpecialWindow. It is bought
		// only when the dock's landmass owner can afford its cost.
		this.transactionRoot.Find("specialTab").Find("CompleteTransaction").GetComponent<Button>().onClick.AddListener(delegate
		{
			Dock currentDock = this.ship.GetCurrentDock();
			if (currentDock && World.GetLandmassOwner(currentDock.bi.LandMass()).Gold >= this.upgradeDescs[this.upgradeIdx].cost)
			{
				World.GetLandmassOwner(currentDock.bi.LandMass()).Gold -= this.upgradeDescs[this.upgradeIdx].cost;
				Player.inst.AddUpgrade(this.upgradeDescs[this.upgradeIdx].type);
				this.RefreshSpecialWindow();
			}
		});
	}

	/// <summary>
	/// Rebuilds the buy rows, one per resource type the ship holds a positive amount of,
	/// DeadVillager excluded. Each row gets its buyFromPrice and the hold amount.
	/// </summary>
	public void RefreshBuyWindow()
	{
		// Destroy is deferred to the end of the frame, so the children stay in place and indexing
		// up to childCount visits each one.
		for (int i = 0; i < this.buyContent.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.buyContent.GetChild(i).gameObject);
		}
		for (int j = 0; j < (int)FreeResourceType.NumTypes; j++)
		{
			FreeResourceType rtype = (FreeResourceType)j;
			if (rtype != FreeResourceType.DeadVillager)
			{
				if (this.ship.Hold.Get(rtype) > 0)
				{
					Transform transform = UnityEngine.Object.Instantiate<Transform>(this.lineItemPrefab);
					transform.gameObject.SetActive(true);
					transform.SetParent(this.buyContent, false);
					transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
					transform.GetComponent<ResourceLineItemUI>().buy = true;
					transform.GetComponent<ResourceLineItemUI>().Set(rtype, this.ship.buyFromPrice.Get(rtype), this.ship.Hold.Get(rtype));
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the sell rows from the current dock's public storage; without a dock the old rows
	/// stay. Unlike the buy list, every type except Gold and DeadVillager gets a row, even at zero
	/// stock.
	/// </summary>
	public void RefreshSellWindow()
	{
		Dock currentDock = this.ship.GetCurrentDock();
		if (currentDock)
		{
			for (int i = 0; i < this.sellContent.childCount; i++)
			{
				UnityEngine.Object.Destroy(this.sellContent.GetChild(i).gameObject);
			}
			for (int j = 0; j < (int)FreeResourceType.NumTypes; j++)
			{
				FreeResourceType rtype = (FreeResourceType)j;
				if (rtype != FreeResourceType.Gold)
				{
					if (rtype != FreeResourceType.DeadVillager)
					{
						int num = ((IResourceStorage)currentDock.loadingStorageComponent).StoredPublicResources().Get(rtype);
						Transform transform = UnityEngine.Object.Instantiate<Transform>(this.lineItemPrefab);
						transform.gameObject.SetActive(true);
						transform.SetParent(this.sellContent, false);
						transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
						transform.GetComponent<ResourceLineItemUI>().buy = false;
						transform.GetComponent<ResourceLineItemUI>().Set(rtype, this.ship.sellToPrice.Get(rtype), num);
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing for a merchant without a special upgrade. If the player already owns the
	/// upgrade, the total and button are hidden and a thanks message is shown. Otherwise they are
	/// shown, and the matching UpgradeDesc sets upgradeIdx, the cost text and the localisation
	/// term.
	/// </summary>
	public void RefreshSpecialWindow()
	{
		if (this.ship.specialUpgrade == Player.UpgradeType.None)
		{
			return;
		}
		if (Player.inst.HasUpgrade(this.ship.specialUpgrade))
		{
			this.transactionRoot.Find("specialTab").Find("Sell Total").gameObject.SetActive(false);
			this.transactionRoot.Find("specialTab").Find("CompleteTransaction").gameObject.SetActive(false);
			this.upgradeDesc.text = ScriptLocalization.MerchantThanks;
			return;
		}
		this.transactionRoot.Find("specialTab").Find("Sell Total").gameObject.SetActive(true);
		this.transactionRoot.Find("specialTab").Find("CompleteTransaction").gameObject.SetActive(true);
		for (int i = 0; i < this.upgradeDescs.Count; i++)
		{
			if (this.upgradeDescs[i].type == this.ship.specialUpgrade)
			{
				this.upgradeIdx = i;
				this.upgradeCost.SetText("{0}", (float)this.upgradeDescs[i].cost);
				// The term is "SU_" plus the upgrade's enum name. If no entry matches, upgradeIdx
				// keeps its earlier value.
				this.upgradeDesc.GetComponent<Localize>().Term = "SU_" + Enum.GetName(typeof(Player.UpgradeType), this.upgradeDescs[i].type);
			}
		}
	}

	/// <summary>
	/// Exactly one of the three tab panels stays active.
	/// </summary>
	private void SetTab(MerchantUI.TabType newTabType)
	{
		this.tab = newTabType;
		this.buyTab.gameObject.SetActive(this.tab == MerchantUI.TabType.Buy);
		this.sellTab.gameObject.SetActive(this.tab == MerchantUI.TabType.Sell);
		this.specialTab.gameObject.SetActive(this.tab == MerchantUI.TabType.Special);
	}

	/// <summary>
	/// Showing the window also hides the creative mode options.
	/// </summary>
	public override void SetVisible(bool visible)
	{
		base.SetVisible(visible);
		if (visible)
		{
			GameUI.inst.creativeModeOptions.GetComponent<CreativeModeOptions>().HideOptions();
		}
	}

	/// <summary>
	/// Binds the window to a ship; a null ship leaves everything unchanged. Lists are rebuilt
	/// before the window is shown. The Special tab button appears only for ships with a special
	/// upgrade.
	/// </summary>
	public void RefreshForMerchant(MerchantShip s)
	{
		this.ship = s;
		if (this.ship)
		{
			this.RefreshBuyWindow();
			this.RefreshSellWindow();
			this.RefreshSpecialWindow();
			this.transactionRoot.Find("TabButtons").Find("Special").gameObject.SetActive(s.specialUpgrade != Player.UpgradeType.None);
			this.SetVisible(true);
			// Turning the Buy toggle on goes through its Start listener, which selects the Buy tab
			// when the value changes.
			this.transactionRoot.Find("TabButtons").Find("Buy").GetComponent<Toggle>().isOn = true;
			// In VR the panel floats near the ship, with a line drawn to it.
			if (VR.inVR)
			{
				VRUtil.FloatUI(base.transform.parent.GetComponent<GenericUIVR>(), this.ship.transform.position, this.VRLine);
				this.VRLine.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Hides the VR line whenever the window is disabled, if a line is assigned.
	/// </summary>
	private void OnDisable()
	{
		if (this.VRLine != null)
		{
			this.VRLine.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Totals are recomputed from the live rows every frame rather than stored.
	/// </summary>
	public override void UpdateInternal(float dt)
	{
		base.UpdateInternal(dt);
		ResourceAmount other = default(ResourceAmount);
		int num = 0;
		for (int i = 0; i < this.buyContent.childCount; i++)
		{
			ResourceLineItemUI component = this.buyContent.GetChild(i).GetComponent<ResourceLineItemUI>();
			num += component.GetCost();
			other.Add(component.GetOrderedResources());
		}
		this.buyTotal.SetText("{0}", (float)num);
		this.transactionError.gameObject.SetActive(false);
		if (this.ship)
		{
			Dock currentDock = this.ship.GetCurrentDock();
			// The buy button is made interactable and its text white only while the ship is docked
			// and the buy tab is open.
			if (currentDock && this.buyTab.gameObject.activeSelf)
			{
				Button component2 = this.buyTab.Find("CompleteTransaction").GetComponent<Button>();
				component2.interactable = true;
				component2.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
			}
			if (VR.inVR)
			{
				this.VRLine.SetEnd(this.ship.transform.position);
			}
		}
		int num2 = 0;
		for (int j = 0; j < this.sellContent.childCount; j++)
		{
			ResourceLineItemUI component3 = this.sellContent.GetChild(j).GetComponent<ResourceLineItemUI>();
			// Each sell row is told the dock's current stock of its type, so the rows follow the
			// storage while the window is open.
			Dock currentDock2 = this.ship ? this.ship.GetCurrentDock() : null;
			if (currentDock2)
			{
				component3.UpdateAvailable(((IResourceStorage)currentDock2.loadingStorageComponent).StoredPublicResources().Get(component3.rtype));
			}
			num2 += component3.GetCost();
		}
		this.sellTotal.SetText("{0}", (float)num2);
		// The progress view shows while the ship is not Waiting, and the transaction view shows
		// only while it is. A failed path swaps the progress text and shows the error background.
		if (this.ship)
		{
			if (this.ship.GetComponent<ShipBase>().pathFailed)
			{
				this.progressText.text = ScriptLocalization.ShipPathFailed;
				this.errorbg.gameObject.SetActive(true);
			}
			else
			{
				this.progressText.text = ScriptLocalization.MerchantShipProgress;
				this.errorbg.gameObject.SetActive(false);
			}
			this.progressRoot.gameObject.SetActive(this.ship.status != MerchantShip.Status.Waiting);
			this.transactionRoot.gameObject.SetActive(this.ship.status == MerchantShip.Status.Waiting);
		}
	}

	public VRLineToUI VRLine;

	/// <summary>
	/// Parent of the sell rows. Each child must carry a ResourceLineItemUI, because totals read it
	/// from every child.
	/// </summary>
	public Transform sellContent;

	public Transform buyContent;

	/// <summary>
	/// Row template. Each copy is activated after instantiation, so the template itself can stay
	/// inactive.
	/// </summary>
	public Transform lineItemPrefab;

	/// <summary>
	/// The merchant whose trade is shown. It is set by RefreshForMerchant and read by every
	/// transaction.
	/// </summary>
	internal MerchantShip ship;

	/// <summary>
	/// Upgrade types with their costs; RefreshSpecialWindow picks the entry that matches the ship's
	/// specialUpgrade.
	/// </summary>
	public List<MerchantUI.UpgradeDesc> upgradeDescs;

	public TextMeshProUGUI upgradeCost;

	public TextMeshProUGUI upgradeDesc;

	/// <summary>
	/// Index into upgradeDescs for the upgrade on offer, read by the special tab's button.
	/// </summary>
	private int upgradeIdx;

	private MerchantUI.TabType tab;

	public Transform buyTab;

	public Transform sellTab;

	public Transform specialTab;

	public Transform transactionRoot;

	public Transform progressRoot;

	public Transform errorbg;

	public Transform transactionError;

	public TextMeshProUGUI progressText;

	public TextMeshProUGUI buyTotal;

	public TextMeshProUGUI sellTotal;

	private enum TabType
	{
		Buy,
		Sell,
		Special
	}

	/// <summary>
	/// Pairs an upgrade type with its gold cost, set in the inspector.
	/// </summary>
	[Serializable]
	public class UpgradeDesc
	{
		public Player.UpgradeType type;

		public int cost;
	}
}
