/*
 * Keeps the registry of all live ships and runs fleet-wide work on it: timed spawning of foreign
 * merchant ships at the player's docks, removal of merchants that are done, selection of ships
 * under a box or a ray, nearest-target search, and save or load of every ship. Ships enter and
 * leave the registry through Add and Remove. The nested save class stores one base record per ship
 * plus a type-specific record in a per-type list. It then rebuilds ships from prefabs in that same
 * order.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Building;
using static MerchantShip;
using static Ship;
using static ShipBase;

public class ShipSystem : MonoBehaviour
{
	public Transform transportShipPrefab;
	public Transform merchantShipPrefab;
	public Transform troopTransportShipPrefab;

	internal static ShipSystem inst;

	public float merchantSpawnTimer = 0;
	public float minMerchantInterval = 420;
	public float maxMerchantInterval = 540;

	List<Dock> validatedDocks = new List<Dock>();
	List<ShipBase> toDestroy = new List<ShipBase>();
	
	public ArrayExt<ShipBase> ships = new ArrayExt<ShipBase>(50);

	void Start()
	{
		inst = this;
	}

	internal void AddHighlights(int minx, int minz, int maxx, int maxz, ref List<ISelectable> highlightedObjs)
	{
		for (int i = 0; i < ships.Count; i++)
		{
			var curr = ships.data[i];
			var obj = curr.GetComponent<ISelectable>();
			if (obj != null)
			{
				if (obj.InsideSelectionBounds(minx, minz, maxx, maxz))
				{
					// A ship that is already highlighted is not added twice.
					if (!highlightedObjs.Contains(obj))
					{
						highlightedObjs.Add(obj);
					}
				}
			}
		}
	}

	internal void AddHighlights(Ray ray, ref List<ISelectable> highlightedObjs)
	{
		for (int i = 0, sz = ships.Count; i < sz; i++)
		{
			ShipBase s = ships.data[i];
			if (s.collider.Raycast(ray, out RaycastHit hit, 10000))
			{
				ISelectable obj = s.GetComponent<ISelectable>();
				if (obj != null)
				{
					// Ray hits are appended without the duplicate check that the box overload
					// makes.
					highlightedObjs.Add(obj);
				}
			}
		}
	}

	void Update()
	{
		merchantSpawnTimer -= Time.deltaTime;
		if (merchantSpawnTimer < 0)
		{
			var docks = Player.inst.GetBuildingList("dock");

			validatedDocks.Clear();
			for (int i = 0; i < docks.Count; i++)
			{
				validatedDocks.Add(docks.data[i].GetComponent<Dock>());
			}

			// A dock stays eligible only if it is built, open, allows foreign merchants, and has
			// no merchant sailing to it or waiting there. Removing at dockIndex and stepping back
			// keeps the next dock from being skipped.
			for (int dockIndex = 0; dockIndex < validatedDocks.Count; ++dockIndex)
			{
				bool canMakeMerchant = true;
				canMakeMerchant &= validatedDocks[dockIndex].GetComponent<Building>().IsBuilt();
				canMakeMerchant &= validatedDocks[dockIndex].GetComponent<Building>().IsOpen();
				canMakeMerchant &= !validatedDocks[dockIndex].disallowForeignMerchants;
				for (int i = 0; i < ships.Count; i++)
				{
					if(ships.data[i].type == ShipType.Merchant)
					{
						MerchantShip ship = ships.data[i].GetComponent<MerchantShip>();
						if(ship.status == MerchantShip.Status.SailingToDock || ship.status == MerchantShip.Status.Waiting)
						{
							if (ship.GetCurrentDock() == validatedDocks[dockIndex])
							{
								canMakeMerchant = false;
								break;
							}
						}
					}
				}

				if (!canMakeMerchant)
				{
					validatedDocks.RemoveAt(dockIndex);
					dockIndex--;
				}
			}

			// The merchant starts at x = 0 at a random z along the grid and sails to a random
			// eligible dock. With no dock eligible nothing spawns, but the timer still resets.
			if (validatedDocks.Count > 0)
			{
				var ms = Instantiate(merchantShipPrefab);
				ms.transform.position = new Vector3(0, 0, SRand.Range(0, World.inst.GridHeight));
				Dock otherD = validatedDocks[SRand.Range(0, validatedDocks.Count)];
				ms.GetComponent<MerchantShip>().StartSailing(otherD.GetComponent<Building>());
			}

			// Each dock shortens both interval ends by 10 s, down to half their base values: 5
			// docks give 370 to 490 s, and 30 docks give 210 to 270 s.
			float minsub = Mathf.Max(minMerchantInterval * 0.5f, minMerchantInterval - docks.Count * 10);
			float maxsub = Mathf.Max(maxMerchantInterval * 0.5f, maxMerchantInterval - docks.Count * 10);

			merchantSpawnTimer = SRand.Range(minsub, maxsub);
		}

		// Finished merchants are gathered first and destroyed in a second pass, so ships is not
		// changed while it is scanned.
		toDestroy.Clear();
		for (int i = 0; i < ships.Count; ++i)
		{
			if(ships.data[i].type == ShipType.Merchant && ships.data[i].GetComponent<MerchantShip>().status == Status.Done)
			{
				toDestroy.Add(ships.data[i]);
			}
		}
		for (int i = 0; i < toDestroy.Count; ++i)
		{
			Destroy(toDestroy[i].gameObject);
		}
		toDestroy.Clear();
	}

	public void Add(ShipBase s)
	{
		ships.Add(s);
	}

	public void Remove(ShipBase s)
	{
		ships.Remove(s);
	}

	public void Reset()
	{
		// Every ship object is destroyed and the registry is emptied directly afterwards.
		toDestroy.Clear();
		for (int i = 0; i < ships.Count; ++i)
		{
			toDestroy.Add(ships.data[i]);
		}
		for (int i = 0; i < toDestroy.Count; ++i)
		{
			Destroy(toDestroy[i].gameObject);
		}
		toDestroy.Clear();
		ships.Clear();
	}

	internal IProjectileHitable GetClosestShipToAttack(Vector3 pos, int teamId, float range)
	{
		IProjectileHitable ph = null;
		float dist = float.MaxValue;
		for (int i = 0; i < ships.Count; i++)
		{
			// Only ships whose teamID equals teamId are considered, skipping invalid or dead ones
			// and carriers that have arrived empty. The nearest by squared XZ distance wins, and
			// null comes back when none qualify.
			if(teamId != ships.data[i].teamID)
			{
				continue;
			}
			if (ships.data[i].IsInvalid())
			{
				continue;
			}
			if (ships.data[i].life <= 0)
			{
				continue;
			}
			var u = ships.data[i].GetComponent<IMoveableUnit>();
			if (u != null && u.CanCarry() && u.CarryCount() == 0 && ships.data[i].arrived)
			{
				continue;
			}

			float d = Mathff.DistSqrdXZ(pos, ships.data[i].GetPos());
			if (d < dist)
			{
				dist = d;
				ph = ships.data[i];
			}
		}
		return ph;
	}

	#region SaveLoad
	[Serializable]
	public class ShipSystemSaveData : SaveClass<ShipSystem, ShipSystemSaveData>
	{
		float merchantSpawnTimer = 0;
		List<ShipBase.ShipData> shipBaseData = new List<ShipBase.ShipData>();
		List<MerchantShip.ShipData> merchantShipData = new List<MerchantShip.ShipData>();
		List<Ship.ShipData> transportShipData = new List<Ship.ShipData>();
		List<TroopTransportShip.ShipData> troopTransportData = new List<TroopTransportShip.ShipData>();
		
		public override ShipSystemSaveData Pack(ShipSystem obj)
		{
			merchantSpawnTimer = obj.merchantSpawnTimer;
			// shipBaseData gets one entry per ship in registry order, and each type-specific list
			// gets its entries in the same relative order; the three troop transport types share
			// one list.
			for (int i = 0; i < obj.ships.Count; ++i)
			{
				var data = obj.ships.data[i].GetData();
				shipBaseData.Add(data);
				switch (data.type)
				{
					case ShipType.Transport:
						transportShipData.Add(obj.ships.data[i].GetComponent<Ship>().GetShipData());
						break;
					case ShipType.Merchant:
						merchantShipData.Add(obj.ships.data[i].GetComponent<MerchantShip>().GetShipData());
						break;
					case ShipType.TroopTransport:
					case ShipType.VikingTroopTransport:
					case ShipType.OgreTroopTransport:
						troopTransportData.Add(obj.ships.data[i].GetComponent<TroopTransportShip>().GetShipData());
						break;
				}
			}
			return this;
		}

		public override ShipSystem Unpack(ShipSystem obj)
		{
			obj.merchantSpawnTimer = merchantSpawnTimer;
			int transportIndex = 0;
			int merchantIndex = 0;
			int troopTransportIndex = 0;
			// Each base record takes the next record from its type's list through a separate
			// running index, which lines up only when Pack wrote the lists in the same order. A
			// type with no case leaves shipXform null, and its base record is skipped.
			for (int i = 0; i < shipBaseData.Count; ++i)
			{
				Transform shipXform = null;
				switch (shipBaseData[i].type)
				{
					case ShipType.Transport:
						shipXform = Instantiate(ShipSystem.inst.transportShipPrefab);
						shipXform.GetComponent<Ship>().SetFromShipData(transportShipData[transportIndex++]);
						break;
					case ShipType.Merchant:
						shipXform = Instantiate(ShipSystem.inst.merchantShipPrefab);
						shipXform.GetComponent<MerchantShip>().SetFromShipData(merchantShipData[merchantIndex++]);
						break;
					case ShipType.TroopTransport:
						shipXform = Instantiate(ShipSystem.inst.troopTransportShipPrefab);
						shipXform.GetComponent<TroopTransportShip>().SetFromShipData(troopTransportData[troopTransportIndex++]);
						break;

					case ShipType.VikingTroopTransport:
						shipXform = Instantiate(RaiderSystem.inst.raiderTransportShipPrefab).transform;
						shipXform.GetComponent<TroopTransportShip>().SetFromShipData(troopTransportData[troopTransportIndex++]);
						break;
					case ShipType.OgreTroopTransport:
						shipXform = Instantiate(RaiderSystem.inst.ogreTransportShipPrefab).transform;
						shipXform.GetComponent<TroopTransportShip>().SetFromShipData(troopTransportData[troopTransportIndex++]);
						break;
				}
				if (shipXform)
				{
					// Type-specific data is applied first, then the shared base data.
					shipXform.GetComponent<ShipBase>().SetFromShipData(shipBaseData[i]);
				}
			}

			return obj;
		}
	}
	#endregion
}
