/*
 * Shows a covert testing station tile with a fixed localized title and subtitle and a health
 * percentage from CovertActivityCanvas, refreshed every three seconds. SetAlienLocation fills the
 * panel and starts UpdateLoop. UpdateLoop re-reads the location in the realm shown on the map and
 * refills the panel, or cancels itself and removes the panel when the location is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;


public class TileInfoResearchStation : TileInfoPanel {

    public Image divider;
    public Text locationName;
    public Text healthValue;


    // Set the description
    public void SetAlienLocation(Location location, int x, int y) {
        this.x = x;
        this.y = y;
        Set(LanguageContext.GetScriptLanguageEntry("covert_testing_station_text"), x, y);
        locationName.text = LanguageContext.GetScriptLanguageEntry("acquire_blueprints_text");

        healthValue.text = CostUtils.DisplayPercentageUnsigned(CovertActivityCanvas.GetHealthValueFromLocation(location));

        // The guard stops the refills from UpdateLoop from adding a second schedule.
        if (!IsInvoking("UpdateLoop")) {
            InvokeRepeating("UpdateLoop", 0, 3);
        }
    }

    private void UpdateLoop() {
        GameSession gameSession = GameSession.GetCurrentSession();

        // Get the tile
        RealmController realmController = gameSession.GetRealmController();
        
        var gameScene = GameScene.Get();
        long gameSceneRealmId = gameScene.worldMapController.GetCurrentRealmId();
        
        RealmCache realmCache = realmController.GetRealmCache(gameSceneRealmId);
        RealmGridData gridData = realmCache.GetGridDataFromTile(x, y);
        Location location = gridData.GetLocationAt(x, y);

        // A found location refills the panel; a null one stops the loop and closes the panel
        // through the tooltip controller.
        if (location != null) {
            SetAlienLocation(location, x, y);
        } else {
            CancelInvoke();
            WorldSelectionController.GetSelectionController().tooltipController.RemoveTileInfoPanel();
        }
    }

    #region ITileInfoPanel Implementation

    public override TileInfoPanelType GetPanelType() {
        // Reports the CovertTestingStation kind, not Alien, even though its fill method shares its
        // name with the alien panel's.
        return TileInfoPanelType.CovertTestingStation;
    }

    #endregion
}
