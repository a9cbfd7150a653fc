/*
 * Maps hero skill types and hero rank types to localization keys, then turns those keys into
 * display text through LanguageContext.GetScriptLanguageEntry. A lazily created single instance
 * fills both dictionaries once, in its constructor. Get and GetHeroRank each look up the key for
 * an enum value and hand it to LanguageContext. They return null, without calling LanguageContext,
 * when the value has no entry. Each key constant carries a Translate attribute holding an English
 * sentence for that key.
 */
using System.Collections.Generic;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// Callers reach the maps through Instance. The public constructor builds a separate copy of both
/// dictionaries each time it is called directly.
/// </summary>
public class HeroDescriptions {
    /// <summary>
    /// Stays null until Instance is first read. From then on it holds the one shared object, whose
    /// dictionaries are never changed after construction.
    /// </summary>
    private static HeroDescriptions instance;

    /// <summary>
    /// Numbered tiers of one skill share a single key. For example, alloy_production_1, _2 and _3
    /// all map to skill_alloy_production, so the returned text is the same for every tier and does
    /// not name the tier.
    /// </summary>
    private Dictionary<HeroSkillType, string> descriptionMap =
        new Dictionary<HeroSkillType, string>();

    /// <summary>
    /// Holds one key per rank, from hero_private through hero_general. A rank type not added in the
    /// constructor resolves to null in GetHeroRank.
    /// </summary>
    private Dictionary<HeroRankType, string> heroRankMap =
        new Dictionary<HeroRankType, string>();

