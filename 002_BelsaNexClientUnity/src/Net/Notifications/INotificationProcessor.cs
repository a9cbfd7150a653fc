/*
 * Queues notifications and handles notification events. OnNotificationProcessed is raised when
 * processing completes.
 */
using System;
using BelsaNex.ClientUnity.Net.Event;

namespace BelsaNex.ClientUnity.Net.Notifications {
  public interface INotificationProcessor {

    event EventHandler OnNotificationProcessed;

    void AddNotification(INotification notification);
    void HandleNotification(System.Object sender, AbstractNotificationEvent notificationEvent);
  }
}
