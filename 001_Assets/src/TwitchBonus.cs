/*
 * Holds the static catalogue of streamer effects that the vote panel offers. It contains a layout
 * array mixing section headings with Votable entries, the three colours those entries use, and a
 * list that StreamerUI.Awake fills with only the Votable entries. StreamerUI builds its scroll
 * list from the layout in order and draws vote options from VotablesOnly. Before offering an
 * entry, it calls the static PrereqSatisfied method on that entry's Implementation type.
 */
using Assets;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static, so the layout and the list are shared by every StreamerUI and last for the whole run.
/// </summary>
public static class TwitchBonus
{
    /// <summary>
    /// Static fields initialise in textual order, so these colours must stay above UIVotableLayout;
    /// if moved below it, the entries would copy the default Color. Color is a struct, so each
    /// entry keeps its own copy, and later changes to these fields do not reach entries that
    /// already exist.
    /// </summary>
    public static Color buffColor = new Color(0.5724401f, 0.9622642f, 0.2587219f);
    /// <summary>
    /// Used by the two entries under the 'Debuffs' heading.
    /// </summary>
    public static Color debuffColor = new Color(1f, 0.9276844f, 0.4575472f);
    /// <summary>
    /// Used by most entries under the 'Trolls' heading. Each entry sets its own colour, so the two
    /// festival and population entries under that heading use buffColor instead.
    /// </summary>
    public static Color trollColor = new Color(0.9528302f, 0.336778f, 0.1752848f);

    /// <summary>
    /// Order here is the on-screen order: each VoteListHeading becomes a heading row and each
    /// Votable becomes an option row beneath it. The array is typed object so both kinds fit, and
    /// StreamerUI.Awake skips entries of any other type. There are 38 Votables: 23 under Buffs, 2
    /// under Debuffs and 13 under Trolls. Each Implementation type needs a static PrereqSatisfied
    /// returning bool, because NewVoteSet invokes it by reflection.
    /// </summary>
    public static object[] UIVotableLayout = new object[]
    {
        new VoteListHeading()
        {
            // StreamerUI reads the heading's term through GetTitleTerm and sets it on the heading
            // row it creates.
            TitleSegment="Buffs"
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_ChopFaster),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_TreeDoubleYield),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_BetterCropYield),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_BetterQuarry),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_BetterCharcoalMakers),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_BetterMines),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_BetterBlacksmiths),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_BetterBarracksTraining),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_StrongerArmies),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_FasterAttackSpeed),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_FastVillagers),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_FeedEveryoneInstantly),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_VillagersCarryMore),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_DestroyAnUnusableStone),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_BuildingCostsReduced),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_FreeBuilding),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_TimeOfPeace),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_ResourceGiftStone),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_ResourceGiftWood),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_ResourceGiftCharcoal),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_ResourceGiftArmament),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_ResourceGiftTools),
            color = buffColor,
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_ResourceGiftIron),
            color = buffColor,
        },

        new VoteListHeading()
        {
            TitleSegment="Debuffs"
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_StrongerEnemies),
            color = debuffColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_SlowVillagers),
            color = debuffColor
        },
        new VoteListHeading()
        {
            TitleSegment="Trolls"
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_SuperSpeedTroll),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_VeryCloudySky),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_LightningStorm),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_DragonStorm),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_InstantDragonAttack),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_InstantVikingAttack),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_OgreBlitz),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_NormalPlague),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_SuperPlague),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_GrandFestival),
            color = buffColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_PopulationBoost),
            color = buffColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_CharcoalAccident),
            color = trollColor
        },
        new Votable()
        {
            Implementation = typeof(StreamerEffect_RatsEatFood),
            color = trollColor
        }
    };

    /// <summary>
    /// Filled by StreamerUI.Awake, which appends each Votable from the layout in order; the
    /// capacity of 40 covers the 38 entries. NewVoteSet reads this list, together with the previous
    /// set, to choose the options on offer.
    /// </summary>
    public static List<Votable> VotablesOnly = new List<Votable>(40);
}
