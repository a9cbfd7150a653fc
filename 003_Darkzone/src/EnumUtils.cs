/*
 * Translates between the string subtypes used in game data and the client's enum types, and from
 * those enums to sprite names, localization keys and grouped lists. Nearly every method is one
 * switch, and many come in inverse pairs, such as GetStructureType with GetStructureSubtype or
 * GetResearchType with GetResearchSubtype, so changing one side needs the matching change on the
 * other. A few methods chain others: GetConstructionType(StructureType) goes through
 * GetStructureSlotType, GetResearchStructureType through GetResearchType, and the string currency
 * sprite lookups through the GetCurrencyType overload with a failure flag. Each method handles
 * unknown input in one of three ways: it throws ArgumentException, returns null or empty, or
 * returns a fallback value, sometimes after logging a warning. A null string matches no case in a
 * C# switch, so it takes the same path as any other unknown string.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;

/// <summary>
/// The class has no fields or cached tables, so each result depends only on the arguments. The
/// exceptions are GetBattleReportMarchDisplayIntent and GetItemRarityName, whose text comes from
/// LanguageContext at call time.
/// </summary>
public static class EnumUtils
{

    /// <summary>
    /// Builds a new array on each call, so a caller may keep or change it. "structure" yields two
    /// timer types, Build and Upgrade, so callers should go through the whole result rather than
    /// take its first entry. Any other subtype, null included, returns null rather than an empty
    /// array, so check the result for null before use.
    /// </summary>
    public static TimerType[] SubtypeToTimerTypes(string subtype)
    {
        switch (subtype)
        {
            case "research":
                return new TimerType[] { TimerType.Research };
            case "structure":
                return new TimerType[] { TimerType.Build, TimerType.Upgrade };
            // The production queue subtype maps to the healing timer alone, not to any of the
            // training timer types.
            case "production_queue":
                return new TimerType[] { TimerType.Healing };
        }
        return null;
    }

    /// <summary>
    /// Maps a timer type to its icon sprite name. A timer type with no case falls back to
    /// "icon_upgrade", the same sprite as Upgrade, so an unmapped type shows the upgrade icon
    /// instead of failing.
    /// </summary>
    public static string GetTimerSpriteName(TimerType timerType)
    {
        switch (timerType)
        {
            case TimerType.Build: return "icon_build";
            case TimerType.Crafting: return "icon_crafting";
            case TimerType.Research: return "icon_research";
            case TimerType.TrainingTroops: return "icon_training";
            case TimerType.TrainingVehicle: return "icon_production";
            case TimerType.TrainingDefences: return "icon_defenses";
            case TimerType.Healing: return "icon_healing";
            case TimerType.Upgrade: return "icon_upgrade";
            case TimerType.Mission: return "icon_mission";
            case TimerType.Drone: return "icon_drone";
        }
        return "icon_upgrade";
    }

    /// <summary>
    /// Returns a localization key, not display text. All five attack intents share "attack_text".
    /// An intent with no case falls back to "interacting_text". Hunt has its own icon in
    /// GetMarchObjectiveSpriteName but no case here, so it gets that fallback key.
    /// </summary>
    public static string GetMarchObjectiveName(MarchIntent marchIntent)
    {
        switch (marchIntent)
        {
            case MarchIntent.Assist: return "assist_text";
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            // The stacked case labels let the five attack intents share one key. A new attack
            // intent must be added to this list, or it falls through to the interacting key.
            case MarchIntent.AttackNpc: return "attack_text";
            case MarchIntent.Rally: return "rally_text";
            case MarchIntent.JoinRally: return "rally_join_text";
            case MarchIntent.AttackScout: return "scout_text";
            case MarchIntent.Contest: return "contest_text";
            case MarchIntent.Gather: return "gathering_text";
            case MarchIntent.Delivery: return "trade_text";
            case MarchIntent.Transfer: return "transfer_text";
            case MarchIntent.Build: return "build_text";
            case MarchIntent.Secure: return "secure_text";
        }
        return "interacting_text";
    }

    /// <summary>
    /// Unlike GetMarchObjectiveName, this resolves the key through LanguageContext and returns
    /// finished display text. Only the three player attack intents and Rally have entries. Every
    /// other intent returns String.Empty, which a caller can test to leave the label blank. The
    /// Destroy and Raid keys end in "_caps"; the Capture and Rally keys do not.
    /// </summary>
    public static string GetBattleReportMarchDisplayIntent(MarchIntent marchIntent)
    {
        switch (marchIntent)
        {
            case MarchIntent.AttackPlayerCapture: return LanguageContext.GetScriptLanguageEntry("march_intent_capture");
            case MarchIntent.AttackPlayerDestroy: return LanguageContext.GetScriptLanguageEntry("march_intent_destroy_caps");
            case MarchIntent.AttackPlayerRaid: return LanguageContext.GetScriptLanguageEntry("march_intent_raid_caps");
            case MarchIntent.Rally: return LanguageContext.GetScriptLanguageEntry("march_intent_rally");
        }
        return String.Empty;
    }

    /// <summary>
    /// Sprite name for a march intent. AttackMarch and AttackNpc share "icon_target", and Rally and
    /// JoinRally share "icon_rally". An intent with no case falls back to "icon_trooptransfer", the
    /// same sprite as Transfer.
    /// </summary>
    public static string GetMarchObjectiveSpriteName(MarchIntent marchIntent)
    {
        switch (marchIntent)
        {
            case MarchIntent.Assist: return "icon_reinforce";
            case MarchIntent.AttackMarch: return "icon_target";
            case MarchIntent.AttackNpc: return "icon_target";
            case MarchIntent.AttackPlayerCapture: return "icon_capturehero";
            case MarchIntent.AttackPlayerDestroy: return "icon_destroy";
            case MarchIntent.AttackPlayerRaid: return "icon_raid";
            case MarchIntent.AttackScout: return "icon_scout";
            case MarchIntent.Contest: return "icon_contest";
            case MarchIntent.Delivery: return "icon_trade";
            case MarchIntent.Gather: return "icon_collect";
            case MarchIntent.Transfer: return "icon_trooptransfer";
            case MarchIntent.Build: return "icon_build";
            case MarchIntent.Secure: return "icon_secure";
            case MarchIntent.Rally: return "icon_rally";
            case MarchIntent.JoinRally: return "icon_rally";
            case MarchIntent.Hunt: return "icon_invader";

        }
        return "icon_trooptransfer";
    }

    /// <summary>
    /// Extension method that builds the one-based currency key from the enum's underlying number.
    /// The key stays correct only while the enum's numbers line up with the keys that
    /// GetCurrencyType(string) parses further down, where "currency1" is Shards and "currency8" is
    /// Alliance.
    /// </summary>
    public static string GetCurrencyKey(this CurrencyType type)
    {
        // The +1 shifts a zero-based enum value to the key numbering. A value of 0 gives
        // "currency1", and 2 gives "currency3".
        return "currency" + ((int)type + 1);
    }

    /// <summary>
    /// Parses a currency key using only its final character, which is taken as a one-based position
    /// among the CurrencyType values. Any exception inside the try sets failed to true and returns
    /// Shards. Because Shards is also a valid success value, callers must read failed, not the
    /// return value, to tell the two apart. The one-argument GetCurrencyType overload further down
    /// needs an exact key; this one accepts any string whose last character is a usable digit.
    /// </summary>
    public static CurrencyType GetCurrencyType(string key, out bool failed)
    {
        // Assigned first so the out parameter is set on every path and reads false on success.
        failed = false;
        try
        {
            // Only the last character is parsed, so "currency3" gives 3 and "currency12" gives 2,
            // the same as "currency2". A null key throws NullReferenceException, an empty key
            // makes Substring throw, and a non-digit last character makes int.Parse throw. The
            // catch below turns each of these into a failure.
            int slotNumber = int.Parse(key.Substring(key.Length - 1));
            // Enum.GetValues returns the values sorted by their underlying numbers, not in
            // declaration order, so the position used on the next line is a position in numeric
            // order.
            Array slotTypes = Enum.GetValues(typeof(CurrencyType));
            // Example: digit 3 gives index 2, the third value in numeric order. Digit 0 gives
            // index -1, and a digit larger than the number of values gives an index past the end.
            // In both cases GetValue throws, and the catch reports a failure.
            CurrencyType returnSlot = (CurrencyType)slotTypes.GetValue(slotNumber - 1);

            return returnSlot;
        }
        catch (Exception)
        {
            // Any exception from parsing or indexing ends up here. The exception itself is
            // discarded, not logged, so the flag is the only trace of the failure.
            failed = true;
        }
        // Reached only after a failure. Shards is returned as a placeholder alongside failed =
        // true.
        return CurrencyType.Shards;
    }

    /// <summary>
    /// Maps a slot type to its "slotN" key, with N running 1 to 14 in case order, from Headquarters
    /// to HeroArmory. A slot type with no case logs a warning and falls back to "slot1", the
    /// Headquarters key, so the caller gets a usable key rather than an exception.
    /// </summary>
    public static string GetSlotKey(SlotType type)
    {
        switch (type)
        {
            case SlotType.Headquarters:
                return "slot1";
            case SlotType.Turrets:
                return "slot2";
            case SlotType.Wall:
                return "slot3";
            case SlotType.Uplink:
                return "slot4";
            case SlotType.Factory:
                return "slot5";
            case SlotType.Barracks:
                return "slot6";
            case SlotType.Interior:
                return "slot7";
            case SlotType.Exterior:
                return "slot8";
            case SlotType.Airstrip:
                return "slot9";
            case SlotType.Network:
                return "slot10";
            case SlotType.Outpost:
                return "slot11";
            case SlotType.Shelter:
                return "slot12";
            case SlotType.Condenser:
                return "slot13";
            case SlotType.HeroArmory:
                return "slot14";
        }
        // The slot value is written into the warning so the missing case can be found from the
        // log. The fallback after it keeps the caller running.
        LogUtils.LogWarning("Slot [" + type + "] doesn't have a subtype!");
        return "slot1";
    }

    /// <summary>
    /// Two-step lookup: structure type to slot type, then slot type to construction type. An
    /// unmapped structure type throws ArgumentException from GetStructureSlotType. A structure
    /// whose slot has no construction case returns ConstructionType.None after a logged warning.
    /// For example, StrategicOutpost sits in the Outpost slot, so it returns None.
    /// </summary>
    public static ConstructionType GetConstructionType(StructureType structureType)
    {
        // Throws for a structure type that has no slot, before any construction lookup takes
        // place.
        SlotType slotType = GetStructureSlotType(structureType);
        // slotType is a SlotType, so this call binds to the other overload rather than calling
        // this method again.
        return GetConstructionType(slotType);
    }

    /// <summary>
    /// Several slots share one construction type: Uplink, Interior and Condenser give Interior;
    /// Factory and Barracks give Barracks; Shelter and HeroArmory give HeroArmory. A slot with no
    /// case, Outpost among them, logs a warning and returns None. Callers should expect None here
    /// rather than an exception.
    /// </summary>
    public static ConstructionType GetConstructionType(SlotType slotType)
    {
        switch (slotType)
        {
            case SlotType.Headquarters:
                return ConstructionType.Headquarters;
            case SlotType.Uplink:
            case SlotType.Interior:
            // Condenser has its own slot key in GetSlotKey but shares the Interior construction
            // type here.
            case SlotType.Condenser: return ConstructionType.Interior;
            case SlotType.Exterior:
                return ConstructionType.Exterior;
            case SlotType.Factory:
            case SlotType.Barracks:
                // Vehicle and infantry production slots share the Barracks construction type.
                return ConstructionType.Barracks;
            case SlotType.Wall:
                return ConstructionType.Walls;
            case SlotType.Turrets:
                return ConstructionType.Turret;
            case SlotType.Airstrip:
                return ConstructionType.Airstrip;
            case SlotType.Network:
                return ConstructionType.Network;
            case SlotType.Shelter:
            case SlotType.HeroArmory:
                // Shelter and HeroArmory slots share the HeroArmory construction type.
                return ConstructionType.HeroArmory;
        }
        // This is the path taken by the Outpost slot, and so by both outpost structures when they
        // come through GetConstructionType(StructureType).
        LogUtils.LogWarning("Slot: " + slotType + " doesn't have a construction type currently.");
        return ConstructionType.None;
    }

    /// <summary>
    /// Extension method that picks the structure producing a unit. It matches the untiered Subtype,
    /// such as "light_infantry", not the tier-prefixed subtypes used by GetUnitTypesFromSubtype.
    /// For example, "air" gives Factory and "air_defense" gives Wall. A null unitType logs a
    /// warning and returns Headquarters. A subtype with no case also returns Headquarters, but
    /// without a log.
    /// </summary>
    public static StructureType GetStructureTypeFromUnit(this UnitType unitType)
    {
        // Checked before Subtype is read, because reading a member of a null unitType would throw.
        if (unitType == null)
        {
            LogUtils.LogWarning("unitType is null");
            return StructureType.Headquarters;
        }
        // The match uses the untiered subtype only, so every tier of a unit line maps to the same
        // structure.
        switch (unitType.Subtype)
        {
            case "light_infantry":
            case "heavy_infantry":
            case "mech_infantry":
            case "prototype_infantry":
            case "prototype_sniper":
            case "alien_light_infantry":
            case "alien_heavy_infantry":
                {
                    return StructureType.Barracks;
                }
            case "vehicle":
            case "air":
            case "mech_vehicle":
            case "prototype_air":
            case "prototype_vehicle":
            case "mech_antipersonnel":
            case "mech_antiair":
            case "alien_air_vehicle":
            case "alien_vehicle":
                {
                    return StructureType.Factory;
                }
            case "basic_defense":
            case "advanced_defense":
            case "experimental_defense":
            case "air_defense":
                {
                    return StructureType.Wall;
                }
        }
        // Unrecognised subtypes reach this line without any warning, unlike the null case above,
        // so a missing case shows up only as an unexpected Headquarters.
        return StructureType.Headquarters;
    }

    /// <summary>
    /// Groups a tier-prefixed unit subtype into its broad category. The tier 1 to 4 variants of a
    /// line share one result, "tier_0_defense" counts as BasicDefense, and the tier 4 mech,
    /// prototype and alien units fall into the two Specialized groups. Any subtype with no case
    /// throws ArgumentException. This includes subtypes that GetTroopSpriteName does have sprites
    /// for, such as "tier_4_prototype_air_attack".
    /// </summary>
    public static UnitTypes GetUnitTypesFromSubtype(string unitSubtype)
    {
        switch (unitSubtype)
        {
            // A string switch compares whole values, so each tier is listed separately. A new tier
            // needs its own case line in every group it belongs to.
            case "tier_1_light_infantry":
            case "tier_2_light_infantry":
            case "tier_3_light_infantry":
            case "tier_4_light_infantry":
                {
                    return UnitTypes.LightInfantry;
                }
            case "tier_1_heavy_infantry":
            case "tier_2_heavy_infantry":
            case "tier_3_heavy_infantry":
            case "tier_4_heavy_infantry":
                {
                    return UnitTypes.HeavyInfantry;
                }
            case "tier_4_mech_infantry":
            case "tier_4_prototype_infantry":
            case "tier_4_prototype_sniper":
            case "tier_4_alien_light_infantry":
            case "tier_4_alien_heavy_infantry":
            // Grouped with the specialised infantry even though its name ends in "defense".
            case "tier_4_prototype_infantry_defense":
                {
                    return UnitTypes.SpecializedInfantry;
                }
            case "tier_1_ground_vehicle":
            case "tier_2_ground_vehicle":
            case "tier_3_ground_vehicle":
            case "tier_4_ground_vehicle":
                {
                    return UnitTypes.GroundVehicle;
                }
            case "tier_1_air_vehicle":
            case "tier_2_air_vehicle":
            case "tier_3_air_vehicle":
            case "tier_4_air_vehicle":
                {
                    return UnitTypes.AirVehicle;
                }
            case "tier_4_mech_vehicle":
            case "tier_4_prototype_air":
            case "tier_4_mech_antiair":
            case "tier_4_mech_antipersonnel":
            case "tier_4_prototype_vehicle":
            case "tier_4_alien_air_vehicle":
            case "tier_4_alien_vehicle":
            case "tier_4_prototype_vehicle_speed":
            case "tier_4_mech_vehicle_attack":

                {
                    return UnitTypes.SpecializedVehicle;
                }
            // The tier 0 defense has no line name in its subtype but is counted as a basic
            // defense.
            case "tier_0_defense":
            case "tier_1_basic_defense":
            case "tier_2_basic_defense":
            case "tier_3_basic_defense":
            case "tier_4_basic_defense":
                {
                    return UnitTypes.BasicDefense;
                }
            case "tier_1_advanced_defense":
            case "tier_2_advanced_defense":
            case "tier_3_advanced_defense":
            case "tier_4_advanced_defense":
                {
                    return UnitTypes.AdvancedDefense;
                }
            case "tier_1_experimental_defense":
            case "tier_2_experimental_defense":
            case "tier_3_experimental_defense":
            case "tier_4_experimental_defense":
                {
                    return UnitTypes.ExperimentalDefense;
                }
            case "tier_1_air_defense":
            case "tier_2_air_defense":
            case "tier_3_air_defense":
            case "tier_4_air_defense":
                {
                    return UnitTypes.AirDefense;
                }
        }
        // The message names the subtype, so an unmapped data value can be found from the log.
        throw new System.ArgumentException("Unit subtype [" + unitSubtype + "] not mapped to type!");
    }

    /// <summary>
    /// Maps each structure type to the slot it occupies. Several structures share a slot: four
    /// resource buildings use Exterior, eight support buildings use Interior, and both outpost
    /// kinds use Outpost. Any structure type with no case throws ArgumentException, so a new enum
    /// value fails here until a case is added.
    /// </summary>
    public static SlotType GetStructureSlotType(StructureType structureType)
    {
        switch (structureType)
        {
            case StructureType.OilRig:
            case StructureType.HydroponicFarm:
            case StructureType.AlloyRefinery:
            case StructureType.BlackMarket:
                {
                    // These four producing structures share the Exterior slot; the same four plus
                    // Engineering are the ones GetCurrencyTypeByStructureType accepts.
                    return SlotType.Exterior;
                }
            case StructureType.Headquarters:
                {
                    return SlotType.Headquarters;
                }
            case StructureType.Barracks:
                {
                    return SlotType.Barracks;
                }
            case StructureType.Factory:
                {
                    return SlotType.Factory;
                }
            case StructureType.Wall:
                {
                    return SlotType.Wall;
                }
            case StructureType.Turret:
                {
                    return SlotType.Turrets;
                }
            case StructureType.SatelliteUplink:
                {
                    return SlotType.Uplink;
                }
            case StructureType.Airstrip:
                {
                    return SlotType.Airstrip;
                }
            case StructureType.GlobalNetwork:
                {
                    return SlotType.Network;
                }
            case StructureType.SupplyDepot:
            case StructureType.CommandPost:
            case StructureType.MedicalBay:
            case StructureType.Containment:
            case StructureType.ResearchLab:
            case StructureType.Engineering:
            case StructureType.SecurityStation:
            case StructureType.SituationRoom:
                {
                    // The eight support structures listed above share the Interior slot.
                    return SlotType.Interior;
                }
            case StructureType.StrategicOutpost:
            case StructureType.HarvestOutpost:
                {
                    // Both outpost kinds share the Outpost slot. GetConstructionType(SlotType) has
                    // no case for that slot, so it returns None for them.
                    return SlotType.Outpost;
                }
            case StructureType.Shelter:
                {
                    return SlotType.Shelter;
                }
            case StructureType.ShardCondenser:
                {
                    return SlotType.Condenser;
                }
            case StructureType.HeroArmory:
                {
                    return SlotType.HeroArmory;
                }
        }
        // Thrown for any unlisted structure. GetConstructionType(StructureType) does not catch it,
        // so it reaches that method's caller.
        throw new System.ArgumentException("Structure Type [" + structureType + "] not mapped to a slot!");
    }

    /// <summary>
    /// Maps a buff subtype string to a buff type. The currency3 to currency7 generation modifiers
    /// follow the same numbering as GetCurrencyType(string): currency3 Tech, currency4 Food,
    /// currency5 Oil, currency6 Alloy and currency7 Neutronium. There are attack and defense
    /// modifiers for each unit line, plus structure, carrier and hero. Any unknown subtype, null
    /// included, returns BuffType.Debug instead of throwing, so callers that need a real buff must
    /// test for Debug.
    /// </summary>
    public static BuffType GetBuffType(string subtype)
    {
        switch (subtype)
        {
            case "currency3_generate_modifier": return BuffType.ResourceGenerationTech;
            case "currency4_generate_modifier": return BuffType.ResourceGenerationFood;
            case "currency5_generate_modifier": return BuffType.ResourceGenerationOil;
            case "currency6_generate_modifier": return BuffType.ResourceGenerationAlloy;
            case "currency7_generate_modifier": return BuffType.ResourceGenerationNeutronium;
            case "hero_xp_modifier": return BuffType.HeroXP;
            case "march_gather_modifier": return BuffType.Gathering;

            // Attack subtypes are a target name followed by "_attack_modifier".
            // "air_defense_attack_modifier" is the attack buff of the air defense line; do not
            // confuse it with the "air_defense_modifier" defense entry below.
            case "structure_attack_modifier": return BuffType.AttackStructure;
            case "light_infantry_attack_modifier": return BuffType.AttackLightInfantry;
            case "heavy_infantry_attack_modifier": return BuffType.AttackHeavyInfantry;
            case "vehicle_attack_modifier": return BuffType.AttackVehicle;
            case "air_attack_modifier": return BuffType.AttackAir;
            case "basic_defense_attack_modifier": return BuffType.AttackBasicDefense;
            case "advanced_defense_attack_modifier": return BuffType.AttackAdvancedDefense;
            case "experimental_defense_attack_modifier": return BuffType.AttackExperimentalDefense;
            case "air_defense_attack_modifier": return BuffType.AttackAirDefense;
            case "mech_infantry_attack_modifier": return BuffType.AttackMechInfantry;
            case "mech_vehicle_attack_modifier": return BuffType.AttackMechVehicle;
            case "mech_antiair_attack_modifier": return BuffType.AttackAntiAirAttack;
            case "mech_antipersonnel_attack_modifier": return BuffType.AttackAntiPersonnelAttack;
            case "prototype_infantry_attack_modifier": return BuffType.PrototypeInfantryAttack;
            case "prototype_sniper_attack_modifier": return BuffType.PrototypeSniperAttack;
            case "prototype_vehicle_attack_modifier": return BuffType.PrototypeVehicleAttack;
            case "prototype_air_attack_modifier": return BuffType.PrototypeAirAttack;
            case "alien_light_infantry_attack_modifier": return BuffType.AlienLightInfantryAttack;
            case "alien_heavy_infantry_attack_modifier": return BuffType.AlienHeavyInfantryAttack;
            case "alien_vehicle_attack_modifier": return BuffType.AlienVehicleAttack;
            case "alien_air_vehicle_attack_modifier": return BuffType.AlienAirVehicleAttack;
            case "carrier_attack_modifier": return BuffType.CarrierAttack;
            case "hero_attack_modifier": return BuffType.HeroAttack;

            // Defense subtypes end in "_defense_modifier". For lines whose name already ends in
            // "defense" this doubles the word, as in "basic_defense_defense_modifier".
            case "structure_defense_modifier": return BuffType.DefenseStructure;
            case "light_infantry_defense_modifier": return BuffType.DefenseLightInfantry;
            case "heavy_infantry_defense_modifier": return BuffType.DefenseHeavyInfantry;
            case "vehicle_defense_modifier": return BuffType.DefenseVehicle;
            // Despite its wording, this subtype is the defense buff for air units (DefenseAir).
            // The defense buff of the air defense line is "air_defense_defense_modifier", four
            // entries further down.
            case "air_defense_modifier": return BuffType.DefenseAir;
            case "basic_defense_defense_modifier": return BuffType.DefenseBasicDefense;
            case "advanced_defense_defense_modifier": return BuffType.DefenseAdvancedDefense;
            case "experimental_defense_defense_modifier": return BuffType.DefenseExperimentalDefense;
            case "air_defense_defense_modifier": return BuffType.DefenseAirDefense;
            case "mech_infantry_defense_modifier": return BuffType.DefenseMechInfantry;
            case "mech_vehicle_defense_modifier": return BuffType.DefenseMechVehicle;
            case "mech_antiair_defense_modifier": return BuffType.DefenseMechAntiAir;
            case "mech_antipersonnel_defense_modifier": return BuffType.DefenseMechAntiPersonnel;
            case "prototype_infantry_defense_modifier": return BuffType.PrototypeInfantryDefense;
            case "prototype_sniper_defense_modifier": return BuffType.PrototypeSniperDefense;
            case "prototype_vehicle_defense_modifier": return BuffType.PrototypeVehicleDefense;
            case "prototype_air_defense_modifier": return BuffType.PrototypeAirDefense;
            case "alien_light_infantry_defense_modifier": return BuffType.AlienLightInfantryDefense;
            case "alien_heavy_infantry_defense_modifier": return BuffType.AlienHeavyInfantryDefense;
            case "alien_vehicle_defense_modifier": return BuffType.AlienVehicleDefense;
            case "alien_air_vehicle_defense_modifier": return BuffType.AlienAirVehicleDefense;
            case "carrier_defense_modifier": return BuffType.CarrierDefense;
            case "hero_defense_modifier": return BuffType.HeroDefense;
        }
        // Debug doubles as the result for any unrecognised subtype.
        return BuffType.Debug;
    }

    /// <summary>
    /// Maps a title subtype to a title type: one realm leader title, seven realm buffs and seven
    /// realm debuffs. An unknown subtype throws ArgumentException rather than returning a default.
    /// </summary>
    public static TitleType GetTitleType(string subtype)
    {
        switch (subtype)
        {
            case "realm_leader": return TitleType.DefenderOfMeltaTro;

            case "realm_buff_combatant": return TitleType.TheCommando;
            case "realm_buff_defender": return TitleType.TheStrategist;
            case "realm_buff_resources": return TitleType.TheEconomist;
            case "realm_buff_researcher": return TitleType.TheScientist;
            case "realm_buff_attacker": return TitleType.TheExterminator;
            case "realm_buff_speed": return TitleType.TheMotivator;
            case "realm_buff_unit_production": return TitleType.TheDrillSergeant;

            case "realm_debuff_defense": return TitleType.TheTraitor;
            case "realm_debuff_health": return TitleType.TheInjured;
            case "realm_debuff_slow": return TitleType.TheSlow;
            case "realm_debuff_wasteful": return TitleType.TheWasteful;
            case "realm_debuff_weak": return TitleType.TheWeak;
            case "realm_debuff_simple": return TitleType.TheSimple;
            case "realm_debuff_feeble": return TitleType.TheFeeble;

        }
        throw new System.ArgumentException("Sub type [" + subtype + "] not mapped to a title type!");
    }

    /// <summary>
    /// Parses a structure subtype string. It is the inverse of GetStructureSubtype below, and the
    /// two must list the same 25 pairs. Most subtypes are the lower-case enum name, but several
    /// differ, such as "hostilecontainment" for Containment, "walls" for Wall and "war_room" for
    /// SituationRoom. An unknown string throws ArgumentException.
    /// </summary>
    public static StructureType GetStructureType(string subtype)
    {
        switch (subtype)
        {
            case "headquarters": { return StructureType.Headquarters; }
            case "oilrig": { return StructureType.OilRig; }
            case "hydroponicfarm": { return StructureType.HydroponicFarm; }
            case "alloyrefinery": { return StructureType.AlloyRefinery; }
            case "blackmarket": { return StructureType.BlackMarket; }
            case "supplydepot": { return StructureType.SupplyDepot; }
            case "barracks": { return StructureType.Barracks; }
            case "commandpost": { return StructureType.CommandPost; }
            case "satelliteuplink": { return StructureType.SatelliteUplink; }
            case "medicalbay": { return StructureType.MedicalBay; }
            case "factory": { return StructureType.Factory; }
            case "globalnetwork": { return StructureType.GlobalNetwork; }
            // The data name and the enum name differ here, so a search for one will not find the
            // other.
            case "hostilecontainment": { return StructureType.Containment; }
            case "researchlab": { return StructureType.ResearchLab; }
            case "engineering": { return StructureType.Engineering; }
            case "securitystation": { return StructureType.SecurityStation; }
            // The subtype is plural while the enum value is singular; GetStructureSubtype returns
            // the same plural form.
            case "walls": { return StructureType.Wall; }
            case "turret": { return StructureType.Turret; }
            case "airstrip": { return StructureType.Airstrip; }
            case "outpost_strategic": { return StructureType.StrategicOutpost; }
            case "outpost_harvest": { return StructureType.HarvestOutpost; }
            // SituationRoom is stored as "war_room", the same word used in its objective key
            // "objective_war_room".
            case "war_room": { return StructureType.SituationRoom; }
            case "shelter": { return StructureType.Shelter; }
            case "shardcondenser": { return StructureType.ShardCondenser; }
            case "hero_armory": { return StructureType.HeroArmory; }
        }
        throw new System.ArgumentException("Sub type [" + subtype + "] not mapped to a structure type!");
    }

    /// <summary>
    /// Extension method that gives the subtype string for a structure type. Passing the result to
    /// GetStructureType returns the original value for every listed case. A structure type with no
    /// case throws ArgumentException.
    /// </summary>
    public static string GetStructureSubtype(this StructureType structureType)
    {
        switch (structureType)
        {
            case StructureType.Headquarters: { return "headquarters"; }
            case StructureType.OilRig: { return "oilrig"; }
            case StructureType.HydroponicFarm: { return "hydroponicfarm"; }
            case StructureType.AlloyRefinery: { return "alloyrefinery"; }
            case StructureType.BlackMarket: { return "blackmarket"; }
            case StructureType.SupplyDepot: { return "supplydepot"; }
            case StructureType.Barracks: { return "barracks"; }
            case StructureType.CommandPost: { return "commandpost"; }
            case StructureType.SatelliteUplink: { return "satelliteuplink"; }
            case StructureType.MedicalBay: { return "medicalbay"; }
            case StructureType.Factory: { return "factory"; }
            case StructureType.GlobalNetwork: { return "globalnetwork"; }
            case StructureType.Containment: { return "hostilecontainment"; }
            case StructureType.ResearchLab: { return "researchlab"; }
            case StructureType.Engineering: { return "engineering"; }
            case StructureType.SecurityStation: { return "securitystation"; }
            case StructureType.Wall: { return "walls"; }
            case StructureType.Turret: { return "turret"; }
            case StructureType.Airstrip: { return "airstrip"; }
            case StructureType.StrategicOutpost: { return "outpost_strategic"; }
            case StructureType.HarvestOutpost: { return "outpost_harvest"; }
            case StructureType.SituationRoom: { return "war_room"; }
            case StructureType.Shelter: { return "shelter"; }
            case StructureType.ShardCondenser: { return "shardcondenser"; }
            case StructureType.HeroArmory: { return "hero_armory"; }
        }
        // Thrown for any structure type with no case, so adding an enum value requires a case here
        // and in GetStructureType.
        throw new System.ArgumentException("Structure type [" + structureType + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Returns the hero equipment slot key for a gear category, from "hero_slot1" for Helmet to
    /// "hero_slot4" for Boots. The result is the input expected by GetSlotPosition, GetGearNameType
    /// and GetMaterialRarityName. CraftingComponent and any other category with no case return
    /// null. GetGearSlot further down returns the same values.
    /// </summary>
    public static string GetGearComponentCategory(HeroArmoryCategoryType heroArmoryCategoryType)
    {
        switch (heroArmoryCategoryType)
        {
            case HeroArmoryCategoryType.Helmet:
                return "hero_slot1";


            case HeroArmoryCategoryType.Chest:
                return "hero_slot2";

            case HeroArmoryCategoryType.Weapon:
                return "hero_slot3";

            case HeroArmoryCategoryType.Boots:
                return "hero_slot4";
        }

        // Null is what CraftingComponent gets, since it has no equipment slot.
        return null;
    }

    /// <summary>
    /// Maps a shop category subtype string to ShopCategoryType. Any unknown string, null included,
    /// returns Other, so this method never throws.
    /// </summary>
    public static ShopCategoryType GetShopCategoryType(string subtype)
    {

        switch (subtype)
        {

            case "category_speedup": return ShopCategoryType.Speedup;
            case "category_heroxp": return ShopCategoryType.HeroXp;
            case "category_heroxpboosts": return ShopCategoryType.HeroXpBoosts;
            case "category_currencyitem": return ShopCategoryType.Currency;
            case "category_currencyboosts": return ShopCategoryType.CurrencyBoosts;
            case "category_shielditems": return ShopCategoryType.Shields;
            case "category_viptime": return ShopCategoryType.VipTime;
            case "category_vippoints": return ShopCategoryType.VipPoints;
            case "category_misc": return ShopCategoryType.Misc;
            case "category_teleports": return ShopCategoryType.Teleports;
            case "category_quest_refreshes": return ShopCategoryType.QuestResets;
            case "category_radarjamming": return ShopCategoryType.Radar;
            case "category_fake_army": return ShopCategoryType.FakeArmy;
            case "category_combatboosts": return ShopCategoryType.CombatBoosts;
            case "category_marchitems": return ShopCategoryType.MarchItems;
            case "category_gatheringbuffs": return ShopCategoryType.GatheringBuffs;
            case "category_coreupgrades": return ShopCategoryType.CoreUpgrades;
            case "category_chests": return ShopCategoryType.Chests;
            case "category_icon": return ShopCategoryType.Icon;
            case "category_rename": return ShopCategoryType.Rename;
            case "category_herorename": return ShopCategoryType.HeroRename;
            case "category_highspin": return ShopCategoryType.Highspin;
            case "category_reset": return ShopCategoryType.Reset;
            case "category_mov": return ShopCategoryType.Mov;
            case "category_recall": return ShopCategoryType.Recall;
            case "category_gear": return ShopCategoryType.Gear;
            case "category_craftingcomponents": return ShopCategoryType.Crafting;
            case "category_heroenergy": return ShopCategoryType.HeroEnergy;

        }
        // A fallback instead of an exception: every unrecognised category is reported as Other.
        return ShopCategoryType.Other;
    }

    /// <summary>
    /// Near inverse of GetShopCategoryType: gives the subtype string for a category. Other returns
    /// null through its own case. Categories with no case, such as HeroRename and HeroEnergy, also
    /// fall through to null, so a round trip through GetShopCategoryType works only for the listed
    /// categories.
    /// </summary>
    public static string GetItemCategory(ShopCategoryType shopCategoryType)
    {
        switch (shopCategoryType)
        {
            case ShopCategoryType.Speedup:
                return "category_speedup";
            case ShopCategoryType.HeroXp:
                return "category_heroxp";
            case ShopCategoryType.HeroXpBoosts:
                return "category_heroxpboosts";
            case ShopCategoryType.Currency:
                return "category_currencyitem";
            case ShopCategoryType.CurrencyBoosts:
                return "category_currencyboosts";
            case ShopCategoryType.Shields:
                return "category_shielditems";
            case ShopCategoryType.VipTime:
                return "category_viptime";
            case ShopCategoryType.VipPoints:
                return "category_vippoints";
            case ShopCategoryType.Misc:
                return "category_misc";
            case ShopCategoryType.Teleports:
                return "category_teleports";
            case ShopCategoryType.QuestResets:
                return "category_quest_refreshes";
            case ShopCategoryType.Radar:
                return "category_radarjamming";
            case ShopCategoryType.FakeArmy:
                return "category_fake_army";
            case ShopCategoryType.CombatBoosts:
                return "category_combatboosts";
            case ShopCategoryType.MarchItems:
                return "category_marchitems";
            case ShopCategoryType.GatheringBuffs:
                return "category_gatheringbuffs";
            case ShopCategoryType.CoreUpgrades:
                return "category_coreupgrades";
            case ShopCategoryType.Chests:
                return "category_chests";
            case ShopCategoryType.Icon:
                return "category_icon";
            case ShopCategoryType.Rename:
                return "category_rename";
            case ShopCategoryType.Mov:
                return "category_mov";
            case ShopCategoryType.Recall:
                return "category_recall";
            case ShopCategoryType.Highspin:
                return "category_highspin";
            case ShopCategoryType.Reset:
                return "category_reset";
            case ShopCategoryType.Gear:
                return "category_gear";
            case ShopCategoryType.Crafting:
                return "category_craftingcomponents";
            case ShopCategoryType.Other:
                // This explicit case gives the same null as the fall-through below. Other never
                // maps back to a string.
                return null;
        }

        return null;
    }


    /// <summary>
    /// Picks the shop category for an armory item. The four wearable slots all map to Gear, and
    /// CraftingComponent maps to Crafting. Anything else returns Other.
    /// </summary>
    public static ShopCategoryType GetShopType(HeroArmoryCategoryType gearType)
    {
        switch (gearType)
        {
            case HeroArmoryCategoryType.Helmet:
                return ShopCategoryType.Gear;
            case HeroArmoryCategoryType.Chest:
                return ShopCategoryType.Gear;
            case HeroArmoryCategoryType.Weapon:
                return ShopCategoryType.Gear;
            case HeroArmoryCategoryType.Boots:
                return ShopCategoryType.Gear;
            case HeroArmoryCategoryType.CraftingComponent:
                // Crafting components are sold under the Crafting category, not Gear.
                return ShopCategoryType.Crafting;

        }

        return ShopCategoryType.Other;
    }

    /// <summary>
    /// Icon sprite name for each structure type. A structure type with no case, such as the two
    /// outpost types, falls back to "structure_icon_plain" instead of failing.
    /// </summary>
    public static string GetBuildingSpriteName(StructureType structureType)
    {
        switch (structureType)
        {
            case StructureType.Containment:
                {
                    return "structure_icon_alien_containment";
                }
            case StructureType.AlloyRefinery:
                {
                    return "structure_icon_alloy_refinery";
                }
            case StructureType.Barracks:
                {
                    return "structure_icon_barracks";
                }
            case StructureType.CommandPost:
                {
                    return "structure_icon_command";
                }
            case StructureType.Factory:
                {
                    return "structure_icon_factory";
                }
            case StructureType.HydroponicFarm:
                {
                    return "structure_icon_farm";
                }
            case StructureType.Headquarters:
                {
                    return "structure_icon_headquarters";
                }
            case StructureType.BlackMarket:
                {
                    return "structure_icon_market";
                }
            case StructureType.MedicalBay:
                {
                    return "structure_icon_medical";
                }
            case StructureType.OilRig:
                {
                    return "structure_icon_oil";
                }
            case StructureType.ResearchLab:
                {
                    return "structure_icon_research";
                }
            case StructureType.SupplyDepot:
                {
                    return "structure_icon_supply";
                }
            case StructureType.SatelliteUplink:
                {
                    return "structure_icon_uplink";
                }
            case StructureType.Wall:
                {
                    return "structure_icon_wall";
                }
            case StructureType.Airstrip:
                {
                    return "structure_icon_airstrip";
                }
            case StructureType.Engineering:
                {
                    return "structure_icon_engineering";
                }
            case StructureType.GlobalNetwork:
                {
                    return "structure_icon_network";
                }
            case StructureType.SecurityStation:
                {
                    return "structure_icon_security";
                }
            case StructureType.Turret:
                {
                    return "structure_icon_tower";
                }
            case StructureType.SituationRoom:
                {
                    return "structure_icon_meeting";
                }
            case StructureType.Shelter:
                {
                    return "structure_icon_bunker";
                }
            case StructureType.ShardCondenser:
                {
                    return "structure_icon_shard";
                }
            case StructureType.HeroArmory:
                {
                    return "structure_icon_hero_armory";
                }
        }

        // The plain icon is shared by every structure type that has no icon of its own.
        return "structure_icon_plain";
    }

    /// <summary>
    /// Overview panel key for the five resource currencies only. Shards, CasinoChips, Alliance and
    /// any other value return string.Empty.
    /// </summary>
    public static string GetOverviewNameFromCurrencyType(CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.Alloy: { return "alloy_overview"; }
            case CurrencyType.Food: { return "food_overview"; }
            case CurrencyType.Neutronium: { return "neutronium_overview"; }
            case CurrencyType.Oil: { return "oil_overview"; }
            case CurrencyType.Tech: { return "tech_overview"; }
        }

        return string.Empty;
    }


    /// <summary>
    /// Overview panel key for each facility panel type. An unlisted panel type returns
    /// string.Empty.
    /// </summary>
    public static string GetFacilityOverviewName(OverviewPanelType panelType)
    {
        switch (panelType)
        {
            case OverviewPanelType.deployment: { return "deployment_overview"; }
            case OverviewPanelType.productionSpeed: { return "production_speed_overview"; }
            case OverviewPanelType.drone: { return "drone_overview"; }
            case OverviewPanelType.efficiency: { return "efficiency_overview"; }
            case OverviewPanelType.combat: { return "combat_overview"; }
            case OverviewPanelType.hero: { return "hero_overview"; }
            case OverviewPanelType.world: { return "world_overview"; }
        }

        return string.Empty;
    }

    /// <summary>
    /// Extension method that takes a currency key string. The key is parsed with the failure-flag
    /// GetCurrencyType, which reads only the last character, and the result is passed to the
    /// CurrencyType overload. On a parse failure null is returned at once, so the Shards
    /// placeholder never becomes the premium sprite.
    /// </summary>
    public static  string GetCurrencySpriteName(this string currencySubtype)
    {
        bool failed = false;
        // Passing an out bool binds this call to the lenient parser, not to the exact-match
        // GetCurrencyType(this string). "currency3" and any other string ending in 3 therefore
        // resolve the same way.
        CurrencyType crType = GetCurrencyType(currencySubtype, out failed);
        // A failure means the key could not be parsed. Returning here keeps the placeholder value
        // away from the sprite lookup.
        if (failed) { return null; }
        // crType is a CurrencyType, so this binds to the enum overload further down rather than
        // calling this method again.
        return GetCurrencySpriteName(crType);
    }

    /// <summary>
    /// Same flow as the string GetCurrencySpriteName, but it ends in
    /// GetCurrencyLargeSpriteName(CurrencyType), and it is not an extension method. CasinoChips and
    /// Alliance have no large sprite, so their keys yield null even when parsing succeeds.
    /// </summary>
    public static  string GetCurrencyLargeSpriteName(string currencySubtype)
    {
        bool failed = false;
        CurrencyType crType = GetCurrencyType(currencySubtype, out failed);
        // Same early null return as in the standard-size version, for the same reason.
        if (failed) { return null; }
        return GetCurrencyLargeSpriteName(crType);
    }

    /// <summary>
    /// Maps a resource structure subtype, using the same strings GetStructureType accepts, to that
    /// resource's sprite. Any other string returns null.
    /// </summary>
    public static string GetCurrencySpriteNameFromResourceName(string ResourceString)
    {
        switch (ResourceString)
        {
            case "oilrig":
                {
                    return "resource_oil";
                }
            case "blackmarket":
                {
                    return "resource_tech";
                }
            case "hydroponicfarm":
                {
                    return "resource_food";
                }
            case "alloyrefinery":
                {
                    return "resource_alloy";
                }
            case "engineering":
                {
                    // Engineering supplies neutronium in this mapping, as it does in
                    // GetCurrencyTypeByStructureType.
                    return "resource_neutronium";
                }
        }
        return null;
    }

    /// <summary>
    /// Matches currency keys with a leading "~". currency2 has no case, and neither does any key
    /// without the "~", so both return null.
    /// </summary>
    public static string GetCurrencySpriteNameFromCurrencyName(string CurrencyName)
    {
        switch (CurrencyName)
        {
            case "~currency1":
                {
                    return "currency_premium";
                }
            case "~currency3":
                {
                    return "resource_tech";
                }
            case "~currency4":
                {
                    return "resource_food";
                }
            case "~currency5":
                {
                    return "resource_oil";
                }
            case "~currency6":
                {
                    return "resource_alloy";
                }
            case "~currency7":
                {
                    return "resource_neutronium";
                }
            case "~currency8":
                {
                    return "currency_alliance";
                }
        }
        return null;
    }


    /// <summary>
    /// Sprite name for a carrier class; the strings are the same as those from GetCarrierSubtype.
    /// An unlisted type returns null.
    /// </summary>
    public static string GetCarrierSpriteName(CarrierType carrierType)
    {
        switch (carrierType)
        {
            case CarrierType.Cargo: { return "cargo"; }
            case CarrierType.Combat: { return "combat"; }
            case CarrierType.Contest: { return "contest"; }
            case CarrierType.Generic: { return "generic"; }
            case CarrierType.Speed: { return "speed"; }
        }

        return null;
    }


    /// <summary>
    /// Subtype string for a carrier type; the inverse of GetCarrierType for the five listed types.
    /// An unlisted type returns null.
    /// </summary>
    public static string GetCarrierSubtype(CarrierType carrierType)
    {
        switch (carrierType)
        {
            case CarrierType.Cargo: { return "cargo"; }
            case CarrierType.Combat: { return "combat"; }
            case CarrierType.Contest: { return "contest"; }
            case CarrierType.Generic: { return "generic"; }
            case CarrierType.Speed: { return "speed"; }
        }

        return null;
    }

    /// <summary>
    /// Parses a carrier subtype. Unknown or null strings fall back to Generic rather than throwing,
    /// so the result cannot tell "generic" apart from a bad value.
    /// </summary>
    public static CarrierType GetCarrierType(string subType)
    {
        switch (subType)
        {
            case "cargo":
                return CarrierType.Cargo;
            case "combat":
                return CarrierType.Combat;
            case "contest":
                return CarrierType.Contest;
            case "generic":
                return CarrierType.Generic;
            case "speed":
                return CarrierType.Speed;
        }
        // The fallback is the Generic class, the same value "generic" maps to.
        return CarrierType.Generic;
    }




    /// <summary>
    /// Battle report sprite for each result icon, large header banner and small banner, nine values
    /// in all. Any other value returns null.
    /// </summary>
    public static string GetCombatResultsSpriteName(CombatResultSprites combatResultSprites)
    {
        switch (combatResultSprites)
        {
            case CombatResultSprites.DefeatIcon: { return "notifications_battlereport_icon_defeat"; }
            case CombatResultSprites.DefeatBanner: { return "notifications_battlereport_header_defeat"; }
            case CombatResultSprites.DrawIcon: { return "notifications_battlereport_icon_draw"; }
            case CombatResultSprites.DrawBanner: { return "notifications_battlereport_header_draw"; }
            case CombatResultSprites.VictoryIcon: { return "notifications_battlereport_icon_victory"; }
            case CombatResultSprites.VictoryBanner: { return "notifications_battlereport_header_victory"; }
            case CombatResultSprites.SmallBannerDraw: { return "notifications_combat_banner_draw"; }
            case CombatResultSprites.SmallBannerDefeat: { return "notifications_combat_banner_defeat"; }
            case CombatResultSprites.SmallBannerVictory: { return "notifications_combat_banner_victory"; }
        }

        return null;
    }


    /// <summary>
    /// Battle log variant that covers only the three icon values. Banner values, which
    /// GetCombatResultsSpriteName does map, return null here.
    /// </summary>
    public static string GetNotificationResultsSpriteName(CombatResultSprites combatResultSprites)
    {
        switch (combatResultSprites)
        {
            case CombatResultSprites.DefeatIcon: { return "notifications_battlelog_icon_defeat"; }
            case CombatResultSprites.DrawIcon: { return "notifications_battlelog_icon_draw"; }
            case CombatResultSprites.VictoryIcon: { return "notifications_battlelog_icon_victory"; }
        }

        return null;
    }


    /// <summary>
    /// Flat sprites exist for the five resource currencies only. Every other currency type returns
    /// null.
    /// </summary>
    public static string GetCurrencySpriteFlatName(CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.Alloy: { return "resource_alloy_flat"; }
            case CurrencyType.Food: { return "resource_food_flat"; }
            case CurrencyType.Neutronium: { return "resource_neutronium_flat"; }
            case CurrencyType.Oil: { return "resource_oil_flat"; }
            case CurrencyType.Tech: { return "resource_tech_flat"; }
        }

        return null;
    }

    /// <summary>
    /// Standard sprite for each currency type. Shards uses "currency_premium", the same name
    /// GetCurrencySpriteNameFromCurrencyName returns for "~currency1". An unlisted value returns
    /// null.
    /// </summary>
    public static string GetCurrencySpriteName(CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.Alloy: { return "resource_alloy"; }
            case CurrencyType.CasinoChips: { return "currency_casino"; }
            case CurrencyType.Shards: { return "currency_premium"; }
            case CurrencyType.Food: { return "resource_food"; }
            case CurrencyType.Neutronium: { return "resource_neutronium"; }
            case CurrencyType.Alliance: { return "currency_alliance"; }
            case CurrencyType.Oil: { return "resource_oil"; }
            case CurrencyType.Tech: { return "resource_tech"; }
        }

        return null;
    }

    /// <summary>
    /// Parses an alliance cache subtype. Unknown or null strings throw ArgumentException.
    /// </summary>
    public static AllianceCacheType GetAllianceCacheType(string cacheSubtype)
    {
        switch (cacheSubtype)
        {
            case "basic_alliance_cache":
                return AllianceCacheType.Basic;
            case "bronze_alliance_cache":
                return AllianceCacheType.Bronze;
            case "silver_alliance_cache":
                return AllianceCacheType.Silver;
            case "gold_alliance_cache":
                return AllianceCacheType.Gold;
            case "platinum_alliance_cache":
                return AllianceCacheType.Platinum;
            case "aliens_minor_alliance_cache":
                return AllianceCacheType.MinorAllianceCache;
            case "aliens_regular_alliance_cache":
                return AllianceCacheType.RegularAllianceCache;
            case "aliens_epic_alliance_cache":
                return AllianceCacheType.EpicAllianceCache;
            case "events_regular_alliance":
                return AllianceCacheType.RegularEventsCache;
            case "events_epic_alliance":
                return AllianceCacheType.EpicEventsCache;
            case "festive_alliance":
                return AllianceCacheType.Festive;
            case "hunting_monster_alliance":
                return AllianceCacheType.InvaderCache;
        }
        // The subtype is joined directly to the message text with no separator, so the two run
        // together in the log.
        throw new ArgumentException(cacheSubtype + "Invalid Alliance Cache Subtype!");
    }

    /// <summary>
    /// Sprite name for each cache type. An unlisted type returns null.
    /// </summary>
    public static string GetAllianceCacheSpriteName(AllianceCacheType type)
    {
        switch (type)
        {
            case AllianceCacheType.Basic: return "alliancecache_basic";
            case AllianceCacheType.Bronze: return "alliancecache_bronze";
            case AllianceCacheType.Silver: return "alliancecache_silver";
            case AllianceCacheType.Gold: return "alliancecache_gold";
            case AllianceCacheType.Platinum: return "alliancecache_platinum";
            case AllianceCacheType.MinorAllianceCache: return "aliencache_small";
            case AllianceCacheType.RegularAllianceCache: return "aliencache_regular";
            case AllianceCacheType.EpicAllianceCache: return "aliencache_epic";
            case AllianceCacheType.RegularEventsCache: return "eventcache_regular";
            case AllianceCacheType.EpicEventsCache: return "eventcache_epic";
            case AllianceCacheType.Festive: return "alliancecache_christmas";
            case AllianceCacheType.InvaderCache: return "invadercache_components";
        }
        return null;
    }

    /// <summary>
    /// Large sprites exist for Shards and the five resources only. CasinoChips, Alliance and
    /// anything else return null.
    /// </summary>
    public static string GetCurrencyLargeSpriteName(CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.Alloy: { return "resource_alloy_large"; }
            case CurrencyType.Shards: { return "currency_premium_large"; }
            case CurrencyType.Food: { return "resource_food_large"; }
            case CurrencyType.Neutronium: { return "resource_neutronium_large"; }
            case CurrencyType.Oil: { return "resource_oil_large"; }
            case CurrencyType.Tech: { return "resource_tech_large"; }
        }

        return null;
    }

    /// <summary>
    /// Parses a research category subtype, "category1" to "category6". GetMissionCategoryType,
    /// GetObjectiveType and GetHeroSkillCategoryTypeFromSubtype reuse the same strings with other
    /// meanings, so the caller must already know which kind of category it holds. An unknown value
    /// throws ArgumentException.
    /// </summary>
    public static ResearchCategoryType GetResearchCategoryType(string subtype)
    {
        switch (subtype)
        {
            case "category1": { return ResearchCategoryType.Offensive; }
            case "category2": { return ResearchCategoryType.Defensive; }
            case "category3": { return ResearchCategoryType.Operations; }
            case "category4": { return ResearchCategoryType.Drone; }
            case "category5": { return ResearchCategoryType.Special; }
            case "category6": { return ResearchCategoryType.Specialized; }
        }
        // No space separates the prefix from the subtype, so the message reads "Research category"
        // followed directly by the value.
        throw new System.ArgumentException("Research category" + subtype + " not mapped to a type!");
    }

    /// <summary>
    /// Inverse of GetResearchCategoryType; the two must list the same six pairs. An unlisted type
    /// throws.
    /// </summary>
    public static string GetResearchCategorySubtype(ResearchCategoryType categoryType)
    {
        switch (categoryType)
        {
            case ResearchCategoryType.Offensive: { return "category1"; }
            case ResearchCategoryType.Defensive: { return "category2"; }
            case ResearchCategoryType.Operations: { return "category3"; }
            case ResearchCategoryType.Drone: { return "category4"; }
            case ResearchCategoryType.Special: { return "category5"; }
            case ResearchCategoryType.Specialized: { return "category6"; }
        }
        throw new System.ArgumentException("Research category" + categoryType + " not mapped to a type!");
    }

    /// <summary>
    /// Gives the data subtype for a research type. Most subtypes are the enum name with the
    /// underscores removed, but not all, so this mapping cannot be rebuilt by a string rule. Each
    /// case must match GetResearchType below. An unlisted type returns null.
    /// </summary>
    public static string GetResearchSubtype(ResearchType researchType)
    {
        switch (researchType)
        {
            case ResearchType.offensive_scouting: { return "offensivescouting"; }
            case ResearchType.offensive_troop_training: { return "offensivetrooptraining"; }
            case ResearchType.offensive_automated_factories: { return "offensiveautomatedfactories"; }
            case ResearchType.offensive_light_infantry_attack: { return "offensivelightinfantryattack"; }
            case ResearchType.offensive_heavy_infantry_attack: { return "offensiveheavyinfantryattack"; }
            case ResearchType.offensive_ground_vehicle_attack: { return "offensivegroundvehicleattack"; }
            case ResearchType.offensive_air_vehicle_attack: { return "offensiveairvehicleattack"; }
            case ResearchType.offensive_light_infantry_defense: { return "offensivelightinfantrydefense"; }
            case ResearchType.offensive_heavy_infantry_defense: { return "offensiveheavyinfantrydefense"; }
            case ResearchType.offensive_ground_vehicle_defense: { return "offensivegroundvehicledefense"; }
            case ResearchType.offensive_air_vehicle_defense: { return "offensiveairvehicledefense"; }
            case ResearchType.offensive_unlock_light_infantry_tier_2: { return "offensiveunlocklightinfantrytier2"; }
            case ResearchType.offensive_unlock_heavy_infantry_tier_2: { return "offensiveunlockheavyinfantrytier2"; }
            case ResearchType.offensive_unlock_ground_vehicle_tier_2: { return "offensiveunlockgroundvehicletier2"; }
            case ResearchType.offensive_unlock_air_vehicle_tier_2: { return "offensiveunlockairvehicletier2"; }
            case ResearchType.offensive_first_aid: { return "offensivefirstaid"; }
            case ResearchType.offensive_heavy_armor: { return "offensiveheavyarmor"; }
            case ResearchType.offensive_field_repairs: { return "offensivefieldrepairs"; }
            case ResearchType.offensive_redundant_systems: { return "offensiveredundantsystems"; }
            case ResearchType.offensive_unlock_light_infantry_tier_3: { return "offensiveunlocklightinfantrytier3"; }
            case ResearchType.offensive_unlock_heavy_infantry_tier_3: { return "offensiveunlockheavyinfantrytier3"; }
            case ResearchType.offensive_unlock_ground_vehicle_tier_3: { return "offensiveunlockgroundvehicletier3"; }
            case ResearchType.offensive_unlock_air_vehicle_tier_3: { return "offensiveunlockairvehicletier3"; }
            case ResearchType.offensive_deployment_tactics: { return "offensivedeploymenttactics"; }
            case ResearchType.offensive_reactive_armor: { return "offensivereactivearmor"; }
            case ResearchType.offensive_unlock_light_infantry_tier_4: { return "offensiveunlocklightinfantrytier4"; }
            case ResearchType.offensive_unlock_heavy_infantry_tier_4: { return "offensiveunlockheavyinfantrytier4"; }
            case ResearchType.offensive_unlock_ground_vehicle_tier_4: { return "offensiveunlockgroundvehicletier4"; }
            case ResearchType.offensive_unlock_air_vehicle_tier_4: { return "offensiveunlockairvehicletier4"; }
            case ResearchType.offensive_hero_troop_attack: { return "offensiveherotroopattack"; }
            case ResearchType.offensive_hero_troop_defense: { return "offensiveherotroopdefense"; }
            case ResearchType.defensive_turret_attack: { return "defensiveturretattack"; }
            case ResearchType.defensive_fortified_defenses: { return "defensivefortifieddefenses"; }
            case ResearchType.defensive_unlock_buckshot: { return "defensiveunlockbuckshot"; }
            // This subtype drops the word "unlock". So do armorpiercing, highexplosive, razorwire,
            // airburstrounds, antivehiclemines, combatdrone and the four later ammunition unlocks.
            // Buckshot, biogrenades, fraggrenades, caltrops and flaklaunchers keep it.
            case ResearchType.defensive_unlock_heavyammunition: { return "defensiveheavyammunition"; }
            case ResearchType.defensive_unlock_armorpiercingammunition: { return "defensivearmorpiercingammunition"; }
            case ResearchType.defensive_unlock_highexplosiveammunition: { return "defensivehighexplosiveammunition"; }
            // The salvaging subtypes keep an underscore before the step number, unlike other
            // numbered subtypes such as "dronecommand1".
            case ResearchType.defensive_defense_salvaging_1: { return "defensivedefensesalvaging_1"; }
            case ResearchType.defensive_unlock_biogrenades: { return "defensiveunlockbiogrenades"; }
            case ResearchType.defensive_unlock_fraggrenades: { return "defensiveunlockfraggrenades"; }
            case ResearchType.defensive_unlock_caltrops: { return "defensiveunlockcaltrops"; }
            case ResearchType.defensive_unlock_flaklaunchers: { return "defensiveunlockflaklaunchers"; }
            case ResearchType.defensive_defense_strategist: { return "defensivedefensestrategist"; }
            case ResearchType.defensive_reinforced_fortifications: { return "defensivereinforcedfortifications"; }
            case ResearchType.defensive_defense_salvaging_2: { return "defensivedefensesalvaging_2"; }
            case ResearchType.defensive_unlock_razorwire: { return "defensiverazorwire"; }
            case ResearchType.defensive_unlock_airburstrounds: { return "defensiveairburstrounds"; }
            case ResearchType.defensive_unlock_antivehiclemines: { return "defensiveantivehiclemines"; }
            case ResearchType.defensive_unlock_combatdrone: { return "defensivecombatdrone"; }
            case ResearchType.defensive_defense_salvaging_3: { return "defensivedefensesalvaging_3"; }
            case ResearchType.defensive_unlock_phosporus_ammunition: { return "defensivephosporusammunition"; }
            case ResearchType.defensive_unlock_laser_ammunition: { return "defensivelaserammunition"; }
            case ResearchType.defensive_unlock_high_velocity_ammunition: { return "defensivehighvelocityammunition"; }
            case ResearchType.defensive_unlock_electromagnetic_pulse_ammunition: { return "defensiveelectromagneticpulseammunition"; }
            case ResearchType.defensive_defense_salvaging_4: { return "defensivedefensesalvaging_4"; }
            case ResearchType.operations_research_knowledge: { return "operationsresearchknowledge"; }
            case ResearchType.operations_construction: { return "operationsconstruction"; }
            case ResearchType.operations_construction_knowledge: { return "operationsconstructionknowledge"; }
            case ResearchType.operations_research: { return "operationsresearch"; }
            case ResearchType.operations_defensive_coordination: { return "operationsdefensivecoordination"; }
            case ResearchType.operations_defensive_production: { return "operationsdefensiveproduction"; }
            case ResearchType.operations_unlock_outpost_depot_1: { return "operationsunlockoutpostdepot1"; }
            case ResearchType.operations_tech_production: { return "operationstechproduction"; }
            case ResearchType.operations_food_production: { return "operationsfoodproduction"; }
            case ResearchType.operations_unlock_deployment_slot_1: { return "operationsunlockdeploymentslot1"; }
            case ResearchType.operations_alloy_production: { return "operationsalloyproduction"; }
            case ResearchType.operations_oil_production: { return "operationsoilproduction"; }
            case ResearchType.operations_resource_knowledge: { return "operationsresourceknowledge"; }
            case ResearchType.operations_infantry_knowledge: { return "operationsinfantryknowledge"; }
            case ResearchType.operations_factory_knowledge: { return "operationsfactoryknowledge"; }
            case ResearchType.operations_unlock_outpost_depot_2: { return "operationsunlockoutpostdepot2"; }
            case ResearchType.operations_medical_efficiency: { return "operationsmedicalefficiency"; }
            case ResearchType.operations_alien_extractions: { return "operationsalienextractions"; }
            case ResearchType.operations_troop_load: { return "operationstroopload"; }
            case ResearchType.operations_hero_facility_attack: { return "operationsherofacilityattack"; }
            case ResearchType.operations_hero_facility_defense: { return "operationsherofacilitydefense"; }
            case ResearchType.operations_unlock_outpost_depot_3: { return "operationsunlockoutpostdepot3"; }
            case ResearchType.operations_gathering_speed: { return "operationsgatheringspeed"; }
            case ResearchType.operations_outpost_knowledge: { return "operationsoutpostknowledge"; }
            case ResearchType.operations_unlock_deployment_slot_2: { return "operationsunlockdeploymentslot2"; }
            case ResearchType.operations_outpost_production: { return "operationsoutpostproduction"; }
            case ResearchType.operations_offensive_coordination: { return "operationsoffensivecoordination"; }
            case ResearchType.operations_unlock_deployment_slot_3: { return "operationsunlockdeploymentslot3"; }
            case ResearchType.drone_command_1: { return "dronecommand1"; }
            case ResearchType.drone_command_2: { return "dronecommand2"; }
            case ResearchType.drone_command_3: { return "dronecommand3"; }
            case ResearchType.drone_command_4: { return "dronecommand4"; }
            case ResearchType.drone_command_5: { return "dronecommand5"; }
            case ResearchType.drone_command_6: { return "dronecommand6"; }
            case ResearchType.drone_power_cell_1: { return "dronepowercell1"; }
            case ResearchType.drone_power_cell_2: { return "dronepowercell2"; }
            case ResearchType.drone_shard_detector: { return "dronesharddetector"; }
            case ResearchType.drone_scanners_1: { return "dronescanners1"; }
            case ResearchType.drone_scanners_2: { return "dronescanners2"; }
            case ResearchType.drone_scanners_3: { return "dronescanners3"; }
            case ResearchType.drone_weapons_mk1: { return "droneweaponsmk1"; }
            case ResearchType.drone_weapons_mk2: { return "droneweaponsmk2"; }
            case ResearchType.drone_weapons_mk3: { return "droneweaponsmk3"; }
            case ResearchType.drone_support_1: { return "dronesupport1"; }
            case ResearchType.drone_support_2: { return "dronesupport2"; }
            case ResearchType.drone_support_3: { return "dronesupport3"; }
            case ResearchType.drone_advanced_capabilities: { return "droneadvancedcapabilities"; }
            case ResearchType.drone_experimental_capabilities: { return "droneexperimentalcapabilities"; }
            case ResearchType.special_barracks_efficiency_1: { return "specialbarracksefficiency1"; }
            case ResearchType.special_factory_efficiency_1: { return "specialfactoryefficiency1"; }
            case ResearchType.special_defense_efficiency_1: { return "specialdefenseefficiency1"; }
            case ResearchType.special_deployment_speed_1: { return "specialdeploymentspeed1"; }
            case ResearchType.special_deployment_size_1: { return "specialdeploymentsize1"; }
            case ResearchType.special_barracks_efficiency_2: { return "specialbarracksefficiency2"; }
            case ResearchType.special_factory_efficiency_2: { return "specialfactoryefficiency2"; }
            case ResearchType.special_defense_efficiency_2: { return "specialdefenseefficiency2"; }
            case ResearchType.special_trade_tax_reduction: { return "specialtradetaxreduction"; }
            case ResearchType.special_trade_capacity_increase: { return "specialtradecapacityincrease"; }
            case ResearchType.special_resource_generation: { return "specialresourcegeneration"; }
            case ResearchType.special_barracks_efficiency_3: { return "specialbarracksefficiency3"; }
            case ResearchType.special_factory_efficiency_3: { return "specialfactoryefficiency3"; }
            case ResearchType.special_defense_efficiency_3: { return "specialdefenseefficiency3"; }
            case ResearchType.special_troop_training_capacity: { return "specialtrooptrainingcapacity"; }
            case ResearchType.special_production_capacity: { return "specialproductioncapacity"; }
            case ResearchType.special_reinforcement_capacity: { return "specialreinforcementcapacity"; }
            case ResearchType.special_deployment_speed_2: { return "specialdeploymentspeed2"; }
            case ResearchType.special_deployment_size_2: { return "specialdeploymentsize2"; }
            case ResearchType.special_barracks_efficiency_4: { return "specialbarracksefficiency4"; }
            case ResearchType.special_factory_efficiency_4: { return "specialfactoryefficiency4"; }
            case ResearchType.special_defense_efficiency_4: { return "specialdefenseefficiency4"; }
            case ResearchType.efficiency_scan_range: { return "efficiencyscanrange"; }
            case ResearchType.efficiency_alliance_help: { return "efficiencyalliancehelp"; }
            case ResearchType.efficiency_rally_capacity: { return "efficiencyrallycapacity"; }
            case ResearchType.efficiency_rally_speed: { return "efficiencyrallyspeed"; }
            case ResearchType.specialized_prototype_attack: { return "specializedprototypeattack"; }
            case ResearchType.specialized_prototype_defense: { return "specializedprototypedefense"; }
            case ResearchType.specialized_prototype_health: { return "specializedprototypehealth"; }
            case ResearchType.specialized_mech_attack: { return "specializedmechattack"; }
            case ResearchType.specialized_mech_defense: { return "specializedmechdefense"; }
            case ResearchType.specialized_mech_health: { return "specializedmechhealth"; }
            case ResearchType.specialized_alien_attack: { return "specializedalienattack"; }
            case ResearchType.specialized_alien_defense: { return "specializedaliendefense"; }
            case ResearchType.specialized_alien_health: { return "specializedalienhealth"; }
        }

        // Unlisted research types return null here, while GetResearchType in the other direction
        // throws.
        return null;
    }

    /// <summary>
    /// Parses an attribute name subtype. An unknown string throws ArgumentException.
    /// </summary>
    public static AttributeNameTypes GetAttributeNameType(string subtype)
    {
        switch (subtype)
        {
            case "attack": { return AttributeNameTypes.Attack; }
            case "monster_attack": { return AttributeNameTypes.MonsterAttack; }
            case "defense": { return AttributeNameTypes.Defense; }
            case "health": { return AttributeNameTypes.Health; }
            case "speed": { return AttributeNameTypes.Speed; }
            case "load": { return AttributeNameTypes.Load; }
        }
        throw new System.ArgumentException("Attribute name [" + subtype + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Extension method that parses a research subtype string. It is the inverse of
    /// GetResearchSubtype, with the same irregular strings, so the two must change together. Unlike
    /// GetResearchSubtype, which returns null for unknown input, this throws ArgumentException, and
    /// GetResearchStructureType passes that exception on.
    /// </summary>
    public static ResearchType GetResearchType(this string subtype)
    {
        switch (subtype)
        {
            case "offensivescouting": { return ResearchType.offensive_scouting; }

            case "offensivetrooptraining": { return ResearchType.offensive_troop_training; }
            case "offensiveautomatedfactories": { return ResearchType.offensive_automated_factories; }
            case "offensivelightinfantryattack": { return ResearchType.offensive_light_infantry_attack; }
            case "offensiveheavyinfantryattack": { return ResearchType.offensive_heavy_infantry_attack; }
            case "offensivegroundvehicleattack": { return ResearchType.offensive_ground_vehicle_attack; }
            case "offensiveairvehicleattack": { return ResearchType.offensive_air_vehicle_attack; }
            case "offensivelightinfantrydefense": { return ResearchType.offensive_light_infantry_defense; }
            case "offensiveheavyinfantrydefense": { return ResearchType.offensive_heavy_infantry_defense; }
            case "offensivegroundvehicledefense": { return ResearchType.offensive_ground_vehicle_defense; }
            case "offensiveairvehicledefense": { return ResearchType.offensive_air_vehicle_defense; }
            case "offensiveunlocklightinfantrytier2": { return ResearchType.offensive_unlock_light_infantry_tier_2; }
            case "offensiveunlockheavyinfantrytier2": { return ResearchType.offensive_unlock_heavy_infantry_tier_2; }
            case "offensiveunlockgroundvehicletier2": { return ResearchType.offensive_unlock_ground_vehicle_tier_2; }
            case "offensiveunlockairvehicletier2": { return ResearchType.offensive_unlock_air_vehicle_tier_2; }
            case "offensivefirstaid": { return ResearchType.offensive_first_aid; }
            case "offensiveheavyarmor": { return ResearchType.offensive_heavy_armor; }
            case "offensivefieldrepairs": { return ResearchType.offensive_field_repairs; }
            case "offensiveredundantsystems": { return ResearchType.offensive_redundant_systems; }
            case "offensiveunlocklightinfantrytier3": { return ResearchType.offensive_unlock_light_infantry_tier_3; }
            case "offensiveunlockheavyinfantrytier3": { return ResearchType.offensive_unlock_heavy_infantry_tier_3; }
            case "offensiveunlockgroundvehicletier3": { return ResearchType.offensive_unlock_ground_vehicle_tier_3; }
            case "offensiveunlockairvehicletier3": { return ResearchType.offensive_unlock_air_vehicle_tier_3; }
            case "offensivedeploymenttactics": { return ResearchType.offensive_deployment_tactics; }
            case "offensivereactivearmor": { return ResearchType.offensive_reactive_armor; }
            case "offensiveunlocklightinfantrytier4": { return ResearchType.offensive_unlock_light_infantry_tier_4; }
            case "offensiveunlockheavyinfantrytier4": { return ResearchType.offensive_unlock_heavy_infantry_tier_4; }
            case "offensiveunlockgroundvehicletier4": { return ResearchType.offensive_unlock_ground_vehicle_tier_4; }
            case "offensiveunlockairvehicletier4": { return ResearchType.offensive_unlock_air_vehicle_tier_4; }
            case "offensiveherotroopattack": { return ResearchType.offensive_hero_troop_attack; }
            case "offensiveherotroopdefense": { return ResearchType.offensive_hero_troop_defense; }

            case "defensiveturretattack": { return ResearchType.defensive_turret_attack; }

            case "defensivefortifieddefenses": { return ResearchType.defensive_fortified_defenses; }
            case "defensiveunlockbuckshot": { return ResearchType.defensive_unlock_buckshot; }
            case "defensiveheavyammunition": { return ResearchType.defensive_unlock_heavyammunition; }
            case "defensivearmorpiercingammunition": { return ResearchType.defensive_unlock_armorpiercingammunition; }
            case "defensivehighexplosiveammunition": { return ResearchType.defensive_unlock_highexplosiveammunition; }
            case "defensivedefensesalvaging_1": { return ResearchType.defensive_defense_salvaging_1; }
            case "defensiveunlockbiogrenades": { return ResearchType.defensive_unlock_biogrenades; }
            case "defensiveunlockfraggrenades": { return ResearchType.defensive_unlock_fraggrenades; }
            case "defensiveunlockcaltrops": { return ResearchType.defensive_unlock_caltrops; }
            case "defensiveunlockflaklaunchers": { return ResearchType.defensive_unlock_flaklaunchers; }
            case "defensivedefensestrategist": { return ResearchType.defensive_defense_strategist; }
            case "defensivereinforcedfortifications": { return ResearchType.defensive_reinforced_fortifications; }
            case "defensivedefensesalvaging_2": { return ResearchType.defensive_defense_salvaging_2; }
            case "defensiverazorwire": { return ResearchType.defensive_unlock_razorwire; }
            case "defensiveairburstrounds": { return ResearchType.defensive_unlock_airburstrounds; }
            case "defensiveantivehiclemines": { return ResearchType.defensive_unlock_antivehiclemines; }
            case "defensivecombatdrone": { return ResearchType.defensive_unlock_combatdrone; }
            case "defensivedefensesalvaging_3": { return ResearchType.defensive_defense_salvaging_3; }
            case "defensivephosporusammunition": { return ResearchType.defensive_unlock_phosporus_ammunition; }
            case "defensivelaserammunition": { return ResearchType.defensive_unlock_laser_ammunition; }
            case "defensivehighvelocityammunition": { return ResearchType.defensive_unlock_high_velocity_ammunition; }
            case "defensiveelectromagneticpulseammunition": { return ResearchType.defensive_unlock_electromagnetic_pulse_ammunition; }
            case "defensivedefensesalvaging_4": { return ResearchType.defensive_defense_salvaging_4; }


            case "operationsresearchknowledge": { return ResearchType.operations_research_knowledge; }
            case "operationsconstruction": { return ResearchType.operations_construction; }
            case "operationsconstructionknowledge": { return ResearchType.operations_construction_knowledge; }
            case "operationsresearch": { return ResearchType.operations_research; }
            case "operationsdefensivecoordination": { return ResearchType.operations_defensive_coordination; }
            case "operationsdefensiveproduction": { return ResearchType.operations_defensive_production; }
            case "operationsunlockoutpostdepot1": { return ResearchType.operations_unlock_outpost_depot_1; }
            case "operationstechproduction": { return ResearchType.operations_tech_production; }
            case "operationsfoodproduction": { return ResearchType.operations_food_production; }
            case "operationsunlockdeploymentslot1": { return ResearchType.operations_unlock_deployment_slot_1; }
            case "operationsalloyproduction": { return ResearchType.operations_alloy_production; }
            case "operationsoilproduction": { return ResearchType.operations_oil_production; }
            case "operationsresourceknowledge": { return ResearchType.operations_resource_knowledge; }
            case "operationsinfantryknowledge": { return ResearchType.operations_infantry_knowledge; }
            case "operationsfactoryknowledge": { return ResearchType.operations_factory_knowledge; }
            case "operationsunlockoutpostdepot2": { return ResearchType.operations_unlock_outpost_depot_2; }
            case "operationsmedicalefficiency": { return ResearchType.operations_medical_efficiency; }
            case "operationsalienextractions": { return ResearchType.operations_alien_extractions; }
            case "operationstroopload": { return ResearchType.operations_troop_load; }
            case "operationsherofacilityattack": { return ResearchType.operations_hero_facility_attack; }
            case "operationsherofacilitydefense": { return ResearchType.operations_hero_facility_defense; }
            case "operationsunlockoutpostdepot3": { return ResearchType.operations_unlock_outpost_depot_3; }
            case "operationsgatheringspeed": { return ResearchType.operations_gathering_speed; }
            case "operationsoutpostknowledge": { return ResearchType.operations_outpost_knowledge; }
            case "operationsunlockdeploymentslot2": { return ResearchType.operations_unlock_deployment_slot_2; }
            case "operationsoutpostproduction": { return ResearchType.operations_outpost_production; }
            case "operationsoffensivecoordination": { return ResearchType.operations_offensive_coordination; }
            case "operationsunlockdeploymentslot3": { return ResearchType.operations_unlock_deployment_slot_3; }

            case "dronecommand1": { return ResearchType.drone_command_1; }
            case "dronecommand2": { return ResearchType.drone_command_2; }
            case "dronecommand3": { return ResearchType.drone_command_3; }
            case "dronecommand4": { return ResearchType.drone_command_4; }
            case "dronecommand5": { return ResearchType.drone_command_5; }
            case "dronecommand6": { return ResearchType.drone_command_6; }
            case "dronepowercell1": { return ResearchType.drone_power_cell_1; }
            case "dronepowercell2": { return ResearchType.drone_power_cell_2; }
            case "dronesharddetector": { return ResearchType.drone_shard_detector; }
            case "dronescanners1": { return ResearchType.drone_scanners_1; }
            case "dronescanners2": { return ResearchType.drone_scanners_2; }
            case "dronescanners3": { return ResearchType.drone_scanners_3; }
            case "droneweaponsmk1": { return ResearchType.drone_weapons_mk1; }
            case "droneweaponsmk2": { return ResearchType.drone_weapons_mk2; }
            case "droneweaponsmk3": { return ResearchType.drone_weapons_mk3; }
            case "dronesupport1": { return ResearchType.drone_support_1; }
            case "dronesupport2": { return ResearchType.drone_support_2; }
            case "dronesupport3": { return ResearchType.drone_support_3; }
            case "droneadvancedcapabilities": { return ResearchType.drone_advanced_capabilities; }
            case "droneexperimentalcapabilities": { return ResearchType.drone_experimental_capabilities; }

            case "specialbarracksefficiency1": { return ResearchType.special_barracks_efficiency_1; }
            case "specialfactoryefficiency1": { return ResearchType.special_factory_efficiency_1; }
            case "specialdefenseefficiency1": { return ResearchType.special_defense_efficiency_1; }
            case "specialdeploymentspeed1": { return ResearchType.special_deployment_speed_1; }
            case "specialdeploymentsize1": { return ResearchType.special_deployment_size_1; }
            case "specialbarracksefficiency2": { return ResearchType.special_barracks_efficiency_2; }
            case "specialfactoryefficiency2": { return ResearchType.special_factory_efficiency_2; }
            case "specialdefenseefficiency2": { return ResearchType.special_defense_efficiency_2; }
            case "specialtradetaxreduction": { return ResearchType.special_trade_tax_reduction; }
            case "specialtradecapacityincrease": { return ResearchType.special_trade_capacity_increase; }
            case "specialresourcegeneration": { return ResearchType.special_resource_generation; }
            case "specialbarracksefficiency3": { return ResearchType.special_barracks_efficiency_3; }
            case "specialfactoryefficiency3": { return ResearchType.special_factory_efficiency_3; }
            case "specialdefenseefficiency3": { return ResearchType.special_defense_efficiency_3; }
            case "specialtrooptrainingcapacity": { return ResearchType.special_troop_training_capacity; }
            case "specialproductioncapacity": { return ResearchType.special_production_capacity; }
            case "specialreinforcementcapacity": { return ResearchType.special_reinforcement_capacity; }
            case "specialdeploymentspeed2": { return ResearchType.special_deployment_speed_2; }
            case "specialdeploymentsize2": { return ResearchType.special_deployment_size_2; }
            case "specialbarracksefficiency4": { return ResearchType.special_barracks_efficiency_4; }
            case "specialfactoryefficiency4": { return ResearchType.special_factory_efficiency_4; }
            case "specialdefenseefficiency4": { return ResearchType.special_defense_efficiency_4; }
            case "efficiencyrallyspeed": { return ResearchType.efficiency_rally_speed; }
            case "efficiencyrallycapacity": { return ResearchType.efficiency_rally_capacity; }
            case "efficiencyalliancehelp": { return ResearchType.efficiency_alliance_help; }
            case "efficiencyscanrange": { return ResearchType.efficiency_scan_range; }
            case "specializedprototypeattack": { return ResearchType.specialized_prototype_attack; }
            case "specializedprototypedefense": { return ResearchType.specialized_prototype_defense; }
            case "specializedprototypehealth": { return ResearchType.specialized_prototype_health; }
            case "specializedmechattack": { return ResearchType.specialized_mech_attack; }
            case "specializedmechdefense": { return ResearchType.specialized_mech_defense; }
            case "specializedmechhealth": { return ResearchType.specialized_mech_health; }
            case "specializedalienattack": { return ResearchType.specialized_alien_attack; }
            case "specializedaliendefense": { return ResearchType.specialized_alien_defense; }
            case "specializedalienhealth": { return ResearchType.specialized_alien_health; }
        }

        // GetResearchStructureType does not catch this, so an unknown subtype there fails with
        // this message.
        throw new System.ArgumentException("Research type [" + subtype + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Finds the structure a research unlock applies to. The subtype is parsed by GetResearchType
    /// first, so an unknown subtype throws before the switch runs. Infantry tier unlocks give
    /// Barracks, vehicle tier unlocks give Factory and defense unlocks give Wall. Every other
    /// research keeps the Headquarters default. Example: "offensiveunlockairvehicletier3" parses to
    /// offensive_unlock_air_vehicle_tier_3 and returns Factory.
    /// </summary>
    public static StructureType GetResearchStructureType(string subtype)
    {
        ResearchType researchType = GetResearchType(subtype);
        // Default for every research type that no case below changes.
        StructureType structure = StructureType.Headquarters;

        // Only unlock research has cases. Upgrades such as attack bonuses or salvaging fall
        // through and keep Headquarters.
        switch (researchType)
        {
            case ResearchType.offensive_unlock_light_infantry_tier_2:
            case ResearchType.offensive_unlock_heavy_infantry_tier_2:
            case ResearchType.offensive_unlock_light_infantry_tier_3:
            case ResearchType.offensive_unlock_heavy_infantry_tier_3:
            case ResearchType.offensive_unlock_light_infantry_tier_4:
            case ResearchType.offensive_unlock_heavy_infantry_tier_4:
                {
                    structure = StructureType.Barracks;
                    break;
                }
            case ResearchType.offensive_unlock_ground_vehicle_tier_2:
            case ResearchType.offensive_unlock_air_vehicle_tier_2:
            case ResearchType.offensive_unlock_ground_vehicle_tier_3:
            case ResearchType.offensive_unlock_air_vehicle_tier_3:
            case ResearchType.offensive_unlock_ground_vehicle_tier_4:
            case ResearchType.offensive_unlock_air_vehicle_tier_4:
                {
                    structure = StructureType.Factory;
                    break;
                }
            case ResearchType.defensive_unlock_buckshot:
            case ResearchType.defensive_unlock_heavyammunition:
            case ResearchType.defensive_unlock_armorpiercingammunition:
            case ResearchType.defensive_unlock_highexplosiveammunition:
            case ResearchType.defensive_unlock_biogrenades:
            case ResearchType.defensive_unlock_fraggrenades:
            case ResearchType.defensive_unlock_caltrops:
            case ResearchType.defensive_unlock_flaklaunchers:
            case ResearchType.defensive_unlock_razorwire:
            case ResearchType.defensive_unlock_airburstrounds:
            case ResearchType.defensive_unlock_antivehiclemines:
            case ResearchType.defensive_unlock_combatdrone:
            case ResearchType.defensive_unlock_phosporus_ammunition:
            case ResearchType.defensive_unlock_laser_ammunition:
            case ResearchType.defensive_unlock_high_velocity_ammunition:
            case ResearchType.defensive_unlock_electromagnetic_pulse_ammunition:
                {
                    structure = StructureType.Wall;
                    break;
                }
        }

        // A single return after the switch, so each case sets the variable and breaks instead of
        // returning.
        return structure;
    }


    /// <summary>
    /// Gives the data subtype for a hero skill. Most are "hero_skill_" plus the enum name, but a
    /// few are renamed, so the mapping cannot be generated from names. An unlisted skill returns
    /// null.
    /// </summary>
    public static string GetHeroSkillSubtype(HeroSkillType heroSkillType)
    {
        switch (heroSkillType)
        {
            case HeroSkillType.troop_production_1: { return "hero_skill_troop_production_1"; }
            case HeroSkillType.food_production_1: { return "hero_skill_food_production_1"; }
            case HeroSkillType.alloy_production_1: { return "hero_skill_alloy_production_1"; }
            case HeroSkillType.oil_production_1: { return "hero_skill_oil_production_1"; }
            case HeroSkillType.tech_production_1: { return "hero_skill_tech_production_1"; }
            case HeroSkillType.neutronium_production_1: { return "hero_skill_neutronium_production_1"; }
            case HeroSkillType.food_production_2: { return "hero_skill_food_production_2"; }
            case HeroSkillType.oil_production_2: { return "hero_skill_oil_production_2"; }
            case HeroSkillType.alloy_production_2: { return "hero_skill_alloy_production_2"; }
            case HeroSkillType.tech_production_2: { return "hero_skill_tech_production_2"; }
            case HeroSkillType.neutronium_production_2: { return "hero_skill_neutronium_production_2"; }
            case HeroSkillType.food_production_3: { return "hero_skill_food_production_3"; }
            case HeroSkillType.alloy_production_3: { return "hero_skill_alloy_production_3"; }
            case HeroSkillType.oil_production_3: { return "hero_skill_oil_production_3"; }
            case HeroSkillType.tech_production_3: { return "hero_skill_tech_production_3"; }
            case HeroSkillType.neutronium_production_3: { return "hero_skill_neutronium_production_3"; }
            case HeroSkillType.construction_1: { return "hero_skill_construction_1"; }
            case HeroSkillType.research_1: { return "hero_skill_research_1"; }
            case HeroSkillType.gatherer_1: { return "hero_skill_gatherer_1"; }
            case HeroSkillType.gathering_loot: { return "hero_skill_gathering_loot"; }
            case HeroSkillType.construction_2: { return "hero_skill_construction_2"; }
            case HeroSkillType.research_2: { return "hero_skill_research_2"; }
            case HeroSkillType.gatherer_2: { return "hero_skill_gatherer_2"; }
            case HeroSkillType.factory_production_1: { return "hero_skill_factory_production_1"; }
            case HeroSkillType.light_infantry_attack_1: { return "hero_skill_light_infantry_attack_1"; }
            case HeroSkillType.heavy_infantry_attack_1: { return "hero_skill_heavy_infantry_attack_1"; }
            case HeroSkillType.ground_vehicle_attack_1: { return "hero_skill_ground_vehicle_attack_1"; }
            case HeroSkillType.air_vehicle_attack_1: { return "hero_skill_air_vehicle_attack_1"; }
            case HeroSkillType.infantry_defense_1: { return "hero_skill_infantry_defense_1"; }
            case HeroSkillType.vehicle_defense_1: { return "hero_skill_vehicle_defense_1"; }
            case HeroSkillType.defense_production_1: { return "hero_skill_defense_production_1"; }
            case HeroSkillType.defense_effectiveness_1: { return "hero_skill_defense_effectiveness_1"; }
            case HeroSkillType.combat_veteran: { return "hero_skill_combat_veteran"; }
            case HeroSkillType.troop_production_2: { return "hero_skill_troop_production_2"; }
            case HeroSkillType.factory_production_2: { return "hero_skill_factory_production_2"; }
            case HeroSkillType.light_infantry_attack_2: { return "hero_skill_light_infantry_attack_2"; }
            case HeroSkillType.ground_vehicle_attack_2: { return "hero_skill_ground_vehicle_attack_2"; }
            case HeroSkillType.heavy_infantry_attack_2: { return "hero_skill_heavy_infantry_attack_2"; }
            case HeroSkillType.air_vehicle_attack_2: { return "hero_skill_air_vehicle_attack_2"; }
            case HeroSkillType.defense_production_2: { return "hero_skill_defense_production_2"; }
            case HeroSkillType.infantry_defense_2: { return "hero_skill_infantry_defense_2"; }
            case HeroSkillType.vehicle_defense_2: { return "hero_skill_vehicle_defense_2"; }
            case HeroSkillType.defense_effectiveness_2: { return "hero_skill_defense_effectiveness_2"; }
            case HeroSkillType.determination: { return "hero_skill_determination"; }
            case HeroSkillType.energy_restoration_1: { return "hero_skill_energy_restoration_1"; }
            case HeroSkillType.energy_restoration_2: { return "hero_skill_energy_restoration_2"; }
            // The subtype name differs from the enum name here.
            case HeroSkillType.effortless_victory: { return "hero_skill_bonus_energy"; }
            case HeroSkillType.energy_usage_1: { return "hero_skill_energy_usage_1"; }
            case HeroSkillType.energy_usage_2: { return "hero_skill_energy_usage_2"; }
            case HeroSkillType.energy_usage_3: { return "hero_skill_energy_usage_3"; }
            case HeroSkillType.speed_1: { return "hero_skill_speed_1"; }
            case HeroSkillType.speed_2: { return "hero_skill_speed_2"; }
            case HeroSkillType.attack_1: { return "hero_skill_attack_1"; }
            case HeroSkillType.attack_2: { return "hero_skill_attack_2"; }
            // The energy_total steps are stored as "max_energy" subtypes.
            case HeroSkillType.energy_total_1: { return "hero_skill_max_energy_1"; }
            case HeroSkillType.energy_total_2: { return "hero_skill_max_energy_2"; }
            case HeroSkillType.energy_total_3: { return "hero_skill_max_energy_3"; }
            case HeroSkillType.sustained_attack_1: { return "hero_skill_sustained_attack_1"; }
            case HeroSkillType.sustained_attack_2: { return "hero_skill_sustained_attack_2"; }
            // The spoils_of_war steps are stored as "loot_chance_increase" subtypes.
            case HeroSkillType.spoils_of_war_1: { return "hero_skill_loot_chance_increase_1"; }
            case HeroSkillType.spoils_of_war_2: { return "hero_skill_loot_chance_increase_2"; }
        }
        return null;
    }

    /// <summary>
    /// Lower-case name for the five resources and Alliance. Shards, CasinoChips and anything else
    /// throw ArgumentException instead of returning null.
    /// </summary>
    public static string GetCurrencyString(CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.Alloy: return "alloy";
            case CurrencyType.Food: return "food";
            case CurrencyType.Alliance: return "alliance";
            case CurrencyType.Neutronium: return "neutronium";
            case CurrencyType.Oil: return "oil";
            case CurrencyType.Tech: return "tech";
        }

        throw new System.ArgumentException("Invalid Resource Category");
    }

    /// <summary>
    /// Extension method that parses an exact currency key: "currency1" to "currency8" map to fixed
    /// values, and anything else, null included, throws ArgumentException. A call with a single
    /// string argument binds here. A call that also passes an out bool binds to the lenient
    /// overload near the top, which reads only the last character and reports failure through the
    /// flag.
    /// </summary>
    public static CurrencyType GetCurrencyType(this string currencyString)
    {
        switch (currencyString)
        {

            case "currency1": return CurrencyType.Shards;
            case "currency2": return CurrencyType.CasinoChips;
            case "currency3": return CurrencyType.Tech;
            case "currency4": return CurrencyType.Food;
            case "currency5": return CurrencyType.Oil;
            case "currency6": return CurrencyType.Alloy;
            case "currency7": return CurrencyType.Neutronium;
            case "currency8": return CurrencyType.Alliance;
        }
        throw new System.ArgumentException("Invalid Resource Category");
    }

    /// <summary>
    /// Currency produced by a resource structure. These are the same structures
    /// GetCurrencySpriteNameFromResourceName knows by subtype. Any other structure throws
    /// ArgumentException.
    /// </summary>
    public static CurrencyType GetCurrencyTypeByStructureType(StructureType structureType)
    {
        switch (structureType)
        {
            case StructureType.BlackMarket: return CurrencyType.Tech;
            case StructureType.HydroponicFarm: return CurrencyType.Food;
            case StructureType.OilRig: return CurrencyType.Oil;
            case StructureType.AlloyRefinery: return CurrencyType.Alloy;
            case StructureType.Engineering: return CurrencyType.Neutronium;
        }
        // Thrown for every structure that produces no currency, including the headquarters.
        throw new System.ArgumentException("Invalid Resource Category");
    }

    /// <summary>
    /// Localization-style key for a mission category. The keys have the form "mission_category1",
    /// not the bare "category1" that GetMissionCategoryType parses, so the two methods are not
    /// inverses. An unlisted value returns null.
    /// </summary>
    public static string GetMissionCategoryString(MissionCategoryType type)
    {
        switch (type)
        {
            case MissionCategoryType.Daily: return "mission_category1";
            case MissionCategoryType.Alliance: return "mission_category2";

        }

        return null;
    }

    /// <summary>
    /// Parses a bare mission category subtype. An unknown value throws ArgumentException.
    /// </summary>
    public static MissionCategoryType GetMissionCategoryType(string subtype)
    {
        switch (subtype)
        {
            case "category1": return MissionCategoryType.Daily;
            case "category2": return MissionCategoryType.Alliance;

        }
        throw new System.ArgumentException("Invalid Mission Category: " + subtype);
    }

    /// <summary>
    /// Key for a mission rarity, from "mission_rarity1" for Easy to "mission_rarity6" for Brutal.
    /// An unlisted value returns null.
    /// </summary>
    public static string GetMissionRarityString(MissionRarityType type)
    {
        switch (type)
        {
            case MissionRarityType.Easy: return "mission_rarity1";
            case MissionRarityType.Risky: return "mission_rarity2";
            case MissionRarityType.Hazardous: return "mission_rarity3";
            case MissionRarityType.Dangerous: return "mission_rarity4";
            case MissionRarityType.Punishing: return "mission_rarity5";
            case MissionRarityType.Brutal: return "mission_rarity6";

        }

        return null;
    }

    /// <summary>
    /// Parses "rarity1" to "rarity6". The input has no "mission_" prefix, unlike the keys from
    /// GetMissionRarityString. An unknown value throws ArgumentException, with the subtype joined
    /// directly to the message text.
    /// </summary>
    public static MissionRarityType GetMissionRarityType(string subtype)
    {
        switch (subtype)
        {
            case "rarity1": return MissionRarityType.Easy;
            case "rarity2": return MissionRarityType.Risky;
            case "rarity3": return MissionRarityType.Hazardous;
            case "rarity4": return MissionRarityType.Dangerous;
            case "rarity5": return MissionRarityType.Punishing;
            case "rarity6": return MissionRarityType.Brutal;
        }
        throw new System.ArgumentException(subtype + "Invalid Resource Category");
    }


    /// <summary>
    /// Full-body avatar sprite for each hero avatar. An unlisted avatar returns null.
    /// </summary>
    public static string GetHeroLargeAvatarSpriteName(HeroAvatarType heroAvatarType)
    {
        switch (heroAvatarType)
        {
            case HeroAvatarType.hero_avatar_male_1: return "HeroMale1_Full";
            case HeroAvatarType.hero_avatar_female_1: return "HeroFemale1_Full";
            case HeroAvatarType.hero_avatar_male_2: return "HeroMale2_Full";
            case HeroAvatarType.hero_avatar_female_2: return "HeroFemale2_Full";
            case HeroAvatarType.hero_avatar_male_3: return "HeroMale3_Full";
            case HeroAvatarType.hero_avatar_female_3: return "HeroFemale3_Full";
        }

        return null;
    }

    /// <summary>
    /// Extension method counterpart of GetHeroLargeAvatarSpriteName that returns the thumbnail
    /// sprite. The names differ only in the "_Thumb" suffix.
    /// </summary>
    public static string GetHeroThumbnailAvatarSpriteName(this HeroAvatarType heroAvatarType)
    {
        switch (heroAvatarType)
        {
            case HeroAvatarType.hero_avatar_male_1: return "HeroMale1_Thumb";
            case HeroAvatarType.hero_avatar_female_1: return "HeroFemale1_Thumb";
            case HeroAvatarType.hero_avatar_male_2: return "HeroMale2_Thumb";
            case HeroAvatarType.hero_avatar_female_2: return "HeroFemale2_Thumb";
            case HeroAvatarType.hero_avatar_male_3: return "HeroMale3_Thumb";
            case HeroAvatarType.hero_avatar_female_3: return "HeroFemale3_Thumb";
        }

        return null;
    }

    /// <summary>
    /// Buckets a hero level into a rank in steps of ten: 1 to 9 is private, 10 to 19 corporal, and
    /// so on up to 60 to 69 colonel; 70 or more is general. Example: level 35 fails the first three
    /// tests and matches the 30 to 39 band, so it returns lieutenant. Each band starts where the
    /// previous one ends, so the bands never overlap.
    /// </summary>
    public static HeroRankType GetHeroRankPrefixFromLevel(long heroLevel)
    {
        // The lower test needs a positive level, so zero and negative levels skip every band and
        // reach the warning at the end.
        if (heroLevel > 0 && heroLevel < 10)
        {
            return HeroRankType.hero_private;
        }
        else if (heroLevel >= 10 && heroLevel < 20)
        {
            return HeroRankType.hero_corporal;
        }
        else if (heroLevel >= 20 && heroLevel < 30)
        {
            return HeroRankType.hero_sergeant;
        }
        else if (heroLevel >= 30 && heroLevel < 40)
        {
            return HeroRankType.hero_lieutenant;
        }
        else if (heroLevel >= 40 && heroLevel < 50)
        {
            return HeroRankType.hero_captain;
        }
        else if (heroLevel >= 50 && heroLevel < 60)
        {
            return HeroRankType.hero_major;
        }
        else if (heroLevel >= 60 && heroLevel < 70)
        {
            return HeroRankType.hero_colonel;
        }
        else if (heroLevel >= 70)
        {
            return HeroRankType.hero_general;
        }
        // Reached only for a level of zero or below. It logs and still returns private, so the
        // caller gets a usable rank.
        LogUtils.LogWarning("Error");
        return HeroRankType.hero_private;
    }

    /// <summary>
    /// Returns the group an untiered unit subtype has a bonus against. Only "air" has one; every
    /// other subtype returns null.
    /// </summary>
    public static UnitTypeGroup GetBonusUnitTypeGroup(string unitTypeSubtype)
    {
        switch (unitTypeSubtype)
        {
            case "air":
                // Air units get their bonus against ground defenses.
                return UnitTypeGroup.GroundDefenses;
        }
        return null;
    }

    /// <summary>
    /// Returns the group an untiered unit subtype is weak against. The three ground attack lines
    /// are weak to ground defenses; "air" and "air_defense" are weak to ground units. Other
    /// subtypes return null.
    /// </summary>
    public static UnitTypeGroup GetWeaknessUnitTypeGroup(string unitTypeSubtype)
    {
        switch (unitTypeSubtype)
        {
            case "light_infantry":
                return UnitTypeGroup.GroundDefenses;
            case "heavy_infantry":
                return UnitTypeGroup.GroundDefenses;
            case "vehicle":
                return UnitTypeGroup.GroundDefenses;
            case "air":
                {
                    return UnitTypeGroup.GroundUnits;
                }
            case "air_defense":
                {
                    return UnitTypeGroup.GroundUnits;
                }
        };
        return null;
    }


    /// <summary>
    /// Lists the shop categories shown under each main shop tab. A new array is built on every
    /// call, so a caller can change it without affecting later calls. A tab with no case returns
    /// null rather than an empty array.
    /// </summary>
    public static ShopCategoryType[] GetMainShopCategoryContents(MainShopCategoryType categoryType)
    {
        switch (categoryType)
        {
            case MainShopCategoryType.Speedup:
                return new ShopCategoryType[]
                {
                ShopCategoryType.Speedup };


            case MainShopCategoryType.Resource:
                return new ShopCategoryType[]
                {
                ShopCategoryType.Currency, };

            case MainShopCategoryType.Buff:
                return new ShopCategoryType[]
                {
                 ShopCategoryType.CombatBoosts, ShopCategoryType.CurrencyBoosts,
                 ShopCategoryType.GatheringBuffs, ShopCategoryType.MarchItems,
                 ShopCategoryType.Recall
                };

            case MainShopCategoryType.Hero:
                return new ShopCategoryType[]
                {
                    ShopCategoryType.HeroXp, ShopCategoryType.HeroXpBoosts, ShopCategoryType.HeroEnergy,  ShopCategoryType.Icon,
                    ShopCategoryType.HeroRename, ShopCategoryType.Reset };
            case MainShopCategoryType.Special:
                return new ShopCategoryType[]
                {
                    ShopCategoryType.VipPoints, ShopCategoryType.VipTime,
                    ShopCategoryType.QuestResets, ShopCategoryType.Teleports,
                    ShopCategoryType.Rename, ShopCategoryType.Misc
                };

            case MainShopCategoryType.War:
                return new ShopCategoryType[]
                {
                    ShopCategoryType.Mov,
                    ShopCategoryType.Shields, ShopCategoryType.Radar,

                    ShopCategoryType.FakeArmy
                };

            case MainShopCategoryType.Components:
                return new ShopCategoryType[]
                {
                ShopCategoryType.CoreUpgrades
                };

            case MainShopCategoryType.Crafting:
                return new ShopCategoryType[]
                {
                    ShopCategoryType.Crafting
                };

            case MainShopCategoryType.Gear:
                return new ShopCategoryType[]
               {
                    ShopCategoryType.Gear
               };

            case MainShopCategoryType.Bundle:
                {
                    return new ShopCategoryType[]
                    {
                        ShopCategoryType.Chests
                    };
                }


        }
        return null;
    }

    /// <summary>
    /// Localization key for each main shop tab. Crafting and Gear have contents in
    /// GetMainShopCategoryContents but no case here, so they return null like any unlisted tab.
    /// </summary>
    public static string GetMainShopCategoryName(MainShopCategoryType categoryType)
    {
        switch (categoryType)
        {
            case MainShopCategoryType.Speedup: return "shop_speedup_text";
            case MainShopCategoryType.Resource: return "shop_resource_text";
            case MainShopCategoryType.Buff: return "shop_buff_text";
            case MainShopCategoryType.Special: return "shop_special_text";
            case MainShopCategoryType.War: return "shop_war_text";
            case MainShopCategoryType.Bundle: return "shop_bundle_text";
            case MainShopCategoryType.Hero: return "shop_hero_text";
            case MainShopCategoryType.Components: return "shop_components_text";
        }
        return null;
    }

    /// <summary>
    /// Extension method that parses a production queue subtype. An unknown string throws
    /// ArgumentException, with the subtype joined directly to the text.
    /// </summary>
    public static ProductionQueueType GetProductionQueueType(this string subtype)
    {
        switch (subtype)
        {
            case "infantry":
                return ProductionQueueType.Infantry;
            case "vehicle":
                return ProductionQueueType.Vehicle;
            case "defense":
                return ProductionQueueType.Defense;
            case "hospital":
                return ProductionQueueType.Hospital;
        }
        throw new System.ArgumentException(subtype + "Invalid Production Queue Category");
    }

    /// <summary>
    /// Inverse of GetProductionQueueType; the two list the same four pairs.
    /// </summary>
    public static string GetProductionQueueSubtype(ProductionQueueType queueType)
    {
        switch (queueType)
        {
            case ProductionQueueType.Infantry: return "infantry";
            case ProductionQueueType.Vehicle: return "vehicle";
            case ProductionQueueType.Defense: return "defense";
            case ProductionQueueType.Hospital: return "hospital";
        }
        throw new System.ArgumentException(queueType.ToString() + "Invalid Production Queue Category");
    }

    /// <summary>
    /// Unit group each queue accepts. An unlisted queue throws rather than returning null.
    /// </summary>
    public static UnitTypeGroup GetValidProductionQueueUnitTypes(ProductionQueueType queueType)
    {
        switch (queueType)
        {
            case ProductionQueueType.Defense: return UnitTypeGroup.Defenses;
            case ProductionQueueType.Infantry: return UnitTypeGroup.Infantry;
            case ProductionQueueType.Vehicle: return UnitTypeGroup.Vehicles;
            // The hospital queue reuses the infantry group rather than having its own.
            case ProductionQueueType.Hospital: return UnitTypeGroup.Infantry;
        }
        throw new System.ArgumentException(queueType.ToString() + "Invalid Production Queue Category");
    }

    /// <summary>
    /// Specialised unit group for a queue. Defense and Hospital return null because they have no
    /// specialised group, while an unlisted queue throws. Callers must check for null rather than
    /// rely on an exception.
    /// </summary>
    public static UnitTypeGroup GetValidProductionQueueSpecialisedUnitTypes(ProductionQueueType queueType)
    {
        switch (queueType)
        {
            // Null here means the queue has no specialised units. It is not an error.
            case ProductionQueueType.Defense: return null;
            case ProductionQueueType.Infantry: return UnitTypeGroup.SpecializedInfantry;
            case ProductionQueueType.Vehicle: return UnitTypeGroup.SpecializedVehicles;
            case ProductionQueueType.Hospital: return null;
        }
        throw new System.ArgumentException(queueType.ToString() + "Invalid Production Queue Category");
    }

    /// <summary>
    /// Structure that owns each queue: infantry in Barracks, vehicles in Factory, defenses in Wall
    /// and the hospital in MedicalBay.
    /// </summary>
    public static StructureType GetStructureTypeFromProductionQueueType(ProductionQueueType queueType)
    {
        switch (queueType)
        {
            case ProductionQueueType.Infantry:
                return StructureType.Barracks;
            case ProductionQueueType.Vehicle:
                return StructureType.Factory;
            case ProductionQueueType.Defense:
                return StructureType.Wall;
            case ProductionQueueType.Hospital:
                return StructureType.MedicalBay;
        }
        throw new System.ArgumentException(queueType.ToString() + "Invalid Production Queue Category");
    }

    /// <summary>
    /// Unit icon sprite for a tier-prefixed unit subtype. A subtype with no case returns
    /// "vehicle_temp" rather than null, so a missing unit still shows a sprite.
    /// </summary>
    public static string GetTroopSpriteName(string unitSubtype)
    {

        switch (unitSubtype)
        {
            case "tier_1_light_infantry": { return "unit_icon_offense_light_1_marines_squad"; }
            case "tier_1_heavy_infantry": { return "unit_icon_offense_heavy_1_heavy_weapons_squad"; }
            case "tier_1_ground_vehicle": { return "unit_icon_offense_ground_1_armored_car"; }
            case "tier_1_air_vehicle": { return "unit_icon_offense_air_1_scout_helicopter"; }

            case "tier_2_light_infantry": { return "unit_icon_offense_light_2_infiltrator_squad"; }
            case "tier_2_heavy_infantry": { return "unit_icon_offense_heavy_2_pyro_squad"; }
            case "tier_2_ground_vehicle": { return "unit_icon_offense_ground_2_apc"; }
            case "tier_2_air_vehicle": { return "unit_icon_offense_air_2_attack_helicopter"; }

            case "tier_3_light_infantry": { return "unit_icon_offense_light_3_assault_squad"; }
            case "tier_3_heavy_infantry": { return "unit_icon_offense_heavy_3_commando_squad"; }
            case "tier_3_ground_vehicle": { return "unit_icon_offense_ground_3_heavy_tank"; }
            case "tier_3_air_vehicle": { return "unit_icon_offense_air_3_jet_fighter"; }

            case "tier_4_light_infantry": { return "unit_icon_offense_light_4_jetpack_squad"; }
            case "tier_4_heavy_infantry": { return "unit_icon_offense_heavy_4_shock_squad"; }
            case "tier_4_ground_vehicle": { return "unit_icon_offense_ground_4_titan_tank"; }
            case "tier_4_air_vehicle": { return "unit_icon_offense_air_4_hybrid_interceptor"; }

            // The tier 0 defense has its own sprite, separate from the tier 1 basic defense.
            case "tier_0_defense": { return "unit_icon_defense_basic_1_sand_bastion"; }

            case "tier_1_basic_defense": { return "unit_icon_defense_basic_1_buckshot"; }
            case "tier_1_advanced_defense": { return "unit_icon_defense_advanced_1_armor_piercing_ammo"; }
            case "tier_1_experimental_defense": { return "unit_icon_defense_experimental_1_high_explosive_ammo"; }
            case "tier_1_air_defense": { return "unit_icon_defense_air_1_heavy_ammo"; }

            case "tier_2_basic_defense": { return "unit_icon_defense_basic_2_bio_grenades"; }
            case "tier_2_advanced_defense": { return "unit_icon_defense_advanced_2_caltrops"; }
            case "tier_2_experimental_defense": { return "unit_icon_defense_experimental_2_frag_grenades"; }
            case "tier_2_air_defense": { return "unit_icon_defense_air_2_flak_launchers"; }

            case "tier_3_basic_defense": { return "unit_icon_defense_basic_3_razor_wire"; }
            case "tier_3_advanced_defense": { return "unit_icon_defense_advanced_3_anti_vehicle_mines"; }
            case "tier_3_experimental_defense": { return "unit_icon_defense_experimental_3_combat_drone"; }
            case "tier_3_air_defense": { return "unit_icon_defense_air_3_air_burst_rounds"; }

            case "tier_4_basic_defense": { return "unit_icon_defense_experimental_4_electromagnetic_pulse_ammo"; }
            case "tier_4_advanced_defense": { return "unit_icon_defense_advanced_4_laser_ammo"; }
            case "tier_4_experimental_defense": { return "unit_icon_defense_experimental_4_electromagnetic_pulse_ammo"; }
            case "tier_4_air_defense": { return "unit_icon_defense_air_4_high_velocity_ammo"; }

            case "tier_1_alien": { return "unit_icon_alien_1"; }
            case "tier_2_alien": { return "unit_icon_alien_2"; }
            case "tier_3_alien": { return "unit_icon_alien_3"; }
            case "tier_4_alien": { return "unit_icon_alien_4"; }

            case "tier_4_mech_infantry": { return "unit_icon_offense_mech_small"; }
            case "tier_4_mech_vehicle": { return "unit_icon_offense_mech_large"; }
            case "tier_4_prototype_infantry": { return "unit_icon_offense_nanosuit"; }
            case "tier_4_prototype_air": { return "unit_icon_offense_advanced_bomber"; }

            case "tier_1_blackops":
            case "tier_2_blackops":
            case "tier_3_blackops":
            case "tier_4_blackops":
                // All four black ops tiers share one icon.
                return "unit_icon_black_ops_squad";

            case "tier_4_mech_antipersonnel": { return "unit_icon_offense_artillery_mech"; }
            case "tier_4_mech_antiair": { return "unit_icon_offense_rocket_mech"; }
            case "tier_4_prototype_sniper": { return "unit_icon_offense_assassin"; }
            case "tier_4_prototype_vehicle": { return "unit_icon_offense_hover_tank"; }
            case "tier_4_alien_light_infantry": { return "unit_icon_offense_alien_light_infantry_4"; }
            case "tier_4_alien_heavy_infantry": { return "unit_icon_offense_alien_heavy_infantry_4"; }
            case "tier_4_alien_vehicle": { return "unit_icon_offense_alien_vehicle_4"; }
            case "tier_4_alien_air_vehicle": { return "unit_icon_offense_alien_air_vehicle_4"; }
            case "tier_4_prototype_vehicle_speed": { return "unit_icon_offense_prototype_4_armored_rover"; }
            case "tier_4_mech_vehicle_attack": { return "unit_icon_offense_mech_4_mobile_cannon_battery"; }

            case "tier_4_prototype_infantry_defense":
                {
                    return "unit_icon_offense_covert_agent";
                }
            case "tier_4_prototype_mech_health":
                {
                    return "unit_icon_offense_behemoth";
                }
            case "tier_4_prototype_air_attack":
                {
                    return "unit_icon_offense_hornet";
                }
            case "tier_4_prototype_vehicle_attack":
                {
                    return "unit_icon_offense_scorpion";
                }
            case "tier_4_prototype_air_speed":
                {
                    return "unit_icon_offense_firefly";
                }
            case "tier_4_prototype_air_defense":
                {
                    return "unit_icon_offense_falcon";
                }
        }

        // The fallback sprite for unknown units. Because it is a non-null name, callers cannot
        // detect a missing mapping from the result.
        return "vehicle_temp";
    }

    /// <summary>
    /// Parses an objective category, "category1" to "category6". These are the same strings as the
    /// research categories, with a different meaning. An unknown value throws ArgumentException,
    /// whose message joins the subtype to "is" with no space.
    /// </summary>
    public static ObjectiveType GetObjectiveType(string subtype)
    {
        switch (subtype)
        {
            case "category1":
                {
                    return ObjectiveType.Structure;
                }
            case "category2":
                {
                    return ObjectiveType.Research;
                }
            case "category3":
                {
                    return ObjectiveType.Troops;
                }
            case "category4":
                {
                    return ObjectiveType.Defenses;
                }
            case "category5":
                {
                    return ObjectiveType.Hero;
                }
            case "category6":
                {
                    return ObjectiveType.Key;
                }
        }
        throw new System.ArgumentException(subtype + "is an invalid objective category");
    }

    /// <summary>
    /// Inverse of GetObjectiveType; the two must list the same six pairs. An unlisted type throws.
    /// </summary>
    public static string GetObjectiveSubtype(ObjectiveType objectiveType)
    {
        switch (objectiveType)
        {
            case ObjectiveType.Structure:
                {
                    return "category1";
                }
            case ObjectiveType.Research:
                {
                    return "category2";
                }
            case ObjectiveType.Troops:
                {
                    return "category3";
                }
            case ObjectiveType.Defenses:
                {
                    return "category4";
                }
            case ObjectiveType.Hero:
                {
                    return "category5";
                }
            case ObjectiveType.Key:
                {
                    return "category6";
                }
        }
        throw new System.ArgumentException(objectiveType + "is an invalid objective category type");
    }

    /// <summary>
    /// Objective key for building a given structure. The two outpost types return string.Empty
    /// through explicit cases, the same value an unlisted structure gets, so an empty result means
    /// there is no structure objective.
    /// </summary>
    public static string GetObjectiveStructureSubtype(StructureType objectiveType)
    {
        switch (objectiveType)
        {
            case StructureType.Airstrip:
                {
                    return "objective_airstrip";
                }
            case StructureType.AlloyRefinery:
                {
                    return "objective_alloyrefinery";
                }
            case StructureType.Barracks:
                {
                    return "objective_barracks";
                }
            case StructureType.BlackMarket:
                {
                    return "objective_blackmarket";
                }
            case StructureType.CommandPost:
                {
                    return "objective_commandpost";
                }
            case StructureType.Containment:
                {
                    return "objective_hostilecontainment";
                }
            case StructureType.Engineering:
                {
                    return "objective_engineering";
                }
            case StructureType.Factory:
                {
                    return "objective_factory";
                }
            case StructureType.GlobalNetwork:
                {
                    return "objective_globalnetwork";
                }
            case StructureType.HarvestOutpost:
                {
                    // Outposts have no structure objective key; this empty string matches the
                    // fallback after the switch.
                    return string.Empty;
                }
            case StructureType.Headquarters:
                {
                    return "objective_headquarters";
                }
            case StructureType.HydroponicFarm:
                {
                    return "objective_hydroponicfarm";
                }
            case StructureType.MedicalBay:
                {
                    return "objective_medicalbay";
                }
            case StructureType.OilRig:
                {
                    return "objective_oilrig";
                }
            case StructureType.ResearchLab:
                {
                    return "objective_researchlab";
                }
            case StructureType.SatelliteUplink:
                {
                    return "objective_satelliteuplink";
                }
            case StructureType.SecurityStation:
                {
                    return "objective_securitystations";
                }
            case StructureType.StrategicOutpost:
                {
                    return string.Empty;
                }
            case StructureType.SupplyDepot:
                {
                    return "objective_supplydepot";
                }
            case StructureType.Turret:
                {
                    return "objective_turret";
                }
            case StructureType.Wall:
                {
                    return "objective_walls";
                }
            case StructureType.SituationRoom:
                {
                    return "objective_war_room";
                }
            case StructureType.Shelter:
                {
                    return "objective_shelter";
                }
            case StructureType.ShardCondenser:
                {
                    return "objective_shard_reactor";
                }
            case StructureType.HeroArmory:
                {
                    return "objective_hero_armory";
                }
        }
        return string.Empty;
    }

    /// <summary>
    /// Objective key for each key objective. An unlisted value returns string.Empty.
    /// </summary>
    public static string GetObjectiveKeySubtype(ObjectiveTypeKey objectiveType)
    {
        switch (objectiveType)
        {
            case ObjectiveTypeKey.JoinAnAlliance:
                {
                    return "objective_key_alliance_join";
                }
            case ObjectiveTypeKey.AllianceHelp:
                {
                    return "objective_key_alliance_help";
                }
            case ObjectiveTypeKey.UpgradeHarvestOutposts:
                {
                    return "objective_key_upgrade_havest_outposts";
                }
            case ObjectiveTypeKey.UpgradeStrategicOutposts:
                {
                    return "objective_key_upgrade_strategic_outposts";
                }
            case ObjectiveTypeKey.ObjectivesCompleted:
                {
                    return "objective_key_objectives_completed";
                }
            case ObjectiveTypeKey.DroneMissionsCompleted:
                {
                    return "objective_key_drone_missions_completed";
                }
            case ObjectiveTypeKey.DefeatedLocationsRank1:
                {
                    return "objective_key_defeated_locations_level_1";
                }
            case ObjectiveTypeKey.DefeatedLocationsRank2:
                {
                    return "objective_key_defeated_locations_level_2";
                }
            case ObjectiveTypeKey.DefeatedLocationsRank3:
                {
                    return "objective_key_defeated_locations_level_3";
                }
            case ObjectiveTypeKey.DefeatedLocationsRank4:
                {
                    return "objective_key_defeated_locations_level_4";
                }
            case ObjectiveTypeKey.DefeatedLocationsRank5:
                {
                    return "objective_key_defeated_locations_level_5";
                }
            case ObjectiveTypeKey.DefeatedLocationsRank6:
                {
                    return "objective_key_defeated_locations_level_6";
                }
            case ObjectiveTypeKey.DefeatedLocationsRank7:
                {
                    return "objective_key_defeated_locations_level_7";
                }
            case ObjectiveTypeKey.DefeatedLocationsRank8:
                {
                    return "objective_key_defeated_locations_level_8";
                }
            case ObjectiveTypeKey.DefeatedLocationsRank9:
                {
                    return "objective_key_defeated_locations_level_9";
                }
            case ObjectiveTypeKey.GatherFromWorldLocations:
                {
                    return "objective_key_gather_resources_from_tiles";
                }
            case ObjectiveTypeKey.BuildMultipleFarms:
                {
                    return "objective_multiple_farms";
                }
            case ObjectiveTypeKey.BuildMultipleOilRigs:
                {
                    return "objective_multiple_oilrigs";
                }
            case ObjectiveTypeKey.BuildMultipleBlackMarkets:
                {
                    return "objective_multiple_blackmarkets";
                }
            case ObjectiveTypeKey.BuildMultipleAlloyRefinery:
                {
                    return "objective_multiple_alloyrefinery";
                }
            case ObjectiveTypeKey.BuildMultipleTurrets:
                {
                    return "objective_multiple_turrets";
                }
            case ObjectiveTypeKey.BuildMultipleSupplyDepot:
                {
                    return "objective_multiple_supplydepots";
                }
            case ObjectiveTypeKey.BuildMultipleMedicalBays:
                {
                    return "objective_multiple_medicalbays";
                }
            case ObjectiveTypeKey.BuildMultipleBarracks:
                {
                    return "objective_multiple_barracks";
                }
            case ObjectiveTypeKey.BuildMultipleFactory:
                {
                    return "objective_multiple_factory";
                }
            case ObjectiveTypeKey.CaptureSectors:
                {
                    return "objective_key_contest_tiles";
                }
            case ObjectiveTypeKey.PvpVictories:
                {
                    return "objective_pvp_combat_victories";
                }
            case ObjectiveTypeKey.UpgradeDropships:
                {
                    return "objective_upgrade_dropships";
                }
            case ObjectiveTypeKey.VisitRegionMap:
                {
                    return "objective_key_visit_world_map";
                }
        }
        return string.Empty;
    }

    /// <summary>
    /// Only LevelUp has a hero objective key. Every other value returns string.Empty.
    /// </summary>
    public static string GetObjectiveHeroSubtype(ObjectiveTypeHero objectiveType)
    {
        switch (objectiveType)
        {
            case ObjectiveTypeHero.LevelUp:
                {
                    return "objective_hero_level_up";
                }
        }
        return string.Empty;
    }

    /// <summary>
    /// Builds the objective key for training or producing a unit at a given tier. Within each line,
    /// tiers 1 to 3 have their own key, and every other tier, including 4, 5 and negative values,
    /// gets the tier 4 key. The Specialized lines return null while unlisted types return
    /// string.Empty, so callers see two different empty results.
    /// </summary>
    public static string GetObjectiveUnitSubtype(UnitTypes objectiveType, int unitTier)
    {
        // Checked before the switch, so tier 0 returns the cover key whatever the unit type and
        // never reaches the per-line branches, which have no tier 0 key.
        if (unitTier == 0)
        {
            return "objective_produce_basic_defense_tier_1_cover";
        }

        switch (objectiveType)
        {
            case UnitTypes.LightInfantry:
                {
                    if (unitTier == 1)
                    {
                        return "objective_train_light_infantry_tier_1";
                    }
                    else if (unitTier == 2)
                    {
                        return "objective_train_light_infantry_tier_2";
                    }
                    else if (unitTier == 3)
                    {
                        return "objective_train_light_infantry_tier_3";
                    }
                    else
                    {
                        return "objective_train_light_infantry_tier_4";
                    }
                }
            case UnitTypes.HeavyInfantry:
                {
                    if (unitTier == 1)
                    {
                        return "objective_train_heavy_infantry_tier_1";
                    }
                    else if (unitTier == 2)
                    {
                        return "objective_train_heavy_infantry_tier_2";
                    }
                    else if (unitTier == 3)
                    {
                        return "objective_train_heavy_infantry_tier_3";
                    }
                    else
                    {
                        return "objective_train_heavy_infantry_tier_4";
                    }
                }
            case UnitTypes.AirVehicle:
                {
                    if (unitTier == 1)
                    {
                        return "objective_train_air_vehicle_tier_1";
                    }
                    else if (unitTier == 2)
                    {
                        return "objective_train_air_vehicle_tier_2";
                    }
                    else if (unitTier == 3)
                    {
                        return "objective_train_air_vehicle_tier_3";
                    }
                    else
                    {
                        return "objective_train_air_vehicle_tier_4";
                    }
                }
            case UnitTypes.GroundVehicle:
                {
                    if (unitTier == 1)
                    {
                        return "objective_train_ground_vehicle_tier_1";
                    }
                    else if (unitTier == 2)
                    {
                        return "objective_train_ground_vehicle_tier_2";
                    }
                    else if (unitTier == 3)
                    {
                        return "objective_train_ground_vehicle_tier_3";
                    }
                    else
                    {
                        return "objective_train_ground_vehicle_tier_4";
                    }
                }
            case UnitTypes.BasicDefense:
                {
                    if (unitTier == 1)
                    {
                        return "objective_produce_basic_defense_tier_1_buckshot";
                    }
                    else if (unitTier == 2)
                    {
                        return "objective_produce_air_defense_tier_2_bio_grenades";
                    }
                    else if (unitTier == 3)
                    {
                        return "objective_produce_basic_defense_tier_3_razer_wire";
                    }
                    else
                    {

                        return "objective_produce_basic_defense_tier_4_phosphorus_ammunition";
                    }

                }
            case UnitTypes.AdvancedDefense:
                {
                    if (unitTier == 1)
                    {
                        return "objective_produce_advanced_defense_tier_1_armor_piercing";
                    }
                    else
                        if (unitTier == 2)
                    {
                        return "objective_produce_advanced_defense_tier_2_caltrops";
                    }
                    else if (unitTier == 3)
                    {
                        return "objective_produce_advanced_defense_tier_3_antivehicle_mines";
                    }
                    else
                    {
                        return "objective_produce_advanced_defense_tier_4_laser_ammunition";
                    }
                }
            case UnitTypes.ExperimentalDefense:
                {
                    if (unitTier == 1)
                    {
                        return "objective_produce_experimental_defense_tier_1_high_explosive";
                    }
                    else if (unitTier == 2)
                    {
                        return "objective_produce_experimental_defense_tier_2_frag_grenades";
                    }
                    else if (unitTier == 3)
                    {
                        return "objective_produce_experimental_defense_tier_3_combat_drone";
                    }
                    else
                    {
                        return "objective_produce_experimental_defense_tier_4_pulse_ammunition";
                    }
                }
            case UnitTypes.AirDefense:
                {
                    if (unitTier == 1)
                    {
                        return "objective_produce_air_defense_tier_1_heavy_ammunition";
                    }
                    else if (unitTier == 2)
                    {
                        return "objective_produce_air_defense_tier_2_flak_launchers";
                    }
                    else if (unitTier == 3)
                    {
                        return "objective_produce_experimental_defense_tier_3_air_burst_rounds";
                    }
                    else
                    {
                        return "objective_produce_air_defense_tier_4_high_velocity_ammunition";
                    }
                }
            // Returns null rather than string.Empty because the specialised lines have no training
            // objective keys.
            case UnitTypes.SpecializedInfantry:
            case UnitTypes.SpecializedVehicle:
                {
                    return null;
                }
        }
        return string.Empty;
    }

    /// <summary>
    /// Objective key for each research objective. The enum names are shorter than the ResearchType
    /// names, and the keys use underscored words instead of the joined research subtypes, so this
    /// mapping cannot be derived from GetResearchSubtype. An unlisted value returns string.Empty.
    /// </summary>
    public static string GetObjectiveResearchSubtype(ObjectiveTypeResearch objectiveTypeResearch)
    {
        switch (objectiveTypeResearch)
        {
            case ObjectiveTypeResearch.OffensiveScouting:
                {
                    return "objective_research_scouting";
                }
            case ObjectiveTypeResearch.OffensiveAutomatedFactories:
                {
                    return "objective_research_automatedfactories";
                }
            case ObjectiveTypeResearch.OffensiveGroundVehicleAttack:
                {
                    return "objective_research_ground_vehicle_attack";
                }
            case ObjectiveTypeResearch.OffensiveGroundVehicleDefense:
                {
                    return "objective_research_ground_vehicle_defense";
                }
            case ObjectiveTypeResearch.OffensiveGroundVehicleTier2:
                {
                    return "objective_research_unlock_ground_vehicle_tier_2";
                }
            case ObjectiveTypeResearch.OffensiveAirVehicleAttack:
                {
                    return "objective_research_air_vehicle_attack";
                }
            case ObjectiveTypeResearch.OffensiveAirVehicleDefense:
                {
                    return "objective_research_air_vehicle_defense";
                }
            case ObjectiveTypeResearch.OffensiveAirVehicleTier2:
                {
                    return "objective_research_unlock_air_vehicle_tier_2";
                }
            case ObjectiveTypeResearch.OffensiveFieldRepairs:
                {
                    return "objective_research_field_repairs";
                }
            case ObjectiveTypeResearch.OffensiveGroundVehicleTier3:
                {
                    return "objective_research_unlock_ground_vehicle_tier_3";
                }
            case ObjectiveTypeResearch.OffensiveRedundantSystems:
                {
                    return "objective_research_redundant_systems";
                }
            case ObjectiveTypeResearch.OffensiveAirVehicleTier3:
                {
                    return "objective_research_unlock_air_vehicle_tier_3";
                }
            case ObjectiveTypeResearch.OffensiveReactiveArmor:
                {
                    return "objective_research_reactive_armor";
                }
            case ObjectiveTypeResearch.OffensiveGroundVehicleTier4:
                {
                    return "objective_research_unlock_ground_vehicle_tier_4";
                }
            case ObjectiveTypeResearch.OffensiveAirVehicleTier4:
                {
                    return "objective_research_unlock_air_vehicle_tier_4";
                }
            case ObjectiveTypeResearch.OffensiveTroopTraining:
                {
                    return "objective_research_trooptraining";
                }
            case ObjectiveTypeResearch.OffensiveHeavyInfantryAttack:
                {
                    return "objective_research_heavy_infantry_attack";
                }
            case ObjectiveTypeResearch.OffensiveHeavyInfantryDefense:
                {
                    return "objective_research_heavy_infantry_defense";
                }
            case ObjectiveTypeResearch.OffensiveHeavyInfantryTier2:
                {
                    return "objective_research_unlock_heavy_infantry_tier_2";
                }
            case ObjectiveTypeResearch.OffensiveLightInfantryAttack:
                {
                    return "objective_research_light_infantry_attack";
                }
            case ObjectiveTypeResearch.OffensiveLightInfantryDefense:
                {
                    return "objective_research_light_infantry_defense";
                }
            case ObjectiveTypeResearch.OffensiveLightInfantryTier2:
                {
                    return "objective_research_unlock_light_infantry_tier_2";
                }
            case ObjectiveTypeResearch.OffensiveHeavyArmor:
                {
                    return "objective_research_advanced_armor";
                }
            case ObjectiveTypeResearch.OffensiveHeavyInfantryTier3:
                {
                    return "objective_research_unlock_heavy_infantry_tier_3";
                }
            case ObjectiveTypeResearch.OffensiveFirstAid:
                {
                    return "objective_research_first_aid";
                }
            case ObjectiveTypeResearch.OffensiveLightInfantryTier3:
                {
                    return "objective_research_unlock_light_infantry_tier_3";
                }
            case ObjectiveTypeResearch.OffensiveDeploymentTactics:
                {
                    return "objective_research_deployment_tactics";
                }
            case ObjectiveTypeResearch.OffensiveLightInfantryTier4:
                {
                    return "objective_research_unlock_light_infantry_tier_4";
                }
            case ObjectiveTypeResearch.OffensiveHeavyInfantryTier4:
                {
                    return "objective_research_unlock_heavy_infantry_tier_4";
                }
            case ObjectiveTypeResearch.OffensiveHeroTroopAttack:
                {
                    return "objective_research_hero_troop_attack";
                }
            case ObjectiveTypeResearch.OffensiveHeroTroopDefense:
                {
                    return "objective_research_hero_troop_defense";
                }
            case ObjectiveTypeResearch.DefensiveFortifiedDefenses:
                {
                    return "objective_research_fortified_defenses";
                }
            case ObjectiveTypeResearch.DefensiveAirDefenseTier1:
                {
                    return "objective_research_unlock_air_defense_tier_1";
                }
            case ObjectiveTypeResearch.DefensiveExperimentalDefenseTier1:
                {
                    return "objective_research_unlock_experimental_defense_tier_1";
                }
            case ObjectiveTypeResearch.DefensiveAdvancedDefenseTier2:
                {
                    return "objective_research_unlock_advanced_defense_tier_2";
                }
            case ObjectiveTypeResearch.DefensiveAirDefenseTier2:
                {
                    return "objective_research_unlock_air_defense_tier_2";
                }
            case ObjectiveTypeResearch.DefensiveAirDefenseTier3:
                {
                    return "objective_research_unlock_air_defense_tier_3";
                }
            case ObjectiveTypeResearch.DefensiveExperimentalDefenseTier3:
                {
                    return "objective_research_unlock_experimental_defense_tier_3";
                }
            case ObjectiveTypeResearch.DefensiveDefenseSalvagingI:
                {
                    return "objective_research_defense_salvaging_1";
                }
            case ObjectiveTypeResearch.DefensiveDefenseSalvagingII:
                {
                    return "objective_research_defense_salvaging_2";
                }
            case ObjectiveTypeResearch.DefensiveDefensiveStrategist:
                {
                    return "objective_research_defensive_strategist";
                }
            case ObjectiveTypeResearch.DefensiveBasicDefenseTier3:
                {
                    return "objective_research_unlock_basic_defense_tier_3";
                }
            case ObjectiveTypeResearch.DefensiveAdvancedDefenseTier3:
                {
                    return "objective_research_unlock_advanced_defense_tier_3";
                }
            case ObjectiveTypeResearch.DefensiveReinforcedFortifications:
                {
                    return "objective_research_reinforced_fortifications";
                }
            case ObjectiveTypeResearch.DefensiveTurretTechnology:
                {
                    return "objective_research_turret_attack";
                }
            case ObjectiveTypeResearch.DefensiveBasicDefenseTier1:
                {
                    return "objective_research_unlock_basic_defense_tier_1";
                }
            case ObjectiveTypeResearch.DefensiveAdvancedDefenseTier1:
                {
                    return "objective_research_unlock_advanced_defense_tier_1";
                }
            case ObjectiveTypeResearch.DefensiveBasicDefenseTier2:
                {
                    return "objective_research_unlock_basic_defense_tier_2";
                }
            case ObjectiveTypeResearch.DefensiveExperimentalDefenseTier2:
                {
                    return "objective_research_unlock_experimental_defense_tier_2";
                }
            case ObjectiveTypeResearch.DefensiveDefenseSalvagingIII:
                {
                    return "objective_research_defense_salvaging_3";
                }
            case ObjectiveTypeResearch.DefensiveDefenseSalvagingIV:
                {
                    return "objective_research_defense_salvaging_4";
                }
            case ObjectiveTypeResearch.DefensiveBasicDefenseTier4:
                {
                    return "objective_research_unlock_basic_defense_tier_4";
                }
            case ObjectiveTypeResearch.DefensiveAdvancedDefenseTier4:
                {
                    return "objective_research_unlock_advanced_defense_tier_4";
                }
            case ObjectiveTypeResearch.DefensiveAirDefenseTier4:
                {
                    return "objective_research_unlock_air_defense_tier_4";
                }
            case ObjectiveTypeResearch.DefensiveExperimentalDefenseTier4:
                {
                    return "objective_research_unlock_experimental_defense_tier_4";
                }
            case ObjectiveTypeResearch.SpecialBarrackEfficiencyI:
                {
                    return "objective_research_barracks_efficiency_1";
                }
            case ObjectiveTypeResearch.SpecialFactoryEfficiencyI:
                {
                    return "objective_research_factory_efficiency_1";
                }
            case ObjectiveTypeResearch.SpecialDefenseEfficiencyI:
                {
                    return "objective_research_defense_efficiency_1";
                }
            case ObjectiveTypeResearch.SpecialDeploymentSpeedI:
                {
                    return "objective_research_deployment_speed_1";
                }
            case ObjectiveTypeResearch.SpecialDeploymentSizeI:
                {
                    return "objective_research_deployment_size_1";
                }
            case ObjectiveTypeResearch.SpecialBarrackEfficiencyII:
                {
                    return "objective_research_barracks_efficiency_2";
                }
            case ObjectiveTypeResearch.SpecialFactoryEfficiencyII:
                {
                    return "objective_research_factory_efficiency_2";
                }
            case ObjectiveTypeResearch.SpecialDefenseEfficiencyII:
                {
                    return "objective_research_defense_efficiency_2";
                }
            case ObjectiveTypeResearch.SpecialTradeTaxReduction:
                {
                    return "objective_research_trade_tax_reduction";
                }
            case ObjectiveTypeResearch.SpecialTradeCapacityIncrease:
                {
                    return "objective_research_trade_capacity";
                }
            case ObjectiveTypeResearch.SpecialResourceGeneration:
                {
                    return "objective_research_resource_generation";
                }
            case ObjectiveTypeResearch.SpecialBarrackEfficiencyIII:
                {
                    return "objective_research_barracks_efficiency_3";
                }
            case ObjectiveTypeResearch.SpecialFactoryEfficiencyIII:
                {
                    return "objective_research_factory_efficiency_3";
                }
            case ObjectiveTypeResearch.SpecialDefenseEfficiencyIII:
                {
                    return "objective_research_defense_efficiency_3";
                }
            case ObjectiveTypeResearch.SpecialTroopTrainingCapacity:
                {
                    return "objective_research_troop_training_capacity";
                }
            case ObjectiveTypeResearch.SpecialProductionCapacity:
                {
                    return "objective_research_factory_production_capacity";
                }
            case ObjectiveTypeResearch.SpecialReinforcementCapacity:
                {
                    return "objective_research_reinforcement_capacity";
                }
            case ObjectiveTypeResearch.SpecialDeploymentSpeedII:
                {
                    return "objective_research_deployment_speed_2";
                }
            case ObjectiveTypeResearch.SpecialDeploymentSizeII:
                {
                    return "objective_research_deployment_size_2";
                }
            case ObjectiveTypeResearch.SpecialBarrackEfficiencyIV:
                {
                    return "objective_research_barracks_efficiency_4";
                }
            case ObjectiveTypeResearch.SpecialFactoryEfficiencyIV:
                {
                    return "objective_research_factory_efficiency_4";
                }
            case ObjectiveTypeResearch.SpecialDefenseEfficiencyIV:
                {
                    return "objective_research_defense_efficiency_4";
                }
            case ObjectiveTypeResearch.EfficiencyAllianceHelp:
                {
                    return "objective_research_alliance_help";
                }
            case ObjectiveTypeResearch.EfficiencyRallyCapacity:
                {
                    return "objective_research_rally_capacity";
                }
            case ObjectiveTypeResearch.EfficiencyRallySpeed:
                {
                    return "objective_research_rally_speed";
                }
            case ObjectiveTypeResearch.EfficiencyScanRange:
                {
                    return "objective_research_scan_range";
                }
            case ObjectiveTypeResearch.OperationsResearchKnowledge:
                {
                    return "objective_research_research_knowledge";
                }
            case ObjectiveTypeResearch.OperationsResearch:
                {
                    return "objective_research_research";
                }
            case ObjectiveTypeResearch.OperationsResourceKnowledge:
                {
                    return "objective_research_resource_knowledge";
                }
            case ObjectiveTypeResearch.OperationsDefensiveCoordination:
                {
                    return "objective_research_defensive_coordination";
                }
            case ObjectiveTypeResearch.OperationsDefensiveProduction:
                {
                    return "objective_research_defensive_production";
                }
            case ObjectiveTypeResearch.OperationsConstructionKnowledge:
                {
                    return "objective_research_construction_knowledge";
                }
            case ObjectiveTypeResearch.OperationsConstruction:
                {
                    return "objective_research_construction";
                }
            case ObjectiveTypeResearch.OperationsTechProduction:
                {
                    return "objective_research_tech_production";
                }
            case ObjectiveTypeResearch.OperationsAlloyProduction:
                {
                    return "objective_research_alloy_production";
                }
            case ObjectiveTypeResearch.OperationsFoodProduction:
                {
                    return "objective_research_food_production";
                }
            case ObjectiveTypeResearch.OperationsOilProduction:
                {
                    return "objective_research_oil_production";
                }
            case ObjectiveTypeResearch.OperationsInfantryKnowledge:
                {
                    return "objective_research_infantry_knowledge";
                }
            case ObjectiveTypeResearch.OperationsFactoryKnowledge:
                {
                    return "objective_research_factory_knowledge";
                }
            case ObjectiveTypeResearch.OperationsOutpostDepotI:
                {
                    return "objective_research_unlock_outpost_depot_1";
                }
            case ObjectiveTypeResearch.OperationsDeploymentSlotI:
                {
                    return "objective_research_unlock_deployment_slot_1";
                }
            case ObjectiveTypeResearch.OperationsOutpostDepotII:
                {
                    return "objective_research_unlock_outpost_depot_2";
                }
            case ObjectiveTypeResearch.OperationsOutpostDepotIII:
                {
                    return "objective_research_unlock_outpost_depot_3";
                }
            case ObjectiveTypeResearch.OperationsDeploymentSlotII:
                {
                    return "objective_research_unlock_deployment_slot_2";
                }
            case ObjectiveTypeResearch.OperationsDeploymentSlotIII:
                {
                    return "objective_research_unlock_deployment_slot_3";
                }
            case ObjectiveTypeResearch.OperationsOutpostKnowledge:
                {
                    return "objective_research_outpost_knowledge";
                }
            case ObjectiveTypeResearch.OperationsOutpostProduction:
                {
                    return "objective_research_outpost_production";
                }
            case ObjectiveTypeResearch.OperationsTroopLoad:
                {
                    return "objective_research_troop_load";
                }
            case ObjectiveTypeResearch.OperationsGatheringSpeed:
                {
                    return "objective_researsh_gathering_speed";
                }
            case ObjectiveTypeResearch.OperationsHeroFacilityAttack:
                {
                    return "objective_research_hero_facility_attack";
                }
            case ObjectiveTypeResearch.OperationsHeroFacilityDefense:
                {
                    return "objective_research_hero_facility_defense";
                }
            case ObjectiveTypeResearch.OperationsMedicalEfficiency:
                {
                    return "objective_research_medical_efficiency";
                }
            case ObjectiveTypeResearch.OperationsAlienExtractions:
                {
                    return "objective_research_alien_extractions";
                }
            case ObjectiveTypeResearch.OperationsOffensiveCoordination:
                {
                    return "objective_research_offensive_coordination";
                }
            case ObjectiveTypeResearch.DroneDroneCommand1:
                {
                    return "objective_research_drone_command_1";
                }
            case ObjectiveTypeResearch.DroneDronePowerCell1:
                {
                    return "objective_research_drone_power_cell_1";
                }
            case ObjectiveTypeResearch.DroneDroneShardDetector:
                {
                    return "objective_research_drone_shard_detector";
                }
            case ObjectiveTypeResearch.DroneDroneScanners1:
                {
                    return "objective_research_drone_scanners_1";
                }
            case ObjectiveTypeResearch.DroneDroneCommand2:
                {
                    return "objective_research_drone_command_2";
                }
            case ObjectiveTypeResearch.DroneDroneWeaponsMK1:
                {
                    return "objective_research_drone_weapons_mk1";
                }
            case ObjectiveTypeResearch.DroneDroneSupport1:
                {
                    return "objective_research_drone_support_1";
                }
            case ObjectiveTypeResearch.DroneDroneCommand3:
                {
                    return "objective_research_drone_command_3";
                }
            case ObjectiveTypeResearch.DroneDroneWeaponsMK2:
                {
                    return "objective_research_drone_weapons_mk2";
                }
            case ObjectiveTypeResearch.DroneDroneScanners2:
                {
                    return "objective_research_drone_scanners_2";
                }
            case ObjectiveTypeResearch.DroneDroneSupport2:
                {
                    return "objective_research_drone_support_2";
                }
            case ObjectiveTypeResearch.DroneDroneCommand4:
                {
                    return "objective_research_drone_command_4";
                }
            case ObjectiveTypeResearch.DroneDronePowerCell2:
                {
                    return "objective_research_drone_power_cell_2";
                }
            case ObjectiveTypeResearch.DroneAdvancedDroneCapabilities:
                {
                    return "objective_research_advanced_drone_capabilities";
                }
            case ObjectiveTypeResearch.DroneDroneCommand5:
                {
                    return "objective_research_drone_command_5";
                }
            case ObjectiveTypeResearch.DroneDroneScanners3:
                {
                    return "objective_research_drone_scanners_3";
                }
            case ObjectiveTypeResearch.DroneDroneSupport3:
                {
                    return "objective_research_drone_support_3";
                }
            case ObjectiveTypeResearch.DroneDroneWeaponsMK3:
                {
                    return "objective_research_drone_weapons_mk3";
                }
            case ObjectiveTypeResearch.DroneDroneCommand6:
                {
                    return "objective_research_drone_command_6";
                }
            case ObjectiveTypeResearch.DroneExperimentalDroneCapabilities:
                {
                    return "objective_research_drone_experimental_drone_capabilities";
                }
            case ObjectiveTypeResearch.SpecializedMechAttack:
                {
                    return "objective_research_mech_attack";
                }
            case ObjectiveTypeResearch.SpecializedMechDefense:
                {
                    return "objective_research_mech_defense";
                }
            case ObjectiveTypeResearch.SpecializedMechHealth:
                {
                    return "objective_research_mech_health";
                }
            case ObjectiveTypeResearch.SpecializedPrototypeAttack:
                {
                    return "objective_research_prototype_attack";
                }
            case ObjectiveTypeResearch.SpecializedPrototypeDefense:
                {
                    return "objective_research_prototype_defense";
                }
            case ObjectiveTypeResearch.SpecializedPrototypeHealth:
                {
                    return "objective_research_prototype_health";
                }
            case ObjectiveTypeResearch.SpecializedAlienAttack:
                {
                    return "objective_research_alien_attack";
                }
            case ObjectiveTypeResearch.SpecializedAlienDefense:
                {
                    return "objective_research_alien_defense";
                }
            case ObjectiveTypeResearch.SpecializedAlienHealth:
                {
                    return "objective_research_alien_health";
                }
        }

        return string.Empty;
    }

    /// <summary>
    /// Convenience overload that reads the carrier's level and subtype and passes them to the
    /// overload below. A null carrier throws when its members are read.
    /// </summary>
    public static string GetCarrierSpriteName(Carrier carrier)
    {
        return GetCarrierSpriteName(carrier.Level, carrier.Subtype);
    }

    /// <summary>
    /// Used to get string for dropships (level 1 - 5 are for the dropships we use now)
    /// We use this for the 0 level home base because the 0 level is not dependant on subtype 
    /// and we want specific images for codes that haven't been released yet
    /// </summary>
    public static string GetCarrierSpriteName(int level, string carrierClass)
    {
        // Example: level 3 with class "combat" gives "dropship_3_combat". Level 0, negative levels
        // and levels above 5 all give "dropship_0", and the class is ignored.
        return level > 0 && level <= 5 ? "dropship_" + level + "_" + carrierClass : "dropship_0";
    }

    /// <summary>
    /// Subtype string for a notification type. An unlisted value returns null.
    /// </summary>
    public static string GetNotificationSubtype(NotificationType notificationType)
    {
        switch (notificationType)
        {
            case NotificationType.Alliance: { return "alliance"; }
            case NotificationType.Social: { return "social"; }
            case NotificationType.Progress: { return "progress"; }
            case NotificationType.March: { return "march"; }
            case NotificationType.Misc: { return "misc"; }
        }
        return null;
    }

    /// <summary>
    /// Inverse of GetNotificationSubtype, but an unknown string throws ArgumentException instead of
    /// returning null.
    /// </summary>
    public static NotificationType GetNotificationType(string notificationSubtype)
    {
        switch (notificationSubtype)
        {
            case "alliance": { return NotificationType.Alliance; }
            case "social": { return NotificationType.Social; }
            case "progress": { return NotificationType.Progress; }
            case "march": { return NotificationType.March; }
            case "misc": { return NotificationType.Misc; }
        }
        throw new System.ArgumentException("Notification type [" + notificationSubtype + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Data string for a notification source, mostly the enum name in lower snake case.
    /// NapViolation has no case here, although GetNotificationSource(string) parses
    /// "nap_violation", so it returns null like any other unlisted source.
    /// </summary>
    public static string GetNotificationSource(NotificationSource notificationSource)
    {
        switch (notificationSource)
        {
            case NotificationSource.Create: return "create";
            case NotificationSource.DeclineInvite: return "decline_invite";
            case NotificationSource.Join: return "join";
            case NotificationSource.Leave: return "leave";
            case NotificationSource.Invite: return "invite";
            case NotificationSource.Kick: return "kick";
            case NotificationSource.Leader: return "leader";
            case NotificationSource.Promote: return "promote";
            case NotificationSource.Demote: return "demote";
            case NotificationSource.NameChange: return "name_change";
            case NotificationSource.Edit: return "edit";
            case NotificationSource.UseItem: return "use_item";
            case NotificationSource.OutpostCreated: return "outpost_created";
            case NotificationSource.AllyUpgrade: return "ally_upgrade";
            case NotificationSource.Rescue: return "rescue";
            case NotificationSource.AdminEdit: return "admin_edit";
            case NotificationSource.Teleport: return "teleport";
            case NotificationSource.ActivateLocation: return "activate_location";
            case NotificationSource.AddedNapAlliance: return "added_nap_alliance";
            case NotificationSource.RemovedNapAlliance: return "removed_nap_alliance";
            case NotificationSource.Rally: return "rally";
            case NotificationSource.RallyStart: return "rally_start";
            case NotificationSource.RallyCancel: return "rally_cancel";
            case NotificationSource.RallyFailed: return "rally_failed";
            case NotificationSource.RallyComplete: return "rally_complete";
            case NotificationSource.InteractRally: return "interact_rally";
            case NotificationSource.InteractRallyNPC: return "interact_rally_npc";
            case NotificationSource.InteractRallyMarch: return "interact_rally_march";
            case NotificationSource.ReceivedJoinRally: return "received_join_rally";
            case NotificationSource.JoinRallyReturning: return "join_rally_returning";
            case NotificationSource.InteractJoinRally: return "interact_join_rally";
            case NotificationSource.AllyRescue: return "ally_rescue";
            case NotificationSource.HeroLevelup: return "hero_levelup";
            case NotificationSource.ResearchLevelup: return "research_levelup";
            case NotificationSource.StructureLevelup: return "structure_levelup";
            case NotificationSource.VipLevelup: return "vip_levelup";
            case NotificationSource.ProductionComplete: return "production_complete";
            case NotificationSource.ReceivedAssist: return "received_assist";
            case NotificationSource.ReceivedDelivery: return "received_delivery";
            case NotificationSource.IncomingMarch: return "incoming_march";
            case NotificationSource.Attacked: return "attacked";
            case NotificationSource.Scouted: return "scouted";
            case NotificationSource.AssistDeparted: return "assist_departed";
            case NotificationSource.Return: return "return";
            case NotificationSource.Interacting: return "interacting";
            case NotificationSource.Recall: return "recall";
            case NotificationSource.InteractAssist: return "interact_assist";
            case NotificationSource.InteractDelivery: return "interact_delivery";
            case NotificationSource.StationReturning: return "station_returning";
            case NotificationSource.InteractAttackMarch: return "interact_attack_march";
            case NotificationSource.InteractAttackCity: return "interact_attack_city";
            case NotificationSource.InteractScout: return "interact_scout";
            case NotificationSource.InteractFailed: return "interact_failed";
            case NotificationSource.InteractTransfer: return "interact_transfer";
            case NotificationSource.InteractBuild: return "interact_build";
            case NotificationSource.InteractGather: return "interact_gather";
            case NotificationSource.InteractAttackNpc: return "interact_attack_npc";
            case NotificationSource.InteractContest: return "interact_contest";
            case NotificationSource.InteractSecure: return "interact_secure";
            case NotificationSource.InteractHunt: return "interact_hunt";
            case NotificationSource.HeroReturned: return "hero_returned";
            case NotificationSource.HeroReleased: return "hero_released";
            case NotificationSource.HeroExecuted: return "hero_executed";
            case NotificationSource.HeroRevived: return "hero_revived";
            case NotificationSource.DroneReady: return "drone_ready";
            case NotificationSource.DroneReturned: return "drone_returned";
            case NotificationSource.CityDemolished: return "city_demolished";
            case NotificationSource.CityNuked: return "city_nuked";
            case NotificationSource.MarchNuked: return "march_nuked";
            case NotificationSource.SaleAvailable: return "sale_available";
            case NotificationSource.TitleGranted: return "title_granted";
            case NotificationSource.TitleRevoked: return "title_revoked";
        }
        return null;
    }

    /// <summary>
    /// Parses a notification source string. An unknown or null string throws ArgumentException.
    /// Keep this list in step with the enum-to-string overload above, which matches it string for
    /// string except for "nap_violation".
    /// </summary>
    public static NotificationSource GetNotificationSource(string notificationSource)
    {
        switch (notificationSource)
        {
            case "create": return NotificationSource.Create;
            case "decline_invite": return NotificationSource.DeclineInvite;
            case "join": return NotificationSource.Join;
            case "leave": return NotificationSource.Leave;
            case "invite": return NotificationSource.Invite;
            case "kick": return NotificationSource.Kick;
            case "leader": return NotificationSource.Leader;
            case "promote": return NotificationSource.Promote;
            case "demote": return NotificationSource.Demote;
            case "name_change": return NotificationSource.NameChange;
            case "edit": return NotificationSource.Edit;
            case "use_item": return NotificationSource.UseItem;
            case "outpost_created": return NotificationSource.OutpostCreated;
            case "ally_upgrade": return NotificationSource.AllyUpgrade;
            case "rescue": return NotificationSource.Rescue;
            case "admin_edit": return NotificationSource.AdminEdit;
            case "teleport": return NotificationSource.Teleport;
            case "activate_location": return NotificationSource.ActivateLocation;
            case "added_nap_alliance": return NotificationSource.AddedNapAlliance;
            case "removed_nap_alliance": return NotificationSource.RemovedNapAlliance;
            // Parsed here only; the enum-to-string overload has no case for this value.
            case "nap_violation": return NotificationSource.NapViolation;
            case "rally": return NotificationSource.Rally;
            case "rally_start": return NotificationSource.RallyStart;
            case "rally_cancel": return NotificationSource.RallyCancel;
            case "rally_failed": return NotificationSource.RallyFailed;
            case "rally_complete": return NotificationSource.RallyComplete;
            case "interact_rally": return NotificationSource.InteractRally;
            case "interact_rally_npc": return NotificationSource.InteractRallyNPC;
            case "interact_rally_march": return NotificationSource.InteractRallyMarch;
            case "received_join_rally": return NotificationSource.ReceivedJoinRally;
            case "join_rally_returning": return NotificationSource.JoinRallyReturning;
            case "interact_join_rally": return NotificationSource.InteractJoinRally;
            case "ally_rescue": return NotificationSource.AllyRescue;
            case "hero_levelup": return NotificationSource.HeroLevelup;
            case "research_levelup": return NotificationSource.ResearchLevelup;
            case "structure_levelup": return NotificationSource.StructureLevelup;
            case "vip_levelup": return NotificationSource.VipLevelup;
            case "production_complete": return NotificationSource.ProductionComplete;
            case "received_assist": return NotificationSource.ReceivedAssist;
            case "received_delivery": return NotificationSource.ReceivedDelivery;
            case "incoming_march": return NotificationSource.IncomingMarch;
            case "attacked": return NotificationSource.Attacked;
            case "scouted": return NotificationSource.Scouted;
            case "assist_departed": return NotificationSource.AssistDeparted;
            case "return": return NotificationSource.Return;
            case "interacting": return NotificationSource.Interacting;
            case "recall": return NotificationSource.Recall;
            case "interact_assist": return NotificationSource.InteractAssist;
            case "interact_delivery": return NotificationSource.InteractDelivery;
            case "station_returning": return NotificationSource.StationReturning;
            case "interact_attack_march": return NotificationSource.InteractAttackMarch;
            case "interact_attack_city": return NotificationSource.InteractAttackCity;
            case "interact_scout": return NotificationSource.InteractScout;
            case "interact_failed": return NotificationSource.InteractFailed;
            case "interact_transfer": return NotificationSource.InteractTransfer;
            case "interact_build": return NotificationSource.InteractBuild;
            case "interact_gather": return NotificationSource.InteractGather;
            case "interact_attack_npc": return NotificationSource.InteractAttackNpc;
            case "interact_contest": return NotificationSource.InteractContest;
            case "interact_secure": return NotificationSource.InteractSecure;
            case "interact_hunt": return NotificationSource.InteractHunt;
            case "hero_returned": return NotificationSource.HeroReturned;
            case "hero_released": return NotificationSource.HeroReleased;
            case "hero_executed": return NotificationSource.HeroExecuted;
            case "hero_revived": return NotificationSource.HeroRevived;
            case "drone_ready": return NotificationSource.DroneReady;
            case "drone_returned": return NotificationSource.DroneReturned;
            case "city_demolished": return NotificationSource.CityDemolished;
            case "city_nuked": return NotificationSource.CityNuked;
            case "march_nuked": return NotificationSource.MarchNuked;
            case "sale_available": return NotificationSource.SaleAvailable;
            case "title_granted": return NotificationSource.TitleGranted;
            case "title_revoked": return NotificationSource.TitleRevoked;
        }
        throw new System.ArgumentException("Notification source string [" + notificationSource + "] not mapped to a NotificationSource enum!");
    }

    /// <summary>
    /// Parses a location surface subtype, "land" or "water". Anything else throws.
    /// </summary>
    public static LocationType GetLocationType(string subtype)
    {
        switch (subtype)
        {
            case "land": { return LocationType.land; }
            case "water": { return LocationType.water; }
        }
        throw new System.ArgumentException("Sub type [" + subtype + "] not mapped to a location type!");
    }

    /// <summary>
    /// Inverse of GetLocationType; an unlisted value throws.
    /// </summary>
    public static string GetLocationSubtype(LocationType locationType)
    {
        switch (locationType)
        {
            case LocationType.land: { return "land"; }
            case LocationType.water: { return "water"; }
        }
        throw new System.ArgumentException("Location type [" + locationType + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Subtype string for a city type, read from City's constants rather than written as literals.
    /// GetCityType below matches the literals "home" and "outpost", so the two round-trip only
    /// while those constants hold the same strings.
    /// </summary>
    public static string GetCitySubtype(CityType cityType)
    {
        switch (cityType)
        {
            // Read from City so the value comes from a single shared definition.
            case CityType.home: { return City.HomeSubtype; }
            case CityType.outpost: { return City.OutpostSubtype; }
        }
        throw new System.ArgumentException("City type [" + cityType + "] invalid!");
    }

    /// <summary>
    /// Parses a city subtype. An unknown string throws ArgumentException.
    /// </summary>
    public static CityType GetCityType(string subtype)
    {
        switch (subtype)
        {
            case "home": { return CityType.home; }
            case "outpost": { return CityType.outpost; }
        }
        throw new System.ArgumentException("Sub type [" + subtype + "] not mapped to a city type!");
    }

    /// <summary>
    /// Subtype string for a city core. The strings equal the matching structure subtypes from
    /// GetStructureSubtype. An unlisted value, other included, throws ArgumentException.
    /// </summary>
    public static string GetCityCoreSubtype(CityCoreSubtype cityCoreSubtype)
    {
        switch (cityCoreSubtype)
        {
            case CityCoreSubtype.headquarters: { return "headquarters"; }
            case CityCoreSubtype.outpost_harvest: { return "outpost_harvest"; }
            case CityCoreSubtype.outpost_strategic: { return "outpost_strategic"; }
        }
        throw new System.ArgumentException("City Core Subtype [" + cityCoreSubtype + "] invalid!");
    }

    /// <summary>
    /// Reverse lookup that does not throw: any other string, null included, returns
    /// CityCoreSubtype.other.
    /// </summary>
    public static CityCoreSubtype GetCityCoreSubtype(string subtype)
    {
        switch (subtype)
        {
            case "headquarters": { return CityCoreSubtype.headquarters; }
            case "outpost_harvest": { return CityCoreSubtype.outpost_harvest; }
            case "outpost_strategic": { return CityCoreSubtype.outpost_strategic; }
        }
        // other absorbs every unrecognised core, including other structure subtypes.
        return CityCoreSubtype.other;
    }

    /// <summary>
    /// Parses a drone mission category. An unknown string throws.
    /// </summary>
    public static DroneMissionCategoryType GetDroneMissionCategoryType(string subtype)
    {
        switch (subtype)
        {
            case "collect": { return DroneMissionCategoryType.Collect; }
            case "rescue": { return DroneMissionCategoryType.Rescue; }
            case "salvage": { return DroneMissionCategoryType.Salvage; }
        }
        throw new System.ArgumentException("Sub type [" + subtype + "] not mapped to a drone mission category type!");
    }

    /// <summary>
    /// Inverse of GetDroneMissionCategoryType; an unlisted value throws.
    /// </summary>
    public static string GetDroneMissionCategorySubtype(DroneMissionCategoryType droneMissionCategoryType)
    {
        switch (droneMissionCategoryType)
        {
            case DroneMissionCategoryType.Collect: { return "collect"; }
            case DroneMissionCategoryType.Rescue: { return "rescue"; }
            case DroneMissionCategoryType.Salvage: { return "salvage"; }
        }
        throw new System.ArgumentException("Drone mission category type [" + droneMissionCategoryType + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Label key for world locations held by non-player forces: the ten invasion sites in three
    /// label groups, black ops sectors, crashed dropships and covert testing stations. Every other
    /// subtype throws ArgumentException, resource tiles such as "farm_1" included, so callers
    /// should check the tile kind first.
    /// </summary>
    public static string GetUnitTileName(string subtype)
    {
        switch (subtype)
        {
            case "invasion_ufo_landing_site_1":
            case "invasion_ufo_landing_site_2":
            case "invasion_ufo_landing_site_3":
            case "invasion_ufo_landing_site_4":
            case "invasion_ufo_landing_site_5":
                {
                    return "ufo_landing_site_text";
                }

            case "invasion_invaded_city_6":
            case "invasion_invaded_city_7":
            case "invasion_invaded_city_8":
                {
                    return "invaded_city_text";
                }

            case "invasion_bastion_9":
            case "invasion_bastion_10":
                {
                    return "mothership_text";
                }

            case "black_ops_sector_1":
            case "black_ops_sector_2":
            case "black_ops_sector_3":
            case "black_ops_sector_4":
            case "black_ops_sector_5":
            case "black_ops_sector_6":
            case "black_ops_sector_7":
            case "black_ops_sector_8":
            case "black_ops_sector_9":
            case "black_ops_sector_10":
                {
                    return "blackopsteam_text";
                }

            case "crashed_dropship_1":
            case "crashed_dropship_2":
            case "crashed_dropship_3":
            case "crashed_dropship_4":
            case "crashed_dropship_5":
            case "crashed_dropship_6":
            case "crashed_dropship_7":
            case "crashed_dropship_8":
            case "crashed_dropship_9":
            case "crashed_dropship_10a":
            case "crashed_dropship_10b":
                {
                    return "downed_dropship_text";
                }

            case "covert_testing_station_1a":
            case "covert_testing_station_1b":
            case "covert_testing_station_1c":
            case "covert_testing_station_1d":
            case "covert_testing_station_2a":
            case "covert_testing_station_2b":
            case "covert_testing_station_2c":
            case "covert_testing_station_2d":
            case "covert_testing_station_3a":
            case "covert_testing_station_3b":
            case "covert_testing_station_3c":
            case "covert_testing_station_3d":
            case "covert_testing_station_4a":
            case "covert_testing_station_4b":
            case "covert_testing_station_4c":
            case "covert_testing_station_4d":
            case "covert_testing_station_5a":
            case "covert_testing_station_5b":
            case "covert_testing_station_5c":
            case "covert_testing_station_5d":
            case "covert_testing_station_6a":
            case "covert_testing_station_6b":
            case "covert_testing_station_6c":
            case "covert_testing_station_6d":
            case "covert_testing_station_7a":
            case "covert_testing_station_7b":
            case "covert_testing_station_7c":
            case "covert_testing_station_7d":
            case "covert_testing_station_8a":
            case "covert_testing_station_8b":
            case "covert_testing_station_8c":
            case "covert_testing_station_8d":
            case "covert_testing_station_9a":
            case "covert_testing_station_9b":
            case "covert_testing_station_9c":
            case "covert_testing_station_9d":
            case "covert_testing_station_10a":
            case "covert_testing_station_10b":
            case "covert_testing_station_10c":
            case "covert_testing_station_10d":
                {
                    return "covert_testing_station_text";
                }
        }
        // Thrown for player and resource tiles too, not only for misspelled NPC subtypes.
        throw new System.ArgumentException("Subtype [" + subtype + "] not mapped to a ufo type!");
    }
    //Used to check if a world tile is an npc one.
    public static bool IsNpcTile(string subtype)
    {
        // True only for the ten invasion subtypes, the set GetWorldLocationBaseType maps to
        // Aliens. Black ops, crashed dropship and covert testing station tiles return false here,
        // even though GetUnitTileName gives them labels.
        switch (subtype)
        {
            case "invasion_ufo_landing_site_1":
            case "invasion_ufo_landing_site_2":
            case "invasion_ufo_landing_site_3":
            case "invasion_ufo_landing_site_4":
            case "invasion_ufo_landing_site_5":
            case "invasion_invaded_city_6":
            case "invasion_invaded_city_7":
            case "invasion_invaded_city_8":
            case "invasion_bastion_9":
            case "invasion_bastion_10":
                {
                    return true;
                }
            default:
                {
                    return false;
                }
        }
    }

    //Used to check if a world tile is an event one.
    public static bool IsEventTile(string subtype)
    {
        // Only black ops sectors 1 to 5 count. Sectors 6 to 10 return false, although
        // GetWorldLocationBaseType puts all ten in BlackOpsSector.
        switch (subtype)
        {
            case "black_ops_sector_1":
            case "black_ops_sector_2":
            case "black_ops_sector_3":
            case "black_ops_sector_4":
            case "black_ops_sector_5":
                {
                    return true;
                }
            default:
                {
                    return false;
                }
        }
    }


    /// <summary>
    /// Maps a challenge event subtype to its challenge type. Most flash variants share the type of
    /// their regular counterpart. The flash alliance outpost challenge has a type of its own,
    /// AllianceDefeatOutposts, with no regular alliance counterpart listed. An unknown subtype
    /// throws ArgumentException from the default branch.
    /// </summary>
    public static ChallengeType GetChallengeType(string challengeSubType)
    {
        switch (challengeSubType)
        {
            case "challenge_gain_any_currency_event":
            // The flash variant is counted as the same challenge type as its regular form.
            case "challenge_flash_gain_any_currency_event":
                {
                    return ChallengeType.GainCurrency;
                }
            case "challenge_gain_power_event":
            case "challenge_flash_gain_power_event":
                {
                    return ChallengeType.GainPower;
                }
            case "challenge_gain_hero_xp_event":
                {
                    return ChallengeType.GainHeroXP;
                }
            case "challenge_raid_enemy_currency_event":
                {
                    return ChallengeType.RaidCurrency;
                }
            case "challenge_damage_enemy_cities_event":
            case "challenge_flash_damage_enemy_cities_event":
                {
                    return ChallengeType.DamageCitiesOrOutposts;
                }
            case "challenge_gain_unit_power_event":
            case "challenge_flash_gain_unit_power_event":
                {
                    return ChallengeType.GainUnitPower;
                }
            case "challenge_defeat_aliens_event":
            case "challenge_flash_defeat_aliens_event":
                {
                    return ChallengeType.DefeatAliens;
                }
            case "challenge_alliance_defeat_aliens_event":
            case "challenge_flash_alliance_defeat_aliens_event":
                {
                    return ChallengeType.AllianceDefeatAliens;
                }
            case "challenge_casino_spins_event":
            case "challenge_flash_casino_spins_event":
                {
                    return ChallengeType.CasinoSpinsEvent;
                }
            case "challenge_destroy_outposts_event":
                {
                    return ChallengeType.DestroyOutpostEvent;
                }
            case "challenge_defeat_troops_event":
            case "challenge_flash_defeat_troops_event":
                {
                    return ChallengeType.DefeatEnemyTroops;
                }
            case "challenge_gain_power_research_event":
                {
                    return ChallengeType.GainResearchPower;
                }
            case "challenge_alliance_gain_power_event":
            case "challenge_flash_alliance_gain_power_event":
                {
                    return ChallengeType.AllianceGainPower;
                }
            case "challenge_alliance_defeat_troops_event":
                {
                    return ChallengeType.AllianceDefeatEnemyTroops;
                }
            case "challenge_alliance_gain_hero_xp_event":
            case "challenge_flash_alliance_gain_hero_xp_event":
                {
                    return ChallengeType.AllianceGainHeroXP;
                }
            case "challenge_alliance_casino_spins_event":
                {
                    return ChallengeType.AllianceCasinoSpinsEvent;
                }
            case "challenge_alliance_gain_any_currency_event":
            case "challenge_flash_alliance_gain_any_currency_event":
                {
                    return ChallengeType.AllianceGainResources;
                }
            case "challenge_alliance_gain_resources_neutronium_event":
                {
                    return ChallengeType.AllianceGainNeutroniumEvent;
                }
            case "challenge_daily_alliance_mission_event":
            case "challenge_flash_daily_alliance_mission_event":
                {
                    return ChallengeType.MissionEvent;
                }
            case "challenge_mega_mission_event":
                {
                    return ChallengeType.MegaEvent;
                }
            case "challenge_sustained_gain_unit_power_event":
                {
                    return ChallengeType.SustainedGainUnitPower;
                }
            case "challenge_sustained_raid_enemy_currency_event":
                {
                    return ChallengeType.SustainedRaidCurrency;
                }
            case "challenge_sustained_gain_hero_xp_event":
                {
                    return ChallengeType.SustainedGainHeroXP;
                }
            case "challenge_sustained_gain_resources_event":
                {
                    return ChallengeType.SustainedGainResources;
                }
            case "challenge_defeat_invaders_event":
                {
                    return ChallengeType.DefeatInvaders;
                }
            // Only a flash form exists for this type.
            case "challenge_flash_alliance_destroy_outposts_event":
                {
                    return ChallengeType.AllianceDefeatOutposts;
                }
            case "challenge_alliance_defeat_invaders_event":
            case "challenge_flash_alliance_defeat_invaders_event":
                {
                    return ChallengeType.AllianceDefeatInvaders;
                }
            case "challenge_sustained_defeat_troops_event":
                {
                    return ChallengeType.SustainedDefeatTroops;
                }
            case "challenge_sustained_defeat_invaders_event":
                {
                    return ChallengeType.SustainedDefeatInvaders;
                }
            case "challenge_execute_heroes_event":
                {
                    return ChallengeType.ExecuteHeroes;
                }
            case "challenge_sustained_alliance_defeat_aliens_event":
                {
                    return ChallengeType.AllianceSustainedDefeatAliens;
                }
            default:
                {
                    // The default branch throws, so no unknown challenge can pass silently.
                    throw new System.ArgumentException("Sub type [" + challengeSubType + "] not mapped to a challenge type!");
                }
        }
    }

    /// <summary>
    /// Converts a production counter subtype into the unit subtype it counts. Counter names put the
    /// line first and the tier after, while unit subtypes put the tier first. Example:
    /// "air_t2_produced" gives "tier_2_air_vehicle". An unknown counter throws.
    /// GetUnitStringFromProductionCounter further down gives the same results and also covers the
    /// tier 4 specialised counters.
    /// </summary>
    public static string GetUnitSubtypeFromUnitCounterSubtype(string subtype)
    {
        switch (subtype)
        {
            // The tier 0 counter maps to the defense with no line name.
            case "basic_defense_t0_produced": return "tier_0_defense";
            case "basic_defense_t1_produced": return "tier_1_basic_defense";
            case "advanced_defense_t1_produced": return "tier_1_advanced_defense";
            case "experimental_defense_t1_produced": return "tier_1_experimental_defense";
            case "air_defense_t1_produced": return "tier_1_air_defense";
            case "basic_defense_t2_produced": return "tier_2_basic_defense";
            case "advanced_defense_t2_produced": return "tier_2_advanced_defense";
            case "experimental_defense_t2_produced": return "tier_2_experimental_defense";
            case "air_defense_t2_produced": return "tier_2_air_defense";
            case "basic_defense_t3_produced": return "tier_3_basic_defense";
            case "advanced_defense_t3_produced": return "tier_3_advanced_defense";
            case "experimental_defense_t3_produced": return "tier_3_experimental_defense";
            case "air_defense_t3_produced": return "tier_3_air_defense";
            case "basic_defense_t4_produced": return "tier_4_basic_defense";
            case "advanced_defense_t4_produced": return "tier_4_advanced_defense";
            case "experimental_defense_t4_produced": return "tier_4_experimental_defense";
            case "air_defense_t4_produced": return "tier_4_air_defense";
            case "light_infantry_t1_produced": return "tier_1_light_infantry";
            case "heavy_infantry_t1_produced": return "tier_1_heavy_infantry";
            // In counter names "vehicle" means the ground vehicle line.
            case "vehicle_t1_produced": return "tier_1_ground_vehicle";
            // In counter names "air" means the air vehicle line, not air defense.
            case "air_t1_produced": return "tier_1_air_vehicle";
            case "light_infantry_t2_produced": return "tier_2_light_infantry";
            case "heavy_infantry_t2_produced": return "tier_2_heavy_infantry";
            case "vehicle_t2_produced": return "tier_2_ground_vehicle";
            case "air_t2_produced": return "tier_2_air_vehicle";
            case "light_infantry_t3_produced": return "tier_3_light_infantry";
            case "heavy_infantry_t3_produced": return "tier_3_heavy_infantry";
            case "vehicle_t3_produced": return "tier_3_ground_vehicle";
            case "air_t3_produced": return "tier_3_air_vehicle";
            case "light_infantry_t4_produced": return "tier_4_light_infantry";
            case "heavy_infantry_t4_produced": return "tier_4_heavy_infantry";
            case "vehicle_t4_produced": return "tier_4_ground_vehicle";
            case "air_t4_produced": return "tier_4_air_vehicle";
        }
        throw new System.ArgumentException("Subtype [" + subtype + "] is not mapped to a unit!");
    }


    /// <summary>
    /// Extension method that parses an item subtype into ItemType. An unknown or null subtype
    /// throws ArgumentException from the default branch.
    /// </summary>
    public static ItemType GetItemTypeFromSubtype(this string subtype)
    {
        switch (subtype)
        {
            case "boost_3m":
                return ItemType.Boost_3m;
            case "boost_15m":
                return ItemType.Boost_15m;
            case "boost_1h":
                return ItemType.Boost_1h;
            case "boost_3h":
                return ItemType.Boost_3h;
            case "boost_8h":
                return ItemType.Boost_8h;
            case "boost_15h":
                return ItemType.Boost_15h;
            case "boost_1d":
                return ItemType.Boost_1d;
            case "boost_3d":
                return ItemType.Boost_3d;
            case "boost_10d":
                return ItemType.Boost_10d;
            case "currency2_7k":
                return ItemType.Currency2_7k;
            case "currency2_30k":
                return ItemType.Currency2_30k;
            case "currency2_90k":
                return ItemType.Currency2_90k;
            case "currency2_250k":
                return ItemType.Currency2_250k;
            case "currency2_600k":
                return ItemType.Currency2_600k;
            case "currency3_30k":
                return ItemType.Currency3_30k;
            case "currency3_150k":
                return ItemType.Currency3_150k;
            case "currency3_500k":
                return ItemType.Currency3_500k;
            case "currency3_2m":
                return ItemType.Currency3_2m;
            case "currency3_6m":
                return ItemType.Currency3_6m;
            case "currency4_30k":
                return ItemType.Currency4_30k;
            case "currency4_150k":
                return ItemType.Currency4_150k;
            case "currency4_500k":
                return ItemType.Currency4_500k;
            case "currency4_2m":
                return ItemType.Currency4_2m;
            case "currency4_6m":
                return ItemType.Currency4_6m;
            case "currency5_30k":
                return ItemType.Currency5_30k;
            case "currency5_150k":
                return ItemType.Currency5_150k;
            case "currency5_500k":
                return ItemType.Currency5_500k;
            case "currency5_2m":
                return ItemType.Currency5_2m;
            case "currency5_6m":
                return ItemType.Currency5_6m;
            case "currency6_30k":
                return ItemType.Currency6_30k;
            case "currency6_150k":
                return ItemType.Currency6_150k;
            case "currency6_500k":
                return ItemType.Currency6_500k;
            case "currency6_2m":
                return ItemType.Currency6_2m;
            case "currency6_6m":
                return ItemType.Currency6_6m;
            case "currency7_3k":
                return ItemType.Currency7_3k;
            case "currency7_15k":
                return ItemType.Currency7_15k;
            case "currency7_50k":
                return ItemType.Currency7_50k;
            case "currency7_200k":
                return ItemType.Currency7_200k;
            case "currency7_600k":
                return ItemType.Currency7_600k;
            case "boost_currency3_1d":
                return ItemType.Boost_Currency3_1d;
            case "boost_currency3_7d":
                return ItemType.Boost_Currency3_7d;
            case "boost_currency4_1d":
                return ItemType.Boost_Currency4_1d;
            case "boost_currency4_7d":
                return ItemType.Boost_Currency4_7d;
            case "boost_currency5_1d":
                return ItemType.Boost_Currency5_1d;
            case "boost_currency5_7d":
                return ItemType.Boost_Currency5_7d;
            case "boost_currency6_1d":
                return ItemType.Boost_Currency6_1d;
            case "boost_currency6_7d":
                return ItemType.Boost_Currency6_7d;
            case "boost_currency7_1d":
                return ItemType.Boost_Currency7_1d;
            case "boost_currency7_7d":
                return ItemType.Boost_Currency7_7d;
            case "hero_xp_5k":
                return ItemType.HeroXP_5k;
            case "hero_xp_20k":
                return ItemType.HeroXP_20k;
            case "hero_xp_100k":
                return ItemType.HeroXP_100k;
            case "hero_xp_500k":
                return ItemType.HeroXP_500k;
            case "hero_xp_boost_6h":
                return ItemType.Boost_HeroXP_6h;
            case "hero_xp_boost_12h":
                return ItemType.Boost_HeroXP_12h;
            case "hero_xp_boost_1d":
                return ItemType.Boost_HeroXP_1d;
            case "shield_8h":
                return ItemType.Shield_8h;
            case "shield_1d":
                return ItemType.Shield_1d;
            case "shield_3d":
                return ItemType.Shield_3d;
            case "antiscout_1d":
                return ItemType.AntiScout_1d;
            case "antiscout_7d":
                return ItemType.AntiScout_7d;
            case "fake_army_8h":
                return ItemType.FakeArmy_8h;
            case "vip_time_30m":
                return ItemType.VIPTime_30m;
            case "vip_time_1h":
                return ItemType.VIPTime_1h;
            case "vip_time_2h":
                return ItemType.VIPTime_2h;
            case "vip_time_6h":
                return ItemType.VIPTime_6h;
            case "vip_time_1d":
                return ItemType.VIPTime_1d;
            case "vip_time_7d":
                return ItemType.VIPTime_7d;
            case "vip_time_30d":
                return ItemType.VIPTime_30d;
            case "vip_points_150":
                return ItemType.VIPPoints_150;
            case "vip_points_300":
                return ItemType.VIPPoints_300;
            case "vip_points_1000":
                return ItemType.VIPPoints_1000;
            case "vip_points_5000":
                return ItemType.VIPPoints_5000;
            case "new_missions_category1":
                return ItemType.NewMissions_Category1;
            case "new_missions_category2":
                return ItemType.NewMissions_Category2;
            case "city_teleport_newbie":
                return ItemType.CityTeleport_Newbie;
            case "city_teleport":
                return ItemType.CityTeleport;
            case "city_teleport_random":
                return ItemType.CityTeleport_Random;
            case "city_relocate_newbie":
                return ItemType.CityRelocate_Newbie;
            case "city_relocate":
                return ItemType.CityRelocate;
            case "march_25_percent_boost":
                return ItemType.Boost_March_25PercentSpeed;
            case "march_50_percent_boost":
                return ItemType.Boost_March_50PercentSpeed;
            case "march_25_percent_capacity":
                return ItemType.Boost_March_25PercentCapacity;
            case "march_50_percent_capacity":
                return ItemType.Boost_March_50PercentCapacity;
            case "combat_attack_boost_12h":
                return ItemType.Boost_Combat_Attack_12h;
            case "combat_attack_boost_1d":
                return ItemType.Boost_Combat_Attack_1d;
            case "combat_defense_boost_12h":
                return ItemType.Boost_Combat_Defense_12h;
            case "combat_defense_boost_1d":
                return ItemType.Boost_Combat_Defense_1d;
            case "march_gather_boost_24h":
                return ItemType.Boost_MarchGather_24h;
            case "march_gather_boost_7d":
                return ItemType.Boost_MarchGather_7d;
            case "player_rename":
                return ItemType.PlayerRename;
            case "alliance_rename":
                return ItemType.AllianceRename;
            case "hero_rename":
                return ItemType.HeroRename;
            case "hero_skill_reset":
                return ItemType.HeroSkillReset;
            case "hero_monster_skill_reset":
                return ItemType.HeroMonsterSkillReset;
            case "hero_icon":
                return ItemType.HeroIcon;
            case "carrier_change":
                return ItemType.CarrierChange;
            case "structure_move":
                return ItemType.StructureMove;
            case "mobile_outpost_vehicle":
                return ItemType.MobileOutpostVehicle;
            case "march_recall":
                return ItemType.MarchRecall;
            case "high_spin":
                return ItemType.HighSpin;
            case "core_neutronium_crystal":
                return ItemType.Core_NeutroniumCrystal;

            case "core_alien_power_core":
                return ItemType.Core_AlienPowerCore;
            case "core_alien_component":
                return ItemType.Core_AlienComponent;
            case "core_alien_armor":
                return ItemType.Core_AlienArmor;
            case "core_data_disk":
                return ItemType.Core_DataDisk;
            case "core_classified_documents":
                return ItemType.Core_Classified_Document;
            case "armory_blueprints":
            // Both subtypes map to the same item type, so this mapping cannot be reversed one to
            // one.
            case "research_notes":
                return ItemType.Armory_Blueprints;

            case "bundle_basic_speedup_chest":
                return ItemType.Bundle_BasicSpeedupChest;
            case "bundle_speedup_chest":
                return ItemType.Bundle_SpeedupChest;
            case "bundle_expert_speedup_chest":
                return ItemType.Bundle_ExpertSpeedupChest;
            case "bundle_basic_resoure_chest":
                return ItemType.Bundle_BasicResourceChest;
            case "bundle_resoure_chest":
                return ItemType.Bundle_ResourceChest;
            case "bundle_expert_resoure_chest":
                return ItemType.Bundle_ExpertResourceChest;
            case "bundle_basic_experience_chest":
                return ItemType.Bundle_BasicExperienceChest;
            case "bundle_expert_experience_chest":
                return ItemType.Bundle_ExpertExperienceChest;
            case "bundle_basic_defense_chest":
                return ItemType.Bundle_BasicDefenseChest;
            case "bundle_defense_chest":
                return ItemType.Bundle_DefenseChest;
            case "bundle_expert_defense_chest":
                return ItemType.Bundle_ExpertDefenseChest;
            case "bundle_basic_attack_chest":
                return ItemType.Bundle_BasicAttackChest;
            case "bundle_attack_chest":
                return ItemType.Bundle_AttackChest;
            case "bundle_expert_attack_chest":
                return ItemType.Bundle_ExpertAttackChest;
            case "bundle_escape_chest":
                return ItemType.Bundle_EscapeChest;
            case "bundle_shield_chest":
                return ItemType.Bundle_ShieldChest;
            case "bundle_crafting_loot":
                return ItemType.Bundle_ArmoryCrate;
            case "bundle_crafting_loot_epic":
                return ItemType.Bundle_SwarmCrate;
            case "bundle_power_cores":
                return ItemType.Bundle_PowerCores;

            case "bundle_alien_component":
                return ItemType.Bundle_AlienComponents;
            case "bundle_alien_armor":
                return ItemType.Bundle_AlienArmor;
            case "bundle_data_disk":
                return ItemType.Bundle_DataDisks;
            case "bundle_classified_documents":
                return ItemType.Bundle_ClassifiedDocuments;
            case "bundle_armory_blueprints":
                return ItemType.Bundle_ArmoryBlueprints;

            case "player_move_pack":
                return ItemType.Player_Move_Pack;
            case "returning_player_pack":
                return ItemType.Player_Returning_Pack;
            case "crafting_ballistic_plates":
                return ItemType.Crafting_BallisticPlates;
            case "crafting_kevlar_fiber":
                return ItemType.Crafting_KevlarFiber;
            case "crafting_ceramics":
                return ItemType.Crafting_Ceramics;
            case "crafting_titanium":
                return ItemType.Crafting_Titanium;
            case "crafting_doron_plate":
                return ItemType.Crafting_DoronPlate;
            case "crafting_carbon_fiber":
                return ItemType.Crafting_CarbonFiber;

            case "crafting_plastic":
                return ItemType.Crafting_Plastic;
            case "crafting_durable_fabric":
                return ItemType.Crafting_DurableFabric;
            case "crafting_leather":
                return ItemType.Crafting_Leather;
            case "crafting_rubber":
                return ItemType.Crafting_Rubber;
            case "crafting_synthetic_fiber":
                return ItemType.Crafting_SyntheticFiber;

            case "crafting_gunpowder":
                return ItemType.Crafting_Gunpowder;
            case "crafting_shells":
                return ItemType.Crafting_Shells;
            case "crafting_scope":
                return ItemType.Crafting_Scope;
            case "crafting_silencer":
                return ItemType.Crafting_Silencer;
            case "crafting_grip":
                return ItemType.Crafting_Grip;
            case "crafting_magazine":
                return ItemType.Crafting_Magazine;
            case "crafting_gunmetal":
                return ItemType.Crafting_Gunmetal;
            case "crafting_chrome_alloy":
                return ItemType.Crafting_ChromeAlloy;
            case "crafting_steel":
                return ItemType.Crafting_Steel;
            case "hero_energy_100":
                return ItemType.HeroEnergy_100;
            case "hero_energy_500":
                return ItemType.HeroEnergy_500;
            case "hero_energy_1000":
                return ItemType.HeroEnergy_1000;
            // Any subtype not listed ends here, so each new item needs a case before it can be
            // parsed.
            default:

                throw new System.ArgumentException("Subtype [" + subtype + "] is not mapped to an item!");
        }
    }

    /// <summary>
    /// Maps each tier-prefixed unit subtype to a tier-specific value. Its coverage differs from the
    /// other unit lookups: it includes the alien and black ops tiers, but not
    /// "tier_4_prototype_infantry_defense", which GetUnitTypesFromSubtype accepts, so that subtype
    /// throws here. An unknown subtype throws ArgumentException.
    /// </summary>
    public static UnitSpecificType GetUnitSpecificType(string subtype)
    {
        switch (subtype)
        {
            case "tier_1_light_infantry":
                return UnitSpecificType.LightInfantry_Tier1;
            case "tier_2_light_infantry":
                return UnitSpecificType.LightInfantry_Tier2;
            case "tier_3_light_infantry":
                return UnitSpecificType.LightInfantry_Tier3;
            case "tier_4_light_infantry":
                return UnitSpecificType.LightInfantry_Tier4;
            case "tier_1_heavy_infantry":
                return UnitSpecificType.HeavyInfantry_Tier1;
            case "tier_2_heavy_infantry":
                return UnitSpecificType.HeavyInfantry_Tier2;
            case "tier_3_heavy_infantry":
                return UnitSpecificType.HeavyInfantry_Tier3;
            case "tier_4_heavy_infantry":
                return UnitSpecificType.HeavyInfantry_Tier4;
            case "tier_1_ground_vehicle":
                return UnitSpecificType.GroundVehicle_Tier1;
            case "tier_2_ground_vehicle":
                return UnitSpecificType.GroundVehicle_Tier2;
            case "tier_3_ground_vehicle":
                return UnitSpecificType.GroundVehicle_Tier3;
            case "tier_4_ground_vehicle":
                return UnitSpecificType.GroundVehicle_Tier4;
            case "tier_1_air_vehicle":
                return UnitSpecificType.AirVehicle_Tier1;
            case "tier_2_air_vehicle":
                return UnitSpecificType.AirVehicle_Tier2;
            case "tier_3_air_vehicle":
                return UnitSpecificType.AirVehicle_Tier3;
            case "tier_4_air_vehicle":
                return UnitSpecificType.AirVehicle_Tier4;
            case "tier_0_defense":
                return UnitSpecificType.BasicDefense_Tier0;
            case "tier_1_basic_defense":
                return UnitSpecificType.BasicDefense_Tier1;
            case "tier_2_basic_defense":
                return UnitSpecificType.BasicDefense_Tier2;
            case "tier_3_basic_defense":
                return UnitSpecificType.BasicDefense_Tier3;
            case "tier_4_basic_defense":
                return UnitSpecificType.BasicDefense_Tier4;
            case "tier_1_advanced_defense":
                return UnitSpecificType.AdvancedDefense_Tier1;
            case "tier_2_advanced_defense":
                return UnitSpecificType.AdvancedDefense_Tier2;
            case "tier_3_advanced_defense":
                return UnitSpecificType.AdvancedDefense_Tier3;
            case "tier_4_advanced_defense":
                return UnitSpecificType.AdvancedDefense_Tier4;
            case "tier_1_experimental_defense":
                return UnitSpecificType.ExperimentalDefense_Tier1;
            case "tier_2_experimental_defense":
                return UnitSpecificType.ExperimentalDefense_Tier2;
            case "tier_3_experimental_defense":
                return UnitSpecificType.ExperimentalDefense_Tier3;
            case "tier_4_experimental_defense":
                return UnitSpecificType.ExperimentalDefense_Tier4;
            case "tier_1_air_defense":
                return UnitSpecificType.AirDefense_Tier1;
            case "tier_2_air_defense":
                return UnitSpecificType.AirDefense_Tier2;
            case "tier_3_air_defense":
                return UnitSpecificType.AirDefense_Tier3;
            case "tier_4_air_defense":
                return UnitSpecificType.AirDefense_Tier4;
            case "tier_1_alien":
                return UnitSpecificType.Alien_Tier1;
            case "tier_2_alien":
                return UnitSpecificType.Alien_Tier2;
            case "tier_3_alien":
                return UnitSpecificType.Alien_Tier3;
            case "tier_4_alien":
                return UnitSpecificType.Alien_Tier4;
            case "tier_4_mech_infantry":
                return UnitSpecificType.MechInfantry_Tier4;
            case "tier_4_mech_vehicle":
                return UnitSpecificType.MechVehicle_Tier4;
            case "tier_4_mech_antiair":
                return UnitSpecificType.MechAntiAir_Tier4;
            case "tier_4_mech_antipersonnel":
                return UnitSpecificType.MechAntiPersonnel_Tier4;
            case "tier_4_prototype_infantry":
                return UnitSpecificType.PrototypeInfantry_Tier4;
            case "tier_4_prototype_vehicle":
                return UnitSpecificType.PrototypeVehicle_Tier4;
            case "tier_4_prototype_air":
                return UnitSpecificType.PrototypeAir_Tier4;
            case "tier_4_prototype_sniper":
                return UnitSpecificType.PrototypeSniper_Tier4;
            case "tier_1_blackops":
                return UnitSpecificType.BlackOps_Tier1;
            case "tier_2_blackops":
                return UnitSpecificType.BlackOps_Tier2;
            case "tier_3_blackops":
                return UnitSpecificType.BlackOps_Tier3;
            case "tier_4_blackops":
                return UnitSpecificType.BlackOps_Tier4;
            case "tier_4_alien_light_infantry":
                return UnitSpecificType.Alien_LightInfantry_Tier4;
            case "tier_4_alien_heavy_infantry":
                return UnitSpecificType.Alien_HeavyInfantry_Tier4;
            case "tier_4_alien_air_vehicle":
                return UnitSpecificType.Alien_AirVehicle_Tier4;
            case "tier_4_alien_vehicle":
                return UnitSpecificType.Alien_Vehicle_Tier4;
            case "tier_4_prototype_vehicle_speed":
                return UnitSpecificType.PrototypeVehicle_Tier4_Speed;
            case "tier_4_mech_vehicle_attack":
                {
                    return UnitSpecificType.MechVehicle_Tier4_Attack;
                }
        }
        throw new System.ArgumentException("Subtype [" + subtype + "] is not mapped to a unit!");
    }



    /// <summary>
    /// Challenge points for each resource currency, from 1 for currency3 up to 5 for currency7.
    /// Example: "currency5" gives 3. Any other key, including the premium and casino currencies,
    /// returns -1.
    /// </summary>
    public static int GetChallengePointFromCurrency(string currencySubtype)
    {
        switch (currencySubtype)
        {
            case "currency3":
                return 1;
            case "currency4":
                return 2;
            case "currency5":
                return 3;
            case "currency6":
                return 4;
            case "currency7":
                return 5;
        }

        // A negative result marks a currency that scores no challenge points.
        return -1;
    }


    /// <summary>
    /// Picks a mission rarity icon from a daily set or an alliance set. An unlisted rarity in
    /// either branch falls out of its switch to string.Empty.
    /// </summary>
    public static string GetMissionRaritySpriteName(MissionRarityType rarityType, MissionCategoryType categoryType)
    {
        // Every category other than Daily uses the alliance icons, not only Alliance.
        if (categoryType == MissionCategoryType.Daily)

        {
            switch (rarityType)
            {
                case MissionRarityType.Easy: return "icon_mission_daily1";
                case MissionRarityType.Risky: return "icon_mission_daily2";
                case MissionRarityType.Hazardous: return "icon_mission_daily3";
                case MissionRarityType.Dangerous: return "icon_mission_daily4";
                case MissionRarityType.Punishing: return "icon_mission_daily5";
                case MissionRarityType.Brutal: return "icon_mission_daily6";

            }
        }
        else
        {
            switch (rarityType)
            {
                case MissionRarityType.Easy: return "icon_mission_alliance1";
                case MissionRarityType.Risky: return "icon_mission_alliance2";
                case MissionRarityType.Hazardous: return "icon_mission_alliance3";
                case MissionRarityType.Dangerous: return "icon_mission_alliance4";
                case MissionRarityType.Punishing: return "icon_mission_alliance5";
                case MissionRarityType.Brutal: return "icon_mission_alliance6";

            }
        }

        // Reached when the rarity had no case in the branch taken.
        return string.Empty;

    }

    /// <summary>
    /// Parses a news content block kind. An unknown string throws.
    /// </summary>
    public static NewsContentType GetNewsContentType(string subtype)
    {
        switch (subtype)
        {
            case ("text"):
                return NewsContentType.Text;

            case ("bullets"):
                return NewsContentType.Bullets;


        }
        throw new ArgumentException("Subtype [" + subtype + "] not mapped to a news content type!");
    }

    /// <summary>
    /// Inverse of GetNewsContentType; an unlisted value throws.
    /// </summary>
    public static string GetNewsContentSubtype(NewsContentType newsContentType)
    {
        switch (newsContentType)
        {
            case (NewsContentType.Text):
                return "text";

            case (NewsContentType.Bullets):
                return "bullets";


        }
        throw new ArgumentException("News content type [" + newsContentType + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Picks a purchase pack sprite by testing for words in a fixed order; the first match wins. A
    /// subtype containing both "mini" and "mega" gets the mini sprite. When nothing matches, an
    /// error is logged and the mini sprite is returned. A null subtype throws from Contains.
    /// </summary>
    public static string GetPurchaseRewardSpriteByType(string purchaseSubtype)
    {
        // String.Contains compares ordinally and is case-sensitive, so "Mini" would not match.
        if (purchaseSubtype.Contains("mini"))
        {
            return "premium_pack_mini";
        }
        if (purchaseSubtype.Contains("mega"))
        {
            return "premium_pack_mega";
        }
        if (purchaseSubtype.Contains("trickle"))
        {
            return "premium_pack_trickle";
        }
        // Tested before "prototype", so a subtype containing both words gets this sprite.
        if (purchaseSubtype.Contains("mech"))
        {
            return "premium_pack_halloween";
        }
        if (purchaseSubtype.Contains("promo"))
        {
            return "premium_pack_blackfriday";
        }
        if (purchaseSubtype.Contains("prototype"))
        {
            return "premium_pack_christmas";
        }
        if (purchaseSubtype.Contains("reinforcement_pack"))
        {
            return "dlc_steam_starterpack";
        }
        if (purchaseSubtype.Contains("recruit_pack"))
        {
            return "dlc_steam_freepack";
        }
        // Logs the subtype, then falls back to the same sprite as the first test, so the caller
        // still gets a valid name.
        LogUtils.LogError("Graphic not found, returning mini! [purchaseSubtype=" + purchaseSubtype + "]");
        return "premium_pack_mini";
    }

    /// <summary>
    /// Extension method that groups a world location subtype into its base type. Most families use
    /// level suffixes 1 to 10. Crashed dropships split level 10 into "10a" and "10b", covert
    /// testing stations have four variants, a to d, per level, and invaders run from 1 to 8. An
    /// unknown subtype throws ArgumentException.
    /// </summary>
    public static WorldLocationBaseType GetWorldLocationBaseType(this string subtype)
    {
        switch (subtype)
        {
            case "farm_1":
            case "farm_2":
            case "farm_3":
            case "farm_4":
            case "farm_5":
            case "farm_6":
            case "farm_7":
            case "farm_8":
            case "farm_9":
            case "farm_10":
                {
                    return WorldLocationBaseType.Farm;
                }
            case "alloy_mine_1":
            case "alloy_mine_2":
            case "alloy_mine_3":
            case "alloy_mine_4":
            case "alloy_mine_5":
            case "alloy_mine_6":
            case "alloy_mine_7":
            case "alloy_mine_8":
            case "alloy_mine_9":
            case "alloy_mine_10":
                {
                    return WorldLocationBaseType.AlloyMine;
                }
            case "abandoned_warehouse_1":
            case "abandoned_warehouse_2":
            case "abandoned_warehouse_3":
            case "abandoned_warehouse_4":
            case "abandoned_warehouse_5":
            case "abandoned_warehouse_6":
            case "abandoned_warehouse_7":
            case "abandoned_warehouse_8":
            case "abandoned_warehouse_9":
            case "abandoned_warehouse_10":
                {
                    return WorldLocationBaseType.AbandonedWarehouse;
                }
            case "oil_field_1":
            case "oil_field_2":
            case "oil_field_3":
            case "oil_field_4":
            case "oil_field_5":
            case "oil_field_6":
            case "oil_field_7":
            case "oil_field_8":
            case "oil_field_9":
            case "oil_field_10":
                {
                    return WorldLocationBaseType.OilField;
                }
            case "shard_sector_1":
            case "shard_sector_2":
            case "shard_sector_3":
            case "shard_sector_4":
            case "shard_sector_5":
            case "shard_sector_6":
            case "shard_sector_7":
            case "shard_sector_8":
            case "shard_sector_9":
            case "shard_sector_10":
                {
                    return WorldLocationBaseType.ShardSector;
                }
            case "neutronium_meteor_1":
            case "neutronium_meteor_2":
            case "neutronium_meteor_3":
            case "neutronium_meteor_4":
            case "neutronium_meteor_5":
            case "neutronium_meteor_6":
            case "neutronium_meteor_7":
            case "neutronium_meteor_8":
            case "neutronium_meteor_9":
            case "neutronium_meteor_10":
                {
                    return WorldLocationBaseType.NeutroniumMeteor;
                }
            // The neutronium vein is a single subtype with no level suffix.
            case "neutronium":
                {
                    return WorldLocationBaseType.NeutroniumVein;
                }
            // The missile silo is also a single subtype without levels.
            case "missile_silo":
                {
                    return WorldLocationBaseType.MissileSilo;
                }
            case "invasion_ufo_landing_site_1":
            case "invasion_ufo_landing_site_2":
            case "invasion_ufo_landing_site_3":
            case "invasion_ufo_landing_site_4":
            case "invasion_ufo_landing_site_5":
            case "invasion_invaded_city_6":
            case "invasion_invaded_city_7":
            case "invasion_invaded_city_8":
            case "invasion_bastion_9":
            case "invasion_bastion_10":
                {
                    return WorldLocationBaseType.Aliens;
                }
            case "black_ops_sector_1":
            case "black_ops_sector_2":
            case "black_ops_sector_3":
            case "black_ops_sector_4":
            case "black_ops_sector_5":
            case "black_ops_sector_6":
            case "black_ops_sector_7":
            case "black_ops_sector_8":
            case "black_ops_sector_9":
            case "black_ops_sector_10":
                {
                    return WorldLocationBaseType.BlackOpsSector;
                }
            case "crashed_dropship_1":
            case "crashed_dropship_2":
            case "crashed_dropship_3":
            case "crashed_dropship_4":
            case "crashed_dropship_5":
            case "crashed_dropship_6":
            case "crashed_dropship_7":
            case "crashed_dropship_8":
            case "crashed_dropship_9":
            // Level 10 has two dropship variants, so this family has eleven subtypes.
            case "crashed_dropship_10a":
            case "crashed_dropship_10b":
                {
                    return WorldLocationBaseType.CrashedDropship;
                }
            case "covert_testing_station_1a":
            case "covert_testing_station_1b":
            case "covert_testing_station_1c":
            case "covert_testing_station_1d":
            case "covert_testing_station_2a":
            case "covert_testing_station_2b":
            case "covert_testing_station_2c":
            case "covert_testing_station_2d":
            case "covert_testing_station_3a":
            case "covert_testing_station_3b":
            case "covert_testing_station_3c":
            case "covert_testing_station_3d":
            case "covert_testing_station_4a":
            case "covert_testing_station_4b":
            case "covert_testing_station_4c":
            case "covert_testing_station_4d":
            case "covert_testing_station_5a":
            case "covert_testing_station_5b":
            case "covert_testing_station_5c":
            case "covert_testing_station_5d":
            case "covert_testing_station_6a":
            case "covert_testing_station_6b":
            case "covert_testing_station_6c":
            case "covert_testing_station_6d":
            case "covert_testing_station_7a":
            case "covert_testing_station_7b":
            case "covert_testing_station_7c":
            case "covert_testing_station_7d":
            case "covert_testing_station_8a":
            case "covert_testing_station_8b":
            case "covert_testing_station_8c":
            case "covert_testing_station_8d":
            case "covert_testing_station_9a":
            case "covert_testing_station_9b":
            case "covert_testing_station_9c":
            case "covert_testing_station_9d":
            case "covert_testing_station_10a":
            case "covert_testing_station_10b":
            case "covert_testing_station_10c":
            case "covert_testing_station_10d":
                {
                    return WorldLocationBaseType.CovertTestingStation;
                }
            // Invaders stop at level 8.
            case "invader_1":
            case "invader_2":
            case "invader_3":
            case "invader_4":
            case "invader_5":
            case "invader_6":
            case "invader_7":
            case "invader_8":
                {
                    return WorldLocationBaseType.Invader;
                }
        }
        throw new System.ArgumentException("Location type [" + subtype + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Reverse of GetWorldLocationBaseType: lists every subtype of a base type in level order, in a
    /// new array on each call. Each list must contain exactly the strings that map back to the same
    /// base type, for example 40 for CovertTestingStation and 11 for CrashedDropship. An unknown
    /// base type throws.
    /// </summary>
    public static string[] GetLocationSubtypes(WorldLocationBaseType locationType)
    {

        switch (locationType)
        {
            case WorldLocationBaseType.Farm:
                {
                    return new string[] {
                            "farm_1",
                            "farm_2",
                            "farm_3",
                            "farm_4",
                            "farm_5",
                            "farm_6",
                            "farm_7",
                            "farm_8",
                            "farm_9",
                            "farm_10" };
                }
            case WorldLocationBaseType.AlloyMine:
                {
                    return new string[] {
                            "alloy_mine_1",
                            "alloy_mine_2",
                            "alloy_mine_3",
                            "alloy_mine_4",
                            "alloy_mine_5",
                            "alloy_mine_6",
                            "alloy_mine_7",
                            "alloy_mine_8",
                            "alloy_mine_9",
                            "alloy_mine_10" };
                }
            case WorldLocationBaseType.AbandonedWarehouse:
                {
                    return new string[] {
                            "abandoned_warehouse_1",
                            "abandoned_warehouse_2",
                            "abandoned_warehouse_3",
                            "abandoned_warehouse_4",
                            "abandoned_warehouse_5",
                            "abandoned_warehouse_6",
                            "abandoned_warehouse_7",
                            "abandoned_warehouse_8",
                            "abandoned_warehouse_9",
                            "abandoned_warehouse_10" };
                }
            case WorldLocationBaseType.OilField:
                {
                    return new string[] {
                            "oil_field_1",
                            "oil_field_2",
                            "oil_field_3",
                            "oil_field_4",
                            "oil_field_5",
                            "oil_field_6",
                            "oil_field_7",
                            "oil_field_8",
                            "oil_field_9",
                            "oil_field_10" };
                }
            case WorldLocationBaseType.ShardSector:
                {
                    return new string[] {
                            "shard_sector_1",
                            "shard_sector_2",
                            "shard_sector_3",
                            "shard_sector_4",
                            "shard_sector_5",
                            "shard_sector_6",
                            "shard_sector_7",
                            "shard_sector_8",
                            "shard_sector_9",
                            "shard_sector_10" };
                }
            case WorldLocationBaseType.NeutroniumMeteor:
                {
                    return new string[] {
                            "neutronium_meteor_1",
                            "neutronium_meteor_2",
                            "neutronium_meteor_3",
                            "neutronium_meteor_4",
                            "neutronium_meteor_5",
                            "neutronium_meteor_6",
                            "neutronium_meteor_7",
                            "neutronium_meteor_8",
                            "neutronium_meteor_9",
                            "neutronium_meteor_10" };
                }
            case WorldLocationBaseType.NeutroniumVein:
                {
                    // One-element arrays keep the return shape the same for families that have no
                    // levels.
                    return new string[] {
                            "neutronium"};
                }
            case WorldLocationBaseType.MissileSilo:
                {
                    return new string[] {
                            "missile_silo"};
                }
            case WorldLocationBaseType.Aliens:
                {
                    return new string[] {
                            "invasion_ufo_landing_site_1",
                            "invasion_ufo_landing_site_2",
                            "invasion_ufo_landing_site_3",
                            "invasion_ufo_landing_site_4",
                            "invasion_ufo_landing_site_5",
                            "invasion_invaded_city_6",
                            "invasion_invaded_city_7",
                            "invasion_invaded_city_8",
                            "invasion_bastion_9",
                            "invasion_bastion_10" };
                }
            case WorldLocationBaseType.BlackOpsSector:
                {
                    return new string[] {
                            "black_ops_sector_1",
                            "black_ops_sector_2",
                            "black_ops_sector_3",
                            "black_ops_sector_4",
                            "black_ops_sector_5",
                            "black_ops_sector_6",
                            "black_ops_sector_7",
                            "black_ops_sector_8",
                            "black_ops_sector_9",
                            "black_ops_sector_10" };
                }
            case WorldLocationBaseType.CrashedDropship:
                {
                    return new string[] {
                            "crashed_dropship_1",
                            "crashed_dropship_2",
                            "crashed_dropship_3",
                            "crashed_dropship_4",
                            "crashed_dropship_5",
                            "crashed_dropship_6",
                            "crashed_dropship_7",
                            "crashed_dropship_8",
                            "crashed_dropship_9",
                            "crashed_dropship_10a",
                            "crashed_dropship_10b" };
                }
            case WorldLocationBaseType.CovertTestingStation:
                {
                    return new string[] {
                            "covert_testing_station_1a",
                            "covert_testing_station_1b",
                            "covert_testing_station_1c",
                            "covert_testing_station_1d",
                            "covert_testing_station_2a",
                            "covert_testing_station_2b",
                            "covert_testing_station_2c",
                            "covert_testing_station_2d",
                            "covert_testing_station_3a",
                            "covert_testing_station_3b",
                            "covert_testing_station_3c",
                            "covert_testing_station_3d",
                            "covert_testing_station_4a",
                            "covert_testing_station_4b",
                            "covert_testing_station_4c",
                            "covert_testing_station_4d",
                            "covert_testing_station_5a",
                            "covert_testing_station_5b",
                            "covert_testing_station_5c",
                            "covert_testing_station_5d",
                            "covert_testing_station_6a",
                            "covert_testing_station_6b",
                            "covert_testing_station_6c",
                            "covert_testing_station_6d",
                            "covert_testing_station_7a",
                            "covert_testing_station_7b",
                            "covert_testing_station_7c",
                            "covert_testing_station_7d",
                            "covert_testing_station_8a",
                            "covert_testing_station_8b",
                            "covert_testing_station_8c",
                            "covert_testing_station_8d",
                            "covert_testing_station_9a",
                            "covert_testing_station_9b",
                            "covert_testing_station_9c",
                            "covert_testing_station_9d",
                            "covert_testing_station_10a",
                            "covert_testing_station_10b",
                            "covert_testing_station_10c",
                            "covert_testing_station_10d" };
                }
            case WorldLocationBaseType.Invader:
                {
                    return new string[] {
                            "invader_1",
                            "invader_2",
                            "invader_3",
                            "invader_4",
                            "invader_5",
                            "invader_6",
                            "invader_7",
                            "invader_8" };
                }
        }
        throw new ArgumentException("Location type [" + locationType + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Lists only the upper-level subtypes of a base type. The cut-off differs by type: levels 7 to
    /// 10 for farms, alloy mines, warehouses, oil fields and meteors; 6 to 10 for shard sectors,
    /// black ops sectors and covert stations; 5 to 8 for invaders; only bastion 10 for Aliens.
    /// NeutroniumVein, MissileSilo and CrashedDropship have no case and throw ArgumentException,
    /// unlike in GetLocationSubtypes.
    /// </summary>
    public static string[] GetHighLevelLocationSubtypes(WorldLocationBaseType locationType)
    {
        switch (locationType)
        {
            case WorldLocationBaseType.Farm:
                {
                    return new string[] {
                            "farm_7",
                            "farm_8",
                            "farm_9",
                            "farm_10" };
                }
            case WorldLocationBaseType.AlloyMine:
                {
                    return new string[] {
                    "alloy_mine_7",
                    "alloy_mine_8",
                    "alloy_mine_9",
                    "alloy_mine_10" };
                }
            case WorldLocationBaseType.AbandonedWarehouse:
                {
                    return new string[] {
                    "abandoned_warehouse_7",
                    "abandoned_warehouse_8",
                    "abandoned_warehouse_9",
                    "abandoned_warehouse_10" };
                }
            case WorldLocationBaseType.OilField:
                {
                    return new string[] {
                    "oil_field_7",
                    "oil_field_8",
                    "oil_field_9",
                    "oil_field_10" };
                }
            case WorldLocationBaseType.ShardSector:
                {
                    return new string[] {
                    "shard_sector_6",
                    "shard_sector_7",
                    "shard_sector_8",
                    "shard_sector_9",
                    "shard_sector_10" };
                }
            case WorldLocationBaseType.NeutroniumMeteor:
                {
                    return new string[] {
                    "neutronium_meteor_7",
                    "neutronium_meteor_8",
                    "neutronium_meteor_9",
                    "neutronium_meteor_10" };
                }
            case WorldLocationBaseType.BlackOpsSector:
                {
                    return new string[] {
                    "black_ops_sector_6",
                    "black_ops_sector_7",
                    "black_ops_sector_8",
                    "black_ops_sector_9",
                    "black_ops_sector_10" };
                }
            case WorldLocationBaseType.Aliens:
                {
                    // For aliens, only the top bastion counts as high level.
                    return new string[] {
                    "invasion_bastion_10" };
                }
            case WorldLocationBaseType.CovertTestingStation:
                {
                    return new string[] {
                    "covert_testing_station_6a",
                    "covert_testing_station_6b",
                    "covert_testing_station_6c",
                    "covert_testing_station_6d",
                    "covert_testing_station_7a",
                    "covert_testing_station_7b",
                    "covert_testing_station_7c",
                    "covert_testing_station_7d",
                    "covert_testing_station_8a",
                    "covert_testing_station_8b",
                    "covert_testing_station_8c",
                    "covert_testing_station_8d",
                    "covert_testing_station_9a",
                    "covert_testing_station_9b",
                    "covert_testing_station_9c",
                    "covert_testing_station_9d",
                    "covert_testing_station_10a",
                    "covert_testing_station_10b",
                    "covert_testing_station_10c",
                    "covert_testing_station_10d" };
                }
            case WorldLocationBaseType.Invader:
                {
                    return new string[] {
                    "invader_5",
                    "invader_6",
                    "invader_7",
                    "invader_8" };
                }
        }
        throw new System.ArgumentException("Location type [" + locationType + "] not mapped to a sub type!");
    }

    /// <summary>
    /// Same conversion as GetUnitSubtypeFromUnitCounterSubtype, extended with the tier 4 mech and
    /// prototype counters. For counters both methods know, they return the same unit subtype. A
    /// counter unknown here throws.
    /// </summary>
    public static string GetUnitStringFromProductionCounter(string counterSubtype)
    {
        switch (counterSubtype)
        {
            case "basic_defense_t0_produced": return "tier_0_defense";
            case "light_infantry_t1_produced": return "tier_1_light_infantry";
            case "heavy_infantry_t1_produced": return "tier_1_heavy_infantry";
            case "vehicle_t1_produced": return "tier_1_ground_vehicle";
            case "air_t1_produced": return "tier_1_air_vehicle";


            case "basic_defense_t1_produced": return "tier_1_basic_defense";
            case "advanced_defense_t1_produced": return "tier_1_advanced_defense";
            case "experimental_defense_t1_produced": return "tier_1_experimental_defense";
            case "air_defense_t1_produced": return "tier_1_air_defense";

            case "light_infantry_t2_produced": return "tier_2_light_infantry";
            case "heavy_infantry_t2_produced": return "tier_2_heavy_infantry";
            case "vehicle_t2_produced": return "tier_2_ground_vehicle";
            case "air_t2_produced": return "tier_2_air_vehicle";


            case "basic_defense_t2_produced": return "tier_2_basic_defense";
            case "advanced_defense_t2_produced": return "tier_2_advanced_defense";
            case "experimental_defense_t2_produced": return "tier_2_experimental_defense";
            case "air_defense_t2_produced": return "tier_2_air_defense";

            case "light_infantry_t3_produced": return "tier_3_light_infantry";
            case "heavy_infantry_t3_produced": return "tier_3_heavy_infantry";
            case "vehicle_t3_produced": return "tier_3_ground_vehicle";
            case "air_t3_produced": return "tier_3_air_vehicle";


            case "basic_defense_t3_produced": return "tier_3_basic_defense";
            case "advanced_defense_t3_produced": return "tier_3_advanced_defense";
            case "experimental_defense_t3_produced": return "tier_3_experimental_defense";
            case "air_defense_t3_produced": return "tier_3_air_defense";

            case "light_infantry_t4_produced": return "tier_4_light_infantry";
            case "heavy_infantry_t4_produced": return "tier_4_heavy_infantry";
            case "vehicle_t4_produced": return "tier_4_ground_vehicle";
            case "air_t4_produced": return "tier_4_air_vehicle";

            case "basic_defense_t4_produced": return "tier_4_basic_defense";
            case "advanced_defense_t4_produced": return "tier_4_advanced_defense";
            case "experimental_defense_t4_produced": return "tier_4_experimental_defense";
            case "air_defense_t4_produced": return "tier_4_air_defense";
            case "mech_infantry_t4_produced": return "tier_4_mech_infantry";
            case "mech_vehicle_t4_produced": return "tier_4_mech_vehicle";
            case "prototype_infantry_t4_produced": return "tier_4_prototype_infantry";
            case "prototype_vehicle_t4_produced": return "tier_4_prototype_vehicle";
            case "mech_antiair_t4_produced": return "tier_4_mech_antiair";

            case "mech_antipersonnel_t4_produced": return "tier_4_mech_antipersonnel";
            case "prototype_air_t4_produced": return "tier_4_prototype_air";

            case "prototype_sniper_t4_produced": return "tier_4_prototype_sniper";
        }
        throw new System.ArgumentException("Counter subtype [" + counterSubtype + "] is not mapped to a unit!");
    }

    /// <summary>
    /// Category subtype for a hero skill category, reusing the "category1" and "category2" strings.
    /// An unlisted value throws.
    /// </summary>
    public static string GetHeroSkillCategorySubtypeFromType(HeroSkillCategoryType type)
    {
        switch (type)
        {
            case (HeroSkillCategoryType.General):
                {
                    return "category1";
                }
            case (HeroSkillCategoryType.Invader):
                {
                    return "category2";
                }
        }
        throw new System.ArgumentException("Hero skill category type [" + type.ToString() + "] is not mapped to a category subtype!");
    }

    /// <summary>
    /// Inverse of GetHeroSkillCategorySubtypeFromType; an unknown string throws.
    /// </summary>
    public static HeroSkillCategoryType GetHeroSkillCategoryTypeFromSubtype(string type)
    {
        switch (type)
        {
            case ("category1"):
                {
                    return HeroSkillCategoryType.General;
                }
            case ("category2"):
                {
                    return HeroSkillCategoryType.Invader;
                }
        }
        throw new System.ArgumentException("Hero skill category subtype [" + type + "] is not mapped to a category!");
    }

    /// <summary>
    /// Uses rarity as a zero-based index into TextUtils.raritiesArray and resolves that entry
    /// through LanguageContext.
    /// </summary>
    public static string GetItemRarityName(int rarity)
    {
        // Only the upper bound is checked. A negative rarity passes this test and fails inside the
        // array access with IndexOutOfRangeException instead of the ArgumentException below.
        if (rarity < TextUtils.raritiesArray.Length)
        {
            return LanguageContext.GetScriptLanguageEntry(TextUtils.raritiesArray[rarity]);
        }

        // Reached when rarity is at or past the array length.
        throw new ArgumentException("Item rarity [" + rarity + "] is out of range");
    }

    /// <summary>
    /// Same mapping as GetGearComponentCategory. CraftingComponent and unlisted categories return
    /// null.
    /// </summary>
    public static string GetGearSlot(HeroArmoryCategoryType gearType)
    {
        switch (gearType)
        {
            case HeroArmoryCategoryType.Helmet:
                return "hero_slot1";


            case HeroArmoryCategoryType.Chest:
                return "hero_slot2";

            case HeroArmoryCategoryType.Weapon:
                return "hero_slot3";

            case HeroArmoryCategoryType.Boots:
                return "hero_slot4";
        }

        return null;
    }

    /// <summary>
    /// Zero-based position of a hero equipment slot, one less than the digit in its key. An unknown
    /// slot throws ArgumentException.
    /// </summary>
    public static int GetSlotPosition(string slotSubtype)
    {
        switch (slotSubtype)
        {

            case "hero_slot1":
                {
                    // "hero_slot1" is position 0, so positions run 0 to 3.
                    return 0;
                }


            case "hero_slot2":
                {
                    return 1;
                }

            case "hero_slot3":
                {
                    return 2;
                }

            case "hero_slot4":
                {
                    return 3;
                }
        }

        throw new ArgumentException("Slot subtype [" + slotSubtype + "] is not in range");
    }

    /// <summary>
    /// Gear word for a slot key. The same words appear inside the material names that
    /// GetMaterialRarityName builds. An unknown slot throws.
    /// </summary>
    public static string GetGearNameType(string slotSubtype)
    {
        switch(slotSubtype)
        {

            case "hero_slot1":
                {
                    return "helmet";
                }


            case "hero_slot2":
                {
                    return "chest";
                }

            case "hero_slot3":
                {
                    // The weapon slot is called "gun", not "weapon".
                    return "gun";
                }

            case "hero_slot4":
                {
                    return "boots";
                }
        }

        throw new ArgumentException("Slot subtype [" + slotSubtype + "] does not match");

    }

    /// <summary>
    /// Builds a crafting material name from "material_", the slot's gear word and a rarity word: 0
    /// core, 1 uncommon, 2 rare, 3 epic, 4 augmented. Example: "hero_slot2" with rarity 3 gives
    /// "material_chest_epic". A rarity outside 0 to 4 throws inside the matching slot branch.
    /// </summary>
    public static string GetMaterialRarityName(string slotSubtype, int rarity)
    {
        // The == operator on strings compares values ordinally, and a null slotSubtype matches
        // none of the four tests.
        if (slotSubtype == "hero_slot1")
        {

            switch (rarity)
            {
                case 0:
                    return "material_helmet_core";
                case 1:
                    return "material_helmet_uncommon";
                case 2:
                    return "material_helmet_rare";
                case 3:
                    return "material_helmet_epic";
                case 4:
                    return "material_helmet_augmented";
                // Each slot branch throws for a rarity outside 0 to 4 rather than falling through
                // to the slot error.
                default:
                    throw new ArgumentException("rarity for [" + slotSubtype + "] does not match");
            }
        }
        else if(slotSubtype == "hero_slot2")
        {
            switch (rarity)
            {
                case 0:
                    return "material_chest_core";
                case 1:
                    return "material_chest_uncommon";
                case 2:
                    return "material_chest_rare";
                case 3:
                    return "material_chest_epic";
                case 4:
                    return "material_chest_augmented";
                default:
                    throw new ArgumentException("rarity for [" + slotSubtype + "] does not match");
            }
        }
        else if(slotSubtype == "hero_slot3")
        {
            switch (rarity)
            {
                case 0:
                    return "material_gun_core";
                case 1:
                    return "material_gun_uncommon";
                case 2:
                    return "material_gun_rare";
                case 3:
                    return "material_gun_epic";
                case 4:
                    return "material_gun_augmented";
                default:
                    throw new ArgumentException("rarity for [" + slotSubtype + "] does not match");
            }
        }
        else if(slotSubtype == "hero_slot4")
        {
            switch (rarity)
            {
                case 0:
                    return "material_boots_core";
                case 1:
                    return "material_boots_uncommon";
                case 2:
                    return "material_boots_rare";
                case 3:
                    return "material_boots_epic";
                case 4:
                    return "material_boots_augmented";
                default:
                    throw new ArgumentException("rarity for [" + slotSubtype + "] does not match");
            }
        }
        // Reached only when slotSubtype matches none of the four keys, null included, because each
        // matching branch either returns or throws.
        throw new ArgumentException("subtype for [" + slotSubtype + "] outside of range");
    }
}
