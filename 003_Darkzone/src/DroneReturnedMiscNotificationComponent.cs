/*
 * Builds the basic card shown when a drone comes back from a mission, naming the mission category
 * in the text and using the drone action icon; the base class fills in the time label and the
 * unread styling.
 */
using UnityEngine;

using MeltaTro.Data;

using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class DroneReturnedMiscNotificationComponent : NotificationComponent<DroneReturnedMiscNotification>
{
    [Translate ("Drone Returned", false)]
    public const string title = "notification_drone_returned_misc_title";
    [Translate ("Your drone has returned from a {0} mission.", false)]
    public const string info = "notification_drone_returned_misc_info";

    public override GameObject GetNotificationUI(DroneReturnedMiscNotification notificationData, Transform transform)
    {
        GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification notification = notificationInstance.GetComponent<ComponentPanelBasicNotification>();

        // The category type is turned into a subtype and a category is created from it. Its Name
        // is looked up as a server language entry and placed into the {0} slot of the info
        // template.
        string strInfo = string.Format(LanguageContext.GetScriptLanguageEntry(info), LanguageContext.GetServerLanguageEntry(DroneMissionCategory.Create(EnumUtils.GetDroneMissionCategorySubtype(notificationData.droneMissionCategoryType)).Name));

        Sprite sourceIcon = ResourceManager.GetActionSpriteResource("icon_drone");
        SetBasicNotificationData(notificationData, notification, LanguageContext.GetScriptLanguageEntry(title), strInfo, sourceIcon);

        return notificationInstance;
    }
}
