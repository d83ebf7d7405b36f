/*
 * Exposes localization terms as static string properties. Each getter passes its term key to
 * LocalizationManager.GetTranslation with the same fixed argument list and returns the result, so
 * the text is looked up fresh on every read. Property names follow the keys with spaces and
 * hyphens turned into underscores, and one long key is cut short in its name, so the quoted key,
 * not the name, is what the lookup uses. Properties are sorted by name in ordinal order, capitals
 * first, which places advisor_instruction and the other lowercase names after Zoom.
 */
using I2.Loc;
using UnityEngine;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		/// <summary>
		/// The Votable entries come in pairs that share a stem, and ordinal sorting puts each
		/// Description before its Title; each half is its own key and its own lookup.
		/// </summary>
		public static string VotableResourceGiftWoodDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableResourceGiftWoodDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableResourceGiftWoodTitle
		{
			get
			{
				// Each getter returns whatever GetTranslation yields at the moment of the read; a
				// caller that stores the string keeps that text even if a later read would return
				// something else.
				return LocalizationManager.GetTranslation("VotableResourceGiftWoodTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableSlowVillagersDescription
		{
			get
			{
				// The quoted key, not the property name, selects the term: renaming
				// VotableSlowVillagersDescription leaves the lookup untouched, while editing the
				// literal points it at a different term.
				return LocalizationManager.GetTranslation("VotableSlowVillagersDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableSlowVillagersTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableSlowVillagersTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableStrongerArmiesDescription
		{
			get
			{
				// Nothing is cached here, so code that reads this property every frame repeats the
				// full lookup every frame.
				return LocalizationManager.GetTranslation("VotableStrongerArmiesDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableStrongerArmiesTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableStrongerArmiesTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableStrongerEnemiesDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableStrongerEnemiesDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableStrongerEnemiesTitle
		{
			get
			{
				// The trailing arguments are the same literals in every getter, so a term given
				// different arguments would be the only one translated differently.
				return LocalizationManager.GetTranslation("VotableStrongerEnemiesTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableSuperPlagueDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableSuperPlagueDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableSuperPlagueTitle
		{
			get
			{
				// For keys with no spaces or hyphens, the name and the key are the same text, as
				// with VotableSuperPlagueTitle; keys that contain spaces cannot be copied as names
				// and appear further down with underscores.
				return LocalizationManager.GetTranslation("VotableSuperPlagueTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableSuperSpeedTrollDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableSuperSpeedTrollDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableSuperSpeedTrollTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableSuperSpeedTrollTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableTimeOfPeaceDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableTimeOfPeaceDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableTimeOfPeaceTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableTimeOfPeaceTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableTreeDoubleYieldDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableTreeDoubleYieldDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableTreeDoubleYieldTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableTreeDoubleYieldTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableVeryCloudySkyDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableVeryCloudySkyDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableVeryCloudySkyTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableVeryCloudySkyTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableVikingSmiteDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableVikingSmiteDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableVikingSmiteTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableVikingSmiteTitle", true, 0, true, false, null, null);
			}
		}

		public static string VotableVillagersCarryMoreDescription
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableVillagersCarryMoreDescription", true, 0, true, false, null, null);
			}
		}

		public static string VotableVillagersCarryMoreTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("VotableVillagersCarryMoreTitle", true, 0, true, false, null, null);
			}
		}

		public static string VoteBannerExplaination
		{
			get
			{
				// Name and key spell the word the same way; the key must keep whatever spelling
				// the term table stores, whatever the property is called.
				return LocalizationManager.GetTranslation("VoteBannerExplaination", true, 0, true, false, null, null);
			}
		}

		public static string VoteBannerVoterName
		{
			get
			{
				return LocalizationManager.GetTranslation("VoteBannerVoterName", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The four VoteHeading keys (Buffs, Debuffs, Misc, Trolls) are separate lookups; nothing
		/// here groups them, so a caller builds any heading list itself.
		/// </summary>
		public static string VoteHeadingBuffs
		{
			get
			{
				return LocalizationManager.GetTranslation("VoteHeadingBuffs", true, 0, true, false, null, null);
			}
		}

		public static string VoteHeadingDebuffs
		{
			get
			{
				return LocalizationManager.GetTranslation("VoteHeadingDebuffs", true, 0, true, false, null, null);
			}
		}

		public static string VoteHeadingMisc
		{
			get
			{
				return LocalizationManager.GetTranslation("VoteHeadingMisc", true, 0, true, false, null, null);
			}
		}

		public static string VoteHeadingTrolls
		{
			get
			{
				return LocalizationManager.GetTranslation("VoteHeadingTrolls", true, 0, true, false, null, null);
			}
		}

		public static string VoterIntervalOptions
		{
			get
			{
				// Ordinal sorting places VoterIntervalOptions after VoteHeadingTrolls because 'H'
				// sorts before 'r'; a new key belongs wherever that letter-by-letter comparison
				// puts it.
				return LocalizationManager.GetTranslation("VoterIntervalOptions", true, 0, true, false, null, null);
			}
		}

		public static string VoterMaxVotesOptions
		{
			get
			{
				return LocalizationManager.GetTranslation("VoterMaxVotesOptions", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// VoterStatusConnected, VoterStatusNotConnected and VoterStatusPending are three distinct
		/// keys; this getter takes no state argument, so choosing which one to show is left to the
		/// caller.
		/// </summary>
		public static string VoterStatusConnected
		{
			get
			{
				return LocalizationManager.GetTranslation("VoterStatusConnected", true, 0, true, false, null, null);
			}
		}

		public static string VoterStatusNotConnected
		{
			get
			{
				return LocalizationManager.GetTranslation("VoterStatusNotConnected", true, 0, true, false, null, null);
			}
		}

		public static string VoterStatusPending
		{
			get
			{
				return LocalizationManager.GetTranslation("VoterStatusPending", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// VoterStatusStatus is a key of its own, separate from the three status values above it.
		/// </summary>
		public static string VoterStatusStatus
		{
			get
			{
				return LocalizationManager.GetTranslation("VoterStatusStatus", true, 0, true, false, null, null);
			}
		}

		public static string VoterTwitchUsernamePlaceholder
		{
			get
			{
				return LocalizationManager.GetTranslation("VoterTwitchUsernamePlaceholder", true, 0, true, false, null, null);
			}
		}

		public static string VoterVoteOptions
		{
			get
			{
				return LocalizationManager.GetTranslation("VoterVoteOptions", true, 0, true, false, null, null);
			}
		}

		public static string VoterVotesActive
		{
			get
			{
				return LocalizationManager.GetTranslation("VoterVotesActive", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// VotesTitle sorts after every Voter key because 's' follows 'r' in ordinal order.
		/// </summary>
		public static string VotesTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("VotesTitle", true, 0, true, false, null, null);
			}
		}

		public static string Wages
		{
			get
			{
				return LocalizationManager.GetTranslation("Wages", true, 0, true, false, null, null);
			}
		}

		public static string WaterAccessConnectedNotClose
		{
			get
			{
				return LocalizationManager.GetTranslation("WaterAccessConnectedNotClose", true, 0, true, false, null, null);
			}
		}

		public static string WaterAccessNotConnected
		{
			get
			{
				return LocalizationManager.GetTranslation("WaterAccessNotConnected", true, 0, true, false, null, null);
			}
		}

		public static string Waves
		{
			get
			{
				return LocalizationManager.GetTranslation("Waves", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// This key contains spaces, which a C# name cannot, so the name swaps each space for an
		/// underscore while GetTranslation still receives the spaced text.
		/// </summary>
		public static string We_would_also_like_to_thank_the_wizards_at_Fig
		{
			get
			{
				return LocalizationManager.GetTranslation("We would also like to thank the wizards at Fig", true, 0, true, false, null, null);
			}
		}

		public static string WitchChatAgain
		{
			get
			{
				// The Witch getters each return one line of text and take nothing from the caller,
				// so any values a line needs are not inserted by these getters.
				return LocalizationManager.GetTranslation("WitchChatAgain", true, 0, true, false, null, null);
			}
		}

		public static string WitchDontReturnForAWhile
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchDontReturnForAWhile", true, 0, true, false, null, null);
			}
		}

		public static string WitchMindOwnBusiness
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMindOwnBusiness", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionBailout
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionBailout", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The WitchMission keys share a prefix, but there is no lookup by mission value here; a
		/// caller that picks a mission at run time must map its choice to one of these properties
		/// by name.
		/// </summary>
		public static string WitchMissionBanquet
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionBanquet", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionBuyNewCauldron
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionBuyNewCauldron", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionCellar
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionCellar", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionExpensiveIngredients
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionExpensiveIngredients", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionHouseMaintenance
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionHouseMaintenance", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionMakeNewCauldron
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionMakeNewCauldron", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionNeedCharcoal
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionNeedCharcoal", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionNeedFood
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionNeedFood", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionNewIngredients
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionNewIngredients", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionNewShelves
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionNewShelves", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionScale
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionScale", true, 0, true, false, null, null);
			}
		}

		public static string WitchMissionWakeUp
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchMissionWakeUp", true, 0, true, false, null, null);
			}
		}

		public static string WitchNeverTalkToMeAgain
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchNeverTalkToMeAgain", true, 0, true, false, null, null);
			}
		}

		public static string WitchNiceToSeeYou
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchNiceToSeeYou", true, 0, true, false, null, null);
			}
		}

		public static string WitchNotHappy
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchNotHappy", true, 0, true, false, null, null);
			}
		}

		public static string WitchNotify
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchNotify", true, 0, true, false, null, null);
			}
		}

		public static string WitchSettleLandFirst
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchSettleLandFirst", true, 0, true, false, null, null);
			}
		}

		public static string WitchSleeping
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchSleeping", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// WitchSuccessReply0 to WitchSuccessReply6 form a seven-entry series numbered from 0;
		/// properties cannot be indexed, so a caller choosing reply n must branch to the matching
		/// property.
		/// </summary>
		public static string WitchSuccessReply0
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchSuccessReply0", true, 0, true, false, null, null);
			}
		}

		public static string WitchSuccessReply1
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchSuccessReply1", true, 0, true, false, null, null);
			}
		}

		public static string WitchSuccessReply2
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchSuccessReply2", true, 0, true, false, null, null);
			}
		}

		public static string WitchSuccessReply3
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchSuccessReply3", true, 0, true, false, null, null);
			}
		}

		public static string WitchSuccessReply4
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchSuccessReply4", true, 0, true, false, null, null);
			}
		}

		public static string WitchSuccessReply5
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchSuccessReply5", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// WitchSuccessReply6 is the highest number in the series; a reply 7 would need its own
		/// property and key.
		/// </summary>
		public static string WitchSuccessReply6
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchSuccessReply6", true, 0, true, false, null, null);
			}
		}

		public static string WitchWantSpells
		{
			get
			{
				return LocalizationManager.GetTranslation("WitchWantSpells", true, 0, true, false, null, null);
			}
		}

		public static string WolfKillPeasant
		{
			get
			{
				return LocalizationManager.GetTranslation("WolfKillPeasant", true, 0, true, false, null, null);
			}
		}

		public static string WoodInfoDetails
		{
			get
			{
				return LocalizationManager.GetTranslation("WoodInfoDetails", true, 0, true, false, null, null);
			}
		}

		public static string WoodInfoTitle
		{
			get
			{
				return LocalizationManager.GetTranslation("WoodInfoTitle", true, 0, true, false, null, null);
			}
		}

		public static string WorkerUIResidents
		{
			get
			{
				return LocalizationManager.GetTranslation("WorkerUIResidents", true, 0, true, false, null, null);
			}
		}

		public static string WorkerUIWorkers
		{
			get
			{
				return LocalizationManager.GetTranslation("WorkerUIWorkers", true, 0, true, false, null, null);
			}
		}

		public static string WorldRubble
		{
			get
			{
				return LocalizationManager.GetTranslation("WorldRubble", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The key "Write description" contains a space, so the name Write_description carries an
		/// underscore in its place.
		/// </summary>
		public static string Write_description
		{
			get
			{
				return LocalizationManager.GetTranslation("Write description", true, 0, true, false, null, null);
			}
		}

		public static string YearsRemain
		{
			get
			{
				return LocalizationManager.GetTranslation("YearsRemain", true, 0, true, false, null, null);
			}
		}

		public static string YearsUntilReady
		{
			get
			{
				return LocalizationManager.GetTranslation("YearsUntilReady", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// Each of the three spaces in "You Have Been Overthrown" becomes an underscore in the
		/// name, and the capitals are kept as written.
		/// </summary>
		public static string You_Have_Been_Overthrown
		{
			get
			{
				return LocalizationManager.GetTranslation("You Have Been Overthrown", true, 0, true, false, null, null);
			}
		}

		public static string Your_username__platform__and_any__other_important_
		{
			get
			{
				// The name is cut short here: it follows the key only as far as the space after
				// "important", which becomes the trailing underscore, while the full key runs on
				// to "your saved game". Double spaces in the key show up as double underscores, so
				// "username  platform" becomes username__platform.
				return LocalizationManager.GetTranslation("Your username  platform  and any  other important information about  your saved game", true, 0, true, false, null, null);
			}
		}

		public static string Zoom
		{
			get
			{
				return LocalizationManager.GetTranslation("Zoom", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// The names from here on start with lowercase letters; ordinal order puts every capital
		/// before every lowercase letter, so these follow Zoom instead of mixing in alphabetically.
		/// </summary>
		public static string advisor_instruction
		{
			get
			{
				return LocalizationManager.GetTranslation("advisor instruction", true, 0, true, false, null, null);
			}
		}

		public static string and
		{
			get
			{
				// The key is the bare word "and"; the property returns its translation like any
				// other term, and no joining of items happens here.
				return LocalizationManager.GetTranslation("and", true, 0, true, false, null, null);
			}
		}

		public static string b__Insufficient_resources__b
		{
			get
			{
				// The key has two spaces after the first "b" and two before the last, and those
				// become the double underscores in b__Insufficient_resources__b.
				return LocalizationManager.GetTranslation("b  Insufficient resources  b", true, 0, true, false, null, null);
			}
		}

		public static string building_firehouse_ThoughtOnBuilt
		{
			get
			{
				// A three-part key: "building firehouse ThoughtOnBuilt" keeps its mixed case, and
				// the name swaps each space for an underscore.
				return LocalizationManager.GetTranslation("building firehouse ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string building_statue_sam_Description
		{
			get
			{
				// In the statue keys an underscore is already part of the key, so some underscores
				// in the name stand for spaces and one is literal; recover the key by hand, not by
				// replacing every underscore.
				return LocalizationManager.GetTranslation("building statue_sam Description", true, 0, true, false, null, null);
			}
		}

		public static string building_statue_sam_FriendlyName
		{
			get
			{
				return LocalizationManager.GetTranslation("building statue_sam FriendlyName", true, 0, true, false, null, null);
			}
		}

		public static string building_statue_sam_ThoughtOnBuilt
		{
			get
			{
				return LocalizationManager.GetTranslation("building statue_sam ThoughtOnBuilt", true, 0, true, false, null, null);
			}
		}

		public static string creative_mode_add_gold
		{
			get
			{
				// The creative mode keys separate lowercase words with spaces, as in "creative
				// mode add gold", and each word boundary becomes an underscore in the name.
				return LocalizationManager.GetTranslation("creative mode add gold", true, 0, true, false, null, null);
			}
		}

		public static string creative_mode_cursor_brushes
		{
			get
			{
				return LocalizationManager.GetTranslation("creative mode cursor brushes", true, 0, true, false, null, null);
			}
		}

		public static string creative_mode_instructions
		{
			get
			{
				return LocalizationManager.GetTranslation("creative mode instructions", true, 0, true, false, null, null);
			}
		}

		public static string creative_mode_title
		{
			get
			{
				return LocalizationManager.GetTranslation("creative mode title", true, 0, true, false, null, null);
			}
		}

		public static string creativve_mode_change_difficulty
		{
			get
			{
				// Name and key share their spelling; changing only the letters in the literal
				// makes the getter look up a different term.
				return LocalizationManager.GetTranslation("creativve mode change difficulty", true, 0, true, false, null, null);
			}
		}

		public static string croprot
		{
			get
			{
				return LocalizationManager.GetTranslation("croprot", true, 0, true, false, null, null);
			}
		}

		public static string dock_foreign_merchants
		{
			get
			{
				return LocalizationManager.GetTranslation("dock foreign merchants", true, 0, true, false, null, null);
			}
		}

		public static string dragonkill
		{
			get
			{
				// dragonkill, dragonnokill and dragonnokillretreat overlap as prefixes but are
				// passed as whole keys, so none stands in for another.
				return LocalizationManager.GetTranslation("dragonkill", true, 0, true, false, null, null);
			}
		}

		public static string dragonnokill
		{
			get
			{
				return LocalizationManager.GetTranslation("dragonnokill", true, 0, true, false, null, null);
			}
		}

		public static string dragonnokillretreat
		{
			get
			{
				return LocalizationManager.GetTranslation("dragonnokillretreat", true, 0, true, false, null, null);
			}
		}

		public static string dragonwarn
		{
			get
			{
				return LocalizationManager.GetTranslation("dragonwarn", true, 0, true, false, null, null);
			}
		}

		public static string farmadvise1
		{
			get
			{
				// farmadvise1 to farmadvise3 are numbered from 1, unlike WitchSuccessReply, which
				// starts at 0; farmneed0 is a separate key.
				return LocalizationManager.GetTranslation("farmadvise1", true, 0, true, false, null, null);
			}
		}

		public static string farmadvise2
		{
			get
			{
				return LocalizationManager.GetTranslation("farmadvise2", true, 0, true, false, null, null);
			}
		}

		public static string farmadvise3
		{
			get
			{
				return LocalizationManager.GetTranslation("farmadvise3", true, 0, true, false, null, null);
			}
		}

		public static string farmneed0
		{
			get
			{
				return LocalizationManager.GetTranslation("farmneed0", true, 0, true, false, null, null);
			}
		}

		public static string happy1
		{
			get
			{
				return LocalizationManager.GetTranslation("happy1", true, 0, true, false, null, null);
			}
		}

		public static string happy2
		{
			get
			{
				return LocalizationManager.GetTranslation("happy2", true, 0, true, false, null, null);
			}
		}

		public static string happy3
		{
			get
			{
				return LocalizationManager.GetTranslation("happy3", true, 0, true, false, null, null);
			}
		}

		public static string happy3_house
		{
			get
			{
				// A hyphen is not allowed in a C# name either, so "happy3-house" becomes
				// happy3_house; happy3 is a separate key, and this getter never falls back to it.
				return LocalizationManager.GetTranslation("happy3-house", true, 0, true, false, null, null);
			}
		}

		public static string happy3_tavern
		{
			get
			{
				return LocalizationManager.GetTranslation("happy3-tavern", true, 0, true, false, null, null);
			}
		}

		public static string happy3_townsquare
		{
			get
			{
				return LocalizationManager.GetTranslation("happy3-townsquare", true, 0, true, false, null, null);
			}
		}

		public static string happy4
		{
			get
			{
				return LocalizationManager.GetTranslation("happy4", true, 0, true, false, null, null);
			}
		}

		public static string happy5
		{
			get
			{
				return LocalizationManager.GetTranslation("happy5", true, 0, true, false, null, null);
			}
		}

		public static string happy6
		{
			get
			{
				return LocalizationManager.GetTranslation("happy6", true, 0, true, false, null, null);
			}
		}

		public static string hopecrowd
		{
			get
			{
				return LocalizationManager.GetTranslation("hopecrowd", true, 0, true, false, null, null);
			}
		}

		public static string hopeneed
		{
			get
			{
				return LocalizationManager.GetTranslation("hopeneed", true, 0, true, false, null, null);
			}
		}

		public static string houseneed
		{
			get
			{
				return LocalizationManager.GetTranslation("houseneed", true, 0, true, false, null, null);
			}
		}

		/// <summary>
		/// houseneed and houseneed0 are two keys; the trailing 0 is part of the key text.
		/// </summary>
		public static string houseneed0
		{
			get
			{
				return LocalizationManager.GetTranslation("houseneed0", true, 0, true, false, null, null);
			}
		}

		public static string kclogo
		{
			get
			{
				// kclogo goes to GetTranslation like any text term, and the getter returns a
				// string like all the others.
				return LocalizationManager.GetTranslation("kclogo", true, 0, true, false, null, null);
			}
		}

		public static string load_error
		{
			get
			{
				// The key "load error" contains a space, so the name becomes load_error.
				return LocalizationManager.GetTranslation("load error", true, 0, true, false, null, null);
			}
		}

		public static string maxfood
		{
			get
			{
				return LocalizationManager.GetTranslation("maxfood", true, 0, true, false, null, null);
			}
		}

		public static string maxfood_construction
		{
			get
			{
				// The key "maxfood-construction" keeps its hyphen, while the name uses an
				// underscore; maxfood is a separate term.
				return LocalizationManager.GetTranslation("maxfood-construction", true, 0, true, false, null, null);
			}
		}

		public static string move_instructions
		{
			get
			{
				return LocalizationManager.GetTranslation("move instructions", true, 0, true, false, null, null);
			}
		}

		public static string no_builders_warning
		{
			get
			{
				// no_builders_warning sorts before nobuilders because '_' comes before 'b' in
				// ordinal order; they are two separate keys despite the similar names.
				return LocalizationManager.GetTranslation("no builders warning", true, 0, true, false, null, null);
			}
		}

		public static string nobuilders
		{
			get
			{
				return LocalizationManager.GetTranslation("nobuilders", true, 0, true, false, null, null);
			}
		}

		public static string overthrown_description
		{
			get
			{
				return LocalizationManager.GetTranslation("overthrown description", true, 0, true, false, null, null);
			}
		}

		public static string paxlon_instructions
		{
			get
			{
				return LocalizationManager.GetTranslation("paxlon instructions", true, 0, true, false, null, null);
			}
		}

		public static string productionhalt_forester
		{
			get
			{
				// The productionhalt keys join a stem and a suffix with a hyphen, forester here
				// and quarry in the next entry.
				return LocalizationManager.GetTranslation("productionhalt-forester", true, 0, true, false, null, null);
			}
		}

		public static string productionhalt_quarry
		{
			get
			{
				return LocalizationManager.GetTranslation("productionhalt-quarry", true, 0, true, false, null, null);
			}
		}

		public static string recruit_instructions
		{
			get
			{
				return LocalizationManager.GetTranslation("recruit instructions", true, 0, true, false, null, null);
			}
		}

		public static string reset_view_instructions
		{
			get
			{
				return LocalizationManager.GetTranslation("reset view instructions", true, 0, true, false, null, null);
			}
		}

		public static string rotate_instructions
		{
			get
			{
				return LocalizationManager.GetTranslation("rotate instructions", true, 0, true, false, null, null);
			}
		}

		public static string rotate_instructions_2
		{
			get
			{
				// The key "rotate instructions 2" has a digit after a space, giving
				// rotate_instructions_2; rotate_instructions is its own key.
				return LocalizationManager.GetTranslation("rotate instructions 2", true, 0, true, false, null, null);
			}
		}

		public static string sommern_instructions
		{
			get
			{
				return LocalizationManager.GetTranslation("sommern instructions", true, 0, true, false, null, null);
			}
		}

		public static string vikingwarning1
		{
			get
			{
				// vikingwarning1 and vikingwarning2 are two numbered keys with no shared lookup; a
				// caller picks one by name.
				return LocalizationManager.GetTranslation("vikingwarning1", true, 0, true, false, null, null);
			}
		}

		public static string vikingwarning2
		{
			get
			{
				return LocalizationManager.GetTranslation("vikingwarning2", true, 0, true, false, null, null);
			}
		}

		public static string vintar_instructions
		{
			get
			{
				// The last entry follows the same pattern: the space in "vintar instructions"
				// becomes an underscore in the name, and the quoted key goes to GetTranslation
				// unchanged.
				return LocalizationManager.GetTranslation("vintar instructions", true, 0, true, false, null, null);
			}
		}
	}
}
