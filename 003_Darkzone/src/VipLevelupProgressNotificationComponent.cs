/*
 * Builds the VIP levelup notification on its own prefab and writes the panel's text fields
 * directly instead of calling SetBasicNotificationData or its variants. It sets the title, the
 * message, a relative sent time and the level number. Unread notifications are marked with bold
 * text, a highlight color and a visible new indicator.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;

public class VipLevelupProgressNotificationComponent : NotificationComponent<VipLevelupProgressNotification>
{
	[Translate("VIP Level Increased", false)] public const string vipLevelupTitle = "notification_vip_levelup_title";
	[Translate("VIP level is now {0}", false)] public const string vipLevelupInfo = "notification_vip_levelup";

    public override GameObject GetNotificationUI(VipLevelupProgressNotification notificationData, Transform transform){

        var notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.vipLevelupNotificationPrefab, transform );        
        var vipNotificationPanel = notificationUI.GetComponent<ComponentPanelVIPLevelupNotification>();

        var title = LanguageContext.GetScriptLanguageEntry(vipLevelupTitle);        
        string info = string.Format(LanguageContext.GetScriptLanguageEntry(vipLevelupInfo), notificationData.level);

        vipNotificationPanel.title.text = title;
        vipNotificationPanel.info.text = info;
        // The time label formats the "time_ago" entry with the time elapsed since SentTime.
        vipNotificationPanel.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));
        // The bare level number is shown in its own field, in addition to the message.
        vipNotificationPanel.vipLevel.text = notificationData.level.ToString();

        // Read notifications get no styling here, so they keep whatever styles the prefab defines.
        if( !notificationData.notification.Read ){
            vipNotificationPanel.title.fontStyle = FontStyle.Bold;
            vipNotificationPanel.info.fontStyle = FontStyle.Bold;
            vipNotificationPanel.timeLabel.fontStyle = FontStyle.Bold;
            vipNotificationPanel.timeLabel.color = TextUtils.highlightedColor;
            vipNotificationPanel.newIndicator.gameObject.SetActive(true);
        }

        return notificationUI;
    }

}
