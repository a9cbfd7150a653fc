/*
 * Builds the army overview list: one row per subtype in the two fixed lists, followed by the
 * summed totals. Init clears earlier rows, then spawns rows for regular units and then for
 * defenses. Unit counts come from the home city, other cities, marches, player.stationedUnits and
 * the bunker; defense counts come from the home city only. The three totals are fields that the
 * spawn methods add to and only OnDisable resets, so the panel must be disabled between Init calls
 * for the totals to start from zero.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization.Translate;
using System;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FacilityOverviewArmyPanel : WindowPanel
{    
    public Image categoryIcon;
    public Text categoryName;
    public RectTransform scrollviewTransform;
    public GameObject scrollingElement;
    /// <summary>
    /// Rows spawned by this panel, kept so ClearList can destroy them.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();

    public Sprite armyIcon;
    public Text totalStationedUnits;
    public Text totalDeploymentUnits;
    public Text totalBunkerUnits;
    private long totalStationedCount = 0;
    private long totalDeployedCount = 0;
    private long totalBunkerCount = 0;

    /// <summary>
    /// Unit subtypes in display order. Each must resolve in the unit cache, because the returned
    /// Unit is used directly.
    /// </summary>
    public static List<string> fullUnitList = new List<string>
    {
        "tier_1_light_infantry",
        "tier_1_heavy_infantry",
        "tier_1_ground_vehicle",
        "tier_1_air_vehicle",
        "tier_2_light_infantry",
        "tier_2_heavy_infantry",
        "tier_2_ground_vehicle",
        "tier_2_air_vehicle",
        "tier_3_light_infantry",
        "tier_3_heavy_infantry",
        "tier_3_ground_vehicle",
        "tier_3_air_vehicle",
        "tier_4_light_infantry",
        "tier_4_heavy_infantry",
        "tier_4_mech_infantry",
        "tier_4_ground_vehicle",
        "tier_4_air_vehicle",
        "tier_4_mech_vehicle",
        "tier_4_prototype_infantry",
        "tier_4_prototype_air",
        "tier_4_mech_antiair",
        "tier_4_mech_antipersonnel",
        "tier_4_prototype_sniper",
        "tier_4_prototype_vehicle",
        "tier_4_alien_light_infantry",
        "tier_4_alien_heavy_infantry",
        "tier_4_alien_vehicle",
        "tier_4_alien_air_vehicle",
        "tier_4_prototype_vehicle_speed",
        "tier_4_mech_vehicle_attack",
        "tier_4_prototype_infantry_defense"
    };

     /// <summary>
     /// Defense subtypes. Their rows follow the unit rows and only ever carry home-city counts.
     /// </summary>
     public static List<string> fullDefenseList = new List<string>
    {
        "tier_0_defense",
        "tier_1_basic_defense",
        "tier_1_advanced_defense",
        "tier_1_experimental_defense",
        "tier_1_air_defense",
        "tier_2_basic_defense",
        "tier_2_advanced_defense",
        "tier_2_experimental_defense",
        "tier_2_air_defense",
        "tier_3_basic_defense",
        "tier_3_advanced_defense",
        "tier_3_experimental_defense",
        "tier_3_air_defense",
        "tier_4_basic_defense",
        "tier_4_advanced_defense",
        "tier_4_experimental_defense",
        "tier_4_air_defense"
    };

    [Translate("Army Overview")]
    public const string army_overview = "army_overview";

    public void Init()
    {
        ClearList();
        categoryName.text = LanguageContext.GetScriptLanguageEntry(army_overview);

        // Loop through all units
        SpawnUnitComponents(fullUnitList);
        SpawnDefenseUnitComponents(fullDefenseList);

        // The totals include defense home counts, but deployed and bunker totals come from regular
        // units only.
        totalStationedUnits.text = CostUtils.LargeValueFormat(totalStationedCount);
        totalDeploymentUnits.text = CostUtils.LargeValueFormat(totalDeployedCount);
        totalBunkerUnits.text = CostUtils.LargeValueFormat(totalBunkerCount);
    }

    private void SpawnUnitComponents(List<string> unitList)
    {
        // Loop through all possible units
        for(int i=0; i<unitList.Count; i++)
        {
            string unitName = unitList[i];

            // Get Count in City
            City home = Player.GetCurrentHome();
            // The home count excludes bunkered troops, which are tallied separately below.
            long stationedCount = home.GetUnitCountByUnit(unitName); // No Bunker Count Here

            // Get count deployed Units
            long deployedCount = 0;

            // Spawn Element
            GameObject unitElement = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollviewTransform);
            ComponentPanelFacilityOverviewArmy unitRow = unitElement.GetComponent<ComponentPanelFacilityOverviewArmy>();
            scrollElements.Add(unitElement);

            Player player = Player.GetCurrentPlayer();

            // Cities
            List<City> cities = player.GetCities();
            for (int j=0; j < cities.Count; j++)
            {
                City city = cities[j];
                // The home city is skipped so its units are not counted as both stationed and
                // deployed.
                if(city.IsHome())
                {
                    continue;
                }
                deployedCount += city.GetUnitCountByUnit(unitName);
            }

            // Marches
            List<March> marches = player.GetMarches();
            for(int j=0; j<marches.Count; j++)
            {
                // Sums the quantity of every march unit whose subtype matches this row.
                for (int k=0, n=marches[j].units.Count;k<n;k++)
                {
                    Unit u = marches[j].units[k];
                    if(u.Subtype.Equals(unitName))
                    {
                        deployedCount += u.Quantity;
                    }
                }
            }

            // Stationed Units
            for (int k = 0; k < player.stationedUnits.Count; k++)
                {
                    // Units held in the player's stationed-unit groups also count as deployed.
                    StationedUnits tsu = player.stationedUnits[k];
                    if (tsu.units.Count > 0)
                    {
                        for (int y = 0; y < tsu.units.Count; y++)
                        {
                            Unit u = tsu.units[y];
                            if (u.Subtype.Equals(unitName))
                            {
                                deployedCount += u.Quantity;
                            }
                        }
                    }
                }

            UnitCache unitCache = GameManager.Instance.InstanceManager.UnitCache;
            Unit unit = unitCache.GetUnits().Get(unitName);
            
            // Bunker count is fetched per subtype and shown in its own column.
            long bunker = UnitUtils.GetBunkeredTroops(unitName);
            // The flag lets the row show dashes when a defense-type subtype from this list has
            // nothing deployed.
            bool isDefense = unit.IsDefenseUnit();
            unitRow.Init(unit, stationedCount, deployedCount, bunker, isDefense);

            // Add to Total
            totalStationedCount += stationedCount;
            // Totals keep growing across calls until OnDisable resets them.
            totalDeployedCount += deployedCount;
            totalBunkerCount += bunker;
        }
    }

    private void SpawnDefenseUnitComponents(List<string> unitList)
    {
        // Loop through all possible units
        for(int i=0; i<unitList.Count; i++)
        {
            string unitName = unitList[i];

            // Get Count in City
            City home = Player.GetCurrentHome();
            long stationedCount = home.GetUnitCountByUnit(unitName); // No Bunker Count Here

            // Spawn Element
            GameObject unitElement = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollviewTransform);
            ComponentPanelFacilityOverviewArmy unitRow = unitElement.GetComponent<ComponentPanelFacilityOverviewArmy>();
            scrollElements.Add(unitElement);

            UnitCache unitCache = GameManager.Instance.InstanceManager.UnitCache;
            Unit unit = unitCache.GetUnits().Get(unitName);
            
            // Passing zero deployed and true always makes defense rows show dashes for deployed
            // and bunker.
            unitRow.Init(unit, stationedCount, 0, 0, true);

            // Add to Total
            totalStationedCount += stationedCount;
        }
    }

    private void ClearList()
    {
        // Destroys every spawned row and empties the list so the next Init starts with no rows.
        for (int i=0; i<scrollElements.Count; i++)
        {
            Destroy(scrollElements[i]);
        }
        
        scrollElements.Clear();
    }

    public void OnDisable()
    {
       // Resets the rows and all three totals, so the next Init counts from zero.
       ClearList();
       totalStationedCount = 0;
       totalDeployedCount = 0;
       totalBunkerCount = 0;
    }

    public void ClosePanelOnClick()
    {
        ActivityManager.Close(true);
    }

    public void BackPanelOnClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
