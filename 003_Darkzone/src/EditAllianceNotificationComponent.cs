/*
 * Builds the notification row for a member changing an alliance setting. The setting carried in
 * the notification data drives both the title, whose {0} gets the setting's display name, and the
 * choice of info text. The result goes with the alliance icon to SetBasicNotificationData on a
 * freshly instantiated basic notification prefab.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;

public class EditAllianceNotificationComponent : NotificationComponent<EditAllianceNotification>
{
    [Translate("{0} Updated")]
    public const string title = "notification_edit_alliance_title";
    [Translate("<color=white>{0}</color> has updated the <color=white>{1}</color>.")]
    public const string iconInfo = "notification_edit_alliance_icon_info";
    /// <summary>
    /// statusInfo is the only key here with a third placeholder, which holds the new status value.
    /// </summary>
    [Translate("<color=white>{0}</color> has updated the <color=white>{1}</color> to be <color=white>{2}</color>.")]
    public const string statusInfo = "notification_edit_alliance_status_info";
    /// <summary>
    /// descriptionInfo serves both the Description and Motd settings. It reads the same as iconInfo
    /// in English but keeps its own key.
    /// </summary>
    [Translate("<color=white>{0}</color> has updated the <color=white>{1}</color>.")]
    public const string descriptionInfo = "notification_edit_alliance_description_info";
    

    public override GameObject GetNotificationUI(EditAllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification basicNotificationComponent = notificationObject.GetComponent<ComponentPanelBasicNotification>();

        AllianceSetting allianceSetting = notificationData.allianceSetting;
        // The local variable named title hides the constant, so the key is reached through the
        // class name. For example, for the Icon setting, the title is the icon setting's display
        // name followed by "Updated".
        string title = string.Format(LanguageContext.GetScriptLanguageEntry(EditAllianceNotificationComponent.title), GameScene.GetAllianceDescription(allianceSetting));
        // Stays empty for any setting not matched below and is then passed to
        // SetBasicNotificationData as an empty string.
        string descriptionString = string.Empty;

        if (allianceSetting == AllianceSetting.Icon)
        {
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(iconInfo),
                notificationData.playerName,
                GameScene.GetAllianceDescription(allianceSetting)
            );
        }
        else if (allianceSetting == AllianceSetting.Status)
        {
            // For Status, value holds the new status as numeric text. long.Parse throws
            // FormatException on non-numeric text and ArgumentNullException on null, and either
            // exception leaves this method.
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(statusInfo),
                notificationData.playerName,
                GameScene.GetAllianceDescription(allianceSetting),
                GameScene.GetAllianceDescription((AllianceStatus)long.Parse(notificationData.value))
            );
        }
        else if (allianceSetting == AllianceSetting.Description)
        {
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(descriptionInfo),
                notificationData.playerName,
                GameScene.GetAllianceDescription(allianceSetting)
            );
        }
        else if (allianceSetting == AllianceSetting.Motd)
        {
            descriptionString = string.Format(
                LanguageContext.GetScriptLanguageEntry(descriptionInfo),
                notificationData.playerName,
                GameScene.GetAllianceDescription(allianceSetting)
            );
        }

        Sprite allianceSprite = ResourceManager.GetActionSpriteResource("icon_alliance");

        SetBasicNotificationData(notificationData, basicNotificationComponent, title, descriptionString, allianceSprite);

        return notificationObject;
    }
}
