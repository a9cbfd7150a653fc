/*
 * Builds the notification row shown when a server admin has changed the player's alliance. It
 * instantiates the basic notification prefab under the given transform, picks one changed field
 * from the notification data, and formats a localized sentence about that field. It then hands the
 * title, the text and the alliance icon to SetBasicNotificationData. The constants are keys passed
 * to LanguageContext.GetScriptLanguageEntry, and each is paired with English text in its Translate
 * attribute. Only the first non-null field is reported, checked in this order: name, tag,
 * description, bulletin, icon, status.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class AdminEditNotificationComponent : NotificationComponent<AdminEditNotification>
{
    [Translate("Your Alliance has been edited by the Server Admin!")]
    public const string title = "alliance_edited_notification_title";
    /// <summary>
    /// The two display keys take different placeholder counts. displayString has {0} for the field
    /// label and {1} for the new value, while displayStringShort has only {0}.
    /// </summary>
    [Translate("An admin changed your {0} to {1}.")]
    public const string displayString = "alliance_edited_notification_string";
    [Translate("An admin changed your {0}.")]
    public const string displayStringShort = "alliance_edited_notification_string_short";
    [Translate("Alliance Name")]
    public const string allianceNameString = "alliance_name_text";
    [Translate("Alliance Tag")]
    public const string allianceNameTag = "alliance_name_tag_text";
    [Translate("Alliance Description")]
    public const string allianceNameDescriptionText = "alliance_name_description_text";
    [Translate("Alliance Bulletin")]
    public const string allianceMotdText = "alliance_edit_notification_motd_text";
    [Translate("Alliance Icon")]
    public const string allianceIconText = "alliance_icon_description_text";
    [Translate("Alliance Status")]
    public const string allianceStatusText = "alliance_status_description_text";

    public override GameObject GetNotificationUI(AdminEditNotification notificationData, Transform transform)
    {
        // The prefab is reached through the global UI controller on every call, so that controller
        // and its notifications panel must already exist when this runs.
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();
        // Stays null if every checked field is null, and that null is then passed on to
        // SetBasicNotificationData.
        string descriptionString = null;
        // Name and tag use the long form with the new value, both wrapped in white color tags
        // here. For example, a name of "Wolves" reads "An admin changed your Alliance Name to
        // Wolves."
        if (notificationData.allianceName != null)
        {
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(displayString),
                "<color=white>" + LanguageContext.GetScriptLanguageEntry(allianceNameString) + "</color>",
                "<color=white>" + notificationData.allianceName + "</color>"
            );
        }
        else if (notificationData.allianceTag != null)
        {
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(displayString),
                "<color=white>" + LanguageContext.GetScriptLanguageEntry(allianceNameTag) + "</color>",
                "<color=white>" + notificationData.allianceTag + "</color>"
            );
        }
        else if (notificationData.allianceDescription != null)
        {
            // Description, bulletin and icon use the short form, which names only the field and
            // not its new content.
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(displayStringShort),
                "<color=white>" + LanguageContext.GetScriptLanguageEntry(allianceNameDescriptionText) + "</color>"
            );
        }
        else if (notificationData.allianceMotd != null)
        {
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(displayStringShort),
                "<color=white>" + LanguageContext.GetScriptLanguageEntry(allianceMotdText) + "</color>"
            );
        }
        else if (notificationData.allianceIcon != null)
        {
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(displayStringShort),
                "<color=white>" + LanguageContext.GetScriptLanguageEntry(allianceIconText) + "</color>"
            );
        } 
        else if (notificationData.allianceStatus != null)
        {
            // The status number is cast to AllianceStatus and shown through
            // GameScene.GetAllianceDescription rather than as a raw value.
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(displayString),
                "<color=white>" + LanguageContext.GetScriptLanguageEntry(allianceStatusText) + "</color>",
                "<color=white>"  + MeltaTro.Scene.GameScene.GetAllianceDescription((MeltaTro.Data.AllianceStatus)notificationData.allianceStatus) + "</color>"
            );
        }

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, LanguageContext.GetScriptLanguageEntry(title), descriptionString, allianceSprite);

        return notificationObject;
    }
}
