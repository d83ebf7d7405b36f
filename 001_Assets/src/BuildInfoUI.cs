/*
 * Shows the floating hint panel for the building currently being placed, refreshing it every frame
 * from the active placement mode. Each frame it reads the hovered building, shows or hides the
 * cost, description and rule panels, and positions the panel above the building's footprint. In VR
 * the panel floats in front of the camera with a line back to the building; otherwise it follows
 * the building in screen space. It then asks the placement mode whether placement is allowed and
 * turns the validation result into a localized message. Some results pick a more specific message
 * from what the footprint tiles contain.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class BuildInfoUI : MonoBehaviour
{

    /// <summary>
    /// Shown only while a validation message is set; see the toggle at the end of Update.
    /// </summary>
    public Transform buildRuleParent;
    public TextMeshProUGUI ruleTextUI;

    /// <summary>
    /// Hidden for roads, bridges, mines, quarries, aqueducts and castle blocks; shown for every
    /// other building.
    /// </summary>
    public Transform buildDescParent;
    public TextMeshProUGUI costTextUI;

    public Transform buildCostParent;

    /// <summary>
    /// Used only in VR: it links the building's center to the panel.
    /// </summary>
    public VRLineToUI VRLine;

    void Start()
    {

    }

    /// <summary>
    /// When nothing is hovered, all three panels and the VR line are hidden. When a building is
    /// hovered, everything is recomputed from the placement mode's current state, so nothing
    /// carries over between frames except panel visibility.
    /// </summary>
    void Update()
    {

        var building = GameUI.inst.CurrPlacementMode.GetHoverBuilding();
        if (building)
        {
            var cost = GameUI.inst.CurrPlacementMode.GetPlacementCost();

            // The cost panel appears only for drag-placeable buildings while more than one copy is
            // being placed. A single click placement shows no cost panel.
            buildCostParent.gameObject.SetActive(building.dragPlacementMode != DragPlacementMode.None && GameUI.inst.CurrPlacementMode.PlacementCount() > 1);

            costTextUI.SetText(cost.ToString(" "));

            if (building.UniqueName == "stoneroad" || building.UniqueName == "road" || building.UniqueName == "bridge" || building.UniqueName == "stonebridge" || building.UniqueName == "ironmine" || building.UniqueName == "quarry" || building.CategoryName == "castleblock" || building.UniqueName == "aqueduct")
            {
                buildDescParent.gameObject.SetActive(false);
            }
            else
            {
                buildDescParent.gameObject.SetActive(true);
            }

            // The anchor sits 1.75 units above the building's top. The keep uses half its height
            // instead, so a keep with size.y 4 gets 1.75 + 2 = 3.75 rather than 5.75.
            var height = 1.75f + building.size.y;

            if (building.UniqueName == "keep")
            {
                height = 1.75f + building.size.y * 0.5f;
            }

            // Shifts by half the footprint in x and z so the panel sits over the middle of the
            // building, not over its transform position.
            Vector3 worldPos = building.transform.position + new Vector3(building.size.x * 0.5f, height, building.size.z * 0.5f);

            if (VR.inVR)
            {
                // The panel is pushed out along the ray from the camera toward the anchor, to the
                // VR UI distance. Its forward axis then points along that ray, away from the
                // camera.
                var dir = worldPos - Camera.main.transform.position;

                transform.parent.position = Camera.main.transform.position + dir.normalized * VR.DistanceToUI();
                transform.parent.rotation = Quaternion.LookRotation(transform.parent.position - Camera.main.transform.position);
                VRLine.SetLine(building.Center(), transform.parent.position);
                VRLine.gameObject.SetActive(true);
            }
            else
            {
                // On a flat screen the world anchor is converted to an anchored position within
                // the main UI rect.
                var screenPos = Mathff.WorldPosToScreen(worldPos, GameUI.inst.rectT);
                GetComponent<RectTransform>().anchoredPosition = screenPos;
            }

            // These flags are set from every tile under the footprint. They are read only to
            // refine the two flat-land messages below.
            bool doesAnyCellTouchWater = false;
            bool doesAnyCellTouchStone = false;
            bool doesAnyCellTouchTrees = false;

            building.ForEachTileInBounds((x, z, c) =>
            {
                if (c.Type == ResourceType.Water)
                {
                    doesAnyCellTouchWater = true;
                }
                // A tile counts as having trees if it holds trees or if the tree system still has
                // animated trees on it.
                if (c.TreeAmount > 0 || TreeSystem.inst.AnimCount(c) > 0)
                {
                    doesAnyCellTouchTrees = true;
                }
                // Any tile with a non-empty model list counts as blocked by stone.
                if (c.Models is object && c.Models.Count > 0)
                {
                    doesAnyCellTouchStone = true;
                }
            });


            // The cell lookup uses only the building's transform position, not the whole
            // footprint.
            Cell cell = World.inst.GetCellData(building.transform.position);
            // Cleared every frame, so a Valid result, or any result without a case below, leaves
            // the text empty and the rule panel hidden.
            ruleTextUI.text = string.Empty;

            if (cell == null)
            {
                // Returns before the validation check and before the final rule-panel toggle, so
                // that panel keeps whatever active state it had from an earlier frame.
                ruleTextUI.text = I2.Loc.ScriptLocalization.OutOfBounds;
                return;
            }

            PlacementValidationResult result = GameUI.inst.CurrPlacementMode.CanPlace();

            switch (result)
            {
                case PlacementValidationResult.OutsideOfTerritory:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVROutsideOfTerritory;
                    // While the player has no road on their landmass, a road placed outside the
                    // territory gets the first-road hint instead of the general territory message.
                    if (!Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("road") && building.GetComponent<Road>() != null)
                    {
                        ruleTextUI.text = I2.Loc.ScriptLocalization.PVRFirstRoadAdjacent;
                    }
                    break;
                case PlacementValidationResult.BridgeNotInWater:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRBridgesInWater;
                    break;
                case PlacementValidationResult.PierNotInWater:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRPierInWater;
                    break;
                case PlacementValidationResult.RoadNotOnLand:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRRoadNotOnLand;
                    break;
                case PlacementValidationResult.RoadCoverage:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRRoadsMustTouch;
                    break;
                case PlacementValidationResult.MustBeOnFertileLand:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRMustBeFertile;
                    break;
                case PlacementValidationResult.MustBeOnWaterOrClearLand:
                    // Later assignments win here: stones override trees, so a footprint with both
                    // shows the stone message.
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRMustBeFlatLand;

                    if (doesAnyCellTouchTrees)
                    {
                        ruleTextUI.text = I2.Loc.ScriptLocalization.PVRClearTreesFirst;
                    }

                    if (doesAnyCellTouchStone)
                    {
                        ruleTextUI.text = I2.Loc.ScriptLocalization.PVRBlockedByStones;
                    }

                    break;
                case PlacementValidationResult.MustBeOnFlatLand:
                    // Here the order is a priority: trees first, then stones, then water. Only the
                    // first matching condition replaces the flat-land message.
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRMustBeFlatLand;
                    if (doesAnyCellTouchTrees)
                    {
                        ruleTextUI.text = I2.Loc.ScriptLocalization.PVRClearTreesFirst;
                    }
                    else if (doesAnyCellTouchStone)
                    {
                        ruleTextUI.text = I2.Loc.ScriptLocalization.PVRBlockedByStones;
                    }
                    else if (doesAnyCellTouchWater)
                    {
                        ruleTextUI.text = I2.Loc.ScriptLocalization.PVRCannotBuildOnWater;
                    }
                    break;
                case PlacementValidationResult.ExistingStructure:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRBlockedByExistingStructure;
                    break;
                case PlacementValidationResult.ForesterNotNearTrees:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRForesterNearTrees;
                    break;
                case PlacementValidationResult.QuarryMustBeAdjacentToStone:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRQuarryNearStone;
                    break;
                case PlacementValidationResult.IronMineMustBeAdjacentToIron:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRIronNearStone;
                    break;
                case PlacementValidationResult.OnlyStackOnCastleBlocks:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVROnlyStackOnCastleBlocks;
                    break;
                case PlacementValidationResult.ForesterTooCloseToForester:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRForesterTooClose;
                    break;
                case PlacementValidationResult.MustBeUpAgainstRock:
                    // Shares its message with the quarry-near-stone case.
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRQuarryNearStone;
                    break;
                case PlacementValidationResult.TooManyIronMines:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRTooManyIronMines;
                    break;
                case PlacementValidationResult.TooManyQuarries:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRTooManyQuarries;
                    break;
                case PlacementValidationResult.CastleBlockNoSupport:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRCastleBlockSupport;
                    break;
                case PlacementValidationResult.QuarryMustFaceRock:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRQuarryOrientation;
                    break;
                case PlacementValidationResult.IronMineMustFaceRock:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRIronMineOrientation;
                    break;
                case PlacementValidationResult.CastleBlocksNotLikeType:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRCastleBlocksOfLikeType;
                    break;
                case PlacementValidationResult.NoriaBaseOnLand:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRNoriaBaseOnLand;
                    break;
                case PlacementValidationResult.NoriaTooCloseToExisting:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRNoriaTooCloseToExisting;
                    break;
                case PlacementValidationResult.NoriaWheelOnWater:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRNoriaWheelOnWater;
                    break;
                case PlacementValidationResult.NoriaWheelOnFreshWater:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRNoriaWheelOnFreshWater;
                    break;
                case PlacementValidationResult.MustBeOnShallowWater:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRCannotBuildOnDeepWater;
                    break;
                case PlacementValidationResult.WoodCastleWallLimit:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRWoodCastleWallLimit;
                    break;
                case PlacementValidationResult.WellOnGround:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRWellOnGround;
                    break;
                case PlacementValidationResult.BadStartingArea:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRBadStartingArea;
                    break;
                case PlacementValidationResult.DockNearWater:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRDockNearWater;
                    break;
                case PlacementValidationResult.ShipNotInWater:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRShipsInWater;
                    break;
                case PlacementValidationResult.MustBeOnCorrectLandMass:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRWrongIsland;
                    break;
                case PlacementValidationResult.BuildAnOutpostOnUnclaimedLand:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRBuildAnOutpostOnUnclaimedLand;
                    break;
                case PlacementValidationResult.OneOutpostPerLandmass:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVROneOutpostPerLandmass;
                    break;
                case PlacementValidationResult.CannotBuildOnWater:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRCannotBuildOnWater;
                    break;
                case PlacementValidationResult.TooCloseToWolves:
                    ruleTextUI.text = I2.Loc.ScriptLocalization.PVRTooCloseToWolves;
                    break;
                case PlacementValidationResult.Valid:
                    break;
                default:
                    break;
            }


            // The rule panel shows only when some case above set a message.
            buildRuleParent.gameObject.SetActive(ruleTextUI.text != string.Empty);
        }
        else
        {
            buildCostParent.gameObject.SetActive(false);
            buildRuleParent.gameObject.SetActive(false);
            buildDescParent.gameObject.SetActive(false);


            // The VR line is null-checked only on this path; it is turned off whenever no building
            // is hovered.
            if (VRLine != null)
            {
                VRLine.gameObject.SetActive(false);
            }
        }
    }


}
