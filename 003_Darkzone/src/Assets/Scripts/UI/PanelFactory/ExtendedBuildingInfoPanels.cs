/*
 * Maps research and structure types to inspector-assigned extended-info prefabs and returns one
 * cached instance per prefab. Type-based calls resolve a prefab through one of the two GetPrefab
 * overloads and return null when there is none. The direct getters pass a fixed field straight to
 * GetObject instead. Every instance request goes through a private PanelFactory created on first
 * use. So a prefab reached by several routes, such as the satellite panel from
 * GetSatelliteUplinkPanel and from StructureType.SatelliteUplink, yields the same object.
 */
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using MeltaTro.Data;

namespace Assets.Scripts.UI.PanelFactory
{
    public class ExtendedBuildingInfoPanels : MonoBehaviour, IPanelFactory
    {
        /// <summary>
        /// Prefabs assigned in the inspector; several are reachable both through a type mapping and
        /// through a direct getter.
        /// </summary>
        public GameObject extendedInfoPanelResources;
        public GameObject extendedInfoPanelSupplyDepot;
        public GameObject extendedInfoPanel;
        public GameObject extendedInfoPanelSatellite;
        public GameObject extendedInfoPanelTrippleStat;
        public GameObject extendedInfoPanelSingleStat;
        public GameObject extendedInfoPanelResearch;
        public GameObject extendedInfoPanelHero;
        public GameObject extendedInfoPanelHeroSingle;
        public GameObject extendedInfoPanelResearchSingle;
        public GameObject extendedInfoPanelResearchNoStats;
        public GameObject extendedInfoPanelTurret;
        public GameObject extendedInfoPanelCarrier;
        public GameObject extendedInfoPanelStrategicOutpost;
        public GameObject extendedInfoPanelHostileContainment;
        public GameObject extendedInfoPanelSecurityStations;
        public GameObject extendedInfoPanelMedicalBay;
        public GameObject extendedInfoPanelSituationRoom;
        public GameObject extendedInfoPanelCommandPost;
        public GameObject extendedInfoPanelShelter;
        public GameObject extendedInfoPanelBarracks;
        public GameObject extendedInfoPanelFactory;
        public GameObject extendedInfoPanelWall;
        public GameObject extendedInfoPanelGlobalNetwork;
        public GameObject extendedInfoPanelScouting;
        public GameObject extendedInfoPanelTradeTaxReduction;
        public GameObject extendedInfoPanelDronePowerCell;
        public GameObject extendedInfoPanelScanner;
        public GameObject extendedInfoPanelSpecializedUnits;
        
        /// <summary>
        /// Created lazily by EnsurePanelFactory and shared by every getter, release and lookup in
        /// this component.
        /// </summary>
        private PanelFactory panelFactory;


        /// <summary>
        /// Returns default(T), which is null, when the research type is unmapped. If the panel
        /// lacks a T on its root object, GetComponent yields null, but the instance is still
        /// created and cached.
        /// </summary>
        public T GetExtendedInfoPanel<T>(ResearchType researchType) where T : MonoBehaviour
        {
            var prefab = GetPrefab(researchType);
            if (prefab == null)
            {
                return default(T);
            }

            var result = GetObject(prefab).GetComponent<T>();
            return result;
        }

        /// <summary>
        /// Unlike the type-based getters these do no null check, so the field they pass must be
        /// assigned in the inspector.
        /// </summary>
        public GameObject GetResearchPanel()
        {
            return GetObject(extendedInfoPanelResearch);
        }

        public GameObject GetResearchPanelNoStats()
        {
            return GetObject(extendedInfoPanelResearchNoStats);
        }

        public GameObject GetResearchPanelSingle()
        {
            return GetObject(extendedInfoPanelResearchSingle);
        }

        public GameObject GetCarrierPanel()
        {
            return GetObject(extendedInfoPanelCarrier);
        }

        /// <summary>
        /// Returns the same instance as GetExtendedInfoPanel(ResearchType.offensive_scouting),
        /// since both use extendedInfoPanelScouting.
        /// </summary>
        public GameObject GetScoutingPanel()
        {
            return GetObject(extendedInfoPanelScouting);
        }

        public GameObject GetSatelliteUplinkPanel()
        {
            return GetObject(extendedInfoPanelSatellite);
        }

        public GameObject GetHeroPanel()
        {
            return GetObject(extendedInfoPanelHero);
        }

        public GameObject GetHeroPanelSingle()
        {
            return GetObject(extendedInfoPanelHeroSingle);
        }

        /// <summary>
        /// Non-generic form of the research lookup; it gives null, after GetPrefab has logged, when
        /// the type has no panel.
        /// </summary>
        public GameObject GetExtendedInfoPanel(ResearchType researchType)
        {
            var prefab = GetPrefab(researchType);
            if (prefab == null)
            {
                return null;
            }

            return GetObject(prefab);
        }

