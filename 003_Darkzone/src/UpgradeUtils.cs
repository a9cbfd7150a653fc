using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Data;

/// <summary>
/// Costs, requirements, premium prices and times of structure, research and carrier upgrades, and
/// the start, resume and end of an upgrade.
/// </summary>
public static class UpgradeUtils
{
	/// <summary>
	/// Stops at the first unmet cost; with playSounds that cost fires the insufficient-cost event.
	/// </summary>
	public static bool ValidateCosts(Player player, List<Cost> costs, bool playSounds = false, long multiplier = 1)
	{
		if (player == null) {
			return false;
		}

		if (costs == null) {
			return true;
		}

		for (int i = 0; i < costs.Count; i++) {
			Cost cost = costs[i];
			if (!cost.CheckCostMet(player, multiplier)) {
				if (playSounds) {
					PlayerEvents.FireInsufficientCostEvent(cost);
				}
				return false;
			}
		}

		return true;
	}

	public static bool ValidateCosts(Player player, IUpgradeLevel level, bool playSounds = false)
	{
		return level != null && ValidateCosts(player, level.GetUpgradeCosts(), playSounds);
	}

	public static bool ValidateCosts(Player player, IUpgradeable upgradeable, bool playSounds = false)
	{
		return upgradeable != null && ValidateCosts(player, (IUpgradeLevel)upgradeable.GetNextLevel(), playSounds);
	}

	public static bool ValidateCosts(Player player, ResearchMold research)
	{
		return research != null && ValidateCosts(player, (Research)research);
	}

	public static bool ValidatePremiumCosts(Player player, long premiumCost, bool playSounds = false)
	{
		if (player == null) {
			return false;
		}

		string premiumCurrency = PlayerUtils.GetPremiumCurrency();
		if (player.CurrencySet.CanSubtract(premiumCurrency, premiumCost)) {
			return true;
		}

		if (playSounds) {
			PlayerEvents.FireInsufficientCostEvent(new Cost("currency", premiumCurrency, premiumCost));
		}
		return false;
	}

	public static bool ValidatePremiumCosts(Player player, IUpgradeLevel level, bool playSounds = false)
	{
		return level != null && ValidatePremiumCosts(player, GetPremiumCurrencyUpgrade(level), playSounds);
	}

	public static bool ValidatePremiumCosts(Player player, IUpgradeable upgradeable, bool playSounds = false)
	{
		return upgradeable != null && ValidatePremiumCosts(player, (IUpgradeLevel)upgradeable.GetNextLevel(), playSounds);
	}

	public static bool ValidatePremiumCosts(Player player, string structureSubtype, int level, bool playSounds = false)
	{
		return ValidatePremiumCosts(player, GetStructureLevel(structureSubtype, level), playSounds);
	}

	/// <summary>
	/// A level is reachable when every one of its upgrade requirements is met in the given city.
	/// </summary>
	public static bool ValidateRequirements(Player player, City city, IUpgradeLevel level)
	{
		if (level == null) {
			return false;
		}

		List<Requirement> requirements = level.GetUpgradeRequirements();
		if (requirements == null) {
			return true;
		}

		for (int i = 0; i < requirements.Count; i++) {
			if (!requirements[i].CheckRequirementMet(player, city)) {
				return false;
			}
		}

		return true;
	}

	public static bool ValidateRequirements(Player player, City city, IUpgradeable upgradeable)
	{
		return upgradeable != null && ValidateRequirements(player, city, (IUpgradeLevel)upgradeable.GetNextLevel());
	}

	public static void DeductCosts(Player player, List<Cost> costs, long multiplier = 1)
	{
		if (player == null || costs == null) {
			return;
		}

		for (int i = 0; i < costs.Count; i++) {
			costs[i].Take(player, multiplier);
		}
	}

	/// <summary>
	/// Takes what the player holds of each cost, up to the cost, for costs that may not be met in
	/// full.
	/// </summary>
	public static void TakeCostsUntilEmpty(List<Cost> costs, Player player)
	{
		if (player == null || costs == null) {
			return;
		}

		for (int i = 0; i < costs.Count; i++) {
			costs[i].TakeUntilEmpty(player);
		}
	}

	/// <summary>
	/// The costs priced in premium currency (unit prices for troops), summed.
	/// </summary>
	public static long GetPremiumCurrencyCosts(List<Cost> costs, bool unit = false)
	{
		long premiumCost = 0;
		if (costs == null) {
			return premiumCost;
		}

		for (int i = 0; i < costs.Count; i++) {
			premiumCost += CostUtils.GetCostInPremium(costs[i], unit);
		}

		return premiumCost;
	}

	/// <summary>
	/// The premium price of finishing a level at once: its costs and its upgrade time, both priced
	/// in premium currency.
	/// </summary>
	public static long GetPremiumCurrencyUpgrade(IUpgradeLevel level)
	{
		if (level == null) {
			return 0;
		}

		return GetPremiumCurrencyCosts(level.GetUpgradeCosts()) + CostUtils.GetTimeCost(GetUpgradeTimeSeconds(level, true), false);
	}

	public static long GetPremiumCurrencyUpgrade(IUpgradeable upgradeable)
	{
		return upgradeable != null ? GetPremiumCurrencyUpgrade((IUpgradeLevel)upgradeable.GetNextLevel()) : 0;
	}

	public static long GetPremiumCurrencyUpgrade(StructureType structureType, int level = 1)
	{
		return GetPremiumCurrencyUpgrade(GetStructureLevel(structureType, level));
	}

