/*
 * A prerequisite read from a mold and dispatched on its subtype. The "structure" kind counts the
 * city's structures of TargetSubtype at Level against Quantity. The "research", "hero_skill" and
 * "objective" kinds compare the player's matching entry level with Level. The "counter" kind
 * compares a player counter with Quantity. Any other or null subtype logs an error and fails.
 */
namespace Darkzone.Game.Data
{
    using Constant;
    using Darkzone.Game.Data.Json;
    using BelsaNex.ClientUnity.Data;
    using BelsaNex.ClientUnity.Localization;
    using System;

    public class Requirement : GameData
    {
        public Requirement(RequirementMold requirement) : base(requirement.type, requirement.subtype)
        {
            this.TargetSubtype = requirement.target_subtype;
            this.Quantity = requirement.quantity;
            this.Level = requirement.level;
        }

        /// <summary>
        /// This overload checks against the current player.
        /// </summary>
        public bool CheckRequirementMet(City city) => 
            this.CheckRequirementMet(Player.GetCurrentPlayer(), city);

        public bool CheckRequirementMet(Player player, City city = null)
        {
            string subtype = this.Subtype;
            if (subtype != null)
            {
                if (!(subtype == "structure"))
                {
                    if (subtype == "research")
                    {
                        // Every player-based kind fails silently when there is no player.
                        if (player == null)
                        {
                            return false;
                        }
                        Research research = player.GetResearch().Get<Research>(this.TargetSubtype);
                        // Research the player does not have counts as unmet.
                        return (research != null) && (research.Level >= this.Level);
                    }
                    if (subtype == "hero_skill")
                    {
                        if (player == null)
                        {
                            return false;
                        }
                        Hero hero = player.GetHero();
                        HeroSkill skill = hero.GetSkills().Get<HeroSkill>(this.TargetSubtype);
                        return (skill != null) && (skill.Level >= this.Level);
                    }
                    if (subtype == "counter")
                    {
                        if (player == null)
                        {
                            return false;
                        }
                        // Counters are compared against Quantity, while Level is ignored.
                        long counterQuantity = player.GetCounterQuantity(this.TargetSubtype);
                        return (counterQuantity >= this.Quantity);
                    }
                    if (subtype == "objective")
                    {
                        if (player == null)
                        {
                            return false;
                        }
                        Objective objective = player.GetObjectives().Get<Objective>(this.TargetSubtype);
                        return (objective != null) && (objective.Level >= this.Level);
                    }
                }
                else
                {
                    // The structure kind needs a city, and without one it fails silently, without
                    // a log.
                    if (city == null)
                    {
                        return false;
                    }
                    int structureCount = city.GetStructureCount(this.TargetSubtype, this.Level);
                    // A Quantity of 0 or less counts as 1. For example, Quantity 0 with one
                    // matching structure passes, while Quantity 3 with two fails.
                    int requiredCount = Math.Max(this.Quantity, 1);
                    return (structureCount >= requiredCount);
                }
            }
            // This is reached only for a null or unrecognised subtype. Checks of known kinds that
            // fail return earlier without logging.
            LogUtils.LogError("You do not meet the prerequisite of " + this.Quantity + " x " + this.subtype + " " + this.TargetSubtype + " (Level " + this.Level + ")");
            return false;
        }

        public string TargetSubtype { get; set; }

        public int Quantity { get; set; }

        public int Level { get; set; }
    }
}
