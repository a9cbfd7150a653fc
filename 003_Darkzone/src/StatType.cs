
/**
 * @summary Represents all the different game-relevant statistics. Useful for keys in dynamic containers so properties can be more attribute-driven.
 */
public enum StatType
{
    /// <summary>
    /// No member sets a value, so values follow declaration order. The number comments record those
    /// values. Adding a member anywhere but the end shifts every later value and leaves those
    /// comments wrong.
    /// </summary>
    StructureSpeedModifier,
    ResearchSpeedModifier,

    HelpRequestMaximumHelpers,

    /// <summary>
    /// These fourteen unit categories take values 3–16. The Hospital, Attack, Defense and Health
    /// groups repeat the same order.
    /// </summary>
    ProductionSpeedModifier_LightInfantry,
    ProductionSpeedModifier_HeavyInfantry,
    ProductionSpeedModifier_GroundVehicle,
    ProductionSpeedModifier_AirVehicle,
    ProductionSpeedModifier_BasicDefense,
    ProductionSpeedModifier_AdvancedDefense,
    ProductionSpeedModifier_ExperimentalDefense,
    ProductionSpeedModifier_AirDefense,
    ProductionSpeedModifier_MechInfantry,
    ProductionSpeedModifier_MechVehicle,
    ProductionSpeedModifier_PrototypeInfantry,
    ProductionSpeedModifier_PrototypeVehicle,
    ProductionSpeedModifier_PrototypeAir,
    ProductionSpeedModifier_PrototypeSniper,

    /// <summary>
    /// Values 17–30, in the production order.
    /// </summary>
    HospitalSpeedModifier_LightInfantry,
    HospitalSpeedModifier_HeavyInfantry,
    HospitalSpeedModifier_GroundVehicle,
    HospitalSpeedModifier_AirVehicle,
    HospitalSpeedModifier_BasicDefense,
    HospitalSpeedModifier_AdvancedDefense,
    HospitalSpeedModifier_ExperimentalDefense,
    HospitalSpeedModifier_AirDefense,
    HospitalSpeedModifier_MechInfantry,
    HospitalSpeedModifier_MechVehicle,
    HospitalSpeedModifier_PrototypeInfantry,
    HospitalSpeedModifier_PrototypeVehicle,
    HospitalSpeedModifier_PrototypeAir,
    HospitalSpeedModifier_PrototypeSniper,

    /// <summary>
    /// Values 31–34.
    /// </summary>
    ProductionQueueCapacity_Infantry,
    ProductionQueueCapacity_Vehicle,
    ProductionQueueCapacity_Defense,
    ProductionQueueCapacity_Hospital,

    Hero_SkillPoints,
    Hero_XPModifier,
    Hero_XPLossModifier,

    VIP_TimeModifier,
    VIP_PointModifier,

    /// <summary>
    /// Only currencies 3–7 have a modifier; values 40–44.
    /// </summary>
    GenerationModifier_Currency3,
    GenerationModifier_Currency4,
    GenerationModifier_Currency5,
    GenerationModifier_Currency6,
    GenerationModifier_Currency7,

    InstantMissionFinish_Category1, //this is actually a bool right now in use
    InstantMissionFinish_Category2, //this is actually a bool right now in use

    MaximumOutposts,

    BonusUnitCapacity_Static, //no longer used
    BonusUnitCapacity_Stationed,
    BonusUnitCapacity_Hospital,

    ResourceRewardModifier, //this is a percentage 0=0%,.2=20% etc

    RadarLevel, // this is a stat used by Player.GetStatContainer()

    ScoutLevel,

    RandomRewardModifier,

    HeroRewardModifier,

    //March stats
    March_SpeedModifier, //count how many speed related speedups are on your screen
    March_LoadModifier,
    March_CurrencyTaxModifier, //Modifier for Alliance Bonuses and Blackmarket
    March_GatherModifier, //Alliance Tuning Stat
    March_ContestModifier,
    March_StationedUnitsLimit,
    March_Maximum,
    
    /// <summary>
    /// Values 63 and 64, the last before the 65 marker.
    /// </summary>
    March_UnitCapacity,
    March_CurrencyCapacity,
    // 65
    Drone_FailureModifier_Collect,
    Drone_FailureModifier_Rescue,
    Drone_FailureModifier_Salvage,
    Drone_BonusRewardModifier_1,
    Drone_BonusRewardModifier_2,
    Drone_PremiumModifier,
    Drone_MissionTier,
    Drone_RechargeSeconds,

    /// <summary>
    /// Values 73–75.
    /// </summary>
    CombatModifier_City,
    CombatModifier_March,
    CombatModifier_Outpost,

    AttackModifier_CityAttacker, //flat attack damage bonus added to battle calculations

    // 77 'Science Lab' Battle bonuses on attack/defend
    HeroCity_UnitAttackModifier,
    HeroCity_UnitDefenseModifier,
    HeroCity_UnitHealthModifier,
    HeroMarch_UnitAttackModifier,
    HeroMarch_UnitDefenseModifier,
    HeroMarch_UnitHealthModifier,

    //83 stat type's for what % units to save
    StaticUnit_SaveModifier_Tier0,
    StaticUnit_SaveModifier_Tier1,
    StaticUnit_SaveModifier_Tier2,
    StaticUnit_SaveModifier_Tier3,
    StaticUnit_SaveModifier_Tier4,

