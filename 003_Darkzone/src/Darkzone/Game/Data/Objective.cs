/*
 * Models an objective made from a mold: a list of per-level entries, plus a current Level that
 * picks which entry gives power, completion and reward. The one-argument constructor copies the
 * mold's levels into a list whose capacity comes from the first dimension of the mold's level
 * array. Power and rewards are read from the entry at Level. When that entry has no explicit
 * reward, one is derived from the currency costs of the structure or research levels its
 * requirements target, scaled by a percentage from the server config. A level index out of range
 * gives 0, null or false instead of throwing.
 */
using System.Collections.Generic;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace Darkzone.Game.Data {
    public class Objective : GameData, INameable, IPowerContributor {
        protected List<ObjectiveLevel> levels;
        public Objective(ObjectiveMold mold, string type, string subtype) : base(type, subtype) {
            // This only sets the capacity, so the list stays empty unless the one-argument
            // constructor fills it.
            levels = new List<ObjectiveLevel>(mold.levels.GetSafeArrayDimension(0));
        }
        public Objective(ObjectiveMold objectiveData) : this(objectiveData, objectiveData.type, objectiveData.subtype) {
            Category = (ObjectiveCategory)objectiveData.category;
            Name = objectiveData.name;
            Level = objectiveData.level;
            // The copy runs after the chained constructor has created the list, so the target
            // already exists.
            CopyArrayToList(objectiveData.levels, levels);
        }
        public ObjectiveCategory Category { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public List<ObjectiveLevel> Levels { get { return levels; } }
        public string GetName() { return Name; }
        /// <summary>
        /// Returns the current power of the objective based on the level it is at. Returns 0 if the objective
        /// is not at a proper level yet.
        /// </summary>
        /// <returns>The real-time power of this objective.</returns>
        public long GetCurrentPower() {
            ObjectiveLevel level = GetLevelAt(Level);
            return level == null ? 0 : level.Power;
        }
        /// <summary>
        /// Retrieve's this objectives level based on the level index provided.
        /// </summary>
        /// <param name="index">the index of this requirement's level.</param>
        public ObjectiveLevel GetLevelAt(int index) {
            // Checks both bounds, so GetCurrentPower and CalculateReward can pass Level unchecked
            // and get null back.
            if(index < 0 || index >= levels.Count) {
                return null;
            }
            return levels[index];
        }
        /// <summary>
        /// Returns whether or not the requirements have been met to complete the objective.
        /// </summary>
        /// <returns>whether or not the objective is complete</returns>
        public bool IsCompleteAtLevel(int level) {
            // This repeats GetLevelAt's range check but also logs a warning, so GetLevelAt cannot
            // return null once the check passes.
            if(level < 0 || level >= levels.Count) {
                LogUtils.LogWarning(GetName() + ", Level " + level + ": Trying to find an objective level that doesn't exist.");
                return false;
            }
            return GetLevelAt(level).IsComplete();
        }
        public Reward CalculateReward() {
            var objectiveLevel = GetLevelAt(Level);
            // An explicit reward on the current level takes priority over a derived one.
            if(objectiveLevel != null && objectiveLevel.Reward != null) {
                return objectiveLevel.Reward;
            } else {
                // Only the Research and Structure types have a percentage. Any other type logs a
                // warning and returns null. If the level entry is null, the static overload
                // returns null.
                ObjectiveType type = EnumUtils.GetObjectiveType(Category.Subtype);
                float percentage;
                if(type == ObjectiveType.Research) {
                    percentage = GetResearchObjectiveRewardPercentage();
                } else if(type == ObjectiveType.Structure) {
                    percentage = GetStructureObjectiveRewardPercentage();
                } else {
                    LogUtils.LogWarning("Attempted to calculate reward with an invalid percentage");
                    return null;
                }
                return CalculateReward(objectiveLevel, Level, percentage);
            }
        }

        public static Reward CalculateReward(ObjectiveLevel objectiveLevel, int level, float percentage) {
            MoldManager Molds = MoldManager.Get();
            // Guards against a missing level entry and a negative level before any mold is looked
            // up.
            if(objectiveLevel == null || level < 0) {
                return null;
            }
            CurrencySet rewardCurrencies = new CurrencySet(1);
            // The objective's own level index selects the level of each targeted structure or
            // research mold, and requirements of any other subtype are skipped.
            for(int i = 0; i < objectiveLevel.requirements.Count; ++i) {
                Requirement requirement = objectiveLevel.requirements[i];
                CostMold[] costs;
                if(requirement.Subtype.Equals("structure")) {
                    StructureMold structureMold = Molds.GetMold<StructureMold>(requirement.TargetSubtype);
                    StructureLevelMold structureLevelMold = structureMold.GetLevelAt(level);
                    costs = structureLevelMold.costs;
                } else if(requirement.Subtype.Equals("research")) {
                    ResearchMold researchMold = Molds.GetMold<ResearchMold>(requirement.TargetSubtype);
                    ResearchLevelMold levelMold = researchMold.GetLevelAt(level);
                    costs = levelMold.costs;
                } else {
                    continue;
                }
                for(int j = 0; j < costs.Length; ++j) {
                    CostMold cost = costs[j];
                    if(cost.subtype.Equals("currency")) {
                        // For example, a quantity of 1000 at 0.15 floors 150.0 to 150, while 5 at
                        // 0.15 floors 0.75 to 0 and is dropped by the check below.
                        long rewardCurrency = (long)System.Math.Floor(cost.quantity * percentage);
                        if(rewardCurrency > 0) {
                            rewardCurrencies.Add(cost.target_subtype, rewardCurrency);
                        }
                    }
                }
            }
            // Returns null when no currency cost produced a positive amount.
            if(rewardCurrencies.ContainsCurrency()) {
                return Reward.Create(rewardCurrencies.GetCurrencies());
            }
            return null;
        }
        public int GetMaxLevel() {
            // Gives the highest valid index, or -1 when there are no levels.
            return levels.Count - 1;
        }
        public static float GetStructureObjectiveRewardPercentage() {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            // Uses 25 when there is no server config, and passes 25 to GetInteger as its default,
            // so the result is 0.25.
            int percentage = serverConfig == null ? 25 : serverConfig.GetInteger("structure_objective_reward", 25);
            return percentage / 100.0f;
        }
        public static float GetResearchObjectiveRewardPercentage() {
            BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            // Uses 15 when there is no server config, and passes 15 to GetInteger as its default,
            // so the result is 0.15.
            int percentage = serverConfig == null ? 15 : serverConfig.GetInteger("research_objective_reward", 15);
            return percentage / 100.0f;
        }
    }
}
