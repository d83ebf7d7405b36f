/*
 * Finds, starts, clears and saves fires, which are found as Fire components under one container
 * object. Nearest-fire searches scan that container each call, and saving packs every fire under
 * it that is not dying. StartFireAt decides whether a cell can burn at all, frees it from any job
 * first, and passes the optional chance overrides on to the new fire. Loading recreates each saved
 * fire at the cell stored in its data and lets that data restore the rest.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using Assets.Code.Jobs;

namespace Assets.Code
{
	public class FireManager : MonoBehaviour
	{

		public static FireManager inst;

		public Fire FirePrefab;

		public GameObject fireContainer;

		private void Awake()
		{
			inst = this;
		}

		/// <summary>
		/// Linear scan of all fires under the container; only fires strictly nearer than radius
		/// qualify. Fires full of fighters are skipped unless includeFullFires is set. Returns null
		/// when none qualifies.
		/// </summary>
		public Fire ClosestFireWithinRadius(Vector3 pos, float radius = Mathf.Infinity, bool includeFullFires = false)
		{
			float closestDist = radius;
			Fire closestFire = null;

			var fires = fireContainer.GetComponentsInChildren<Fire>();
			foreach (var fire in fires)
			{
				if (!includeFullFires && fire.FullOfFighters())
					continue;
				var dist = Vector3.Distance(pos, fire.transform.position);
				if (dist < closestDist)
				{
					closestDist = dist;
					closestFire = fire;
				}
			}
			return closestFire;
		}

		/// <summary>
		/// Returns null for a null cell, a cell with no burnable structure, an iron, stone or
		/// unusable stone cell, or a cell already holding a fire. The -1 defaults are passed on
		/// unchanged as the fire's override chances.
		/// </summary>
		public Fire StartFireAt(Cell cell, float _forestChance = -1f, float _meadowChance = -1f, float _castleChance = -1f, float _buildingChance = -1f)
		{
			if (cell == null)
			{
				return null;
			}

			var b = cell.FindHighestNotFireImmune();
			if (b == null)
			{
				return null;
			}

			if (cell.Type == ResourceType.Water && b == null)
			{
				return null;
			}

			if (cell.Type == ResourceType.IronDeposit || cell.Type == ResourceType.Stone || cell.Type == ResourceType.UnusableStone)
			{
				return null;
			}

			// A fire already on the cell blocks a second one.
			if (!(cell.busyObj is Fire))
			{
				// A job on the cell is cancelled: its worker is destroyed, and clear-cutting jobs
				// are also removed from the job system before the cell is freed.
				if (cell.busyObj != null && cell.busyObj is Job)
				{
					Job cellBusyJob = cell.busyObj as Job;

					if (cellBusyJob.Employee != null)
						Player.inst.DestroyPerson(cellBusyJob.Employee, true);

					if (cellBusyJob is ClearCutterJob)
					{
						JobSystem.inst.RemoveJob(cellBusyJob, true);

						Debug.Log("RemovedJob");
					}

					cell.busyObj = null;
				}

				// Any busy object that is not a job still blocks the fire here.
				if (!cell.Busy)
				{
					var fire = FirePrefab.Create(cell.Position, FirePrefab.transform.rotation);
					fire.overrideForestChance = _forestChance;
					fire.overrideBuildingChance = _buildingChance;
					fire.overrideMeadowChance = _meadowChance;
					fire.overrideCastleChance = _castleChance;
					return fire;
				}
			}

			return null;
		}

		/// <summary>
		/// Replacing the container drops every fire at once, and later searches and saves see an
		/// empty container.
		/// </summary>
		public void ClearFires()
		{
			GameObject.Destroy(fireContainer);
			fireContainer = new GameObject()
			{
				name = "Fire Container"
			};
		}
		
		[Serializable]
		public class FireManagerSaveData : SaveClass<FireManager, FireManagerSaveData>
		{
			Fire.FireSaveData[] _fireData;

			public override FireManagerSaveData Pack(FireManager d)
			{
				var fires = d.fireContainer.transform.GetComponentsInChildren<Fire>();
				
				var fireData = new List<Fire.FireSaveData>();

				// Dying fires are left out, so they do not come back on load.
				foreach (var f in fires)
					if (!f.Dying)
						fireData.Add(new Fire.FireSaveData().Pack(f));

				_fireData = fireData.ToArray();

				return this;
			}

			public override FireManager Unpack(FireManager d)
			{
				foreach(var fs in _fireData)
				{
					// Each fire is rebuilt at the position of the cell stored in its save data
					// before that data restores the fire's own fields.
					var cell = World.inst.GetCellData(fs.pos);
					var fire = d.FirePrefab.Create(cell.Position, d.FirePrefab.transform.rotation);
					fs.Unpack(fire);
				}

				return d;
			}
		}
	}
}
