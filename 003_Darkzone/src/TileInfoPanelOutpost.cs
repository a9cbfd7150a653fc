/*
 * Shows an outpost tile: the owner's name as title, an outpost label that includes the city's name
 * when it has one, the outpost structure's level, the owner's power, and a divider and alliance
 * tag colored by alignment. SetCity fills all of these from a RealmCity, keeps the owner's realm
 * id and the coordinates, and starts a three-second UpdateLoop. The loop re-reads the city at
 * those coordinates from that realm's cache and refills the panel, or cancels and removes the
 * panel when no city remains there.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;

public class TileInfoPanelOutpost : TileInfoPanel {

    public Image divider;
    public Text type;
    public Text level;
    public Text powerValue;
    public Text allianceTag;

    /// <summary>
    /// Owner's realm id from the last SetCity; UpdateLoop reads the cache of this realm.
    /// </summary>
    private long realmUid;


    // Set the description
    public void SetCity(RealmCity realmCity, int x, int y) {
        Player player = realmCity.player;
        realmUid = player.realmUID.GetUniqueId();
        this.x = x;
        this.y = y;

        City city = realmCity.city;

        // This is read before the possible swap below, so the level shown comes from the realm's
        // city data.
        Structure outpostStructure = city.GetOutpostStructure();

        // determine if this is my own city
        Player currPlayer = Player.GetCurrentPlayer();
        // For the current player's own city, the player and city are replaced by the local copies,
        // with the city looked up by its unique id.
        if (currPlayer != null && currPlayer.UniqueId == player.UniqueId) {
            player = currPlayer;
            city = player.GetCity(city.UniqueIdObject.GetUniqueId()); // we have to get ours to get the description for the City
        }
        
        // A positive Tag adds the city's display name after the outpost label; zero or a negative
        // Tag shows the label alone.
        if (city.Tag > 0) {
            // "<city> Outpost"
            type.text = LanguageContext.GetScriptLanguageEntry("outpost_text") + " " + city.GetDisplayName();
        } else {
            type.text = LanguageContext.GetScriptLanguageEntry("outpost_text");
        }

        level.text = outpostStructure.Level.ToString();

        string playerName = player.GetDisplayName();
        // Set runs after the type and level labels and before the power and divider updates.
        Set(playerName, x, y);
        
        // if this is a Network city then use the networkPower value instead
        if (player.NetworkPower == 0) {
            // For example, NetworkPower 0 shows Power, while any nonzero NetworkPower is shown in
            // its place.
            powerValue.text = TextUtils.DisplayShortenedValue(player.Power);
        } else {
            powerValue.text = TextUtils.DisplayShortenedValue(player.NetworkPower);
        }
        
        MarchResources marchResources = ResourceManager.GetMarchResources();

        // friendly
        if (player.UniqueId == currPlayer.UniqueId) {
            // Own outpost: the divider is friendly, and the tag gets its text and friendly color
            // when the player has an alliance, or is hidden otherwise.
            divider.sprite = marchResources.dropShipDividerFriendly;

            if (player.HasAlliance() && player.NetworkAlliance != null) {
                // tag text
                allianceTag.text = " [ " + player.NetworkAlliance.Tag + " ] ";
                allianceTag.color = TextUtils.friendlyColor;
            } else {
                allianceTag.gameObject.SetActive(false);
            }

        // not friendly
        } else if (player.HasAlliance()) {

            // Another player with an alliance: alignment picks the sprite and color as a pair, and
            // then the tag is filled and shown.
            PlayerAlignmentType alignment = currPlayer.GetAlignmentWith(player);

            if (alignment == PlayerAlignmentType.Alliance) {
                divider.sprite = marchResources.dropShipDividerFriendly;
                allianceTag.color = TextUtils.friendlyColor;
            } else if (alignment == PlayerAlignmentType.NonAggression) {
                divider.sprite = marchResources.dropShipDividerNap;
                allianceTag.color = TextUtils.pactColor;
            } else {
                divider.sprite = marchResources.dropShipDividerUnfriendly;
                allianceTag.color = TextUtils.enemyColor;
            }

            allianceTag.text = " [ " + player.NetworkAlliance.Tag + " ] ";
            allianceTag.gameObject.SetActive(true);

        // not friendly, no alliance
        } else {
            divider.sprite = marchResources.dropShipDividerUnfriendly;
            allianceTag.gameObject.SetActive(false);
        }

        // The guard keeps the refills from UpdateLoop from scheduling the loop again.
        if (!IsInvoking("UpdateLoop")) {
            InvokeRepeating("UpdateLoop", 0, 3);
        }
    }

    // Update the city
    private void UpdateLoop() {
        GameSession gameSession = GameSession.GetCurrentSession();

        // Get the city
        RealmController realmController = gameSession.GetRealmController();
        RealmCache realmCache = realmController.GetRealmCache(realmUid);
        RealmGridData gridData = realmCache.GetGridDataFromTile(x, y);

        RealmCity realmCity = gridData.GetRealmCityAt(x, y);
        // A found city refills the panel with fresh data; a null one cancels the loop and removes
        // the panel.
        if (realmCity != null) {
            SetCity(realmCity, x, y);
        } else {
            CancelInvoke();
            WorldSelectionController.GetSelectionController().tooltipController.RemoveTileInfoPanel();
        }
    }

    #region ITileInfoPanel Implementation

    public override TileInfoPanelType GetPanelType() {
        return TileInfoPanelType.Outpost;
    }

    #endregion
}
