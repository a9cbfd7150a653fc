/*
 * Holds region display helpers: localization keys for region labels, population colors,
 * enum-to-text lookups, the relocation check and a search for where alliance homes cluster.
 * Population and age values map first to a key, then through LanguageContext to text.
 * FindHivePosition counts nearby homes for each player and zooms the world camera to the best one.
 */
using System;
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public static class RegionUtils
{
	/// <summary>
	/// Each constant is a language key; its Translate attribute carries the display text for it.
	/// </summary>
	[Translate("Region:")]
	public const string regionColon = "region_colon";
	[Translate("Open Region")]
	public const string openRegion = "open_region";
	[Translate("Closed Region")]
	public const string closedRegion = "closed_region";
	[Translate("Age:")]
	public const string regionAge = "region_age";
	[Translate("Population:")]
	public const string regionPopulation = "region_population";
	[Translate("Controlling Alliance:")]
	public const string regionControllingAlliance = "region_controlling_alliance";
	[Translate("Top Player:")]
	public const string regionTopPlayer = "region_top_player";
	[Translate("Defender of MeltaTro:")]
	public const string regionLeader = "region_leader";
	[Translate("Low")]
	public const string populationLow = "population_low";
	[Translate("Medium")]
	public const string populationMedium = "population_medium";
	[Translate("High")]
	public const string populationHigh = "population_high";
	[Translate("Very High")]
	public const string populationVeryHigh = "population_very_high";
	[Translate("New")]
	public const string ageNew = "region_age_new";
	[Translate("Established")]
	public const string ageEstablished = "region_age_established";
	[Translate("Veteran")]
	public const string ageVeteran = "region_age_veteran";
	[Translate("Region View")]
	public const string regionView = "region_view";

	/// <summary>
	/// Inventory item ids; CanRelocateTo checks the first one.
	/// </summary>
	public const string itemRelocateNewbie = "city_relocate_newbie";
	public const string itemRelocate = "city_relocate";

	/// <summary>
	/// Components are written as 0–255 values divided by 255 to fit Unity's 0–1 color range.
	/// </summary>
	public readonly static Color lowRegionPopulationColor = new Color(154f / 255f, 213f / 255f, 254f / 255f);
	public readonly static Color mediumRegionPopulationColor = new Color(237f / 255f, 205f / 255f, 136f / 255f);
	public readonly static Color highRegionPopulationColor = new Color(235f / 255f, 78f / 255f, 29f / 255f);
	public readonly static Color veryHighRegionPopulationColor = new Color(229f / 255f, 0f / 255f, 22f / 255f);

	/// <summary>
	/// Out-of-range enum values fall back to the very-high color.
	/// </summary>
	public static Color GetPopulationColor(RealmPopulation population)
	{
		switch (population)
		{
			case RealmPopulation.Low:
				return lowRegionPopulationColor;
			case RealmPopulation.Medium:
				return mediumRegionPopulationColor;
			case RealmPopulation.High:
				return highRegionPopulationColor;
			case RealmPopulation.VeryHigh:
				return veryHighRegionPopulationColor;
		}

		return veryHighRegionPopulationColor;
	}
	/// <summary>
	/// Unknown values fall back to the very-high key, matching GetPopulationColor.
	/// </summary>
	private static string GetPopulationLanguageTag(RealmPopulation population)
	{
		switch (population)
		{
			case RealmPopulation.Low:
				return populationLow;
			case RealmPopulation.Medium:
				return populationMedium;
			case RealmPopulation.High:
				return populationHigh;
			case RealmPopulation.VeryHigh:
				return populationVeryHigh;
		}
		return populationVeryHigh;
	}

	/// <summary>
	/// Unknown ages fall back to the veteran key.
	/// </summary>
	private static string GetAgeLanguageTag(RealmAge age)
	{
		switch (age)
		{
			case RealmAge.New:
				return ageNew;
			case RealmAge.Established:
				return ageEstablished;
			case RealmAge.Veteran:
				return ageVeteran;
		}
		return ageVeteran;
	}

	/// <summary>
	/// "Closed" is relative to the current player: any realm it cannot relocate to counts as
	/// closed, including when no player is loaded.
	/// </summary>
	public static bool IsClosedRegion(Realm realm)
	{
		return !CanRelocateTo(realm);
	}
	/// <summary>
	/// Checks run in order. A missing player or realm id, or a shut-down target, refuses. A newbie
	/// relocation item with a headquarters that is missing or below the cross-realm level cap
	/// allows. Otherwise the player's own cached realm decides.
	/// </summary>
	public static bool CanRelocateTo(Realm realm)
	{
		var player = Player.GetCurrentPlayer();
		if (player == null || !player.realmUID.HasUniqueId()) return false;

		if (realm.Shutdown) return false;

		if (player.Inventory.HasItem(itemRelocateNewbie))
		{
			var hq = player.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
			if (hq == null || hq.Level < Realm.GetMaxCrossRealmLevel())
			{
				return true;
			}
		}

		var controller = RealmController.Get();
		if (controller == null)
		{
			return false;
		}

		RealmCache cache = controller.GetRealmCache(player.realmUID.GetUniqueId());
		// A home realm not present in the cache refuses.
		return cache.Realm != null && cache.Realm.CanRelocateTo(realm.UniqueId);
	}

	public static string GetPopulationTranslatedEntry(RealmPopulation population)
	{
		string populationTag = GetPopulationLanguageTag(population);
		return LanguageContext.GetScriptLanguageEntry(populationTag);
	}

	public static string GetAgeTranslatedEntry(RealmAge age)
	{
		string ageTag = GetAgeLanguageTag(age);
		return LanguageContext.GetScriptLanguageEntry(ageTag);
	}

	/// <summary>
	/// Counts the players whose homes lie near home, including the home's own owner when that
	/// player is in the list.
	/// </summary>
	public static int GetNumFacilitiesAroundHome(City home, List<Player> players)
	{
		int sum = 0;
		for (int i = 0; i < players.Count; ++i)
		{
			City facilitiesCity = players[i].GetHome();
			if(IsCityNearHome(home, facilitiesCity))
			{
				sum++;
			}
		}

		return sum;
	}

	public static bool IsCityNearHome(City home, City target)
	{
		// Square test, inclusive, within 10 tiles on each axis: a home at (100,100) accepts
		// (110,90) and rejects (111,100).
		return Math.Abs(home.X - target.X) <= 10 && Math.Abs(home.Y - target.Y) <= 10;
	}

	/// <summary>
	/// Strict greater-than keeps the earliest player on ties. If A and B live near each other they
	/// score 2 each, a far-off C scores 1, and A's home is chosen.
	/// </summary>
	public static void FindHivePosition(List<Player> players)
	{
		int maxSum = 0;
		Player maxHomePlayer = null;
		for (int i = 0; i < players.Count; ++i)
		{
			int sum = GetNumFacilitiesAroundHome(players[i].GetHome(), players);
			if (sum > maxSum)
			{
				maxSum = sum;
				maxHomePlayer = players[i];
			}
		}
		if (maxHomePlayer != null)
		{
			City home = maxHomePlayer.GetHome();
			WorldSelectionController controller = WorldSelectionController.GetSelectionController();
			controller.controller.ZoomToLocation(home.X, home.Y);
		}
		else // No one is close, so zoom in on the first alliance member
		{
			// Sorts the caller's list in place by alliance rank position, lowest first, and zooms
			// to the first entry.
			players.Sort((a,b) => a.AllianceRank.Position.CompareTo(b.AllianceRank.Position));
			City home = players[0].GetHome();
			WorldSelectionController controller = WorldSelectionController.GetSelectionController();
			controller.controller.ZoomToLocation(home.X, home.Y);
		}
	}
}
