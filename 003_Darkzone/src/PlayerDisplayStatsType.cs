/// <summary>
/// empty is 0, so an unset stat maps to it. Names are kept as written, for any parsing that matches
/// them exactly.
/// </summary>
public enum PlayerDisplayStatsType
{
	empty,
	infantry_defense,
	vehicle_defense,
	wall_defense,
	troop_production_speed,
	factory_production_speed,
	defense_production_speed,
	/// <summary>
	/// Spelled as it stands. A name-based parse must use this exact spelling.
	/// </summary>
	defense_effectivness,
	hero_determination,
	combat_veteran,
	deployment_tactics,
	reactive_armor,
	defense_strategist,
	reinforced_fortifications,
	defense_production,
	tier1_infantry_efficiency,
	tier1_vehicle_efficiency,
	tier1_defense_efficiency,
	tier2_infantry_efficiency,
	tier2_vehicle_efficiency,
	tier2_defense_efficiency,
	resource_generation_all,
	tier3_infantry_efficiency,
	tier3_vehicle_efficiency,
	tier3_defense_efficiency,
	tier4_infantry_efficiency,
	tier4_vehicle_efficiency,
	tier4_defense_efficiency,
	medical_efficiency,
	/// <summary>
	/// no_display_stat and inverse are markers placed among the stats, not stats themselves. Their
	/// numbers are 29 and 30.
	/// </summary>
	no_display_stat,
	inverse,
	hero_speed,
	/// <summary>
	/// A research shown with its attack stats, or its defense stats, on the stats panel.
	/// </summary>
	attack_stats,
	stat_defense,
	None = empty
}