	public static long GetPremiumCurrencyResearch(ResearchType researchType, int level)
	{
		return GetPremiumCurrencyUpgrade(GetResearchLevel(researchType, level));
	}

	/// <summary>
	/// The level's upgrade time; with reductions it is divided by the player's speed stat for that
	/// kind of upgrade (1 when the player has none), rounded up.
	/// </summary>
	public static long GetUpgradeTimeSeconds(IUpgradeLevel level, bool includeReductions)
	{
		if (level == null) {
			return 0;
		}

		double time = level.GetUpgradeTimeCost();
		Player player = Player.GetCurrentPlayer();
		string speedStat = GetSpeedStat(level.GetUpgradeType());
		if (includeReductions && player != null && speedStat != null) {
			Stat speed = player.CalculateStat(speedStat);
			if (speed != null && speed.CalculateValue() > 0) {
				time /= speed.CalculateValue();
			}
		}

		return (long)Math.Ceiling(time);
	}

	/// <summary>
	/// The time of the upgrade to the next level.
	/// </summary>
	public static long GetUpgradeTimeSeconds(IUpgradeable upgradeable, bool includeReductions)
	{
		return upgradeable != null ? GetUpgradeTimeSeconds((IUpgradeLevel)upgradeable.GetNextLevel(), includeReductions) : 0;
	}

	public static string GetUpgradeTimeText(StructureType structureType, int level)
	{
		return TimeUtils.GetTimeDurationText(GetUpgradeTimeSeconds(GetStructureLevel(structureType, level), true));
	}

	public static string GetUpgradeTimeText(ResearchType researchType, int level)
	{
		return TimeUtils.GetTimeDurationText(GetUpgradeTimeSeconds(GetResearchLevel(researchType, level), true));
	}

	/// <summary>
	/// The given level of the structure type, from the structure cache; null when either is
	/// missing.
	/// </summary>
	public static StructureLevel GetStructureLevel(StructureType structureType, int level)
	{
		return GetStructureLevel(EnumUtils.GetStructureSubtype(structureType), level);
	}

	private static StructureLevel GetStructureLevel(string structureSubtype, int level)
	{
		Structure structure = StructureUtils.GetCachedStructure(structureSubtype);
		return structure != null ? (StructureLevel)structure.GetLevelAt(level) : null;
	}

	private static ResearchLevel GetResearchLevel(ResearchType researchType, int level)
	{
		ResearchMold mold = MoldManager.Get().GetMold<ResearchMold>(EnumUtils.GetResearchSubtype(researchType));
		return mold != null && level >= 0 ? (ResearchLevel)mold.GetLevelAt(level) : null;
	}

	private static string GetSpeedStat(UpgradeType upgradeType)
	{
		switch (upgradeType) {
			case UpgradeType.Structure:
				return "structure_speed_modifier";
			case UpgradeType.Research:
				return "research_speed_modifier";
			default:
				return null;
		}
	}

	/// <summary>
	/// Takes the next level's costs (its premium price when instant) and then either ends the
	/// upgrade at once or starts its timer from now.
	/// </summary>
	public static void BeginUpgrade(IUpgradeable upgradeable, bool instantFinish, bool takeCosts = true)
	{
		IUpgradeLevel level = (IUpgradeLevel)upgradeable.GetNextLevel();
		if (level == null) {
			LogUtils.LogError(upgradeable.GetName() + " has no next level to upgrade to.");
			return;
		}

		if (takeCosts) {
			TakeUpgradeCosts(upgradeable, level, instantFinish);
		}

		if (instantFinish) {
			EndUpgrade(upgradeable);
			return;
		}

		ResumeUpgrade(upgradeable, TimerManager.GetServerTimeSeconds() + GetUpgradeTimeSeconds(level, true), true);
	}

	/// <summary>
	/// Starts the timer of an upgrade that ends at the given server time (seconds).
	/// </summary>
	public static void ResumeUpgrade(IUpgradeable upgradeable, long completionTime, bool allowAllianceHelp)
	{
		long duration = GetUpgradeTimeSeconds(upgradeable, true);
		upgradeable.SetUpgradeTimer(new UpgradeTimer(upgradeable, completionTime, duration, allowAllianceHelp));
	}

	/// <summary>
	/// Drops the timer, raises the level and grants the reward of the level reached.
	/// </summary>
	public static void EndUpgrade(IUpgradeable upgradeable)
	{
		UpgradeTimer timer = upgradeable.GetUpgradeTimer();
		upgradeable.SetUpgradeTimer(null);
		if (timer != null) {
			TimerManager.RemoveTimer(timer);
		}

		upgradeable.LevelUp();
		upgradeable.GrantReward((IUpgradeLevel)upgradeable.GetCurrentLevel());
	}

	/// <summary>
	/// Carriers upgrade at once: the costs (or their premium price) are taken and the level rises.
	/// </summary>
	public static void UpgradeCarrier(Carrier carrier, bool instantUpgrade)
	{
		IUpgradeLevel level = (IUpgradeLevel)carrier.GetNextLevel();
		if (level == null) {
			LogUtils.LogError(carrier.GetName() + " is already at its highest level.");
			return;
		}

		TakeUpgradeCosts(carrier, level, instantUpgrade);
		EndUpgrade(carrier);
	}

	private static void TakeUpgradeCosts(IUpgradeable upgradeable, IUpgradeLevel level, bool premium)
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null) {
			return;
		}

		if (premium) {
			player.CurrencySet.Subtract(PlayerUtils.GetPremiumCurrency(), GetPremiumCurrencyUpgrade(level));
		} else {
			upgradeable.TakeCosts(player, level);
		}
	}
}
