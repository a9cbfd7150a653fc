using System;
using System.Collections.Generic;
using UnityEngine;
using MeltaTro.Data;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;

/// <summary>
/// Fills the occupier strip of a scouting report. Everything is rewritten on each call, so a reused
/// instance shows no stale text from an earlier report.
/// </summary>
public class ScoutingReportOccupierPanel : MonoBehaviour
{
    public Image dropshipShadow;         //The shadow image to display under the dropship.
    public Text occupierName;            //The name of the reports occupier.
    public Text occupierAlliance;        //The name of the occupiers alliance.
    public Text occupierPower;
    public Image intentIcon;             //The icon of the intent of the troops that sent this scouting report.
    public Text intentLabel;
    public Text startCoordinates;
    public Text destinationCoordinates;

    public void Init( InteractScoutMarchNotification notification ){
        MarchResources marchResources = ResourceManager.GetMarchResources();
        Player player = Player.GetCurrentPlayer();

        bool isFriendlyOccupier = false;

        // Without an alliance the player can never be friendly to an occupier, so the check stays
        // false and the enemy shadow and colour are used.
        if( player.HasAlliance() ){
            if( notification.targetAllianceUid != null ){
                isFriendlyOccupier = player.allianceUID.GetUniqueId() == notification.targetAllianceUid.GetValueOrDefault() && notification.targetAllianceUid.HasValue;
            }
        }

        //Update shadow.
        dropshipShadow.sprite = isFriendlyOccupier ? marchResources.dropShipShadowFriendly : marchResources.dropShipShadowUnfriendly;
        
        //Update the occupier name.
        occupierName.text = notification.targetOwnerName;

        //Show the occupiers alliance if there is one, otherwise hide the alliance text.
        if( notification.targetAllianceName != null ){
            // The alliance line is shown only when a name is present. The tag is appended as is,
            // so a missing tag still prints empty brackets.
            occupierAlliance.enabled = true;
            occupierAlliance.text = notification.targetAllianceName + " [" + notification.targetAllianceTag + "]";
        }
        else{
            occupierAlliance.enabled = false;
        }

        //Set the alliance text color.
        occupierAlliance.color = isFriendlyOccupier ? TextUtils.friendlyColor : TextUtils.enemyColor;

        //Update the occupiers power.
        if( notification.targetPower != null ){
            // Power is hidden rather than shown as zero when the report leaves it out.
            occupierPower.enabled = true;
            occupierPower.text = notification.targetPower.ToString();
        }
        else{
            occupierPower.enabled = false;
        }

        //Update the march icon.
        intentIcon.sprite = ResourceManager.GetMarchIntentSpriteResource( notification.marchIntent );
        // The march intent is turned into an objective name, then a localized entry, and
        // upper-cased for the label.
        intentLabel.text = LanguageContext.GetScriptLanguageEntry( EnumUtils.GetMarchObjectiveName( notification.marchIntent ) ).ToUpper();

        //Update the coordinates.
        startCoordinates.text = notification.startX + "," + notification.startY;
        destinationCoordinates.text = notification.destinationX + "," + notification.destinationY;
    }
}
