/*
 * Exposes a fixed list of localized strings as static read-only properties, each passing one
 * hard-coded term key to LocalizationManager.GetTranslation and returning the result unchanged.
 * Nothing is stored here, so every read runs a new lookup, and a caller that keeps the returned
 * string keeps the text from that one read. Each property name is its key with the spaces turned
 * into underscores. The entries run in ordinal order of their keys. From largefountain on, each
 * building id has a Description, FriendlyName and ThoughtOnBuilt term, and the remaining entries
 * are single terms.
 */
namespace I2.Loc {
	public static partial class ScriptLocalization {
		/// <summary>
		/// The key is "Building", the building id and a field name joined by single spaces, so
		/// "Building keep FriendlyName" maps to Building_keep_FriendlyName. Only the string literal
		/// reaches the lookup: renaming the property leaves the term it reads unchanged, while
		/// editing the literal makes it read a different term.
		/// </summary>
		public static string Building_keep_FriendlyName { get { return LocalizationManager.GetTranslation("Building keep FriendlyName"); } }
		/// <summary>
		/// The getter holds no cached value, so reading this property inside a loop repeats the
		/// GetTranslation call on every pass. A caller that wants a single lookup has to store the
		/// returned string itself.
		/// </summary>
		public static string Building_keep_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building keep ThoughtOnBuilt"); } }
		/// <summary>
		/// Within one building id the fields sort as Description, FriendlyName, ThoughtOnBuilt,
		/// because their first letters D, F and T are in ordinal order. Every triple below keeps
		/// that order.
		/// </summary>
		public static string Building_largefountain_Description { get { return LocalizationManager.GetTranslation("Building largefountain Description"); } }
		public static string Building_largefountain_FriendlyName { get { return LocalizationManager.GetTranslation("Building largefountain FriendlyName"); } }
		public static string Building_largefountain_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building largefountain ThoughtOnBuilt"); } }
		/// <summary>
		/// Sorting uses the whole key, so largegranary sits here while smallgranary sits under the
		/// "s" ids much further down. To find a term, search by its full key rather than by
		/// building type.
		/// </summary>
		public static string Building_largegranary_Description { get { return LocalizationManager.GetTranslation("Building largegranary Description"); } }
		public static string Building_largegranary_FriendlyName { get { return LocalizationManager.GetTranslation("Building largegranary FriendlyName"); } }
		public static string Building_largegranary_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building largegranary ThoughtOnBuilt"); } }
		/// <summary>
		/// After the shared "large" prefix, 'h' sorts before 's', so "Building largehouse ..."
		/// comes before "Building largestockpile ...".
		/// </summary>
		public static string Building_largehouse_Description { get { return LocalizationManager.GetTranslation("Building largehouse Description"); } }
		public static string Building_largehouse_FriendlyName { get { return LocalizationManager.GetTranslation("Building largehouse FriendlyName"); } }
		public static string Building_largehouse_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building largehouse ThoughtOnBuilt"); } }
		/// <summary>
		/// largestockpile precedes library because, after the common 'l', 'a' sorts before 'i'.
		/// </summary>
		public static string Building_largestockpile_Description { get { return LocalizationManager.GetTranslation("Building largestockpile Description"); } }
		public static string Building_largestockpile_FriendlyName { get { return LocalizationManager.GetTranslation("Building largestockpile FriendlyName"); } }
		public static string Building_largestockpile_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building largestockpile ThoughtOnBuilt"); } }
		public static string Building_library_Description { get { return LocalizationManager.GetTranslation("Building library Description"); } }
		public static string Building_library_FriendlyName { get { return LocalizationManager.GetTranslation("Building library FriendlyName"); } }
		public static string Building_library_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building library ThoughtOnBuilt"); } }
		/// <summary>
		/// "manorhouse" and "market" share "ma", and the third characters 'n' and 'r' decide the
		/// order.
		/// </summary>
		public static string Building_manorhouse_Description { get { return LocalizationManager.GetTranslation("Building manorhouse Description"); } }
		public static string Building_manorhouse_FriendlyName { get { return LocalizationManager.GetTranslation("Building manorhouse FriendlyName"); } }
		public static string Building_manorhouse_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building manorhouse ThoughtOnBuilt"); } }
		public static string Building_market_Description { get { return LocalizationManager.GetTranslation("Building market Description"); } }
		public static string Building_market_FriendlyName { get { return LocalizationManager.GetTranslation("Building market FriendlyName"); } }
		public static string Building_market_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building market ThoughtOnBuilt"); } }
		/// <summary>
		/// Each moat key is written out in full rather than built from a shared id. A misspelled id
		/// in one literal therefore changes only that one lookup and leaves the other two fields of
		/// the same building as they are.
		/// </summary>
		public static string Building_moat_Description { get { return LocalizationManager.GetTranslation("Building moat Description"); } }
		public static string Building_moat_FriendlyName { get { return LocalizationManager.GetTranslation("Building moat FriendlyName"); } }
		public static string Building_moat_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building moat ThoughtOnBuilt"); } }
		/// <summary>
		/// C# identifiers are case-sensitive, so a reference to Building_Noria_Description would
		/// not bind to this property. The lower-case id is kept the same in both the property name
		/// and the key.
		/// </summary>
		public static string Building_noria_Description { get { return LocalizationManager.GetTranslation("Building noria Description"); } }
		public static string Building_noria_FriendlyName { get { return LocalizationManager.GetTranslation("Building noria FriendlyName"); } }
		public static string Building_noria_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building noria ThoughtOnBuilt"); } }
		/// <summary>
		/// orchard comes before outpost because "or" sorts before "ou".
		/// </summary>
		public static string Building_orchard_Description { get { return LocalizationManager.GetTranslation("Building orchard Description"); } }
		public static string Building_orchard_FriendlyName { get { return LocalizationManager.GetTranslation("Building orchard FriendlyName"); } }
		public static string Building_orchard_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building orchard ThoughtOnBuilt"); } }
		public static string Building_outpost_Description { get { return LocalizationManager.GetTranslation("Building outpost Description"); } }
		public static string Building_outpost_FriendlyName { get { return LocalizationManager.GetTranslation("Building outpost FriendlyName"); } }
		public static string Building_outpost_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building outpost ThoughtOnBuilt"); } }
		/// <summary>
		/// Each getter is a single expression with no branch or fallback. Whatever GetTranslation
		/// returns for this key, including for a term it cannot resolve, reaches the caller as is.
		/// </summary>
		public static string Building_pier_Description { get { return LocalizationManager.GetTranslation("Building pier Description"); } }
		public static string Building_pier_FriendlyName { get { return LocalizationManager.GetTranslation("Building pier FriendlyName"); } }
		public static string Building_pier_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building pier ThoughtOnBuilt"); } }
		public static string Building_quarry_Description { get { return LocalizationManager.GetTranslation("Building quarry Description"); } }
		public static string Building_quarry_FriendlyName { get { return LocalizationManager.GetTranslation("Building quarry FriendlyName"); } }
		public static string Building_quarry_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building quarry ThoughtOnBuilt"); } }
		/// <summary>
		/// reservoir comes before road because their second characters are 'e' and 'o'.
		/// </summary>
		public static string Building_reservoir_Description { get { return LocalizationManager.GetTranslation("Building reservoir Description"); } }
		public static string Building_reservoir_FriendlyName { get { return LocalizationManager.GetTranslation("Building reservoir FriendlyName"); } }
		public static string Building_reservoir_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building reservoir ThoughtOnBuilt"); } }
		/// <summary>
		/// Order follows the leading id, so road sits here while stoneroad, which only ends in
		/// "road", sits under 's' further down.
		/// </summary>
		public static string Building_road_Description { get { return LocalizationManager.GetTranslation("Building road Description"); } }
		public static string Building_road_FriendlyName { get { return LocalizationManager.GetTranslation("Building road FriendlyName"); } }
		public static string Building_road_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building road ThoughtOnBuilt"); } }
		/// <summary>
		/// rubble follows road because, after the 'r', 'o' sorts before 'u'.
		/// </summary>
		public static string Building_rubble_Description { get { return LocalizationManager.GetTranslation("Building rubble Description"); } }
		public static string Building_rubble_FriendlyName { get { return LocalizationManager.GetTranslation("Building rubble FriendlyName"); } }
		public static string Building_rubble_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building rubble ThoughtOnBuilt"); } }
		/// <summary>
		/// The small ids repeat the granary, house, stockpile order of the large ids, because after
		/// each shared prefix the rest of the id decides the order.
		/// </summary>
		public static string Building_smallgranary_Description { get { return LocalizationManager.GetTranslation("Building smallgranary Description"); } }
		public static string Building_smallgranary_FriendlyName { get { return LocalizationManager.GetTranslation("Building smallgranary FriendlyName"); } }
		public static string Building_smallgranary_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building smallgranary ThoughtOnBuilt"); } }
		public static string Building_smallhouse_Description { get { return LocalizationManager.GetTranslation("Building smallhouse Description"); } }
		public static string Building_smallhouse_FriendlyName { get { return LocalizationManager.GetTranslation("Building smallhouse FriendlyName"); } }
		public static string Building_smallhouse_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building smallhouse ThoughtOnBuilt"); } }
		public static string Building_smallstockpile_Description { get { return LocalizationManager.GetTranslation("Building smallstockpile Description"); } }
		public static string Building_smallstockpile_FriendlyName { get { return LocalizationManager.GetTranslation("Building smallstockpile FriendlyName"); } }
		public static string Building_smallstockpile_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building smallstockpile ThoughtOnBuilt"); } }
		/// <summary>
		/// This id keeps an underscore inside the key itself, so the name-to-key mapping is not
		/// reversible. Turning every underscore of Building_statue_..._Description back into a
		/// space would give a key with an extra space, not the literal used here.
		/// </summary>
		public static string Building_statue_barbara_Description { get { return LocalizationManager.GetTranslation("Building statue_barbara Description"); } }
		public static string Building_statue_barbara_FriendlyName { get { return LocalizationManager.GetTranslation("Building statue_barbara FriendlyName"); } }
		public static string Building_statue_barbara_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building statue_barbara ThoughtOnBuilt"); } }
		/// <summary>
		/// The two statue ids share "statue_" and are ordered by the character after the
		/// underscore. Both come before stonebridge because "sta" sorts before "sto".
		/// </summary>
		public static string Building_statue_levi_Description { get { return LocalizationManager.GetTranslation("Building statue_levi Description"); } }
		public static string Building_statue_levi_FriendlyName { get { return LocalizationManager.GetTranslation("Building statue_levi FriendlyName"); } }
		public static string Building_statue_levi_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building statue_levi ThoughtOnBuilt"); } }
		/// <summary>
		/// stonebridge precedes stoneroad because, after "stone", 'b' sorts before 'r'.
		/// </summary>
		public static string Building_stonebridge_Description { get { return LocalizationManager.GetTranslation("Building stonebridge Description"); } }
		public static string Building_stonebridge_FriendlyName { get { return LocalizationManager.GetTranslation("Building stonebridge FriendlyName"); } }
		public static string Building_stonebridge_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building stonebridge ThoughtOnBuilt"); } }
		public static string Building_stoneroad_Description { get { return LocalizationManager.GetTranslation("Building stoneroad Description"); } }
		public static string Building_stoneroad_FriendlyName { get { return LocalizationManager.GetTranslation("Building stoneroad FriendlyName"); } }
		public static string Building_stoneroad_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building stoneroad ThoughtOnBuilt"); } }
		/// <summary>
		/// tavern, throneroom, townsquare and transportship follow one another by their second
		/// characters: 'a', 'h', 'o', 'r'.
		/// </summary>
		public static string Building_tavern_Description { get { return LocalizationManager.GetTranslation("Building tavern Description"); } }
		public static string Building_tavern_FriendlyName { get { return LocalizationManager.GetTranslation("Building tavern FriendlyName"); } }
		public static string Building_tavern_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building tavern ThoughtOnBuilt"); } }
		public static string Building_throneroom_Description { get { return LocalizationManager.GetTranslation("Building throneroom Description"); } }
		public static string Building_throneroom_FriendlyName { get { return LocalizationManager.GetTranslation("Building throneroom FriendlyName"); } }
		public static string Building_throneroom_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building throneroom ThoughtOnBuilt"); } }
		public static string Building_townsquare_Description { get { return LocalizationManager.GetTranslation("Building townsquare Description"); } }
		public static string Building_townsquare_FriendlyName { get { return LocalizationManager.GetTranslation("Building townsquare FriendlyName"); } }
		public static string Building_townsquare_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building townsquare ThoughtOnBuilt"); } }
		/// <summary>
		/// transportship comes before trooptransportship because, after "tr", 'a' sorts before 'o'.
		/// The longer id is not placed next to it for sharing the word "transportship".
		/// </summary>
		public static string Building_transportship_Description { get { return LocalizationManager.GetTranslation("Building transportship Description"); } }
		public static string Building_transportship_FriendlyName { get { return LocalizationManager.GetTranslation("Building transportship FriendlyName"); } }
		public static string Building_transportship_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building transportship ThoughtOnBuilt"); } }
		public static string Building_trooptransportship_Description { get { return LocalizationManager.GetTranslation("Building trooptransportship Description"); } }
		public static string Building_trooptransportship_FriendlyName { get { return LocalizationManager.GetTranslation("Building trooptransportship FriendlyName"); } }
		public static string Building_trooptransportship_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building trooptransportship ThoughtOnBuilt"); } }
		/// <summary>
		/// well and windmill are ordered by their second characters, 'e' and 'i', and both come
		/// before the "wood" ids, whose second character is 'o'.
		/// </summary>
		public static string Building_well_Description { get { return LocalizationManager.GetTranslation("Building well Description"); } }
		public static string Building_well_FriendlyName { get { return LocalizationManager.GetTranslation("Building well FriendlyName"); } }
		public static string Building_well_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building well ThoughtOnBuilt"); } }
		public static string Building_windmill_Description { get { return LocalizationManager.GetTranslation("Building windmill Description"); } }
		public static string Building_windmill_FriendlyName { get { return LocalizationManager.GetTranslation("Building windmill FriendlyName"); } }
		public static string Building_windmill_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building windmill ThoughtOnBuilt"); } }
		/// <summary>
		/// woodcastleblock comes before woodengate because, after "wood", 'c' sorts before 'e'.
		/// </summary>
		public static string Building_woodcastleblock_Description { get { return LocalizationManager.GetTranslation("Building woodcastleblock Description"); } }
		public static string Building_woodcastleblock_FriendlyName { get { return LocalizationManager.GetTranslation("Building woodcastleblock FriendlyName"); } }
		public static string Building_woodcastleblock_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building woodcastleblock ThoughtOnBuilt"); } }
		/// <summary>
		/// woodengate is the last building id here. The next key, "Buy", follows every "Building"
		/// key because "Bui" sorts before "Buy".
		/// </summary>
		public static string Building_woodengate_Description { get { return LocalizationManager.GetTranslation("Building woodengate Description"); } }
		public static string Building_woodengate_FriendlyName { get { return LocalizationManager.GetTranslation("Building woodengate FriendlyName"); } }
		public static string Building_woodengate_ThoughtOnBuilt { get { return LocalizationManager.GetTranslation("Building woodengate ThoughtOnBuilt"); } }
		/// <summary>
		/// For a key with no spaces, the property name and the key are the same string.
		/// </summary>
		public static string Buy { get { return LocalizationManager.GetTranslation("Buy"); } }
		/// <summary>
		/// An all-caps key sits before "Camera Controls" because the order is ordinal: 'O' (0x4F)
		/// sorts before 'a' (0x61). A case-insensitive culture sort would put Camera first.
		/// </summary>
		public static string CONGRATULATIONS { get { return LocalizationManager.GetTranslation("CONGRATULATIONS"); } }
		/// <summary>
		/// The space in the key "Camera Controls" becomes an underscore in the name. It precedes
		/// Cancel because "Cam" sorts before "Can".
		/// </summary>
		public static string Camera_Controls { get { return LocalizationManager.GetTranslation("Camera Controls"); } }
		public static string Cancel { get { return LocalizationManager.GetTranslation("Cancel"); } }
		/// <summary>
		/// CannotTrainMore follows Cancel because "Canc" sorts before "Cann".
		/// </summary>
		public static string CannotTrainMore { get { return LocalizationManager.GetTranslation("CannotTrainMore"); } }
		/// <summary>
		/// A key that is a prefix of another sorts first, so Castle comes before CastleBlockLife.
		/// </summary>
		public static string Castle { get { return LocalizationManager.GetTranslation("Castle"); } }
		public static string CastleBlockLife { get { return LocalizationManager.GetTranslation("CastleBlockLife"); } }
		/// <summary>
		/// ChamberOfWarNoStaff precedes Change because "Cham" sorts before "Chan".
		/// </summary>
		public static string ChamberOfWarNoStaff { get { return LocalizationManager.GetTranslation("ChamberOfWarNoStaff"); } }
		public static string Change { get { return LocalizationManager.GetTranslation("Change"); } }
		/// <summary>
		/// Seven keys share the "Charcoal" prefix, and the Info pair comes before the Maker group.
		/// CharcoalInfoDesc precedes CharcoalInfoDetails because "Des" sorts before "Det".
		/// </summary>
		public static string CharcoalInfoDesc { get { return LocalizationManager.GetTranslation("CharcoalInfoDesc"); } }
		public static string CharcoalInfoDetails { get { return LocalizationManager.GetTranslation("CharcoalInfoDetails"); } }
		/// <summary>
		/// The five CharcoalMaker keys run Explanation, NoWood, OutputTitle, ProductionHalted,
		/// Title, in the order of their first differing letters E, N, O, P, T.
		/// </summary>
		public static string CharcoalMakerExplanation { get { return LocalizationManager.GetTranslation("CharcoalMakerExplanation"); } }
		public static string CharcoalMakerNoWood { get { return LocalizationManager.GetTranslation("CharcoalMakerNoWood"); } }
		public static string CharcoalMakerOutputTitle { get { return LocalizationManager.GetTranslation("CharcoalMakerOutputTitle"); } }
		public static string CharcoalMakerProductionHalted { get { return LocalizationManager.GetTranslation("CharcoalMakerProductionHalted"); } }
		public static string CharcoalMakerTitle { get { return LocalizationManager.GetTranslation("CharcoalMakerTitle"); } }
		/// <summary>
		/// "Choose Your Banner" comes before "Choose a land" because the uppercase 'Y' (0x59) sorts
		/// before the lowercase 'a' (0x61).
		/// </summary>
		public static string Choose_Your_Banner { get { return LocalizationManager.GetTranslation("Choose Your Banner"); } }
		public static string Choose_a_land { get { return LocalizationManager.GetTranslation("Choose a land"); } }
		/// <summary>
		/// "Choose a play mode" precedes "Choose a region for your kingdom" because the first
		/// differing characters are 'p' and 'r'.
		/// </summary>
		public static string Choose_a_play_mode { get { return LocalizationManager.GetTranslation("Choose a play mode"); } }
		public static string Choose_a_region_for_your_kingdom { get { return LocalizationManager.GetTranslation("Choose a region for your kingdom"); } }
		/// <summary>
		/// ChopButtonHotkeyTooltip follows all the "Choose" keys because, after "Cho", 'o' sorts
		/// before 'p'.
		/// </summary>
		public static string ChopButtonHotkeyTooltip { get { return LocalizationManager.GetTranslation("ChopButtonHotkeyTooltip"); } }
		/// <summary>
		/// The Church keys end with ThankYou, Tithe and Title: "Tha" sorts before "Tit", and "Tith"
		/// sorts before "Titl".
		/// </summary>
		public static string ChurchBaseHappiness { get { return LocalizationManager.GetTranslation("ChurchBaseHappiness"); } }
		public static string ChurchMasterPriests { get { return LocalizationManager.GetTranslation("ChurchMasterPriests"); } }
		public static string ChurchThankYou { get { return LocalizationManager.GetTranslation("ChurchThankYou"); } }
		public static string ChurchTithe { get { return LocalizationManager.GetTranslation("ChurchTithe"); } }
		public static string ChurchTitle { get { return LocalizationManager.GetTranslation("ChurchTitle"); } }
		/// <summary>
		/// City is a prefix of every following City key, so it sorts ahead of all of them.
		/// </summary>
		public static string City { get { return LocalizationManager.GetTranslation("City"); } }
		/// <summary>
		/// The presets use ordinal string order, not numeric order. "CityNamePreset10" sorts before
		/// "CityNamePreset2" because '1' comes before '2', so presets 10 to 18 sit between 1 and 2.
		/// </summary>
		public static string CityNamePreset1 { get { return LocalizationManager.GetTranslation("CityNamePreset1"); } }
		public static string CityNamePreset10 { get { return LocalizationManager.GetTranslation("CityNamePreset10"); } }
		public static string CityNamePreset11 { get { return LocalizationManager.GetTranslation("CityNamePreset11"); } }
		public static string CityNamePreset12 { get { return LocalizationManager.GetTranslation("CityNamePreset12"); } }
		public static string CityNamePreset13 { get { return LocalizationManager.GetTranslation("CityNamePreset13"); } }
		public static string CityNamePreset14 { get { return LocalizationManager.GetTranslation("CityNamePreset14"); } }
		public static string CityNamePreset15 { get { return LocalizationManager.GetTranslation("CityNamePreset15"); } }
		public static string CityNamePreset16 { get { return LocalizationManager.GetTranslation("CityNamePreset16"); } }
		public static string CityNamePreset17 { get { return LocalizationManager.GetTranslation("CityNamePreset17"); } }
		public static string CityNamePreset18 { get { return LocalizationManager.GetTranslation("CityNamePreset18"); } }
		/// <summary>
		/// Preset2 follows Preset18 for the same reason: the first digits '1' and '2' are compared
		/// before the length of the number matters.
		/// </summary>
		public static string CityNamePreset2 { get { return LocalizationManager.GetTranslation("CityNamePreset2"); } }
		public static string CityNamePreset3 { get { return LocalizationManager.GetTranslation("CityNamePreset3"); } }
		public static string CityNamePreset4 { get { return LocalizationManager.GetTranslation("CityNamePreset4"); } }
		public static string CityNamePreset5 { get { return LocalizationManager.GetTranslation("CityNamePreset5"); } }
		public static string CityNamePreset6 { get { return LocalizationManager.GetTranslation("CityNamePreset6"); } }
		public static string CityNamePreset7 { get { return LocalizationManager.GetTranslation("CityNamePreset7"); } }
		public static string CityNamePreset8 { get { return LocalizationManager.GetTranslation("CityNamePreset8"); } }
		/// <summary>
		/// Presets 1 to 18 each appear exactly once. No indexed accessor exists here, so choosing a
		/// preset by number means picking the matching property in code.
		/// </summary>
		public static string CityNamePreset9 { get { return LocalizationManager.GetTranslation("CityNamePreset9"); } }
		/// <summary>
		/// The CityNames keys sort after CityNamePreset9 because at the ninth character 'P' (0x50)
		/// sorts before 's' (0x73). The ten tier suffixes within this set are in alphabetical
		/// order.
		/// </summary>
		public static string CityNamesDecreeBurgeoningTown { get { return LocalizationManager.GetTranslation("CityNamesDecreeBurgeoningTown"); } }
		public static string CityNamesDecreeBustlingCity { get { return LocalizationManager.GetTranslation("CityNamesDecreeBustlingCity"); } }
		public static string CityNamesDecreeDignifiedKingdom { get { return LocalizationManager.GetTranslation("CityNamesDecreeDignifiedKingdom"); } }
		/// <summary>
		/// The order is alphabetical, with HumbleKingdom before KingdomOfTheGods and
		/// UnpopulatedLand last, so position in this list says nothing about how the tiers rank
		/// against each other.
		/// </summary>
		public static string CityNamesDecreeHumbleKingdom { get { return LocalizationManager.GetTranslation("CityNamesDecreeHumbleKingdom"); } }
		public static string CityNamesDecreeKingdomOfTheGods { get { return LocalizationManager.GetTranslation("CityNamesDecreeKingdomOfTheGods"); } }
		public static string CityNamesDecreeMagnificentKingdom { get { return LocalizationManager.GetTranslation("CityNamesDecreeMagnificentKingdom"); } }
		public static string CityNamesDecreeQuietHamlet { get { return LocalizationManager.GetTranslation("CityNamesDecreeQuietHamlet"); } }
		public static string CityNamesDecreeSmallVillage { get { return LocalizationManager.GetTranslation("CityNamesDecreeSmallVillage"); } }
		public static string CityNamesDecreeThrivingKingdom { get { return LocalizationManager.GetTranslation("CityNamesDecreeThrivingKingdom"); } }
		public static string CityNamesDecreeUnpopulatedLand { get { return LocalizationManager.GetTranslation("CityNamesDecreeUnpopulatedLand"); } }
		/// <summary>
		/// The Description set repeats the same ten suffixes as the Decree set. It follows the
		/// Decree set because "Dec" sorts before "Des".
		/// </summary>
		public static string CityNamesDescriptionBurgeoningTown { get { return LocalizationManager.GetTranslation("CityNamesDescriptionBurgeoningTown"); } }
		public static string CityNamesDescriptionBustlingCity { get { return LocalizationManager.GetTranslation("CityNamesDescriptionBustlingCity"); } }
		public static string CityNamesDescriptionDignifiedKingdom { get { return LocalizationManager.GetTranslation("CityNamesDescriptionDignifiedKingdom"); } }
		public static string CityNamesDescriptionHumbleKingdom { get { return LocalizationManager.GetTranslation("CityNamesDescriptionHumbleKingdom"); } }
		public static string CityNamesDescriptionKingdomOfTheGods { get { return LocalizationManager.GetTranslation("CityNamesDescriptionKingdomOfTheGods"); } }
		public static string CityNamesDescriptionMagnificentKingdom { get { return LocalizationManager.GetTranslation("CityNamesDescriptionMagnificentKingdom"); } }
		public static string CityNamesDescriptionQuietHamlet { get { return LocalizationManager.GetTranslation("CityNamesDescriptionQuietHamlet"); } }
		public static string CityNamesDescriptionSmallVillage { get { return LocalizationManager.GetTranslation("CityNamesDescriptionSmallVillage"); } }
		public static string CityNamesDescriptionThrivingKingdom { get { return LocalizationManager.GetTranslation("CityNamesDescriptionThrivingKingdom"); } }
		public static string CityNamesDescriptionUnpopulatedLand { get { return LocalizationManager.GetTranslation("CityNamesDescriptionUnpopulatedLand"); } }
		/// <summary>
		/// The TownUI set repeats the ten suffixes a third time, so every tier suffix appears in
		/// three keys. A tier added to only one or two sets would break that one-to-one pattern.
		/// </summary>
		public static string CityNamesTownUIBurgeoningTown { get { return LocalizationManager.GetTranslation("CityNamesTownUIBurgeoningTown"); } }
		public static string CityNamesTownUIBustlingCity { get { return LocalizationManager.GetTranslation("CityNamesTownUIBustlingCity"); } }
		public static string CityNamesTownUIDignifiedKingdom { get { return LocalizationManager.GetTranslation("CityNamesTownUIDignifiedKingdom"); } }
		public static string CityNamesTownUIHumbleKingdom { get { return LocalizationManager.GetTranslation("CityNamesTownUIHumbleKingdom"); } }
		public static string CityNamesTownUIKingdomOfTheGods { get { return LocalizationManager.GetTranslation("CityNamesTownUIKingdomOfTheGods"); } }
		public static string CityNamesTownUIMagnificentKingdom { get { return LocalizationManager.GetTranslation("CityNamesTownUIMagnificentKingdom"); } }
		public static string CityNamesTownUIQuietHamlet { get { return LocalizationManager.GetTranslation("CityNamesTownUIQuietHamlet"); } }
		public static string CityNamesTownUISmallVillage { get { return LocalizationManager.GetTranslation("CityNamesTownUISmallVillage"); } }
		public static string CityNamesTownUIThrivingKingdom { get { return LocalizationManager.GetTranslation("CityNamesTownUIThrivingKingdom"); } }
		public static string CityNamesTownUIUnpopulatedLand { get { return LocalizationManager.GetTranslation("CityNamesTownUIUnpopulatedLand"); } }
		/// <summary>
		/// The uppercase URL and GIF in the key are kept as they are in the property name. Only the
		/// spaces change.
		/// </summary>
		public static string Click_the_URL_to_get_your_GIF { get { return LocalizationManager.GetTranslation("Click the URL to get your GIF"); } }
		/// <summary>
		/// Ordering follows the keys, not the property names. "Complete Removal" precedes
		/// "CompletePurchase" because a space (0x20) sorts before 'P' (0x50), even though in the
		/// names '_' (0x5F) would sort after 'P'.
		/// </summary>
		public static string Complete_Removal { get { return LocalizationManager.GetTranslation("Complete Removal"); } }
		public static string CompletePurchase { get { return LocalizationManager.GetTranslation("CompletePurchase"); } }
		public static string CompleteSale { get { return LocalizationManager.GetTranslation("CompleteSale"); } }
		/// <summary>
		/// Completed follows CompleteSale because, after "Complete", 'S' (0x53) sorts before 'd'
		/// (0x64).
		/// </summary>
		public static string Completed { get { return LocalizationManager.GetTranslation("Completed"); } }
		/// <summary>
		/// The two Confirm keys differ only in their last word, so 'L' before 'S' decides their
		/// order.
		/// </summary>
		public static string Confirm_Load { get { return LocalizationManager.GetTranslation("Confirm Load"); } }
		public static string Confirm_Save { get { return LocalizationManager.GetTranslation("Confirm Save"); } }
		/// <summary>
		/// Both ConstructUI keys come after the Confirm keys because "Conf" sorts before "Cons".
		/// FinishingUp precedes WaitingFor because 'F' sorts before 'W'.
		/// </summary>
		public static string ConstructUIFinishingUp { get { return LocalizationManager.GetTranslation("ConstructUIFinishingUp"); } }
		public static string ConstructUIWaitingFor { get { return LocalizationManager.GetTranslation("ConstructUIWaitingFor"); } }
	}
}
