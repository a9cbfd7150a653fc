/*
 * Builds the basic card shown when one of the player's deployments is nuked, putting the target
 * coordinates into the content and using the shared nuke icon from the march resources. Unlike the
 * city card, the title has no placeholder and nothing is looked up in the player's own data.
 */
using UnityEngine;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class MarchNukedMiscNotificationComponent : NotificationComponent<MarchNukedMiscNotification>
{
    [Translate ("Deployment Nuked", false)]
    public const string titleTag = "notification_march_nuked_misc_title";
    [Translate ("Deployment at ({0}, {1}) was nuked.", false)]
    public const string contentTag = "notification_march_nuked_misc_info";

    public override GameObject GetNotificationUI(MarchNukedMiscNotification notificationData, Transform transform)
    {
        string strTitle = LanguageContext.GetScriptLanguageEntry(titleTag, titleTag);
        // targetX and targetY fill {0} and {1} as plain strings.
        string strContent = string.Format(LanguageContext.GetScriptLanguageEntry(contentTag, contentTag), notificationData.targetX.ToString(), notificationData.targetY.ToString());

        GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification notification = notificationInstance.GetComponent<ComponentPanelBasicNotification>();

        MarchResources marchResources = ResourceManager.GetMarchResources();
        Sprite sourceIcon = marchResources.iconNuke;
        SetBasicNotificationData(notificationData, notification, strTitle, strContent, sourceIcon);

        return notificationInstance;
    }
}
