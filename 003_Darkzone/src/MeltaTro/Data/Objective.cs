/*
 * Holds one objective's per-level data built from an ObjectiveMold and derives its power and
 * reward from the level at index Level. A reward stored on that level is used as is; otherwise
 * CalculateReward sums the currency costs of the level's structure or research requirements and
 * scales them by a server-configured percentage. Levels are indexed from zero, so GetMaxLevel is
 * one less than the count.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using UnityEngine;

namespace MeltaTro.Data
{
	public class Objective : GameData, INameable, IPowerContributor
	{
		public ObjectiveCategory Category { get; set; }
		public string Name { get; set; }
		public int Level { get; set; }

		protected List<ObjectiveLevel> levels;
		public List<ObjectiveLevel> Levels { get => levels; }

		public Objective(ObjectiveMold mold, string type, string subtype) : base(type, subtype)
		{
			// Only preallocates capacity from the mold's levels array; the chained constructor
			// copies the entries in afterwards.
			levels = new List<ObjectiveLevel>(CommonCollectionExtensions.GetSafeArrayDimension(mold.levels, 0));
		}

		public Objective(ObjectiveMold objectiveData): this(objectiveData, objectiveData.type, objectiveData.subtype)
		{
			Category = (ObjectiveCategory)objectiveData.category;
			Name = objectiveData.name;
			Level = objectiveData.level;
			CopyArrayToList(objectiveData.levels, levels);
		}

		public static explicit operator Objective(ObjectiveMold mold)
		{
			if (mold == null)
			{
				return null;
			}
			else
			{
				return new Objective(mold);
			}
		}

		public string GetName()
		{
			return Name;
		}

		public long GetCurrentPower()
		{
			ObjectiveLevel objectiveLevel = GetLevelAt(Level);
			// An out-of-range Level yields zero power instead of failing.
			return objectiveLevel != null ? objectiveLevel.Power : 0;
		}

		public ObjectiveLevel GetLevelAt(int index)
		{
			if (index < 0 || index >= levels.Count)
			{
				return null;
			}

			return levels[index];
		}

		public bool IsCompleteAtLevel(int level)
		{
			// Checked here as well as in GetLevelAt so an out-of-range level logs a warning before
			// returning false.
			if (level < 0 || level >= levels.Count)
			{
				LogUtils.LogWarning(GetName() + ", Level " + level + ": Trying to find an objective level that doesn't exist.");
				return false;
			}

			return GetLevelAt(level).IsComplete();
		}

		public Reward CalculateReward()
		{
			ObjectiveLevel objectiveLevel = GetLevelAt(Level);
			// A reward stored on the level takes priority over the computed one.
			if(objectiveLevel != null && objectiveLevel.Reward != null)
			{
				return objectiveLevel.Reward;
			}

			// Only research and structure categories have a percentage; any other type logs and
			// returns no reward.
			ObjectiveType objectiveType = EnumUtils.GetObjectiveType(Category.Subtype);
			float percentage;
			if (objectiveType == ObjectiveType.Research)
			{
				percentage = GetResearchObjectiveRewardPercentage();
			}
			else if (objectiveType == ObjectiveType.Structure)
			{
				percentage = GetStructureObjectiveRewardPercentage();
			}
			else
			{
				LogUtils.LogWarning("Attempted to calculate reward with an invalid percentage");
				return null;
			}

			return CalculateReward(objectiveLevel, Level, percentage);
		}

		public static Reward CalculateReward(ObjectiveLevel objectiveLevel, int level, float percentage)
		{
			MoldManager manager = MoldManager.Get();

			if(objectiveLevel == null || level < 0)
			{
				return null;
			}

			CurrencySet currencySet = new CurrencySet(1);
			for (int i = 0; i < objectiveLevel.requirements.Count; i++)
			{
				Requirement requirement = objectiveLevel.requirements[i];
				CostMold[] costs;
				if (requirement.Subtype.Equals("structure"))
				{
					StructureMold structureMold = manager.GetMold<StructureMold>(requirement.TargetSubtype);
					// Costs come from the target structure's mold at the objective's level index.
					StructureLevelMold structureLevelMold = structureMold.GetLevelAt(level);
					costs = structureLevelMold.costs;
				}
				else if (requirement.Subtype.Equals("research"))
				{
					ResearchMold researchMold = manager.GetMold<ResearchMold>(requirement.TargetSubtype);
					ResearchLevelMold researchLevelMold = researchMold.GetLevelAt(level);
					costs = researchLevelMold.costs;
				}
				else
				{
					continue;
				}

				for (int j = 0; j < costs.Length; j++)
				{
					CostMold cost = costs[j];
					if (!cost.subtype.Equals("currency"))
					{
						continue;
					}

					// Example: a cost of 1000 at 15% gives floor(150.0) = 150; a cost of 3 at 25%
					// floors 0.75 to 0, which is dropped below.
					Int64 quantity = (Int64)Math.Floor(cost.quantity * percentage);
					if (quantity > 0)
					{
						currencySet.Add(cost.target_subtype, quantity);
					}
				}
			}

			// If no currency cost survived, null is returned rather than an empty reward.
			return currencySet.ContainsCurrency() ? Reward.Create(currencySet.GetCurrencies()) : null;
		}

		public int GetMaxLevel()
		{
			return levels.Count - 1;
		}

		public static float GetStructureObjectiveRewardPercentage()
		{
			ServerConfig config = GameSession.GetCurrentServerConfig();
			// Falls back to 25 percent when there is no server config; the config key also
			// defaults to 25.
			int percentage = config != null ? config.GetInteger("structure_objective_reward", 25) : 25;
			// Dividing by 100.0f keeps the fraction: 25 becomes 0.25, where integer division would
			// give 0.
			return percentage / 100.0f;
		}

		public static float GetResearchObjectiveRewardPercentage()
		{
			ServerConfig config = GameSession.GetCurrentServerConfig();
			int percentage = config != null ? config.GetInteger("research_objective_reward", 15) : 15;
			return percentage / 100.0f;
		}
	}
}