    /// <summary>
    /// Dictionary.Add throws ArgumentException if a key is already present. Listing the same
    /// HeroSkillType or HeroRankType twice makes this constructor throw. Because Instance assigns
    /// its field only after the constructor returns, every later read of Instance retries and
    /// throws again.
    /// </summary>
    public HeroDescriptions() {
        // Hero Skills ~ Production
        descriptionMap.Add(HeroSkillType.air_vehicle_attack_1, skill_air_vehicle_attack);
        descriptionMap.Add(HeroSkillType.air_vehicle_attack_2, skill_air_vehicle_attack);
        descriptionMap.Add(HeroSkillType.alloy_production_1, skill_alloy_production);
        descriptionMap.Add(HeroSkillType.alloy_production_2, skill_alloy_production);
        descriptionMap.Add(HeroSkillType.alloy_production_3, skill_alloy_production);
        descriptionMap.Add(HeroSkillType.combat_veteran, skill_combat_veteran);
        descriptionMap.Add(HeroSkillType.construction_1, skill_construction);
        descriptionMap.Add(HeroSkillType.construction_2, skill_construction);
        descriptionMap.Add(HeroSkillType.defense_effectiveness_1, skill_defense_effectiveness);
        descriptionMap.Add(HeroSkillType.defense_effectiveness_2, skill_defense_effectiveness);
        descriptionMap.Add(HeroSkillType.defense_production_1, skill_defense_production);
        descriptionMap.Add(HeroSkillType.defense_production_2, skill_defense_production);
        descriptionMap.Add(HeroSkillType.factory_production_1, skill_factory_production);
        descriptionMap.Add(HeroSkillType.factory_production_2, skill_factory_production);
        descriptionMap.Add(HeroSkillType.food_production_1, skill_food_production);
        descriptionMap.Add(HeroSkillType.food_production_2, skill_food_production);
        descriptionMap.Add(HeroSkillType.food_production_3, skill_food_production);
        descriptionMap.Add(HeroSkillType.gatherer_1, skill_gatherer);
        descriptionMap.Add(HeroSkillType.gatherer_2, skill_gatherer);
        descriptionMap.Add(HeroSkillType.gathering_loot, skill_gathering_loot);
        descriptionMap.Add(HeroSkillType.ground_vehicle_attack_1, skill_ground_vehicle_attack);
        descriptionMap.Add(HeroSkillType.ground_vehicle_attack_2, skill_ground_vehicle_attack);
        descriptionMap.Add(HeroSkillType.heavy_infantry_attack_1, skill_heavy_infantry_attack);
        descriptionMap.Add(HeroSkillType.heavy_infantry_attack_2, skill_heavy_infantry_attack);
        // The enum member is named determination, but the constant is skill_hero_determination.
        // Searching by constant name finds this line, while searching by enum name finds only the
        // HeroSkillType member.
        descriptionMap.Add(HeroSkillType.determination, skill_hero_determination);
        descriptionMap.Add(HeroSkillType.infantry_defense_1, skill_infantry_defense);
        descriptionMap.Add(HeroSkillType.infantry_defense_2, skill_infantry_defense);
        descriptionMap.Add(HeroSkillType.light_infantry_attack_1, skill_light_infantry_attack);
        descriptionMap.Add(HeroSkillType.light_infantry_attack_2, skill_light_infantry_attack);
        descriptionMap.Add(HeroSkillType.neutronium_production_1, skill_neutronium_production);
        descriptionMap.Add(HeroSkillType.neutronium_production_2, skill_neutronium_production);
        descriptionMap.Add(HeroSkillType.neutronium_production_3, skill_neutronium_production);
        descriptionMap.Add(HeroSkillType.oil_production_1, skill_oil_production);
        descriptionMap.Add(HeroSkillType.oil_production_2, skill_oil_production);
        descriptionMap.Add(HeroSkillType.oil_production_3, skill_oil_production);
        descriptionMap.Add(HeroSkillType.research_1, skill_research);
        descriptionMap.Add(HeroSkillType.research_2, skill_research);
        descriptionMap.Add(HeroSkillType.tech_production_1, skill_tech_production);
        descriptionMap.Add(HeroSkillType.tech_production_2, skill_tech_production);
        descriptionMap.Add(HeroSkillType.tech_production_3, skill_tech_production);
        descriptionMap.Add(HeroSkillType.troop_production_1, skill_troop_production);
        descriptionMap.Add(HeroSkillType.troop_production_2, skill_troop_production);
        descriptionMap.Add(HeroSkillType.vehicle_defense_1, skill_vehicle_defense);
        descriptionMap.Add(HeroSkillType.vehicle_defense_2, skill_vehicle_defense);

        // Energy
        descriptionMap.Add(HeroSkillType.energy_restoration_1, skill_energy_restoration);
        descriptionMap.Add(HeroSkillType.energy_restoration_2, skill_energy_restoration);
        descriptionMap.Add(HeroSkillType.energy_total_1, skill_energy_total);
        descriptionMap.Add(HeroSkillType.energy_total_2, skill_energy_total);
        descriptionMap.Add(HeroSkillType.energy_total_3, skill_energy_total);
        descriptionMap.Add(HeroSkillType.energy_usage_1, skill_energy_usage);
        descriptionMap.Add(HeroSkillType.energy_usage_2, skill_energy_usage);
        descriptionMap.Add(HeroSkillType.energy_usage_3, skill_energy_usage);

        // Combat
        descriptionMap.Add(HeroSkillType.sustained_attack_1, skill_sustained_attack);
        descriptionMap.Add(HeroSkillType.sustained_attack_2, skill_sustained_attack);
        descriptionMap.Add(HeroSkillType.speed_1, skill_speed);
        descriptionMap.Add(HeroSkillType.speed_2, skill_speed);
        descriptionMap.Add(HeroSkillType.attack_1, skill_attack);
        descriptionMap.Add(HeroSkillType.attack_2, skill_attack);
        descriptionMap.Add(HeroSkillType.spoils_of_war_1, skill_spoils_of_war);
        descriptionMap.Add(HeroSkillType.spoils_of_war_2, skill_spoils_of_war);
        descriptionMap.Add(HeroSkillType.effortless_victory, skill_effortless_victory);

        // Hero Rank Descriptions
        heroRankMap.Add(HeroRankType.hero_private, rank_private);
        heroRankMap.Add(HeroRankType.hero_corporal, rank_corporal);
        heroRankMap.Add(HeroRankType.hero_sergeant, rank_sergeant);
        heroRankMap.Add(HeroRankType.hero_lieutenant, rank_lieutenant);
        heroRankMap.Add(HeroRankType.hero_captain, rank_captain);
        heroRankMap.Add(HeroRankType.hero_major, rank_major);
        heroRankMap.Add(HeroRankType.hero_colonel, rank_colonel);
        heroRankMap.Add(HeroRankType.hero_general, rank_general);
    }

