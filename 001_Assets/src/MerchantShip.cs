/*
 * Drives a trading ship that sails to a dock, waits there and then leaves toward a random map
 * edge. StartSailing records the dock guid, fills the hold with the landmass's scarcest resource
 * plus random extras, and rolls prices and possibly an upgrade offer. Tick advances ShipBase and
 * steps status through SailingToDock, Waiting, Leaving and Done. It forces a departure whenever
 * the dock is missing, closed or refuses foreign merchants. The hold is tracked both in the hold
 * field and in the stockpile, and AddToHold and RemoveFromHold keep the two in step. ShipData
 * snapshots this state, and SetFromShipData restores it and resumes the route.
 */
using System.Collections.Generic;
using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Interface;
using UnityEngine;

public class MerchantShip : Tickable, ISelectable
{
	[System.Serializable]
	public class ShipData
	{
		public ResourceAmount hold;
		public Status status;
		public System.Guid dockID;
		public float waitTime;
		public Player.UpgradeType upgrade;
		public ResourceAmount sellToPrice;
		public ResourceAmount buyFromPrice;
	}

	/// <summary>
	/// The key passed to GetBuildingList when GetCurrentDock looks the dock up by guid.
	/// </summary>
	static int dockHash = ((object)"dock").GetHashCode();

	public Stockpile stockpile;

	public enum Status
	{
		SailingToDock,
		Waiting,
		Leaving,
		Done
	}

	internal Status status;

	public Player.UpgradeType specialUpgrade = Player.UpgradeType.None;

	System.Guid dockID;

	ShipBase shipBase;

	internal ResourceAmount sellToPrice;
	internal ResourceAmount buyFromPrice;

	ResourceAmount hold;

	float waitTimer;

	bool buttonTest = true;

	public void Awake()
	{
		shipBase = GetComponent<ShipBase>();
		shipBase.type = ShipBase.ShipType.Merchant;
		stockpile.ManualInit();
	}

	public void StartSailing(Building dock)
	{
		dockID = dock.guid;
		Cell targetCell = ShipBase.GetDockCell(shipBase, dock.GetComponent<Dock>());
		shipBase.MoveTo(targetCell, true);
		status = Status.SailingToDock;

		int landMass = dock.LandMass();

		ResourceAmount storedInLandMass = Player.inst.CountResources(landMass);

		// The scarcest resource is the non-gold type with the lowest stored count on the landmass.
		// Ties keep the earlier type, and Wheat is the default.
		FreeResourceType mostScarce = FreeResourceType.Wheat;
		int minResAmount = int.MaxValue;
		for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
		{
			FreeResourceType type = (FreeResourceType)i;
			if (type == FreeResourceType.Gold)
				continue;

			if (minResAmount > storedInLandMass.Get(type))
			{
				mostScarce = type;
				minResAmount = storedInLandMass.Get(type);
			}
		}

		// The main cargo is 20–50% of the worker count, clamped to 25–225: 300 workers give
		// 60–150, and 40 workers give 8–20, which is raised to 25.
		int amount = (int)SRand.Range(Player.inst.Workers.Count * 0.2f, Player.inst.Workers.Count * 0.5f);
		amount = Mathff.Clamp(amount, 25, 225);
		hold.Add(ResourceAmount.Make(mostScarce, amount));

		for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
		{
			FreeResourceType type = (FreeResourceType)i;
			if (type == FreeResourceType.Gold)
				continue;

			// Each non-gold type, the scarcest included, is added with a chance of min(40 + 0.3 ×
			// workers, 75) percent. For example, 100 workers give 70, and about 117 workers reach
			// the cap. Each extra is 5–10% of workers, at most 125.
			if (SRand.Range(0, 100) < Mathff.Min(40f + Player.inst.Workers.Count * 0.3f, 75f))
			{
				int amount1 = (int)SRand.Range(Player.inst.Workers.Count * 0.05f, Player.inst.Workers.Count * 0.1f);
				amount1 = Mathff.Clamp(amount1, 0, 125);
				hold.Add(ResourceAmount.Make(type, amount1));
			}
		}

		for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
		{
			FreeResourceType type = (FreeResourceType)i;

			buyFromPrice.Set(type, SRand.Range(5, 10));
			sellToPrice.Set(type, SRand.Range(1, 3));
			if (type == FreeResourceType.Armament || type == FreeResourceType.Tools)
			{
				// Armament and Tools sell for the charcoal price plus the iron ore price plus 1,
				// for example 2 + 1 + 1 = 4.
				sellToPrice.Set(type, sellToPrice.Get(FreeResourceType.Charcoal) + sellToPrice.Get(FreeResourceType.IronOre) + 1);
			}
		}

		int luck = SRand.Range(0, 100);
		specialUpgrade = Player.UpgradeType.None;
		if (luck < 15)
		{
			List<Player.UpgradeType> possible = new List<Player.UpgradeType>();
			for (int i = 0; i < 8; i++)
			{
				// Candidates are upgrade indices 0 to 6 that the player does not own yet; index 7
				// is never offered.
				if (!Player.inst.HasUpgrade((Player.UpgradeType)i) && i <= 6)
					possible.Add((Player.UpgradeType)i);
			}
			if (possible.Count > 0)
				specialUpgrade = possible[SRand.Range(0, possible.Count)];
		}
	}

	internal ResourceAmount Hold { get { return hold; } }

