/*
 * Clears every tree from one cell: the villager walks to the cell, chops trees one after another
 * through the base chopping states, and drops the wood on the ground beside itself. Status covers
 * only travel and the choice to start chopping. DoHarvest resets it to StartChop, so the next
 * update either starts the next tree or removes the job once the cell has no trees. The save data
 * stores the cell coordinates and restores the job by claiming that cell again.
 */
using System;
using UnityEngine;

namespace Assets.Code.Jobs{
	public class ClearCutterJob : BaseCutterJob {
		enum Status { Traveling, StartChop, Chopping, HarvestWood }

		[System.Serializable]
		public class ClearCutterJobSaveData : Job.JobSaveData<ClearCutterJob, ClearCutterJobSaveData> {
			public int x, z;

			public override ClearCutterJobSaveData Pack(ClearCutterJob j) {
				x = (int)j.cellToChop.Position.x;
				z = (int)j.cellToChop.Position.z;

				return base.Pack(j);
			}
			public override ClearCutterJob Unpack(ClearCutterJob j) {
				base.Unpack(j);
				j.StartChoppingAt( World.inst.GetCellData(x,z) );
				return j;
			}
		}

		Status status = Status.Traveling;

		public ClearCutterJob(IEmployer e) : base(e) {
		}

		public override void OnEmployeeAssigned() {
			status = Status.Traveling;
			base.OnEmployeeAssigned();
		}

		/// <summary>
		/// Left empty, so a quitting employee leaves the icon shown and the cell claim in place,
		/// and the base handlers are not run.
		/// </summary>
		public override void OnEmployeeQuit() {
		}

		public override void UpdateWithEmployee(float dt) {
			base.UpdateWithEmployee(dt);
			// A cleared cell reference, for example after the job was removed, ends the job on the
			// next update.
			if( cellToChop == null ) {
				JobSystem.inst.RemoveJobDeferred(this);
				return;
			}
			var v = Employee;

			switch( status ){
				case Status.Traveling:
				{
					// Squared distance below 1 means the villager is within one unit of the cell
					// center.
					if( (v.pos - cellToChop.Center).sqrMagnitude < 1 ){
						status = Status.StartChop;
					}
				}
					break;
				case Status.StartChop:
				{
					if( cellToChop.TreeAmount > 0 ){
						status = Status.Chopping;
						chopTree();
					} else {
						JobSystem.inst.RemoveJobDeferred(this);
					}
				}
					break;
				case Status.Chopping:
					//handled on base!
					break;
			}
		}

		protected override int DoHarvest(){
			var toadd =  base.DoHarvest();

			ResourceTextStackManager.inst.ShowResourceAmount( this, Employee.pos,
				FreeResourceType.Tree, toadd, -1
			);
			Player.inst.GetCurrProduction(Employee.landMass).woodClearCutting += toadd;

			var rot = Employee ? Employee.transform.rotation : Quaternion.identity;
			var p = Employee.pos;
			for( var i = 0; i < toadd; i++ ){
				var b = FreeResourceManager.inst.GetPrefabFor(FreeResourceType.Tree).CreateResource( p, Employee.landMass );
				b.Holder = null;
				b.transform.rotation = rot;
				// Spreads the dropped pieces 0.1 units apart along the villager's right axis, so
				// piece 3 sits 0.3 units from the first.
				b.transform.position += b.transform.right * 0.1f  * i;
			}
			status = Status.StartChop;
			return toadd;
		}

	}
}
