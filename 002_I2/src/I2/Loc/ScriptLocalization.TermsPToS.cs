#pragma warning disable 0109// disable warning about redundant 'new' keyword
namespace I2.Loc
{
	/// <summary>
	/// This class contains all the translations used in the scripts
	/// </summary>
	public static partial class ScriptLocalization
	{
		/// <summary>
		/// Each property pairs a C# identifier with a quoted term key, and only the quoted literal
		/// reaches GetTranslation. Renaming the property therefore leaves the lookup unchanged,
		/// while editing the text inside the quotes changes which term is fetched. The run of
		/// spaces between the parenthesis and the quotes sits outside the literal and never becomes
		/// part of the key.
		/// </summary>
		public static System.String PVRForesterNearTrees => LocalizationManager.GetTranslation           ("PVRForesterNearTrees" 			);
		public static System.String PVRForesterTooClose => LocalizationManager.GetTranslation           ("PVRForesterTooClose"              );
		/// <summary>
		/// System.String is written out in full, so the return type resolves to the framework
		/// string type whatever using directives or other types named String are in scope. It is
		/// the same type as the string keyword, so callers can treat these properties as plain
		/// strings.
		/// </summary>
		public static System.String PVRIronMineOrientation => LocalizationManager.GetTranslation           ("PVRIronMineOrientation"           );
		public static System.String PVRIronNearStone => LocalizationManager.GetTranslation           ("PVRIronNearStone"                 );
		/// <summary>
		/// The keys from here down to PVRWrongIsland share the PVR prefix, and another run of PVR
		/// keys sits at the bottom of the class. The prefix is simply part of the literal and is
		/// handed to the manager as written, so moving a getter between the two runs has no effect
		/// on what it returns.
		/// </summary>
		public static System.String PVRMustBeAgainstRock => LocalizationManager.GetTranslation           ("PVRMustBeAgainstRock"             );
		public static System.String PVRMustBeFertile => LocalizationManager.GetTranslation           ("PVRMustBeFertile"                 );
		public static System.String PVRMustBeFlatLand => LocalizationManager.GetTranslation           ("PVRMustBeFlatLand"                );
		public static System.String PVRNoriaBaseOnLand => LocalizationManager.GetTranslation           ("PVRNoriaBaseOnLand"               );
		public static System.String PVRNoriaTooCloseToExisting => LocalizationManager.GetTranslation           ("PVRNoriaTooCloseToExisting"       );
		/// <summary>
		/// Keys that share a long stem, like this one and the next, are still separate terms
		/// because the whole literal is the key. The compiler never checks the literal, so a slip
		/// that turns one into the other builds cleanly and fetches the other term's text.
		/// </summary>
		public static System.String PVRNoriaWheelOnFreshWater => LocalizationManager.GetTranslation           ("PVRNoriaWheelOnFreshWater"        );
		public static System.String PVRNoriaWheelOnWater => LocalizationManager.GetTranslation           ("PVRNoriaWheelOnWater"             );
		public static System.String PVROneOutpostPerLandmass => LocalizationManager.GetTranslation           ("PVROneOutpostPerLandmass"         );
		public static System.String PVROnlyStackOnCastleBlocks => LocalizationManager.GetTranslation           ("PVROnlyStackOnCastleBlocks"       );
		/// <summary>
		/// Because the getter looks the term up on every read, a caller that copies the returned
		/// string into a label or field keeps the old language's text after a switch. Reading the
		/// property again is what picks up the new translation.
		/// </summary>
		public static System.String PVROutsideOfTerritory => LocalizationManager.GetTranslation           ("PVROutsideOfTerritory"            );
		public static System.String PVRPierInWater => LocalizationManager.GetTranslation           ("PVRPierInWater"                   );
		public static System.String PVRQuarryNearStone => LocalizationManager.GetTranslation           ("PVRQuarryNearStone"               );
		public static System.String PVRQuarryOrientation => LocalizationManager.GetTranslation           ("PVRQuarryOrientation"             );
		public static System.String PVRRoadNotOnLand => LocalizationManager.GetTranslation           ("PVRRoadNotOnLand"                 );
		public static System.String PVRRoadsMustTouch => LocalizationManager.GetTranslation           ("PVRRoadsMustTouch"                );
		public static System.String PVRShipsInWater => LocalizationManager.GetTranslation           ("PVRShipsInWater"                  );
		public static System.String PVRTooCloseToWolves => LocalizationManager.GetTranslation           ("PVRTooCloseToWolves"              );
		public static System.String PVRTooManyIronMines => LocalizationManager.GetTranslation           ("PVRTooManyIronMines"              );
		public static System.String PVRTooManyQuarries => LocalizationManager.GetTranslation           ("PVRTooManyQuarries"               );
		public static System.String PVRWellOnGround => LocalizationManager.GetTranslation           ("PVRWellOnGround"                  );
		public static System.String PVRWoodCastleWallLimit => LocalizationManager.GetTranslation           ("PVRWoodCastleWallLimit"           );
		public static System.String PVRWrongIsland => LocalizationManager.GetTranslation           ("PVRWrongIsland"                   );
		/// <summary>
		/// Ordinal string comparison puts uppercase letters before lowercase ones, for example 'V'
		/// (code 86) before 'a' (code 97), which matches PVRWrongIsland being listed above Paused.
		/// The order of the lines is only for reading and has no effect on the lookup, since each
		/// property stands alone.
		/// </summary>
		public static System.String Paused => LocalizationManager.GetTranslation           ("Paused"                           );
		/// <summary>
		/// The key holds two spaces in a row, and the identifier replaces each one with its own
		/// underscore, giving two underscores in Paxlon__no_threats. An identifier can't contain
		/// spaces, so the literal has to keep the exact spacing for the lookup to match the stored
		/// term.
		/// </summary>
		public static System.String Paxlon__no_threats => LocalizationManager.GetTranslation           ("Paxlon  no threats"               );
		/// <summary>
		/// Singular and plural forms are separate terms with their own getters. No count logic
		/// lives here, so choosing between the pair is up to the code that reads them.
		/// </summary>
		public static System.String PeasantPlural => LocalizationManager.GetTranslation           ("PeasantPlural"                    );
		public static System.String PeasantSingular => LocalizationManager.GetTranslation           ("PeasantSingular"                  );
		public static System.String PerSecond => LocalizationManager.GetTranslation           ("PerSecond"                        );
		/// <summary>
		/// In this key each of the three single spaces between the four words becomes one
		/// underscore in the identifier. Counting the underscores is how to rebuild the key from
		/// the property name in these entries.
		/// </summary>
		public static System.String Permanently_delete_saved_game => LocalizationManager.GetTranslation           ("Permanently delete saved game"    );
		public static System.String Permanently_remove_this_deposit => LocalizationManager.GetTranslation           ("Permanently remove this deposit"  );
		public static System.String PersonPlural => LocalizationManager.GetTranslation           ("PersonPlural"                     );
		public static System.String PersonSingular => LocalizationManager.GetTranslation           ("PersonSingular"                   );
		/// <summary>
		/// The four skill-level terms from here to PersonUISkillMaster are independent getters. No
		/// order or ranking among them is encoded in this class, and the alphabetical listing puts
		/// GrandMaster and Journeyman between Apprentice and Master.
		/// </summary>
		public static System.String PersonUISkillApprentice => LocalizationManager.GetTranslation           ("PersonUISkillApprentice"          );
		public static System.String PersonUISkillGrandMaster => LocalizationManager.GetTranslation           ("PersonUISkillGrandMaster"         );
		public static System.String PersonUISkillJourneyman => LocalizationManager.GetTranslation           ("PersonUISkillJourneyman"          );
		public static System.String PersonUISkillMaster => LocalizationManager.GetTranslation           ("PersonUISkillMaster"              );
		public static System.String PersonUIYearsOld => LocalizationManager.GetTranslation           ("PersonUIYearsOld"                 );
		public static System.String Pelranix_would_like_to_thank => LocalizationManager.GetTranslation           ("Pelranix would like to thank"         );
		public static System.String PlayerDespairForVikings => LocalizationManager.GetTranslation           ("PlayerDespairForVikings"          );
		/// <summary>
		/// When a key has no spaces, as in this group, the identifier and the literal are the same
		/// text. Keeping them equal lets a text search for either one find both the property and
		/// the term it fetches.
		/// </summary>
		public static System.String PlayerHappinessModDragonAttacked => LocalizationManager.GetTranslation           ("PlayerHappinessModDragonAttacked" );
		public static System.String PlayerHappinessModDragonDrivenAway => LocalizationManager.GetTranslation           ("PlayerHappinessModDragonDrivenAway");
		public static System.String PlayerHappinessModDragonKill => LocalizationManager.GetTranslation           ("PlayerHappinessModDragonKill"     );
		public static System.String PlayerHappinessModWorriedDragons => LocalizationManager.GetTranslation           ("PlayerHappinessModWorriedDragons" );
		public static System.String PlayerPlagueDeathSadness => LocalizationManager.GetTranslation           ("PlayerPlagueDeathSadness"         );
		public static System.String PlayerPlagueUnease => LocalizationManager.GetTranslation           ("PlayerPlagueUnease"               );
		public static System.String PlayerVikingAttackHappinessMod => LocalizationManager.GetTranslation           ("PlayerVikingAttackHappinessMod"   );
		public static System.String PlayerVikingsKilledHappinessMod => LocalizationManager.GetTranslation           ("PlayerVikingsKilledHappinessMod"  );
		/// <summary>
		/// The literal is passed exactly as written, letter case included. The next key uses a
		/// lowercase 'a' in BuildaKeep, and that spelling is what has to exist among the stored
		/// terms for the lookup to match.
		/// </summary>
		public static System.String PopulationUIBuildAnOutput => LocalizationManager.GetTranslation           ("PopulationUIBuildAnOutput"        );
		public static System.String PopulationUIBuildaKeep => LocalizationManager.GetTranslation           ("PopulationUIBuildaKeep"           );
		public static System.String PopulationUIUnnamedRegion => LocalizationManager.GetTranslation           ("PopulationUIUnnamedRegion"        );
		public static System.String Post_Effects => LocalizationManager.GetTranslation           ("Post Effects"                     );
		public static System.String Preferences => LocalizationManager.GetTranslation           ("Preferences"                      );
		public static System.String Price => LocalizationManager.GetTranslation           ("Price"                            );
		public static System.String Quarries => LocalizationManager.GetTranslation           ("Quarries"                         );
		/// <summary>
		/// The quarry-related terms that follow are separate lookups. A caller that shows several
		/// of them on one screen pays for one GetTranslation call per property read.
		/// </summary>
		public static System.String QuarryProductionHalted => LocalizationManager.GetTranslation           ("QuarryProductionHalted"           );
		public static System.String QuarryResourceRemoved => LocalizationManager.GetTranslation           ("QuarryResourceRemoved"            );
		public static System.String QuarryTitle => LocalizationManager.GetTranslation           ("QuarryTitle"                      );
		public static System.String QuarryTools => LocalizationManager.GetTranslation           ("QuarryTools"                      );
		public static System.String QuaryMasters => LocalizationManager.GetTranslation           ("QuaryMasters"                     );
		public static System.String Quit => LocalizationManager.GetTranslation           ("Quit"                             );
		/// <summary>
		/// A key can be a whole phrase. This one runs to seven words (Quit, You, will, lose, all,
		/// unsaved, progress), and the identifier follows it word for word with underscores in
		/// place of the six spaces.
		/// </summary>
		public static System.String Quit_You_will_lose_all_unsaved_progress => LocalizationManager.GetTranslation           ("Quit You will lose all unsaved progress");
		public static System.String ReadyAndWaiting => LocalizationManager.GetTranslation           ("ReadyAndWaiting"                  );
		public static System.String RebuildButtonHotkeyTooltip => LocalizationManager.GetTranslation           ("RebuildButtonHotkeyTooltip"       );
		public static System.String Recooperate => LocalizationManager.GetTranslation           ("Recooperate"                      );
		public static System.String Recruit => LocalizationManager.GetTranslation           ("Recruit"                          );
		public static System.String Recruit_Nearby => LocalizationManager.GetTranslation           ("Recruit Nearby"                   );
		public static System.String Refuse => LocalizationManager.GetTranslation           ("Refuse"                           );
		public static System.String RegionNameKingDecree => LocalizationManager.GetTranslation           ("RegionNameKingDecree"             );
		/// <summary>
		/// The nine relation terms from here to RelationReallyLikesYou are listed alphabetically
		/// rather than by any ranking, with Friends ahead of FriendsForever because a shorter
		/// prefix sorts first. Mapping a relation value to one of these getters is done by calling
		/// code, since the class holds no logic beyond the lookup.
		/// </summary>
		public static System.String RelationDislikesYou => LocalizationManager.GetTranslation           ("RelationDislikesYou"              );
		public static System.String RelationEnemies => LocalizationManager.GetTranslation           ("RelationEnemies"                  );
		public static System.String RelationFriends => LocalizationManager.GetTranslation           ("RelationFriends"                  );
		public static System.String RelationFriendsForever => LocalizationManager.GetTranslation           ("RelationFriendsForever"           );
		public static System.String RelationHatesYou => LocalizationManager.GetTranslation           ("RelationHatesYou"                 );
		public static System.String RelationLikesYou => LocalizationManager.GetTranslation           ("RelationLikesYou"                 );
		public static System.String RelationNeutral => LocalizationManager.GetTranslation           ("RelationNeutral"                  );
		public static System.String RelationReallyDislikesYou => LocalizationManager.GetTranslation           ("RelationReallyDislikesYou"        );
		public static System.String RelationReallyLikesYou => LocalizationManager.GetTranslation           ("RelationReallyLikesYou"           );
		/// <summary>
		/// RelationStatus is a separate term from the nine relation values above it. Reading it
		/// doesn't select or combine any of them.
		/// </summary>
		public static System.String RelationStatus => LocalizationManager.GetTranslation           ("RelationStatus"                   );
		public static System.String RequiresColon => LocalizationManager.GetTranslation           ("RequiresColon"                    );
		public static System.String Reset_View => LocalizationManager.GetTranslation           ("Reset View"                       );
		public static System.String Resolution => LocalizationManager.GetTranslation           ("Resolution"                       );
		public static System.String ResolutionManagerCustom => LocalizationManager.GetTranslation           ("ResolutionManagerCustom"          );
		public static System.String ResourceAmountHasNo => LocalizationManager.GetTranslation           ("ResourceAmountHasNo"              );
		public static System.String ResourceAmountStoredAndReady => LocalizationManager.GetTranslation           ("ResourceAmountStoredAndReady"     );
		public static System.String Resources_being_accepted => LocalizationManager.GetTranslation           ("Resources being accepted"         );
		public static System.String Return => LocalizationManager.GetTranslation           ("Return"                           );
		public static System.String RivalKingdomOptionsTitle => LocalizationManager.GetTranslation           ("RivalKingdomOptionsTitle"         );
		public static System.String RockRemoval => LocalizationManager.GetTranslation           ("RockRemoval"                      );
		public static System.String Rotate => LocalizationManager.GetTranslation           ("Rotate"                           );
		public static System.String RubbleUIRebuild => LocalizationManager.GetTranslation           ("RubbleUIRebuild"                  );
		public static System.String SFX___Audio_Ninja => LocalizationManager.GetTranslation           ("SFX   Audio Ninja"                );
		public static System.String SFX_Volume => LocalizationManager.GetTranslation           ("SFX Volume"                       );
		public static System.String SSAO => LocalizationManager.GetTranslation           ("SSAO"                             );
		/// <summary>
		/// The SU_ entries come in pairs: a base term and one ending in Unlocked. Each Unlocked key
		/// is its own literal rather than being built from the base key, so editing one member of a
		/// pair leaves the other's lookup untouched. Check both lines when a term is renamed.
		/// </summary>
		public static System.String SU_ArmorPiercingArrows => LocalizationManager.GetTranslation           ("SU_ArmorPiercingArrows"           );
		public static System.String SU_ArmorPiercingArrowsUnlocked => LocalizationManager.GetTranslation           ("SU_ArmorPiercingArrowsUnlocked"   );
		public static System.String SU_ArmorPiercingBallistas => LocalizationManager.GetTranslation           ("SU_ArmorPiercingBallistas"        );
		public static System.String SU_ArmorPiercingBallistasUnlocked => LocalizationManager.GetTranslation           ("SU_ArmorPiercingBallistasUnlocked" );
		public static System.String SU_BeautifulTapestries => LocalizationManager.GetTranslation           ("SU_BeautifulTapestries"           );
		public static System.String SU_BeautifulTapestriesUnlocked => LocalizationManager.GetTranslation           ("SU_BeautifulTapestriesUnlocked"   );
		public static System.String SU_BetterBreadOvens => LocalizationManager.GetTranslation           ("SU_BetterBreadOvens"              );
		public static System.String SU_BetterBreadOvensUnlocked => LocalizationManager.GetTranslation           ("SU_BetterBreadOvensUnlocked"      );
		public static System.String SU_FineRugs => LocalizationManager.GetTranslation           ("SU_FineRugs"                      );
		public static System.String SU_FineRugsUnlocked => LocalizationManager.GetTranslation           ("SU_FineRugsUnlocked"              );
		public static System.String SU_ImprovedConstruction => LocalizationManager.GetTranslation           ("SU_ImprovedConstruction"          );
		public static System.String SU_ImprovedConstructionUnlocked => LocalizationManager.GetTranslation           ("SU_ImprovedConstructionUnlocked"  );
		public static System.String SU_StrongSailsUnlocked => LocalizationManager.GetTranslation           ("SU_StrongSailsUnlocked"           );
		public static System.String SU_StrongerSails => LocalizationManager.GetTranslation           ("SU_StrongerSails"                 );
		public static System.String Saori_Haigo__Akemi_Angstadt__Ian_Stocker__Ryan_Wil => LocalizationManager.GetTranslation           ("Jordan Vale  Casey Brook  Morgan Hale  Riley Thorne  Quinn Ashby  Avery Lund  Drew Marsh and Sky Fenwick");
		public static System.String Save => LocalizationManager.GetTranslation           ("Save"                             );
		/// <summary>
		/// The key holds three consecutive spaces and the identifier carries three consecutive
		/// underscores, so the mapping stays one space to one underscore even for runs of spaces.
		/// </summary>
		public static System.String Save___Quit => LocalizationManager.GetTranslation           ("Save   Quit"                      );
		public static System.String SaveLoadCitizens => LocalizationManager.GetTranslation           ("SaveLoadCitizens"                 );
		public static System.String SaveLoadUIMakeNewSave => LocalizationManager.GetTranslation           ("SaveLoadUIMakeNewSave"            );
		public static System.String SaveLoadYear => LocalizationManager.GetTranslation           ("SaveLoadYear"                     );
		public static System.String Sell => LocalizationManager.GetTranslation           ("Sell"                             );
		public static System.String Send => LocalizationManager.GetTranslation           ("Send"                             );
		public static System.String Send_Save => LocalizationManager.GetTranslation           ("Send Save"                        );
		public static System.String Send_Save_to_SolvaTix => LocalizationManager.GetTranslation           ("Send Save to SolvaTix"         );
		public static System.String Send_to => LocalizationManager.GetTranslation           ("Send to"                          );
		public static System.String SendSaveSendSave => LocalizationManager.GetTranslation           ("SendSaveSendSave"                 );
		public static System.String SendSaveSending => LocalizationManager.GetTranslation           ("SendSaveSending"                  );
		public static System.String SettingStreamerMode => LocalizationManager.GetTranslation           ("SettingStreamerMode"              );
		public static System.String Settings => LocalizationManager.GetTranslation           ("Settings"                         );
		public static System.String Settings_menu => LocalizationManager.GetTranslation           ("Settings menu"                    );
		public static System.String Shadows => LocalizationManager.GetTranslation           ("Shadows"                          );
		public static System.String Share => LocalizationManager.GetTranslation           ("Share"                            );
		public static System.String Share_you_city_s_progress => LocalizationManager.GetTranslation           ("Share you city s progress"        );
		/// <summary>
		/// The ship-related keys from here to ShipUITitle each fetch one term. Those sharing the
		/// ShipUI prefix sit next to each other only because of the alphabetical listing, not
		/// because the class links them.
		/// </summary>
		public static System.String ShipPathFailed => LocalizationManager.GetTranslation           ("ShipPathFailed"                   );
		public static System.String ShipUIAddDestination => LocalizationManager.GetTranslation           ("ShipUIAddDestination"             );
		public static System.String ShipUIAddResource => LocalizationManager.GetTranslation           ("ShipUIAddResource"                );
		public static System.String ShipUIDescription => LocalizationManager.GetTranslation           ("ShipUIDescription"                );
		public static System.String ShipUIDestination => LocalizationManager.GetTranslation           ("ShipUIDestination"                );
		public static System.String ShipUIDropoffResources => LocalizationManager.GetTranslation           ("ShipUIDropoffResources"           );
		public static System.String ShipUIPickupResources => LocalizationManager.GetTranslation           ("ShipUIPickupResources"            );
		public static System.String ShipUITitle => LocalizationManager.GetTranslation           ("ShipUITitle"                      );
		public static System.String Show => LocalizationManager.GetTranslation           ("Show"                             );
		public static System.String Show_Clouds => LocalizationManager.GetTranslation           ("Show Clouds"                      );
		public static System.String SiegeMonsterOgre => LocalizationManager.GetTranslation           ("SiegeMonsterOgre"                 );
		public static System.String Sire__something_is_wrong => LocalizationManager.GetTranslation           ("Sire  something is wrong"         );
		public static System.String SkillForgetting => LocalizationManager.GetTranslation           ("SkillForgetting"                  );
		public static System.String SkillLearning => LocalizationManager.GetTranslation           ("SkillLearning"                    );
		/// <summary>
		/// The twelve skill-name terms from here to SkillNameWoodcutting share the SkillName
		/// prefix. Each one has its own getter, so adding a skill means adding a line of the same
		/// shape with a new literal.
		/// </summary>
		public static System.String SkillNameAgriculture => LocalizationManager.GetTranslation           ("SkillNameAgriculture"             );
		public static System.String SkillNameArchery => LocalizationManager.GetTranslation           ("SkillNameArchery"                 );
		public static System.String SkillNameBaking => LocalizationManager.GetTranslation           ("SkillNameBaking"                  );
		public static System.String SkillNameBallisteer => LocalizationManager.GetTranslation           ("SkillNameBallisteer"              );
		public static System.String SkillNameBarkeeping => LocalizationManager.GetTranslation           ("SkillNameBarkeeping"              );
		public static System.String SkillNameBlacksmithing => LocalizationManager.GetTranslation           ("SkillNameBlacksmithing"           );
		/// <summary>
		/// A space inside the key sits between Charcoal and Making, and the identifier swaps it for
		/// the single underscore in SkillNameCharcoal_Making. The prefix and the first word stay
		/// joined in both forms.
		/// </summary>
		public static System.String SkillNameCharcoal_Making => LocalizationManager.GetTranslation           ("SkillNameCharcoal Making"         );
		public static System.String SkillNameMasonry => LocalizationManager.GetTranslation           ("SkillNameMasonry"                 );
		public static System.String SkillNameMining => LocalizationManager.GetTranslation           ("SkillNameMining"                  );
		public static System.String SkillNamePiety => LocalizationManager.GetTranslation           ("SkillNamePiety"                   );
		public static System.String SkillNameStonecutting => LocalizationManager.GetTranslation           ("SkillNameStonecutting"            );
		public static System.String SkillNameWoodcutting => LocalizationManager.GetTranslation           ("SkillNameWoodcutting"             );
		/// <summary>
		/// SoldierNoWageQuit and SoldierNoWageQuitWarning are distinct keys even though one begins
		/// with the other. The lookup takes the full literal, so the shorter key never matches the
		/// longer term.
		/// </summary>
		public static System.String SoldierNoWageQuit => LocalizationManager.GetTranslation           ("SoldierNoWageQuit"                );
		public static System.String SoldierNoWageQuitWarning => LocalizationManager.GetTranslation           ("SoldierNoWageQuitWarning"         );
		public static System.String Soldiers => LocalizationManager.GetTranslation           ("Soldiers"                         );
		/// <summary>
		/// Two spaces in the key give two underscores in the identifier, following the same
		/// one-to-one rule as Paxlon__no_threats above.
		/// </summary>
		public static System.String Sommern__easy => LocalizationManager.GetTranslation           ("Sommern  easy"                    );
		public static System.String Sound_Effects_by => LocalizationManager.GetTranslation           ("Sound Effects by"                 );
		public static System.String SpecialItem => LocalizationManager.GetTranslation           ("SpecialItem"                      );
		public static System.String SpecialUpgrade => LocalizationManager.GetTranslation           ("SpecialUpgrade"                   );
		public static System.String SplashScreenNames => LocalizationManager.GetTranslation           ("SplashScreenNames"                );
		public static System.String Standard_Mode => LocalizationManager.GetTranslation           ("Standard Mode"                    );
		public static System.String Standard_Mode_Desc => LocalizationManager.GetTranslation           ("Standard Mode Desc"               );
		/// <summary>
		/// The three SteamHeader terms and the two Steam descriptions further down are ordinary
		/// lookups like the rest, with no platform or store logic attached to them here.
		/// </summary>
		public static System.String SteamHeaderCityDesign => LocalizationManager.GetTranslation           ("SteamHeaderCityDesign"            );
		public static System.String SteamHeaderFortifyAndDefend => LocalizationManager.GetTranslation           ("SteamHeaderFortifyAndDefend"      );
		public static System.String SteamHeaderLivingWorld => LocalizationManager.GetTranslation           ("SteamHeaderLivingWorld"           );
		/// <summary>
		/// The spec terms form a grid: three platforms (Linux, Mac, Win) times two tiers (Min, Rec)
		/// times three items (Graphics, SpecOS, SpecProc) gives 3 × 2 × 3 = 18 getters. Each is a
		/// plain lookup, and nothing in the class picks a platform or tier.
		/// </summary>
		public static System.String SteamLinuxMinGraphics => LocalizationManager.GetTranslation           ("SteamLinuxMinGraphics"            );
		public static System.String SteamLinuxMinSpecOS => LocalizationManager.GetTranslation           ("SteamLinuxMinSpecOS"              );
		public static System.String SteamLinuxMinSpecProc => LocalizationManager.GetTranslation           ("SteamLinuxMinSpecProc"            );
		public static System.String SteamLinuxRecGraphics => LocalizationManager.GetTranslation           ("SteamLinuxRecGraphics"            );
		public static System.String SteamLinuxRecSpecOS => LocalizationManager.GetTranslation           ("SteamLinuxRecSpecOS"              );
		public static System.String SteamLinuxRecSpecProc => LocalizationManager.GetTranslation           ("SteamLinuxRecSpecProc"            );
		public static System.String SteamLongDescription => LocalizationManager.GetTranslation           ("SteamLongDescription"             );
		public static System.String SteamMacMinGraphics => LocalizationManager.GetTranslation           ("SteamMacMinGraphics"              );
		public static System.String SteamMacMinSpecOS => LocalizationManager.GetTranslation           ("SteamMacMinSpecOS"                );
		public static System.String SteamMacMinSpecProc => LocalizationManager.GetTranslation           ("SteamMacMinSpecProc"              );
		public static System.String SteamMacRecGraphics => LocalizationManager.GetTranslation           ("SteamMacRecGraphics"              );
		public static System.String SteamMacRecSpecOS => LocalizationManager.GetTranslation           ("SteamMacRecSpecOS"                );
		public static System.String SteamMacRecSpecProc => LocalizationManager.GetTranslation           ("SteamMacRecSpecProc"              );
		public static System.String SteamShortDescription => LocalizationManager.GetTranslation           ("SteamShortDescription"            );
		public static System.String SteamWinMinGraphics => LocalizationManager.GetTranslation           ("SteamWinMinGraphics"              );
		public static System.String SteamWinMinSpecOS => LocalizationManager.GetTranslation           ("SteamWinMinSpecOS"                );
		public static System.String SteamWinMinSpecProc => LocalizationManager.GetTranslation           ("SteamWinMinSpecProc"              );
		public static System.String SteamWinRecGraphics => LocalizationManager.GetTranslation           ("SteamWinRecGraphics"              );
		public static System.String SteamWinRecSpecOS => LocalizationManager.GetTranslation           ("SteamWinRecSpecOS"                );
		public static System.String SteamWinRecSpecProc => LocalizationManager.GetTranslation           ("SteamWinRecSpecProc"              );
		/// <summary>
		/// The five Stockpile keys from here to StockpileTitle are independent lookups, and reading
		/// one never triggers the others.
		/// </summary>
		public static System.String StockpileCurrent => LocalizationManager.GetTranslation           ("StockpileCurrent"                 );
		public static System.String StockpileDesired => LocalizationManager.GetTranslation           ("StockpileDesired"                 );
		public static System.String StockpileEmpty => LocalizationManager.GetTranslation           ("StockpileEmpty"                   );
		public static System.String StockpileResourcesStored => LocalizationManager.GetTranslation           ("StockpileResourcesStored"         );
		public static System.String StockpileTitle => LocalizationManager.GetTranslation           ("StockpileTitle"                   );
		public static System.String StoneInfoDetails => LocalizationManager.GetTranslation           ("StoneInfoDetails"                 );

