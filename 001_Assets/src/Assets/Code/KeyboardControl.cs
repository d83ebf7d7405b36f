/*
 * Polls the keyboard every frame to drive the camera, game speed, UI shortcuts and a set of cheat
 * and developer keys. Update stops early when alphanumeric hotkeys are disabled. Otherwise camera
 * keys run in every mode, play-mode keys run only while playing, and main-menu keys run only in
 * the main menu mode. Cheat keys run while cheats are enabled or in the editor, and developer keys
 * only in the editor. Awake stores the instance in the static inst field for other code, and
 * turning CheatsEnabled on reports cheat use to the player.
 */
using UnityEngine;

namespace Assets.Code
{
	internal class KeyboardControl : MonoBehaviour{
		public float translationSpeedSlowest = 25f;
		public float translationSpeedFastest = 50f;
		public float translationSpeedShiftBoost = 50f;
		float rotationSpeedNormal = 75f;
		float rotationSpeedFast = 125f;
		float zoomSpeedNormal = 10f;
		float zoomSpeedFast = 20f;
	
		float translationSpeed = 0;
		/// <summary>
		/// Ramps from 0 to 1 while any pan key is held and multiplies the pan speed, giving a short
		/// acceleration at the start of each pan.
		/// </summary>
		float translationAcceleration = 0;
		float rotationSpeed = 0;
		float zoomSpeed = 0;
		bool cheatMode;
	
		public static KeyboardControl inst;
		public DecreeUI DecreeUi;
	
		public bool CheatsEnabled{
			get { return cheatMode; }
			set{
				// Only turning cheats on is reported; turning them off just clears the flag.
				if(value)
					Player.inst.UsedCheats();
				cheatMode = value;
			}
		}

		void Awake(){
			inst = this;
			
		}

		void Update () {
			if( !GameState.inst.AlphaNumericHotkeysEnabled )
				return;
			UpdateCameraKeys();
			if( GameState.inst.CurrMode == GameState.inst.playingMode ){
				UpdatePlaymodeKeys();
				if( cheatMode || Application.isEditor )
					UpdateCheatKeys();
				if( Application.isEditor )
					UpdateDeveloperKeys();
			}else if( GameState.inst.CurrMode == GameState.inst.mainMenuMode ){
				UpdateMainMenuKeys();
			}
		}

