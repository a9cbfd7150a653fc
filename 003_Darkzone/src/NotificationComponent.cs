/*
 * Provides the typed base that each notification card builder here derives from. A caller holding
 * a BaseNotification calls CreateNotificationUI, which casts it to the builder's type T and
 * dispatches to GetNotificationUI. Subclasses override that method to instantiate one of the
 * notifications panel's prefabs and then call the matching Set...Data helper. Each helper writes
 * the title, the info text and a "time ago" label from the sent time. For an unread notification
 * it also bolds the text and shows the new indicator, then sets the icons and, where present, the
 * button text.
 */
using MeltaTro.Data;
using UnityEngine;

using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;

/// <summary>
/// The constraint to BaseNotification gives access to source, NotificationDisplayRead and the sent
/// time, which every helper below reads.
/// </summary>
public class NotificationComponent<T> : INotificationComponent where T : BaseNotification
{
    public const float IconScale = 1.35f;

    public GameObject CreateNotificationUI(BaseNotification notificationData, Transform transform)
    {
        // The cast throws InvalidCastException if a notification of another type is passed. A null
        // passes the cast and fails later, when an override reads its fields.
        return GetNotificationUI((T)notificationData, transform);
    }

    /// <summary>
    /// Fallback for any subclass that does not override it: it shows the raw notification type and
    /// source enum names, with no icon and no unread styling.
    /// </summary>
    public virtual GameObject GetNotificationUI(T notificationData, Transform transform)
    {
        GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification notification = notificationInstance.GetComponent<ComponentPanelBasicNotification>();
       
        notification.title.text = notificationData.NotificationType.ToString();
        notification.info.text = notificationData.source.ToString();
        // The "time_ago" entry is a template whose {0} receives the elapsed time since the
        // notification was sent.
        notification.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));

        return notificationInstance;
    }

    public void SetBasicNotificationData(T notificationData, ComponentPanelBasicNotification basicNotification, string title, string info, Sprite sourceIcon)
    {
        basicNotification.title.text = title;
        basicNotification.info.text = info;
        basicNotification.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));

        // Unread styling only turns things on; nothing here turns the bold text or the indicator
        // off, so these helpers expect a freshly instantiated prefab in its default state.
        if (!notificationData.NotificationDisplayRead)
        {
            basicNotification.title.fontStyle = FontStyle.Bold;
            basicNotification.info.fontStyle = FontStyle.Bold;
            basicNotification.timeLabel.fontStyle = FontStyle.Bold;
            basicNotification.timeLabel.color = TextUtils.highlightedColor;

            basicNotification.newIndicator.gameObject.SetActive(true);
        }

        basicNotification.icon.sprite = sourceIcon;
    }

    /// <summary>
    /// Does the same as SetBasicNotificationData, plus a right-hand picture whose frame depends on
    /// the notification's source.
    /// </summary>
    public void SetBasicIconNotificationData(T notificationData, ComponentPanelBasicIconNotification basicIconNotification, string title, string info, Sprite sourceIcon, Sprite rhsIconSprite)
    {
        basicIconNotification.title.text = title;
        basicIconNotification.info.text = info;
        basicIconNotification.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));

        if (!notificationData.NotificationDisplayRead)
        {
            basicIconNotification.title.fontStyle = FontStyle.Bold;
            basicIconNotification.info.fontStyle = FontStyle.Bold;
            basicIconNotification.timeLabel.fontStyle = FontStyle.Bold;
            basicIconNotification.timeLabel.color = TextUtils.highlightedColor;

            basicIconNotification.newIndicator.gameObject.SetActive(true);
        }

        // Research level-ups swap the right-hand background sprite for the research one. The hero
        // sources hide that background and show the hero frame instead, and any other source keeps
        // the prefab's default background.
        switch (notificationData.source)
        {
            case NotificationSource.ResearchLevelup:
            {
                basicIconNotification.rightHandIconBackground.sprite = basicIconNotification.researchBackground;
                break;
            }
            case NotificationSource.HeroReturned:
            case NotificationSource.HeroReleased:
            case NotificationSource.HeroExecuted:
            case NotificationSource.HeroRevived:
            case NotificationSource.HeroLevelup:
            {
                basicIconNotification.rightHandIconBackground.gameObject.SetActive(false);
                basicIconNotification.heroFrame.SetActive(true);
                break;
            }
        }

        basicIconNotification.icon.sprite = sourceIcon;
        Sprite rightHandIcon = rhsIconSprite;
        basicIconNotification.rightHandIcon.sprite = rightHandIcon;
    }

    /// <summary>
    /// Text, time and unread handling match the basic card; the icon is set first and the button's
    /// label is filled last. The click listener is added by the caller.
    /// </summary>
    public void SetBasicButtonNotificationData(T notificationData, ComponentPanelBasicButtonNotification basicButtonNotification, string title, string info, Sprite sourceIcon, string buttonText)
    {
        basicButtonNotification.title.text = title;
        basicButtonNotification.info.text = info;
        basicButtonNotification.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));
        basicButtonNotification.icon.sprite = sourceIcon;

        if (!notificationData.NotificationDisplayRead)
        {
            basicButtonNotification.title.fontStyle = FontStyle.Bold;
            basicButtonNotification.info.fontStyle = FontStyle.Bold;
            basicButtonNotification.timeLabel.fontStyle = FontStyle.Bold;
            basicButtonNotification.timeLabel.color = TextUtils.highlightedColor;

            basicButtonNotification.newIndicator.gameObject.SetActive(true);
        }

        basicButtonNotification.buttonText.text = buttonText;
    }

    /// <summary>
    /// Combines the button label with the source-dependent right-hand picture handling of
    /// SetBasicIconNotificationData.
    /// </summary>
    public void SetBasicButtonAndIconNotificationData(T notificationData, ComponentPanelBasicButtonAndIconNotification basicButtonAndIconNotification, string title, string info, Sprite sourceIcon, Sprite rhsIconSprite, string buttonText)
    {
        basicButtonAndIconNotification.title.text = title;
        basicButtonAndIconNotification.info.text = info;
        basicButtonAndIconNotification.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));

        if (!notificationData.NotificationDisplayRead)
        {
            basicButtonAndIconNotification.title.fontStyle = FontStyle.Bold;
            basicButtonAndIconNotification.info.fontStyle = FontStyle.Bold;
            basicButtonAndIconNotification.timeLabel.fontStyle = FontStyle.Bold;
            basicButtonAndIconNotification.timeLabel.color = TextUtils.highlightedColor;

            basicButtonAndIconNotification.newIndicator.gameObject.SetActive(true);
        }

        basicButtonAndIconNotification.buttonText.text = buttonText;

        switch (notificationData.source)
        {
            case NotificationSource.ResearchLevelup:
                {
                    basicButtonAndIconNotification.rightHandIconBackground.sprite = basicButtonAndIconNotification.researchBackground;
                    break;
                }
            case NotificationSource.HeroReturned:
            case NotificationSource.HeroReleased:
            case NotificationSource.HeroExecuted:
            case NotificationSource.HeroRevived:
            case NotificationSource.HeroLevelup:
                {
                    basicButtonAndIconNotification.rightHandIconBackground.gameObject.SetActive(false);
                    basicButtonAndIconNotification.heroFrame.SetActive(true);
                    break;
                }
        }

        basicButtonAndIconNotification.icon.sprite = sourceIcon;
        Sprite rightHandIcon = rhsIconSprite;
        basicButtonAndIconNotification.rightHandIcon.sprite = rightHandIcon;
    }
}
