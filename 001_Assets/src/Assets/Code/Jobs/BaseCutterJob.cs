/*
 * Runs a villager's tree-chopping animation as a small state machine driven by UpdateWithEmployee,
 * and is shared by the clear-cutting and forester woodcutting jobs. A subclass calls
 * StartChoppingAt to claim a cell and send the villager beside its first tree, then calls chopTree
 * once the villager arrives. Each chop shakes the tree and waits, and the last chop fells it. The
 * virtual DoHarvest runs when felling finishes or no tree is left, and returns the yield so
 * subclasses can deliver wood and choose their next step. The claimed cell is released through
 * RemoveBusy when the job is removed or, in this class, when the employee quits.
 */
using UnityEngine;

namespace Assets.Code.Jobs {
	public class BaseCutterJob : Job{
		enum AnimState{ Idle, Chopping, ChopWait, Falling }
		protected GameObject workingIcon;
		protected int chops = 8;

		internal Cell cellToChop;
		internal void ClearCellToChop(){
			cellToChop = null;
			animState = AnimState.Idle;
		}

		AnimState animState = AnimState.Idle;
		int chopsLeft = 0;
		float animDelay = 0;

		public BaseCutterJob(IEmployer e) : base(e) {
			workingIcon = Object.Instantiate( Resources.Load("scaledaxe") ) as GameObject;
			workingIcon.SetActive(false);
		}

		public override void OnEmployeeAssigned(){
			chops = 8;
			// A Woodcutting skill above 0.5 saves one chop, so a skilled villager fells a tree in
			// 7 chops instead of 8.
			if( Employee.FindSkill("Woodcutting".GetHashCode()) > 0.5f){
				chops = 7;
			}
			animState = AnimState.Idle;
			base.OnEmployeeAssigned();
		}

		public override void OnJobRemoved(){
			Object.Destroy(workingIcon);
			workingIcon = null;
			if( cellToChop != null && cellToChop.Busy){
				cellToChop.RemoveBusy(this);
				ClearCellToChop();
			}
			base.OnJobRemoved();
		}

		public override void OnEmployeeQuit(){
			if(workingIcon)
				workingIcon.SetActive(false);
			if( cellToChop != null && cellToChop.Busy){
				cellToChop.RemoveBusy(this);
				ClearCellToChop() ;
			}
			base.OnEmployeeQuit();
		}

		public override void UpdateWithEmployee(float dt) {
			base.UpdateWithEmployee(dt);
			var villager = Employee;

			// Uses unscaled time, so the axe icon keeps wobbling while the game is paused or sped
			// up.
			workingIcon.transform.Rotate(0, 0 , Mathf.Sin(Time.unscaledTime*4f)*0.15f );

			// A fire on the claimed cell destroys the villager, and the update continues
			// afterwards.
			if( cellToChop != null && cellToChop.busyObj is Fire ){
				Player.inst.DestroyPerson(villager, true);
			}

			// Halves every shake and wait time below, e.g. ChopWait drops from 0.6 to 0.3 seconds
			// and Falling from 1.7 to 0.85.
			float speedBoost = StreamerEffects.Flag_ChopFaster ? 0.5f : 1f;

			switch (animState) {
				case AnimState.Chopping:
					SfxSystem.inst.PlayFromBank(chopsLeft == 0 ? "treechopfinal" : "treechop", villager.pos);
					int treeInd = cellToChop.FirstTree();
					if ( treeInd != -1 ) {
						TreeSystem.inst.ShakeTree( treeInd, 0.7f * speedBoost );
						chopsLeft--;
						// With 8 chops this passes through ChopWait seven times, then the eighth
						// chop fells the tree and waits in Falling before DoHarvest.
						if( chopsLeft != 0 ){
							animState = AnimState.ChopWait;
							animDelay = 0.6f * speedBoost;
						} else {
							SfxSystem.inst.PlayFromBank("treefall", villager.pos);
							TreeSystem.inst.FellTree( cellToChop, treeInd );
							animState  = AnimState.Falling;
							animDelay = 1.7f * speedBoost;
						}
					} else {
						animState = AnimState.Idle;
						DoHarvest();
					}
					break;
				case AnimState.ChopWait:
					animDelay -= dt;
					if( animDelay <= 0 ) animState = AnimState.Chopping;
					break;
				case AnimState.Falling:
					animDelay -= dt;
					if( animDelay <= 0 ){
						animState = AnimState.Idle;
						DoHarvest();
					}
					break;
			}
		}

		public void StartChoppingAt(Cell c){
			cellToChop = c;
			cellToChop.AddBusy(this);
			var t = TreeSystem.inst.GetTree( cellToChop.FirstTree() );
			if(Employee) {
				var opPos = t.pos + (Employee.pos - t.pos).normalized * 0.2f;
				// Keeps the standing point inside the cell, since stepping 0.2 from the tree
				// toward the villager can leave the cell when the tree stands near an edge.
				opPos.x = Mathf.Clamp(opPos.x, cellToChop.x +0.01f, cellToChop.x + 0.95f);
				opPos.z = Mathf.Clamp(opPos.z, cellToChop.z +0.01f, cellToChop.z + 0.95f);
				Employee.MoveTo(opPos);
			}
			workingIcon.transform.position = cellToChop.Center + Vector3.up;
			workingIcon.SetActive(true);
		}

		protected void chopTree(){
			animState = AnimState.Chopping;
			chopsLeft = chops;
		}

		protected virtual int DoHarvest(){
			var bonus = StreamerEffects.Flag_TreeDoubleYield ? 2 : 1;
			// Integer arithmetic gives 2 wood per tree, or 4 when the double-yield flag is set.
			var toadd =  4 / 2 * bonus;

			return toadd;
		}
	}
}
