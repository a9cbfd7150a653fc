/*
 * Hub window of the facility overview that routes each of its eleven buttons to a sub-panel and
 * serves as the lookup table those panels read. Start attaches a click listener to every button:
 * eight of them send a fixed OverviewPanelType to one shared stat panel, and the resources, army
 * and capacity buttons open their own panels. Each handler shows the target panel through
 * ActivityManager and then calls its Init so it rebuilds its content. The static half maps an
 * OverviewPanelType to a localization key (GetCategoryName) or to a static array of
 * FacilityOverviewStat entries (GetStatObjectFromOverviewCategory). Each entry names a player stat
 * and says how it is displayed. Those arrays are built once per type and shared by every caller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data;

/// <summary>
/// Listeners are attached in Start rather than through serialized button events, so every button
/// and panel field used there must be assigned in the scene, or Start throws on the first null one.
/// </summary>
public class FacilityOverviewMainPanel : WindowPanel
{
    // Button References
    public Button resourcesButton;
    /// <summary>
    /// The eight buttons from here to worldButton map one-to-one onto OverviewPanelType values in
    /// Start; armyButton and capacityButton do not take a category.
    /// </summary>
    public Button efficiencyButton;
    public Button productionSpeedButton;
    public Button combatButton;
    public Button deploymentButton;
    public Button heroButton;
    public Button knowledgeButton;
    public Button droneButton;
    public Button worldButton;
    public Button armyButton;
    public Button capacityButton;

    // Panel References
    public FacilityOverviewStatPanel statPanel;
    /// <summary>
    /// Resources, army and capacity each have a dedicated panel type and are opened with a plain
    /// Init, unlike statPanel, which needs a category.
    /// </summary>
    public FacilityOverviewResourcesPanel resourcesPanel;
    public FacilityOverviewArmyPanel armyPanel;
    public FacilityOverviewCapacityPanel capacityPanel;

    #region localization references
    /*WARNING: Do not delete or change the text contained by the [Translate()] tags. 
    These are localization keys used for pulling localized text. Automated systems rely 
    on these values to both extract text for localization, and to pull localized
    text in game. Changing these values will cause this text to no longer be localizable.*/

    // Category Title Names
    [Translate("Efficiency")]
    public const string facility_overview_category_efficiency_name = "facility_overview_category_efficiency_name";
    [Translate("Production Speed")]
    public const string facility_overview_category_production_speed_name = "facility_overview_category_production_speed_name";
    [Translate("Combat")]
    public const string facility_overview_category_combat_name = "facility_overview_category_combat_name";
    [Translate("Deployment")]
    public const string facility_overview_category_deployment_name = "facility_overview_category_deployment_name";
    [Translate("Hero")]
    public const string facility_overview_category_hero_name = "facility_overview_category_hero_name";
    [Translate("Knowledge")]
    public const string facility_overview_category_knowledge_name = "facility_overview_category_knowledge_name";
    [Translate("Drone")]
    public const string facility_overview_category_drone_name = "facility_overview_category_drone_name";
    [Translate("World")]
    public const string facility_overview_category_world_name = "facility_overview_category_world_name";
    /// <summary>
    /// The army key has no case in GetCategoryName, which covers only the eight stat categories;
    /// asking it for any other type throws.
    /// </summary>
    [Translate("Army")]
    public const string facility_overview_category_army_name = "facility_overview_category_army_name";

    #endregion

    #region initialization
    // Use this for initialization
    void Start()
    {
        // Listeners are added once here and are never removed by this class.
        capacityButton.onClick.AddListener(() => { OpenCapacityPanelOnClick(); });
        armyButton.onClick.AddListener(() => { OpenArmyPanelOnClick(); });
        resourcesButton.onClick.AddListener(() => { OpenResourceCategoryOnClick(); });
        // Each lambda captures a fixed enum literal, so pressing efficiencyButton always calls
        // OpenStatCategoryOnClick(OverviewPanelType.efficiency), and so on for the other seven.
        efficiencyButton.onClick.AddListener(() => { OpenStatCategoryOnClick(OverviewPanelType.efficiency); });
        productionSpeedButton.onClick.AddListener(() => { OpenStatCategoryOnClick(OverviewPanelType.productionSpeed); });
        combatButton.onClick.AddListener(() => { OpenStatCategoryOnClick(OverviewPanelType.combat); });
        deploymentButton.onClick.AddListener(() => { OpenStatCategoryOnClick(OverviewPanelType.deployment); });
        heroButton.onClick.AddListener(() => { OpenStatCategoryOnClick(OverviewPanelType.hero); });
        knowledgeButton.onClick.AddListener(() => { OpenStatCategoryOnClick(OverviewPanelType.knowledge); });
        droneButton.onClick.AddListener(() => { OpenStatCategoryOnClick(OverviewPanelType.drone); });
        worldButton.onClick.AddListener(() => { OpenStatCategoryOnClick(OverviewPanelType.world); });
    }
    #endregion
    #region stat category panel display

    /// <summary>
    /// One statPanel instance serves all eight categories, so Init is what switches its contents;
    /// FacilityOverviewStatPanel.Init clears the rows left by the previous category before building
    /// the new ones.
    /// </summary>
    private void OpenStatCategoryOnClick(OverviewPanelType type)
    {
        // The panel is shown first and filled afterwards; Init then sets its icon, title and one
        // row per stat of the given type.
        ActivityManager.Show(statPanel, false);
        // For example, type = combat fills the panel from combatStats, which gives 35 rows.
        statPanel.Init(type);
    }

    /// <summary>
    /// Same show-then-Init order as the stat path, with no category argument.
    /// </summary>
    private void OpenCapacityPanelOnClick()
    {
        ActivityManager.Show(capacityPanel, false);
        capacityPanel.Init();
    }

    #endregion

    #region static methods

    /// <summary>
    /// Returns one of the key constants above, not translated text; for example, hero returns
    /// "facility_overview_category_hero_name".
    /// </summary>
    public static string GetCategoryName(OverviewPanelType type)
    {
        // Every case returns, so execution reaches the throw below only for a value that has no
        // case.
        switch (type)
        {
            case OverviewPanelType.combat:
                return facility_overview_category_combat_name;
            case OverviewPanelType.deployment:
                return facility_overview_category_deployment_name;
            case OverviewPanelType.drone:
                return facility_overview_category_drone_name;
            case OverviewPanelType.efficiency:
                return facility_overview_category_efficiency_name;
            case OverviewPanelType.hero:
                return facility_overview_category_hero_name;
            case OverviewPanelType.knowledge:
                return facility_overview_category_knowledge_name;
            case OverviewPanelType.productionSpeed:
                return facility_overview_category_production_speed_name;
            case OverviewPanelType.world:
                return facility_overview_category_world_name;
        }

        // Any type outside the eight listed cases ends here instead of returning null.
        throw new ArgumentException(type + "Facility Overview Category");
    }

    /// <summary>
    /// Returns the static array itself, not a copy, so anything a caller writes into it is seen by
    /// every later call. FacilityOverviewStatPanel only reads it, creating one row per element in
    /// array order.
    /// </summary>
    public static FacilityOverviewStat[] GetStatObjectFromOverviewCategory(OverviewPanelType type)
    {
        // Holds the same eight cases as GetCategoryName; a category missing from this switch
        // throws when its button is pressed, because FacilityOverviewStatPanel.Init calls this
        // first.
        switch (type)
        {
            case OverviewPanelType.combat:
                return combatStats;
            case OverviewPanelType.deployment:
                return deploymentStats;
            case OverviewPanelType.drone:
                return droneStats;
            case OverviewPanelType.efficiency:
                return efficiencyStats;
            case OverviewPanelType.hero:
                return heroStats;
            case OverviewPanelType.knowledge:
                return knowledgeStats;
            case OverviewPanelType.productionSpeed:
                return productionSpeedStats;
            case OverviewPanelType.world:
                return worldStats;
        }

        // FacilityOverviewStatPanel.GetIcon returns null for an unknown type, but this throws, so
        // an unknown type never reaches the row-building loop.
        throw new ArgumentException(type + "Facility Overview Category");
    }

    #endregion

    #region main display methods

    /// <summary>
    /// Closes through ActivityManager with true, the same call the sub-panels' close handlers make;
    /// their back handlers call ActivityManager.Back instead.
    /// </summary>
    public void ClosePanelOnClick()
    {
        ActivityManager.Close(true);
    }

    #endregion

    #region resource display stuff
    
    /// <summary>
    /// Same show-then-Init order; the resources panel rebuilds its five currency rows on every
    /// opening.
    /// </summary>
    private void OpenResourceCategoryOnClick()
    {
        ActivityManager.Show(resourcesPanel, false);
        resourcesPanel.Init();
    }

    #endregion

    #region army panel display stuff

    /// <summary>
    /// Same show-then-Init order as the other sub-panels.
    /// </summary>
    private void OpenArmyPanelOnClick()
    {
        ActivityManager.Show(armyPanel, false);
        armyPanel.Init();
    }

    #endregion
    
    /// <summary>
    /// Reports true for this WindowPanel override, as the resources and stat panels also do.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }

    #region stat objects

    /// <summary>
    /// Each (tag, 0f) entry gets Default display, no name override and a base value of 0. The mech,
    /// prototype and alien entries also pass a second tag as the name override.
    /// march_combat_modifier at the end uses the one-argument constructor, so its base value is 1,
    /// not 0.
    /// </summary>
    private static FacilityOverviewStat[] combatStats =
    {
        //attack
        new FacilityOverviewStat("light_infantry_attack_modifier", 0f),
        new FacilityOverviewStat("heavy_infantry_attack_modifier", 0f),
        new FacilityOverviewStat("vehicle_attack_modifier", 0f),
        new FacilityOverviewStat("air_attack_modifier", 0f),
        new FacilityOverviewStat("mech_infantry_attack_modifier", "specialized_unit_research_mech_attack", 0f),
        new FacilityOverviewStat("prototype_infantry_attack_modifier", "specialized_unit_research_prototype_attack", 0f),
        new FacilityOverviewStat("alien_light_infantry_attack_modifier", "specialized_unit_research_alien_attack", 0f),

        //defense
        new FacilityOverviewStat("light_infantry_defense_modifier", 0f),
        new FacilityOverviewStat("heavy_infantry_defense_modifier", 0f),
        new FacilityOverviewStat("vehicle_defense_modifier", 0f),
        new FacilityOverviewStat("air_defense_modifier", 0f),
        new FacilityOverviewStat("mech_infantry_defense_modifier", "specialized_unit_research_mech_defense", 0f),
        new FacilityOverviewStat("prototype_infantry_defense_modifier", "specialized_unit_research_prototype_defense", 0f),
        new FacilityOverviewStat("alien_light_infantry_defense_modifier", "specialized_unit_research_alien_defense", 0f),

        //health
        new FacilityOverviewStat("light_infantry_health_modifier", 0f),
        new FacilityOverviewStat("heavy_infantry_health_modifier", 0f),
        new FacilityOverviewStat("vehicle_health_modifier", 0f),
        new FacilityOverviewStat("air_health_modifier", 0f),
        new FacilityOverviewStat("mech_infantry_health_modifier", "specialized_unit_research_mech_health", 0f),
        new FacilityOverviewStat("prototype_infantry_health_modifier", "specialized_unit_research_prototype_health", 0f),
        new FacilityOverviewStat("alien_light_infantry_health_modifier", "specialized_unit_research_alien_health", 0f),

        //defenses
        new FacilityOverviewStat("basic_defense_attack_modifier", 0f),
        new FacilityOverviewStat("advanced_defense_attack_modifier", 0f),
        new FacilityOverviewStat("experimental_defense_attack_modifier", 0f),
        new FacilityOverviewStat("air_defense_attack_modifier", 0f),
        
        new FacilityOverviewStat("basic_defense_defense_modifier", 0f),
        new FacilityOverviewStat("advanced_defense_defense_modifier", 0f),
        new FacilityOverviewStat("experimental_defense_defense_modifier", 0f),
        new FacilityOverviewStat("air_defense_defense_modifier", 0f),
        
        new FacilityOverviewStat("basic_defense_health_modifier", 0f),
        new FacilityOverviewStat("advanced_defense_health_modifier", 0f),
        new FacilityOverviewStat("experimental_defense_health_modifier", 0f),
        new FacilityOverviewStat("air_defense_health_modifier", 0f),
        
        new FacilityOverviewStat("structure_attack_modifier", 0f),
        
        new FacilityOverviewStat("march_combat_modifier"),
    };

    /// <summary>
    /// Every entry keeps base value 1; only hero_xp_loss_modifier uses NeutralReverse display, the
    /// rest use Default.
    /// </summary>
    private static FacilityOverviewStat[] heroStats =
    {
        new FacilityOverviewStat("hero_xp_modifier"),
        new FacilityOverviewStat("hero_xp_loss_modifier", FacilityOverviewStatDisplayType.NeutralReverse),
        new FacilityOverviewStat("hero_city_unit_attack_modifier"),
        new FacilityOverviewStat("hero_city_unit_defense_modifier"),
        new FacilityOverviewStat("hero_city_unit_health_modifier"),
        new FacilityOverviewStat("hero_march_unit_attack_modifier"),
        new FacilityOverviewStat("hero_march_unit_defense_modifier"),
        new FacilityOverviewStat("hero_march_unit_health_modifier"),
        new FacilityOverviewStat("hero_reward_modifier"),
        new FacilityOverviewStat("random_reward_modifier")
    };
    
    /// <summary>
    /// drone_recharge_seconds uses the Time display type and the three failure modifiers use
    /// NeutralReverse; all eight keep base value 1.
    /// </summary>
    private static FacilityOverviewStat[] droneStats =
    {
        new FacilityOverviewStat("drone_mission_tier"),
        new FacilityOverviewStat("drone_recharge_seconds", FacilityOverviewStatDisplayType.Time),
        new FacilityOverviewStat("drone_collect_failure_modifier", FacilityOverviewStatDisplayType.NeutralReverse),
        new FacilityOverviewStat("drone_rescue_failure_modifier", FacilityOverviewStatDisplayType.NeutralReverse),
        new FacilityOverviewStat("drone_salvage_failure_modifier", FacilityOverviewStatDisplayType.NeutralReverse),
        new FacilityOverviewStat("drone_bonus_reward1_modifier"),
        new FacilityOverviewStat("drone_bonus_reward2_modifier"),
        new FacilityOverviewStat("drone_premium_modifier")
    };

    /// <summary>
    /// All 37 entries use the one-argument constructor, giving Default display, no override and
    /// base value 1. The cost modifiers are grouped by tier, t1 to t4, with the same eight unit and
    /// defense types in the same order per tier.
    /// </summary>
    private static FacilityOverviewStat[] efficiencyStats =
    {
        //help requests
        new FacilityOverviewStat("help_request_maximum_helpers"),

        //unit time cost
        new FacilityOverviewStat("light_infantry_t1_cost_modifier"),
        new FacilityOverviewStat("heavy_infantry_t1_cost_modifier"),
        new FacilityOverviewStat("vehicle_t1_cost_modifier"),
        new FacilityOverviewStat("air_t1_cost_modifier"),
        
        new FacilityOverviewStat("basic_defense_t1_cost_modifier"),
        new FacilityOverviewStat("advanced_defense_t1_cost_modifier"),
        new FacilityOverviewStat("experimental_defense_t1_cost_modifier"),
        new FacilityOverviewStat("air_defense_t1_cost_modifier"),

        new FacilityOverviewStat("light_infantry_t2_cost_modifier"),
        new FacilityOverviewStat("heavy_infantry_t2_cost_modifier"),
        new FacilityOverviewStat("vehicle_t2_cost_modifier"),
        new FacilityOverviewStat("air_t2_cost_modifier"),
        
        new FacilityOverviewStat("basic_defense_t2_cost_modifier"),
        new FacilityOverviewStat("advanced_defense_t2_cost_modifier"),
        new FacilityOverviewStat("experimental_defense_t2_cost_modifier"),
        new FacilityOverviewStat("air_defense_t2_cost_modifier"),

        new FacilityOverviewStat("light_infantry_t3_cost_modifier"),
        new FacilityOverviewStat("heavy_infantry_t3_cost_modifier"),
        new FacilityOverviewStat("vehicle_t3_cost_modifier"),
        new FacilityOverviewStat("air_t3_cost_modifier"),
        
        new FacilityOverviewStat("basic_defense_t3_cost_modifier"),
        new FacilityOverviewStat("advanced_defense_t3_cost_modifier"),
        new FacilityOverviewStat("experimental_defense_t3_cost_modifier"),
        new FacilityOverviewStat("air_defense_t3_cost_modifier"),

        new FacilityOverviewStat("light_infantry_t4_cost_modifier"),
        new FacilityOverviewStat("heavy_infantry_t4_cost_modifier"),
        new FacilityOverviewStat("vehicle_t4_cost_modifier"),
        new FacilityOverviewStat("air_t4_cost_modifier"),
        
        new FacilityOverviewStat("basic_defense_t4_cost_modifier"),
        new FacilityOverviewStat("advanced_defense_t4_cost_modifier"),
        new FacilityOverviewStat("experimental_defense_t4_cost_modifier"),
        new FacilityOverviewStat("air_defense_t4_cost_modifier"),

        //units_saved_post_march
        new FacilityOverviewStat("static_tier1_unit_save_modifier"),
        new FacilityOverviewStat("static_tier2_unit_save_modifier"),
        new FacilityOverviewStat("static_tier3_unit_save_modifier"),
        new FacilityOverviewStat("static_tier4_unit_save_modifier"),
    };

    /// <summary>
    /// All 14 entries use RemoveBase display, with the base value 1 that the display-type
    /// constructor supplies.
    /// </summary>
    private static FacilityOverviewStat[] productionSpeedStats =
    {
        new FacilityOverviewStat("research_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("structure_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("light_infantry_produce_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("heavy_infantry_produce_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("vehicle_produce_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("air_produce_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("basic_defense_produce_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("advanced_defense_produce_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("experimental_defense_produce_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("air_defense_produce_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("light_infantry_hospital_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("heavy_infantry_hospital_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("vehicle_hospital_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase),
        new FacilityOverviewStat("air_hospital_speed_modifier", FacilityOverviewStatDisplayType.RemoveBase)
    };
    
    /// <summary>
    /// Five entries, each with Default display and base value 1.
    /// </summary>
    private static FacilityOverviewStat[] knowledgeStats =
    {
        new FacilityOverviewStat("operations_research_knowledge"),
        new FacilityOverviewStat("operations_construction_knowledge"),
        new FacilityOverviewStat("operations_resource_knowledge"),
        new FacilityOverviewStat("operations_infantry_knowledge"),
        new FacilityOverviewStat("operations_outpost_knowledge"),
    };

    /// <summary>
    /// march_speed_modifier is the only entry here built with base value 0; the other nine keep 1.
    /// </summary>
    private static FacilityOverviewStat[] deploymentStats =
    {
        //capacity
        new FacilityOverviewStat("march_unit_capacity"),
        new FacilityOverviewStat("march_maximum"),
        new FacilityOverviewStat("march_speed_modifier", 0f),
        new FacilityOverviewStat("march_load_modifier"),
        new FacilityOverviewStat("march_gather_modifier"),
        new FacilityOverviewStat("march_currency_capacity"),
        new FacilityOverviewStat("march_currency_tax_modifier"),
        new FacilityOverviewStat("march_stationed_units_limit"),
        new FacilityOverviewStat("march_rally_speed_modifier"),
        new FacilityOverviewStat("rally_capacity"),
    };

    /// <summary>
    /// Four entries, each with Default display and base value 1.
    /// </summary>
    private static FacilityOverviewStat[] worldStats =
    {
        new FacilityOverviewStat("scan_range"),
        new FacilityOverviewStat("radar_level"),
        new FacilityOverviewStat("scout_level"),
        new FacilityOverviewStat("outpost_maximum")
    };
    
    #endregion
}
