/*
 * Holds more than twelve hundred string constants, each a term key for the I2.Loc namespace, so
 * other code can name a term through a compiler-checked identifier rather than a raw literal. The
 * class keeps no state, has no methods and is never instantiated. Each member is a compile-time
 * constant whose value is the key text; in most cases the identifier is that key with spaces and
 * hyphens turned into underscores. Entries mostly follow ordinal order of their values, so
 * uppercase-initial keys come before lowercase-initial ones, and a numbered series sorts as text
 * rather than by number.
 */
namespace I2.Loc
{
    /// <summary>
    /// A static class cannot be instantiated or inherited, and const members are implicitly static,
    /// so every key is read as ScriptTerms.Name. Because C# copies const values into each call site
    /// at compile time, changing a value here takes effect in other assemblies only after they are
    /// rebuilt. Renaming an identifier has the opposite effect: every caller stops compiling until
    /// it is updated, while the key text stays the same. These constants can also serve as switch
    /// case labels and attribute arguments, which a static readonly field could not.
    /// </summary>
    public static class ScriptTerms
    {
        /// <summary>
        /// Shows how identifiers are formed for keys that contain spaces: each space in the value
        /// becomes one underscore in the identifier. Code that has the key only as a runtime string
        /// must compare it against the value. For example, the string "A_game_by" is not equal to
        /// A_game_by, whose value is "A game by".
        /// </summary>
        public const string A_game_by = "A game by";
        /// <summary>
        /// The A-prefixed keys that follow share a leading capital A before another capital. In
        /// ordinal order that places them ahead of keys such as Accept, which starts with A and
        /// then a lowercase letter.
        /// </summary>
        public const string ADragon = "ADragon";
        /// <summary>
        /// The AMapEdit and AMapSelect keys differ only in their suffix. Code that builds one of
        /// these keys by appending a suffix to a shared prefix gets a match only for suffixes that
        /// appear here. For example, "AMapSelect" + "Medium" gives AMapSelectMedium, but
        /// "AMapSelect" + "Huge" matches no constant in this class.
        /// </summary>
        public const string AMapEdit = "AMapEdit";
        public const string AMapEditBrushSize = "AMapEditBrushSize";
        public const string AMapEditClearMap = "AMapEditClearMap";
        public const string AMapSelectIsland = "AMapSelectIsland";
        public const string AMapSelectLand = "AMapSelectLand";
        public const string AMapSelectLarge = "AMapSelectLarge";
        public const string AMapSelectMedium = "AMapSelectMedium";
        public const string AMapSelectRandom = "AMapSelectRandom";
        public const string AMapSelectRivals = "AMapSelectRivals";
        public const string AMapSelectSize = "AMapSelectSize";
        public const string AMapSelectSmall = "AMapSelectSmall";
        public const string AMapSelectType = "AMapSelectType";
        /// <summary>
        /// Sorts after every AMapSelect key, because the character S in "AMapSelect" is lower than
        /// T in "AMapSettings" in ordinal comparison.
        /// </summary>
        public const string AMapSettings = "AMapSettings";
        /// <summary>
        /// The three rival personality keys share one prefix and end in Aggressive, Normal or
        /// Peaceful. Any code that picks among them by name has exactly these three spellings to
        /// match.
        /// </summary>
        public const string ARivalPersonalityAggressive = "ARivalPersonalityAggressive";
        public const string ARivalPersonalityNormal = "ARivalPersonalityNormal";
        public const string ARivalPersonalityPeaceful = "ARivalPersonalityPeaceful";
        /// <summary>
        /// The count keys end in a decimal number from 2 through 6, with no gaps. A key built as
        /// "AVoteOptionCount" + n matches a constant here only for those five values. For example,
        /// n = 4 gives "AVoteOptionCount4", which is AVoteOptionCount4, while n = 1 or n = 7 gives
        /// a string that no constant here holds.
        /// </summary>
        public const string AVoteOptionCount2 = "AVoteOptionCount2";
        public const string AVoteOptionCount3 = "AVoteOptionCount3";
        public const string AVoteOptionCount4 = "AVoteOptionCount4";
        public const string AVoteOptionCount5 = "AVoteOptionCount5";
        public const string AVoteOptionCount6 = "AVoteOptionCount6";
        /// <summary>
        /// The interval keys end in 30, 60, 90, 120, 180, 240, 300 or 600. They are listed as 120,
        /// 180, 240, 30, 300, 60, 600, 90 because ordinal string order compares digit by digit, so
        /// "120" sorts before "30". A key built as "AVoteOptionInterval" + 45 matches nothing here,
        /// because only those eight numbers have a constant.
        /// </summary>
        public const string AVoteOptionInterval120 = "AVoteOptionInterval120";
        public const string AVoteOptionInterval180 = "AVoteOptionInterval180";
        public const string AVoteOptionInterval240 = "AVoteOptionInterval240";
        public const string AVoteOptionInterval30 = "AVoteOptionInterval30";
        public const string AVoteOptionInterval300 = "AVoteOptionInterval300";
        public const string AVoteOptionInterval60 = "AVoteOptionInterval60";
        public const string AVoteOptionInterval600 = "AVoteOptionInterval600";
        public const string AVoteOptionInterval90 = "AVoteOptionInterval90";
        /// <summary>
        /// Placed after all the AVote keys because ordinal comparison ranks uppercase V (0x56)
        /// below lowercase c (0x63). Lowercase letters are never ranked as equal to their capitals
        /// in this order.
        /// </summary>
        public const string Accept = "Accept";
        public const string ActiveEffectsTitle = "ActiveEffectsTitle";
        /// <summary>
        /// The two Actual keys and the all-capital DRAGON SIGHTED and VIKINGS INVADING keys further
        /// down are separate strings. Under case-sensitive comparison none of them equals another,
        /// even where the wording overlaps.
        /// </summary>
        public const string ActualDragonSighted = "ActualDragonSighted";
        public const string ActualVikingInvading = "ActualVikingInvading";
        public const string AdvTown = "AdvTown";
        /// <summary>
        /// The identifier has an underscore, but the key has a space. Passing the identifier's text
        /// as a literal, "Advisor_Notifications", gives a different string from this constant.
        /// </summary>
        public const string Advisor_Notifications = "Advisor Notifications";
        public const string AdvisorGoodDaySire = "AdvisorGoodDaySire";
        public const string Agriculture = "Agriculture";
        public const string Allow_Tools_For = "Allow Tools For";
        /// <summary>
        /// AmountToBuy and AmountToSell sit after Allow Tools For because ordinal order compares
        /// "Al" and "Am" at their second letter, and l is lower than m.
        /// </summary>
        public const string AmountToBuy = "AmountToBuy";
        public const string AmountToSell = "AmountToSell";
        public const string And_all_of_our_amazing_Fig_backers = "And all of our amazing Fig backers";
        /// <summary>
        /// Like the other settings keys, this value is a spaced phrase rather than a camel-case
        /// word. Its identifier therefore differs from its value by the one underscore.
        /// </summary>
        public const string Anti_Aliasing = "Anti Aliasing";
        /// <summary>
        /// The Archer keys share a prefix followed by a status word. Their ordinal order,
        /// NeedMoreSoldiers, NoGold, NotManning and then SoldierSkill, comes from comparing letter
        /// by letter after "Archer".
        /// </summary>
        public const string ArcherNeedMoreSoldiers = "ArcherNeedMoreSoldiers";
        public const string ArcherNoGold = "ArcherNoGold";
        public const string ArcherNotManning = "ArcherNotManning";
        public const string ArcherSoldierSkill = "ArcherSoldierSkill";
        /// <summary>
        /// This value is the name of a typeface rather than a phrase, as are LiberationSans SDF,
        /// NotoSans-Bold SDF and the Fundamental Brigade SDF entries further down. It is stored in
        /// the same way as every other key here.
        /// </summary>
        public const string Arial = "Arial";
        /// <summary>
        /// The three Armament keys are listed before ArmyDescription because "Armam" sorts before
        /// "ArmyD" at the fifth character: a is lower than y.
        /// </summary>
        public const string ArmamentBuildBlacksmith = "ArmamentBuildBlacksmith";
        public const string ArmamentForged = "ArmamentForged";
        public const string ArmamentUsedBlacksmith = "ArmamentUsedBlacksmith";
        public const string ArmyDescription = "ArmyDescription";
        /// <summary>
        /// Autosave and AvailableSpells follow the Arm keys in ordinal order because u and v come
        /// after r.
        /// </summary>
        public const string Autosave = "Autosave";
        public const string AvailableSpells = "AvailableSpells";
        /// <summary>
        /// This key starts with three capitals and shares no text with the lowercase "Building
        /// chamberofwar" keys further down. Code that needs one of them cannot derive it from the
        /// other by string rules.
        /// </summary>
        public const string BCUChamberOfWar = "BCUChamberOfWar";
        /// <summary>
        /// The three Back keys are distinct strings. Back_to_Game and Back_to_Main_Menu hold spaced
        /// values, while Back holds only the single word.
        /// </summary>
        public const string Back = "Back";
        public const string Back_to_Game = "Back to Game";
        public const string Back_to_Main_Menu = "Back to Main Menu";
        /// <summary>
        /// The Baker keys pair a building prefix with a state or output word. Where a status must
        /// be chosen, for example no staff versus no wheat, the caller picks the constant; nothing
        /// in this class ranks or combines them.
        /// </summary>
        public const string BakerExplaination = "BakerExplaination";
        public const string BakerNoCharcoal = "BakerNoCharcoal";
        public const string BakerNoStaff = "BakerNoStaff";
        public const string BakerNoWheat = "BakerNoWheat";
        public const string BakerOutput = "BakerOutput";
        /// <summary>
        /// Each Barracks key names one waiting or missing state. The six states are separate keys,
        /// so showing two of them at once means resolving two terms.
        /// </summary>
        public const string BarracksFindingTrainingSupplies = "BarracksFindingTrainingSupplies";
        public const string BarracksLackingGold = "BarracksLackingGold";
        public const string BarracksLookingForNewTrainee = "BarracksLookingForNewTrainee";
        public const string BarracksNoStaff = "BarracksNoStaff";
        public const string BarracksWaitingForArrival = "BarracksWaitingForArrival";
        public const string BarracksWaitingForResources = "BarracksWaitingForResources";
        /// <summary>
        /// BaseOutput, Beds and Birds fall between the Barracks and Blacksmith groups purely by
        /// ordinal comparison of their letters.
        /// </summary>
        public const string BaseOutput = "BaseOutput";
        public const string Beds = "Beds";
        public const string Birds = "Birds";
        /// <summary>
        /// The four Blacksmith keys follow the same building-prefix pattern as the Baker and
        /// Barracks groups. Their suffixes sort as Explanation, MakesTools, RequiresCharcoal,
        /// RequiresIron.
        /// </summary>
        public const string BlacksmithExplanation = "BlacksmithExplanation";
        public const string BlacksmithMakesTools = "BlacksmithMakesTools";
        public const string BlacksmithRequiresCharcoal = "BlacksmithRequiresCharcoal";
        public const string BlacksmithRequiresIron = "BlacksmithRequiresIron";
        /// <summary>
        /// For long keys the identifier is cut short partway through the value, while the value
        /// keeps the full key. Two spaces in a row in the value become two underscores in the
        /// identifier. An identifier this long therefore cannot be expanded back into the full key;
        /// only the value holds the exact text.
        /// </summary>
        public const string Alex_Moor__Jamie_Reed__Casey_Lane_Morgan_Hale__Rob = "Alex Moor  Jamie Reed  Casey Lane Morgan Hale  Robin Vale and all the supportive people at Northwind Works";
        /// <summary>
        /// Sorts after Blacksmith and before Builders; "Bui" follows "Bla" because u is higher than
        /// l.
        /// </summary>
        public const string BuildInfoFocusOverLand = "BuildInfoFocusOverLand";
        public const string Builders = "Builders";
        /// <summary>
        /// Building keys follow the form "Building &lt;id&gt; &lt;Field&gt;", where Field is
        /// Description, FriendlyName or ThoughtOnBuilt. The identifier is that string with its
        /// spaces turned into underscores. For example, "Building " + "farm" + " FriendlyName"
        /// gives "Building farm FriendlyName", the value of Building_farm_FriendlyName. The id must
        /// be copied with its exact casing: Mason starts with a capital here, which is why it sorts
        /// ahead of every lowercase id, such as aqueduct.
        /// </summary>
        public const string Building_Mason_Description = "Building Mason Description";
        public const string Building_Mason_FriendlyName = "Building Mason FriendlyName";
        public const string Building_Mason_ThoughtOnBuilt = "Building Mason ThoughtOnBuilt";
        /// <summary>
        /// Each lowercase building id in this run has one key per field, listed in the order
        /// Description, FriendlyName, ThoughtOnBuilt, because ordinal order ranks D below F and F
        /// below T.
        /// </summary>
        public const string Building_aqueduct_Description = "Building aqueduct Description";
        public const string Building_aqueduct_FriendlyName = "Building aqueduct FriendlyName";
        public const string Building_aqueduct_ThoughtOnBuilt = "Building aqueduct ThoughtOnBuilt";
        public const string Building_archer_Description = "Building archer Description";
        public const string Building_archer_FriendlyName = "Building archer FriendlyName";
        public const string Building_archer_ThoughtOnBuilt = "Building archer ThoughtOnBuilt";
        public const string Building_archerschool_Description = "Building archerschool Description";
        public const string Building_archerschool_FriendlyName = "Building archerschool FriendlyName";
        public const string Building_archerschool_ThoughtOnBuilt = "Building archerschool ThoughtOnBuilt";
        public const string Building_baker_Description = "Building baker Description";
        public const string Building_baker_FriendlyName = "Building baker FriendlyName";
        public const string Building_baker_ThoughtOnBuilt = "Building baker ThoughtOnBuilt";
        public const string Building_ballista_Description = "Building ballista Description";
        public const string Building_ballista_FriendlyName = "Building ballista FriendlyName";
        public const string Building_ballista_ThoughtOnBuilt = "Building ballista ThoughtOnBuilt";
        public const string Building_barracks_Description = "Building barracks Description";
        public const string Building_barracks_FriendlyName = "Building barracks FriendlyName";
        public const string Building_barracks_ThoughtOnBuilt = "Building barracks ThoughtOnBuilt";
        public const string Building_bathhouse_Description = "Building bathhouse Description";
        public const string Building_bathhouse_FriendlyName = "Building bathhouse FriendlyName";
        public const string Building_bathhouse_ThoughtOnBuild = "Building bathhouse ThoughtOnBuild";
        public const string Building_blacksmith_Description = "Building blacksmith Description";
        public const string Building_blacksmith_FriendlyName = "Building blacksmith FriendlyName";
        public const string Building_blacksmith_ThoughtOnBuilt = "Building blacksmith ThoughtOnBuilt";
        public const string Building_bridge_Description = "Building bridge Description";
        public const string Building_bridge_FriendlyName = "Building bridge FriendlyName";
        public const string Building_bridge_ThoughtOnBuilt = "Building bridge ThoughtOnBuilt";
        /// <summary>
        /// The castleblock and castlestairs ids differ only after "castle", so their six keys sort
        /// as two adjacent triples. Each id is still a single word with no space, which keeps the
        /// three-part "Building &lt;id&gt; &lt;Field&gt;" form intact.
        /// </summary>
        public const string Building_castleblock_Description = "Building castleblock Description";
        public const string Building_castleblock_FriendlyName = "Building castleblock FriendlyName";
        public const string Building_castleblock_ThoughtOnBuilt = "Building castleblock ThoughtOnBuilt";
        public const string Building_castlestairs_Description = "Building castlestairs Description";
        public const string Building_castlestairs_FriendlyName = "Building castlestairs FriendlyName";
        public const string Building_castlestairs_ThoughtOnBuilt = "Building castlestairs ThoughtOnBuilt";
        /// <summary>
        /// Only two keys exist here for the cathedral id, Description and FriendlyName. A key
        /// composed for its ThoughtOnBuilt field has no constant in this class.
        /// </summary>
        public const string Building_cathedral_Description = "Building cathedral Description";
        public const string Building_cathedral_FriendlyName = "Building cathedral FriendlyName";
        public const string Building_cemetery_Description = "Building cemetery Description";
        public const string Building_cemetery_FriendlyName = "Building cemetery FriendlyName";
        public const string Building_cemetery_ThoughtOnBuilt = "Building cemetery ThoughtOnBuilt";
        /// <summary>
        /// The id part can hold digits or mixed case, as in cemetery44, cemeteryCircle and
        /// cemeteryDiamond. These ids sort after plain "cemetery" because a longer string with the
        /// same start ranks above the shorter one. Digits rank below capitals, and capitals rank
        /// below the lowercase "d" and "k" that start cemeterydummy and cemeterykeeper.
        /// </summary>
        public const string Building_cemetery44_Description = "Building cemetery44 Description";
        public const string Building_cemetery44_FriendlyName = "Building cemetery44 FriendlyName";
        public const string Building_cemetery44_ThoughtOnBuilt = "Building cemetery44 ThoughtOnBuilt";
        public const string Building_cemeteryCircle_Description = "Building cemeteryCircle Description";
        public const string Building_cemeteryCircle_FriendlyName = "Building cemeteryCircle FriendlyName";
        public const string Building_cemeteryCircle_ThoughtOnBuilt = "Building cemeteryCircle ThoughtOnBuilt";
        public const string Building_cemeteryDiamond_Description = "Building cemeteryDiamond Description";
        public const string Building_cemeteryDiamond_FriendlyName = "Building cemeteryDiamond FriendlyName";
        public const string Building_cemeteryDiamond_ThoughtOnBuilt = "Building cemeteryDiamond ThoughtOnBuilt";
        /// <summary>
        /// The cemeterydummy id has only the Description and FriendlyName keys.
        /// </summary>
        public const string Building_cemeterydummy_Description = "Building cemeterydummy Description";
        public const string Building_cemeterydummy_FriendlyName = "Building cemeterydummy FriendlyName";
        public const string Building_cemeterykeeper_Description = "Building cemeterykeeper Description";
        public const string Building_cemeterykeeper_FriendlyName = "Building cemeterykeeper FriendlyName";
        public const string Building_cemeterykeeper_ThoughtOnBuilt = "Building cemeterykeeper ThoughtOnBuilt";
        public const string Building_chamberofwar_Description = "Building chamberofwar Description";
        public const string Building_chamberofwar_FriendlyName = "Building chamberofwar FriendlyName";
        public const string Building_chamberofwar_ThoughtOnBuilt = "Building chamberofwar ThoughtOnBuilt";
        public const string Building_charcoalmaker_Description = "Building charcoalmaker Description";
        public const string Building_charcoalmaker_FriendlyName = "Building charcoalmaker FriendlyName";
        public const string Building_charcoalmaker_ThoughtOnBuilt = "Building charcoalmaker ThoughtOnBuilt";
        public const string Building_church_Description = "Building church Description";
        public const string Building_church_FriendlyName = "Building church FriendlyName";
        public const string Building_church_ThoughtOnBuilt = "Building church ThoughtOnBuilt";
        public const string Building_clinic_Description = "Building clinic Description";
        public const string Building_clinic_FriendlyName = "Building clinic FriendlyName";
        public const string Building_clinic_ThoughtOnBuilt = "Building clinic ThoughtOnBuilt";
        /// <summary>
        /// The destructioncrew, dock and drawbridge triples sit between clinic and farm because
        /// their ids begin with d.
        /// </summary>
        public const string Building_destructioncrew_Description = "Building destructioncrew Description";
        public const string Building_destructioncrew_FriendlyName = "Building destructioncrew FriendlyName";
        public const string Building_destructioncrew_ThoughtOnBuilt = "Building destructioncrew ThoughtOnBuilt";
        public const string Building_dock_Description = "Building dock Description";
        public const string Building_dock_FriendlyName = "Building dock FriendlyName";
        public const string Building_dock_ThoughtOnBuilt = "Building dock ThoughtOnBuilt";
        public const string Building_drawbridge_Description = "Building drawbridge Description";
        public const string Building_drawbridge_FriendlyName = "Building drawbridge FriendlyName";
        public const string Building_drawbridge_ThoughtOnBuilt = "Building drawbridge ThoughtOnBuilt";
        public const string Building_farm_Description = "Building farm Description";
        public const string Building_farm_FriendlyName = "Building farm FriendlyName";
        public const string Building_farm_ThoughtOnBuilt = "Building farm ThoughtOnBuilt";
        /// <summary>
        /// The firehouse id has only the Description and FriendlyName keys under the capitalized
        /// "Building" prefix.
        /// </summary>
        public const string Building_firehouse_Description = "Building firehouse Description";
        public const string Building_firehouse_FriendlyName = "Building firehouse FriendlyName";
        public const string Building_forester_Description = "Building forester Description";
        public const string Building_forester_FriendlyName = "Building forester FriendlyName";
        public const string Building_forester_ThoughtOnBuilt = "Building forester ThoughtOnBuilt";
        public const string Building_fountain_Description = "Building fountain Description";
        public const string Building_fountain_FriendlyName = "Building fountain FriendlyName";
        public const string Building_fountain_ThoughtOnBuilt = "Building fountain ThoughtOnBuilt";
        public const string Building_garden_Description = "Building garden Description";
        public const string Building_garden_FriendlyName = "Building garden FriendlyName";
        public const string Building_garden_ThoughtOnBuilt = "Building garden ThoughtOnBuilt";
        /// <summary>
        /// The gate, greathall and greatlibrary triples sort by id. "greathall" and "greatlibrary"
        /// share the text "great" and are ordered by h before l.
        /// </summary>
        public const string Building_gate_Description = "Building gate Description";
        public const string Building_gate_FriendlyName = "Building gate FriendlyName";
        public const string Building_gate_ThoughtOnBuilt = "Building gate ThoughtOnBuilt";
        public const string Building_greathall_Description = "Building greathall Description";
        public const string Building_greathall_FriendlyName = "Building greathall FriendlyName";
        public const string Building_greathall_ThoughtOnBuilt = "Building greathall ThoughtOnBuilt";
        public const string Building_greatlibrary_Description = "Building greatlibrary Description";
        public const string Building_greatlibrary_FriendlyName = "Building greatlibrary FriendlyName";
        public const string Building_greatlibrary_ThoughtOnBuilt = "Building greatlibrary ThoughtOnBuilt";
        public const string Building_hospital_Description = "Building hospital Description";
        public const string Building_hospital_FriendlyName = "Building hospital FriendlyName";
        public const string Building_hospital_ThoughtOnBuilt = "Building hospital ThoughtOnBuilt";
        public const string Building_ironmine_Description = "Building ironmine Description";
        public const string Building_ironmine_FriendlyName = "Building ironmine FriendlyName";
        public const string Building_ironmine_ThoughtOnBuilt = "Building ironmine ThoughtOnBuilt";
        public const string Building_keep_Description = "Building keep Description";
        public const string Building_keep_FriendlyName = "Building keep FriendlyName";
        public const string Building_keep_ThoughtOnBuilt = "Building keep ThoughtOnBuilt";
        /// <summary>
        /// The ids largefountain, largegranary, largehouse and largestockpile each carry their own
        /// triple. They share no key with the small granary, house and stockpile ids further down,
        /// so each size needs its own constants.
        /// </summary>
        public const string Building_largefountain_Description = "Building largefountain Description";
        public const string Building_largefountain_FriendlyName = "Building largefountain FriendlyName";
        public const string Building_largefountain_ThoughtOnBuilt = "Building largefountain ThoughtOnBuilt";
        public const string Building_largegranary_Description = "Building largegranary Description";
        public const string Building_largegranary_FriendlyName = "Building largegranary FriendlyName";
        public const string Building_largegranary_ThoughtOnBuilt = "Building largegranary ThoughtOnBuilt";
        public const string Building_largehouse_Description = "Building largehouse Description";
        public const string Building_largehouse_FriendlyName = "Building largehouse FriendlyName";
        public const string Building_largehouse_ThoughtOnBuilt = "Building largehouse ThoughtOnBuilt";
        public const string Building_largestockpile_Description = "Building largestockpile Description";
        public const string Building_largestockpile_FriendlyName = "Building largestockpile FriendlyName";
        public const string Building_largestockpile_ThoughtOnBuilt = "Building largestockpile ThoughtOnBuilt";
        public const string Building_library_Description = "Building library Description";
        public const string Building_library_FriendlyName = "Building library FriendlyName";
        public const string Building_library_ThoughtOnBuilt = "Building library ThoughtOnBuilt";
        public const string Building_manorhouse_Description = "Building manorhouse Description";
        public const string Building_manorhouse_FriendlyName = "Building manorhouse FriendlyName";
        public const string Building_manorhouse_ThoughtOnBuilt = "Building manorhouse ThoughtOnBuilt";
        /// <summary>
        /// The market, moat and manorhouse ids are ordered manorhouse, market, moat because a ranks
        /// below o at the second letter.
        /// </summary>
        public const string Building_market_Description = "Building market Description";
        public const string Building_market_FriendlyName = "Building market FriendlyName";
        public const string Building_market_ThoughtOnBuilt = "Building market ThoughtOnBuilt";
        public const string Building_moat_Description = "Building moat Description";
        public const string Building_moat_FriendlyName = "Building moat FriendlyName";
        public const string Building_moat_ThoughtOnBuilt = "Building moat ThoughtOnBuilt";
        /// <summary>
        /// The noria, orchard, outpost and pier triples continue the same three-field pattern, one
        /// key per field for each id.
        /// </summary>
        public const string Building_noria_Description = "Building noria Description";
        public const string Building_noria_FriendlyName = "Building noria FriendlyName";
        public const string Building_noria_ThoughtOnBuilt = "Building noria ThoughtOnBuilt";
        public const string Building_orchard_Description = "Building orchard Description";
        public const string Building_orchard_FriendlyName = "Building orchard FriendlyName";
        public const string Building_orchard_ThoughtOnBuilt = "Building orchard ThoughtOnBuilt";
        public const string Building_outpost_Description = "Building outpost Description";
        public const string Building_outpost_FriendlyName = "Building outpost FriendlyName";
        public const string Building_outpost_ThoughtOnBuilt = "Building outpost ThoughtOnBuilt";
        public const string Building_pier_Description = "Building pier Description";
        public const string Building_pier_FriendlyName = "Building pier FriendlyName";
        public const string Building_pier_ThoughtOnBuilt = "Building pier ThoughtOnBuilt";
        public const string Building_quarry_Description = "Building quarry Description";
        public const string Building_quarry_FriendlyName = "Building quarry FriendlyName";
        public const string Building_quarry_ThoughtOnBuilt = "Building quarry ThoughtOnBuilt";
        public const string Building_reservoir_Description = "Building reservoir Description";
        public const string Building_reservoir_FriendlyName = "Building reservoir FriendlyName";
        public const string Building_reservoir_ThoughtOnBuilt = "Building reservoir ThoughtOnBuilt";
        /// <summary>
        /// The road id and the stoneroad id further down are unrelated keys; finding one does not
        /// imply the other by any rule in this class.
        /// </summary>
        public const string Building_road_Description = "Building road Description";
        public const string Building_road_FriendlyName = "Building road FriendlyName";
        public const string Building_road_ThoughtOnBuilt = "Building road ThoughtOnBuilt";
        /// <summary>
        /// Although rubble has Description, FriendlyName and ThoughtOnBuilt keys like a building,
        /// the separate RubbleUIRebuild and WorldRubble keys are not part of this triple.
        /// </summary>
        public const string Building_rubble_Description = "Building rubble Description";
        public const string Building_rubble_FriendlyName = "Building rubble FriendlyName";
        public const string Building_rubble_ThoughtOnBuilt = "Building rubble ThoughtOnBuilt";
        public const string Building_smallgranary_Description = "Building smallgranary Description";
        public const string Building_smallgranary_FriendlyName = "Building smallgranary FriendlyName";
        public const string Building_smallgranary_ThoughtOnBuilt = "Building smallgranary ThoughtOnBuilt";
        public const string Building_smallhouse_Description = "Building smallhouse Description";
        public const string Building_smallhouse_FriendlyName = "Building smallhouse FriendlyName";
        public const string Building_smallhouse_ThoughtOnBuilt = "Building smallhouse ThoughtOnBuilt";
        public const string Building_smallstockpile_Description = "Building smallstockpile Description";
        public const string Building_smallstockpile_FriendlyName = "Building smallstockpile FriendlyName";
        public const string Building_smallstockpile_ThoughtOnBuilt = "Building smallstockpile ThoughtOnBuilt";
        /// <summary>
        /// Here the underscore in statue_barbara belongs to the value itself, so not every
        /// underscore in the identifier stands for a space. The value is "Building statue_barbara
        /// FriendlyName": the first and last underscores of the identifier are spaces, the middle
        /// one is literal. Rebuilding a key by turning underscores into spaces would give the wrong
        /// string.
        /// </summary>
        public const string Building_statue_barbara_Description = "Building statue_barbara Description";
        public const string Building_statue_barbara_FriendlyName = "Building statue_barbara FriendlyName";
        public const string Building_statue_barbara_ThoughtOnBuilt = "Building statue_barbara ThoughtOnBuilt";
        public const string Building_statue_levi_Description = "Building statue_levi Description";
        public const string Building_statue_levi_FriendlyName = "Building statue_levi FriendlyName";
        public const string Building_statue_levi_ThoughtOnBuilt = "Building statue_levi ThoughtOnBuilt";
        /// <summary>
        /// The stonebridge and stoneroad ids sort before tavern; "stoneb" comes before "stoner"
        /// because b is lower than r.
        /// </summary>
        public const string Building_stonebridge_Description = "Building stonebridge Description";
        public const string Building_stonebridge_FriendlyName = "Building stonebridge FriendlyName";
        public const string Building_stonebridge_ThoughtOnBuilt = "Building stonebridge ThoughtOnBuilt";
        public const string Building_stoneroad_Description = "Building stoneroad Description";
        public const string Building_stoneroad_FriendlyName = "Building stoneroad FriendlyName";
        public const string Building_stoneroad_ThoughtOnBuilt = "Building stoneroad ThoughtOnBuilt";
        public const string Building_tavern_Description = "Building tavern Description";
        public const string Building_tavern_FriendlyName = "Building tavern FriendlyName";
        public const string Building_tavern_ThoughtOnBuilt = "Building tavern ThoughtOnBuilt";
        public const string Building_throneroom_Description = "Building throneroom Description";
        public const string Building_throneroom_FriendlyName = "Building throneroom FriendlyName";
        public const string Building_throneroom_ThoughtOnBuilt = "Building throneroom ThoughtOnBuilt";
        public const string Building_townsquare_Description = "Building townsquare Description";
        public const string Building_townsquare_FriendlyName = "Building townsquare FriendlyName";
        public const string Building_townsquare_ThoughtOnBuilt = "Building townsquare ThoughtOnBuilt";
        /// <summary>
        /// The transportship and trooptransportship ids are distinct words with separate triples.
        /// Neither key can be formed by adding to the other.
        /// </summary>
        public const string Building_transportship_Description = "Building transportship Description";
        public const string Building_transportship_FriendlyName = "Building transportship FriendlyName";
        public const string Building_transportship_ThoughtOnBuilt = "Building transportship ThoughtOnBuilt";
        public const string Building_trooptransportship_Description = "Building trooptransportship Description";
        public const string Building_trooptransportship_FriendlyName = "Building trooptransportship FriendlyName";
        public const string Building_trooptransportship_ThoughtOnBuilt = "Building trooptransportship ThoughtOnBuilt";
        /// <summary>
        /// The well, windmill, woodcastleblock and woodengate triples end the uppercase-prefixed
        /// Building run. Lowercase-prefixed "building" keys appear only near the end of the class.
        /// </summary>
        public const string Building_well_Description = "Building well Description";
        public const string Building_well_FriendlyName = "Building well FriendlyName";
        public const string Building_well_ThoughtOnBuilt = "Building well ThoughtOnBuilt";
        public const string Building_windmill_Description = "Building windmill Description";
        public const string Building_windmill_FriendlyName = "Building windmill FriendlyName";
        public const string Building_windmill_ThoughtOnBuilt = "Building windmill ThoughtOnBuilt";
        public const string Building_woodcastleblock_Description = "Building woodcastleblock Description";
        public const string Building_woodcastleblock_FriendlyName = "Building woodcastleblock FriendlyName";
        public const string Building_woodcastleblock_ThoughtOnBuilt = "Building woodcastleblock ThoughtOnBuilt";
        public const string Building_woodengate_Description = "Building woodengate Description";
        public const string Building_woodengate_FriendlyName = "Building woodengate FriendlyName";
        public const string Building_woodengate_ThoughtOnBuilt = "Building woodengate ThoughtOnBuilt";
        /// <summary>
        /// Buy is followed by CONGRATULATIONS, then Camera Controls. The all-capital key sorts
        /// before Camera because capital O is lower than lowercase a.
        /// </summary>
        public const string Buy = "Buy";
        public const string CONGRATULATIONS = "CONGRATULATIONS";
        public const string Camera_Controls = "Camera Controls";
        public const string Cancel = "Cancel";
        /// <summary>
        /// CannotTrainMore and the Castle keys follow Cancel by letter-by-letter comparison after
        /// "Ca".
        /// </summary>
        public const string CannotTrainMore = "CannotTrainMore";
        public const string Castle = "Castle";
        public const string CastleBlockLife = "CastleBlockLife";
        public const string ChamberOfWarNoStaff = "ChamberOfWarNoStaff";
        public const string Change = "Change";
        public const string CharcoalInfoDesc = "CharcoalInfoDesc";
        public const string CharcoalInfoDetails = "CharcoalInfoDetails";
        public const string CharcoalMakerExplanation = "CharcoalMakerExplanation";
        public const string CharcoalMakerNoWood = "CharcoalMakerNoWood";
        public const string CharcoalMakerOutputTitle = "CharcoalMakerOutputTitle";
        public const string CharcoalMakerProductionHalted = "CharcoalMakerProductionHalted";
        public const string CharcoalMakerTitle = "CharcoalMakerTitle";
        /// <summary>
        /// The Choose keys are spaced phrases, so their identifiers hold underscores where the
        /// values hold spaces. Choose_Your_Banner sorts ahead of Choose_a_land because capital Y is
        /// lower than lowercase a.
        /// </summary>
        public const string Choose_Your_Banner = "Choose Your Banner";
        public const string Choose_a_land = "Choose a land";
        public const string Choose_a_play_mode = "Choose a play mode";
        public const string Choose_a_region_for_your_kingdom = "Choose a region for your kingdom";
        /// <summary>
        /// ChopButtonHotkeyTooltip lies between the Choose and Church keys in ordinal order. The
        /// one at RebuildButtonHotkeyTooltip shares its suffix but no prefix.
        /// </summary>
        public const string ChopButtonHotkeyTooltip = "ChopButtonHotkeyTooltip";
        /// <summary>
        /// The five Church keys share a prefix. ChurchThankYou and ChurchTithe are ordered by
        /// capital T followed by h before i.
        /// </summary>
        public const string ChurchBaseHappiness = "ChurchBaseHappiness";
        public const string ChurchMasterPriests = "ChurchMasterPriests";
        public const string ChurchThankYou = "ChurchThankYou";
        public const string ChurchTithe = "ChurchTithe";
        public const string ChurchTitle = "ChurchTitle";
        public const string City = "City";
        /// <summary>
        /// The city name presets run from 1 to 18. They are listed 1, 10 to 18, then 2 to 9,
        /// because digits are compared as text. A key built as "CityNamePreset" + n matches only
        /// for n from 1 to 18. For example, n = 7 gives CityNamePreset7, while n = 0 or n = 19
        /// matches nothing here.
        /// </summary>
        public const string CityNamePreset1 = "CityNamePreset1";
        public const string CityNamePreset10 = "CityNamePreset10";
        public const string CityNamePreset11 = "CityNamePreset11";
        public const string CityNamePreset12 = "CityNamePreset12";
        public const string CityNamePreset13 = "CityNamePreset13";
        public const string CityNamePreset14 = "CityNamePreset14";
        public const string CityNamePreset15 = "CityNamePreset15";
        public const string CityNamePreset16 = "CityNamePreset16";
        public const string CityNamePreset17 = "CityNamePreset17";
        public const string CityNamePreset18 = "CityNamePreset18";
        public const string CityNamePreset2 = "CityNamePreset2";
        public const string CityNamePreset3 = "CityNamePreset3";
        public const string CityNamePreset4 = "CityNamePreset4";
        public const string CityNamePreset5 = "CityNamePreset5";
        public const string CityNamePreset6 = "CityNamePreset6";
        public const string CityNamePreset7 = "CityNamePreset7";
        public const string CityNamePreset8 = "CityNamePreset8";
        public const string CityNamePreset9 = "CityNamePreset9";
        /// <summary>
        /// The CityNamesDecree, CityNamesDescription and CityNamesTownUI families each have the
        /// same ten tier suffixes, from BurgeoningTown to UnpopulatedLand. Joining one suffix to
        /// each of the three prefixes gives three matching keys. For example, "QuietHamlet" gives
        /// CityNamesDecreeQuietHamlet, CityNamesDescriptionQuietHamlet and
        /// CityNamesTownUIQuietHamlet. Adding a tier means adding a constant to all three families.
        /// </summary>
        public const string CityNamesDecreeBurgeoningTown = "CityNamesDecreeBurgeoningTown";
        public const string CityNamesDecreeBustlingCity = "CityNamesDecreeBustlingCity";
        public const string CityNamesDecreeDignifiedKingdom = "CityNamesDecreeDignifiedKingdom";
        public const string CityNamesDecreeHumbleKingdom = "CityNamesDecreeHumbleKingdom";
        public const string CityNamesDecreeKingdomOfTheGods = "CityNamesDecreeKingdomOfTheGods";
        public const string CityNamesDecreeMagnificentKingdom = "CityNamesDecreeMagnificentKingdom";
        public const string CityNamesDecreeQuietHamlet = "CityNamesDecreeQuietHamlet";
        public const string CityNamesDecreeSmallVillage = "CityNamesDecreeSmallVillage";
        public const string CityNamesDecreeThrivingKingdom = "CityNamesDecreeThrivingKingdom";
        public const string CityNamesDecreeUnpopulatedLand = "CityNamesDecreeUnpopulatedLand";
        /// <summary>
        /// This family repeats the ten tier suffixes in the same alphabetical order as the Decree
        /// family above, so the nth entry of each family names the same tier.
        /// </summary>
        public const string CityNamesDescriptionBurgeoningTown = "CityNamesDescriptionBurgeoningTown";
        public const string CityNamesDescriptionBustlingCity = "CityNamesDescriptionBustlingCity";
        public const string CityNamesDescriptionDignifiedKingdom = "CityNamesDescriptionDignifiedKingdom";
        public const string CityNamesDescriptionHumbleKingdom = "CityNamesDescriptionHumbleKingdom";
        public const string CityNamesDescriptionKingdomOfTheGods = "CityNamesDescriptionKingdomOfTheGods";
        public const string CityNamesDescriptionMagnificentKingdom = "CityNamesDescriptionMagnificentKingdom";
        public const string CityNamesDescriptionQuietHamlet = "CityNamesDescriptionQuietHamlet";
        public const string CityNamesDescriptionSmallVillage = "CityNamesDescriptionSmallVillage";
        public const string CityNamesDescriptionThrivingKingdom = "CityNamesDescriptionThrivingKingdom";
        public const string CityNamesDescriptionUnpopulatedLand = "CityNamesDescriptionUnpopulatedLand";
        /// <summary>
        /// This is the third family with the same ten suffixes. Comparing it with the two above is
        /// a quick check that no tier is missing from one of them.
        /// </summary>
        public const string CityNamesTownUIBurgeoningTown = "CityNamesTownUIBurgeoningTown";
        public const string CityNamesTownUIBustlingCity = "CityNamesTownUIBustlingCity";
        public const string CityNamesTownUIDignifiedKingdom = "CityNamesTownUIDignifiedKingdom";
        public const string CityNamesTownUIHumbleKingdom = "CityNamesTownUIHumbleKingdom";
        public const string CityNamesTownUIKingdomOfTheGods = "CityNamesTownUIKingdomOfTheGods";
        public const string CityNamesTownUIMagnificentKingdom = "CityNamesTownUIMagnificentKingdom";
        public const string CityNamesTownUIQuietHamlet = "CityNamesTownUIQuietHamlet";
        public const string CityNamesTownUISmallVillage = "CityNamesTownUISmallVillage";
        public const string CityNamesTownUIThrivingKingdom = "CityNamesTownUIThrivingKingdom";
        public const string CityNamesTownUIUnpopulatedLand = "CityNamesTownUIUnpopulatedLand";
        /// <summary>
        /// The value is a full sentence without punctuation. Its identifier copies each word, with
        /// an underscore for each space.
        /// </summary>
        public const string Click_the_URL_to_get_your_GIF = "Click the URL to get your GIF";
        /// <summary>
        /// The Complete and Confirm keys differ in spacing. CompletePurchase and CompleteSale have
        /// no spaces, while Complete Removal, Confirm Load and Confirm Save do, so only the latter
        /// differ from their identifiers.
        /// </summary>
        public const string Complete_Removal = "Complete Removal";
        public const string CompletePurchase = "CompletePurchase";
        public const string CompleteSale = "CompleteSale";
        public const string Completed = "Completed";
        public const string Confirm_Load = "Confirm Load";
        public const string Confirm_Save = "Confirm Save";
        /// <summary>
        /// ConstructUIFinishingUp and ConstructUIWaitingFor form a pair. They sort before Continue
        /// because s is lower than t after "Con".
        /// </summary>
        public const string ConstructUIFinishingUp = "ConstructUIFinishingUp";
        public const string ConstructUIWaitingFor = "ConstructUIWaitingFor";
        public const string Continue = "Continue";
        public const string Cost = "Cost";
        public const string CouldYouSend = "CouldYouSend";
        /// <summary>
        /// Each Creative Mode key is a spaced phrase naming one option. Their identifiers keep the
        /// capitalisation of each word, which matters because the matching lowercase "creative
        /// mode" keys near the end are different strings.
        /// </summary>
        public const string Creative_Mode_Build_For_Free = "Creative Mode Build For Free";
        public const string Creative_Mode_Dragon_Attacks = "Creative Mode Dragon Attacks";
        public const string Creative_Mode_Edit_Bad_Map = "Creative Mode Edit Bad Map";
        public const string Creative_Mode_Edit_Changes_Lost = "Creative Mode Edit Changes Lost";
        public const string Creative_Mode_Must_Build_in_Territory = "Creative Mode Must Build in Territory";
        public const string Creative_Mode_Plagues = "Creative Mode Plagues";
        public const string Creative_Mode_Random_Fires = "Creative Mode Random Fires";
        public const string Creative_Mode_Viking_Attacks = "Creative Mode Viking Attacks";
        public const string Creative_Mode_Villagers_Die_Of_Starvation = "Creative Mode Villagers Die Of Starvation";
        public const string Creative_Mode_Villagers_Eat = "Creative Mode Villagers Eat";
        public const string Creative_Mode_Villagers_Leave_If_Unhappy = "Creative Mode Villagers Leave If Unhappy";
        public const string Credits = "Credits";
        public const string Credits_menu = "Credits menu";
        public const string Currently_producing = "Currently producing";
        /// <summary>
        /// CustomBannerOpenFileLocation and CustomBannerTitle share a prefix. They sort by O before
        /// T.
        /// </summary>
        public const string CustomBannerOpenFileLocation = "CustomBannerOpenFileLocation";
        public const string CustomBannerTitle = "CustomBannerTitle";
        /// <summary>
        /// The space between the two capitalised words becomes an underscore in the identifier. The
        /// key sorts ahead of Damage because capital R is lower than lowercase a.
        /// </summary>
        public const string DRAGON_SIGHTED = "DRAGON SIGHTED";
        public const string Damage = "Damage";
        public const string Delete_Saved_Game = "Delete Saved Game";
        public const string Demolish = "Demolish";
        /// <summary>
        /// Each pair of spaces in this value becomes a double underscore in its identifier.
        /// Design__Programming__Art and Design__Programming__Shader_Tech therefore differ only
        /// after the second pair.
        /// </summary>
        public const string Design__Programming__Art = "Design  Programming  Art";
        public const string Design__Programming__Shader_Tech = "Design  Programming  Shader Tech";
        public const string Disband = "Disband";
        /// <summary>
        /// DockLockResourceForExport and DockNoPositionsError are separate status keys;
        /// NotEnoughSpaceInDock further down is another, with no common prefix.
        /// </summary>
        public const string DockLockResourceForExport = "DockLockResourceForExport";
        public const string DockNoPositionsError = "DockNoPositionsError";
        /// <summary>
        /// The value has a space, not an apostrophe, between "Don" and "t". Its identifier turns
        /// that space into an underscore like any other. The same holds for It s toast and Share
        /// you city s progress.
        /// </summary>
        public const string Don_t_Send = "Don t Send";
        public const string DoorKnock = "DoorKnock";
        public const string DragonKilledPeasants = "DragonKilledPeasants";
        public const string Edge_Scrolling = "Edge Scrolling";
        /// <summary>
        /// The value holds two spaces between "V" and "Mouse", which the identifier shows as two
        /// underscores.
        /// </summary>
        public const string F_and_V__Mouse_wheel = "F and V  Mouse wheel";
        /// <summary>
        /// The Field keys cover fertility levels (barren, low, medium, high) plus other states.
        /// They are listed by ordinal order of their suffixes, not by rank, so any code that maps a
        /// fertility level to a key has to choose the constant itself.
        /// </summary>
        public const string FieldBarrenSoil = "FieldBarrenSoil";
        public const string FieldFertilityError = "FieldFertilityError";
        public const string FieldFlooded = "FieldFlooded";
        public const string FieldHighFertility = "FieldHighFertility";
        public const string FieldLowFertility = "FieldLowFertility";
        public const string FieldMasterWorkers = "FieldMasterWorkers";
        public const string FieldMediumFertility = "FieldMediumFertility";
        public const string FieldTitle = "FieldTitle";
        public const string FieldWindmillNearby = "FieldWindmillNearby";
        /// <summary>
        /// FigThanks is a single camel-case key. It does not overlap the spaced credit phrases
        /// elsewhere in the class.
        /// </summary>
        public const string FigThanks = "FigThanks";
        /// <summary>
        /// Fire Risk has a space and the FireRisk keys do not, so they are different strings even
        /// though their identifiers differ only by one underscore. The five FireRisk keys name
        /// protection levels in alphabetical, not severity, order.
        /// </summary>
        public const string Fire_Risk = "Fire Risk";
        public const string FireHasClaimed = "FireHasClaimed";
        public const string FireRiskFullProtection = "FireRiskFullProtection";
        public const string FireRiskHighRisk = "FireRiskHighRisk";
        public const string FireRiskLowRisk = "FireRiskLowRisk";
        public const string FireRiskMediumRisk = "FireRiskMediumRisk";
        public const string FireRiskStoneImmune = "FireRiskStoneImmune";
        /// <summary>
        /// Fog, Food and the FoodInfo keys are listed together because they share the start "Fo".
        /// </summary>
        public const string Fog = "Fog";
        public const string Food = "Food";
        public const string FoodInfoDescription = "FoodInfoDescription";
        public const string FoodInfoDetails = "FoodInfoDetails";
        /// <summary>
        /// The Forester keys share a prefix. The plural Foresters sorts after ForesterToolUsage
        /// because the extra s comes after the shorter prefix "Forester" is exhausted and ranks
        /// above T.
        /// </summary>
        public const string ForesterFullStaff = "ForesterFullStaff";
        public const string ForesterProductionHalted = "ForesterProductionHalted";
        public const string ForesterTitle = "ForesterTitle";
        public const string ForesterToolUsage = "ForesterToolUsage";
        public const string Foresters = "Foresters";
        public const string FromShipping = "FromShipping";
        public const string Fullscreen = "Fullscreen";
        /// <summary>
        /// The value has a space, a hyphen and a space between "SDF" and "Villager", which all
        /// become underscores, giving three in a row in the identifier. These three entries hold
        /// typeface names, like Arial above.
        /// </summary>
        public const string Fundamental_Brigade_SDF = "Fundamental Brigade SDF";
        public const string Fundamental_Brigade_SDF___Villager_Names = "Fundamental Brigade SDF - Villager Names";
        public const string Fundamental_Brigade_SDF___bold = "Fundamental Brigade SDF - bold";
        public const string GDPRButton = "GDPRButton";
        public const string GameTitle = "GameTitle";
        public const string GardenAdjacencyBonus = "GardenAdjacencyBonus";
        /// <summary>
        /// General names run from 1 to 29 and are listed in text order. A key built as
        /// "GeneralName" + n matches only for n from 1 to 29. For example, n = 12 gives
        /// GeneralName12, while n = 30 matches nothing here.
        /// </summary>
        public const string GeneralName1 = "GeneralName1";
        public const string GeneralName10 = "GeneralName10";
        public const string GeneralName11 = "GeneralName11";
        public const string GeneralName12 = "GeneralName12";
        public const string GeneralName13 = "GeneralName13";
        public const string GeneralName14 = "GeneralName14";
        public const string GeneralName15 = "GeneralName15";
        public const string GeneralName16 = "GeneralName16";
        public const string GeneralName17 = "GeneralName17";
        public const string GeneralName18 = "GeneralName18";
        public const string GeneralName19 = "GeneralName19";
        public const string GeneralName2 = "GeneralName2";
        public const string GeneralName20 = "GeneralName20";
        public const string GeneralName21 = "GeneralName21";
        public const string GeneralName22 = "GeneralName22";
        public const string GeneralName23 = "GeneralName23";
        public const string GeneralName24 = "GeneralName24";
        public const string GeneralName25 = "GeneralName25";
        public const string GeneralName26 = "GeneralName26";
        public const string GeneralName27 = "GeneralName27";
        public const string GeneralName28 = "GeneralName28";
        public const string GeneralName29 = "GeneralName29";
        public const string GeneralName3 = "GeneralName3";
        public const string GeneralName4 = "GeneralName4";
        public const string GeneralName5 = "GeneralName5";
        public const string GeneralName6 = "GeneralName6";
        public const string GeneralName7 = "GeneralName7";
        public const string GeneralName8 = "GeneralName8";
        public const string GeneralName9 = "GeneralName9";
        /// <summary>
        /// GeneralUIArmyHealth and GeneralUIRecruitTip share the "GeneralUI" prefix. They sort
        /// after all GeneralName keys because U is higher than N.
        /// </summary>
        public const string GeneralUIArmyHealth = "GeneralUIArmyHealth";
        public const string GeneralUIRecruitTip = "GeneralUIRecruitTip";
        /// <summary>
        /// The GoldInfo keys include several wage lines and a summary and details pair. Each must
        /// be resolved on its own; nothing here totals them.
        /// </summary>
        public const string GoldInfoBathhouseWage = "GoldInfoBathhouseWage";
        public const string GoldInfoCemeteryKeeper = "GoldInfoCemeteryKeeper";
        public const string GoldInfoDetails = "GoldInfoDetails";
        public const string GoldInfoFireFighter = "GoldInfoFireFighter";
        public const string GoldInfoSummary = "GoldInfoSummary";
        /// <summary>
        /// The four Granary keys share a prefix and sort by A, I, I, T. GranaryIsFull comes before
        /// GranaryIsSafe because F is lower than S.
        /// </summary>
        public const string GranaryAdditionalStorage = "GranaryAdditionalStorage";
        public const string GranaryIsFull = "GranaryIsFull";
        public const string GranaryIsSafe = "GranaryIsSafe";
        public const string GranaryTitle = "GranaryTitle";
        public const string Graphics = "Graphics";
        /// <summary>
        /// Three GreatLibraryResearch keys extend the same stem: the bare stem sorts first, then
        /// the Button and Current forms.
        /// </summary>
        public const string GreatLibraryResearch = "GreatLibraryResearch";
        public const string GreatLibraryResearchButton = "GreatLibraryResearchButton";
        public const string GreatLibraryResearchCurrent = "GreatLibraryResearchCurrent";
        /// <summary>
        /// The HappinessUI keys list many happiness factors. They are ordered purely by ordinal
        /// comparison of their suffixes, so neighbouring entries need not be related.
        /// </summary>
        public const string Happiness = "Happiness";
        public const string HappinessUIAverageHappiness = "HappinessUIAverageHappiness";
        public const string HappinessUIDeadBodiesPenalty = "HappinessUIDeadBodiesPenalty";
        public const string HappinessUIFoodShortage = "HappinessUIFoodShortage";
        public const string HappinessUIHomeless = "HappinessUIHomeless";
        public const string HappinessUIMoreBathouses = "HappinessUIMoreBathouses";
        public const string HappinessUIMoreChurches = "HappinessUIMoreChurches";
        public const string HappinessUIMoreTaverns = "HappinessUIMoreTaverns";
        public const string HappinessUINoBathouses = "HappinessUINoBathouses";
        public const string HappinessUINoChurch = "HappinessUINoChurch";
        public const string HappinessUINoTavern = "HappinessUINoTavern";
        public const string HappinessUITalkOfOverthrown = "HappinessUITalkOfOverthrown";
        public const string HappinessUITalkOfRioting = "HappinessUITalkOfRioting";
        public const string HappinessUITrendingTowards = "HappinessUITrendingTowards";
        public const string HappinessUIWitchChurch = "HappinessUIWitchChurch";
        /// <summary>
        /// The four Herbalist keys sort by suffix. No other key in the class uses the Herbalist
        /// prefix.
        /// </summary>
        public const string HerbalistNoGold = "HerbalistNoGold";
        public const string HerbalistNoStaff = "HerbalistNoStaff";
        public const string HerbalistReady = "HerbalistReady";
        public const string HerbalistTitle = "HerbalistTitle";
        /// <summary>
        /// Hide, High and HighlySkilled are listed together by shared letters, not by meaning.
        /// </summary>
        public const string Hide = "Hide";
        public const string High = "High";
        public const string HighlySkilled = "HighlySkilled";
        /// <summary>
        /// The Home keys cover taxes, charcoal, neighbours, road and well access, likes, dislikes
        /// and wants. HomeHatesBlacksmith and HomeLikesChurch stand for separate lines, each chosen
        /// by the caller; this class holds no rule about which applies to which home.
        /// </summary>
        public const string HomeBeingTaxed = "HomeBeingTaxed";
        public const string HomeCharcoalHappiness = "HomeCharcoalHappiness";
        public const string HomeCharcoalHappinessNeg = "HomeCharcoalHappinessNeg";
        public const string HomeHasCharcoalAccess = "HomeHasCharcoalAccess";
        public const string HomeHasNeighbors = "HomeHasNeighbors";
        public const string HomeHasRoadAccess = "HomeHasRoadAccess";
        public const string HomeHasWellAccess = "HomeHasWellAccess";
        public const string HomeHatesBlacksmith = "HomeHatesBlacksmith";
        public const string HomeHatesCharcoalMakers = "HomeHatesCharcoalMakers";
        public const string HomeHatesQuarry = "HomeHatesQuarry";
        public const string HomeInPantry = "HomeInPantry";
        /// <summary>
        /// HomeLargeWantsCharcoal, HomeManorWantsCharcoal and HomeWantsCharcoal are three different
        /// keys. They sort apart because the home-size word sits between "Home" and "Wants".
        /// </summary>
        public const string HomeLargeWantsCharcoal = "HomeLargeWantsCharcoal";
        public const string HomeLikeGarden = "HomeLikeGarden";
        public const string HomeLikeStatue = "HomeLikeStatue";
        public const string HomeLikesBathhouse = "HomeLikesBathhouse";
        public const string HomeLikesChurch = "HomeLikesChurch";
        public const string HomeLikesLibrary = "HomeLikesLibrary";
        public const string HomeLikesTavern = "HomeLikesTavern";
        public const string HomeLikesTownSquare = "HomeLikesTownSquare";
        public const string HomeLikesWater = "HomeLikesWater";
        public const string HomeManorNoCharcoal = "HomeManorNoCharcoal";
        public const string HomeManorNoFood = "HomeManorNoFood";
        public const string HomeManorWantsCharcoal = "HomeManorWantsCharcoal";
        public const string HomeNoResource = "HomeNoResource";
        public const string HomeStoredCharcoal = "HomeStoredCharcoal";
        public const string HomeTitle = "HomeTitle";
        public const string HomeWantsCharcoal = "HomeWantsCharcoal";
        public const string HomeWantsNeighbors = "HomeWantsNeighbors";
        public const string HomeWantsRoadAccess = "HomeWantsRoadAccess";
        public const string HomeWantsWellAccess = "HomeWantsWellAccess";
        /// <summary>
        /// Idle, Industry, InstancedRendering and Invert Zoom fall together only through ordinal
        /// order of their first letters.
        /// </summary>
        public const string Idle = "Idle";
        public const string Industry = "Industry";
        public const string InstancedRendering = "InstancedRendering";
        public const string Invert_Zoom = "Invert Zoom";
        public const string IronInfoDetails = "IronInfoDetails";
        public const string IronInfoTitle = "IronInfoTitle";
        public const string IronMineHalted = "IronMineHalted";
        public const string IronMineResourceRemoved = "IronMineResourceRemoved";
        public const string IronMineSkillBonus = "IronMineSkillBonus";
        public const string IronMineStaff = "IronMineStaff";
        public const string IronMineTitle = "IronMineTitle";
        public const string IronMineToolsBonus = "IronMineToolsBonus";
        /// <summary>
        /// Its value holds a space where an apostrophe might be expected, and its identifier
        /// renders that space as an underscore.
        /// </summary>
        public const string It_s_toast = "It s toast";
        /// <summary>
        /// The JobCategory keys name the job groups, including JobCategoryUndefined. Code that maps
        /// a job group to a key by appending its name to "JobCategory" gets a match only for the
        /// suffixes listed here. For example, "JobCategory" + "Farms" gives JobCategoryFarms.
        /// </summary>
        public const string JobCategoryArchers = "JobCategoryArchers";
        public const string JobCategoryBakers = "JobCategoryBakers";
        public const string JobCategoryBallista = "JobCategoryBallista";
        public const string JobCategoryBlacksmiths = "JobCategoryBlacksmiths";
        public const string JobCategoryBuilders = "JobCategoryBuilders";
        public const string JobCategoryCastle = "JobCategoryCastle";
        public const string JobCategoryCemetery = "JobCategoryCemetery";
        public const string JobCategoryCharcoalMakers = "JobCategoryCharcoalMakers";
        public const string JobCategoryChurches = "JobCategoryChurches";
        public const string JobCategoryDocks = "JobCategoryDocks";
        public const string JobCategoryFarms = "JobCategoryFarms";
        public const string JobCategoryFireFighter = "JobCategoryFireFighter";
        public const string JobCategoryFireFighterProfessional = "JobCategoryFireFighterProfessional";
        public const string JobCategoryGranaries = "JobCategoryGranaries";
        public const string JobCategoryHomemakers = "JobCategoryHomemakers";
        public const string JobCategoryHospitals = "JobCategoryHospitals";
        public const string JobCategoryInfantry = "JobCategoryInfantry";
        public const string JobCategoryIronMines = "JobCategoryIronMines";
        public const string JobCategoryLibrary = "JobCategoryLibrary";
        public const string JobCategoryMarkets = "JobCategoryMarkets";
        public const string JobCategoryMason = "JobCategoryMason";
        public const string JobCategoryMilitaryStaff = "JobCategoryMilitaryStaff";
        public const string JobCategoryOrchards = "JobCategoryOrchards";
        public const string JobCategoryQuarries = "JobCategoryQuarries";
        public const string JobCategoryStockpiles = "JobCategoryStockpiles";
        public const string JobCategoryTaverns = "JobCategoryTaverns";
        public const string JobCategoryTownsquare = "JobCategoryTownsquare";
        public const string JobCategoryTreasureRoom = "JobCategoryTreasureRoom";
        public const string JobCategoryUndefined = "JobCategoryUndefined";
        public const string JobCategoryWaterSystem = "JobCategoryWaterSystem";
        public const string JobCategoryWindmill = "JobCategoryWindmill";
        public const string JobCategoryWoodCutting = "JobCategoryWoodCutting";
        /// <summary>
        /// JobPriorities comes before the JobPriorityUI keys because at the 12th character "i"
        /// ranks below "y" in ordinal comparison.
        /// </summary>
        public const string JobPriorities = "JobPriorities";
        public const string JobPriorityUIDescription = "JobPriorityUIDescription";
        public const string JobPriorityUIJobsClosed = "JobPriorityUIJobsClosed";
        public const string JobPriorityUIJobsFilled = "JobPriorityUIJobsFilled";
        public const string JobPriorityUITitle = "JobPriorityUITitle";
        /// <summary>
        /// The value holds three spaces between its two words, which become three underscores in
        /// the identifier.
        /// </summary>
        public const string Keep___Advisors = "Keep   Advisors";
        public const string KeepCustomButton = "KeepCustomButton";
        public const string KeepExplanation = "KeepExplanation";
        public const string KeepTitle = "KeepTitle";
        public const string LandMustBeIrrigated = "LandMustBeIrrigated";
        /// <summary>
        /// There is one Language key per language, plus LanguageHelpTranslate, which shares the
        /// prefix but names no language. Code that lists languages by the "Language" prefix would
        /// also pick up that one.
        /// </summary>
        public const string LanguageBrazilianPortuguese = "LanguageBrazilianPortuguese";
        public const string LanguageChineseSimplified = "LanguageChineseSimplified";
        public const string LanguageChineseTraditional = "LanguageChineseTraditional";
        public const string LanguageCzech = "LanguageCzech";
        public const string LanguageDanish = "LanguageDanish";
        public const string LanguageDutch = "LanguageDutch";
        public const string LanguageEnglish = "LanguageEnglish";
        public const string LanguageFaroese = "LanguageFaroese";
        public const string LanguageFinnish = "LanguageFinnish";
        public const string LanguageFrench = "LanguageFrench";
        public const string LanguageGerman = "LanguageGerman";
        public const string LanguageGreek = "LanguageGreek";
        public const string LanguageHebrew = "LanguageHebrew";
        public const string LanguageHelpTranslate = "LanguageHelpTranslate";
        public const string LanguageIcelandic = "LanguageIcelandic";
        public const string LanguageItalian = "LanguageItalian";
        public const string LanguageJapanese = "LanguageJapanese";
        public const string LanguageKlingon = "LanguageKlingon";
        public const string LanguageKorean = "LanguageKorean";
        public const string LanguageNorwegian = "LanguageNorwegian";
        public const string LanguagePolish = "LanguagePolish";
        public const string LanguagePortuguese = "LanguagePortuguese";
        public const string LanguageRomanian = "LanguageRomanian";
        public const string LanguageRussian = "LanguageRussian";
        public const string LanguageSpanish = "LanguageSpanish";
        public const string LanguageSwedish = "LanguageSwedish";
        public const string LanguageUkrainian = "LanguageUkrainian";
        /// <summary>
        /// LastYearsReport, Leave and LevelupUICityIsNow are neighbours by ordinal order only.
        /// </summary>
        public const string LastYearsReport = "LastYearsReport";
        public const string Leave = "Leave";
        public const string LevelupUICityIsNow = "LevelupUICityIsNow";
        /// <summary>
        /// The value is a typeface name with a space before "SDF", which becomes the underscore in
        /// the identifier.
        /// </summary>
        public const string LiberationSans_SDF = "LiberationSans SDF";
        /// <summary>
        /// The four Library keys sort by suffix: Explanation, MaxKnowledgeBonus, NoGold, Title.
        /// </summary>
        public const string LibraryExplanation = "LibraryExplanation";
        public const string LibraryMaxKnowledgeBonus = "LibraryMaxKnowledgeBonus";
        public const string LibraryNoGold = "LibraryNoGold";
        public const string LibraryTitle = "LibraryTitle";
        /// <summary>
        /// Load sorts before Load game because a shorter string that is a prefix of a longer one
        /// ranks first. LoadSaveProblemLoadingStats follows because S is higher than space.
        /// </summary>
        public const string Load = "Load";
        public const string Load_game = "Load game";
        /// <summary>
        /// Each Log key names one log message. They are listed by suffix, so messages about the
        /// same event, such as the player-death keys, end up next to each other only when their
        /// suffixes share a start.
        /// </summary>
        public const string LoadSaveProblemLoadingStats = "LoadSaveProblemLoadingStats";
        public const string LogBuildingBreak = "LogBuildingBreak";
        public const string LogCemeteriesFull = "LogCemeteriesFull";
        public const string LogDeadBodyPlague = "LogDeadBodyPlague";
        public const string LogGameUINoBuilders = "LogGameUINoBuilders";
        public const string LogGameUIYear = "LogGameUIYear";
        public const string LogLoadSaveProblem = "LogLoadSaveProblem";
        public const string LogMerchantArrived = "LogMerchantArrived";
        public const string LogMerchantDeparting = "LogMerchantDeparting";
        public const string LogPeasantsKidnapped = "LogPeasantsKidnapped";
        public const string LogPlayerDeathDrowned = "LogPlayerDeathDrowned";
        public const string LogPlayerDeathMoat = "LogPlayerDeathMoat";
        public const string LogPlayerDeathMysterious = "LogPlayerDeathMysterious";
        public const string LogPlayerDeathStoneCutting = "LogPlayerDeathStoneCutting";
        public const string LogPlayerDeathWoodCutting = "LogPlayerDeathWoodCutting";
        /// <summary>
        /// Three numbered warnings, 1 to 3. A key built as "LogPlayerFailWarning" + n matches only
        /// for those three values.
        /// </summary>
        public const string LogPlayerFailWarning1 = "LogPlayerFailWarning1";
        public const string LogPlayerFailWarning2 = "LogPlayerFailWarning2";
        public const string LogPlayerFailWarning3 = "LogPlayerFailWarning3";
        public const string LogPlayerFireStarted = "LogPlayerFireStarted";
        public const string LogPlayerOldAgeDeath = "LogPlayerOldAgeDeath";
        public const string LogPlayerOldAgeDeathMultiple = "LogPlayerOldAgeDeathMultiple";
        /// <summary>
        /// The LogPlayerPersonAdd keys name eight different outcomes. The caller picks one by
        /// constant, so adding an outcome means adding a key here.
        /// </summary>
        public const string LogPlayerPersonAddFoundHomes = "LogPlayerPersonAddFoundHomes";
        public const string LogPlayerPersonAddLifeIsGood = "LogPlayerPersonAddLifeIsGood";
        public const string LogPlayerPersonAddLow = "LogPlayerPersonAddLow";
        public const string LogPlayerPersonAddLowLeft = "LogPlayerPersonAddLowLeft";
        public const string LogPlayerPersonAddNeedMoreHomes = "LogPlayerPersonAddNeedMoreHomes";
        public const string LogPlayerPersonAddNoneStayed = "LogPlayerPersonAddNoneStayed";
        public const string LogPlayerPersonAddTooUnhappy = "LogPlayerPersonAddTooUnhappy";
        public const string LogPlayerPersonAddVisitedNoneStayed = "LogPlayerPersonAddVisitedNoneStayed";
        public const string LogPlayerPersonAddVisitedSomeStayed = "LogPlayerPersonAddVisitedSomeStayed";
        public const string LogPlayerPlagueDeath = "LogPlayerPlagueDeath";
        public const string LogPlayerPlagueTakenIll = "LogPlayerPlagueTakenIll";
        public const string LogPlayerStarvedToDeath = "LogPlayerStarvedToDeath";
        public const string LogRockRemovalIron = "LogRockRemovalIron";
        public const string LogRockRemovalStone = "LogRockRemovalStone";
        public const string LogRockRemovalUsusableStone = "LogRockRemovalUsusableStone";
        /// <summary>
        /// The LogTownSquare keys come in two pairs. Each longer key extends the shorter one,
        /// FestivalFatigue after Festival and NewPeopleStayed after NewPeople, which is why each
        /// pair sorts together.
        /// </summary>
        public const string LogTownSquareFestival = "LogTownSquareFestival";
        public const string LogTownSquareFestivalFatigue = "LogTownSquareFestivalFatigue";
        public const string LogTownSquareNewPeople = "LogTownSquareNewPeople";
        public const string LogTownSquareNewPeopleStayed = "LogTownSquareNewPeopleStayed";
        public const string LogVikingsConverted = "LogVikingsConverted";
        /// <summary>
        /// The value holds two spaces after "changes", shown as two underscores in the identifier.
        /// </summary>
        public const string Lose_unsaved_changes__and_continue_load = "Lose unsaved changes  and continue load";
        public const string Low = "Low";
        public const string MainMenuInfrastructure = "MainMenuInfrastructure";
        public const string MainMenuLastestUpdate = "MainMenuLastestUpdate";
        /// <summary>
        /// Maritime, MarketTitle and Max Panning Speed sort by "Mari", "Mark", "Max".
        /// </summary>
        public const string Maritime = "Maritime";
        public const string MarketTitle = "MarketTitle";
        public const string Max_Panning_Speed = "Max Panning Speed";
        public const string Menu = "Menu";
        /// <summary>
        /// The Merchant keys share a prefix. MerchantsAndPortsTitle sorts after MerchantThanks
        /// because lowercase s ranks above capital T.
        /// </summary>
        public const string MerchantArrived = "MerchantArrived";
        public const string MerchantShip = "MerchantShip";
        public const string MerchantShipProgress = "MerchantShipProgress";
        public const string MerchantThanks = "MerchantThanks";
        public const string MerchantsAndPortsTitle = "MerchantsAndPortsTitle";
        public const string Kim_would_like_to_thank = "Kim would like to thank";
        public const string Military = "Military";
        public const string Mines = "Mines";
        public const string Move = "Move";
        public const string Music_Composition = "Music Composition";
        public const string Music_Volume = "Music Volume";
        public const string Music_by = "Music by";
        /// <summary>
        /// The achievement keys are stored in capitals with underscores in the value itself, so
        /// value and identifier are identical. Indices run from 1_0 to 1_11, each with a DESC and a
        /// NAME key, and text order puts 1_10 and 1_11 before 1_1. A key built as
        /// "NEW_ACHIEVEMENT_1_" + n + "_NAME" matches only for n from 0 to 11.
        /// </summary>
        public const string NEW_ACHIEVEMENT_1_0_DESC = "NEW_ACHIEVEMENT_1_0_DESC";
        public const string NEW_ACHIEVEMENT_1_0_NAME = "NEW_ACHIEVEMENT_1_0_NAME";
        public const string NEW_ACHIEVEMENT_1_10_DESC = "NEW_ACHIEVEMENT_1_10_DESC";
        public const string NEW_ACHIEVEMENT_1_10_NAME = "NEW_ACHIEVEMENT_1_10_NAME";
        public const string NEW_ACHIEVEMENT_1_11_DESC = "NEW_ACHIEVEMENT_1_11_DESC";
        public const string NEW_ACHIEVEMENT_1_11_NAME = "NEW_ACHIEVEMENT_1_11_NAME";
        public const string NEW_ACHIEVEMENT_1_1_DESC = "NEW_ACHIEVEMENT_1_1_DESC";
        public const string NEW_ACHIEVEMENT_1_1_NAME = "NEW_ACHIEVEMENT_1_1_NAME";
        public const string NEW_ACHIEVEMENT_1_2_DESC = "NEW_ACHIEVEMENT_1_2_DESC";
        public const string NEW_ACHIEVEMENT_1_2_NAME = "NEW_ACHIEVEMENT_1_2_NAME";
        public const string NEW_ACHIEVEMENT_1_3_DESC = "NEW_ACHIEVEMENT_1_3_DESC";
        public const string NEW_ACHIEVEMENT_1_3_NAME = "NEW_ACHIEVEMENT_1_3_NAME";
        public const string NEW_ACHIEVEMENT_1_4_DESC = "NEW_ACHIEVEMENT_1_4_DESC";
        public const string NEW_ACHIEVEMENT_1_4_NAME = "NEW_ACHIEVEMENT_1_4_NAME";
        public const string NEW_ACHIEVEMENT_1_5_DESC = "NEW_ACHIEVEMENT_1_5_DESC";
        public const string NEW_ACHIEVEMENT_1_5_NAME = "NEW_ACHIEVEMENT_1_5_NAME";
        public const string NEW_ACHIEVEMENT_1_6_DESC = "NEW_ACHIEVEMENT_1_6_DESC";
        public const string NEW_ACHIEVEMENT_1_6_NAME = "NEW_ACHIEVEMENT_1_6_NAME";
        public const string NEW_ACHIEVEMENT_1_7_DESC = "NEW_ACHIEVEMENT_1_7_DESC";
        public const string NEW_ACHIEVEMENT_1_7_NAME = "NEW_ACHIEVEMENT_1_7_NAME";
        public const string NEW_ACHIEVEMENT_1_8_DESC = "NEW_ACHIEVEMENT_1_8_DESC";
        public const string NEW_ACHIEVEMENT_1_8_NAME = "NEW_ACHIEVEMENT_1_8_NAME";
        public const string NEW_ACHIEVEMENT_1_9_DESC = "NEW_ACHIEVEMENT_1_9_DESC";
        public const string NEW_ACHIEVEMENT_1_9_NAME = "NEW_ACHIEVEMENT_1_9_NAME";
        /// <summary>
        /// Name Your Kingdom sorts before NeedsFullStaff because the space after "Name" is compared
        /// against e and ranks lower.
        /// </summary>
        public const string Name_Your_Kingdom = "Name Your Kingdom";
        public const string NeedsFullStaff = "NeedsFullStaff";
        public const string New_game = "New game";
        public const string News = "News";
        public const string News_from_Example_Studio = "News from Example Studio";
        /// <summary>
        /// No Idle workers and Not fully staffed are spaced phrases. NoGoldForWages and NoriaStaff
        /// are camel-case keys; the space ranks below every letter, so No Idle workers sorts ahead
        /// of both.
        /// </summary>
        public const string No_Idle_workers = "No Idle workers";
        public const string NoGoldForWages = "NoGoldForWages";
        public const string NoriaStaff = "NoriaStaff";
        public const string Not_fully_staffed = "Not fully staffed";
        public const string NotEnoughSpaceInDock = "NotEnoughSpaceInDock";
        public const string Note = "Note";
        /// <summary>
        /// The hyphen in the value becomes an underscore in the identifier, as does the following
        /// space.
        /// </summary>
        public const string NotoSans_Bold_SDF = "NotoSans-Bold SDF";
        /// <summary>
        /// There is one key per decimal digit, 0 to 9. A key built as "Number" + d matches for
        /// every single digit d. For a two-digit number such as 12, "Number12" has no constant
        /// here.
        /// </summary>
        public const string Number0 = "Number0";
        public const string Number1 = "Number1";
        public const string Number2 = "Number2";
        public const string Number3 = "Number3";
        public const string Number4 = "Number4";
        public const string Number5 = "Number5";
        public const string Number6 = "Number6";
        public const string Number7 = "Number7";
        public const string Number8 = "Number8";
        public const string Number9 = "Number9";
        public const string OceanName = "OceanName";
        public const string Oh_no = "Oh no";
        public const string Open = "Open";
        /// <summary>
        /// The four Orchard keys sort by suffix. OrchardFertileError is distinct from
        /// FieldFertilityError despite the similar wording.
        /// </summary>
        public const string OrchardExplanationFertility = "OrchardExplanationFertility";
        public const string OrchardExplanationMaster = "OrchardExplanationMaster";
        public const string OrchardFertileError = "OrchardFertileError";
        public const string OrchardTitle = "OrchardTitle";
        public const string OutOfBounds = "OutOfBounds";
        /// <summary>
        /// OutputUIClosed and OutputUINotFullyStaffed are two UI states that share one prefix.
        /// </summary>
        public const string OutputUIClosed = "OutputUIClosed";
        public const string OutputUINotFullyStaffed = "OutputUINotFullyStaffed";
        /// <summary>
        /// Overwrite sorts before Overwrite previous save because it is a prefix of it.
        /// </summary>
        public const string Overwrite = "Overwrite";
        public const string Overwrite_previous_save = "Overwrite previous save";
        /// <summary>
        /// The PVR-prefixed keys each name one condition on where something may be placed. They are
        /// listed by suffix, so related conditions, such as the Noria ones, are grouped only by the
        /// text that follows "PVR".
        /// </summary>
        public const string PVRBadStartingArea = "PVRBadStartingArea";
        public const string PVRBlockedByExistingStructure = "PVRBlockedByExistingStructure";
        public const string PVRBlockedByStones = "PVRBlockedByStones";
        public const string PVRBridgesInWater = "PVRBridgesInWater";
        public const string PVRBuildAnOutpostOnUnclaimedLand = "PVRBuildAnOutpostOnUnclaimedLand";
        public const string PVRCannotBuildOnDeepWater = "PVRCannotBuildOnDeepWater";
        public const string PVRCannotBuildOnWater = "PVRCannotBuildOnWater";
        public const string PVRCastleBlockSupport = "PVRCastleBlockSupport";
        public const string PVRCastleBlocksOfLikeType = "PVRCastleBlocksOfLikeType";
        public const string PVRChamberOfWarExists = "PVRChamberOfWarExists";
        public const string PVRClearTreesFirst = "PVRClearTreesFirst";
        public const string PVRDockNearWater = "PVRDockNearWater";
        public const string PVRFirstRoadAdjacent = "PVRFirstRoadAdjacent";
        public const string PVRForesterNearTrees = "PVRForesterNearTrees";
        public const string PVRForesterTooClose = "PVRForesterTooClose";
        public const string PVRIronMineOrientation = "PVRIronMineOrientation";
        public const string PVRIronNearStone = "PVRIronNearStone";
        public const string PVRMustBeAgainstRock = "PVRMustBeAgainstRock";
        public const string PVRMustBeFertile = "PVRMustBeFertile";
        public const string PVRMustBeFlatLand = "PVRMustBeFlatLand";
        public const string PVRNoriaBaseOnLand = "PVRNoriaBaseOnLand";
        /// <summary>
        /// The four PVRNoria keys are separate. Two differ only by "Fresh", so code that picks one
        /// must match the full suffix.
        /// </summary>
        public const string PVRNoriaTooCloseToExisting = "PVRNoriaTooCloseToExisting";
        public const string PVRNoriaWheelOnFreshWater = "PVRNoriaWheelOnFreshWater";
        public const string PVRNoriaWheelOnWater = "PVRNoriaWheelOnWater";
        public const string PVROneOutpostPerLandmass = "PVROneOutpostPerLandmass";
        public const string PVROnlyStackOnCastleBlocks = "PVROnlyStackOnCastleBlocks";
        public const string PVROutsideOfTerritory = "PVROutsideOfTerritory";
        public const string PVRPierInWater = "PVRPierInWater";
        public const string PVRQuarryNearStone = "PVRQuarryNearStone";
        public const string PVRQuarryOrientation = "PVRQuarryOrientation";
        public const string PVRRoadNotOnLand = "PVRRoadNotOnLand";
        public const string PVRRoadsMustTouch = "PVRRoadsMustTouch";
        public const string PVRShipsInWater = "PVRShipsInWater";
        public const string PVRTooCloseToWolves = "PVRTooCloseToWolves";
        public const string PVRTooManyIronMines = "PVRTooManyIronMines";
        public const string PVRTooManyQuarries = "PVRTooManyQuarries";
        public const string PVRWellOnGround = "PVRWellOnGround";
        public const string PVRWoodCastleWallLimit = "PVRWoodCastleWallLimit";
        public const string PVRWrongIsland = "PVRWrongIsland";
        /// <summary>
        /// Paused sorts before the spaced Paxlon key because u is lower than x.
        /// </summary>
        public const string Paused = "Paused";
        /// <summary>
        /// The value holds two spaces after "Paxlon". The related lowercase "paxlon instructions"
        /// key sorts near the end because lowercase p ranks above every capital.
        /// </summary>
        public const string Paxlon__no_threats = "Paxlon  no threats";
        /// <summary>
        /// Singular and plural are separate keys for both Peasant and Person. Choosing between them
        /// by count is left to the caller.
        /// </summary>
        public const string PeasantPlural = "PeasantPlural";
        public const string PeasantSingular = "PeasantSingular";
        public const string PerSecond = "PerSecond";
        /// <summary>
        /// The two Permanently keys share a start and sort by "d" of delete before "r" of remove.
        /// </summary>
        public const string Permanently_delete_saved_game = "Permanently delete saved game";
        public const string Permanently_remove_this_deposit = "Permanently remove this deposit";
        public const string PersonPlural = "PersonPlural";
        public const string PersonSingular = "PersonSingular";
        /// <summary>
        /// The PersonUISkill keys name four skill grades in alphabetical order, Apprentice,
        /// GrandMaster, Journeyman, Master, which is not their rank.
        /// </summary>
        public const string PersonUISkillApprentice = "PersonUISkillApprentice";
        public const string PersonUISkillGrandMaster = "PersonUISkillGrandMaster";
        public const string PersonUISkillJourneyman = "PersonUISkillJourneyman";
        public const string PersonUISkillMaster = "PersonUISkillMaster";
        public const string PersonUIYearsOld = "PersonUIYearsOld";
        public const string Lee_would_like_to_thank = "Lee would like to thank";
        /// <summary>
        /// The Player keys cover happiness changes from dragons, plague and vikings. Each is a
        /// separate constant, and the dragon keys sort together because of the shared
        /// "PlayerHappinessModDragon" start.
        /// </summary>
        public const string PlayerDespairForVikings = "PlayerDespairForVikings";
        public const string PlayerHappinessModDragonAttacked = "PlayerHappinessModDragonAttacked";
        public const string PlayerHappinessModDragonDrivenAway = "PlayerHappinessModDragonDrivenAway";
        public const string PlayerHappinessModDragonKill = "PlayerHappinessModDragonKill";
        public const string PlayerHappinessModWorriedDragons = "PlayerHappinessModWorriedDragons";
        public const string PlayerPlagueDeathSadness = "PlayerPlagueDeathSadness";
        public const string PlayerPlagueUnease = "PlayerPlagueUnease";
        public const string PlayerVikingAttackHappinessMod = "PlayerVikingAttackHappinessMod";
        public const string PlayerVikingsKilledHappinessMod = "PlayerVikingsKilledHappinessMod";
        /// <summary>
        /// The three PopulationUI keys share a prefix. BuildAnOutput sorts before BuildaKeep
        /// because capital A ranks below lowercase a.
        /// </summary>
        public const string PopulationUIBuildAnOutput = "PopulationUIBuildAnOutput";
        public const string PopulationUIBuildaKeep = "PopulationUIBuildaKeep";
        public const string PopulationUIUnnamedRegion = "PopulationUIUnnamedRegion";
        /// <summary>
        /// Post Effects, Preferences and Price sort by their second letters o, r, r and then by "e"
        /// before "i".
        /// </summary>
        public const string Post_Effects = "Post Effects";
        public const string Preferences = "Preferences";
        public const string Price = "Price";
        /// <summary>
        /// Quarries and the QuarryProductionHalted, QuarryResourceRemoved, QuarryTitle and
        /// QuarryTools keys sort by "ie" before "y". The lowercase "productionhalt-quarry" key near
        /// the end is a different string.
        /// </summary>
        public const string Quarries = "Quarries";
        public const string QuarryProductionHalted = "QuarryProductionHalted";
        public const string QuarryResourceRemoved = "QuarryResourceRemoved";
        public const string QuarryTitle = "QuarryTitle";
        public const string QuarryTools = "QuarryTools";
        public const string QuaryMasters = "QuaryMasters";
        public const string Quit = "Quit";
        public const string Quit_You_will_lose_all_unsaved_progress = "Quit You will lose all unsaved progress";
        /// <summary>
        /// ReadyAndWaiting and RebuildButtonHotkeyTooltip fall between the Quit and Recruit keys by
        /// ordinal comparison.
        /// </summary>
        public const string ReadyAndWaiting = "ReadyAndWaiting";
        public const string RebuildButtonHotkeyTooltip = "RebuildButtonHotkeyTooltip";
        public const string Recooperate = "Recooperate";
        /// <summary>
        /// Recruit sorts before Recruit Nearby because it is a prefix of it. The lowercase "recruit
        /// instructions" key near the end is another string.
        /// </summary>
        public const string Recruit = "Recruit";
        public const string Recruit_Nearby = "Recruit Nearby";
        public const string Refuse = "Refuse";
        public const string RegionNameKingDecree = "RegionNameKingDecree";
        /// <summary>
        /// The Relation keys name nine attitude levels plus RelationStatus, listed alphabetically
        /// rather than from worst to best. Mapping a numeric relation value to a key is left to the
        /// caller.
        /// </summary>
        public const string RelationDislikesYou = "RelationDislikesYou";
        public const string RelationEnemies = "RelationEnemies";
        public const string RelationFriends = "RelationFriends";
        public const string RelationFriendsForever = "RelationFriendsForever";
        public const string RelationHatesYou = "RelationHatesYou";
        public const string RelationLikesYou = "RelationLikesYou";
        public const string RelationNeutral = "RelationNeutral";
        public const string RelationReallyDislikesYou = "RelationReallyDislikesYou";
        public const string RelationReallyLikesYou = "RelationReallyLikesYou";
        public const string RelationStatus = "RelationStatus";
        public const string RequiresColon = "RequiresColon";
        /// <summary>
        /// Reset View and the lowercase "reset view instructions" key differ in case and length, so
        /// they never compare equal.
        /// </summary>
        public const string Reset_View = "Reset View";
        public const string Resolution = "Resolution";
        public const string ResolutionManagerCustom = "ResolutionManagerCustom";
        /// <summary>
        /// ResourceAmountHasNo and ResourceAmountStoredAndReady differ after "ResourceAmount";
        /// Resources being accepted sorts next because "s" follows "Resource".
        /// </summary>
        public const string ResourceAmountHasNo = "ResourceAmountHasNo";
        public const string ResourceAmountStoredAndReady = "ResourceAmountStoredAndReady";
        public const string Resources_being_accepted = "Resources being accepted";
        public const string Return = "Return";
        public const string RivalKingdomOptionsTitle = "RivalKingdomOptionsTitle";
        public const string RockRemoval = "RockRemoval";
        public const string Rotate = "Rotate";
        public const string RubbleUIRebuild = "RubbleUIRebuild";
        /// <summary>
        /// The value holds three spaces after "SFX", shown as three underscores in the identifier.
        /// </summary>
        public const string SFX___Sound_Works = "SFX   Sound Works";
        public const string SFX_Volume = "SFX Volume";
        /// <summary>
        /// SSAO sorts before the SU_ keys because A is lower than U at the second letter.
        /// </summary>
        public const string SSAO = "SSAO";
        /// <summary>
        /// The SU_ keys come in pairs, with one member of each ending in "Unlocked". The underscore
        /// after SU is part of the value, not a replaced space. SU_StrongSailsUnlocked sorts ahead
        /// of SU_StrongerSails because capital S ranks below lowercase e.
        /// </summary>
        public const string SU_ArmorPiercingArrows = "SU_ArmorPiercingArrows";
        public const string SU_ArmorPiercingArrowsUnlocked = "SU_ArmorPiercingArrowsUnlocked";
        public const string SU_ArmorPiercingBallistas = "SU_ArmorPiercingBallistas";
        public const string SU_ArmorPiercingBallistasUnlocked = "SU_ArmorPiercingBallistasUnlocked";
        public const string SU_BeautifulTapestries = "SU_BeautifulTapestries";
        public const string SU_BeautifulTapestriesUnlocked = "SU_BeautifulTapestriesUnlocked";
        public const string SU_BetterBreadOvens = "SU_BetterBreadOvens";
        public const string SU_BetterBreadOvensUnlocked = "SU_BetterBreadOvensUnlocked";
        public const string SU_FineRugs = "SU_FineRugs";
        public const string SU_FineRugsUnlocked = "SU_FineRugsUnlocked";
        public const string SU_ImprovedConstruction = "SU_ImprovedConstruction";
        public const string SU_ImprovedConstructionUnlocked = "SU_ImprovedConstructionUnlocked";
        public const string SU_StrongSailsUnlocked = "SU_StrongSailsUnlocked";
        public const string SU_StrongerSails = "SU_StrongerSails";
        public const string Dana_Hart__Erin_Cole__Jordan_Pike__Quinn_Ford__Ril = "Dana Hart  Erin Cole  Jordan Pike  Quinn Ford  Riley Shaw  Avery Stone  Parker Wade and Skyler Bright";
        /// <summary>
        /// Save sorts before Save Quit because it is a prefix of it. The value of Save___Quit holds
        /// three spaces, shown as three underscores.
        /// </summary>
        public const string Save = "Save";
        public const string Save___Quit = "Save   Quit";
        /// <summary>
        /// The SaveLoad keys share a prefix; SaveLoadUIMakeNewSave falls between Citizens and Year
        /// by U.
        /// </summary>
        public const string SaveLoadCitizens = "SaveLoadCitizens";
        public const string SaveLoadUIMakeNewSave = "SaveLoadUIMakeNewSave";
        public const string SaveLoadYear = "SaveLoadYear";
        /// <summary>
        /// Sell, Send and the Send keys that follow sort by "l" before "n". Send sorts before Send
        /// Save and Send to because it is a prefix of both.
        /// </summary>
        public const string Sell = "Sell";
        public const string Send = "Send";
        public const string Send_Save = "Send Save";
        public const string Send_Save_to_Example_Studio = "Send Save to Example Studio";
        public const string Send_to = "Send to";
        /// <summary>
        /// SendSaveSendSave and SendSaveSending share the start "SendSaveSend" and differ by S
        /// before i.
        /// </summary>
        public const string SendSaveSendSave = "SendSaveSendSave";
        public const string SendSaveSending = "SendSaveSending";
        /// <summary>
        /// SettingStreamerMode sorts before Settings because capital S ranks below lowercase s.
        /// </summary>
        public const string SettingStreamerMode = "SettingStreamerMode";
        public const string Settings = "Settings";
        public const string Settings_menu = "Settings menu";
        public const string Shadows = "Shadows";
        public const string Share = "Share";
        public const string Share_you_city_s_progress = "Share you city s progress";
        /// <summary>
        /// ShipPathFailed and the ShipUI keys sort by P before U. The ShipUI keys follow their own
        /// suffixes: Add, Description, Destination, Dropoff, Pickup, Title.
        /// </summary>
        public const string ShipPathFailed = "ShipPathFailed";
        public const string ShipUIAddDestination = "ShipUIAddDestination";
        public const string ShipUIAddResource = "ShipUIAddResource";
        public const string ShipUIDescription = "ShipUIDescription";
        public const string ShipUIDestination = "ShipUIDestination";
        public const string ShipUIDropoffResources = "ShipUIDropoffResources";
        public const string ShipUIPickupResources = "ShipUIPickupResources";
        public const string ShipUITitle = "ShipUITitle";
        /// <summary>
        /// Show sorts before Show Clouds because it is a prefix of it.
        /// </summary>
        public const string Show = "Show";
        public const string Show_Clouds = "Show Clouds";
        public const string SiegeMonsterOgre = "SiegeMonsterOgre";
        public const string Sire__something_is_wrong = "Sire  something is wrong";
        /// <summary>
        /// The SkillName keys name one skill each. SkillNameCharcoal_Making holds a space in its
        /// value, so its identifier has an underscore where the others have none.
        /// </summary>
        public const string SkillForgetting = "SkillForgetting";
        public const string SkillLearning = "SkillLearning";
        public const string SkillNameAgriculture = "SkillNameAgriculture";
        public const string SkillNameArchery = "SkillNameArchery";
        public const string SkillNameBaking = "SkillNameBaking";
        public const string SkillNameBallisteer = "SkillNameBallisteer";
        public const string SkillNameBarkeeping = "SkillNameBarkeeping";
        public const string SkillNameBlacksmithing = "SkillNameBlacksmithing";
        public const string SkillNameCharcoal_Making = "SkillNameCharcoal Making";
        public const string SkillNameMasonry = "SkillNameMasonry";
        public const string SkillNameMining = "SkillNameMining";
        public const string SkillNamePiety = "SkillNamePiety";
        public const string SkillNameStonecutting = "SkillNameStonecutting";
        public const string SkillNameWoodcutting = "SkillNameWoodcutting";
        /// <summary>
        /// SoldierNoWageQuit is a prefix of SoldierNoWageQuitWarning, so the shorter key sorts
        /// first.
        /// </summary>
        public const string SoldierNoWageQuit = "SoldierNoWageQuit";
        public const string SoldierNoWageQuitWarning = "SoldierNoWageQuitWarning";
        public const string Soldiers = "Soldiers";
        /// <summary>
        /// The value holds two spaces after "Sommern". The lowercase "sommern instructions" key
        /// sorts near the end.
        /// </summary>
        public const string Sommern__easy = "Sommern  easy";
        public const string Sound_Effects_by = "Sound Effects by";
        public const string SpecialItem = "SpecialItem";
        public const string SpecialUpgrade = "SpecialUpgrade";
        public const string SplashScreenNames = "SplashScreenNames";
        public const string Standard_Mode = "Standard Mode";
        public const string Standard_Mode_Desc = "Standard Mode Desc";
        /// <summary>
        /// The Steam-prefixed keys include 18 system requirement entries: for each of Linux, Mac
        /// and Win there is a Min and a Rec variant of Graphics, SpecOS and SpecProc. A key built
        /// as "Steam" + os + level + field matches only for those three values of each part. For
        /// example, "Steam" + "Mac" + "Rec" + "SpecOS" gives SteamMacRecSpecOS.
        /// </summary>
        public const string SteamHeaderCityDesign = "SteamHeaderCityDesign";
        public const string SteamHeaderFortifyAndDefend = "SteamHeaderFortifyAndDefend";
        public const string SteamHeaderLivingWorld = "SteamHeaderLivingWorld";
        public const string SteamLinuxMinGraphics = "SteamLinuxMinGraphics";
        public const string SteamLinuxMinSpecOS = "SteamLinuxMinSpecOS";
        public const string SteamLinuxMinSpecProc = "SteamLinuxMinSpecProc";
        public const string SteamLinuxRecGraphics = "SteamLinuxRecGraphics";
        public const string SteamLinuxRecSpecOS = "SteamLinuxRecSpecOS";
        public const string SteamLinuxRecSpecProc = "SteamLinuxRecSpecProc";
        public const string SteamLongDescription = "SteamLongDescription";
        public const string SteamMacMinGraphics = "SteamMacMinGraphics";
        public const string SteamMacMinSpecOS = "SteamMacMinSpecOS";
        public const string SteamMacMinSpecProc = "SteamMacMinSpecProc";
        public const string SteamMacRecGraphics = "SteamMacRecGraphics";
        public const string SteamMacRecSpecOS = "SteamMacRecSpecOS";
        public const string SteamMacRecSpecProc = "SteamMacRecSpecProc";
        public const string SteamShortDescription = "SteamShortDescription";
        public const string SteamWinMinGraphics = "SteamWinMinGraphics";
        public const string SteamWinMinSpecOS = "SteamWinMinSpecOS";
        public const string SteamWinMinSpecProc = "SteamWinMinSpecProc";
        public const string SteamWinRecGraphics = "SteamWinRecGraphics";
        public const string SteamWinRecSpecOS = "SteamWinRecSpecOS";
        public const string SteamWinRecSpecProc = "SteamWinRecSpecProc";
        /// <summary>
        /// The five Stockpile keys sort by suffix. StockpileCurrent and StockpileDesired form a
        /// pair that the caller shows together.
        /// </summary>
        public const string StockpileCurrent = "StockpileCurrent";
        public const string StockpileDesired = "StockpileDesired";
        public const string StockpileEmpty = "StockpileEmpty";
        public const string StockpileResourcesStored = "StockpileResourcesStored";
        public const string StockpileTitle = "StockpileTitle";
        /// <summary>
        /// StoneInfoDetails and StoneInfoTitle follow the same Details and Title pairing as the
        /// Iron, Tool and Wood info keys.
        /// </summary>
        public const string StoneInfoDetails = "StoneInfoDetails";
        public const string StoneInfoTitle = "StoneInfoTitle";
        /// <summary>
        /// The five Tavern keys sort by suffix. TavernNoFood is a separate string from
        /// HomeManorNoFood.
        /// </summary>
        public const string TavernBaseHappiness = "TavernBaseHappiness";
        public const string TavernExplanationConsumes = "TavernExplanationConsumes";
        public const string TavernMasterBrewers = "TavernMasterBrewers";
        public const string TavernNoFood = "TavernNoFood";
        public const string TavernTitle = "TavernTitle";
        /// <summary>
        /// TaxCollectionRate is a prefix of TaxCollectionRateWarning and sorts first.
        /// ThroneRoomTaxRate is unrelated by prefix.
        /// </summary>
        public const string TaxCollectionRate = "TaxCollectionRate";
        public const string TaxCollectionRateWarning = "TaxCollectionRateWarning";
        public const string Terrain_Generation_Seed = "Terrain Generation Seed";
        public const string Thanks_for_playing_Kingdoms_and_Castles = "Thanks for playing Kingdoms and Castles";
        /// <summary>
        /// The six The keys are credit tier headings, listed alphabetically, which places The Brave
        /// Knights first.
        /// </summary>
        public const string The_Brave_Knights = "The Brave Knights";
        public const string The_Esteemed_Lords_and_Ladies = "The Esteemed Lords and Ladies";
        public const string The_Esteemed_Princes_and_Princesses = "The Esteemed Princes and Princesses";
        public const string The_High_Kings = "The High Kings";
        public const string The_Noble_Nobles = "The Noble Nobles";
        public const string The_Wise_Merchants = "The Wise Merchants";
        public const string TheWitch = "TheWitch";
        public const string ThroneRoomTaxRate = "ThroneRoomTaxRate";
        /// <summary>
        /// The TileInfo keys describe one tile property each, such as fertility, water or wolf
        /// dens. TileInfoDeepWaterOnlyShips and TileInfoWolfDenDetail extend shorter keys and so
        /// sort right after them.
        /// </summary>
        public const string TileInfoBarren = "TileInfoBarren";
        public const string TileInfoCancel = "TileInfoCancel";
        public const string TileInfoChop = "TileInfoChop";
        public const string TileInfoDeepWater = "TileInfoDeepWater";
        public const string TileInfoDeepWaterOnlyShips = "TileInfoDeepWaterOnlyShips";
        public const string TileInfoEmptyCave = "TileInfoEmptyCave";
        public const string TileInfoFertile = "TileInfoFertile";
        public const string TileInfoForest = "TileInfoForest";
        public const string TileInfoIron = "TileInfoIron";
        public const string TileInfoIrrigated = "TileInfoIrrigated";
        public const string TileInfoNeedKeepToChop = "TileInfoNeedKeepToChop";
        public const string TileInfoPossibleFarms = "TileInfoPossibleFarms";
        public const string TileInfoSaltWater = "TileInfoSaltWater";
        public const string TileInfoStone = "TileInfoStone";
        public const string TileInfoUnusableStone = "TileInfoUnusableStone";
        public const string TileInfoVeryFertile = "TileInfoVeryFertile";
        public const string TileInfoWater = "TileInfoWater";
        public const string TileInfoWolfDen = "TileInfoWolfDen";
        public const string TileInfoWolfDenDetail = "TileInfoWolfDenDetail";
        public const string ToolInfoDetails = "ToolInfoDetails";
        public const string ToolInfoTitle = "ToolInfoTitle";
        public const string ToolTipBuildTreasureRoom = "ToolTipBuildTreasureRoom";
        /// <summary>
        /// The pause key and three speed keys share a prefix. A key built as
        /// "TooltipTimeButtonSpeed" + n matches only for n from 1 to 3.
        /// </summary>
        public const string TooltipTimeButtonPause = "TooltipTimeButtonPause";
        public const string TooltipTimeButtonSpeed1 = "TooltipTimeButtonSpeed1";
        public const string TooltipTimeButtonSpeed2 = "TooltipTimeButtonSpeed2";
        public const string TooltipTimeButtonSpeed3 = "TooltipTimeButtonSpeed3";
        public const string TooltipWorkerUIDemolish = "TooltipWorkerUIDemolish";
        /// <summary>
        /// Total is a prefix of TotalChangeLastYear, so it sorts first; Town follows because "w"
        /// ranks above "t".
        /// </summary>
        public const string Total = "Total";
        public const string TotalChangeLastYear = "TotalChangeLastYear";
        public const string Town = "Town";
        /// <summary>
        /// The TownName keys pair decree and level-up lines with UntitledCity variants. Each
        /// variant extends its base key and so sorts directly after it.
        /// </summary>
        public const string TownNameDecreeUntitledCity = "TownNameDecreeUntitledCity";
        public const string TownNameKingDecree = "TownNameKingDecree";
        public const string TownNameLevelUp = "TownNameLevelUp";
        public const string TownNameLevelUpUntitledCity = "TownNameLevelUpUntitledCity";
        public const string TownSquareFestival = "TownSquareFestival";
        public const string TownSquareHappinessMod = "TownSquareHappinessMod";
        /// <summary>
        /// Train New Hero and Train Soldier are spaced; Training is not, and sorts after both
        /// because the space ranks below "i".
        /// </summary>
        public const string Train_New_Hero = "Train New Hero";
        public const string Train_Soldier = "Train Soldier";
        public const string Training = "Training";
        public const string TranslationCreditsTitle = "TranslationCreditsTitle";
        /// <summary>
        /// Each TransportShip key names one ship control or state. They sort by suffix from Destroy
        /// to WhenDone.
        /// </summary>
        public const string TransportShipDestroy = "TransportShipDestroy";
        public const string TransportShipHelp = "TransportShipHelp";
        public const string TransportShipPaused = "TransportShipPaused";
        public const string TransportShipRepeat = "TransportShipRepeat";
        public const string TransportShipSailing = "TransportShipSailing";
        public const string TransportShipStop = "TransportShipStop";
        public const string TransportShipViewHold = "TransportShipViewHold";
        public const string TransportShipWhenDone = "TransportShipWhenDone";
        /// <summary>
        /// The three Twitch keys are spaced phrases. They are separate from the Voter and Votable
        /// keys further down, which carry no Twitch prefix.
        /// </summary>
        public const string Twitch_Handle = "Twitch Handle";
        public const string Twitch_Viewer_Participation = "Twitch Viewer Participation";
        public const string Twitch_Viewer_Results = "Twitch Viewer Results";
        public const string UIScale = "UIScale";
        /// <summary>
        /// UnlockBuildButtonTooltip is a prefix of its Path and TreasureRoom forms, so it sorts
        /// first.
        /// </summary>
        public const string UnlockBuildButtonTooltip = "UnlockBuildButtonTooltip";
        public const string UnlockBuildButtonTooltipPath = "UnlockBuildButtonTooltipPath";
        public const string UnlockBuildButtonTooltipTreasureRoom = "UnlockBuildButtonTooltipTreasureRoom";
        public const string Username = "Username";
        /// <summary>
        /// The space in the value becomes the underscore in the identifier.
        /// </summary>
        public const string V_Sync = "V Sync";
        public const string VIKINGS_INVADING = "VIKINGS INVADING";
        public const string Version = "Version";
        public const string View = "View";
        public const string VikingDragonTimer = "VikingDragonTimer";
        public const string VikingShip = "VikingShip";
        /// <summary>
        /// The Villager status keys, Homeless, Hungry, ListHOH, Sick and Starving, sort by suffix.
        /// </summary>
        public const string VillagerHomeless = "VillagerHomeless";
        public const string VillagerHungry = "VillagerHungry";
        public const string VillagerListHOH = "VillagerListHOH";
        public const string VillagerSick = "VillagerSick";
        public const string VillagerStarving = "VillagerStarving";
        /// <summary>
        /// Dragon thoughts run from 1 to 25, listed in text order. A key built as
        /// "VillagerThoughtDragon" + n matches only for n from 1 to 25. For example, n = 3 gives
        /// VillagerThoughtDragon3, while n = 26 matches nothing here.
        /// </summary>
        public const string VillagerThoughtDragon1 = "VillagerThoughtDragon1";
        public const string VillagerThoughtDragon10 = "VillagerThoughtDragon10";
        public const string VillagerThoughtDragon11 = "VillagerThoughtDragon11";
        public const string VillagerThoughtDragon12 = "VillagerThoughtDragon12";
        public const string VillagerThoughtDragon13 = "VillagerThoughtDragon13";
        public const string VillagerThoughtDragon14 = "VillagerThoughtDragon14";
        public const string VillagerThoughtDragon15 = "VillagerThoughtDragon15";
        public const string VillagerThoughtDragon16 = "VillagerThoughtDragon16";
        public const string VillagerThoughtDragon17 = "VillagerThoughtDragon17";
        public const string VillagerThoughtDragon18 = "VillagerThoughtDragon18";
        public const string VillagerThoughtDragon19 = "VillagerThoughtDragon19";
        public const string VillagerThoughtDragon2 = "VillagerThoughtDragon2";
        public const string VillagerThoughtDragon20 = "VillagerThoughtDragon20";
        public const string VillagerThoughtDragon21 = "VillagerThoughtDragon21";
        public const string VillagerThoughtDragon22 = "VillagerThoughtDragon22";
        public const string VillagerThoughtDragon23 = "VillagerThoughtDragon23";
        public const string VillagerThoughtDragon24 = "VillagerThoughtDragon24";
        public const string VillagerThoughtDragon25 = "VillagerThoughtDragon25";
        public const string VillagerThoughtDragon3 = "VillagerThoughtDragon3";
        public const string VillagerThoughtDragon4 = "VillagerThoughtDragon4";
        public const string VillagerThoughtDragon5 = "VillagerThoughtDragon5";
        public const string VillagerThoughtDragon6 = "VillagerThoughtDragon6";
        public const string VillagerThoughtDragon7 = "VillagerThoughtDragon7";
        public const string VillagerThoughtDragon8 = "VillagerThoughtDragon8";
        public const string VillagerThoughtDragon9 = "VillagerThoughtDragon9";
        /// <summary>
        /// Normal thoughts run from 1 to 14, a different range from the dragon series above. A
        /// random pick that uses one range for both series would name keys that do not exist here,
        /// for example "VillagerThoughtNormal20".
        /// </summary>
        public const string VillagerThoughtNormal1 = "VillagerThoughtNormal1";
        public const string VillagerThoughtNormal10 = "VillagerThoughtNormal10";
        public const string VillagerThoughtNormal11 = "VillagerThoughtNormal11";
        public const string VillagerThoughtNormal12 = "VillagerThoughtNormal12";
        public const string VillagerThoughtNormal13 = "VillagerThoughtNormal13";
        public const string VillagerThoughtNormal14 = "VillagerThoughtNormal14";
        public const string VillagerThoughtNormal2 = "VillagerThoughtNormal2";
        public const string VillagerThoughtNormal3 = "VillagerThoughtNormal3";
        public const string VillagerThoughtNormal4 = "VillagerThoughtNormal4";
        public const string VillagerThoughtNormal5 = "VillagerThoughtNormal5";
        public const string VillagerThoughtNormal6 = "VillagerThoughtNormal6";
        public const string VillagerThoughtNormal7 = "VillagerThoughtNormal7";
        public const string VillagerThoughtNormal8 = "VillagerThoughtNormal8";
        public const string VillagerThoughtNormal9 = "VillagerThoughtNormal9";
        /// <summary>
        /// The value holds two spaces after "Vintar". The lowercase "vintar instructions" key is
        /// the last entry in the class.
        /// </summary>
        public const string Vintar__hard = "Vintar  hard";
        /// <summary>
        /// The Votable keys come in 41 pairs, one ending in Description and one in Title, with
        /// Description first because D ranks below T. A key built as "Votable" + name + "Title"
        /// matches only for the names used here. For example, "Votable" + "OgreBlitz" + "Title"
        /// gives VotableOgreBlitzTitle.
        /// </summary>
        public const string VotableBetterBarracksTrainingDescription = "VotableBetterBarracksTrainingDescription";
        public const string VotableBetterBarracksTrainingTitle = "VotableBetterBarracksTrainingTitle";
        public const string VotableBetterBlacksmithsDescription = "VotableBetterBlacksmithsDescription";
        public const string VotableBetterBlacksmithsTitle = "VotableBetterBlacksmithsTitle";
        public const string VotableBetterCharcoalMakersDescription = "VotableBetterCharcoalMakersDescription";
        public const string VotableBetterCharcoalMakersTitle = "VotableBetterCharcoalMakersTitle";
        public const string VotableBetterCropYieldDescription = "VotableBetterCropYieldDescription";
        public const string VotableBetterCropYieldTitle = "VotableBetterCropYieldTitle";
        public const string VotableBetterMinesDescription = "VotableBetterMinesDescription";
        public const string VotableBetterMinesTitle = "VotableBetterMinesTitle";
        public const string VotableBetterQuarryDescription = "VotableBetterQuarryDescription";
        public const string VotableBetterQuarryTitle = "VotableBetterQuarryTitle";
        public const string VotableBuildingCostsReducedDescription = "VotableBuildingCostsReducedDescription";
        public const string VotableBuildingCostsReducedTitle = "VotableBuildingCostsReducedTitle";
        public const string VotableCharcoalAccidentDescription = "VotableCharcoalAccidentDescription";
        public const string VotableCharcoalAccidentTitle = "VotableCharcoalAccidentTitle";
        public const string VotableDestroyAnUnusableStoneDescription = "VotableDestroyAnUnusableStoneDescription";
        public const string VotableDestroyAnUnusableStoneTitle = "VotableDestroyAnUnusableStoneTitle";
        public const string VotableDragonSmiteDescription = "VotableDragonSmiteDescription";
        public const string VotableDragonSmiteTitle = "VotableDragonSmiteTitle";
        public const string VotableDragonStormDescription = "VotableDragonStormDescription";
        public const string VotableDragonStormTitle = "VotableDragonStormTitle";
        public const string VotableFastChoppingDescription = "VotableFastChoppingDescription";
        public const string VotableFastChoppingTitle = "VotableFastChoppingTitle";
        public const string VotableFastVillagersDescription = "VotableFastVillagersDescription";
        public const string VotableFastVillagersTitle = "VotableFastVillagersTitle";
        public const string VotableFasterAttackSpeedDescription = "VotableFasterAttackSpeedDescription";
        public const string VotableFasterAttackSpeedTitle = "VotableFasterAttackSpeedTitle";
        public const string VotableFeedEveryoneInstantlyDescription = "VotableFeedEveryoneInstantlyDescription";
        public const string VotableFeedEveryoneInstantlyTitle = "VotableFeedEveryoneInstantlyTitle";
        public const string VotableFreeBuildingDescription = "VotableFreeBuildingDescription";
        public const string VotableFreeBuildingTitle = "VotableFreeBuildingTitle";
        public const string VotableGrandFestivalDescription = "VotableGrandFestivalDescription";
        public const string VotableGrandFestivalTitle = "VotableGrandFestivalTitle";
        public const string VotableInstantDragonAttackDescription = "VotableInstantDragonAttackDescription";
        public const string VotableInstantDragonAttackTitle = "VotableInstantDragonAttackTitle";
        public const string VotableInstantVikingAttackDescription = "VotableInstantVikingAttackDescription";
        public const string VotableInstantVikingAttackTitle = "VotableInstantVikingAttackTitle";
        public const string VotableLightningStormDescription = "VotableLightningStormDescription";
        public const string VotableLightningStormTitle = "VotableLightningStormTitle";
        public const string VotableNormalPlagueDescription = "VotableNormalPlagueDescription";
        public const string VotableNormalPlagueTitle = "VotableNormalPlagueTitle";
        public const string VotableOgreBlitzDescription = "VotableOgreBlitzDescription";
        public const string VotableOgreBlitzTitle = "VotableOgreBlitzTitle";
        public const string VotablePlagueCureDescription = "VotablePlagueCureDescription";
        public const string VotablePlagueCureTitle = "VotablePlagueCureTitle";
        public const string VotablePopulationBoostDescription = "VotablePopulationBoostDescription";
        public const string VotablePopulationBoostTitle = "VotablePopulationBoostTitle";
        public const string VotableRatsEatFoodDescription = "VotableRatsEatFoodDescription";
        public const string VotableRatsEatFoodTitle = "VotableRatsEatFoodTitle";
        /// <summary>
        /// The six ResourceGift pairs differ only in the resource word: Armament, Charcoal, Iron,
        /// Stone, Tools, Wood.
        /// </summary>
        public const string VotableResourceGiftArmamentDescription = "VotableResourceGiftArmamentDescription";
        public const string VotableResourceGiftArmamentTitle = "VotableResourceGiftArmamentTitle";
        public const string VotableResourceGiftCharcoalDescription = "VotableResourceGiftCharcoalDescription";
        public const string VotableResourceGiftCharcoalTitle = "VotableResourceGiftCharcoalTitle";
        public const string VotableResourceGiftIronDescription = "VotableResourceGiftIronDescription";
        public const string VotableResourceGiftIronTitle = "VotableResourceGiftIronTitle";
        public const string VotableResourceGiftStoneDescription = "VotableResourceGiftStoneDescription";
        public const string VotableResourceGiftStoneTitle = "VotableResourceGiftStoneTitle";
        public const string VotableResourceGiftToolsDescription = "VotableResourceGiftToolsDescription";
        public const string VotableResourceGiftToolsTitle = "VotableResourceGiftToolsTitle";
        public const string VotableResourceGiftWoodDescription = "VotableResourceGiftWoodDescription";
        public const string VotableResourceGiftWoodTitle = "VotableResourceGiftWoodTitle";
        public const string VotableSlowVillagersDescription = "VotableSlowVillagersDescription";
        public const string VotableSlowVillagersTitle = "VotableSlowVillagersTitle";
        public const string VotableStrongerArmiesDescription = "VotableStrongerArmiesDescription";
        public const string VotableStrongerArmiesTitle = "VotableStrongerArmiesTitle";
        public const string VotableStrongerEnemiesDescription = "VotableStrongerEnemiesDescription";
        public const string VotableStrongerEnemiesTitle = "VotableStrongerEnemiesTitle";
        public const string VotableSuperPlagueDescription = "VotableSuperPlagueDescription";
        public const string VotableSuperPlagueTitle = "VotableSuperPlagueTitle";
        public const string VotableSuperSpeedTrollDescription = "VotableSuperSpeedTrollDescription";
        public const string VotableSuperSpeedTrollTitle = "VotableSuperSpeedTrollTitle";
        public const string VotableTimeOfPeaceDescription = "VotableTimeOfPeaceDescription";
        public const string VotableTimeOfPeaceTitle = "VotableTimeOfPeaceTitle";
        public const string VotableTreeDoubleYieldDescription = "VotableTreeDoubleYieldDescription";
        public const string VotableTreeDoubleYieldTitle = "VotableTreeDoubleYieldTitle";
        public const string VotableVeryCloudySkyDescription = "VotableVeryCloudySkyDescription";
        public const string VotableVeryCloudySkyTitle = "VotableVeryCloudySkyTitle";
        public const string VotableVikingSmiteDescription = "VotableVikingSmiteDescription";
        public const string VotableVikingSmiteTitle = "VotableVikingSmiteTitle";
        public const string VotableVillagersCarryMoreDescription = "VotableVillagersCarryMoreDescription";
        public const string VotableVillagersCarryMoreTitle = "VotableVillagersCarryMoreTitle";
        /// <summary>
        /// The Vote keys cover the banner and the four headings for buffs, debuffs, misc and
        /// trolls. VoteBanner sorts ahead of VoteHeading because B is lower than H.
        /// </summary>
        public const string VoteBannerExplaination = "VoteBannerExplaination";
        public const string VoteBannerVoterName = "VoteBannerVoterName";
        public const string VoteHeadingBuffs = "VoteHeadingBuffs";
        public const string VoteHeadingDebuffs = "VoteHeadingDebuffs";
        public const string VoteHeadingMisc = "VoteHeadingMisc";
        public const string VoteHeadingTrolls = "VoteHeadingTrolls";
        /// <summary>
        /// The Voter keys name options, statuses and a username placeholder. VoterStatusStatus is a
        /// separate key from the three connection states beside it.
        /// </summary>
        public const string VoterIntervalOptions = "VoterIntervalOptions";
        public const string VoterMaxVotesOptions = "VoterMaxVotesOptions";
        public const string VoterStatusConnected = "VoterStatusConnected";
        public const string VoterStatusNotConnected = "VoterStatusNotConnected";
        public const string VoterStatusPending = "VoterStatusPending";
        public const string VoterStatusStatus = "VoterStatusStatus";
        public const string VoterTwitchUsernamePlaceholder = "VoterTwitchUsernamePlaceholder";
        public const string VoterVoteOptions = "VoterVoteOptions";
        public const string VoterVotesActive = "VoterVotesActive";
        /// <summary>
        /// VotesTitle sorts after every Voter key because lowercase s ranks above lowercase r.
        /// </summary>
        public const string VotesTitle = "VotesTitle";
        public const string Wages = "Wages";
        /// <summary>
        /// WaterAccessConnectedNotClose and WaterAccessNotConnected sort by C before N.
        /// </summary>
        public const string WaterAccessConnectedNotClose = "WaterAccessConnectedNotClose";
        public const string WaterAccessNotConnected = "WaterAccessNotConnected";
        public const string Waves = "Waves";
        public const string We_would_also_like_to_thank_the_wizards_at_Fig = "We would also like to thank the wizards at Fig";
        /// <summary>
        /// The Witch keys cover greetings, missions, refusals and replies. The WitchMission keys
        /// sort by mission name, so the set of missions can be read off in one run.
        /// </summary>
        public const string WitchChatAgain = "WitchChatAgain";
        public const string WitchDontReturnForAWhile = "WitchDontReturnForAWhile";
        public const string WitchMindOwnBusiness = "WitchMindOwnBusiness";
        public const string WitchMissionBailout = "WitchMissionBailout";
        public const string WitchMissionBanquet = "WitchMissionBanquet";
        public const string WitchMissionBuyNewCauldron = "WitchMissionBuyNewCauldron";
        public const string WitchMissionCellar = "WitchMissionCellar";
        public const string WitchMissionExpensiveIngredients = "WitchMissionExpensiveIngredients";
        public const string WitchMissionHouseMaintenance = "WitchMissionHouseMaintenance";
        public const string WitchMissionMakeNewCauldron = "WitchMissionMakeNewCauldron";
        public const string WitchMissionNeedCharcoal = "WitchMissionNeedCharcoal";
        public const string WitchMissionNeedFood = "WitchMissionNeedFood";
        public const string WitchMissionNewIngredients = "WitchMissionNewIngredients";
        public const string WitchMissionNewShelves = "WitchMissionNewShelves";
        public const string WitchMissionScale = "WitchMissionScale";
        public const string WitchMissionWakeUp = "WitchMissionWakeUp";
        public const string WitchNeverTalkToMeAgain = "WitchNeverTalkToMeAgain";
        public const string WitchNiceToSeeYou = "WitchNiceToSeeYou";
        public const string WitchNotHappy = "WitchNotHappy";
        public const string WitchNotify = "WitchNotify";
        public const string WitchSettleLandFirst = "WitchSettleLandFirst";
        public const string WitchSleeping = "WitchSleeping";
        /// <summary>
        /// The success replies start at 0 and end at 6, seven keys in all. A key built as
        /// "WitchSuccessReply" + n matches only for n from 0 to 6. For example, n = 0 gives
        /// WitchSuccessReply0, while n = 7 matches nothing here.
        /// </summary>
        public const string WitchSuccessReply0 = "WitchSuccessReply0";
        public const string WitchSuccessReply1 = "WitchSuccessReply1";
        public const string WitchSuccessReply2 = "WitchSuccessReply2";
        public const string WitchSuccessReply3 = "WitchSuccessReply3";
        public const string WitchSuccessReply4 = "WitchSuccessReply4";
        public const string WitchSuccessReply5 = "WitchSuccessReply5";
        public const string WitchSuccessReply6 = "WitchSuccessReply6";
        public const string WitchWantSpells = "WitchWantSpells";
        public const string WolfKillPeasant = "WolfKillPeasant";
        /// <summary>
        /// WoodInfoDetails and WoodInfoTitle complete the Details and Title info pairs seen for
        /// iron, stone and tools.
        /// </summary>
        public const string WoodInfoDetails = "WoodInfoDetails";
        public const string WoodInfoTitle = "WoodInfoTitle";
        /// <summary>
        /// WorkerUIResidents and WorkerUIWorkers sort by R before W. WorldRubble follows because
        /// "l" ranks above "k".
        /// </summary>
        public const string WorkerUIResidents = "WorkerUIResidents";
        public const string WorkerUIWorkers = "WorkerUIWorkers";
        public const string WorldRubble = "WorldRubble";
        public const string Write_description = "Write description";
        /// <summary>
        /// YearsRemain and YearsUntilReady sort by R before U, and both come before You Have Been
        /// Overthrown because a ranks below o.
        /// </summary>
        public const string YearsRemain = "YearsRemain";
        public const string YearsUntilReady = "YearsUntilReady";
        public const string You_Have_Been_Overthrown = "You Have Been Overthrown";
        /// <summary>
        /// The identifier stops partway through the key, while the value keeps the full sentence,
        /// including the two spaces that fall between several of its words.
        /// </summary>
        public const string Your_username__platform__and_any__other_important_ = "Your username  platform  and any  other important information about  your saved game";
        public const string Zoom = "Zoom";
        /// <summary>
        /// Keys from here on start with a lowercase letter. Ordinal order ranks every lowercase
        /// letter above every capital, which is why they come after Zoom rather than beside their
        /// capitalised counterparts.
        /// </summary>
        public const string advisor_instruction = "advisor instruction";
        public const string and = "and";
        /// <summary>
        /// The value has two spaces after the first "b" and two before the last, giving the two
        /// pairs of underscores in the identifier.
        /// </summary>
        public const string b__Insufficient_resources__b = "b  Insufficient resources  b";
        /// <summary>
        /// The value starts with a lowercase b, so under case-sensitive comparison it is a
        /// different string from the "Building firehouse" keys above. It also sorts here rather
        /// than among them.
        /// </summary>
        public const string building_firehouse_ThoughtOnBuilt = "building firehouse ThoughtOnBuilt";
        /// <summary>
        /// These three statue keys also start with a lowercase "building". Like the capitalised
        /// statue keys, the underscore inside their id is a literal character in the value.
        /// </summary>
        public const string building_statue_sam_Description = "building statue_sam Description";
        public const string building_statue_sam_FriendlyName = "building statue_sam FriendlyName";
        public const string building_statue_sam_ThoughtOnBuilt = "building statue_sam ThoughtOnBuilt";
        /// <summary>
        /// The lowercase creative mode keys are spaced phrases distinct from the capitalised
        /// Creative Mode keys above; none of them compares equal to another.
        /// </summary>
        public const string creative_mode_add_gold = "creative mode add gold";
        public const string creative_mode_cursor_brushes = "creative mode cursor brushes";
        public const string creative_mode_instructions = "creative mode instructions";
        public const string creative_mode_title = "creative mode title";
        public const string creativve_mode_change_difficulty = "creativve mode change difficulty";
        /// <summary>
        /// croprot, dragonkill and the other lowercase single-word keys have identifiers equal to
        /// their values, since they hold no spaces or hyphens.
        /// </summary>
        public const string croprot = "croprot";
        public const string dock_foreign_merchants = "dock foreign merchants";
        /// <summary>
        /// The four dragon keys share the start "dragon". dragonnokill is a prefix of
        /// dragonnokillretreat and so sorts first.
        /// </summary>
        public const string dragonkill = "dragonkill";
        public const string dragonnokill = "dragonnokill";
        public const string dragonnokillretreat = "dragonnokillretreat";
        public const string dragonwarn = "dragonwarn";
        /// <summary>
        /// The farmadvise keys run from 1 to 3. farmneed0 is a separate key with its own numbering
        /// starting at 0.
        /// </summary>
        public const string farmadvise1 = "farmadvise1";
        public const string farmadvise2 = "farmadvise2";
        public const string farmadvise3 = "farmadvise3";
        public const string farmneed0 = "farmneed0";
        /// <summary>
        /// The happy keys run from 1 to 6. The hyphen in values such as happy3-house becomes an
        /// underscore in the identifier. happy3-house, happy3-tavern and happy3-townsquare sort
        /// after happy3 because it is a prefix of each.
        /// </summary>
        public const string happy1 = "happy1";
        public const string happy2 = "happy2";
        public const string happy3 = "happy3";
        public const string happy3_house = "happy3-house";
        public const string happy3_tavern = "happy3-tavern";
        public const string happy3_townsquare = "happy3-townsquare";
        public const string happy4 = "happy4";
        public const string happy5 = "happy5";
        public const string happy6 = "happy6";
        /// <summary>
        /// hopecrowd and hopeneed share the start "hope" and sort by c before n.
        /// </summary>
        public const string hopecrowd = "hopecrowd";
        public const string hopeneed = "hopeneed";
        /// <summary>
        /// houseneed is a prefix of houseneed0, so the unnumbered key sorts first.
        /// </summary>
        public const string houseneed = "houseneed";
        public const string houseneed0 = "houseneed0";
        public const string kclogo = "kclogo";
        public const string load_error = "load error";
        /// <summary>
        /// maxfood is a prefix of maxfood-construction. The hyphen in the longer value becomes an
        /// underscore in its identifier.
        /// </summary>
        public const string maxfood = "maxfood";
        public const string maxfood_construction = "maxfood-construction";
        /// <summary>
        /// The spaced lowercase instruction and warning keys, such as this one and the two nearby,
        /// each turn their spaces into underscores in the identifier.
        /// </summary>
        public const string move_instructions = "move instructions";
        public const string no_builders_warning = "no builders warning";
        public const string nobuilders = "nobuilders";
        public const string overthrown_description = "overthrown description";
        public const string paxlon_instructions = "paxlon instructions";
        /// <summary>
        /// The hyphen in each value becomes an underscore. These lowercase keys are separate
        /// strings from ForesterProductionHalted and QuarryProductionHalted.
        /// </summary>
        public const string productionhalt_forester = "productionhalt-forester";
        public const string productionhalt_quarry = "productionhalt-quarry";
        public const string recruit_instructions = "recruit instructions";
        public const string reset_view_instructions = "reset view instructions";
        /// <summary>
        /// rotate instructions is a prefix of rotate instructions 2, so the unnumbered key sorts
        /// first.
        /// </summary>
        public const string rotate_instructions = "rotate instructions";
        public const string rotate_instructions_2 = "rotate instructions 2";
        public const string sommern_instructions = "sommern instructions";
        /// <summary>
        /// The two viking warnings are numbered 1 and 2. A key built as "vikingwarning" + n matches
        /// only for those two values.
        /// </summary>
        public const string vikingwarning1 = "vikingwarning1";
        public const string vikingwarning2 = "vikingwarning2";
        public const string vintar_instructions = "vintar instructions";
    }
}
