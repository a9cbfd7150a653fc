/*
 * Shows a resource deposit tile: the location's name, the icon and remaining amount of its first
 * currency, and the hourly gather rate, which gets a bonus in friendly territory. SetLocation
 * fills the panel, sets the title last through Set, and starts a three-second UpdateLoop. The loop
 * looks the location up again in the realm shown on the map and refills the panel, or cancels and
 * removes the panel when the location is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;

public class TileInfoPanelResource : TileInfoPanel {

    [Translate("Resource Deposit")]
    public const string resourceDepositTitle = "tooltip_resource_deposit";

    public Image divider;
    public Image resourceIcon;
    public Text resourceName;
    public Text resourceType;
    public Text gatherRate;
    

    // Set the description
    public void SetLocation(Location location, int x, int y) {
        this.x = x;
        this.y = y;

        // name
        string name = LanguageContext.GetServerLanguageEntry(location.Name);
        resourceName.text = name;

        // Only the first currency in the set is shown. With no currency, the icon is cleared, the
        // amount label is disabled, and the gather-rate label is left unchanged.
        if (location.CurrencySet.ContainsCurrency()) {
            Currency currency = location.CurrencySet.First();
            string currencySpriteName = EnumUtils.GetCurrencySpriteName(currency.Subtype);
            Sprite sprite = ResourceManager.GetCurrencySpriteResource(currencySpriteName);
            resourceIcon.sprite = sprite;
            resourceType.enabled = true;
            resourceType.text = TextUtils.DisplayShortenedValue(currency.Quantity, true);

            // Territory is read from the realm the map view is currently showing, at the
            // location's own coordinates.
            RealmCache realmCache = RealmController.Get().GetRealmCache(WorldMapController.Get().worldMapView.GetViewingRealm());
            TerritoryTile territoryTile = realmCache.GetTerritoryFromTile(location.X, location.Y);
            if (territoryTile != null && territoryTile.IsFriendlyTerritory()) {
                // Friendly territory adds 25 percent of the first hourly rate, floored: 1000/h
                // shows 1250/h, and 10/h gives 10 + floor(2.5) = 12.
                long friendyTerritoryBurstValue = location.currenciesPerHour[0].Quantity + (long)Mathf.Floor(location.currenciesPerHour[0].Quantity * 0.25f);
                gatherRate.color = TextUtils.greenColor;
                gatherRate.text = TextUtils.DisplayShortenedValue(friendyTerritoryBurstValue) + "/" 
                                + LanguageContext.GetScriptLanguageEntry("hours_short");
            } else {
                gatherRate.color = TextUtils.secondary1Color;
                // Outside friendly territory, the plain first hourly rate is shown in the
                // secondary color.
                gatherRate.text = TextUtils.DisplayShortenedValue(location.currenciesPerHour[0].Quantity) + "/" 
                                + LanguageContext.GetScriptLanguageEntry("hours_short");
            }

        } else {
            // resource
            resourceIcon.sprite = null;
            resourceType.enabled = false;
        }

        // main title
        Set(LanguageContext.GetScriptLanguageEntry(resourceDepositTitle), x, y);

        // The guard stops the refills from UpdateLoop from stacking schedules.
        if (!IsInvoking("UpdateLoop")) {
            InvokeRepeating("UpdateLoop", 0, 3);
        }
    }

    // Update the city
    private void UpdateLoop() {
        GameSession gameSession = GameSession.GetCurrentSession();
        
        // With no session the loop stops, but the panel is not removed.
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
        Location location = gridData.GetLocationAt(x, y);

        if (location != null) {
            SetLocation(location, x, y);
        } else {
            CancelInvoke();
            WorldSelectionController.GetSelectionController().tooltipController.RemoveTileInfoPanel();
        }
    }

    #region ITileInfoPanel Implementation

    public override TileInfoPanelType GetPanelType() {
        return TileInfoPanelType.Resource;
    }

    #endregion

}
