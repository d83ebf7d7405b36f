/*
 * Ship unit that picks up land units and drops them off again, using the ShipBase component
 * fetched in Awake for movement, position, team and state. A unit is queued in pendingloadTarget
 * when it targets the ship or the ship is ordered to it. Each frame, queued units that come within
 * 1.75 units try to board and move into loadTarget, where they are posed on slot transforms while
 * they ride. Once the ship has arrived with doUnload set, carried units are placed on free cells
 * next to the ship and ordered toward the unload point. Capacity always counts queued and carried
 * units together, and only carried units are saved through ShipData.
 */
using Assets;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TroopTransportShip : MonoBehaviour, ISelectable, IMoveableUnit, IMoveTarget {
	[Serializable]
	public class ShipData {
		/// <summary>
		/// Guids of carried units only; queued pickups are not saved.
		/// </summary>
		public List<Guid> loadTarget = new List<Guid>();
	}

	public int maxUnitsCarryable = 3;
	private bool doUnload = false;
	private Vector3 unloadTargetPos;
	private ShipBase shipBase;
	public Transform smallSlots;
	public Transform[] primarySlot;
	public Transform[] bigSlots;
	private List<IMoveableUnit> pendingloadTarget = new List<IMoveableUnit>();
	private List<IMoveableUnit> loadTarget = new List<IMoveableUnit>();
	private bool destroyingAllLoaded;

	public void SetPos(Vector3 p) {
		transform.position = p;
	}

	public Vector3 GetPos() {
		return shipBase.GetPos();
	}

	/// <summary>
	/// Prefers the end of a pending deferred path, then the last waypoint, then the current
	/// position.
	/// </summary>
	public Vector3 GetDestPos() {
		if (shipBase.deferredPath.status != BgPathQueue.DeferredArmyPath.Status.Free) {
			return shipBase.deferredPath.end;
		}
 		else if (shipBase.path.Count > 0) {
			return shipBase.path[shipBase.path.Count - 1];
		}
		return shipBase.GetPos();
	}

	public int TeamID() {
		return shipBase.teamID;
	}

	MoveType IMoveableUnit.GetMoveType() {
		return MoveType.Water;
	}

	/// <summary>
	/// Any order clears unloading. A land destination re-arms it unless the target is a unit queued
	/// for pickup, and since loadTarget is never null, that happens even when the hold is empty.
	/// </summary>
	void IMoveableUnit.MoveTo(IMoveTarget target) {

		// Ordering the ship onto a carryable unit queues that unit for pickup before the move
		// starts.
		if (target is IMoveableUnit u &&
			u.CanBeCarried()) {
			TryQueueForLoad(u);
		}

		shipBase.MoveTo(target, true);
		doUnload = false;
		var c = World.inst.GetCellDataClamped(target.GetPos());
		if (c.Type != ResourceType.Water &&
			!(target is IMoveableUnit m && PendingCarry(m))) {
			if (loadTarget != null) {
				this.unloadTargetPos = c.Center;
				doUnload = true;
			}
		}

	}

	IMoveTarget IMoveableUnit.GetMoveTarget()
	{
		return shipBase.moveTarget;		
	}

	/// <summary>
	/// Only sets the flag; units land at whatever unloadTargetPos was last stored by MoveTo.
	/// </summary>
	public void TryUnload() {
		if (loadTarget != null && loadTarget.Count > 0) {
			doUnload = true;
		}
	}
	public bool Arrived() {
		return shipBase.arrived;
	}
	public bool CanCarry() {
		return true;
	}
	public bool CanBeCarried() {
		return false;
	}
	public bool TryBeCarried() {
		return false;
	}
	public void StopBeingCarried() {
		
	}
	public bool IsFullCapacity() {
		return loadTarget.Count >= maxUnitsCarryable;
	}
	public bool IsPendingFullCapacity() {
		return (pendingloadTarget.Count + loadTarget.Count) >= maxUnitsCarryable;
	}
	public bool IsPendingLoadTargets() {
		return pendingloadTarget.Count > 0;
	}
	public bool IsBeingCarried() {
		return false;
	}
	public bool PendingCarry(IMoveableUnit u) {
		return pendingloadTarget.Contains(u);
	}
	/// <summary>
	/// For example, capacity 3 with 1 queued and 1 aboard leaves 1.
	/// </summary>
	public int GetRemainingCapacity() {
		return maxUnitsCarryable - (pendingloadTarget.Count + loadTarget.Count);
	}
	public int CarryCount() {
		return loadTarget.Count;
	}

	public IMoveableUnit GetCarried(int i) {
		return loadTarget[i];
	}

	public int FormationIdx() {
		return 0;
	}

	public Guid GetGuid() {
		return shipBase.guid;
	}

	public void DestroyUnit() {
		DestroyLoadedUnits();
		Destroy(gameObject);
	}

	public ShipData GetShipData() {
		var d = new ShipData();
		for(int i = 0; i < loadTarget.Count; i++) {
			d.loadTarget.Add(loadTarget[i].GetGuid());
		}
		return d;
	}

	/// <summary>
	/// Guids that no longer resolve to an army are skipped.
	/// </summary>
	public void SetFromShipData(ShipData data) {
		for(int i = 0; i < data.loadTarget.Count; i++) {
			var a = OrdersManager.inst.FindArmyByGuid(data.loadTarget[i]);
			if (a != null) {
				TryForceLoad(a);
			}
		}
	}

	/// <summary>
	/// Rejects duplicates and any unit that would push queued plus carried past maxUnitsCarryable.
	/// </summary>
	bool TryQueueForLoad(IMoveableUnit unit) {
		if (!pendingloadTarget.Contains(unit) &&
			(pendingloadTarget.Count + loadTarget.Count) < maxUnitsCarryable) {
			pendingloadTarget.Add(unit);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only same-team units that can be carried are queued, and the ship heads toward the unit only
	/// when queuing succeeds.
	/// </summary>
	public void OnUnitTargetsUs(IMoveableUnit unit) {
		IMoveTarget target = unit as IMoveTarget;
		if (target.TeamID() == shipBase.teamID &&
			unit.CanBeCarried() && 
			TryQueueForLoad(unit)) {
			shipBase.MoveTo(target, false);
		}
	}

	/// <summary>
	/// The ship turns toward the most recently queued unit left, or, with none left, toward its own
	/// cell so that it stops.
	/// </summary>
	public void OnUnitStoppedTargetingUs(IMoveableUnit u) {
		if (pendingloadTarget.Contains(u)) {
			pendingloadTarget.Remove(u);
			if (pendingloadTarget.Count > 0) {
				shipBase.MoveTo(pendingloadTarget[pendingloadTarget.Count-1] as IMoveTarget, true);
			}
			else {
				shipBase.MoveTo(World.inst.GetCellDataClamped(GetPos()), true);
			}
		}
	}

	void IMoveableUnit.NotifyOtherUnitDeath(IMoveableUnit u) {
		pendingloadTarget.Remove(u);
		// While DestroyLoadedUnits is looping over loadTarget, removals are skipped here; that
		// loop clears the list afterwards.
		if (!destroyingAllLoaded) {
			loadTarget.Remove(u);
		}
	}

	bool ISelectable.ExclusiveSelect() {
		return false;
	}

	bool ISelectable.ValidToSelect() {
		return shipBase.state == ShipBase.State.Sailing;
	}

	void ISelectable.SetHighlightImmediate(int colorIdx) {
		shipBase.highlighter.SetOutlineImmediate(colorIdx);
	}

	void ISelectable.OnSelected() {
	}

	/// <summary>
	/// Position is cut to whole cells and the bounds are inclusive; for example (4.7, 2.1) tests as
	/// (4, 2).
	/// </summary>
	bool ISelectable.InsideSelectionBounds(int minx, int minz, int maxx, int maxz) {
		int x = (int)shipBase.GetPos().x;
		int z = (int)shipBase.GetPos().z;
		return minx <= x &&
			x <= maxx &&
			minz <= z &&
			z <= maxz;
	}

	private void Awake() {
		shipBase = GetComponent<ShipBase>();
	}

	private void Start() {
		shipBase.healthBar.gameObject.SetActive(true);
	}

	/// <summary>
	/// Boards without the distance check; if TryBeCarried fails, the unit stays in the pending
	/// queue.
	/// </summary>
	public void TryForceLoad(IMoveableUnit unit) {
		//force in case we get dragged somewhere and then reinstate the 
		if (TryQueueForLoad(unit)) {
			if (unit.TryBeCarried()) {
				loadTarget.Add(unit);
				pendingloadTarget.Remove(unit);
			}
		}
	}

	private void Update() {
		// A unit in range leaves the queue whether or not it boards, so the index is stepped back
		// after RemoveAt. After each one the ship retargets the last remaining queued unit.
		for (int i = 0; i < pendingloadTarget.Count; i++) {
			if (Vector3.Distance(shipBase.GetPos(), pendingloadTarget[i].GetPos()) < 1.75f) {
				if (pendingloadTarget[i].TryBeCarried()) {
					SfxSystem.inst.PlayFromBank("VikingShipClose", transform.position);
					loadTarget.Add(pendingloadTarget[i]);
				}
				pendingloadTarget.RemoveAt(i);
				i--;
				if (pendingloadTarget.Count > 0) {
					shipBase.MoveTo(pendingloadTarget[pendingloadTarget.Count - 1] as IMoveTarget, false);
				}
			}
		}

		UpdateArmyPosition();

		//unload, we do this here since we might be waiting a little for all loaded armies
		if (doUnload) {
		}
		if (shipBase.arrived && doUnload) {

			//unload in surrounding hexes 
			int x = (int)shipBase.GetPos().x;
			int z = (int)shipBase.GetPos().z;
			int sx = Mathff.Clamp(x - 1, 0, World.inst.GridWidth);
			int sz = Mathff.Clamp(z - 1, 0, World.inst.GridHeight);
			int bx = Mathff.Clamp(x + 1, 0, World.inst.GridWidth);
			int bz = Mathff.Clamp(z + 1, 0, World.inst.GridHeight);

			List<Cell> usedCells = new List<Cell>();

			for (int i = 0; i < loadTarget.Count; i++) {
				//find closest empty cell in surrounding 
				Cell closest = null;
				float closestDist = float.MaxValue;
				for (int j = sx; j <= bx; j++) {
					for (int k = sz; k <= bz; k++) {
						Cell testCell = World.inst.GetCellDataClamped(j, k);
						if (World.GetBlocksFootPathForArmies(testCell, TeamID())) {
							continue;
						}
						// usedCells gives each landing unit its own cell.
						if (usedCells.Contains(testCell)) {
							continue;
						}
						// Cells are ranked by distance to the unload target, not to the ship.
						float dist = Mathff.DistSqrdXZ(unloadTargetPos, testCell.Center);
						if (dist < closestDist) {
							closestDist = dist;
							closest = testCell;
						}
					}
				}

				if (closest != null) {
					// The flag clears as soon as any unit lands, so units that found no cell stay
					// aboard until unloading is requested again.
					doUnload = false;
					usedCells.Add(closest);
					loadTarget[i].StopBeingCarried();
					loadTarget[i].SetPos(closest.Center);
					OrdersManager.inst.MoveTo(loadTarget[i], World.inst.GetCellData(unloadTargetPos));
					loadTarget.RemoveAt(i);
					i--;
				}
			}

			if (!doUnload) {
				SfxSystem.inst.PlayFromBank("VikingShipOpen", transform.position);
				SfxSystem.inst.PlayFromBank("vikingbattlecry", transform.position);
			}
		}
	}

	/// <summary>
	/// Each army's soldiers take successive children of smallSlots, and the index is clamped so
	/// extra soldiers share the last one. Dead soldiers keep their rotation. Generals use
	/// primarySlot[i] and siege monsters use bigSlots[i], so both arrays are indexed by load
	/// position.
	/// </summary>
	void UpdateArmyPosition() {
        int smallIdx = 0;
		for (int i = 0; i < loadTarget.Count; i++) {
			var army = loadTarget[i] as UnitSystem.Army;
			if (army != null) {
				for (int j = 0; j < army.group.units.Count; j++) {
					var u = army.group.units.data[j];
					var t = smallSlots.GetChild(smallIdx++);
					smallIdx = Mathff.Clamp(smallIdx, 0, smallSlots.transform.childCount - 1);
					u.pos = t.position;
					if (u.life > 0) {
						u.rot = t.rotation;
					}
				}

				UnitSystem.inst.SetGeneralPos(army, primarySlot[i].position);
			}
			var target = loadTarget[i] as SiegeMonster;
			if (target != null) {
				target.transform.position = bigSlots[i].position - new Vector3(0f, 0.5f, 0);
				target.transform.rotation = this.transform.rotation;
			}
		}
	}

	/// <summary>
	/// The ship is known to OrdersManager only while the component is enabled.
	/// </summary>
	private void OnEnable() {
		OrdersManager.inst.AddUnit(this);
	}
	private void OnDisable() {
		OrdersManager.inst.RemoveUnit(this);
	}
	public void OnTakeDamage(float dmg) {

	}

	void DestroyLoadedUnits() {
		destroyingAllLoaded = true;
		for (int i = 0; i < loadTarget.Count; i++) {
			OrdersManager.inst.DestroyUnit(loadTarget[i]);
		}
		loadTarget.Clear();
		destroyingAllLoaded = false;
	}
}