    // 88 'Science Center' Battle bonuses on attack/defend
    AttackModifier_Structure,
    /// <summary>
    /// Structure takes 88. The unit entries run 89–102 in the production order, so each sits 86
    /// above its ProductionSpeedModifier counterpart.
    /// </summary>
    AttackModifier_LightInfantry,
    AttackModifier_HeavyInfantry,
    AttackModifier_GroundVehicle,
    AttackModifier_AirVehicle,
    AttackModifier_BasicDefense,
    AttackModifier_AdvancedDefense,
    AttackModifier_ExperimentalDefense,
    AttackModifier_AirDefense,
    AttackModifier_MechInfantry,
    AttackModifier_MechVehicle,
    AttackModifier_PrototypeInfantry,
    AttackModifier_PrototypeVehicle,
    AttackModifier_PrototypeAir,
    AttackModifier_PrototypeSniper,

    // 103 Defense Science Center
    DefenseModifier_LightInfantry,
    /// <summary>
    /// Values 103–116. This group has no Structure entry.
    /// </summary>
    DefenseModifier_HeavyInfantry,
    DefenseModifier_GroundVehicle,
    DefenseModifier_AirVehicle,
    DefenseModifier_BasicDefense,
    DefenseModifier_AdvancedDefense,
    DefenseModifier_ExperimentalDefense,
    DefenseModifier_AirDefense,
    DefenseModifier_MechInfantry,
    DefenseModifier_MechVehicle,
    DefenseModifier_PrototypeInfantry,
    DefenseModifier_PrototypeVehicle,
    DefenseModifier_PrototypeAir,
    DefenseModifier_PrototypeSniper,

    // 117 Health Science Center
    HealthModifier_LightInfantry,
    /// <summary>
    /// Values 117–130, in the production order.
    /// </summary>
    HealthModifier_HeavyInfantry,
    HealthModifier_GroundVehicle,
    HealthModifier_AirVehicle,
    HealthModifier_BasicDefense,
    HealthModifier_AdvancedDefense,
    HealthModifier_ExperimentalDefense,
    HealthModifier_AirDefense,
    HealthModifier_MechInfantry,
    HealthModifier_MechVehicle,
    HealthModifier_PrototypeInfantry,
    HealthModifier_PrototypeVehicle,
    HealthModifier_PrototypeAir,
    HealthModifier_PrototypeSniper,

    SpeedModifier_Unit, //not using a subtype since all land/sea/air units should share the same value. Will use enum of MovementType if needed in the future.

    // 132 Cost Modifiers
    CostModifier_BasicDefense_Tier0,          //counter for Outposts

    /// <summary>
    /// Each tier covers the same eight categories: Tier1 is 133–140, Tier2 141–148, Tier3 149–156
    /// and Tier4 157–164. Tier0 has only BasicDefense, at 132.
    /// </summary>
    CostModifier_LightInfantry_Tier1,
    CostModifier_HeavyInfantry_Tier1,
    CostModifier_GroundVehicle_Tier1,
    CostModifier_AirVehicle_Tier1,
    CostModifier_BasicDefense_Tier1,
    CostModifier_AdvancedDefense_Tier1,
    CostModifier_ExperimentalDefense_Tier1,
    CostModifier_AirDefense_Tier1,

    CostModifier_LightInfantry_Tier2,
    CostModifier_HeavyInfantry_Tier2,
    CostModifier_GroundVehicle_Tier2,
    CostModifier_AirVehicle_Tier2,
    CostModifier_BasicDefense_Tier2,
    CostModifier_AdvancedDefense_Tier2,
    CostModifier_ExperimentalDefense_Tier2,
    CostModifier_AirDefense_Tier2,

    CostModifier_LightInfantry_Tier3,
    CostModifier_HeavyInfantry_Tier3,
    CostModifier_GroundVehicle_Tier3,
    CostModifier_AirVehicle_Tier3,
    CostModifier_BasicDefense_Tier3,
    CostModifier_AdvancedDefense_Tier3,
    CostModifier_ExperimentalDefense_Tier3,
    CostModifier_AirDefense_Tier3,

    CostModifier_LightInfantry_Tier4,
    CostModifier_HeavyInfantry_Tier4,
    CostModifier_GroundVehicle_Tier4,
    CostModifier_AirVehicle_Tier4,
    CostModifier_BasicDefense_Tier4,
    CostModifier_AdvancedDefense_Tier4,
    CostModifier_ExperimentalDefense_Tier4,
    CostModifier_AirDefense_Tier4,

    /// <summary>
    /// Mech and Prototype costs exist only at Tier4, values 165–168. PrototypeAir and
    /// PrototypeSniper have no cost entry.
    /// </summary>
    CostModifier_MechInfantry_Tier4,
    CostModifier_MechVehicle_Tier4,
    CostModifier_PrototypeInfantry_Tier4,
    CostModifier_PrototypeVehicle_Tier4,

    Alliance_MaxMembers, // cost included here.

    Alliance_BonusCacheModifier, //based on the tier of levels
    Alliance_CacheXPModifier, //based on the tier of levels

    /// <summary>
    /// Value 172. Rally_Capacity and March_Rally_Speed_Modifier follow at 173 and 174.
    /// </summary>
    Alliance_RallyLimit,

    Rally_Capacity,
    March_Rally_Speed_Modifier,

    // 175
    Scan_Range,
}
