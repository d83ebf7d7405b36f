/*
 * Repeatedly finds a tree within the forester building's radius, walks a villager to it, chops it
 * through the base states and adds the wood to the building's pile. Status cycles through Idle,
 * Looking, Traveling and Chopping. Idle waits while the forester is halted, and DoHarvest returns
 * the job to Idle after each tree. The chop count is set on arrival from the tool stock and the
 * villager's skill.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code.Jobs{
	public class WoodCutterJob : BaseCutterJob {
		enum Status { Idle, Looking, Traveling, Chopping, HarvestWood }

		[System.Serializable]
		public class WoodCutterJobSaveData : Job.JobSaveData<WoodCutterJob, WoodCutterJobSaveData> {
			public override WoodCutterJobSaveData Pack(WoodCutterJob j) {
				return base.Pack(j);
			}
			public override WoodCutterJob Unpack(WoodCutterJob j) {
				return base.Unpack(j);
			}
		}

		Forester forester;
		Status status = Status.Idle;
		List<Cell> validTreeBuffer = new List<Cell>();

		public WoodCutterJob(IEmployer e) : base(e) {
			if( e is Building ){
				forester = (e as Building).GetComponent<Forester>();
			}
		}

		public override void OnEmployeeAssigned() {
			ClearCellToChop();
			status = Status.Idle;
			base.OnEmployeeAssigned();
		}

		public override void UpdateWithEmployee(float dt) {
			base.UpdateWithEmployee(dt);
			var v = Employee;

			switch( status ){
				case Status.Idle:
					if( !forester.IsHalted() ){
						status = Status.Looking;
					}
					break;
				case Status.Looking:
				{
					var r = forester.Radius;
					validTreeBuffer.Clear();
					// Reserves room for about the number of cells in the search circle, e.g.
					// radius 5 gives ceil(pi*36) = 114, so the list does not grow during the
					// search.
					var rounded = Mathf.CeilToInt( Mathf.PI * (r + 1) * (r + 1));
					if( rounded > validTreeBuffer.Capacity  ){
						validTreeBuffer.Capacity = rounded;
					}

					World.inst.GetNonBusyTreeCellInRadius( forester.GetComponent<Building>().Center(), r, ref validTreeBuffer );
					// The previous cell is released only after the search, while it is still
					// marked busy.
					if( cellToChop != null )
						cellToChop.RemoveBusy(this);

					if( validTreeBuffer.Count > 0 ){
						var c = validTreeBuffer[ SRand.Range(0, validTreeBuffer.Count) ];
						if( c != null ){
							status = Status.Traveling;
							StartChoppingAt(c);
						}
					} else
						ClearCellToChop();
				}
					break;
				case Status.Traveling:
				{
					if( Mathff.DistSqrdXZ(v.pos, cellToChop.Center) < 1 ){
						chops = 8;
						// Using a tool cuts the chops to 6 and spends one tool use; skill removes
						// one more, so a skilled villager with tools needs 5.
						if( forester && forester.toolUsage > 0 ) {
							chops = 6;
							forester.toolUsage--;
						}
						if( v.FindSkill("Woodcutting".GetHashCode()) > 0.5f){
							chops -= 1;
						}
						status = Status.Chopping;
						chopTree();
					}
				}
					break;
				case Status.Chopping:
					//handled on base!
					break;
			}
		}

		protected override int DoHarvest(){
			var toadd =   base.DoHarvest();

			workingIcon.SetActive(false);
			// Fills only the free space in the pile: 2 wood with room for 1 adds 1, while the
			// production count below still records all 2.
			int woodObtained = Mathf.Min(toadd, forester.woodStack.MaxCapacity() - forester.woodStack.Count());
			forester.AddToWoodPile(woodObtained);
			ResourceTextStackManager.inst.ShowResourceAmount( this, forester.GetComponent<Building>().Center(),
				FreeResourceType.Tree, woodObtained, -1 
			);
			Player.inst.GetCurrProduction(Employee.landMass).woodForester += toadd;

			status = Status.Idle;
			return toadd;
		}
	}
}
