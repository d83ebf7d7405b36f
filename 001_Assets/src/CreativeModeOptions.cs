/*
 * Runs the creative-mode sandbox panel. Start clones one toggle row per creative option into
 * optionMap and fills the labels and difficulty dropdown; the localize handler refills them on
 * each language change. While the options root is shown, Update copies every toggle into the
 * player each frame. Brush buttons store a cursor brush on the shared GameUI, and Update turns a
 * primary click on the ground into an action on the clicked cell: fire, trees, raiders, armies,
 * villagers, dragons, resource stacks or clearing. A short right click clears the brush, and the
 * static Hide lets other code close the panel without a reference.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Code;
using I2.Loc;
using TMPro;

public class CreativeModeOptions : MonoBehaviour
{
	public Transform toggleOptionPrefab;
	public Transform optionContainer;
	public Transform addResourcePrefab;
	public Transform resourceContainer;
	/// <summary>
	/// Filled only by AddOption during Start, so it is empty before then. Each key maps to its
	/// cloned toggle row, and the localize handler, PopulateFromPlayer and Update all walk it.
	/// </summary>
	private Dictionary<Player.CreativeOptions, Transform> optionMap = new Dictionary<Player.CreativeOptions, Transform>();
	public Transform optionRoot;


	public TMP_Dropdown difficultChangeDrop;

	/// <summary>
	/// Does nothing until some instance has run Awake; otherwise it closes the panel of the most
	/// recently woken instance.
	/// </summary>
	public static void Hide()
	{
		if (inst != null) {
			inst.HideOptions ();
		}
	}

	/// <summary>
	/// Set in Awake, so if several instances exist the last one to wake is the one Hide acts on.
	/// </summary>
	static CreativeModeOptions inst;
	public void Awake()
	{
		inst = this;
		// Subscribing here and unsubscribing in OnDestroy ties the handler to this component's
		// lifetime, so a destroyed panel is not called on later language changes.
		LocalizationManager.OnLocalizeEvent += LocalizationManagerOnOnLocalizeEvent;
	}
	void OnDestroy()
	{
		LocalizationManager.OnLocalizeEvent -= LocalizationManagerOnOnLocalizeEvent;
	}
	void LocalizationManagerOnOnLocalizeEvent ()
	{
		// set options text.
		foreach(var kvp in optionMap) {

			// An option with no case below keeps this empty string, which blanks its label.
			var str = string.Empty;
			switch (kvp.Key) {
				case Player.CreativeOptions.BuildForFree:
					str = LocalizationManager.GetTranslation ("Creative Mode Build For Free");
					break;
				case Player.CreativeOptions.MustBuildInTerritory:
					str = LocalizationManager.GetTranslation ("Creative Mode Must Build in Territory");
					break;
				case Player.CreativeOptions.VillagersDieOfStarvation:
					str = LocalizationManager.GetTranslation ("Creative Mode Villagers Die Of Starvation");
					break;
				case Player.CreativeOptions.VillagersEat:
					str = LocalizationManager.GetTranslation ("Creative Mode Villagers Eat");
					break;
				case Player.CreativeOptions.VillagersLeaveIfUnhappy:
					str = LocalizationManager.GetTranslation ("Creative Mode Villagers Leave If Unhappy");
					break;
				case Player.CreativeOptions.RandomFires:
					str = LocalizationManager.GetTranslation ("Creative Mode Random Fires");
					break;
				case Player.CreativeOptions.Plagues:
					str = LocalizationManager.GetTranslation ("Creative Mode Plagues");
					break;
				case Player.CreativeOptions.VikingAttacks:
					str = LocalizationManager.GetTranslation ("Creative Mode Viking Attacks");
					break;
				case Player.CreativeOptions.DragonAttacks:
					str = LocalizationManager.GetTranslation ("Creative Mode Dragon Attacks");
					break;
			}
			// Writes to the first TextMeshProUGUI found under the row, so each toggle prefab needs
			// its label text there.
			kvp.Value.GetComponentInChildren<TextMeshProUGUI> ().text = str;
		}

		// The three entries are rebuilt in the new language. Their order must match
		// Player.Difficulty, because the dropdown index and the enum value are cast straight into
		// each other elsewhere.
		difficultChangeDrop.ClearOptions ();
		var difficultyChoices = new System.Collections.Generic.List<TMP_Dropdown.OptionData>();
		difficultyChoices.Add (new TMP_Dropdown.OptionData(LocalizationManager.GetTranslation("Paxlon  no threats")));
		difficultyChoices.Add (new TMP_Dropdown.OptionData(LocalizationManager.GetTranslation("Sommern  easy")));
		difficultyChoices.Add (new TMP_Dropdown.OptionData(LocalizationManager.GetTranslation("vintar  hard")));
		difficultChangeDrop.AddOptions (difficultyChoices);

	}

	void Start ()
	{
		AddOption(Player.CreativeOptions.BuildForFree);
		AddOption(Player.CreativeOptions.MustBuildInTerritory);

		AddOption(Player.CreativeOptions.VillagersDieOfStarvation);
		AddOption(Player.CreativeOptions.VillagersEat);
		AddOption(Player.CreativeOptions.VillagersLeaveIfUnhappy);

		AddOption(Player.CreativeOptions.RandomFires);
		AddOption(Player.CreativeOptions.Plagues);
		AddOption(Player.CreativeOptions.VikingAttacks);
		AddOption(Player.CreativeOptions.DragonAttacks);

		// Deactivated only after every clone exists, so the clones start active while the template
		// itself is hidden.
		toggleOptionPrefab.gameObject.SetActive (false);


		// Called directly so labels and dropdown are filled right away rather than on the next
		// language change.
		LocalizationManagerOnOnLocalizeEvent ();
	}

	public void OnDifficultyChanged(int i)
	{
		// Uses the dropdown's current value instead of the argument. Index 0 becomes the first
		// Difficulty value, 1 the second, and so on.
		Player.inst.difficulty = (Player.Difficulty)difficultChangeDrop.value;
	}

	public void AddGold()
	{
		Player.inst.PlayerLandmassOwner.Gold += 250;
	}

	public void AddResource(Cell cell, FreeResourceType t)
	{
		// Gold is never placed this way, and a cell with landMassIdx -1 is ignored; otherwise a
		// stack of 100 of the type is moved to the cell centre.
		if (cell.landMassIdx != -1 && t != FreeResourceType.Gold) 
		{
			var stack = FreeResourceManager.inst.GetAutoStackFor (t, 100);
			stack.transform.position = cell.Center;
		}
	}


	public Transform gameBrushContainer;

	public void HideOptions()
	{
		optionRoot.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
		// Clearing the brush here stops later clicks from editing the world once the panel is
		// gone.
		GameUI.inst.brushMode = GameUI.CursorBrushes.None;
	}

	public void OnToggleOptions()
	{
		optionRoot.gameObject.SetActive (!optionRoot.gameObject.activeSelf);
		// On opening, the toggles are loaded from the player before Update starts copying them
		// back. Without this, stale toggle states would overwrite the player's settings on the
		// next frame.
		if (optionRoot.gameObject.activeSelf) {
			// repopulate from player.
			PopulateFromPlayer ();

			// close sel cell ui
			if (GameUI.inst.workerUI.gameObject.activeSelf) {
				GameUI.inst.SelectCell (null, true, false);
			}
			GameUI.inst.generalLargeUI.gameObject.SetActive (false);
		} else {
			// Closing the options list also drops the active brush.
			GameUI.inst.brushMode = GameUI.CursorBrushes.None;
		}
	}


	void RefreshButtonImages()
	{

		// Child 0 of each button is its highlight. Button i is lit when the brush enum value
		// equals i + 1; for example, value 3 lights index 2, and a value with no matching index
		// lights none.
		for (var i = 0; i < gameBrushContainer.childCount; i++) {
			gameBrushContainer.GetChild(i).GetChild(0).gameObject.SetActive(false);
			if (i == (int)GameUI.inst.brushMode - 1) {
				gameBrushContainer.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
		}
		// Called after every brush change and after a right-click reset, so any pending cursor
		// object placement is cancelled.
		GameUI.inst.AbortCursorObjPlacement (true);
	}


	/// <summary>
	/// Every SetBrushMode method below follows the same two steps: store the brush on GameUI, then
	/// refresh the button highlights.
	/// </summary>
	public void SetBrushModeFire()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Fire);
		RefreshButtonImages ();
	}
	public void SetBrushModeTree()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Trees);
		RefreshButtonImages ();
	}
	public void SetBrushModeOgre()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Ogre);
		RefreshButtonImages ();
	}
	public void SetBrushModeViking()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Viking);
		RefreshButtonImages ();
	}
	public void SetBrushModeVillager()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Villager);
		RefreshButtonImages ();
	}
	public void SetBrushModeGeneral()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.General);
		RefreshButtonImages ();
	}
	public void SetBrushModeArcherGeneral()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.ArcherGeneral);
		RefreshButtonImages ();
	}
	public void SetBrushModeSmallDragon()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.SmallDragon);
		RefreshButtonImages ();
	}
	public void SetBrushModeLargeDragon()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.LargeDragon);
		RefreshButtonImages ();
	}

	public void SetBrushModeWood()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Wood);
		RefreshButtonImages ();

	}
	public void SetBrushModeStone()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Stone);
		RefreshButtonImages ();
	}
	public void SetBrushModeFood()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Food);
		RefreshButtonImages ();
	}
	public void SetBrushModeCharcoal()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Charcoal);
		RefreshButtonImages ();
	}
	public void SetBrushModeIron()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Iron);
		RefreshButtonImages ();
	}
	public void SetBrushModeTools()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Tools);
		RefreshButtonImages ();
	}
	public void SetBrushModeArmaments()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Armaments);
		RefreshButtonImages ();
	}

	public void SetBrushModeDelete()
	{
		GameUI.inst.SetCursorBrush (GameUI.CursorBrushes.Delete);
		RefreshButtonImages ();
	}

	void PopulateFromPlayer()
	{
		foreach(var kvp in optionMap) {
			// All toggles are switched off first, so only options the player reports as on end up
			// checked.
			kvp.Value.GetComponentInChildren<Toggle> ().isOn = false;
		}

		// Steps through the enum by incrementing it from BuildForFree to DragonAttacks; values
		// outside that range are never read.
		for(var i = Player.CreativeOptions.BuildForFree; i <= Player.CreativeOptions.DragonAttacks; ++i)
		{
			if (Player.inst.IsCreativeModeOptionOn (i)) {
				Transform t = null;
				if (optionMap.TryGetValue (i, out t)) {
					t.GetComponentInChildren<Toggle> ().isOn = true;
				}
			}
		}


		difficultChangeDrop.value = (int)Player.inst.difficulty;


	}
	void AddOption(Player.CreativeOptions option)
	{
		var t = Instantiate (toggleOptionPrefab) as Transform;
		t.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, 0, 0); // fudge prefab offset

		// Passing false keeps the zeroed local anchored position instead of preserving a world
		// position.
		t.SetParent (optionContainer, false);

		// Dictionary.Add throws if the same option is added twice.
		optionMap.Add (option, t);
	}

	void Update ()
	{
		// read options from ui
		if (optionRoot.gameObject.activeSelf) {
			foreach(var kvp in optionMap) {
				var value = kvp.Value.GetComponentInChildren<Toggle>().isOn;
				// Only a true result from SetCreativeModeOption triggers the refreshes, so they do
				// not run every frame.
				if (Player.inst.SetCreativeModeOption (kvp.Key, value))
				{
					// since the threat level options affect visibility of the next dragon and viking UI, we want to 
					// inform them.
					GameUI.inst.nextDragonUI.RefreshVisibility();
					GameUI.inst.nextVikingUI.RefreshVisibility ();
				}
			}

		}


		var landMass = Player.inst.FocusedLandMass;

		for (int i = 0; i < resourceContainer.childCount; ++i) {
			// Resource buttons stay disabled while no landmass is focused (FocusedLandMass of -1).
			resourceContainer.GetChild (i).GetComponent<Button> ().interactable = (landMass != -1);
		}

		// update world cursor

		if (PointingSystem.GetPointer ().GetPrimaryDownThisFrame () && !GameUI.inst.WasEventConsumed ()) {
			var mouseRay = PointingSystem.GetPointer().GetRay();
			// The clicked cell is taken where the pointer ray meets the y = 0 plane, then looked
			// up with GetCellDataClamped.
			var plane = new Plane(new Vector3(0,1,0), new Vector3(0,0,0));
			float enter;
			plane.Raycast(mouseRay, out enter);
			var pos = mouseRay.GetPoint(enter);
			var cell = World.inst.GetCellDataClamped(pos);
			// lastBrushCell keeps the previous frame's cell only if that frame also had a primary
			// press; a frame without one resets it to null. A cell is therefore skipped only when
			// presses hit it on back-to-back frames.
			if (GameUI.inst.brushMode != GameUI.CursorBrushes.None && cell != null && lastBrushCell != cell) {

				switch (GameUI.inst.brushMode) {
				case GameUI.CursorBrushes.Fire:

					FireManager.inst.StartFireAt (cell,-1,-1,-1,-1);

					break;
				case GameUI.CursorBrushes.Trees:
					// Trees grow only on a cell with no resource type and no top structure; each
					// click calls GrowTree four times.
					if (cell.Type == ResourceType.None) {
						if (cell.TopMostStructure == null) { // spawn trees
							for (int i = 0; i < 4; ++i) {
								TreeSystem.inst.GrowTree (cell);
							}
						}
					}
					break;

				case GameUI.CursorBrushes.Viking:
					{
						if (cell.Type == ResourceType.Water) {
							// On water, two 16-unit armies are force-loaded onto a new transport
							// ship, which is sent to a random building from all of the player's
							// buildings. If the player has no buildings, the ship stays where it
							// spawned.
							var armyDefault = RaiderSystem.inst.SpawnArmy (cell.Center, 16, UnitSystem.ArmyType.Default, true);
							var armyArcher = RaiderSystem.inst.SpawnArmy (cell.Center, 16, UnitSystem.ArmyType.Default, true);
							var boatMove = RaiderSystem.inst.SpawnBoatRaw (cell.Center, RaiderSystem.inst.raiderTransportShipPrefab);

							(boatMove as MonoBehaviour).GetComponent<TroopTransportShip>().TryForceLoad(armyDefault);
							(boatMove as MonoBehaviour).GetComponent<TroopTransportShip>().TryForceLoad(armyArcher);

							var b = Player.inst.Buildings;
							if (b.Count > 0) {
								OrdersManager.inst.MoveTo (boatMove, b [SRand.Range (0, b.Count)]);
							}
						} else {
							// On land, a 16-unit army spawns at the cell height and is sent to a
							// random building on that cell's landmass only.
							var spawnPos = World.GetCellHeightPos(cell);
							var enemyArmy = RaiderSystem.inst.SpawnArmy (spawnPos, 16, UnitSystem.ArmyType.Default, true);

							var b = Player.inst.GetBuildingListForLandMass (cell.landMassIdx);
							if (b.Count > 0) {
								OrdersManager.inst.MoveTo (enemyArmy, b.RandomElement());
							}
						}
					}
					break;
				case GameUI.CursorBrushes.General:
				case GameUI.CursorBrushes.ArcherGeneral:

					if (cell.Type != ResourceType.Water) {
						UnitSystem.Army armyAtCell = null;
						// Keeps the last army whose general is within 0.5 of the cell centre on
						// XZ; a squared distance of 0.2 counts, 0.3 does not. If one is found,
						// nothing is spawned, so repeated clicks do not stack armies.
						for (int i = 0; i < UnitSystem.inst.ArmyCount (); ++i) {
							var army = UnitSystem.inst.GetAmry (i);
							var adist = Mathff.DistSqrdXZ (army.group.generalPos, cell.Center);
							if (adist < 0.5f * 0.5f) {
								armyAtCell = army; 
							}
						}

						if (armyAtCell == null) {

							var spawnPos = World.GetCellHeightPos (cell);
							if (GameUI.inst.brushMode == GameUI.CursorBrushes.General) {
								armyAtCell = UnitSystem.inst.MakeArmy (spawnPos, 0, 0, UnitSystem.ArmyType.Default);
							} else if (GameUI.inst.brushMode == GameUI.CursorBrushes.ArcherGeneral) {
								armyAtCell = UnitSystem.inst.MakeArmy (spawnPos, 0, 2, UnitSystem.ArmyType.Archer);
							}

							// A new army gets sixteen units whichever general type was made.
							for (int i = 0; i < 16; ++i) {
								UnitSystem.inst.AddUnit (armyAtCell);
							}
						}
					}
					break;
				case GameUI.CursorBrushes.Ogre:
					{
						IMoveableUnit spot = null;
						// Ogres follow the viking pattern: on water, one ogre is loaded onto an
						// ogre ship aimed at any player building; on land, it walks to a building
						// on its own landmass.
						if (cell.Type == ResourceType.Water) {
							var moveBoat = RaiderSystem.inst.SpawnOgre (cell.Center, true);
							spot = RaiderSystem.inst.SpawnBoatRaw (cell.Center, RaiderSystem.inst.ogreTransportShipPrefab);
							(spot as MonoBehaviour).GetComponent<TroopTransportShip> ().TryForceLoad (moveBoat);

							var b = Player.inst.Buildings;
							if (b.Count > 0) {
								OrdersManager.inst.MoveTo (spot, b [SRand.Range (0, b.Count)]);
							}
						} else {
							spot = RaiderSystem.inst.SpawnOgre (cell.Center, true);

							var b = Player.inst.GetBuildingListForLandMass (cell.landMassIdx);
							if (b.Count > 0) {
								OrdersManager.inst.MoveTo (spot, b.RandomElement());
							}
						}
					}
					break;
				case GameUI.CursorBrushes.Villager:
					{
						// place at least 5 to allow families to matter.
						if (cell.Type != ResourceType.Water) {
							// Each of the five villagers gets a random hunger, is added to both
							// Workers and Homeless, and lands within 0.5 of the centre on the XZ
							// plane.
							for (int i = 0; i < 5; ++i) {
								var v = World.inst.personModel.CreateVillager ();
								v.hunger = SRand.value;
								Player.inst.Workers.Add (v);
								Player.inst.Homeless.Add (v);
								v.TeleportTo (cell.Center + SRand.insideUnitSphere.xz () * 0.5f);
							}
						}
					}
					break;
				case GameUI.CursorBrushes.SmallDragon:
					// Dragons spawn at the fixed fly height above the cell's x and z, whatever the
					// cell type.
					DragonSpawn.inst.SpawnBabyDragon (new Vector3 (cell.x, DragonController.dragonFlyHeight, cell.z));
					break;
				case GameUI.CursorBrushes.LargeDragon:
					DragonSpawn.inst.SpawnMamaDragon (new Vector3 (cell.x, DragonController.dragonFlyHeight, cell.z));
					break;

				
				case GameUI.CursorBrushes.Wood:
					AddResource (cell, FreeResourceType.Tree);
					break;
				case GameUI.CursorBrushes.Stone:
					AddResource (cell, FreeResourceType.Stone);
					break;
				case GameUI.CursorBrushes.Food:
					AddResource (cell, FreeResourceType.Wheat);
					break;
				case GameUI.CursorBrushes.Charcoal:
					AddResource (cell, FreeResourceType.Charcoal);
					break;
				case GameUI.CursorBrushes.Iron:
					AddResource (cell, FreeResourceType.IronOre);
					break;
				case GameUI.CursorBrushes.Tools:
					AddResource (cell, FreeResourceType.Tools);
					break;
				case GameUI.CursorBrushes.Armaments:
					AddResource (cell, FreeResourceType.Armament);
					break;
				case GameUI.CursorBrushes.Delete:
					TreeSystem.inst.DeleteTreesAt (cell);
					// Walks from the end so removals during demolition do not skip entries; any
					// structure named keep is left standing.
					for(int sui = cell.OccupyingStructure.Count-1; sui >= 0; --sui)
					{
						if (cell.OccupyingStructure [sui].UniqueName != "keep") {
							World.inst.DemolishBuilding (cell.OccupyingStructure [sui], true);
						}
					}
					// Always demolishes the last entry, and ends only once demolition has emptied
					// SubStructure.
					while(cell.SubStructure.Count > 0)
					{
						World.inst.DemolishBuilding (cell.SubStructure[cell.SubStructure.Count-1], true);
					}
					GameUI.inst.UpdateVisibilityForSelectedCellUI ();

					for(int i = 0; i < SiegeMonster.monsters.Count; ++i)
					{
						var p = SiegeMonster.monsters[i].transform.position;
						var c = World.inst.GetCellDataClamped(p);
						if (c == cell) {
							// Damage of life + 1 is enough to take the monster's life below zero.
							SiegeMonster.monsters [i].TakeDamage (SiegeMonster.monsters [i].life + 1);
						}
					}


					  for(int i = 0; i < UnitSystem.inst.ArmyCount(); ++i)
					  {
							var m = UnitSystem.inst.GetAmry(i);
						  var g = World.inst.GetCellData (m.group.generalPos);
						  if (g == cell) {
							  // If the general stands on the cell, the general and every unit are
							  // marked dead with life -1. Units are also killed when the group's
							  // tile position is on the cell, even if the general is elsewhere.
							  m.generalLife = -1;
							  for (int j = 0; j < m.group.units.Count; ++j) {
								  m.group.units.data[j].life = -1;
							  }
						  }
						
						  var u = World.inst.GetCellData (m.group.tilePos);
						  if (u == cell) {
							  for (int j = 0; j < m.group.units.Count; ++j) {
								  m.group.units.data[j].life = -1;
							  }
						  }
					  }

						 
					  for(int i = 0; i < DragonSpawn.inst.currentDragons.Count; ++i)
					  {
						  var dragon = DragonSpawn.inst.currentDragons[i];
						  var c = World.inst.GetCellData(dragon.dragon.transform.position);
						  if (c == cell) {
							  // HP() + 1 damage guarantees the hit exceeds the dragon's remaining
							  // health.
							  dragon.dragon.TakeDamage (dragon.dragon.HP () + 1);
						  }
					  }

					  for(int i = 0; i < ResourceStackAutoManager.stacks.Count; ++i)
					  {
						  var c = World.inst.GetCellDataClamped(ResourceStackAutoManager.stacks[i].transform.position);
						  if (c == cell) {
							  // Resource stacks on the cell are emptied instead of being
							  // destroyed.
							  ResourceStackAutoManager.stacks[i].Clear();
						  }
					  }
					  
					break;
				}
			}
			lastBrushCell = cell;
		} else {
			lastBrushCell = null;
		}

		// hide on right click
		if (PointingSystem.GetPointer().GetSecondaryDown())
		{
			// The press position is remembered so the release can tell a click from a drag.
			rightMouseDownPos = Input.mousePosition;
		}
		if (PointingSystem.GetPointer().GetSecondaryUp()) {
			// A release within 4 pixels of the press counts as a click and clears the brush; a
			// longer right-drag leaves the brush as it is.
			if (Vector3.Distance (rightMouseDownPos, Input.mousePosition) < 4f ) {
				GameUI.inst.brushMode = GameUI.CursorBrushes.None;
				RefreshButtonImages ();
			}
		}
	}

	private Cell lastBrushCell;
	private Vector3 rightMouseDownPos;

}
