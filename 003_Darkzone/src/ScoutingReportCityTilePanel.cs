/*
 * Fills the city section of a scout report from a scout notification: owner name, core structure
 * name, alliance, health, power and core level. The alliance background and colors depend on
 * whether the target alliance matches the player's. The level line and icon depend on whether a
 * core level exists and whether the core is the headquarters or an outpost.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Localization;

public class ScoutingReportCityTilePanel : MonoBehaviour
{
    // Localization Text
    [Translate("HQ Level : {0}")]
    private static readonly string cityTileHQLevel = "city_tile_hq_level";
    [Translate("No HQ")]
    private static readonly string cityTileNoHQ = "city_tile_no_hq";
    [Translate("Outpost Level : {0}")]
    private static readonly string cityTileOutpostLevel = "city_tile_outpost_level";
    [Translate("Health : {0}%")]
    private static readonly string cityTileHealth = "city_tile_health";

    public Text playerName;
    public Text cityType;
    public Text cityLevel;

    public GameObject allianceNameBox;
    public Text allianceName;
    public Text health;
    public Text powerValue;

    public Image cityBackground;
    public Image cityIcon;

    public void Init(InteractScoutMarchNotification notification)
    {
        var player = Player.GetCurrentPlayer();
        // The target counts as friendly only when its alliance id equals the player's.
        var allyFriendly = player.allianceUID.GetUniqueId() == notification.targetAllianceUid;
        var resources = ResourceManager.GetMarchResources();

        playerName.text = Player.GetDisplayName(notification.targetOwnerName);
        cityType.text = LanguageContextHelper.GetStructureNameFromMold(notification.cityCoreSubtype);
        if(!string.IsNullOrEmpty(notification.targetAllianceName))
        {
            allianceNameBox.SetActive(true);
            allianceName.text = notification.targetAllianceName + " [" + notification.targetAllianceTag + "]";
            if(allyFriendly)
            {
                cityBackground.sprite = resources.iconCityBackground;
                // Friendly alliances and unaffiliated targets use the plain background, while
                // other alliances get the defender hue-shift material.
                cityBackground.material = null;
                allianceName.color = TextUtils.friendlyColor;
            }
            else
            {
                cityBackground.sprite = resources.iconCityBackground;
                cityBackground.material = resources.defenderHueShiftUI;
                allianceName.color = TextUtils.enemyColor;
            }
        }
        else
        {
            allianceNameBox.SetActive(false);
            cityBackground.sprite = resources.iconCityBackground;
            cityBackground.material = null;
        }

        // Health and power are written only when city data is present; otherwise those texts keep
        // their previous values.
        if(notification.city != null)
        {
            // 750 of 1000 health gives 75; the integer cast truncates, so 99.9 shows as 99.
            int healthPercentage = (int)((float)(notification.cityHealth.Value) / notification.city.MaxHealth * 100f);
            health.text = string.Format(LanguageContext.GetScriptLanguageEntry(cityTileHealth), healthPercentage);

            if(notification.targetPower.HasValue)
                powerValue.text = CostUtils.LargeValueFormat(notification.targetPower.Value);
        }

        // A missing core level is shown as "No HQ" with the city icon.
        if(!notification.cityCoreLevel.HasValue)
        {
            this.cityLevel.text = LanguageContext.GetScriptLanguageEntry(cityTileNoHQ);
            this.cityIcon.sprite = resources.iconCity;
        }
        else if("headquarters".Equals(notification.cityCoreSubtype))
        {
            this.cityLevel.text = string.Format(LanguageContext.GetScriptLanguageEntry(cityTileHQLevel), notification.cityCoreLevel);
            this.cityIcon.sprite = resources.iconCity;
        }
        else
        {
            this.cityLevel.text = string.Format(LanguageContext.GetScriptLanguageEntry(cityTileOutpostLevel), notification.cityCoreLevel);

            // Any outpost other than the strategic one gets the harvest icon.
            if("outpost_strategic".Equals(notification.cityCoreSubtype))
            {
                this.cityIcon.sprite = resources.iconOutpostStrategic;
            }
            else
            {
                this.cityIcon.sprite = resources.iconOutpostHarvest;
            }
        }

    }
}
