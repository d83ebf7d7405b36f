/*
 * Exposes a fixed set of text entries as static, read-only string properties. Each property
 * forwards one literal key to LocalizationManager.GetTranslation and returns whatever that call
 * gives back. There are no fields and no setters, so every read makes a fresh call and holds
 * nothing between calls. The key is the only argument that varies between getters; the six
 * literals after it (true, 0, true, false, null, null) are identical in each one. Because the
 * class is partial, more members can be declared for it elsewhere, and the compiler rejects a
 * second property with a name already used here.
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		/// <summary>
		/// The key "A game by" contains spaces, which an identifier cannot hold, so the property
		/// name swaps each space for an underscore: "A game by" becomes A_game_by. Lookup depends
		/// only on the literal in the return statement. Renaming the property leaves the fetched
		/// entry unchanged, but editing the string changes which entry is requested.
		/// </summary>
		public static string A_game_by
		{
			// There is no backing field or cache behind this getter. Each access repeats the
			// GetTranslation call, so code that reads a property inside a loop performs one lookup
			// per iteration.
			get
			{
				// The arguments after the key are positional literals that match across every
				// getter in this class. If you edit them in one getter, only that entry's lookup
				// changes, so keep them in step when the whole set should behave alike.
				return LocalizationManager.GetTranslation("A game by", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// When a key has no spaces, the property name is the key itself: "ADragon" maps to ADragon
		/// with no substitution.
		/// </summary>
		public static string ADragon
		{
			get
			{
				return LocalizationManager.GetTranslation("ADragon", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// A key that is a prefix of another key sorts first. That is why AMapEdit sits directly
		/// before AMapEditBrushSize and AMapEditClearMap.
		/// </summary>
		public static string AMapEdit
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapEdit", true, 0, true, false, null, null);
			}
		}

		public static string AMapEditBrushSize
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapEditBrushSize", true, 0, true, false, null, null);
			}
		}

		public static string AMapEditClearMap
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapEditClearMap", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The AMapSelect getters run in character order of their keys, not by meaning. Island
		/// comes before Land, and Land comes before Large because 'n' precedes 'r' at the first
		/// differing character. Size comes before Small because 'i' precedes 'm'.
		/// </summary>
		public static string AMapSelectIsland
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSelectIsland", true, 0, true, false, null, null);
			}
		}

		public static string AMapSelectLand
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSelectLand", true, 0, true, false, null, null);
			}
		}

		public static string AMapSelectLarge
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSelectLarge", true, 0, true, false, null, null);
			}
		}

		public static string AMapSelectMedium
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSelectMedium", true, 0, true, false, null, null);
			}
		}

		public static string AMapSelectRandom
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSelectRandom", true, 0, true, false, null, null);
			}
		}

		public static string AMapSelectRivals
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSelectRivals", true, 0, true, false, null, null);
			}
		}

		public static string AMapSelectSize
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSelectSize", true, 0, true, false, null, null);
			}
		}

		public static string AMapSelectSmall
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSelectSmall", true, 0, true, false, null, null);
			}
		}

		public static string AMapSelectType
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSelectType", true, 0, true, false, null, null);
			}
		}

		public static string AMapSettings
		{
			get
			{
				return LocalizationManager.GetTranslation("AMapSettings", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The three ARivalPersonality keys differ only in their last word, and the getters appear
		/// in alphabetical order of that word: Aggressive, Normal, Peaceful.
		/// </summary>
		public static string ARivalPersonalityAggressive
		{
			get
			{
				return LocalizationManager.GetTranslation("ARivalPersonalityAggressive", true, 0, true, false, null, null);
			}
		}

		public static string ARivalPersonalityNormal
		{
			get
			{
				return LocalizationManager.GetTranslation("ARivalPersonalityNormal", true, 0, true, false, null, null);
			}
		}

		public static string ARivalPersonalityPeaceful
		{
			get
			{
				return LocalizationManager.GetTranslation("ARivalPersonalityPeaceful", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The number is part of the key text, not a parameter. Count2 through Count6 are five
		/// separate getters with five separate keys. Supporting another count means adding another
		/// property with its own literal, plus an entry for that key.
		/// </summary>
		public static string AVoteOptionCount2
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionCount2", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionCount3
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionCount3", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionCount4
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionCount4", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionCount5
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionCount5", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionCount6
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionCount6", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The interval getters follow string order of their keys, not numeric order: 120, 180,
		/// 240, 30, 300, 60, 600, 90. For example, "AVoteOptionInterval30" lands after
		/// "AVoteOptionInterval240" because the first differing character is '3' against '2'.
		/// Likewise "300" follows "30" because a shorter prefix sorts first.
		/// </summary>
		public static string AVoteOptionInterval120
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionInterval120", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionInterval180
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionInterval180", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionInterval240
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionInterval240", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionInterval30
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionInterval30", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionInterval300
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionInterval300", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionInterval60
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionInterval60", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionInterval600
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionInterval600", true, 0, true, false, null, null);
			}
		}

		public static string AVoteOptionInterval90
		{
			get
			{
				return LocalizationManager.GetTranslation("AVoteOptionInterval90", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Accept comes after every AVote key because ordinal comparison puts uppercase letters
		/// before lowercase ones. At the second character, 'V' (0x56) is lower than 'c' (0x63).
		/// </summary>
		public static string Accept
		{
			get
			{
				return LocalizationManager.GetTranslation("Accept", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// This key, like most here, is a single camel-case word, so the property name and key are
		/// the same characters. Search by either one finds the other.
		/// </summary>
		public static string ActiveEffectsTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("ActiveEffectsTitle", true, 0, true, false, null, null);
			}
		}

		public static string ActualDragonSighted
		{
			get
			{
				return LocalizationManager.GetTranslation("ActualDragonSighted", true, 0, true, false, null, null);
			}
		}

		public static string ActualVikingInvading
		{
			get
			{
				return LocalizationManager.GetTranslation("ActualVikingInvading", true, 0, true, false, null, null);
			}
		}

		public static string AdvTown
		{
			get
			{
				return LocalizationManager.GetTranslation("AdvTown", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The key "Advisor Notifications" sorts before "AdvisorGoodDaySire" because a space (0x20)
		/// is lower than 'G' at the first differing position. Its property name turns that space
		/// into an underscore.
		/// </summary>
		public static string Advisor_Notifications
		{
			get
			{
				return LocalizationManager.GetTranslation("Advisor Notifications", true, 0, true, false, null, null);
			}
		}

		public static string AdvisorGoodDaySire
		{
			get
			{
				return LocalizationManager.GetTranslation("AdvisorGoodDaySire", true, 0, true, false, null, null);
			}
		}

		public static string Agriculture
		{
			get
			{
				return LocalizationManager.GetTranslation("Agriculture", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// In "Allow Tools For", each of the two spaces becomes an underscore in the property name,
		/// giving Allow_Tools_For. The original capitalisation of every word is kept.
		/// </summary>
		public static string Allow_Tools_For
		{
			get
			{
				return LocalizationManager.GetTranslation("Allow Tools For", true, 0, true, false, null, null);
			}
		}

		public static string AmountToBuy
		{
			get
			{
				return LocalizationManager.GetTranslation("AmountToBuy", true, 0, true, false, null, null);
			}
		}

		public static string AmountToSell
		{
			get
			{
				return LocalizationManager.GetTranslation("AmountToSell", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// This key is a whole sentence. The property name is that sentence with every space
		/// replaced by an underscore. Any translation data must hold an entry under the full
		/// sentence text, because that text is what the getter passes.
		/// </summary>
		public static string And_all_of_our_amazing_Fig_backers
		{
			get
			{
				return LocalizationManager.GetTranslation("And all of our amazing Fig backers", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The key "Anti Aliasing" follows the same rule: one space becomes one underscore in the
		/// property name.
		/// </summary>
		public static string Anti_Aliasing
		{
			get
			{
				return LocalizationManager.GetTranslation("Anti Aliasing", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The three Archer getters that start with "ArcherN" are ordered by the characters that
		/// follow: "Ne" before "No", and "NoG" before "Not", because 'G' is an uppercase letter and
		/// sorts ahead of lowercase 't'.
		/// </summary>
		public static string ArcherNeedMoreSoldiers
		{
			get
			{
				return LocalizationManager.GetTranslation("ArcherNeedMoreSoldiers", true, 0, true, false, null, null);
			}
		}

		public static string ArcherNoGold
		{
			get
			{
				return LocalizationManager.GetTranslation("ArcherNoGold", true, 0, true, false, null, null);
			}
		}

		public static string ArcherNotManning
		{
			get
			{
				return LocalizationManager.GetTranslation("ArcherNotManning", true, 0, true, false, null, null);
			}
		}

		public static string ArcherSoldierSkill
		{
			get
			{
				return LocalizationManager.GetTranslation("ArcherSoldierSkill", true, 0, true, false, null, null);
			}
		}

		public static string Arial
		{
			get
			{
				return LocalizationManager.GetTranslation("Arial", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The Armament keys share a prefix and are ordered by the next word: Build, Forged, Used.
		/// </summary>
		public static string ArmamentBuildBlacksmith
		{
			get
			{
				return LocalizationManager.GetTranslation("ArmamentBuildBlacksmith", true, 0, true, false, null, null);
			}
		}

		public static string ArmamentForged
		{
			get
			{
				return LocalizationManager.GetTranslation("ArmamentForged", true, 0, true, false, null, null);
			}
		}

		public static string ArmamentUsedBlacksmith
		{
			get
			{
				return LocalizationManager.GetTranslation("ArmamentUsedBlacksmith", true, 0, true, false, null, null);
			}
		}

		public static string ArmyDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("ArmyDescription", true, 0, true, false, null, null);
			}
		}

		public static string Autosave
		{
			get
			{
				return LocalizationManager.GetTranslation("Autosave", true, 0, true, false, null, null);
			}
		}

		public static string AvailableSpells
		{
			get
			{
				return LocalizationManager.GetTranslation("AvailableSpells", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// BCUChamberOfWar sorts before Back because its second character, uppercase 'C', is lower
		/// than lowercase 'a'. It uses its own key, separate from the chamberofwar building keys
		/// further down, so each of those strings is looked up on its own.
		/// </summary>
		public static string BCUChamberOfWar
		{
			get
			{
				return LocalizationManager.GetTranslation("BCUChamberOfWar", true, 0, true, false, null, null);
			}
		}

		public static string Back
		{
			get
			{
				return LocalizationManager.GetTranslation("Back", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// "Back to Game" and "Back to Main Menu" both begin with the key "Back", which is why the
		/// shorter key precedes them. In each property name the spaces become underscores.
		/// </summary>
		public static string Back_to_Game
		{
			get
			{
				return LocalizationManager.GetTranslation("Back to Game", true, 0, true, false, null, null);
			}
		}

		public static string Back_to_Main_Menu
		{
			get
			{
				return LocalizationManager.GetTranslation("Back to Main Menu", true, 0, true, false, null, null);
			}
		}

		public static string BakerExplaination
		{
			get
			{
				return LocalizationManager.GetTranslation("BakerExplaination", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The Baker keys that start with "BakerNo" are ordered by the word after "No": Charcoal,
		/// Staff, Wheat.
		/// </summary>
		public static string BakerNoCharcoal
		{
			get
			{
				return LocalizationManager.GetTranslation("BakerNoCharcoal", true, 0, true, false, null, null);
			}
		}

		public static string BakerNoStaff
		{
			get
			{
				return LocalizationManager.GetTranslation("BakerNoStaff", true, 0, true, false, null, null);
			}
		}

		public static string BakerNoWheat
		{
			get
			{
				return LocalizationManager.GetTranslation("BakerNoWheat", true, 0, true, false, null, null);
			}
		}

		public static string BakerOutput
		{
			get
			{
				return LocalizationManager.GetTranslation("BakerOutput", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The Barracks getters each pass a single camel-case key and follow one another in
		/// alphabetical order of that key.
		/// </summary>
		public static string BarracksFindingTrainingSupplies
		{
			get
			{
				return LocalizationManager.GetTranslation("BarracksFindingTrainingSupplies", true, 0, true, false, null, null);
			}
		}

		public static string BarracksLackingGold
		{
			get
			{
				return LocalizationManager.GetTranslation("BarracksLackingGold", true, 0, true, false, null, null);
			}
		}

		public static string BarracksLookingForNewTrainee
		{
			get
			{
				return LocalizationManager.GetTranslation("BarracksLookingForNewTrainee", true, 0, true, false, null, null);
			}
		}

		public static string BarracksNoStaff
		{
			get
			{
				return LocalizationManager.GetTranslation("BarracksNoStaff", true, 0, true, false, null, null);
			}
		}

		public static string BarracksWaitingForArrival
		{
			get
			{
				return LocalizationManager.GetTranslation("BarracksWaitingForArrival", true, 0, true, false, null, null);
			}
		}

		public static string BarracksWaitingForResources
		{
			get
			{
				return LocalizationManager.GetTranslation("BarracksWaitingForResources", true, 0, true, false, null, null);
			}
		}

		public static string BaseOutput
		{
			get
			{
				return LocalizationManager.GetTranslation("BaseOutput", true, 0, true, false, null, null);
			}
		}

		public static string Beds
		{
			get
			{
				return LocalizationManager.GetTranslation("Beds", true, 0, true, false, null, null);
			}
		}

		public static string Birds
		{
			get
			{
				return LocalizationManager.GetTranslation("Birds", true, 0, true, false, null, null);
			}
		}

		public static string BlacksmithExplanation
		{
			get
			{
				return LocalizationManager.GetTranslation("BlacksmithExplanation", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The Blacksmith keys run Explanation, MakesTools, RequiresCharcoal, RequiresIron. This is
		/// ordinary character order on the part after the shared "Blacksmith" prefix.
		/// </summary>
		public static string BlacksmithMakesTools
		{
			get
			{
				return LocalizationManager.GetTranslation("BlacksmithMakesTools", true, 0, true, false, null, null);
			}
		}

		public static string BlacksmithRequiresCharcoal
		{
			get
			{
				return LocalizationManager.GetTranslation("BlacksmithRequiresCharcoal", true, 0, true, false, null, null);
			}
		}

		public static string BlacksmithRequiresIron
		{
			get
			{
				return LocalizationManager.GetTranslation("BlacksmithRequiresIron", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// This property is the one getter whose name does not come from its key. The literal
		/// passed is a long line of names and does not follow the property name, and the entry is
		/// also out of the key order used around it. Because lookup goes by the literal, the
		/// property name has no effect on the result. To find this text, search by the literal
		/// rather than by the property name.
		/// </summary>
		public static string Dradabex_Farmer__Bravetor_Renronor__Solvivio_Lanralin_Du
		{
			get
			{
				return LocalizationManager.GetTranslation("Alex Sample  Jordan Example  Casey Placeholder Robin Demo  Taylor Test and all the supportive people at Sample Studio", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// BuildInfoFocusOverLand sorts before Builders because 'I' is uppercase and so lower than
		/// 'e' at the sixth character.
		/// </summary>
		public static string BuildInfoFocusOverLand
		{
			get
			{
				return LocalizationManager.GetTranslation("BuildInfoFocusOverLand", true, 0, true, false, null, null);
			}
		}

		public static string Builders
		{
			get
			{
				return LocalizationManager.GetTranslation("Builders", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Building keys take the form "Building", then an identifier, then a field name, separated
		/// by spaces, such as "Building Mason Description". The property name joins those parts
		/// with underscores. Mason comes before aqueduct here because uppercase 'M' is lower than
		/// lowercase 'a'.
		/// </summary>
		public static string Building_Mason_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building Mason Description", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// FriendlyName and Description are separate keys for the same identifier. Each getter
		/// fetches only its own entry, so supplying one does not provide the other.
		/// </summary>
		public static string Building_Mason_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building Mason FriendlyName", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The ThoughtOnBuilt getters use the same three-part key pattern as Description and
		/// FriendlyName. Within an identifier, the getters appear in the order Description,
		/// FriendlyName, ThoughtOnBuilt.
		/// </summary>
		public static string Building_Mason_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building Mason ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_aqueduct_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building aqueduct Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_aqueduct_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building aqueduct FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_aqueduct_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building aqueduct ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Identifiers inside Building keys are lowercase words, as in "archer" and "archerschool".
		/// The shorter identifier's getters come first because "archer " with its trailing space
		/// sorts before "archers".
		/// </summary>
		public static string Building_archer_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building archer Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_archer_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building archer FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_archer_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building archer ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_archerschool_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building archerschool Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_archerschool_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building archerschool FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_archerschool_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building archerschool ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_baker_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building baker Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_baker_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building baker FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_baker_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building baker ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// For ballista, the getter order is again Description, FriendlyName, ThoughtOnBuilt, with
		/// the key prefix "Building ballista " shared by all three.
		/// </summary>
		public static string Building_ballista_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building ballista Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_ballista_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building ballista FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_ballista_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building ballista ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_barracks_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building barracks Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_barracks_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building barracks FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_barracks_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building barracks ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_bathhouse_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building bathhouse Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_bathhouse_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building bathhouse FriendlyName", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// This key and its property name end in ThoughtOnBuild rather than the ThoughtOnBuilt used
		/// by the neighbouring getters. The two endings form different key strings when passed to
		/// GetTranslation.
		/// </summary>
		public static string Building_bathhouse_ThoughtOnBuild
		{
			get
			{
				return LocalizationManager.GetTranslation("Building bathhouse ThoughtOnBuild", true, 0, true, false, null, null);
			}
		}

		public static string Building_blacksmith_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building blacksmith Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_blacksmith_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building blacksmith FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_blacksmith_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building blacksmith ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Building bridge keys follow blacksmith because 'r' is higher than 'l' at the second
		/// character of the identifier.
		/// </summary>
		public static string Building_bridge_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building bridge Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_bridge_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building bridge FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_bridge_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building bridge ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The castleblock and castlestairs identifiers share the prefix "castle" and are ordered
		/// by the next character, 'b' before 's'.
		/// </summary>
		public static string Building_castleblock_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building castleblock Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_castleblock_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building castleblock FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_castleblock_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building castleblock ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_castlestairs_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building castlestairs Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_castlestairs_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building castlestairs FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_castlestairs_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building castlestairs ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The cathedral getters pass the keys "Building cathedral Description" and "Building
		/// cathedral FriendlyName". Like every getter here, each passes its key unchanged.
		/// </summary>
		public static string Building_cathedral_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cathedral Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_cathedral_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cathedral FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemetery_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemetery Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemetery_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemetery FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemetery_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemetery ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Identifiers starting with "cemetery" run cemetery, cemetery44, cemeteryCircle,
		/// cemeteryDiamond, cemeterydummy, cemeterykeeper. In ordinal order a space sorts first,
		/// then digits, then uppercase, then lowercase, which places '4' ahead of 'C' and 'D', and
		/// 'D' ahead of 'd' and 'k'.
		/// </summary>
		public static string Building_cemetery44_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemetery44 Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemetery44_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemetery44 FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemetery44_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemetery44 ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The identifier here keeps its internal capital, cemeteryCircle, in both the key and the
		/// property name. Only spaces are rewritten when forming the name.
		/// </summary>
		public static string Building_cemeteryCircle_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeteryCircle Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemeteryCircle_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeteryCircle FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemeteryCircle_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeteryCircle ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemeteryDiamond_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeteryDiamond Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemeteryDiamond_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeteryDiamond FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemeteryDiamond_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeteryDiamond ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemeterydummy_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeterydummy Description", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The cemeterydummy getters pass the keys "Building cemeterydummy Description" and
		/// "Building cemeterydummy FriendlyName". Their position before cemeterykeeper follows from
		/// 'd' being lower than 'k'.
		/// </summary>
		public static string Building_cemeterydummy_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeterydummy FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemeterykeeper_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeterykeeper Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemeterykeeper_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeterykeeper FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_cemeterykeeper_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building cemeterykeeper ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// These chamberofwar keys are written in lowercase, in the Building pattern. Their strings
		/// differ from the BCUChamberOfWar key near the top of the class, so each getter fetches
		/// its own entry.
		/// </summary>
		public static string Building_chamberofwar_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building chamberofwar Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_chamberofwar_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building chamberofwar FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_chamberofwar_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building chamberofwar ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The charcoalmaker getters sit between chamberofwar and church because the third
		/// character of the identifier runs 'a', 'a', 'u'. At the fourth character, 'm' is lower
		/// than 'r', which orders chamberofwar before charcoalmaker.
		/// </summary>
		public static string Building_charcoalmaker_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building charcoalmaker Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_charcoalmaker_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building charcoalmaker FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_charcoalmaker_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building charcoalmaker ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_church_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building church Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_church_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building church FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_church_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building church ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The clinic getters follow the same three-key layout. Each return line differs from the
		/// others only in the field name at the end of the key.
		/// </summary>
		public static string Building_clinic_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building clinic Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_clinic_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building clinic FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_clinic_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building clinic ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The destructioncrew identifier is one run of lowercase letters. The property name joins
		/// it to "Building" and the field name with underscores, matching the spaces in the key.
		/// </summary>
		public static string Building_destructioncrew_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building destructioncrew Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_destructioncrew_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building destructioncrew FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_destructioncrew_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building destructioncrew ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_dock_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building dock Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_dock_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building dock FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_dock_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building dock ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The drawbridge getters follow dock because 'r' is higher than 'o' at the second
		/// character of the identifier.
		/// </summary>
		public static string Building_drawbridge_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building drawbridge Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_drawbridge_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building drawbridge FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_drawbridge_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building drawbridge ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_farm_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building farm Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_farm_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building farm FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_farm_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building farm ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The firehouse getters pass the keys "Building firehouse Description" and "Building
		/// firehouse FriendlyName". Nothing here depends on a fixed number of getters per
		/// identifier.
		/// </summary>
		public static string Building_firehouse_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building firehouse Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_firehouse_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building firehouse FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_forester_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building forester Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_forester_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building forester FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_forester_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building forester ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The fountain getters follow forester because 'u' is higher than 'r' at the third
		/// character. Both identifiers share the prefix "fo".
		/// </summary>
		public static string Building_fountain_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building fountain Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_fountain_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building fountain FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_fountain_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building fountain ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_garden_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building garden Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_garden_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building garden FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_garden_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building garden ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The gate getters come after garden because 't' is higher than 'r' at the third character
		/// of the identifier.
		/// </summary>
		public static string Building_gate_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building gate Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_gate_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building gate FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_gate_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building gate ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// greathall sorts before greatlibrary because the first differing character is 'h' against
		/// 'l'. Each of the six keys for these two identifiers is requested on its own.
		/// </summary>
		public static string Building_greathall_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building greathall Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_greathall_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building greathall FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_greathall_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building greathall ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string Building_greatlibrary_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building greatlibrary Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_greatlibrary_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building greatlibrary FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_greatlibrary_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building greatlibrary ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The hospital getters keep the same fixed trailing arguments as every other getter. A
		/// change made to them for one building does not carry over to any other.
		/// </summary>
		public static string Building_hospital_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building hospital Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_hospital_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building hospital FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_hospital_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building hospital ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The ironmine keys use the same lowercase identifier and spaced field name. Their
		/// property names are formed by turning the two spaces into underscores.
		/// </summary>
		public static string Building_ironmine_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building ironmine Description", true, 0, true, false, null, null);
			}
		}

		public static string Building_ironmine_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("Building ironmine FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string Building_ironmine_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("Building ironmine ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// This is the last getter in this part of the partial class. Members added to
		/// ScriptLocalization in another file join this same static class. Their property names
		/// must be distinct from every name used here, or the class will not compile.
		/// </summary>
		public static string Building_keep_Description
		{
			get
			{
				return LocalizationManager.GetTranslation("Building keep Description", true, 0, true, false, null, null);
			}
		}
	}
}
