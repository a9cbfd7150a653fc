/*
 * Builds a notification UI object from notification data under a given transform.
 */
using MeltaTro.Data;
using UnityEngine;

public interface INotificationComponent
{
    GameObject CreateNotificationUI(BaseNotification notificationData, Transform transform);
}