	public ShipData GetShipData()
	{
		return new ShipData()
		{
			status = status,
			dockID = dockID,
			hold = hold,
			waitTime = waitTimer,
			upgrade = specialUpgrade,
			sellToPrice = sellToPrice,
			buyFromPrice = buyFromPrice
		};
	}
	public void SetFromShipData(ShipData data)
	{
		status = data.status;
		dockID = data.dockID;
		specialUpgrade = data.upgrade;
		waitTimer = data.waitTime;
		sellToPrice = data.sellToPrice;
		buyFromPrice = data.buyFromPrice;
		// The hold goes through AddToHold rather than a plain assignment, so the stockpile is
		// filled as well.
		AddToHold(data.hold);
		// A leaving ship calls Leave again and picks a new random edge; any other status sails
		// back to the dock cell.
		if (status == Status.Leaving)
		{
			Leave();
		}
		else
		{
			Dock dock = GetCurrentDock();
			Cell targetCell = ShipBase.GetDockCell(shipBase, dock);
			shipBase.MoveTo(targetCell, true);
		}
	}

	public void AddToHold(ResourceAmount amt)
	{
		hold += amt;
		stockpile.Deposit(ref amt);
	}

	public void RemoveFromHold(ResourceAmount amt)
	{
		hold -= amt;
		((IResourceStorage)stockpile).RemoveResources(amt);
	}

	public Dock GetCurrentDock()
	{
		var all = Player.inst.GetBuildingList(dockHash);

		for (int i = 0; i < all.Count; i++)
			if (all.data[i].guid == dockID)
				return all.data[i].GetComponent<Dock>();
		return null;
	}

	void OnClickedButton()
	{
		shipBase.issueButton.gameObject.SetActive(false);
		GameUI.inst.SelectShip(shipBase);
		Cam.inst.SetDesiredTrackingPos(transform.position);
		if (Cam.inst.desiredDist > 15)
			Cam.inst.desiredDist = 15;
	}

	void Leave()
	{
		int x = SRand.Range(0, World.inst.GridWidth);
		int z = SRand.Range(0, World.inst.GridHeight);
		int d = SRand.Range(0, 4);
		// d selects the edge: 0 is column 0, 1 is the last column, 2 is row 0 and 3 is the last
		// row, with the other coordinate random.
		Vector3 dest = new Vector3(0, z);
		if (d == 1)
		{
			dest = new Vector3(World.inst.GridWidth - 1, z);
		}
		else if (d == 2)
		{
			dest = new Vector3(x, 0);
		}
		else if (d == 3)
		{
			dest = new Vector3(x, World.inst.GridHeight - 1);
		}

		shipBase.MoveTo(World.inst.GetCellData(dest), true);
		status = Status.Leaving;
		shipBase.issueButton.gameObject.SetActive(false);
	}
	public override void Tick(float dt)
	{
		shipBase.Tick(dt);
		Dock dock = GetCurrentDock();
		// Unless the ship is already leaving, a missing, closed or foreign-barring dock hides the
		// merchant UI and sends the ship away.
		if (status != Status.Leaving && (!dock || !dock.GetComponent<Building>().IsOpen() || dock.disallowForeignMerchants))
		{
			GameUI.inst.merchantUI.SetVisible(false);
			Leave();
		}
		switch (status)
		{
			case Status.SailingToDock:
				if (shipBase.arrived)
				{
					KingdomLog.TryLog("merchantArrive", I2.Loc.ScriptLocalization.LogMerchantArrived, KingdomLog.LogStatus.Neutral, 0.0f, gameObject, false);
                    SfxSystem.inst.PlayFromBank("MerchantDock", transform.position);
					shipBase.issueButton.gameObject.SetActive(true);
					status = Status.Waiting;

					// The ship waits 50 seconds at the dock before it leaves on its own.
					waitTimer = 50f;
				}
				else if (shipBase.pathFailed)
				{
					Leave();
				}
				break;
			case Status.Waiting:
				// The countdown pauses while the merchant UI is open.
				if (!GameUI.inst.merchantUI.gameObject.activeSelf)
				{
					// The departure log fires once, on the tick that crosses 20 seconds left; for
					// example, 20.01 with dt 0.02 goes to 19.99.
					if (waitTimer > 20f && waitTimer - dt <= 20f)
					{
						KingdomLog.TryLog("merchantLeave", I2.Loc.ScriptLocalization.LogMerchantDeparting, KingdomLog.LogStatus.Neutral, 0.0f, gameObject, false);
					}
					waitTimer -= dt;
					if (waitTimer < 0f)
					{
						Leave();
						break;
					}
				}
				break;
			case Status.Leaving:
				if (shipBase.arrived)
				{
					status = Status.Done;
				}
				break;
		}

		base.Tick(dt);
	}

	public bool ExclusiveSelect() { return true; }
	/// <summary>
	/// The ship can be selected only while it is waiting at the dock.
	/// </summary>
	public bool ValidToSelect() { return status == Status.Waiting; }

	public void SetHighlightImmediate(int colorIdx)
	{
		shipBase.highlighter.SetOutlineImmediate(colorIdx);
	}
	public void OnSelected()
	{
		GameUI.inst.SelectShip(shipBase);
		GameUI.inst.SelectCell(null);
	}
	public bool InsideSelectionBounds(int minx, int minz, int maxx, int maxz) { return false; }

	public int TeamID() { return -1; }
}
