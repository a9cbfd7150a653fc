/*
 * Maps a structure type to the GameObject panel that shows its extended information. Several types
 * share one panel: five types share the resources panel, and headquarters, command post, global
 * network and engineering share the general panel. Every other listed type has a panel of its own.
 * Any type without a case is logged and returns null, so callers must handle a null panel. The
 * lookup returns only GameObject fields and never the three typed panel fields.
 */
using UnityEngine;
using MeltaTro.Data;

[System.Obsolete("Replaced by ExtendedBuildingInfoPanels")]
public class ExtendedInfoContainer : MonoBehaviour
{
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
    public GameObject extendedInfoPanelBarracks;
    public GameObject extendedInfoPanelFactory;
    public GameObject extendedInfoPanelWall;

    public ScoutingExtendedInfoPanel extendedInfoPanelScouting;
    public TradeTaxReductionExtendedInfoPanel extendedInfoPanelTradeTaxReduction;
    public DronePowerCellExtendedInfoPanel extendedInfoPanelDronePowerCell;

    public GameObject GetExtendedInfoPanel(StructureType structureType)
    {
        switch (structureType)
        {
            // These five types resolve to one shared panel.
            case StructureType.OilRig:
            case StructureType.HydroponicFarm:
            case StructureType.AlloyRefinery:
            case StructureType.BlackMarket:
            case StructureType.HarvestOutpost:
                return extendedInfoPanelResources;

            case StructureType.SupplyDepot:
                return extendedInfoPanelSupplyDepot;

            // These four types resolve to the general extended panel.
            case StructureType.Headquarters:
            case StructureType.CommandPost:
            case StructureType.GlobalNetwork:
            case StructureType.Engineering:
                return extendedInfoPanel;

            case StructureType.SatelliteUplink:
                return extendedInfoPanelSatellite;

            // Airstrip uses the three-stat panel, while ResearchLab below uses the single-stat
            // panel.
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

            // Any type without a case logs a fixed error message and returns null rather than a
            // fallback panel.
            default:
                LogUtils.Log("Error couldnt return extended panel");
                return null;
        }
    }
}