        /// <summary>
        /// Structure lookup; null comes back, after GetPrefab has logged, for any type without a
        /// case.
        /// </summary>
        public GameObject GetExtendedInfoPanel(StructureType structureType)
        {
            var prefab = GetPrefab(structureType);
            if (prefab == null)
            {
                return null;
            }

            return GetObject(prefab);
        }

        /// <summary>
        /// Public so callers can get the prefab to pass to HasInstance or ReleaseObject, which take
        /// the prefab rather than the type.
        /// </summary>
        public GameObject GetPrefab(ResearchType researchType)
        {
            switch (researchType)
            {
                case ResearchType.offensive_scouting:
                    return extendedInfoPanelScouting;

                // Both power cell levels share one prefab and therefore one cached instance; the
                // nine specialized unit research types below do the same.
                case ResearchType.drone_power_cell_1:
                case ResearchType.drone_power_cell_2:
                    return extendedInfoPanelDronePowerCell;

                case ResearchType.special_trade_tax_reduction:
                    return extendedInfoPanelTradeTaxReduction;
                
                case ResearchType.specialized_prototype_attack:
                case ResearchType.specialized_prototype_defense:
                case ResearchType.specialized_prototype_health:
                case ResearchType.specialized_mech_attack:
                case ResearchType.specialized_mech_defense:
                case ResearchType.specialized_mech_health:
                case ResearchType.specialized_alien_attack:
                case ResearchType.specialized_alien_defense:
                case ResearchType.specialized_alien_health:
                    return extendedInfoPanelSpecializedUnits;

                // Any other research type is logged and mapped to null.
                default:
                {
                    LogUtils.Log("Error couldnt return extended panel");
                    return null;
                }
            }
        }

        /// <summary>
        /// Differs from BuildingInfoPanels in places: HarvestOutpost and StrategicOutpost have
        /// panels here, and Headquarters and Engineering share one panel.
        /// </summary>
        public GameObject GetPrefab(StructureType structureType)
        {
            switch (structureType)
            {
                // All resource structures, HarvestOutpost included, share one resources panel
                // instance.
                case StructureType.OilRig:
                case StructureType.HydroponicFarm:
                case StructureType.AlloyRefinery:
                case StructureType.BlackMarket:
                case StructureType.HarvestOutpost:
                    return extendedInfoPanelResources;

                case StructureType.SupplyDepot:
                    return extendedInfoPanelSupplyDepot;

                // Because both use extendedInfoPanel, requesting either returns the same cached
                // instance.
                case StructureType.Headquarters:
                case StructureType.Engineering:
                    return extendedInfoPanel;

                case StructureType.GlobalNetwork:
                    return extendedInfoPanelGlobalNetwork;

                case StructureType.SatelliteUplink:
                    return extendedInfoPanelSatellite;

                case StructureType.Airstrip:
                    return extendedInfoPanelTrippleStat;

                case StructureType.ResearchLab:
                    return extendedInfoPanelSingleStat;

                case StructureType.Turret:
                    return extendedInfoPanelTurret;

                case StructureType.StrategicOutpost:
                    return extendedInfoPanelStrategicOutpost;

                case StructureType.Containment:
                    return extendedInfoPanelHostileContainment;

                case StructureType.SecurityStation:
                    return extendedInfoPanelSecurityStations;

                case StructureType.Barracks:
                    return extendedInfoPanelBarracks;

                case StructureType.Factory:
                    return extendedInfoPanelFactory;

                case StructureType.Wall:
                    return extendedInfoPanelWall;
                
                case StructureType.MedicalBay:
                    return extendedInfoPanelMedicalBay;

                case StructureType.SituationRoom:
                    return extendedInfoPanelSituationRoom;

                case StructureType.CommandPost:
                    return extendedInfoPanelCommandPost;

                case StructureType.Shelter:
                    return extendedInfoPanelShelter;

                default:
                {
                    LogUtils.Log("Error couldn't return extended panel");
                    return null;
                }
            }
        }

        private void EnsurePanelFactory()
        {
            if (panelFactory == null)
            {
                panelFactory = new PanelFactory();
            }
        }

        /// <summary>
        /// Returns the cached instance for the prefab, creating it on first request; the prefab
        /// need not come from GetPrefab.
        /// </summary>
        public GameObject GetObject(GameObject prefab)
        {
            EnsurePanelFactory();
            return panelFactory.GetObject(prefab);
        }

        /// <summary>
        /// Destroys the instance made for this prefab, if any, through the shared factory.
        /// </summary>
        public void ReleaseObject(GameObject prefab)
        {
            EnsurePanelFactory();
            panelFactory.ReleaseObject(prefab);
        }

        /// <summary>
        /// Answers from the shared factory, so it reflects instances made by any getter in this
        /// class.
        /// </summary>
        public bool HasInstance(GameObject prefab)
        {
            EnsurePanelFactory();
            return panelFactory.HasInstance(prefab);
        }
    }
}
