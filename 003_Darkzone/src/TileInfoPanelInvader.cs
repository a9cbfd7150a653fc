/*
 * Shows a hostile-creature tile, with the location's server-localized name as title and a fixed
 * localized description, refreshed every three seconds. SetAlienLocation fills the panel and
 * starts UpdateLoop. UpdateLoop looks the location up again in the realm shown on the map and
 * refills the panel, or cancels itself and removes the panel when the location is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;

public class TileInfoPanelInvader : TileInfoPanel {

    /// <summary>
    /// Lookup key for the description label; the Translate attribute holds its source text.
    /// </summary>
    [Translate("Only your Hero can defeat this hostile alien creature!")]
    public const string invaderText = "invader_description_text";

    public Image divider;
    public Text locationName;


    // Set the description
    public void SetAlienLocation(Location location, int x, int y) {
        this.x = x;
        this.y = y;
        Set(LanguageContext.GetServerLanguageEntry(location.Name), x, y);

        string description = LanguageContext.GetScriptLanguageEntry(invaderText);
        locationName.text = description;

        // The guard stops re-entries from UpdateLoop from adding a second schedule.
        if (!IsInvoking("UpdateLoop")) {
            InvokeRepeating("UpdateLoop", 0, 3);
        }
    }

    // Update the loc
    private void UpdateLoop() {
        GameSession gameSession = GameSession.GetCurrentSession();

        // Get the tile
        RealmController realmController = gameSession.GetRealmController();

        var gameScene = GameScene.Get();
        long gameSceneRealmId = gameScene.worldMapController.GetCurrentRealmId();

        RealmCache realmCache = realmController.GetRealmCache(gameSceneRealmId);
        RealmGridData gridData = realmCache.GetGridDataFromTile(x, y);
        Location location = gridData.GetLocationAt(x, y);

        // A null location ends the refresh and closes the panel through the selection controller's
        // tooltip controller.
        if (location != null) {
            SetAlienLocation(location, x, y);
        } else {
            CancelInvoke();
            WorldSelectionController.GetSelectionController().tooltipController.RemoveTileInfoPanel();
        }
    }

    #region ITileInfoPanel Implementation

    public override TileInfoPanelType GetPanelType() {
        return TileInfoPanelType.Invader;
    }

    #endregion
}