		/// <summary>
		/// A second run starts here, with keys from Damage through the P range. Where a property
		/// sits within the class has no effect on lookup. Any property name already used anywhere
		/// in ScriptLocalization, in this part or another, fails to compile if it is declared
		/// again, so search the whole class before adding one.
		/// </summary>
		public static System.String Damage => LocalizationManager.GetTranslation           ("Damage"                           );
		public static System.String DockNoPositionsError => LocalizationManager.GetTranslation           ("DockNoPositionsError"             );
		public static System.String DragonKilledPeasants => LocalizationManager.GetTranslation           ("DragonKilledPeasants"             );
		public static System.String FireHasClaimed => LocalizationManager.GetTranslation           ("FireHasClaimed"                   );
		public static System.String FromShipping => LocalizationManager.GetTranslation           ("FromShipping"                     );
		public static System.String GardenAdjacencyBonus => LocalizationManager.GetTranslation           ("GardenAdjacencyBonus"             );
		public static System.String GeneralUIArmyHealth => LocalizationManager.GetTranslation           ("GeneralUIArmyHealth"              );
		public static System.String GoldInfoBathhouseWage => LocalizationManager.GetTranslation           ("GoldInfoBathhouseWage"            );
		public static System.String GoldInfoCemeteryKeeper => LocalizationManager.GetTranslation           ("GoldInfoCemeteryKeeper"           );
		public static System.String GoldInfoDetails => LocalizationManager.GetTranslation           ("GoldInfoDetails"                  );
		public static System.String GoldInfoFireFighter => LocalizationManager.GetTranslation           ("GoldInfoFireFighter"              );
		public static System.String GoldInfoSummary => LocalizationManager.GetTranslation           ("GoldInfoSummary"                  );
		public static System.String HappinessUIWitchChurch => LocalizationManager.GetTranslation           ("HappinessUIWitchChurch"           );
		public static System.String HighlySkilled => LocalizationManager.GetTranslation           ("HighlySkilled"                    );
		public static System.String KeepCustomButton => LocalizationManager.GetTranslation           ("KeepCustomButton"                 );
		public static System.String KeepExplanation => LocalizationManager.GetTranslation           ("KeepExplanation"                  );
		public static System.String KeepTitle => LocalizationManager.GetTranslation           ("KeepTitle"                        );
		public static System.String LastYearsReport => LocalizationManager.GetTranslation           ("LastYearsReport"                  );
		public static System.String LevelupUICityIsNow => LocalizationManager.GetTranslation           ("LevelupUICityIsNow"               );
		public static System.String LibraryExplanation => LocalizationManager.GetTranslation           ("LibraryExplanation"               );
		public static System.String LibraryMaxKnowledgeBonus => LocalizationManager.GetTranslation           ("LibraryMaxKnowledgeBonus"         );
		public static System.String LibraryNoGold => LocalizationManager.GetTranslation           ("LibraryNoGold"                    );
		public static System.String Load => LocalizationManager.GetTranslation           ("Load"                             );
		public static System.String LoadSaveProblemLoadingStats => LocalizationManager.GetTranslation           ("LoadSaveProblemLoadingStats"      );
		/// <summary>
		/// The keys from here to LogVikingsConverted share the Log prefix. As with every other
		/// prefix here, it is just part of the literal and is passed whole to the manager.
		/// </summary>
		public static System.String LogBuildingBreak => LocalizationManager.GetTranslation           ("LogBuildingBreak"                 );
		public static System.String LogGameUIYear => LocalizationManager.GetTranslation           ("LogGameUIYear"                    );
		public static System.String LogLoadSaveProblem => LocalizationManager.GetTranslation           ("LogLoadSaveProblem"               );
		public static System.String LogMerchantArrived => LocalizationManager.GetTranslation           ("LogMerchantArrived"               );
		public static System.String LogMerchantDeparting => LocalizationManager.GetTranslation           ("LogMerchantDeparting"             );
		public static System.String LogTownSquareFestival => LocalizationManager.GetTranslation           ("LogTownSquareFestival"            );
		public static System.String LogTownSquareFestivalFatigue => LocalizationManager.GetTranslation           ("LogTownSquareFestivalFatigue"     );
		public static System.String LogTownSquareNewPeople => LocalizationManager.GetTranslation           ("LogTownSquareNewPeople"           );
		public static System.String LogTownSquareNewPeopleStayed => LocalizationManager.GetTranslation           ("LogTownSquareNewPeopleStayed"     );
		public static System.String LogVikingsConverted => LocalizationManager.GetTranslation           ("LogVikingsConverted"              );
		public static System.String MarketTitle => LocalizationManager.GetTranslation           ("MarketTitle"                      );
		public static System.String MerchantShipProgress => LocalizationManager.GetTranslation           ("MerchantShipProgress"             );
		public static System.String MerchantThanks => LocalizationManager.GetTranslation           ("MerchantThanks"                   );
		public static System.String Open => LocalizationManager.GetTranslation           ("Open"                             );
		public static System.String OutOfBounds => LocalizationManager.GetTranslation           ("OutOfBounds"                      );
		public static System.String OutputUIClosed => LocalizationManager.GetTranslation           ("OutputUIClosed"                   );
		public static System.String OutputUINotFullyStaffed => LocalizationManager.GetTranslation           ("OutputUINotFullyStaffed"          );
		/// <summary>
		/// These PVR keys continue the placement-rule group that begins at the top of the class. A
		/// term missing from one run may already sit in the other, so check both before declaring a
		/// new PVR property to avoid a duplicate name.
		/// </summary>
		public static System.String PVRBadStartingArea => LocalizationManager.GetTranslation           ("PVRBadStartingArea"               );
		public static System.String PVRBlockedByExistingStructure => LocalizationManager.GetTranslation           ("PVRBlockedByExistingStructure"    );
		public static System.String PVRBlockedByStones => LocalizationManager.GetTranslation           ("PVRBlockedByStones"               );
		public static System.String PVRBridgesInWater => LocalizationManager.GetTranslation           ("PVRBridgesInWater"                );
		public static System.String PVRBuildAnOutpostOnUnclaimedLand => LocalizationManager.GetTranslation           ("PVRBuildAnOutpostOnUnclaimedLand" );
		public static System.String PVRCannotBuildOnDeepWater => LocalizationManager.GetTranslation           ("PVRCannotBuildOnDeepWater"        );
		public static System.String PVRCannotBuildOnWater => LocalizationManager.GetTranslation           ("PVRCannotBuildOnWater"            );
		public static System.String PVRCastleBlockSupport => LocalizationManager.GetTranslation           ("PVRCastleBlockSupport"            );
		public static System.String PVRCastleBlocksOfLikeType => LocalizationManager.GetTranslation           ("PVRCastleBlocksOfLikeType"        );
		public static System.String PVRClearTreesFirst => LocalizationManager.GetTranslation           ("PVRClearTreesFirst"               );
		public static System.String PVRDockNearWater => LocalizationManager.GetTranslation           ("PVRDockNearWater"                 );
		/// <summary>
		/// A new term takes one line of this shape. The compiler checks the identifier for clashes
		/// but not the literal, so a mismatch between the quoted key and the stored terms goes
		/// unnoticed at build time and only shows up when the getter runs.
		/// </summary>
		public static System.String PVRFirstRoadAdjacent => LocalizationManager.GetTranslation           ("PVRFirstRoadAdjacent"             );
	}
}
