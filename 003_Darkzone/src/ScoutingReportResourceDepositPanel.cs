/*
 * Shows a scouted resource deposit: the first location currency as icon and quantity, the
 * localized location name, and territorial control. Init decides friendliness once, by comparing
 * the current player's alliance with the target alliance. It then passes the resulting colour to
 * HandleTerritory, which either tints the flag, the percentage and the alliance name with that
 * colour or shows a neutral state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class ScoutingReportResourceDepositPanel : MonoBehaviour
{
    
    public Image depositIcon;
    public Text depositName;
    public Image territoryFlag;
    public Text territorialControlValue;
    public Text quantity;
    public GameObject allianceBox;
    public Text allianceName;
    
    [Translate("Neutral")]
    private static readonly string territoryNeutral = "scout_report_resource_deposit_neutral";
    [Translate("Quantity")]
    private static readonly string resourceQuantity = "resource_quantity";

    public void Init( InteractScoutMarchNotification notification ){
        // Only the first currency is shown, and the list must hold at least one entry or the index
        // throws.
        Currency depositCurrency = notification.locationCurrencies[ 0 ];
        Player player = Player.GetCurrentPlayer();
        
        // GetValueOrDefault turns a missing alliance id into 0, and the separate null test stops
        // that 0 from counting as a match.
        bool isFriendlyDeposit = player.allianceUID.GetUniqueId() == notification.targetAllianceUid.GetValueOrDefault() && notification.targetAllianceUid != null;
        Color friendshipColor = isFriendlyDeposit ? TextUtils.friendlyColor : TextUtils.enemyColor;

        //Update the resource deposit icon.
        depositIcon.sprite = ResourceManager.GetCurrencySpriteLargeResource( EnumUtils.GetCurrencyType( depositCurrency.Subtype ) );

        //Update the resource deposit quantity.
        quantity.text = LanguageContext.GetScriptLanguageEntry( resourceQuantity ) + ": <b><color=#9AD5FE>" + TextUtils.DisplayShortenedValue( depositCurrency.Quantity ) + "</color></b>";

        //Update the resource deposit's name.
        depositName.text = LanguageContext.GetServerLanguageEntry( notification.location.Name );

        //Update the territory icon / name.
        HandleTerritory( friendshipColor, notification );
    }

    private void HandleTerritory( Color friendshipColor, InteractScoutMarchNotification notification ){
        // Zero or negative points are treated as neutral: white flag, "Neutral" in the inactive
        // colour, and no alliance box.
        if( notification.territoryPoints <= 0 ){
            allianceBox.SetActive( false );
            territoryFlag.color = Color.white;
            territorialControlValue.color = TextUtils.inactiveColor;
            territorialControlValue.text = LanguageContext.GetScriptLanguageEntry( territoryNeutral );
        }
        else{
            // The tint comes from the target alliance comparison made in Init, not from
            // territoryAllianceUid.
            territoryFlag.color = friendshipColor;
            territorialControlValue.color = friendshipColor;

            // Points are tenths of a percent, so 455 points show as 45.5%.
            float percentTerritory = notification.territoryPoints * 0.1f;
            territorialControlValue.text = percentTerritory + "%";

            // The alliance box is only shown when the territory has an owning alliance id;
            // otherwise only the percentage appears.
            if( notification.territoryAllianceUid != null ){
                allianceBox.SetActive( true );
                allianceName.color = friendshipColor;
                allianceName.text = notification.territoryAllianceName + " [" + notification.territoryAllianceTag + "]";
            }
            else{
                allianceBox.SetActive( false );
            }
        }
    }
}
