/*
 * Fills a scrolling list with the current player's bonus values for one unit mold. Populate first
 * destroys the rows from its previous call. BuildDictionary then maps each bonus type the unit can
 * have to a stat key, chosen by the unit's type, subtype and tier. Populate adds headers and bonus
 * rows in a fixed order, and AddBonus skips any bonus type that has no key or whose stat the
 * player computes as null. DisplayStat formats each value, and every spawned row is kept in
 * scrollElements so the next Populate can destroy it.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;

public class TroopBuildingBonusesPanel : MonoBehaviour
{
	/// <summary>
	/// Field initializers run before this body, so bonusNamesDictionary already exists here. The
	/// constructor adds one entry for each of the eight BonusTypes values, which lets AddBonus
	/// index this dictionary without a ContainsKey check. A new enum value needs a matching line
	/// here, or drawing a row for it throws KeyNotFoundException.
	/// </summary>
	public TroopBuildingBonusesPanel()
	{
		bonusNamesDictionary.Add(BonusTypes.Attack, unit_bonus_attack_name);
		bonusNamesDictionary.Add(BonusTypes.Cost, unit_bonus_cost_name);
		bonusNamesDictionary.Add(BonusTypes.Defense, unit_bonus_defense_name);
		bonusNamesDictionary.Add(BonusTypes.Health, unit_bonus_health_name);
		bonusNamesDictionary.Add(BonusTypes.ProductionSpeed, unit_bonus_production_speed_name);
		bonusNamesDictionary.Add(BonusTypes.QueueCapacity, unit_bonus_queue_capacity_name);
		bonusNamesDictionary.Add(BonusTypes.Save, unit_bonus_save_name);
		bonusNamesDictionary.Add(BonusTypes.UnitSpeed, unit_bonus_unit_speed_name);
	}

	/// <summary>
	/// These are internal keys only, and their order has no effect on the display, because Populate
	/// requests each type explicitly in its own order.
	/// </summary>
	private enum BonusTypes { UnitSpeed, ProductionSpeed, QueueCapacity, Attack, Defense, Health, Cost, Save }

	/// <summary>
	/// AddHeader and AddBonus instantiate these prefabs under offset and read a
	/// ScrollElementUnitBonus from each copy, so both prefabs must carry that component.
	/// </summary>
	public GameObject headerComponent;
	public GameObject bonusComponent;
	public RectTransform offset;

	/// <summary>
	/// Null until the first Populate. After that it holds every header and row spawned since the
	/// last clear, so ClearList can destroy them.
	/// </summary>
	private List<GameObject> scrollElements;

	/// <summary>
	/// Each constant's value is the key passed to LanguageContext.GetScriptLanguageEntry. The first
	/// eight are row labels reached through bonusNamesDictionary, and the last four are section
	/// headers passed directly by Populate.
	/// </summary>
	[Translate("Attack")]
	public const string unit_bonus_attack_name = "unit_bonus_attack_name";
	[Translate("Cost Reduction")]
	public const string unit_bonus_cost_name = "unit_bonus_cost_name";
	[Translate("Defense")]
	public const string unit_bonus_defense_name = "unit_bonus_defense_name";
	[Translate("Health")]
	public const string unit_bonus_health_name = "unit_bonus_health_name";
	[Translate("Production Speed")]
	public const string unit_bonus_production_speed_name = "unit_bonus_production_speed_name";
	[Translate("Queue Capacity")]
	public const string unit_bonus_queue_capacity_name = "unit_bonus_queue_capacity_name";
	[Translate("Salvage Chance")]
	public const string unit_bonus_save_name = "unit_bonus_save_name";
	[Translate("Unit Speed")]
	public const string unit_bonus_unit_speed_name = "unit_bonus_unit_speed_name";
	[Translate("Construction")]
	public const string unit_bonus_construction_name = "unit_bonus_construction_name";
	[Translate("Training")]
	public const string unit_bonus_training_name = "unit_bonus_training_name";
	[Translate("Production")]
	public const string unit_bonus_production_name = "unit_bonus_production_name";
	[Translate("Combat")]
	public const string unit_bonus_combat_name = "unit_bonus_combat_name";

	/// <summary>
	/// Maps bonus type to stat key for the unit last passed to BuildDictionary. A bonus type absent
	/// here gets no row.
	/// </summary>
	private Dictionary<BonusTypes, string> unitDictionary = new Dictionary<BonusTypes, string>();
	private Dictionary<BonusTypes, string> bonusNamesDictionary = new Dictionary<BonusTypes, string>();

	public void Populate(UnitMold unitMold)
	{
		// This is skipped on the first call, when no rows exist yet.
		if (scrollElements != null)
		{
			ClearList();
		}

		scrollElements = new List<GameObject>();

		// This must run before any AddBonus call, because AddBonus looks only at unitDictionary to
		// decide which rows exist.
		BuildDictionary(unitMold);

		var player = MeltaTro.Data.Player.GetCurrentPlayer();

		// Headers are added unconditionally, so a section heading can appear with no rows under it
		// when all of its bonuses are skipped.
		AddHeader(unit_bonus_combat_name);

		AddBonus(player, BonusTypes.Attack);
		AddBonus(player, BonusTypes.Defense);
		AddBonus(player, BonusTypes.Health);
		AddBonus(player, BonusTypes.Save);
		AddBonus(player, BonusTypes.UnitSpeed);

		// The second heading depends on the unit type: infantry types get Training, vehicle types
		// get Production, and every other type, such as the defense types, falls to Construction.
		var myUnitType = EnumUtils.GetUnitTypesFromSubtype(unitMold.subtype);
		if (myUnitType == UnitTypes.HeavyInfantry || myUnitType == UnitTypes.LightInfantry || myUnitType == UnitTypes.SpecializedInfantry)
		{
			AddHeader(unit_bonus_training_name);
		}
		else if (myUnitType == UnitTypes.AirVehicle || myUnitType == UnitTypes.GroundVehicle || myUnitType == UnitTypes.SpecializedVehicle)
		{
			AddHeader(unit_bonus_production_name);
		}
		else
		{
			AddHeader(unit_bonus_construction_name);
		}

		// This row appears only if unitDictionary holds a QueueCapacity key.
		AddBonus(player, BonusTypes.QueueCapacity);

		//specialized units have their own production speed value
		if (myUnitType != UnitTypes.SpecializedInfantry && myUnitType != UnitTypes.SpecializedVehicle)
		{
			// BuildMechVehicle and BuildPrototypeVehicle do add a ProductionSpeed key. A
			// tier_4_mech_vehicle, for example, reaches this point with one, and only the check
			// above keeps it off the list.
			AddBonus(player, BonusTypes.ProductionSpeed);
		}

		// Cost comes last. It exists only when the tier was 1 to 4, because every builder adds it
		// inside its tier switch.
		AddBonus(player, BonusTypes.Cost);
	}

	/// <summary>
	/// Spawns a header copy under offset and records it for ClearList. It then sets the label to
	/// the localized text for headerLabel, which is a key constant rather than display text.
	/// </summary>
	private void AddHeader(string headerLabel)
	{
		//create new object from instance
		var newHeader = UnityUtils.InstantiateFromPrefab(headerComponent, offset);
		var script = newHeader.GetComponent<ScrollElementUnitBonus>();

		scrollElements.Add(newHeader);

		script.label.text = LanguageContext.GetScriptLanguageEntry(headerLabel);
	}

	/// <summary>
	/// Draws a row only when the unit has a key for bonusType and the player's CalculateStat
	/// returns a stat for that key. Otherwise nothing is spawned and scrollElements is unchanged.
	/// CalculateStat runs twice for each drawn row: once for the null test and once for the value.
	/// </summary>
	private void AddBonus(MeltaTro.Data.Player player, BonusTypes bonusType)
	{
		if (!unitDictionary.ContainsKey(bonusType))
		{
			return;
		}

		if (null == player.CalculateStat(unitDictionary[bonusType]))
		{
			return;
		}

		//create new object from instance
		var newBonus = UnityUtils.InstantiateFromPrefab(bonusComponent, offset);
		var script = newBonus.GetComponent<ScrollElementUnitBonus>();

		scrollElements.Add(newBonus);

		// This lookup always finds an entry, because the constructor adds every BonusTypes value.
		script.label.text = LanguageContext.GetScriptLanguageEntry(bonusNamesDictionary[bonusType]);
		script.value.text = DisplayStat(player.CalculateStat(unitDictionary[bonusType]));
	}

	/// <summary>
	/// Reads the number through the current player, using the stat's Subtype, rather than from the
	/// stat object itself. Locked stats are shown as percentages: the negative format when Modifier
	/// is below zero, and the neutral format otherwise, including zero.
	/// </summary>
	private string DisplayStat(MeltaTro.Data.Stat stat)
	{
		var player = MeltaTro.Data.Player.GetCurrentPlayer();
		var statValue = player.GetStatValue(stat.Subtype);

		if (stat.LockValue)
		{
			return stat.Modifier < 0 ? CostUtils.DisplayNegativePercentage(statValue) : CostUtils.DisplayModifierAsNeutralPercentage(statValue);
		}

		// Unlocked stats are shown as a plain large-value number. If the value has a fraction, the
		// int cast truncates it toward zero, so 12.7 becomes 12 before formatting.
		return CostUtils.LargeValueFormat((int)statValue);

	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so old rows can still sit under offset
	/// while Populate spawns new ones in the same frame.
	/// </summary>
	private void ClearList()
	{
		for (var index = 0; index < scrollElements.Count; index++)
		{
			Destroy(scrollElements[index]);
		}

		// Emptying the list afterwards stops a later ClearList from destroying the same objects a
		// second time.
		scrollElements.Clear();
	}

	/// <summary>
	/// Public, and usable on its own. It resets unitDictionary, adds UnitSpeed only for a mold with
	/// positive speed, and then hands the unit type to one builder. Dictionary.Add throws on a
	/// repeated key. No builder adds UnitSpeed and each adds every type at most once, so the Clear
	/// at the top is what lets repeated calls succeed. Unit types without a case here get nothing
	/// beyond UnitSpeed.
	/// </summary>
	public void BuildDictionary(UnitMold unitMold)
	{
		unitDictionary.Clear();

		var unitType = EnumUtils.GetUnitTypesFromSubtype(unitMold.subtype);

		if (unitMold.GetSpeed() > 0)
		{
			// The key is built from the unit_type's subtype, not the mold's own subtype. A
			// unit_type subtype of "x" would give "x_speed_modifier".
			unitDictionary.Add(BonusTypes.UnitSpeed, unitMold.unit_type.subtype + "_speed_modifier");
		}

		switch (unitType)
		{
			case UnitTypes.LightInfantry:
				BuildLightInfantry(unitMold.tier);
				break;
			case UnitTypes.HeavyInfantry:
				BuildHeavyInfantry(unitMold.tier);
				break;
			case UnitTypes.SpecializedInfantry:
				// The builder is chosen by exact subtype string. Any specialized infantry subtype
				// not named here falls to the alien light infantry keys.
				if (unitMold.subtype == "tier_4_mech_infantry")
				{
					BuildMechInfantry(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_prototype_sniper")
				{
					BuildPrototypeSniper(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_prototype_infantry")
				{
					BuildPrototypeInfantry(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_alien_heavy_infantry")
				{
					BuildAlienHeavyInfantry(unitMold.tier);
				}
				else
				{
					BuildAlienLightInfantry(unitMold.tier);
				}
				break;
			case UnitTypes.GroundVehicle:
				BuildGroundVehicle(unitMold.tier);
				break;
			case UnitTypes.AirVehicle:
				BuildAirVehicle(unitMold.tier);
				break;
			case UnitTypes.SpecializedVehicle:
				// Unlike the infantry branch, this chain has no final else, so an unlisted
				// specialized vehicle subtype gets no builder and keeps at most the UnitSpeed
				// entry. Several subtypes share a builder: tier_4_prototype_vehicle,
				// tier_4_prototype_air and tier_4_prototype_vehicle_speed all use the prototype
				// vehicle keys.
				if (unitMold.subtype == "tier_4_mech_vehicle")
				{
					BuildMechVehicle(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_mech_antiair")
				{
					BuildMechAntiAir(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_mech_antipersonnel")
				{
					BuildMechAntiPersonnel(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_prototype_vehicle")
				{
					BuildPrototypeVehicle(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_prototype_air")
				{
					BuildPrototypeVehicle(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_alien_vehicle")
				{
					BuildAlienGroundVehicle(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_alien_air_vehicle")
				{
					BuildAlienAirVehicle(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_prototype_vehicle_speed")
				{
					BuildPrototypeVehicle(unitMold.tier);
				}
				else if (unitMold.subtype == "tier_4_mech_vehicle_attack")
				{
					BuildMechVehicle(unitMold.tier);
				}
				break;
			case UnitTypes.BasicDefense:
				BuildBasicDefense(unitMold.tier);
				break;
			case UnitTypes.AdvancedDefense:
				BuildAdvancedDefense(unitMold.tier);
				break;
			case UnitTypes.ExperimentalDefense:
				BuildExperimentalDefense(unitMold.tier);
				break;
			case UnitTypes.AirDefense:
				BuildAirDefense(unitMold.tier);
				break;
		}
	}

	/// <summary>
	/// The standard builders add ProductionSpeed, Attack, Defense and Health keys for the unit
	/// family, then one Cost key chosen by tier. A tier outside 1 to 4 gets no Cost entry, and so
	/// no Cost row. For example, tier 3 adds air_t3_cost_modifier.
	/// </summary>
	private void BuildAirVehicle(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "air_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "air_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "air_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "air_health_modifier");

		switch (tier)
		{
			case 1:
				unitDictionary.Add(BonusTypes.Cost, "air_t1_cost_modifier");
				break;
			case 2:
				unitDictionary.Add(BonusTypes.Cost, "air_t2_cost_modifier");
				break;
			case 3:
				unitDictionary.Add(BonusTypes.Cost, "air_t3_cost_modifier");
				break;
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "air_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Same shape as BuildAirVehicle but with the vehicle prefix, so tier 4 adds
	/// vehicle_t4_cost_modifier.
	/// </summary>
	private void BuildGroundVehicle(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "vehicle_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "vehicle_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "vehicle_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "vehicle_health_modifier");

		switch (tier)
		{
			case 1:
				unitDictionary.Add(BonusTypes.Cost, "vehicle_t1_cost_modifier");
				break;
			case 2:
				unitDictionary.Add(BonusTypes.Cost, "vehicle_t2_cost_modifier");
				break;
			case 3:
				unitDictionary.Add(BonusTypes.Cost, "vehicle_t3_cost_modifier");
				break;
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "vehicle_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Tiers 1 to 4 all fall through to the t4 cost key, so a tier 2 mech vehicle still reads
	/// mech_vehicle_t4_cost_modifier. Other tiers add no Cost key.
	/// </summary>
	private void BuildMechVehicle(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "mech_vehicle_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "mech_vehicle_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "mech_vehicle_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "mech_vehicle_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "mech_vehicle_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Shared by three specialized vehicle subtypes. Like BuildMechVehicle, it adds
	/// ProductionSpeed, which Populate then leaves out for specialized types.
	/// </summary>
	private void BuildPrototypeVehicle(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "prototype_vehicle_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "prototype_vehicle_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "prototype_vehicle_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "prototype_vehicle_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "prototype_vehicle_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Each tier has its own cost key, so tier 1 gives light_infantry_t1_cost_modifier and tier 4
	/// gives light_infantry_t4_cost_modifier.
	/// </summary>
	private void BuildLightInfantry(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "light_infantry_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "light_infantry_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "light_infantry_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "light_infantry_health_modifier");

		switch (tier)
		{
			case 1:
				unitDictionary.Add(BonusTypes.Cost, "light_infantry_t1_cost_modifier");
				break;
			case 2:
				unitDictionary.Add(BonusTypes.Cost, "light_infantry_t2_cost_modifier");
				break;
			case 3:
				unitDictionary.Add(BonusTypes.Cost, "light_infantry_t3_cost_modifier");
				break;
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "light_infantry_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Same pattern as light infantry with the heavy_infantry prefix.
	/// </summary>
	private void BuildHeavyInfantry(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "heavy_infantry_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "heavy_infantry_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "heavy_infantry_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "heavy_infantry_health_modifier");

		switch (tier)
		{
			case 1:
				unitDictionary.Add(BonusTypes.Cost, "heavy_infantry_t1_cost_modifier");
				break;
			case 2:
				unitDictionary.Add(BonusTypes.Cost, "heavy_infantry_t2_cost_modifier");
				break;
			case 3:
				unitDictionary.Add(BonusTypes.Cost, "heavy_infantry_t3_cost_modifier");
				break;
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "heavy_infantry_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// This builder and the specialized and alien builders after it add no ProductionSpeed key.
	/// They add only Attack, Defense and Health, plus the t4 cost key for any tier from 1 to 4.
	/// </summary>
	private void BuildMechInfantry(int tier)
	{
		unitDictionary.Add(BonusTypes.Attack, "mech_infantry_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "mech_infantry_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "mech_infantry_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "mech_infantry_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Same fall-through pattern, with every tier from 1 to 4 reading
	/// mech_antiair_t4_cost_modifier.
	/// </summary>
	private void BuildMechAntiAir(int tier)
	{
		unitDictionary.Add(BonusTypes.Attack, "mech_antiair_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "mech_antiair_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "mech_antiair_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "mech_antiair_t4_cost_modifier");
				break;
		}
	}

	private void BuildMechAntiPersonnel(int tier)
	{
		unitDictionary.Add(BonusTypes.Attack, "mech_antipersonnel_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "mech_antipersonnel_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "mech_antipersonnel_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "mech_antipersonnel_t4_cost_modifier");
				break;
		}
	}

	private void BuildPrototypeInfantry(int tier)
	{
		unitDictionary.Add(BonusTypes.Attack, "prototype_infantry_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "prototype_infantry_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "prototype_infantry_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "prototype_infantry_t4_cost_modifier");
				break;
		}
	}

	private void BuildPrototypeSniper(int tier)
	{
		unitDictionary.Add(BonusTypes.Attack, "prototype_sniper_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "prototype_sniper_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "prototype_sniper_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "prototype_sniper_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Used only for the tier_4_alien_air_vehicle subtype. Its keys use the alien_air_vehicle
	/// prefix.
	/// </summary>
	private void BuildAlienAirVehicle(int tier)
	{
		unitDictionary.Add(BonusTypes.Attack, "alien_air_vehicle_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "alien_air_vehicle_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "alien_air_vehicle_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "alien_air_vehicle_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Used only for tier_4_alien_vehicle. Its keys use the alien_vehicle prefix, not
	/// alien_ground_vehicle.
	/// </summary>
	private void BuildAlienGroundVehicle(int tier)
	{
		unitDictionary.Add(BonusTypes.Attack, "alien_vehicle_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "alien_vehicle_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "alien_vehicle_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "alien_vehicle_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Also the fallback for any specialized infantry subtype not matched in BuildDictionary.
	/// </summary>
	private void BuildAlienLightInfantry(int tier)
	{
		unitDictionary.Add(BonusTypes.Attack, "alien_light_infantry_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "alien_light_infantry_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "alien_light_infantry_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "alien_light_infantry_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// Used only for tier_4_alien_heavy_infantry, with every tier from 1 to 4 reading the t4 cost
	/// key.
	/// </summary>
	private void BuildAlienHeavyInfantry(int tier)
	{
		unitDictionary.Add(BonusTypes.Attack, "alien_heavy_infantry_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "alien_heavy_infantry_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "alien_heavy_infantry_health_modifier");

		switch (tier)
		{
			case 1:
			case 2:
			case 3:
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "alien_heavy_infantry_t4_cost_modifier");
				break;
		}
	}

	/// <summary>
	/// The four defense builders are the only ones that add a Save key, so Save rows appear only
	/// for defense types. The Save key depends on tier alone and is the same for all four defense
	/// families. A tier 2 basic defense, for example, gets basic_defense_t2_cost_modifier and
	/// static_tier2_unit_save_modifier.
	/// </summary>
	private void BuildBasicDefense(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "basic_defense_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "basic_defense_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "basic_defense_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "basic_defense_health_modifier");

		switch (tier)
		{
			case 1:
				unitDictionary.Add(BonusTypes.Cost, "basic_defense_t1_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier1_unit_save_modifier");
				break;
			case 2:
				unitDictionary.Add(BonusTypes.Cost, "basic_defense_t2_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier2_unit_save_modifier");
				break;
			case 3:
				unitDictionary.Add(BonusTypes.Cost, "basic_defense_t3_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier3_unit_save_modifier");
				break;
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "basic_defense_t4_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier4_unit_save_modifier");
				break;
		}
	}

	/// <summary>
	/// Same pattern as BuildBasicDefense, using the advanced_defense prefix for every key except
	/// the shared Save key.
	/// </summary>
	private void BuildAdvancedDefense(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "advanced_defense_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "advanced_defense_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "advanced_defense_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "advanced_defense_health_modifier");

		switch (tier)
		{
			case 1:
				unitDictionary.Add(BonusTypes.Cost, "advanced_defense_t1_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier1_unit_save_modifier");
				break;
			case 2:
				unitDictionary.Add(BonusTypes.Cost, "advanced_defense_t2_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier2_unit_save_modifier");
				break;
			case 3:
				unitDictionary.Add(BonusTypes.Cost, "advanced_defense_t3_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier3_unit_save_modifier");
				break;
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "advanced_defense_t4_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier4_unit_save_modifier");
				break;
		}
	}

	/// <summary>
	/// Same pattern again, with the experimental_defense prefix. A tier outside 1 to 4 gets neither
	/// a Cost key nor a Save key.
	/// </summary>
	private void BuildExperimentalDefense(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "experimental_defense_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "experimental_defense_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "experimental_defense_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "experimental_defense_health_modifier");

		switch (tier)
		{
			case 1:
				unitDictionary.Add(BonusTypes.Cost, "experimental_defense_t1_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier1_unit_save_modifier");
				break;
			case 2:
				unitDictionary.Add(BonusTypes.Cost, "experimental_defense_t2_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier2_unit_save_modifier");
				break;
			case 3:
				unitDictionary.Add(BonusTypes.Cost, "experimental_defense_t3_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier3_unit_save_modifier");
				break;
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "experimental_defense_t4_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier4_unit_save_modifier");
				break;
		}
	}

	/// <summary>
	/// Same defense pattern with the air_defense prefix. These keys differ from the air vehicle
	/// keys, for example air_defense_attack_modifier against air_attack_modifier.
	/// </summary>
	private void BuildAirDefense(int tier)
	{
		unitDictionary.Add(BonusTypes.ProductionSpeed, "air_defense_produce_speed_modifier");
		unitDictionary.Add(BonusTypes.Attack, "air_defense_attack_modifier");
		unitDictionary.Add(BonusTypes.Defense, "air_defense_defense_modifier");
		unitDictionary.Add(BonusTypes.Health, "air_defense_health_modifier");

		switch (tier)
		{
			case 1:
				unitDictionary.Add(BonusTypes.Cost, "air_defense_t1_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier1_unit_save_modifier");
				break;
			case 2:
				unitDictionary.Add(BonusTypes.Cost, "air_defense_t2_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier2_unit_save_modifier");
				break;
			case 3:
				unitDictionary.Add(BonusTypes.Cost, "air_defense_t3_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier3_unit_save_modifier");
				break;
			case 4:
				unitDictionary.Add(BonusTypes.Cost, "air_defense_t4_cost_modifier");
				unitDictionary.Add(BonusTypes.Save, "static_tier4_unit_save_modifier");
				break;
		}
	}
}
