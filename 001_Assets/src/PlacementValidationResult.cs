/// <summary>
/// Results of a placement check: Valid is declared first, so it is value 0 and the enum's default,
/// and the remaining members name rule-specific results covering territory, overlap, terrain and
/// water, adjacency to rock, stone or iron, per-type limits, castle block stacking and island
/// ownership.
/// </summary>
public enum PlacementValidationResult {
    Valid,

    OutsideOfTerritory,
    ExistingStructure,
    BridgeNotInWater,
    PierNotInWater,
    RoadNotOnLand,
    RoadCoverage,
    ForesterNotNearTrees,
    QuarryMustBeAdjacentToStone,
    MustBeOnFlatLand,
    MustBeOnFertileLand,
    OnlyStackOnCastleBlocks,
    IronMineMustBeAdjacentToIron,
    ForesterTooCloseToForester,
    MustBeUpAgainstRock,
    TooManyQuarries,
    TooManyIronMines,
    CastleBlockNoSupport,
    QuarryMustFaceRock,
    IronMineMustFaceRock,
    CastleBlocksNotLikeType,
    NoriaBaseOnLand,
    NoriaWheelOnWater,
    WoodCastleWallLimit,
    NoriaTooCloseToExisting,
    NoriaWheelOnFreshWater,
    MustBeOnShallowWater,
    WellOnGround,
    BadStartingArea,
    DockNearWater,
    ShipNotInWater,
    MustBeOnWaterOrClearLand,
    MustBeOnCorrectLandMass,
    BuildAnOutpostOnUnclaimedLand,
    OneOutpostPerLandmass,
    CannotBuildOnWater,
    TooCloseToWolves,
    CannotBuildOnOthersIsland
}
