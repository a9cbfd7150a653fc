/*
 * Maps research and structure types to panel prefabs assigned in the inspector, and hands out
 * instances of those prefabs through an inner panel factory that is created on first use. Callers
 * ask by ResearchType or StructureType, and the matching GetPrefab overload picks the prefab with
 * a switch. Unknown types are logged and give null. Fixed getters hand out the research, hero,
 * carrier, scouting and satellite panels directly. Getting, releasing and instance checks all go
 * through GetObject, ReleaseObject and HasInstance, which share the same inner factory.
 */
using BelsaNex.ClientUnity.UI.Panels;
using BelsaNex.ClientUnity.UI.Panels.Factory;
using UnityEngine;
using MeltaTro.Data;

namespace Assets.Scripts.UI
{
    public class ExtendedBuildingInfoPanels : MonoBehaviour, IPanelFactory
    {
        /// <summary>
        /// Prefab references, one per panel layout. Several enum values can map to one prefab; the
        /// five resource structures share this field. A field left unassigned makes the enum
        /// lookups for its types return null.
        /// </summary>
        public GameObject extendedInfoPanelResources;
        public GameObject extendedInfoPanelSupplyDepot;
        public GameObject extendedInfoPanel;
        public GameObject extendedInfoPanelSatellite;
        public GameObject extendedInfoPanelTrippleStat;
        public GameObject extendedInfoPanelSingleStat;
        /// <summary>
        /// Neither GetPrefab overload returns this prefab, nor the hero, hero-single,
        /// research-single, research-no-stats or carrier prefabs. These are reached only through
        /// their own getters below.
        /// </summary>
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
        public GameObject extendedInfoPanelShardReactor;
        public GameObject extendedInfoPanelHeroArmory;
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
        /// Resolves the prefab for the research type, takes an instance from the factory and
        /// returns its component of type T. GetComponent searches only the instance's root
        /// GameObject, so it returns null when T sits on a child or is absent.
        /// </summary>
        public T GetExtendedInfoPanel<T>(ResearchType researchType)
            where T : MonoBehaviour
        {
            GameObject panelPrefab = GetPrefab(researchType);
            if (panelPrefab == null)
            {
                // Callers must check for null; the default branch of GetPrefab has already logged
                // the miss.
                return null;
            }
            T panel = GetObject(panelPrefab).GetComponent<T>();
            return panel;
        }

        /// <summary>
        /// Unlike the enum-based lookups, these fixed getters pass the field straight to GetObject
        /// without a null check of their own.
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
        /// Same lookup as the generic overload, but returns the whole instance instead of one
        /// component.
        /// </summary>
        public GameObject GetExtendedInfoPanel(ResearchType researchType)
        {
            GameObject panelPrefab = GetPrefab(researchType);
            if (panelPrefab == null)
            {
                return null;
            }
            return GetObject(panelPrefab);
        }

        /// <summary>
        /// Structure counterpart of the lookup above. For example, Engineering resolves to
        /// extendedInfoPanel, and an unmapped structure gives null.
        /// </summary>
        public GameObject GetExtendedInfoPanel(StructureType structureType)
        {
            GameObject panelPrefab = GetPrefab(structureType);
            if (panelPrefab == null)
            {
                return null;
            }
            return GetObject(panelPrefab);
        }

        /// <summary>
        /// Most research types have no extended panel. Only the listed cases return a prefab, and
        /// drone_power_cell_1 and drone_power_cell_2 both give the drone power cell panel.
        /// </summary>
        public GameObject GetPrefab(ResearchType researchType)
        {
            switch (researchType)
            {
                case ResearchType.offensive_scouting:
                    return extendedInfoPanelScouting;
                case ResearchType.drone_power_cell_1:
                case ResearchType.drone_power_cell_2:
                    return extendedInfoPanelDronePowerCell;
                case ResearchType.special_trade_tax_reduction:
                    return extendedInfoPanelTradeTaxReduction;

                // The nine attack, defense and health variants of the three specialized unit kinds
                // share one panel.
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
                default:
                    // Reached by every research type not listed above, including valid types that
                    // simply have no extended panel.
                    LogUtils.Log("Error couldnt return extended panel");
                    return null;
            }
        }

        /// <summary>
        /// Returns the prefab for a structure type. Mapping a new structure means adding a case
        /// here and assigning its prefab field in the inspector.
        /// </summary>
        public GameObject GetPrefab(StructureType structureType)
        {
            switch(structureType)
            {
                // These five structure types all show the same resources layout.
                case StructureType.OilRig:
                case StructureType.HydroponicFarm:
                case StructureType.AlloyRefinery:
                case StructureType.BlackMarket:
                case StructureType.HarvestOutpost:
                    return extendedInfoPanelResources;
                case StructureType.SupplyDepot:
                    return extendedInfoPanelSupplyDepot;
                // Headquarters and Engineering share the generic extendedInfoPanel layout.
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
                // ShardCondenser uses the prefab stored in extendedInfoPanelShardReactor.
                case StructureType.ShardCondenser:
                    return extendedInfoPanelShardReactor;
                case StructureType.HeroArmory:
                    return extendedInfoPanelHeroArmory;
                default:
                    LogUtils.Log("Error couldn't return extended panel");
                    return null;
            }
        }
        /// <summary>
        /// Private and interface-typed, so Unity does not serialize it; it starts null in every
        /// instance and is filled lazily.
        /// </summary>
        private IPanelFactory panelFactory;
        /// <summary>
        /// Each public factory method calls this first, so the factory exists whatever the call
        /// order, for example when HasInstance is called before any GetObject.
        /// </summary>
        private void EnsurePanelFactory()
        {
            if (panelFactory == null)
            {
                // Fully qualified because, inside namespace Assets.Scripts.UI, the bare name
                // PanelFactory would resolve to the Assets.Scripts.UI.PanelFactory namespace.
                panelFactory = new BelsaNex.ClientUnity.UI.Panels.Factory.PanelFactory();
            }
        }

        /// <summary>
        /// Every getter in this class funnels through here, so all panel instances come from the
        /// single inner factory.
        /// </summary>
        public GameObject GetObject(GameObject prefab)
        {
            EnsurePanelFactory();
            return panelFactory.GetObject(prefab);
        }

        /// <summary>
        /// Forwards to the same inner factory that handed out the object, so release and lookup
        /// stay consistent.
        /// </summary>
        public void ReleaseObject(GameObject prefab)
        {
            EnsurePanelFactory();
            panelFactory.ReleaseObject(prefab);
        }

        public bool HasInstance(GameObject prefab)
        {
            EnsurePanelFactory();
            return panelFactory.HasInstance(prefab);
        }
    }
}
