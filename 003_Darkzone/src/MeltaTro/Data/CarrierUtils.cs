using BelsaNex.ClientUnity.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using MeltaTro.Data;
using System.Linq;

namespace MeltaTro.Data {
    public class CarrierUtils {
        private const string MarchStatSubtype = "march_maximum";

        public CarrierUtils () {
        }

        /// <summary>
        /// Returns the upcoming carrier unlocks, sorted by level and source.
        /// </summary>
        public static List<CarrierUnlock > GetCarrierUnlocks () {
            List<CarrierUnlock > unlocks = new List<CarrierUnlock >();
            City city = Player.GetCurrentHome();

            // 1. Check both headquarters and airstrip structures when upgrading.

            // 1.1 Headquarters structure.
            Structure hqStructure = city.GetStructureByBuildingType(StructureType.Headquarters);
            GatherStructureCarrierUnlocks(CarrierUnlockType.Headquarters, hqStructure, unlocks);

            // 1.2 Airstrip structure.
            Structure airstripStructure = city.GetStructureByBuildingType(StructureType.Airstrip);
            if (airstripStructure != null) {
                GatherStructureCarrierUnlocks(CarrierUnlockType.Airstrip, airstripStructure, unlocks);
            } else {
                // Airstrip is not built yet, let's just bank on its first level.
                StructureMold airstripStructureMold = MoldManager.Get().GetMold< StructureMold >("airstrip");
                GatherStructureMoldCarrierUnlocks(CarrierUnlockType.Airstrip, airstripStructureMold, unlocks);
            }

            // 2. Research previews.
            Player player = Player.GetCurrentPlayer();
            CheckResearch(player, "operationsunlockdeploymentslot1", unlocks);
            CheckResearch(player, "operationsunlockdeploymentslot2", unlocks);
            CheckResearch(player, "operationsunlockdeploymentslot3", unlocks);

            // Sorts the list in place after every source has added its entries, so the caller
            // receives the final order.
            unlocks.Sort(SortComparison);

            return unlocks;
        }

        /// <summary>
        /// Gathers all the unlocks coming from this [structure]'s upgrades.
        /// </summary>
        /// <param name="structure">Structure to be checked for carrier unlocks.</param>
        private static void GatherStructureCarrierUnlocks (CarrierUnlockType type, Structure structure, List<CarrierUnlock > unlocks) {
            // Headquarters is always passed here, so the current home city must have one.
            if (structure == null) {
                throw new System.NullReferenceException("[structure] should not be null.");
            }

            // An upgraded structure means no more marches unlocks.
            if (structure.IsUpgradedToMax()) {
                return;
            }

            int currentLevel = structure.Level;
            int nextUpgradeLevel = 0;

            // Runs until the next lookup returns -1. Each found level then becomes the baseline
            // for the following lookup.
            while (nextUpgradeLevel >= 0) {
                nextUpgradeLevel = GetNextCarrierUpgradeLevel(structure, currentLevel);

                if (nextUpgradeLevel != -1) {
                    CarrierUnlock carrierUnlock  = new CarrierUnlock(type, nextUpgradeLevel);
                    unlocks.Add(carrierUnlock);
                }

                // When nextUpgradeLevel is -1, this assignment ends the loop.
                currentLevel = nextUpgradeLevel;
            }
        }

        /// <summary>
        /// Returns the nearest next upgrade level that contains a carrier upgrade in the stats.
        /// 
        /// Returns -1 if there are no more upgrades.
        /// </summary>
        /// <param name="structure">Structure instance that should be checked.</param>
        /// <param name="level">Level whose carrier count is compared against.</param>
        private static int GetNextCarrierUpgradeLevel (Structure structure, int level) {
            // [level] only provides the baseline carrier count. The search below starts from the
            // structure's own level, not from [level].
            StructureLevel structureLevel = (StructureLevel) structure.GetLevelAt(level);

            if (structureLevel == null) {
                // No more levels after [level].
                return -1;
            }

            Stat marchHealthStat = 
                (structureLevel.GetStats() != null) 
                ? structureLevel.GetStatBySubtype(MarchStatSubtype)
                : null;
            // A level without stats, or without the march_maximum stat, counts as 0 carriers.
            int carrierTotalCount = (marchHealthStat != null) ? (int) marchHealthStat.Value : 0;

            // Start searching from the structure's current level.
            for (int l = structure.GetMaxLevel(), i = structure.GetLevel(); i <= l; i++) {
                structureLevel = (StructureLevel) structure.GetLevelAt(i);

                if (structureLevel != null) {
                    // Check carrier upgrades.
                    marchHealthStat = 
                        (structureLevel.GetStats()) != null
                        ? structureLevel.GetStatBySubtype(MarchStatSubtype)
                        : null;
                    int nextCarrierTotalCount  = (marchHealthStat != null) ? (int) marchHealthStat.Value : 0;

                    // Only a strict increase counts as an unlock. Example: with a baseline of 2
                    // carriers, levels holding 2 are skipped and the first level holding 3 is
                    // returned.
                    if (nextCarrierTotalCount > carrierTotalCount) {
                        return i;
                    }
                }
            }

            return -1;
        }

