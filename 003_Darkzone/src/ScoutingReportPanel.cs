/*
 * Fills the scouting report window from one InteractScoutMarchNotification. Init stores the
 * notification, hides every sub-panel, writes the scout level and scouted coordinates, then picks
 * one tile setup by checking location before city. Each setup calls Init on its tile panel and,
 * where the report has the data, on the occupier, troops, city attack, resources and stats
 * sub-panels, always before SetActive(true). Those sub-panels show or hide their own headers in
 * OnEnable and OnDisable. So hiding them in ResetPanels also hides their headers and, for the
 * stats panel, destroys its rows.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Data;

public class ScoutingReportPanel : WindowPanel
{
    public Text locationHeaderLabel;
    public Text scoutingLevelLabel;
    public Button scoutingLevelInfoButton;
    public ScoutingReportEmptyTilePanel emptyTilePanel;
    public ScoutingReportEmptyTilePanel harvestTilePanel;
    public ScoutingReportEmptyTilePanel missileSiloTilePanel;
    public ScoutingReportEmptyTilePanel mothershipTilePanel;
    public ScoutingReportAlienActivityPanel alienActivityTilePanel;
    public ScoutingReportResourceDepositPanel resourceDepositTile;
    public ScoutingReportCityTilePanel cityTilePanel;
    public ScoutingReportOccupierPanel occupierPanel;
    public ScoutingReportResourcesPanel resourcesPanel;
    public ScoutingReportCityAttackPanel cityAttackPanel;
    public ScoutingReportTroopsPanel troopsPanel;
    public ScoutingReportStatsPanel statsPanel;
    
    /// <summary>
    /// Kept so the Setup helpers and HasTroops can read the current report without taking it as a
    /// parameter; each Init call replaces it.
    /// </summary>
    private InteractScoutMarchNotification notification;
    /// <summary>
    /// Localization keys passed to LanguageContext.GetScriptLanguageEntry in Init; the localized
    /// text is followed by the value it labels.
    /// </summary>
    [Translate("Location")]
    private static readonly string locationLabel = "scout_report_location";
    [Translate("Scouting Level: ")]
    private static readonly string scoutingLevelText = "scout_report_scouting_level";

    void Start(){
        // Registered once in Start rather than in Init, so repeated reports do not stack duplicate
        // listeners on the info button.
        scoutingLevelInfoButton.onClick.AddListener( OpenInfoPanel );
    }

    void OpenInfoPanel(){
        UIController uiController = UIController.GetUIController();
        // Reuses the scouting panel object held by the UI controller's extended info container and
        // shows its ScoutingExtendedInfoPanel as a popup.
        GameObject infoPanelGameObject = uiController.extendedInfoContainer.GetScoutingPanel();

        ScoutingExtendedInfoPanel scoutingInfoPanel = infoPanelGameObject.GetComponent<ScoutingExtendedInfoPanel>();
        ActivityManager.Show( scoutingInfoPanel, PanelType.Popup, false );
    }

    public void Init( InteractScoutMarchNotification notification ){
        this.notification = notification;

        // Has to run before any setup, because the branch chosen below only turns panels on and
        // never hides leftovers from the previous report.
        ResetPanels();

        int scoutLevel = notification.scoutLevel;
        // For scoutLevel 3 this gives the localized prefix followed by a bold light-blue "3".
        scoutingLevelLabel.text = LanguageContext.GetScriptLanguageEntry( scoutingLevelText ) + "<b><color=#9AD5FE>" + scoutLevel + "</color></b>";


        // The header shows the destination coordinates, which are the scouted tile, not where the
        // march started.
        locationHeaderLabel.text = LanguageContext.GetScriptLanguageEntry( locationLabel )
            + " <color=white>" + notification.destinationX + "," + notification.destinationY + "</color>";


        // Location wins over city, so a notification carrying both is set up as a tile. A location
        // of none of the five checked kinds leaves every tile panel hidden. Only when both
        // location and city are null is the empty tile shown.
        if( notification.location != null ){
            if( notification.location.IsUnitTile() ){
                SetupAlienActivityTile();
            }
            else if( notification.location.IsResourceTile() ){
                SetupResourceDepositTile();

                // The test is false only when targetOwnerUid is exactly 0, so any other owner id
                // turns the occupier panel on.
                if( notification.targetOwnerUid != 0 || notification.targetOwnerUid == null ){
                    occupierPanel.gameObject.SetActive( true );
                }
            }
            else if( notification.location.IsHarvestTile() ){
                // Harvest, missile silo, mothership and empty tiles share SetupMiscTile, because
                // all four are ScoutingReportEmptyTilePanel instances.
                SetupMiscTile( harvestTilePanel );
            }
            else if( notification.location.IsMissileSilo() ){
                SetupMiscTile( missileSiloTilePanel );
            }
            else if( notification.location.IsMotherShip() ){
                SetupMiscTile( mothershipTilePanel );
            }
        }
        else if( notification.city != null ){
            SetupCityTile();
        }
        else{
            SetupMiscTile( emptyTilePanel );
        }
    }

    /// <summary>
    /// Hides every tile and sub-panel, so none can stay active from an earlier report.
    /// </summary>
    void ResetPanels(){
        emptyTilePanel.gameObject.SetActive(false);
        harvestTilePanel.gameObject.SetActive(false);
        missileSiloTilePanel.gameObject.SetActive(false);
        mothershipTilePanel.gameObject.SetActive(false);
        resourceDepositTile.gameObject.SetActive(false);
        cityTilePanel.gameObject.SetActive(false);
        alienActivityTilePanel.gameObject.SetActive( false );

        occupierPanel.gameObject.SetActive(false);
        resourcesPanel.gameObject.SetActive(false);
        cityAttackPanel.gameObject.SetActive(false);

        troopsPanel.gameObject.SetActive(false);
        statsPanel.gameObject.SetActive( false );
    }

    void SetupAlienActivityTile(){
        alienActivityTilePanel.Init( notification );
        alienActivityTilePanel.gameObject.SetActive( true );

        if( HasTroops() ){
            troopsPanel.Init( notification );
            troopsPanel.gameObject.SetActive( true );
        }
    }

    void SetupMiscTile( ScoutingReportEmptyTilePanel tilePanel ){
        tilePanel.Init( notification );
        tilePanel.gameObject.SetActive( true );

        // Same owner test as in Init: an owner id of 0 means an unoccupied tile, and the occupier
        // panel stays hidden.
        if( notification.targetOwnerUid != 0 || notification.targetOwnerUid == null ){
            occupierPanel.Init( notification );
            occupierPanel.gameObject.SetActive( true );
        }

        if( HasTroops() ){
            troopsPanel.Init( notification );
            troopsPanel.gameObject.SetActive( true );
        }
    }

    void SetupResourceDepositTile(){
        resourceDepositTile.Init( notification );
        resourceDepositTile.gameObject.SetActive( true );

        if( notification.targetOwnerUid != 0 || notification.targetOwnerUid == null ){
            occupierPanel.Init( notification );
            occupierPanel.gameObject.SetActive( true );
        }

        if( HasTroops() ){
            troopsPanel.Init( notification );
            troopsPanel.gameObject.SetActive( true );
        }
    }

    void SetupCityTile(){
        cityTilePanel.Init( notification );
        cityTilePanel.gameObject.SetActive( true );

        if( HasTroops() ){
            troopsPanel.Init( notification );
            troopsPanel.gameObject.SetActive( true );
        }

        if( notification.cityAttack != null ){
            // cityAttack is nullable, and the cast is only reached after the null check.
            cityAttackPanel.Init( (long)notification.cityAttack );
            cityAttackPanel.gameObject.SetActive( true );
        }

        // An empty list counts as absent, so the resources header is not shown over zero rows; the
        // stats check below follows the same rule.
        if( notification.cityCurrencies != null && notification.cityCurrencies.Count > 0 ){
            resourcesPanel.Init( notification.cityCurrencies );
            resourcesPanel.gameObject.SetActive( true );
        }

        if( notification.stats != null && notification.stats.Count > 0 ){
            statsPanel.Init( notification.stats );
            statsPanel.gameObject.SetActive( true );
        }
    }

    /// <summary>
    /// Returns true as soon as any troop data is found: a total or estimate, a non-empty unit or
    /// unit-type list, heroPresent set to true, or a hero name. A report with only a hero name
    /// still shows the troops panel, and its unit count then reads as none.
    /// </summary>
    bool HasTroops(){
        bool hasTroops = true;

        if( notification.totalUnits != null || notification.estimateTotalUnits != null ){
            return hasTroops;
        }
        if( notification.targetUnits != null && notification.targetUnits.Count > 0 ){
            return hasTroops;
        }
        if( notification.targetUnitTypes != null && notification.targetUnitTypes.Count > 0 ){
            return hasTroops;
        }
        // hasTroops is still true at this point, so this tests heroPresent == true; both false and
        // null fall through to the next check.
        if( notification.heroPresent != null && notification.heroPresent == hasTroops ){
            return hasTroops;
        }
        if( notification.heroName != null ){
            return hasTroops;
        }

        return false;
    }

    /// <summary>
    /// Always returns true for this window.
    /// </summary>
    public override bool BlockInput(){
        return true;
    }
}