    #region Hero Skill Description Tags

    /// <summary>
    /// The const value is the key actually passed to LanguageContext. The Translate text is the
    /// English sentence paired with it. Renaming the value changes which language entry is fetched;
    /// editing only the attribute text does not.
    /// </summary>
    [Translate("Increases the production speed of all infantry.")]
    public const string skill_troop_production = "heroskill_troop_production_description";

    [Translate("Increases the build speed for all structures.")]
    public const string skill_construction = "heroskill_construction_description";

    [Translate("Increases the production speed of all vehicles.")]
    public const string skill_factory_production = "heroskill_factory_production_description";

    [Translate("Increases the production speed of all defenses.")]
    public const string skill_defense_production = "heroskill_defense_production_description";

    [Translate("Increases the attack value for all defenses.")]
    public const string skill_defense_effectiveness = "heroskill_defense_effectiveness_description";

    [Translate("Increases the attack value for all light infantry.")]
    public const string skill_light_infantry_attack = "heroskill_light_infantry_attack_description";

    [Translate("Increases the attack value for all heavy infantry.")]
    public const string skill_heavy_infantry_attack = "heroskill_heavy_infantry_attack_description";

    [Translate("Increases the attack value for all ground vehicles.")]
    public const string skill_ground_vehicle_attack = "heroskill_ground_vehicle_attack_description";

    [Translate("Increases the attack value for all air vehicles.")]
    public const string skill_air_vehicle_attack = "heroskill_air_vehicle_attack_description";

    [Translate("Increases the defense value for all infantry.")]
    public const string skill_infantry_defense = "heroskill_infantry_defense_description";

    [Translate("Increases the defense value for all vehicles.")]
    public const string skill_vehicle_defense = "heroskill_vehicle_defense_description";

    [Translate("Increases the food production from all farms.")]
    public const string skill_food_production = "heroskill_food_production_description";

    [Translate("Increases the oil production from all oil rigs.")]
    public const string skill_oil_production = "heroskill_oil_production_description";

    [Translate("Increases the alloy production from all alloy refineries.")]
    public const string skill_alloy_production = "heroskill_alloy_production_description";

    [Translate("Increases the tech production from all black markets.")]
    public const string skill_tech_production = "heroskill_tech_production_description";

    /// <summary>
    /// Lookups use this value exactly as written, so a language entry for this skill must carry
    /// this exact key.
    /// </summary>
    [Translate("Increases the neutronium production from all harvesting outposts.")]
    public const string skill_neutronium_production = "heroskill_tech_neutronium_description";

    [Translate("Increases the attack of your units when your Hero is present.")]
    public const string skill_combat_veteran = "heroskill_combat_veteran_description";

    [Translate("Increases the speed in which your units and hero gather from resource tiles.")]
    public const string skill_gatherer = "heroskill_gatherer_description";

    [Translate("Increases the chance of finding loot when depleting a resource sector with your hero present.")]
    public const string skill_gathering_loot = "heroskill_gathering_loot_description";

    [Translate("Increases the health of all your infantry and vehicles.")]
    public const string skill_hero_determination = "heroskill_determination_description";

    [Translate("Increases the research speed for all research.")]
    public const string skill_research = "heroskill_research_description";

    /// <summary>
    /// Shared by energy_usage_1, _2 and _3 in descriptionMap.
    /// </summary>
    [Translate("Reduces the Energy needed to attack an Invader.")]
    public const string skill_energy_usage = "heroskill_energy_usage_description";

    [Translate("Increases the regeneration rate of your Energy.")]
    public const string skill_energy_restoration = "heroskill_energy_restoration_description";

    [Translate("Increases the maximum Energy your hero can have.")]
    public const string skill_energy_total = "heroskill_energy_total_description";

    /// <summary>
    /// Shared by sustained_attack_1 and _2. The other combat keys below are also each shared by two
    /// tiers, except skill_effortless_victory.
    /// </summary>
    [Translate("Allows you to make chain attacks on an Invader without having to return to your Facility.")]
    public const string skill_sustained_attack = "heroskill_sustained_attack_description";

