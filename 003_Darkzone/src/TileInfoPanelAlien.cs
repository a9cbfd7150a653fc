/*
 * Shows an alien-activity tile with a fixed localized title, the location's server-localized name,
 * and its health as a percentage, refreshed every three seconds. SetAlienLocation fills the panel
 * and starts UpdateLoop. UpdateLoop re-reads the location at the stored coordinates in the realm
 * shown on the map. It then calls SetAlienLocation again, or cancels itself and removes the panel
 * when the location is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Scene;

public class TileInfoPanelAlien : TileInfoPanel {

    public Image divider;
    public Text locationName;
    public Text healthValue;


    // Set the description
    public void SetAlienLocation(Location location, int x, int y) {
        this.x = x;
        this.y = y;
        Set(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("alien_activity_text"), x, y);
        string name = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(location.Name);
        locationName.text = name;

        healthValue.text = CostUtils.DisplayPercentageUnsigned(AlienActivityCanvas.GetHealthValueFromLocation(location));

        // The IsInvoking guard stops repeated calls, including the ones from UpdateLoop itself,
        // from stacking extra schedules; the first run is at 0 seconds and then every 3.
        if (!IsInvoking("UpdateLoop")) {
            InvokeRepeating("UpdateLoop", 0, 3);
        }
    }

    /// <summary>
    /// Declares its own OnDisable that does the same cancel as the base class.
    /// </summary>
    public void OnDisable() {
        CancelInvoke();
    }

    private void UpdateLoop() {
        GameSession gameSession = GameSession.GetCurrentSession();
        // With no session the refresh stops, but the panel stays up.
        if (gameSession == null) {
            CancelInvoke();
            return;
        }

        // Get the tile
        RealmController realmController = gameSession.GetRealmController();
        
        var gameScene = GameScene.Get();
        long gameSceneRealmId = gameScene.worldMapController.GetCurrentRealmId();
        
        RealmCache realmCache = realmController.GetRealmCache(gameSceneRealmId);
        RealmGridData gridData = realmCache.GetGridDataFromTile(x, y);
        // Missing grid data skips this tick without cancelling, so the loop tries again three
        // seconds later.
        if (gridData == null) {
            return;
        }
        Location location = gridData.GetLocationAt(x, y);

        if (location != null) {
            SetAlienLocation(location, x, y);
        } else {
            CancelInvoke();
            WorldSelectionController.GetSelectionController().tooltipController.RemoveTileInfoPanel();
        }
    }

    #region ITileInfoPanel Implementation

    public override TileInfoPanelType GetPanelType() {
        return TileInfoPanelType.Alien;
    }

    #endregion
}
