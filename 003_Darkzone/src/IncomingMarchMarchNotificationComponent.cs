/*
 * Turns a radar report of an incoming deployment into a HUD notification and, when its button is
 * pressed, into a full incoming march report. GetNotificationUI instantiates the prefab and asks
 * UpdateInfoText for the message and a friendly flag, which sets the title color and header key.
 * UpdateInfoText looks for one of the current player's cities at the destination, builds the
 * colored sender label and picks a message template by march intent. The button listener passes
 * the same data to OnButtonPress, which routes it by intent to one of the report panel's Init
 * methods before showing the panel.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// It keeps no per-notification state: everything comes from the notification data passed to each
/// call, which is why the button listener captures that data.
/// </summary>
public class IncomingMarchMarchNotificationComponent : MarchNotificationComponent<IncomingMarchMarchNotification>
{

    #region public static string

    /// <summary>
    /// friendlyTitle and enemyTitle are the only header keys, and GetNotificationUI picks one from
    /// the friendly flag that UpdateInfoText returns.
    /// </summary>
    [Translate("Allied Deployment Incoming")]
    public const string friendlyTitle = "notification_incoming_march_friendly_title";
    [Translate("Enemy Deployment Incoming")]
    public const string enemyTitle = "notification_incoming_march_enemy_title";
    [Translate("A deployment sent by {0} has been detected by our radar!")]
    public const string info = "notification_incoming_march_march_info";
    /// <summary>
    /// Label for the button that opens the incoming march report through OnButtonPress.
    /// </summary>
    [Translate("View Report")]
    public const string buttonText = "notification_incoming_march_march_button_text";


    [Translate("{0} is sending reinforcement units to your {1}.")]
    public const string assistInfo = "notification_incoming_march_assist_info";
    [Translate("{0} is sending you resources!")]
    public const string deliveryInfo = "notification_incoming_march_delivery_info";
    [Translate("A deployment sent by {0} is on the way to attack your {1}!")]
    public const string attackPlayerDestroyInfo = "notification_incoming_march_attack_player_destroy_info";
    [Translate("A deployment sent by {0} is on the way to attack you!")]
    public const string attackPlayerDestroyInfoNoLocation = "notification_incoming_march_attack_player_destroy_info_no_location";
    [Translate("{0} has spotted your units and is sending in their own to attack!")]
    public const string attackMarchInfo = "notification_incoming_march_attack_march_info";
    [Translate("{0} is sending units to try and capture your hero!")]
    public const string attackPlayerCaptureInfo = "notification_incoming_march_attack_player_capture_info";
    [Translate("{0} is sending units to steal from your {1}!")]
    public const string attackPlayerRaidInfo = "notification_incoming_march_attack_player_raid_info";
    [Translate("{0} is scouting your {1}!")]
    public const string attackScoutInfo = "notification_incoming_march_attack_scout_info";
    /// <summary>
    /// Used when the destination is not one of the player's cities, so the raw destination
    /// coordinates fill {1} and {2} in place of a place name.
    /// </summary>
    [Translate("{0} is scouting you at <color=white>({1}, {2})</color>!")]
    public const string attackScoutInfoNoLocation = "notification_incoming_march_attack_scout_info_no_location";
    /// <summary>
    /// The three collision texts serve the Gather and Contest intents: the enemy text for senders
    /// that IsAllyMarch rejects, and one ally text for each intent otherwise.
    /// </summary>
    [Translate("{0} has also sent units to this sector! If your units meet, combat will be inevitable!")]
    public const string enemyCollisionInfo = "notification_incoming_march_enemy_collision_info";
    [Translate("{0} has also sent units to this sector! If your units arrive later they will return empty handed!")]
    public const string allyGatherCollisionInfo = "notification_incoming_march_ally_gather_collision_info";
    [Translate("{0} has also sent units to this sector! If your units arrive later they will return leaving your ally's units to contest.")]
    public const string allyContestCollisionInfo = "notification_incoming_march_ally_contest_collision_info";
    [Translate("{0} has dispatched a rally to attack your Facility!")]
    public const string rallyInfo = "notification_incoming_march_enemy_rally_info";
    [Translate("{0} has sent units to join your rally!")]
    public const string rallyTransferInfo = "notification_incoming_march_ally_rally_transfer_info";
    /// <summary>
    /// Fallback text for any intent that the switch in UpdateInfoText does not name.
    /// </summary>
    [Translate("A deployment sent by {0} has been detected by your radar!")]
    public const string genericInfo = "notification_incoming_march_generic_info";

    #endregion

    public IncomingMarchMarchNotificationComponent() {

    }

    public override GameObject GetNotificationUI(IncomingMarchMarchNotification notificationData, Transform transform)
    {
        // The new notification is parented under the given transform, and its incoming march
        // component is read back so its fields can be filled.
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.incomingMarchNotificationPrefab, transform);
        ComponentPanelIncomingMarchNotification theIncomingMarchNotification = notificationObject.GetComponent<ComponentPanelIncomingMarchNotification>();

        //Set Sprite
        string iconName = EnumUtils.GetMarchObjectiveSpriteName(notificationData.intent);
        // The intent decides the icon: EnumUtils maps it to a sprite name that ResourceManager
        // loads.
        Sprite notificationSprite = ResourceManager.GetMarchIntentSpriteResource(iconName);

        //Build message
        bool friendly;
        // friendly is an out value set by every branch of UpdateInfoText's switch, so it is known
        // before the header color and title key are chosen below.
        string messageString = UpdateInfoText(notificationData, out friendly);

        //Header color
        theIncomingMarchNotification.title.color = friendly ? TextUtils.friendlyColor : TextUtils.enemyColor;
        string header = friendly ? friendlyTitle : enemyTitle;

        // The base class receives header and button strings that are already localized, along with
        // the message and the intent icon.
        SetBasicButtonNotificationData(notificationData, theIncomingMarchNotification, LanguageContext.GetScriptLanguageEntry(header), messageString, notificationSprite, LanguageContext.GetScriptLanguageEntry(buttonText));

        //Special data
        theIncomingMarchNotification.intentLabel.text = MarchResources.GetOperationText(notificationData.intent);
        // The lambda captures this notification's data, so the button opens the report for the
        // march this notification was built for.
        theIncomingMarchNotification.button.onClick.AddListener(() => OnButtonPress(notificationData));

        return notificationObject;
    }

    /// <summary>
    /// Builds the message text and reports through friendly whether the sender is shown as an ally.
    /// Assist, Delivery and JoinRally are always friendly. The attack intents and Rally are always
    /// hostile. Gather, Contest and any intent not named ask IsAllyMarch about the sender's
    /// alliance tag.
    /// </summary>
    private string UpdateInfoText(IncomingMarchMarchNotification notificationData, out bool friendly)
    {
        // destinationName stays null unless the current player has a city at the destination
        // coordinates; a null name selects the no-location texts for the destroy and scout
        // attacks.
        string destinationName = null;
        Player player = Player.GetCurrentPlayer();
        City city = player.GetCity(notificationData.destinationX, notificationData.destinationY);
        if (city != null)
        {
            // An outpost's name is prefixed with the localized outpost word and a space, e.g. an
            // outpost named North becomes that word, a space, then North.
            if (city.IsOutpost())
                destinationName = LanguageContext.GetScriptLanguageEntry("outpost_text") + " " + city.GetDisplayName();
            else
            {
                destinationName = city.GetDisplayName();
            }
        }

        // operationType is the hostile sender label: the owner name in the main color, followed by
        // the bracketed alliance tag in the enemy color. For example, owner Rex with tag ABC gives
        // Rex followed by " [ABC]" in the enemy color; with an empty or null tag only the name
        // appears.
        string operationType;
        if (string.IsNullOrEmpty(notificationData.allianceTag))
        {
            operationType = TextUtils.AddColorTags(notificationData.ownerName, TextUtils.mainHex);
        }
        else
        {
            operationType = TextUtils.AddColorTags(notificationData.ownerName, TextUtils.mainHex) + TextUtils.AddColorTags(" [" + notificationData.allianceTag + "]", TextUtils.enemyHex);
        }

        // Same label with the tag in the friendly color, used by the friendly branches and by the
        // default fallback.
        string allyOperationType;
        if (string.IsNullOrEmpty(notificationData.allianceTag))
        {
            allyOperationType = TextUtils.AddColorTags(notificationData.ownerName, TextUtils.mainHex);
        }
        else
        {
            allyOperationType = TextUtils.AddColorTags(notificationData.ownerName, TextUtils.mainHex) + TextUtils.AddColorTags(" [" + notificationData.allianceTag + "]", TextUtils.friendlyHex);
        }

        // Every branch assigns friendly before returning, as the out parameter requires.
        switch (notificationData.intent)
        {
            case MarchIntent.Assist:
                friendly = true;
                return string.Format(LanguageContext.GetScriptLanguageEntry(assistInfo), allyOperationType, TextUtils.AddColorTags(destinationName, TextUtils.mainHex));
            case MarchIntent.Delivery:
                friendly = true;
                return string.Format(LanguageContext.GetScriptLanguageEntry(deliveryInfo), allyOperationType);
            case MarchIntent.AttackPlayerDestroy:
                friendly = false;
                if (!string.IsNullOrEmpty(destinationName))
                    return string.Format(LanguageContext.GetScriptLanguageEntry(attackPlayerDestroyInfo), operationType, TextUtils.AddColorTags(destinationName, TextUtils.mainHex));
                else
                    return string.Format(LanguageContext.GetScriptLanguageEntry(attackPlayerDestroyInfoNoLocation), operationType);
            case MarchIntent.AttackMarch:
                friendly = false;
                return string.Format(LanguageContext.GetScriptLanguageEntry(attackMarchInfo), operationType);
            case MarchIntent.AttackPlayerCapture:
                friendly = false;
                return string.Format(LanguageContext.GetScriptLanguageEntry(attackPlayerCaptureInfo), operationType);
            case MarchIntent.AttackPlayerRaid:
                friendly = false;
                return string.Format(LanguageContext.GetScriptLanguageEntry(attackPlayerRaidInfo), operationType, TextUtils.AddColorTags(destinationName, TextUtils.mainHex));
            // A scout with no known destination shows the destination coordinates instead of a
            // city name.
            case MarchIntent.AttackScout:
                friendly = false;
                if (string.IsNullOrEmpty(destinationName))
                    return string.Format(LanguageContext.GetScriptLanguageEntry(attackScoutInfoNoLocation), operationType, notificationData.destinationX, notificationData.destinationY);
                else
                    return string.Format(LanguageContext.GetScriptLanguageEntry(attackScoutInfo), operationType, TextUtils.AddColorTags(destinationName, TextUtils.mainHex));
            case MarchIntent.Rally:
                friendly = false;
                return string.Format(LanguageContext.GetScriptLanguageEntry(rallyInfo), operationType);
            case MarchIntent.JoinRally:
                friendly = true;
                return string.Format(LanguageContext.GetScriptLanguageEntry(rallyTransferInfo), allyOperationType);
            // Gather and Contest mean the sender is heading for the same sector: the text warns of
            // combat with a non-ally, or explains what happens when arriving after an ally.
            case MarchIntent.Gather:
                if (!IsAllyMarch(notificationData.allianceTag))
                {
                    friendly = false;
                    return string.Format(LanguageContext.GetScriptLanguageEntry(enemyCollisionInfo), operationType);
                }
                else
                {
                    friendly = true;
                    return string.Format(LanguageContext.GetScriptLanguageEntry(allyGatherCollisionInfo), allyOperationType);
                }
            case MarchIntent.Contest:
                if (!IsAllyMarch(notificationData.allianceTag))
                {
                    friendly = false;
                    return string.Format(LanguageContext.GetScriptLanguageEntry(enemyCollisionInfo), operationType);
                }
                else
                {
                    friendly = true;
                    return string.Format(LanguageContext.GetScriptLanguageEntry(allyContestCollisionInfo), allyOperationType);
                }
            // Intents not named above fall back to the generic radar text, with friendliness taken
            // from IsAllyMarch.
            default:
                friendly = IsAllyMarch(notificationData.allianceTag);
                return string.Format(LanguageContext.GetScriptLanguageEntry(genericInfo), allyOperationType);
        }
    }

    /// <summary>
    /// Opens the incoming march report for one notification. It picks the report panel's Init
    /// method and incoming type from the march intent, passes the matching fields, and only then
    /// shows the panel.
    /// </summary>
    public void OnButtonPress(IncomingMarchMarchNotification notificationData)
    {
        UIController uiController = UIController.GetUIController();
        // With no UI controller there is no panel to fill, so the press does nothing.
        if (uiController == null)
        {
            return;
        }
        IncomingMarchReportPanel theIncomingMarchReportPanel = uiController.mainHudPanel.incomingMarchReportPanel;
        // The Init calls take shrinking sets of fields. InitAssist drops the hero fields.
        // InitDelivery and InitScout keep only the sender, the route, the arrival time, the
        // notification, the radar level, the carrier data and the intent.
        switch (notificationData.intent)
        {
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.Rally:
                //Attack
                theIncomingMarchReportPanel.InitAttack(
                    notificationData.ownerName,
                    notificationData.allianceTag,
                    notificationData.startX,
                    notificationData.startY,
                    notificationData.destinationX,
                    notificationData.destinationY,
                    notificationData.stats,
                    notificationData.unitTypes,
                    notificationData.totalPower,
                    notificationData.hero,
                    notificationData.heroPresent,
                    notificationData.totalUnits,
                    notificationData.estimateTotalUnits,
                    notificationData.secondsToArrival,
                    notificationData.notification,
                    notificationData.units,
                    notificationData.radarLevel,
                    IncomingMarchReportPanel.IncomingType.Attack,
                    notificationData.carrierSubtype,
                    notificationData.carrierLevel,
                    notificationData.intent
                    );
                break;
            case MarchIntent.Assist:
            case MarchIntent.JoinRally:
                //Assist
                theIncomingMarchReportPanel.InitAssist(
                    notificationData.ownerName,
                    notificationData.allianceTag,
                    notificationData.startX,
                    notificationData.startY,
                    notificationData.destinationX,
                    notificationData.destinationY,
                    notificationData.stats,
                    notificationData.unitTypes,
                    notificationData.totalPower,
                    notificationData.totalUnits,
                    notificationData.estimateTotalUnits,
                    notificationData.secondsToArrival,
                    notificationData.notification,
                    notificationData.units,
                    notificationData.radarLevel,
                    IncomingMarchReportPanel.IncomingType.Assist,
                    notificationData.carrierSubtype,
                    notificationData.carrierLevel,
                    notificationData.intent
                    );
                break;
            case MarchIntent.Delivery:
                //Delivery
                theIncomingMarchReportPanel.InitDelivery(
                    notificationData.ownerName,
                    notificationData.allianceTag,
                    notificationData.startX,
                    notificationData.startY,
                    notificationData.destinationX,
                    notificationData.destinationY,
                    notificationData.secondsToArrival,
                    notificationData.notification,
                    notificationData.radarLevel,
                    IncomingMarchReportPanel.IncomingType.Delivery,
                    notificationData.carrierSubtype,
                    notificationData.carrierLevel,
                    notificationData.intent
                    );
                break;
            case MarchIntent.AttackScout:
                //Scout
                theIncomingMarchReportPanel.InitScout(
                    notificationData.ownerName,
                    notificationData.allianceTag,
                    notificationData.startX,
                    notificationData.startY,
                    notificationData.destinationX,
                    notificationData.destinationY,
                    notificationData.secondsToArrival,
                    notificationData.notification,
                    notificationData.radarLevel,
                    IncomingMarchReportPanel.IncomingType.Scout,
                    notificationData.carrierSubtype,
                    notificationData.carrierLevel,
                    notificationData.intent
                    );
                break;
            // Gather and Contest reuse the full attack layout but are tagged IncomingType.Other
            // instead of Attack.
            case MarchIntent.Gather:
            case MarchIntent.Contest:
                theIncomingMarchReportPanel.InitAttack(
                    notificationData.ownerName,
                    notificationData.allianceTag,
                    notificationData.startX,
                    notificationData.startY,
                    notificationData.destinationX,
                    notificationData.destinationY,
                    notificationData.stats,
                    notificationData.unitTypes,
                    notificationData.totalPower,
                    notificationData.hero,
                    notificationData.heroPresent,
                    notificationData.totalUnits,
                    notificationData.estimateTotalUnits,
                    notificationData.secondsToArrival,
                    notificationData.notification,
                    notificationData.units,
                    notificationData.radarLevel,
                    IncomingMarchReportPanel.IncomingType.Other,
                    notificationData.carrierSubtype,
                    notificationData.carrierLevel,
                    notificationData.intent
                    );
                break;
            // Unknown intents are logged and return early, so the panel is not shown for them.
            default:
                LogUtils.Log("Error on IncomingmarchMarchNotification - unknown incoming type!");
                return;
        }
        
        // Reached only after one of the Init calls above has filled the panel.
        ActivityManager.Show(theIncomingMarchReportPanel, true);
    }
}
