/*
 * Maps each structure type to an inspector-assigned info-panel prefab and returns one cached
 * instance of that prefab. GetInfoPanel looks the prefab up in GetPrefab, then passes it to
 * GetObject, which uses a private PanelFactory created on first use. ReleaseObject and HasInstance
 * reach the same factory, so all three share one cache per component.
 */
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using MeltaTro.Data;

namespace Assets.Scripts.UI.PanelFactory
{
    public class BuildingInfoPanels : MonoBehaviour, IPanelFactory
    {
        /// <summary>
        /// Prefabs are set in the inspector; an unassigned one makes GetInfoPanel return null for
        /// its structure types.
        /// </summary>
        public GameObject satelliteUplink;
        public GameObject turrets;
        public GameObject walls;
        public GameObject factory;
        public GameObject barracks;
        public GameObject containment;
        public GameObject commandPost;
        public GameObject engineer;
        public GameObject securityStation;
        public GameObject globalNetwork;
        public GameObject researchLab;
        public GameObject headQuarters;
        public GameObject medicalBay;
        public GameObject supplyDepot;
        public GameObject airstrip;
        public GameObject resourceGenerator;
        public GameObject situationRoom;
        public GameObject shelter;

        /// <summary>
        /// Created lazily by EnsurePanelFactory; every public call goes through that method first,
        /// so the cache exists before use.
        /// </summary>
        private PanelFactory panelFactory;
        
        /// <summary>
        /// Returns null when the type has no case or its prefab is unset; otherwise calling twice
        /// for the same type returns the same instance rather than a new copy.
        /// </summary>
        public GameObject GetInfoPanel(StructureType structureType)
        {
            var prefab = GetPrefab(structureType);
            if (prefab == null)
            {
                return null;
            }

            return GetObject(prefab);
        }

        private GameObject GetPrefab(StructureType structureType)
        {
            // Types with no case, such as HarvestOutpost or StrategicOutpost, reach default and
            // yield null here.
            switch (structureType)
            {
                case StructureType.SatelliteUplink:
                    return satelliteUplink;

                case StructureType.Turret:
                    return turrets;

                case StructureType.Wall:
                    return walls;

                case StructureType.Factory:
                    return factory;

                case StructureType.Barracks:
                    return barracks;

                case StructureType.Containment:
                    return containment;

                case StructureType.CommandPost:
                    return commandPost;

                case StructureType.Engineering:
                    return engineer;

                case StructureType.SecurityStation:
                    return securityStation;

                case StructureType.GlobalNetwork:
                    return globalNetwork;

                case StructureType.ResearchLab:
                    return researchLab;

                case StructureType.Headquarters:
                    return headQuarters;

                case StructureType.MedicalBay:
                    return medicalBay;

                case StructureType.SupplyDepot:
                    return supplyDepot;

                case StructureType.Airstrip:
                    return airstrip;

                case StructureType.SituationRoom:
                    return situationRoom;

                //all resource generators
                case StructureType.OilRig:
                // Example: OilRig and BlackMarket both resolve to resourceGenerator, so they share
                // one cached panel instance.
                case StructureType.HydroponicFarm:
                case StructureType.AlloyRefinery:
                case StructureType.BlackMarket:
                    return resourceGenerator;

                case StructureType.Shelter:
                    return shelter;

                default:
                {
                    // Unmapped types fail silently; the caller only sees a null panel.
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
        /// Accepts any prefab, not only the mapped ones, and returns its cached instance, creating
        /// it on first request.
        /// </summary>
        public GameObject GetObject(GameObject prefab)
        {
            EnsurePanelFactory();
            return panelFactory.GetObject(prefab);
        }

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
