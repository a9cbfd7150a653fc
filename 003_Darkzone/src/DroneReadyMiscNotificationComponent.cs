/*
 * Builds a button card telling the player a drone is ready, and wires the button to open the drone
 * deployment panel. The drone's state is read once, when the card is built, to decide whether the
 * button shows. The press handler looks the structure up again by uid from the current home, so it
 * acts on what the home holds at press time rather than on the state seen at build time.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;

public class DroneReadyMiscNotificationComponent : NotificationComponent<DroneReadyMiscNotification>
{
    [Translate ("Drone Ready", false)]
    public const string title = "notification_drone_ready_misc_title";
    [Translate ("Your drone is ready for deployment.", false)]
    public const string info = "notification_drone_ready_misc_info";
    [Translate ("Deploy", false)]
    public const string buttonText = "notification_drone_ready_misc_button_text";

    public override GameObject GetNotificationUI(DroneReadyMiscNotification notificationData, Transform transform)
    {
        GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicButtonNotificationPrefab, transform);
        ComponentPanelBasicButtonNotification notification = notificationInstance.GetComponent<ComponentPanelBasicButtonNotification>();

        // The current home is asked for the structure by the uid in the notification; a missing
        // structure leaves drone null.
        var structure = Player.GetCurrentHome().GetStructureByUid(notificationData.structureUid);
        var drone = structure != null ? structure.Drone : null;
        // If the structure is gone or the drone is busy, the button is hidden and the minimum height
        // is dropped to zero so the card shrinks to the plain-card size.
        if (drone == null || drone.GetState() != Drone.DroneState.Idle)
        {
            notification.button.gameObject.SetActive(false);
            notificationInstance.GetComponent<LayoutElement>().minHeight = 0;
        }

        var sourceIcon = ResourceManager.GetActionSpriteResource("icon_drone");
        SetBasicButtonNotificationData(notificationData, notification, LanguageContext.GetScriptLanguageEntry(title), LanguageContext.GetScriptLanguageEntry(info), sourceIcon, LanguageContext.GetScriptLanguageEntry(buttonText));
        // The lambda captures notificationData so the handler can resolve the structure again when
        // pressed.
        notification.button.onClick.AddListener(() => { OnButtonPress(notificationData); });

        return notificationInstance;
    }

    public void OnButtonPress(DroneReadyMiscNotification notificationData)
    { 
		UIController uiController = UIController.GetUIController();
        var home = Player.GetCurrentHome();
        var structure = home.GetStructureByUid(notificationData.structureUid);

        // If the structure has gone since the card was built, the press does nothing.
        if (structure != null)
        {
			// The panel is initialised with the structure before it is shown, so it opens for that
			// structure.
			uiController.mainHudPanel.droneDeploymentPanel.Init(structure);
			// Shown on top of whatever activity is open when the card is pressed.
			ActivityManager.Show(uiController.mainHudPanel.droneDeploymentPanel, true);
        }
    }
}