		void UpdateCameraKeys(){
			var hasShiftBoost = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
			bool invertCameraPan = false;

			// Pan speed is the lerped base plus the shift bonus, times the ramp: with
			// MaxPanningSpeed 0.5, shift held and a full ramp, (50 + 37.5) * 1 = 87.5 units per
			// second.
			translationSpeed = ( (hasShiftBoost ? translationSpeedShiftBoost : 0f) +
				Mathf.Lerp( translationSpeedSlowest, translationSpeedFastest, Settings.inst.MaxPanningSpeed) )* translationAcceleration;
			rotationSpeed =  hasShiftBoost ? rotationSpeedFast : rotationSpeedNormal;
			zoomSpeed = hasShiftBoost ? zoomSpeedFast : zoomSpeedNormal;
			// Every camera move uses unscaled delta time, so the camera responds at the same rate
			// while the game is paused or sped up.
			if( Input.GetKey(KeyCode.Q) ) Cam.inst.Rotate( Time.unscaledDeltaTime * -rotationSpeed, 0);
			if( Input.GetKey(KeyCode.E) ) Cam.inst.Rotate( Time.unscaledDeltaTime * rotationSpeed, 0);
			if( Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow) ){ invertCameraPan = true; Cam.inst.MoveForward(Time.unscaledDeltaTime * translationSpeed); }
			if( Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.DownArrow) ){ invertCameraPan = true; Cam.inst.MoveForward(Time.unscaledDeltaTime * -translationSpeed); }
			if( Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) ){ invertCameraPan = true; Cam.inst.MoveRight(Time.unscaledDeltaTime * -translationSpeed); }
			if( Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow) ){ invertCameraPan = true; Cam.inst.MoveRight(Time.unscaledDeltaTime * translationSpeed); }
			if( Input.GetKey(KeyCode.F) ) Cam.inst.Zoom(Time.unscaledDeltaTime * zoomSpeed);
			if( Input.GetKey(KeyCode.V) ) Cam.inst.Zoom(Time.unscaledDeltaTime * -zoomSpeed);

			// invertCameraPan is set by any pan key. At 6 per second the ramp reaches full speed
			// after about a sixth of a second, and it drops to zero as soon as no pan key is held.
			if(invertCameraPan){
				translationAcceleration = Mathf.Clamp01(translationAcceleration + (Time.unscaledDeltaTime * 6));
			}else{
				translationAcceleration = 0;
			}
		}

		void UpdatePlaymodeKeys() {
			// Use the keyboard shorcut to switch between the current and the last used time speed
			if( Input.GetKeyDown( KeyCode.BackQuote ) || Input.GetKeyDown(KeyCode.Space)){
				// From pause this restores the last speed in use; otherwise it sets speed 0.
				if( SpeedControlUI.inst.pauseButton.isOn ){
					SpeedControlUI.inst.SetSpeed( TimeManager.inst.lastSpeedInUse, false );
				}else{
					SpeedControlUI.inst.SetSpeed(0,false);
				}
			}
			
			// A speed key is skipped only when LeftControl goes down in that same frame; holding
			// Control beforehand does not block it.
			if( Input.GetKeyDown( KeyCode.Alpha1 )  && !Input.GetKeyDown(KeyCode.LeftControl) ) SpeedControlUI.inst.SetSpeed(1, false);
			if( Input.GetKeyDown( KeyCode.Alpha2 )  && !Input.GetKeyDown(KeyCode.LeftControl) ) SpeedControlUI.inst.SetSpeed(2, false);
			if( Input.GetKeyDown( KeyCode.Alpha3 )  && !Input.GetKeyDown(KeyCode.LeftControl) ) SpeedControlUI.inst.SetSpeed(3, false);
			
			if( Input.GetKeyDown( KeyCode.U ) ) GameUI.inst.gameObject.SetActive( !GameUI.inst.gameObject.activeInHierarchy );
			// This has no modifier check, so Ctrl+C in cheat mode also triggers the chop action.
			if( Input.GetKeyDown( KeyCode.C ) ) TileInfoUI.inst.ClickedChop();
			// Escape closes only the first open item in this order, and opens the menu only when
			// nothing else is open.
			if( Input.GetKeyDown( KeyCode.Escape ) ){
				if(EffectBanner.inst.Showing()){
					EffectBanner.inst.DismissBanner();
				}else if( GameUI.inst.witchUI.gameObject.activeSelf ){
					GameUI.inst.witchUI.gameObject.SetActive(false);
				}else if( GameUI.inst.CurrPlacementMode.IsPlacing() ){
					GameUI.inst.CancelWaitToPlace();
					GameUI.inst.AbortCursorObjPlacement(true);
				}else if( HappinessUI.inst.overlayOn ){
					HappinessUI.inst.HideOverlay();
				}else if( !GameUI.inst.gameObject.activeInHierarchy && GameState.inst.CurrMode == GameState.inst.playingMode ){
					GameUI.inst.gameObject.SetActive(true);
				}else if( GameUI.inst.cursorMode != GameUI.GameCursorMode.None ) {
					GameUI.inst.SetCursorMode( GameUI.GameCursorMode.None );
				} else if(GameUI.inst.UIShowing()){
					GameUI.inst.SelectCell(null);
				}else if( BuildUI.inst.Visible ){
					BuildUI.inst.SetVisible(false);
				}else if( DecreeUi.gameObject.activeInHierarchy ){
					DecreeUi.SetVisible(false);
				}else {
					GameState.inst.playingMode.OnClickedMenu();
				}
			}
			
			if( Input.GetKeyDown( KeyCode.J ) ) DecreeUi.SetVisible(!DecreeUi.gameObject.activeInHierarchy);
			
			if( Input.GetKeyDown( KeyCode.R ) ) GameUI.inst.TryRotateHeldBuilding(true);
			if( Input.GetKeyDown( KeyCode.Delete ) || Input.GetKeyDown(KeyCode.X) ) World.inst.DemolishSelectedBuildingByPlayer();
			
			if( Input.GetKeyDown( KeyCode.Backspace ) ){
				// Recenters on the keep, or on the grid center when there is no keep, with a fixed
				// distance and fixed viewing angles.
				Cam.inst.SetDesiredTrackingPos( Player.inst.keep ? Player.inst.keep.transform.position : World.inst.GridCenter() );
				Cam.inst.desiredDist = 20;
				Cam.inst.desiredPhi = 50;
				Cam.inst.desiredTheta = 45;
			}

			//debug skip
			if( GameState.inst.AlphaNumericHotkeysEnabled && Input.GetKeyDown( KeyCode.Period ) ) MusicSystem.inst.MoveToNextTrack();
		}

		void UpdateCheatKeys() {
			
			if( Input.GetKeyDown( KeyCode.B ) ){
				// Projects the pointer ray onto the ground plane at height 0 to get the world
				// point under the cursor.
				var ray = PointingSystem.GetPointer().GetRay();
				var plane = new Plane(new Vector3(0,1,0), new Vector3(0,0,0));
				float dist;
				plane.Raycast(ray, out dist);
				var maxDist = 2500;
				var p = ray.GetPoint(dist);
				
				// Find closest villager to the cursor
				Villager closestVillager = null;
				float dist_closestVillager = float.MaxValue;
				// A linear scan over all workers by straight-line distance; with no workers
				// nothing is destroyed.
				for( int i = 0; i < Player.inst.Workers.Count; i++ ) {
					float dist_CurrWorker = Vector3.Distance(Player.inst.Workers.data[i].transform.position, p);
					if(dist_CurrWorker < dist_closestVillager) {
						dist_closestVillager = dist_CurrWorker;
						closestVillager = Player.inst.Workers.data[i];
					}
				}
				
				// Murder the closest dude we found
				if(closestVillager != null) {
					Player.inst.DestroyPerson(closestVillager, true);
				}
			}
			
			if( Input.GetKeyDown( KeyCode.Alpha4 ) ){
				TimeManager.inst.SetPlay4();
			}
			
			if( Input.GetKeyDown( KeyCode.G ) ){
				var b = GameUI.inst.GetBuildingSelected();
				if(b != null){
					b.TakeDamage(1, Vector3.zero, "The king");
				}
			}
			
			if( Input.GetKeyDown( KeyCode.K ) ){
				RaiderSystem.inst.SetupRaid();
			}
			
			if( Input.GetKeyDown( KeyCode.P ) ){
				int success = 0;
				int failures = 0;
				bool takenGender = false;
				// Tries to settle 10 people on the focused land mass.
				Player.inst.TrySettlePeople( Player.inst.FocusedLandMass, 10,ref failures, ref takenGender);
			}
			
			// Make the game player-less
			if( Input.GetKey( KeyCode.LeftControl) && Input.GetKeyDown( KeyCode.C ) ){
				// Swaps between the game camera and the debug camera, and hides the game UI while
				// the debug camera is active.
				if( Cam.inst.enabled ){
					Cam.inst.enabled = false;
					DebugCam.inst.enabled = true;
					GameUI.inst.gameObject.SetActive(false);
				}else{
					Cam.inst.enabled = true;
					DebugCam.inst.enabled = false;
					GameUI.inst.gameObject.SetActive(true);
				}
			}
			
			if( Input.GetKeyDown( KeyCode.M ) ){
				ShipSystem.inst.merchantSpawnTimer = 0;
			}


			// Uses GetKey, not GetKeyDown, so holding the key grows a tree every frame until the
			// cell holds 4.
			if( Input.GetKey( KeyCode.LeftBracket) ){
				var ray = PointingSystem.GetPointer().GetRay();
				var plane = new Plane(new Vector3(0,1,0), new Vector3(0,0,0));
				float dist;
				plane.Raycast(ray, out dist);
				var p = ray.GetPoint(dist);
				var c = World.inst.GetCellData( p );
				if( c.TreeAmount < 4 )
					TreeSystem.inst.GrowTree( c );
			}

			// While held, this fells every tree in the cell under the cursor on each frame.
			if( Input.GetKey( KeyCode.RightBracket) ){
				
				var ray = PointingSystem.GetPointer().GetRay();
				var plane = new Plane(new Vector3(0,1,0), new Vector3(0,0,0));
				float dist;
				plane.Raycast(ray, out dist);
				var p = ray.GetPoint(dist);
				var c = World.inst.GetCellData( p );
				TreeSystem.inst.FellAllTrees( c );
			}
			
			// Requires the number key to be held and LeftControl to go down in that same frame, so
			// the number must be pressed before Control.
			if( Input.GetKey(KeyCode.Alpha1) && Input.GetKeyDown(KeyCode.LeftControl) ){
				Weather.inst.TrySetClearWeather();
			}
			if( Input.GetKey(KeyCode.Alpha2) && Input.GetKeyDown(KeyCode.LeftControl) ){
				Weather.inst.TrySetRainyWeather();
			}
			if( Input.GetKey(KeyCode.Alpha3) && Input.GetKeyDown(KeyCode.LeftControl) ){
				Weather.inst.TrySetStormyWeather();
			}
			
			// Places wood, stone, tools and armament stacks around the cursor, 0.25 units apart,
			// and adds 2500 gold.
			if( Input.GetKeyDown( KeyCode.Alpha0 ) && Input.GetKey( KeyCode.LeftShift ) ){
				var ray = PointingSystem.GetPointer().GetRay();
				var plane = new Plane(new Vector3(0,1,0), new Vector3(0,0,0));
				float dist;
				plane.Raycast(ray, out dist);
				var maxDist = 2500;
				var p = ray.GetPoint(dist);
				FreeResourceManager.inst.GetAutoStackFor( FreeResourceType.Tree, maxDist ).transform.position = p + new Vector3(.25f,0,0);
				FreeResourceManager.inst.GetAutoStackFor( FreeResourceType.Stone, maxDist ).transform.position = p;
				FreeResourceManager.inst.GetAutoStackFor( FreeResourceType.Tools, maxDist ).transform.position = p  + new Vector3(-.25f,0,0);
				FreeResourceManager.inst.GetAutoStackFor( FreeResourceType.Armament, maxDist ).transform.position = p + new Vector3(0,0,.25f);
				
				int money = 2500;
				Player.inst.PlayerLandmassOwner.Gold += money;
			}
			
			// While held, this spawns a homeless worker at the cursor every frame.
			if( Input.GetKey( KeyCode.Minus) ){
				var ray = PointingSystem.GetPointer().GetRay();
				var plane = new Plane(new Vector3(0,1,0), new Vector3(0,0,0));
				float dist;
				plane.Raycast(ray, out dist);
				var p = ray.GetPoint(dist);
				var v = World.inst.personModel.CreateVillager();
				Player.inst.Workers.Add(v);
				Player.inst.Homeless.Add(v);
				v.TeleportTo( p );
			}

			// F also zooms the camera in through UpdateCameraKeys in the same frame.
			if( Input.GetKeyDown( KeyCode.F ) ){
				// Start A Fire!
				FireManager.inst.StartFireAt(GameUI.inst.GetCellSelected());
			}
		}

		void UpdateDeveloperKeys(){
			
			// Regenerates the world.
			if( Input.GetKeyDown( KeyCode.N ) ){
				World.inst.Generate();
			}

			// Castle is destroyed at its current position - for testing
			if( Input.GetKeyDown( KeyCode.Semicolon ) ){
				var cell = World.inst.GetCellData( GameUI.inst.GridPointerIntersection() );
				var b = cell.StructureFindByCategory(World.castleblockHash);
				if(b != null){
					b.TakeDamage(1000,cell.Center,"god");
				}
			}

			if( Input.GetKeyDown( KeyCode.Quote ) ){
				var cell = World.inst.GetCellData( GameUI.inst.GridPointerIntersection() );
				var b = GameUI.inst.GetBuildingSelected();
				if(b != null){
					// Wrecks the currently selected building, if there is one.
					World.inst.WreckBuilding(b);
				}
			}
		}

		void UpdateMainMenuKeys(){
			// Escape in the main menu returns to the game only from the pause menu state.
			if( Input.GetKeyDown( KeyCode.Escape ) )
				if( GameState.inst.mainMenuMode.GetState() == MainMenuMode.State.PauseMenu )
					GameState.inst.mainMenuMode.OnClickedReturnToGame();
		}
	}
}