    [Translate("Increases your hero's movement speed on the map when engaging an Invader.")]
    public const string skill_speed = "heroskill_speed_description";

    [Translate("Increases your hero's attack against Invaders.")]
    public const string skill_attack = "heroskill_attack_description";

    [Translate("Increases the chance of extra loot after combat.")]
    public const string skill_spoils_of_war = "heroskill_spoils_of_war_description";

    [Translate("Gives a chance to reclaim Energy when striking a killing blow against an Invader.")]
    public const string skill_effortless_victory = "heroskill_effortless_victory_description";

    #endregion

    #region Hero Rank Description Tags

    /// <summary>
    /// Rank keys are short names ending in _desc, without the heroskill_ prefix used by the skill
    /// keys. Each one's Translate text is just the rank title.
    /// </summary>
    [Translate("Private")]
    public const string rank_private = "private_desc";

    [Translate("Corporal")]
    public const string rank_corporal = "corporal_desc";

    [Translate("Sergeant")]
    public const string rank_sergeant = "sergeant_desc";

    [Translate("Lieutenant")]
    public const string rank_lieutenant = "lieutenant_desc";

    [Translate("Captain")]
    public const string rank_captain = "captain_desc";

    [Translate("Major")]
    public const string rank_major = "major_desc";

    [Translate("Colonel")]
    public const string rank_colonel = "colonel_desc";

    [Translate("General")]
    public const string rank_general = "general_desc";

    #endregion

    /// <summary>
    /// On the first read, this creates the instance and runs the constructor that fills both maps.
    /// Later reads return that same object. If the constructor throws, the field stays null, and
    /// the next read tries again.
    /// </summary>
    public static HeroDescriptions Instance {
        get {
            if (instance == null) {
                instance = new HeroDescriptions();
            }

            return instance;
        }
    }

    /// <summary>
    /// Returns the localized text for a skill, or null when the skill type was never added to
    /// descriptionMap. That happens, for example, with a new HeroSkillType member that has no Add
    /// line in the constructor.
    /// </summary>
    public string Get(HeroSkillType heroSkillType) {
        return GetTagFromMap(heroSkillType, descriptionMap);
    }

    /// <summary>
    /// Takes the dictionary as a parameter, but Get is its only caller and always passes
    /// descriptionMap.
    /// </summary>
    private string GetTagFromMap(HeroSkillType heroSkillType,
                                 Dictionary<HeroSkillType, string> dictionary) {
        string description = null;

        // On a miss, TryGetValue writes null, the default for string, into description. The null
        // check below therefore treats a missing skill the same as a stored null value. The
        // constructor stores only non-null constants.
        dictionary.TryGetValue(heroSkillType, out description);

        if (description != null) {
            // Passes the key and a null second argument to LanguageContext.GetScriptLanguageEntry.
            // Whatever that call returns for the key is handed back unchanged.
            return LanguageContext.GetScriptLanguageEntry(description, null);
        }

        // Reached only when the skill has no key. Callers must handle null here, because no
        // fallback text is supplied.
        return null;
    }

    /// <summary>
    /// Returns the localized rank title, or null when the rank type has no entry in heroRankMap. It
    /// mirrors Get, but for ranks.
    /// </summary>
    public string GetHeroRank(HeroRankType heroRank) {
        return GetRankTagFromMap(heroRank, heroRankMap);
    }

    /// <summary>
    /// Has the same shape as GetTagFromMap, but for HeroRankType keys. GetHeroRank is its only
    /// caller and always passes heroRankMap.
    /// </summary>
    private string GetRankTagFromMap(HeroRankType heroRank,
                                     Dictionary<HeroRankType, string> dictionary) {
        string rank = null;

        // As with the skill lookup, a missing rank leaves rank null, so the branch below is
        // skipped and null is returned.
        dictionary.TryGetValue(heroRank, out rank);

        if (rank != null) {
            // Uses the same LanguageContext call and null second argument as the skill lookup, so
            // skill text and rank text are resolved the same way.
            return LanguageContext.GetScriptLanguageEntry(rank, null);
        }

        return null;
    }
}
