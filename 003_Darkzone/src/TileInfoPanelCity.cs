/*
 * Shows a player city tile: the owner's display name as title, power, shield state, and a divider
 * and alliance tag colored by alignment, refreshed every three seconds. SetCity fills the panel
 * from a RealmCity, remembers the owner's realm id and the coordinates, and starts UpdateLoop.
 * UpdateLoop looks the city up again through GetCity, then either calls SetCity again or cancels
 * and removes the panel. Unlike the tile-location panels, the lookup uses the owner's realm rather
 * than the realm shown on the map.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Utils;
using MeltaTro.Scene;

public class TileInfoPanelCity : TileInfoPanel {

    public Image divider;
    public Text type;
    public Text hqLevel;
    public Text shielded;
    public Text allianceTag;

    /// <summary>
    /// Owner's realm id captured in SetCity; GetCity reads the realm cache by this id.
    /// </summary>
    private long realmUid;


    // Set the description
    public virtual void SetCity(RealmCity realmCity, int x, int y) {
        // Virtual so a subclass can extend the fill; a null city or owner leaves the panel as it
        // was and starts no loop.
        if (realmCity == null) {
            // we could get here becauuse of timing with the tick controller in certain situations, just ignore this and wait
            return;
        }
        
        Player player = realmCity.player;
        if (player == null) {
            return;
        }
        
        realmUid = player.realmUID.GetUniqueId();
        this.x = x;
        this.y = y;

        City city = realmCity.city;

        shielded.enabled = city.HasShield();
        
        SetHQLevel(player);

        string playerName = player.GetDisplayName();
        // Set runs before SetDivider, so the base bookmark-button update already sees the new
        // coordinates.
        Set(playerName, x, y);
        
        SetDivider(player);

        if (!IsInvoking("UpdateLoop")) {
            InvokeRepeating("UpdateLoop", 0, 3);
        }
    }

    private void SetHQLevel(Player player) {
        // if this is a Network city then use the networkPower value instead
        if (player.NetworkPower == 0) {
            // For example, NetworkPower 0 with Power 15000 shows 15000 shortened, while
            // NetworkPower 8000 shows 8000 whatever the Power is.
            hqLevel.text = TextUtils.DisplayShortenedValue(player.Power);
        } else {
            hqLevel.text = TextUtils.DisplayShortenedValue(player.NetworkPower);
        }
    }

    /// <summary>
    /// Picks the divider sprite and the tag's color and visibility from how the current player
    /// relates to the owner: own city, another player with an alliance, or another player without
    /// one.
    /// </summary>
    private void SetDivider(Player player) {
        Player currPlayer = Player.GetCurrentPlayer();
        MarchResources marchResources = ResourceManager.GetMarchResources();

        // friendly
        if (player.UniqueId == currPlayer.UniqueId) {
            divider.sprite = marchResources.dropShipDividerFriendly;

            // In this branch the tag label is shown or hidden explicitly, independent of the
            // panel's prior state.
            if (player.HasAlliance() && player.NetworkAlliance != null) {
                // tag text
                allianceTag.text = " [ " + player.NetworkAlliance.Tag + " ] ";
                allianceTag.color = TextUtils.friendlyColor;
                allianceTag.gameObject.SetActive(true);
            } else {
                allianceTag.gameObject.SetActive(false);
            }

        // not friendly
        } else if (player.HasAlliance()) {

            // Alignment picks a matched pair of sprite and color: Alliance gives friendly,
            // NonAggression gives the pact pair, and anything else gives unfriendly with the enemy
            // color.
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

            // Reaching this line means HasAlliance is true, and NetworkAlliance is checked for null
            // as in the own-city branch.
            if (player.NetworkAlliance != null) {
                allianceTag.text = " [ " + player.NetworkAlliance.Tag + " ] ";
                allianceTag.gameObject.SetActive(true);
            } else {
                allianceTag.gameObject.SetActive(false);
            }

        // not friendly, no alliance
        } else {
            divider.sprite = marchResources.dropShipDividerUnfriendly;
            // Without an alliance the tag is hidden and its color is left as it was.
            allianceTag.gameObject.SetActive(false);
        }
    }


    // Update the city
    private void UpdateLoop() {
        // Runs every three seconds while the schedule from SetCity is active.
        RealmCity realmCity = GetCity();
        if (realmCity != null) {
            SetCity(realmCity, x, y);
        } else {
            // A vanished city stops the loop, and the selection controller is null-checked before
            // the panel is removed.
            CancelInvoke();

            WorldSelectionController controller = WorldSelectionController.GetSelectionController();
            if (controller != null) {
                controller.tooltipController.RemoveTileInfoPanel();
            }
        }
    }

    /// <summary>
    /// Walks the session, realm controller, realm cache and grid data, returning null at the first
    /// missing link, so UpdateLoop treats any gap as the city being gone.
    /// </summary>
    private RealmCity GetCity() {
        GameSession gameSession = GameSession.GetCurrentSession();

        if (gameSession == null) {
            return null;
        }

        RealmController realmController = gameSession.GetRealmController();
        if (realmController == null) {
            return null;
        }

        RealmCache realmCache = realmController.GetRealmCache(realmUid);
        if (realmCache == null) {
            return null;
        }
        
        RealmGridData gridData = realmCache.GetGridDataFromTile(x, y);
        if (gridData == null) {
            return null;
        }

        return gridData.GetRealmCityAt(x, y);
    }

    #region ITileInfoPanel Implementation

    public override TileInfoPanelType GetPanelType() {
        return TileInfoPanelType.City;
    }

    #endregion
}
