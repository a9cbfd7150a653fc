/*
 * Builds the ordered list of upcoming carrier unlocks for the current player's home. The
 * headquarters and airstrip each contribute the levels at which their march_maximum stat rises.
 * These are read from the built structure or, when no airstrip is built, from the airstrip mold.
 * Each of three deployment-slot researches the player does not yet hold contributes an unlock at
 * the highest structure level its first research level requires. Everything goes into one list,
 * sorted by level, with headquarters before airstrip before research on ties.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class CarrierUtils
    {
        /// <summary>
        /// Subtype of the stat whose increase counts as a new unlock.
        /// </summary>
        private const string MarchStatSubtype = "march_maximum";

        /// <summary>
        /// Gets a sorted list of all the unlcoks in carriers as determined by researches, HQ & airstrip 
        /// </summary>
        /// <returns>The carrier unlocks.</returns>
        public static List<CarrierUnlock> GetCarrierUnlocks()
        {
            List<CarrierUnlock> unlocks = new List<CarrierUnlock>();

            City home = Player.GetCurrentHome();

            // hq is not checked here, so GatherStructureCarrierUnlocks throws when the home has no
            // headquarters.
            Structure hq = home.GetStructureByBuildingType(StructureType.Headquarters);
            GatherStructureCarrierUnlocks(CarrierUnlockType.Headquarters, hq, unlocks);

            Structure strip = home.GetStructureByBuildingType(StructureType.Airstrip);
            if (strip != null)
            {
                GatherStructureCarrierUnlocks(CarrierUnlockType.Airstrip, strip, unlocks);
            }
            else
            {
                // With no built airstrip, the search starts from the airstrip mold's own level
                // field instead.
                StructureMold stripMold = MoldManager.Get().GetMold<StructureMold>("airstrip");
                GatherStructureMoldCarrierUnlocks(CarrierUnlockType.Airstrip, stripMold, unlocks);
            }

            Player player = Player.GetCurrentPlayer();
            CheckResearch(player, "operationsunlockdeploymentslot1", unlocks);
            CheckResearch(player, "operationsunlockdeploymentslot2", unlocks);
            CheckResearch(player, "operationsunlockdeploymentslot3", unlocks);

            unlocks.Sort(SortComparison);

            return unlocks;
        }

        /// <summary>
        /// Given a structure, finds all unlocks that provide new max collection slots
        /// and places them in the supplied list. Bases this on the mold, but also
        /// applies any active upgrade for the structure
        /// </summary>
        private static void GatherStructureCarrierUnlocks(CarrierUnlockType type, Structure structure, List<CarrierUnlock> unlocks)
        {
            if (structure == null)
                throw new NullReferenceException("[structure] should not be null.");

            // A structure already at its max level contributes nothing.
            if (structure.IsUpgradedToMax())
                return;

            int level = structure.Level;
            int upgradeLevel = 0;

            // Each pass asks for the next level whose march value beats the value at level,
            // records it and continues from there, and -1 ends the loop. Example: a structure at
            // level 1 whose values by index are 1,1,2,2,3,3 yields unlocks at 2 and then 4. The
            // next search finds nothing above 3 below index 5.
            while (upgradeLevel >= 0)
            {
                upgradeLevel = GetNextCarrierUpgradeLevel(structure, level);
                if (upgradeLevel != -1)
                {
                    CarrierUnlock unlock = new CarrierUnlock(type, upgradeLevel);
                    unlocks.Add(unlock);
                }

                level = upgradeLevel;
            }
        }

        /// <summary>
        /// The baseline is the march stat at level, with a missing stat counting as 0. The scan
        /// always starts at the structure's own level, not at level, and stops before GetMaxLevel,
        /// so the top index is never returned.
        /// </summary>
        private static int GetNextCarrierUpgradeLevel(Structure structure, int level)
        {

            StructureLevel currentLevel = (StructureLevel)structure.GetLevelAt(level);
            if (currentLevel == null)
                return -1;

            // GetStats is checked for null before the subtype lookup, and either gap counts as
            // value 0.
            Stat stat = currentLevel.GetStats() != null ? currentLevel.GetStatBySubtype(MarchStatSubtype) : null;
            int currentValue = stat != null ? (int)stat.Value : 0;

            int maxLevel = structure.GetMaxLevel();
            for (int i = structure.GetLevel(); i < maxLevel; i++)
            {
                StructureLevel testLevel = (StructureLevel)structure.GetLevelAt(i);
                if (testLevel != null)
                {
                    Stat upgradeStat = testLevel.GetStats() != null ? testLevel.GetStatBySubtype(MarchStatSubtype) : null;
                    int upgradeValue = upgradeStat != null ? (int)upgradeStat.Value : 0;
                    if (upgradeValue > currentValue)
                    {
                        return i;
                    }
                }

            }

            return -1;

        }

        private static void GatherStructureMoldCarrierUnlocks(CarrierUnlockType type, StructureMold structureMold, List<CarrierUnlock> unlocks)
        {
            if (structureMold == null)
                throw new NullReferenceException("[structureMold] should not be null.");

            // Mirrors the structure loop, but works on mold data, which has no max-level early
            // return.
            int level = structureMold.level;
            int upgradeLevel = 0;

            while (upgradeLevel >= 0)
            {
                upgradeLevel = GetNextCarrierUpgradeLevelMold(structureMold, level);
                if (upgradeLevel != -1)
                {
                    CarrierUnlock unlock = new CarrierUnlock(type, upgradeLevel);
                    unlocks.Add(unlock);
                }

                level = upgradeLevel;
            }
        }

        /// <summary>
        /// Same search as GetNextCarrierUpgradeLevel over mold data: the scan starts at
        /// structureMold.level and stops before levels.Length - 1.
        /// </summary>
        private static int GetNextCarrierUpgradeLevelMold(StructureMold structureMold, int level)
        {
            StructureLevelMold currentLevel = structureMold.GetLevelAt(level);
            if (currentLevel == null)
                return -1;

            StatMold stat = currentLevel.stats != null ? currentLevel.GetStatBySubtype(MarchStatSubtype) : null;
            int currentValue = stat != null ? (int)stat.value : 0;

            int maxLevel = structureMold.levels.Length - 1;
            for (int i = structureMold.level; i < maxLevel; i++)
            {
                StructureLevelMold testLevel = structureMold.GetLevelAt(i);
                if (testLevel != null)
                {
                    StatMold upgradeStat = testLevel.stats != null ? testLevel.GetStatBySubtype(MarchStatSubtype) : null;
                    int upgradeValue = upgradeStat != null ? (int)upgradeStat.value : 0;
                    if (upgradeValue > currentValue)
                    {
                        return i;
                    }
                }

            }

            return -1;

        }

        /// <summary>
        /// A research already in the player's collection adds nothing. For one not yet held, the
        /// unlock level is the highest structure requirement on its level 1 mold, or 0 when there
        /// is none. For example, structure requirements of 4 and 7 give an unlock at 7.
        /// </summary>
        private static void CheckResearch(Player player, string researchSubtype, List<CarrierUnlock> unlocks)
        {
            Research research = player.GetResearch().Get(researchSubtype);
            if (research == null)
            {
                ResearchMold researchMold = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);
                ResearchLevelMold research1 = researchMold.GetLevelAt(1);

                RequirementMold[] requirements = research1.requirements;
                int unlockAtStructureLevel = 0;
                for (int i = 0; i < requirements.Length; i++)
                {
                    RequirementMold requirement = requirements[i];
                    // Requirements with any other subtype are ignored, as are lower structure
                    // levels.
                    if (requirement.subtype.Equals("structure") && requirement.level > unlockAtStructureLevel)
                        unlockAtStructureLevel = requirement.level;
                }

                CarrierUnlock unlock = new CarrierUnlock(CarrierUnlockType.Research, unlockAtStructureLevel, researchSubtype);
                unlocks.Add(unlock);
            }
        }

        /// <summary>
        /// Level is the primary key. On equal levels, Headquarters sorts first, Airstrip second and
        /// Research last, so (5, Research) against (5, Airstrip) returns 1. Any other type on a tie
        /// falls through to the level comparison, which returns 0.
        /// </summary>
        private static int SortComparison(CarrierUnlock a, CarrierUnlock b)
        {
            if (a.level == b.level)
            {
                if (a.type == b.type)
                    return 0;

                switch (a.type)
                {
                    case CarrierUnlockType.Headquarters:
                        return -1;
                    case CarrierUnlockType.Airstrip:
                        return (b.type == CarrierUnlockType.Headquarters) ? 1 : -1;
                    case CarrierUnlockType.Research:
                        return 1;
                }
            }

            return a.level.CompareTo(b.level);
        }
    }
}
