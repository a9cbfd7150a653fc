/*
 * Resolves requirement entries, given as either data or mold records, to a display name or a
 * met/unmet verdict. Every overload reduces the record to its subtype, target subtype, quantity
 * and level and delegates to the string-based core. The overloads without a player use the current
 * player and that player's home city.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using System;
using System.Collections.Generic;
using DataRequirement = MeltaTro.Data.Requirement;
using MoldRequirement = BelsaNex.ClientUnity.Data.RequirementMold;
public static class RequirementUtils
{
    public static string GetName(DataRequirement requirement)
    {
        return GetName(requirement.Subtype, requirement.TargetSubtype);
    }

    public static string GetName(MoldRequirement requirementMold)
    {
        return GetName(requirementMold.subtype, requirementMold.target_subtype);
    }

    /// <summary>
    /// Maps the subtype to a mold type, looks up the mold by target subtype, and returns its
    /// localized server name. A missing mold returns null silently. An unknown subtype returns null
    /// after logging.
    /// </summary>
    public static string GetName(string subtype, string targetSubtype)
    {
        MoldManager moldManager = MoldManager.Get();
        switch (subtype)
        {
            case "structure":
                StructureMold structureMold = moldManager.GetMold<StructureMold>(targetSubtype);
                return structureMold != null ? LanguageContext.GetServerLanguageEntry(structureMold.name) : null;
            case "research":
                ResearchMold researchMold = moldManager.GetMold<ResearchMold>(targetSubtype);
                return researchMold != null ? LanguageContext.GetServerLanguageEntry(researchMold.name) : null;
            case "hero_skill":
                HeroSkillMold heroSkillMold = moldManager.GetMold<HeroSkillMold>(targetSubtype);
                return heroSkillMold != null ? LanguageContext.GetServerLanguageEntry(heroSkillMold.name) : null;
            case "counter":
                CounterMold counterMold = moldManager.GetMold<CounterMold>(targetSubtype);
                return counterMold != null ? LanguageContext.GetServerLanguageEntry(counterMold.name) : null;
            case "objective":
                ObjectiveMold objectiveMold = moldManager.GetMold<ObjectiveMold>(targetSubtype);
                return objectiveMold != null ? LanguageContext.GetServerLanguageEntry(objectiveMold.name) : null;
        }

        LogUtils.LogError("Missing name for requirement: " + subtype);
        return null;
    }

    public static bool CheckRequirementMet(Player player, City city, DataRequirement requirement)
    {
        return CheckRequirementMet(player, city, requirement.Subtype, requirement.TargetSubtype, requirement.Quantity, requirement.Level);
    }

    /// <summary>
    /// Evaluated against the current player's home city.
    /// </summary>
    public static bool CheckRequirementMet(DataRequirement requirement)
    {
        Player player = Player.GetCurrentPlayer();
        City city = player.GetHome();
        return CheckRequirementMet(player, city, requirement.Subtype, requirement.TargetSubtype, requirement.Quantity, requirement.Level);
    }
    public static bool CheckRequirementMet(Player player, City city, MoldRequirement requirement)
    {
        return CheckRequirementMet(player, city, requirement.subtype, requirement.target_subtype, requirement.quantity, requirement.level);
    }

    /// <summary>
    /// Returns false at the first unmet requirement; an empty list counts as met.
    /// </summary>
    public static bool CheckRequirementsMet(List<DataRequirement> requirements)
    {
        Player player = Player.GetCurrentPlayer();
        City city = player.GetHome();
        foreach (DataRequirement dataRequirement in requirements)
        {
            if (!CheckRequirementMet(player, city, dataRequirement)) return false;
        }

        return true;
    }

    public static bool CheckRequirementsMet(MoldRequirement[] requirements)
    {
        Player player = Player.GetCurrentPlayer();
        City city = player.GetHome();
        // Folks think its a good idea to make this null to indicate its met?
        if (requirements == null) return true;
        foreach (MoldRequirement requirement in requirements)
        {
            if (!CheckRequirementMet(player, city, requirement)) return false;
        }

        return true;
    }

    public static bool CheckRequirementMet(MoldRequirement requirement)
    {
        Player player = Player.GetCurrentPlayer();
        City city = player.GetHome();
        return CheckRequirementMet(player, city, requirement.subtype, requirement.target_subtype, requirement.quantity, requirement.level);
    }

    /// <summary>
    /// Each subtype has its own rule. Structure needs at least max(quantity, 1) structures at the
    /// level, so quantity 0 still needs one. Research, hero skill and objective need an entry at
    /// the level or higher. Counter compares quantity and ignores level. Only the structure rule
    /// reads city.
    /// </summary>
    public static bool CheckRequirementMet(Player player, City city, string subtype, string targetSubtype, int quantity, int level)
    {
        if (player == null) return false;
        switch (subtype)
        {
            case "structure":
                int count = city.GetStructureCount(targetSubtype, level);
                return count >= Math.Max(quantity, 1);
            case "research":
                Research research = player.GetResearch().Get(targetSubtype);
                return research != null && research.Level >= level;
            case "hero_skill":
                Hero hero = player.GetHero();
                // Without a hero, no hero-skill requirement can be met.
                if (hero == null) return false;
                HeroSkill heroSkill = hero.GetSkills().Get(targetSubtype);
                return heroSkill != null && heroSkill.Level >= level;
            case "counter":
                long currentValue = player.GetCounterQuantity(targetSubtype);
                return currentValue >= quantity;
            case "objective":
                Objective objective = player.GetObjectives().Get(targetSubtype);
                return objective != null && objective.Level >= level;
            default:
                // An unknown subtype always fails after logging the full requirement.
                LogUtils.LogError("You do not meet the prerequisite of " + quantity + 
                                  " x " + subtype + " " + targetSubtype + " (Level " + level + ")");
                return false;
        }
    }
}