        private static void GatherStructureMoldCarrierUnlocks (CarrierUnlockType type, StructureMold structureMold, List<CarrierUnlock > unlocks) {
            if (structureMold == null) {
                throw new System.NullReferenceException("[structureMold] should not be null.");
            }

            // The search starts from the mold's own level.
            int currentLevel = structureMold.level;
            int nextUpgradeLevel = 0;

            while (nextUpgradeLevel >= 0) {
                nextUpgradeLevel = GetNextCarrierUpgradeLevelMold(structureMold, currentLevel);

                if (nextUpgradeLevel != -1) {
                    CarrierUnlock carrierUnlock  = new CarrierUnlock(type, nextUpgradeLevel);
                    unlocks.Add(carrierUnlock); 
                }

                currentLevel = nextUpgradeLevel;
            }
        }

        /// <summary>
        /// Returns the nearest next upgrade level that contains a carrier upgrade in the stats.
        /// 
        /// Returns -1 if there are no more upgrades.
        /// </summary>
        /// <param name="structureMold">Structure mold instance that should be checked.</param>
        /// <param name="level">Level whose carrier count is compared against.</param>
        private static int GetNextCarrierUpgradeLevelMold (StructureMold structureMold, int level) {
            StructureLevelMold structureLevel = structureMold.GetLevelAt(level);

            if (structureLevel == null) {
                // No more levels after [level].
                return -1;
            }

            StatMold marchHealthStat =
                (structureLevel.stats != null)
                ? structureLevel.GetStatBySubtype(MarchStatSubtype)
                : null;
            int carrierTotalCount = (marchHealthStat != null) ? (int) marchHealthStat.value : 0;

            // Start searching from the mold's level.
            for (int l = structureMold.levels.Length - 1, i = structureMold.level; i <= l; i++) {
                structureLevel = structureMold.GetLevelAt(i);

                if (structureLevel != null) {
                    // Check carrier upgrades.
                    marchHealthStat =
                        (structureLevel.stats != null)
                        ? structureLevel.GetStatBySubtype(MarchStatSubtype)
                        : null;
                    int nextCarrierTotalCount  = (marchHealthStat != null) ? (int) marchHealthStat.value : 0;

                    if (nextCarrierTotalCount > carrierTotalCount) {
                        return i;
                    }
                }
            }

            return -1;
        }

        private static void CheckResearch (Player player, string researchSubtype, List<CarrierUnlock> unlocks) {
            Research research = player.GetResearch().Get<Research>(researchSubtype);

            // A research is listed when the player does not have it yet, or while it is still
            // being upgraded.
            if ((research == null) || (research != null && research.IsUpgrading())) {

                ResearchMold researchMold = MoldManager.Get().GetMold< ResearchMold >(researchSubtype);
                // Only the requirements of level 1 decide when this research becomes available.
                ResearchLevelMold researchLevel = researchMold.GetLevelAt(1);
                RequirementMold[] requirements  = researchLevel.requirements;

                // Get the highest [structure] requirement.
                int lowestLevel = 0;
                // Takes the highest "structure" requirement level among them, because every such
                // requirement must be met first.
                foreach (RequirementMold requirement in requirements) {
                    if (requirement.subtype.Equals("structure")) {
                        if (requirement.level > lowestLevel) {
                            lowestLevel = requirement.level;
                        }
                    }
                }

                // With no structure requirement, the level stays 0. This sorts the entry ahead of
                // every structure unlock.
                CarrierUnlock carrierUnlock  = new CarrierUnlock(
                     CarrierUnlockType.Research,
                     lowestLevel, // can be 0.
                    researchSubtype);
                unlocks.Add(carrierUnlock);
            }
        }

        /// <summary>
        /// Orders unlocks by required level. At equal levels, headquarters comes before airstrip
        /// and research comes last. Example: (Research, 5), (Headquarters, 5) and (Airstrip, 3)
        /// sort to Airstrip 3, Headquarters 5, Research 5.
        /// </summary>
        private static int SortComparison(CarrierUnlock a, CarrierUnlock b) {
            // Two unlocks of the same type and level compare as equal and keep no defined order
            // between them.
            if (a.level == b.level) {
                if (a.type == b.type) {
                    return 0;
                } else {
                    switch (a.type) {
                        case CarrierUnlockType.Headquarters:
                            return -1;

                        case CarrierUnlockType.Airstrip:
                            return (b.type == CarrierUnlockType.Headquarters) ? 1 : -1;

                        case CarrierUnlockType.Research:
                            return 1;
                    }
                }
            }

            // Reached when the levels differ, or when the type is none of the three handled cases.
            return a.level.CompareTo(b.level);
        }
    }
}
