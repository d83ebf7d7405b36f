/*
 * Exposes a block of translation terms as static string properties. Each getter forwards one fixed
 * key to LocalizationManager.GetTranslation and returns the result as is. The class is partial, so
 * these members join others declared under the same ScriptLocalization name, and callers reach
 * each term through one static surface. Nothing is cached or stored: each property read makes a
 * new lookup, so this code needs no call order or setup step. The properties appear in ordinal
 * order of their key strings, and each property name is its key with every space turned into an
 * underscore.
 */
using System;

namespace I2.Loc
{
  public static partial class ScriptLocalization
  {
    /// <summary>
    /// Each getter in this file follows this pattern: a string literal key plus the same six
    /// trailing arguments (true, 0, true, false, null, null). The key is a literal inside the
    /// getter, so the compiler cannot check it against the term table. A mistyped key still
    /// compiles, and the mismatch surfaces at lookup time rather than at build time.
    /// </summary>
    public static string StoneInfoTitle
    {
      get
      {
        // Returns GetTranslation's result directly, with no fallback, trimming or null check here.
        // Whatever the manager yields for a term reaches the caller unchanged. For example, two
        // reads of StoneInfoTitle make two separate calls with the key StoneInfoTitle, because
        // nothing from the first call is kept.
        return LocalizationManager.GetTranslation("StoneInfoTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The Tavern terms sit together because ordinal sorting of the keys groups shared prefixes.
    /// TavernBaseHappiness precedes TavernExplanationConsumes because B orders before E. A new
    /// Tavern key inserted at its sorted position keeps the group contiguous.
    /// </summary>
    public static string TavernBaseHappiness
    {
      get
      {
        return LocalizationManager.GetTranslation("TavernBaseHappiness", true, 0, true, false, null, null);
      }
    }

    public static string TavernExplanationConsumes
    {
      get
      {
        return LocalizationManager.GetTranslation("TavernExplanationConsumes", true, 0, true, false, null, null);
      }
    }

    public static string TavernMasterBrewers
    {
      get
      {
        return LocalizationManager.GetTranslation("TavernMasterBrewers", true, 0, true, false, null, null);
      }
    }

    public static string TavernNoFood
    {
      get
      {
        return LocalizationManager.GetTranslation("TavernNoFood", true, 0, true, false, null, null);
      }
    }

    public static string TavernTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("TavernTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// TaxCollectionRate and TaxCollectionRateWarning are separate keys even though one is a prefix
    /// of the other. Each getter passes its full literal, so they are two distinct lookups. Ordinal
    /// order places the shorter key first.
    /// </summary>
    public static string TaxCollectionRate
    {
      get
      {
        return LocalizationManager.GetTranslation("TaxCollectionRate", true, 0, true, false, null, null);
      }
    }

    public static string TaxCollectionRateWarning
    {
      get
      {
        return LocalizationManager.GetTranslation("TaxCollectionRateWarning", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// This is the first term here whose key contains spaces: the key is "Terrain Generation Seed",
    /// while the property name replaces each space with an underscore because a C# identifier
    /// cannot hold a space. Renaming the property leaves the lookup untouched; editing the literal
    /// changes which term is fetched.
    /// </summary>
    public static string Terrain_Generation_Seed
    {
      get
      {
        return LocalizationManager.GetTranslation("Terrain Generation Seed", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The same space-to-underscore mapping applies to a longer, sentence-like key. The literal
    /// keeps the key's capitalization exactly, and the property name mirrors it word for word.
    /// </summary>
    public static string Thanks_for_playing_Kingdoms_and_Castles
    {
      get
      {
        return LocalizationManager.GetTranslation("Thanks for playing Kingdoms and Castles", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The six keys that begin with "The" plus a space sort ahead of TheWitch. A space (0x20)
    /// orders before any letter, which is why these spaced keys come first in this stretch.
    /// </summary>
    public static string The_Brave_Knights
    {
      get
      {
        return LocalizationManager.GetTranslation("The Brave Knights", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The two Esteemed keys match up to the space before Lords or Princes. L orders before P, so
    /// the Lords and Ladies term comes first.
    /// </summary>
    public static string The_Esteemed_Lords_and_Ladies
    {
      get
      {
        return LocalizationManager.GetTranslation("The Esteemed Lords and Ladies", true, 0, true, false, null, null);
      }
    }

    public static string The_Esteemed_Princes_and_Princesses
    {
      get
      {
        return LocalizationManager.GetTranslation("The Esteemed Princes and Princesses", true, 0, true, false, null, null);
      }
    }

    public static string The_High_Kings
    {
      get
      {
        return LocalizationManager.GetTranslation("The High Kings", true, 0, true, false, null, null);
      }
    }

    public static string The_Noble_Nobles
    {
      get
      {
        return LocalizationManager.GetTranslation("The Noble Nobles", true, 0, true, false, null, null);
      }
    }

    public static string The_Wise_Merchants
    {
      get
      {
        return LocalizationManager.GetTranslation("The Wise Merchants", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// TheWitch has no space in its key, so its property name and key are identical. Compare
    /// The_Wise_Merchants just above, where the space after The makes the key sort earlier despite
    /// the shared letters.
    /// </summary>
    public static string TheWitch
    {
      get
      {
        return LocalizationManager.GetTranslation("TheWitch", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// ThroneRoomTaxRate sorts after TheWitch because their third characters are e and r, and e
    /// comes first. By the same comparison, the earlier keys starting with Thanks come before The,
    /// since a orders before e.
    /// </summary>
    public static string ThroneRoomTaxRate
    {
      get
      {
        return LocalizationManager.GetTranslation("ThroneRoomTaxRate", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The TileInfo group runs through the WolfDen terms. Entries are ordered by the letters after
    /// the shared TileInfo prefix, so Cancel precedes Chop because a comes before h.
    /// </summary>
    public static string TileInfoBarren
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoBarren", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoCancel
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoCancel", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoChop
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoChop", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoDeepWater
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoDeepWater", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// TileInfoDeepWaterOnlyShips directly follows TileInfoDeepWater, the key it extends. Ordinal
    /// order puts a key before any longer key that begins with it.
    /// </summary>
    public static string TileInfoDeepWaterOnlyShips
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoDeepWaterOnlyShips", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoEmptyCave
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoEmptyCave", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoFertile
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoFertile", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoForest
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoForest", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoIron
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoIron", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoIrrigated
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoIrrigated", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoNeedKeepToChop
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoNeedKeepToChop", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoPossibleFarms
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoPossibleFarms", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoSaltWater
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoSaltWater", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoStone
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoStone", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// TileInfoUnusableStone comes after TileInfoStone because S precedes U. The two stone-related
    /// keys stay apart, since the grouping follows spelling, not meaning.
    /// </summary>
    public static string TileInfoUnusableStone
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoUnusableStone", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoVeryFertile
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoVeryFertile", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoWater
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoWater", true, 0, true, false, null, null);
      }
    }

    public static string TileInfoWolfDen
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoWolfDen", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// TileInfoWolfDenDetail is a longer key that starts with TileInfoWolfDen. It is a separate
    /// lookup, placed immediately after the shorter key.
    /// </summary>
    public static string TileInfoWolfDenDetail
    {
      get
      {
        return LocalizationManager.GetTranslation("TileInfoWolfDenDetail", true, 0, true, false, null, null);
      }
    }

    public static string ToolInfoDetails
    {
      get
      {
        return LocalizationManager.GetTranslation("ToolInfoDetails", true, 0, true, false, null, null);
      }
    }

    public static string ToolInfoTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("ToolInfoTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// This key spells ToolTip with a capital second T, unlike the Tooltip keys that follow.
    /// Ordinal order puts uppercase T (0x54) before lowercase t (0x74), which separates it from
    /// that group. The literal must keep its exact casing, since it is the string passed to the
    /// lookup; UnlockBuildButtonTooltipTreasureRoom further down uses the lowercase form.
    /// </summary>
    public static string ToolTipBuildTreasureRoom
    {
      get
      {
        return LocalizationManager.GetTranslation("ToolTipBuildTreasureRoom", true, 0, true, false, null, null);
      }
    }

    public static string TooltipTimeButtonPause
    {
      get
      {
        return LocalizationManager.GetTranslation("TooltipTimeButtonPause", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The time-button speed keys are numbered 1 to 3. With single digits, their ordinal order
    /// matches numeric order, unlike the VillagerThought series further down. Pause precedes them
    /// because P orders before S.
    /// </summary>
    public static string TooltipTimeButtonSpeed1
    {
      get
      {
        return LocalizationManager.GetTranslation("TooltipTimeButtonSpeed1", true, 0, true, false, null, null);
      }
    }

    public static string TooltipTimeButtonSpeed2
    {
      get
      {
        return LocalizationManager.GetTranslation("TooltipTimeButtonSpeed2", true, 0, true, false, null, null);
      }
    }

    public static string TooltipTimeButtonSpeed3
    {
      get
      {
        return LocalizationManager.GetTranslation("TooltipTimeButtonSpeed3", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// TooltipWorkerUIDemolish closes the Tooltip group, because W orders after the T of
    /// TimeButton.
    /// </summary>
    public static string TooltipWorkerUIDemolish
    {
      get
      {
        return LocalizationManager.GetTranslation("TooltipWorkerUIDemolish", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// Total precedes TotalChangeLastYear as its prefix. Both come before Town because t orders
    /// before w at the third character.
    /// </summary>
    public static string Total
    {
      get
      {
        return LocalizationManager.GetTranslation("Total", true, 0, true, false, null, null);
      }
    }

    public static string TotalChangeLastYear
    {
      get
      {
        return LocalizationManager.GetTranslation("TotalChangeLastYear", true, 0, true, false, null, null);
      }
    }

    public static string Town
    {
      get
      {
        return LocalizationManager.GetTranslation("Town", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The TownName keys follow Town for the same prefix reason. The Decree variants precede the
    /// KingDecree and LevelUp ones because D orders before K and L.
    /// </summary>
    public static string TownNameDecreeUntitledCity
    {
      get
      {
        return LocalizationManager.GetTranslation("TownNameDecreeUntitledCity", true, 0, true, false, null, null);
      }
    }

    public static string TownNameKingDecree
    {
      get
      {
        return LocalizationManager.GetTranslation("TownNameKingDecree", true, 0, true, false, null, null);
      }
    }

    public static string TownNameLevelUp
    {
      get
      {
        return LocalizationManager.GetTranslation("TownNameLevelUp", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// TownNameLevelUpUntitledCity extends the TownNameLevelUp key above and is looked up
    /// separately, with its own full literal. The TownSquare keys follow because S orders after N.
    /// </summary>
    public static string TownNameLevelUpUntitledCity
    {
      get
      {
        return LocalizationManager.GetTranslation("TownNameLevelUpUntitledCity", true, 0, true, false, null, null);
      }
    }

    public static string TownSquareFestival
    {
      get
      {
        return LocalizationManager.GetTranslation("TownSquareFestival", true, 0, true, false, null, null);
      }
    }

    public static string TownSquareHappinessMod
    {
      get
      {
        return LocalizationManager.GetTranslation("TownSquareHappinessMod", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// Train New Hero and Train Soldier contain spaces and map to underscored names. They precede
    /// Training because the space after Train orders before the letter i.
    /// </summary>
    public static string Train_New_Hero
    {
      get
      {
        return LocalizationManager.GetTranslation("Train New Hero", true, 0, true, false, null, null);
      }
    }

    public static string Train_Soldier
    {
      get
      {
        return LocalizationManager.GetTranslation("Train Soldier", true, 0, true, false, null, null);
      }
    }

    public static string Training
    {
      get
      {
        return LocalizationManager.GetTranslation("Training", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// TranslationCreditsTitle lands between Training and the TransportShip keys. After Tra, i
    /// orders before n; after Trans, l orders before p.
    /// </summary>
    public static string TranslationCreditsTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("TranslationCreditsTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The TransportShip keys form one alphabetic run from Destroy to WhenDone. Each getter is
    /// independent, so adding or removing one does not affect the others.
    /// </summary>
    public static string TransportShipDestroy
    {
      get
      {
        return LocalizationManager.GetTranslation("TransportShipDestroy", true, 0, true, false, null, null);
      }
    }

    public static string TransportShipHelp
    {
      get
      {
        return LocalizationManager.GetTranslation("TransportShipHelp", true, 0, true, false, null, null);
      }
    }

    public static string TransportShipPaused
    {
      get
      {
        return LocalizationManager.GetTranslation("TransportShipPaused", true, 0, true, false, null, null);
      }
    }

    public static string TransportShipRepeat
    {
      get
      {
        return LocalizationManager.GetTranslation("TransportShipRepeat", true, 0, true, false, null, null);
      }
    }

    public static string TransportShipSailing
    {
      get
      {
        return LocalizationManager.GetTranslation("TransportShipSailing", true, 0, true, false, null, null);
      }
    }

    public static string TransportShipStop
    {
      get
      {
        return LocalizationManager.GetTranslation("TransportShipStop", true, 0, true, false, null, null);
      }
    }

    public static string TransportShipViewHold
    {
      get
      {
        return LocalizationManager.GetTranslation("TransportShipViewHold", true, 0, true, false, null, null);
      }
    }

    public static string TransportShipWhenDone
    {
      get
      {
        return LocalizationManager.GetTranslation("TransportShipWhenDone", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The three Twitch keys contain spaces, mapped to underscores in the property names. Handle
    /// precedes the Viewer keys because H orders before V, and Participation precedes Results.
    /// </summary>
    public static string Twitch_Handle
    {
      get
      {
        return LocalizationManager.GetTranslation("Twitch Handle", true, 0, true, false, null, null);
      }
    }

    public static string Twitch_Viewer_Participation
    {
      get
      {
        return LocalizationManager.GetTranslation("Twitch Viewer Participation", true, 0, true, false, null, null);
      }
    }

    public static string Twitch_Viewer_Results
    {
      get
      {
        return LocalizationManager.GetTranslation("Twitch Viewer Results", true, 0, true, false, null, null);
      }
    }

    public static string UIScale
    {
      get
      {
        return LocalizationManager.GetTranslation("UIScale", true, 0, true, false, null, null);
      }
    }

    public static string UnlockBuildButtonTooltip
    {
      get
      {
        return LocalizationManager.GetTranslation("UnlockBuildButtonTooltip", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The Path and TreasureRoom variants extend UnlockBuildButtonTooltip and are distinct keys.
    /// The shared stem is written out in full in each literal, not built at run time.
    /// </summary>
    public static string UnlockBuildButtonTooltipPath
    {
      get
      {
        return LocalizationManager.GetTranslation("UnlockBuildButtonTooltipPath", true, 0, true, false, null, null);
      }
    }

    public static string UnlockBuildButtonTooltipTreasureRoom
    {
      get
      {
        return LocalizationManager.GetTranslation("UnlockBuildButtonTooltipTreasureRoom", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// Username follows the Unlock keys because s orders after n at the second character.
    /// </summary>
    public static string Username
    {
      get
      {
        return LocalizationManager.GetTranslation("Username", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// V_Sync maps the single space in its key to one underscore. The space also makes it the first
    /// V key, ahead of VIKINGS INVADING, because a space orders before I.
    /// </summary>
    public static string V_Sync
    {
      get
      {
        return LocalizationManager.GetTranslation("V Sync", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// This all-capital key sorts ahead of Version because uppercase I (0x49) orders before
    /// lowercase e (0x65). Version precedes View because e orders before i.
    /// </summary>
    public static string VIKINGS_INVADING
    {
      get
      {
        return LocalizationManager.GetTranslation("VIKINGS INVADING", true, 0, true, false, null, null);
      }
    }

    public static string Version
    {
      get
      {
        return LocalizationManager.GetTranslation("Version", true, 0, true, false, null, null);
      }
    }

    public static string View
    {
      get
      {
        return LocalizationManager.GetTranslation("View", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// VikingDragonTimer follows View because e orders before k after Vi. VikingShip follows it
    /// because D orders before S.
    /// </summary>
    public static string VikingDragonTimer
    {
      get
      {
        return LocalizationManager.GetTranslation("VikingDragonTimer", true, 0, true, false, null, null);
      }
    }

    public static string VikingShip
    {
      get
      {
        return LocalizationManager.GetTranslation("VikingShip", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The Villager status keys (Homeless, Hungry, ListHOH, Sick, Starving) precede the
    /// VillagerThought series, because each letter after Villager orders before T. Homeless
    /// precedes Hungry because o orders before u.
    /// </summary>
    public static string VillagerHomeless
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerHomeless", true, 0, true, false, null, null);
      }
    }

    public static string VillagerHungry
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerHungry", true, 0, true, false, null, null);
      }
    }

    public static string VillagerListHOH
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerListHOH", true, 0, true, false, null, null);
      }
    }

    public static string VillagerSick
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerSick", true, 0, true, false, null, null);
      }
    }

    public static string VillagerStarving
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerStarving", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// This opens a series numbered 1 to 25 whose keys sort as text, not as numbers: 1, 10 through
    /// 19, 2, 20 through 25, then 3 through 9. For example, the second property in the run is
    /// Dragon10, not Dragon2, so source position does not follow the number.
    /// </summary>
    public static string VillagerThoughtDragon1
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon1", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon10
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon10", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon11
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon11", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon12
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon12", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon13
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon13", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon14
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon14", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon15
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon15", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon16
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon16", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon17
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon17", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon18
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon18", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon19
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon19", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// Dragon2 appears after Dragon19 because the first digit after Dragon decides, and 2 orders
    /// after 1. The shorter key Dragon2 then precedes Dragon20.
    /// </summary>
    public static string VillagerThoughtDragon2
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon2", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon20
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon20", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon21
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon21", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon22
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon22", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon23
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon23", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon24
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon24", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon25
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon25", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// Dragon3 follows Dragon25 for the same reason: the first digit decides, and 3 orders after 2.
    /// From here to Dragon9, the single-digit keys run in numeric order.
    /// </summary>
    public static string VillagerThoughtDragon3
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon3", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon4
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon4", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon5
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon5", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon6
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon6", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon7
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon7", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtDragon8
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon8", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// Dragon9 closes the 25-property Dragon run. The Normal run that follows sorts after it
    /// because N orders after D.
    /// </summary>
    public static string VillagerThoughtDragon9
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtDragon9", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// This opens a 14-property series in text order: 1, 10 through 14, then 2 through 9. Traced
    /// the same way, a Normal15 key would sort between Normal14 and Normal2.
    /// </summary>
    public static string VillagerThoughtNormal1
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal1", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal10
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal10", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal11
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal11", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal12
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal12", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal13
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal13", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal14
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal14", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// Normal2 follows Normal14 because the comparison reaches the first digit, and 2 orders after
    /// 1.
    /// </summary>
    public static string VillagerThoughtNormal2
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal2", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal3
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal3", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal4
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal4", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal5
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal5", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal6
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal6", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal7
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal7", true, 0, true, false, null, null);
      }
    }

    public static string VillagerThoughtNormal8
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal8", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// Normal9 ends the series. The Vintar key after it sorts later because n orders after l at the
    /// third character.
    /// </summary>
    public static string VillagerThoughtNormal9
    {
      get
      {
        return LocalizationManager.GetTranslation("VillagerThoughtNormal9", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// This property name has two underscores because its key has two consecutive spaces. Each
    /// space maps to one underscore, so the name mirrors the key character for character.
    /// </summary>
    public static string Vintar__hard
    {
      get
      {
        // The doubled space in this literal is part of the key passed to GetTranslation.
        // Collapsing it to one space would send a different string to the lookup.
        return LocalizationManager.GetTranslation("Vintar  hard", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The Votable keys come in Description and Title pairs. Within each pair, Description sorts
    /// first because D orders before T. The pairs are ordered by the stem between Votable and the
    /// suffix.
    /// </summary>
    public static string VotableBetterBarracksTrainingDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterBarracksTrainingDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterBarracksTrainingTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterBarracksTrainingTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterBlacksmithsDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterBlacksmithsDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterBlacksmithsTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterBlacksmithsTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterCharcoalMakersDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterCharcoalMakersDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterCharcoalMakersTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterCharcoalMakersTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterCropYieldDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterCropYieldDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterCropYieldTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterCropYieldTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterMinesDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterMinesDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterMinesTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterMinesTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterQuarryDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterQuarryDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableBetterQuarryTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBetterQuarryTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// BuildingCostsReduced follows the Better stems because, after their shared B, u orders after
    /// e.
    /// </summary>
    public static string VotableBuildingCostsReducedDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBuildingCostsReducedDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableBuildingCostsReducedTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableBuildingCostsReducedTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// CharcoalAccident follows BuildingCostsReduced because C orders after B. Each of its two
    /// literals names the stem in full.
    /// </summary>
    public static string VotableCharcoalAccidentDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableCharcoalAccidentDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableCharcoalAccidentTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableCharcoalAccidentTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableDestroyAnUnusableStoneDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableDestroyAnUnusableStoneDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableDestroyAnUnusableStoneTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableDestroyAnUnusableStoneTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// DragonSmite precedes DragonStorm because, after the shared S, m orders before t.
    /// </summary>
    public static string VotableDragonSmiteDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableDragonSmiteDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableDragonSmiteTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableDragonSmiteTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableDragonStormDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableDragonStormDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableDragonStormTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableDragonStormTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// FastChopping and FastVillagers precede FasterAttackSpeed because the uppercase C and V after
    /// Fast order before lowercase e. Ordinal comparison treats case this way throughout the file.
    /// </summary>
    public static string VotableFastChoppingDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFastChoppingDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableFastChoppingTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFastChoppingTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableFastVillagersDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFastVillagersDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableFastVillagersTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFastVillagersTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableFasterAttackSpeedDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFasterAttackSpeedDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableFasterAttackSpeedTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFasterAttackSpeedTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableFeedEveryoneInstantlyDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFeedEveryoneInstantlyDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableFeedEveryoneInstantlyTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFeedEveryoneInstantlyTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableFreeBuildingDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFreeBuildingDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableFreeBuildingTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableFreeBuildingTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableGrandFestivalDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableGrandFestivalDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableGrandFestivalTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableGrandFestivalTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The Instant attack pairs run dragon first, then viking, because D orders before V. Each pair
    /// keeps its own Description and Title literals.
    /// </summary>
    public static string VotableInstantDragonAttackDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableInstantDragonAttackDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableInstantDragonAttackTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableInstantDragonAttackTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableInstantVikingAttackDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableInstantVikingAttackDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableInstantVikingAttackTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableInstantVikingAttackTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableLightningStormDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableLightningStormDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableLightningStormTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableLightningStormTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// NormalPlague precedes OgreBlitz and PlagueCure because N orders before O and P. The two
    /// plague-related pairs stay apart because sorting follows spelling.
    /// </summary>
    public static string VotableNormalPlagueDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableNormalPlagueDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableNormalPlagueTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableNormalPlagueTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableOgreBlitzDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableOgreBlitzDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableOgreBlitzTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableOgreBlitzTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotablePlagueCureDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotablePlagueCureDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotablePlagueCureTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotablePlagueCureTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotablePopulationBoostDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotablePopulationBoostDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotablePopulationBoostTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotablePopulationBoostTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableRatsEatFoodDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableRatsEatFoodDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableRatsEatFoodTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableRatsEatFoodTitle", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// The ResourceGift pairs run Armament, Charcoal, Iron, Stone, Tools. Each resource has its own
    /// two keys, so adding a resource takes two getters with matching literals.
    /// </summary>
    public static string VotableResourceGiftArmamentDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftArmamentDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableResourceGiftArmamentTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftArmamentTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableResourceGiftCharcoalDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftCharcoalDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableResourceGiftCharcoalTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftCharcoalTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableResourceGiftIronDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftIronDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableResourceGiftIronTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftIronTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableResourceGiftStoneDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftStoneDescription", true, 0, true, false, null, null);
      }
    }

    public static string VotableResourceGiftStoneTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftStoneTitle", true, 0, true, false, null, null);
      }
    }

    public static string VotableResourceGiftToolsDescription
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftToolsDescription", true, 0, true, false, null, null);
      }
    }

    /// <summary>
    /// This is the last term in the ordinal run; it follows ToolsDescription because D orders
    /// before T. Like each getter before it, it stores nothing and repeats the lookup on every
    /// read.
    /// </summary>
    public static string VotableResourceGiftToolsTitle
    {
      get
      {
        return LocalizationManager.GetTranslation("VotableResourceGiftToolsTitle", true, 0, true, false, null, null);
      }
    }
  }
}
