/*
 * Validation and UI lookup for research upgrades, returning a ResearchValidationResult naming the
 * first failed check. Research the player already owns goes through the DataResearch overloads.
 * Unowned research is checked against level 1 of its mold, since level 0 is the base level.
 * Whether research is already running comes from scanning the timer manager for an incomplete
 * research UpgradeTimer. The checks that follow are requirements and then regular or premium
 * costs, chosen by the instant flag. Variants skip the in-progress and cost checks, and the panel
 * helpers map a research or category to its research overview panel.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;
using DataResearch = MeltaTro.Data.Research;
using DataRequirement = MeltaTro.Data.Requirement;

public static class ResearchUtils
{
    /// <summary>
    /// Converts the enum to its subtype string and applies the string-based checks.
    /// </summary>
    public static ResearchValidationResult ValidateUpgrade(ResearchType researchType, bool instantFinish, bool playSounds)
    {
        return ValidateUpgrade(EnumUtils.GetResearchSubtype(researchType), instantFinish, playSounds);
    }

    /// <summary>
    /// Owned research is handed to the DataResearch overload. Otherwise the checks run on the mold
    /// in this order: running research, level table, requirements, costs.
    /// </summary>
    public static ResearchValidationResult ValidateUpgrade(string researchSubtype, bool instantUpgrade, bool playSounds)
    {
        Player player = Player.GetCurrentPlayer();
        DataResearch research = player.GetResearch().Get(researchSubtype);
        if (research != null)
        {
            return ValidateUpgrade(research, instantUpgrade, playSounds);
        }

        // An instant upgrade may start while another research is running, so this check is skipped
        // for it.
        if (!instantUpgrade && IsPlayerResearching())
        {
            return ResearchValidationResult.ResearchInProgress;
        }

        ResearchMold moldResearch = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);
        // Fewer than two levels means nothing exists beyond the base level.
        if (moldResearch == null || moldResearch.levels == null || moldResearch.levels.Length < 2)
        {
            return ResearchValidationResult.UnableToResearch;
        }

        // Index 1 is the first purchasable level; index 0 is the base.
        ResearchLevel researchLevel = (ResearchLevel)moldResearch.GetLevelAt(1);
        if (researchLevel == null)
        {
            return ResearchValidationResult.UnableToResearch;
        }

        List<DataRequirement> requirements = researchLevel.GetUpgradeRequirements();
        City city = player.GetHome();
        if (requirements != null)
        {
            for (int i = 0; i < requirements.Count; i++)
            {
                DataRequirement requirement = requirements[i];
                if (!requirement.CheckRequirementMet(player, city)) return ResearchValidationResult.RequirementsNotMet;
            }
        }

        // Instant upgrades are checked against the level's premium cost, others against its
        // regular costs; playSounds is passed through to both.
        if (instantUpgrade)
        {
            if (ValidatePremiumCosts(player, researchLevel, playSounds))
            {
                return ResearchValidationResult.Success;
            }
            return ResearchValidationResult.NotEnoughPremiumCurrency;
        }
        if (UpgradeUtils.ValidateCosts(player, researchLevel, playSounds))
        {
            return ResearchValidationResult.Success;
        }
        return ResearchValidationResult.NotEnoughCurrency;
    }

    public static ResearchValidationResult ValidateUpgradeNoInstantNoCostNoResearchInProgress(ResearchType researchType)
    {
        return ValidateUpgradeNoInstantNoCostNoResearchInProgress(EnumUtils.GetResearchSubtype(researchType));
    }

    /// <summary>
    /// Same path as ValidateUpgrade for unowned research, but without the running-research and cost
    /// checks, so only the level table and requirements can fail.
    /// </summary>
    public static ResearchValidationResult ValidateUpgradeNoInstantNoCostNoResearchInProgress(string researchSubtype)
    {
        Player player = Player.GetCurrentPlayer();
        DataResearch research = player.GetResearch().Get(researchSubtype);
        if (research != null)
        {
            return ValidateUpgradeNoCostNoResearchInProgress(research);
        }

        ResearchMold moldResearch = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);
        if (moldResearch == null || moldResearch.levels == null || moldResearch.levels.Length < 2)
        {
            return ResearchValidationResult.UnableToResearch;
        }

        ResearchLevel researchLevel = (ResearchLevel)moldResearch.GetLevelAt(1);
        if (researchLevel == null)
        {
            return ResearchValidationResult.UnableToResearch;
        }

        List<DataRequirement> requirements = researchLevel.GetUpgradeRequirements();
        City city = player.GetHome();
        if (requirements != null)
        {
            for (int i = 0; i < requirements.Count; i++)
            {
                DataRequirement requirement = requirements[i];
                if (!requirement.CheckRequirementMet(player, city)) return ResearchValidationResult.RequirementsNotMet;
            }
        }
        return ResearchValidationResult.Success;
    }

    public static bool IsPlayerResearching()
    {
        return GetCurrentResearch() != null;
    }

    /// <summary>
    /// Returns the upgradeable of the first incomplete research timer found. It returns null when
    /// no timer manager exists or no such timer is present.
    /// </summary>
    public static DataResearch GetCurrentResearch()
    {
        TimerManager timeManager = TimerManager.Instance();
        if (timeManager == null) return null;
        ITimer[] timers = timeManager.GetTimers();
        for (int i = 0; i < timers.Length; i++)
        {
            UpgradeTimer upgradeTimer = timers[i] as UpgradeTimer;
            if (upgradeTimer == null) continue;
            if (upgradeTimer.GetTimerType() != TimerType.Research) continue;
            if (upgradeTimer.IsCompleted()) continue;
            return (DataResearch) upgradeTimer.GetUpgradeable();
        }

        return null;
    }

    /// <summary>
    /// Checks run in this order: null or already upgrading, another research running (non-instant
    /// only), max level reached, requirements, then costs.
    /// </summary>
    public static ResearchValidationResult ValidateUpgrade(DataResearch research, bool instantUpgrade, bool playSounds)
    {
        ResearchValidationResult researchValidationResult = ValidateResearch(research);
        if (researchValidationResult != ResearchValidationResult.Success) return researchValidationResult;

        if (!instantUpgrade && IsPlayerResearching()) return ResearchValidationResult.ResearchInProgress;

        Player player = Player.GetCurrentPlayer();
        IUpgradeLevel nextLevel = (IUpgradeLevel)research.GetNextLevel();
        if (nextLevel == null) return ResearchValidationResult.UpgradeLevelReached;

        if (!research.ValidateRequirements()) return ResearchValidationResult.RequirementsNotMet;

        if (instantUpgrade)
        {
            // The premium check receives the research itself, while the regular check below
            // receives its next level.
            if (ValidatePremiumCosts(player, research, playSounds))
            {
                return ResearchValidationResult.Success;
            }
            return ResearchValidationResult.NotEnoughPremiumCurrency;
        }
        if (research.ValidateCosts(player, nextLevel, playSounds))
        {
            return ResearchValidationResult.Success;
        }
        return ResearchValidationResult.NotEnoughCurrency;
    }

    /// <summary>
    /// Unlike ValidateUpgrade, this checks the max level before running research and always applies
    /// the running-research check.
    /// </summary>
    public static ResearchValidationResult ValidateUpgradeNoCost(DataResearch research)
    {
        ResearchValidationResult researchValidationResult = ValidateResearch(research);
        if (researchValidationResult != ResearchValidationResult.Success) return researchValidationResult;

        IUpgradeLevel nextLevel = (IUpgradeLevel)research.GetNextLevel();
        if (nextLevel == null) return ResearchValidationResult.UpgradeLevelReached;

        if (IsPlayerResearching()) return ResearchValidationResult.ResearchInProgress;

        if (!research.ValidateRequirements()) return ResearchValidationResult.RequirementsNotMet;
        return ResearchValidationResult.Success;
    }

    /// <summary>
    /// Drops both the running-research check and the cost check, leaving existence, upgrading
    /// state, max level and requirements.
    /// </summary>
    public static ResearchValidationResult ValidateUpgradeNoCostNoResearchInProgress(DataResearch research)
    {
        ResearchValidationResult researchValidationResult = ValidateResearch(research);
        if (researchValidationResult != ResearchValidationResult.Success) return researchValidationResult;

        IUpgradeLevel nextLevel = (IUpgradeLevel)research.GetNextLevel();
        if (nextLevel == null) return ResearchValidationResult.UpgradeLevelReached;
        if (!research.ValidateRequirements()) return ResearchValidationResult.RequirementsNotMet;
        return ResearchValidationResult.Success;
    }

    /// <summary>
    /// A shared first step: null research cannot be researched, and research mid-upgrade is
    /// reported as already upgrading.
    /// </summary>
    private static ResearchValidationResult ValidateResearch(DataResearch research)
    {
        if (research == null) return ResearchValidationResult.UnableToResearch;
        if (research.IsUpgrading()) return ResearchValidationResult.AlreadyUpgrading;
        return ResearchValidationResult.Success;
    }

    /// <summary>
    /// A null player fails before UpgradeUtils is called; the overload below does the same for a
    /// level.
    /// </summary>
    public static bool ValidatePremiumCosts(Player player, IUpgradeable upgradeable, bool playSounds)
    {
        if (player == null) return false;
        return UpgradeUtils.ValidatePremiumCosts(player, upgradeable, playSounds);
    }

    public static bool ValidatePremiumCosts(Player player, IUpgradeLevel level, bool playSounds)
    {
        if (player == null) return false;
        return UpgradeUtils.ValidatePremiumCosts(player, level, playSounds);
    }

    /// <summary>
    /// returns the number of levels in this research upgrade tree that the user could maximally go
    /// </summary>
    /// <param name="researchType"></param>
    /// <returns></returns>
    public static int NumberOfLevelsInSkill(ResearchType researchType)
    {
        // Warnings are logged for an unknown type or mold, but the code carries on to read the
        // levels.
        string researchSubtype = EnumUtils.GetResearchSubtype(researchType);
        if (researchSubtype == null)
            LogUtils.LogWarning("ResearchType: " + researchType);
        ResearchMold researchMold = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);
        if (researchMold == null) 
            LogUtils.LogWarning("ResearchSubtype: " + researchSubtype);
        // A mold with 11 level entries gives 10, because the base level is excluded.
        int numLevels = researchMold.levels.Length;
        return numLevels - 1;       //one level is the 'base level'
    }

    public static ResearchPanel GetResearchPanel(ResearchType researchType)
    {
        // Finds the research's category through its mold, then picks the panel for that category.
        ResearchMold moldResearch = MoldManager.Get().GetMold<ResearchMold>(EnumUtils.GetResearchSubtype(researchType));
        ResearchCategoryType categoryType = EnumUtils.GetResearchCategoryType(moldResearch.category.subtype);
        return GetResearchPanel(categoryType);
    }

    public static ResearchPanel GetResearchPanel(ResearchCategoryType categoryType)
    {
        // Returns null when no UI controller exists or the category has no panel mapping.
        UIController uiController = UIController.GetUIController();
        if (uiController == null)
        {
            LogUtils.LogWarning("No UI Controller present!");
            return null;
        }
        switch (categoryType)
        {
            case ResearchCategoryType.Defensive:
                return uiController.researchOverviewPanel.defensivePanel;
            case ResearchCategoryType.Drone:
                return uiController.researchOverviewPanel.dronePanel;
            case ResearchCategoryType.Offensive:
                return uiController.researchOverviewPanel.offensivePanel;
            case ResearchCategoryType.Operations:
                return uiController.researchOverviewPanel.operationsPanel;
            case ResearchCategoryType.Special:
                return uiController.researchOverviewPanel.specialPanel;
            case ResearchCategoryType.Specialized:
                return uiController.researchOverviewPanel.specializedPanel;
        }
        LogUtils.LogWarning("Research category type should not exist!");
        return null;
    }
}
