using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Net.Notifications;

namespace BelsaNex.ClientUnity.UI {
  /// <summary>
  /// Reports how a message box was dismissed.
  /// </summary>
  public delegate void MessageBoxClosed (AbstractNotificationBox messageBox, NotificationBoxResult result);

  public enum NotificationBoxDisplayType {
    PopupWindow,
    ReplaceWindow,
    Window,
  }

  public enum NotificationBoxResult {
    Ok,
    Cancel,
    Close,
  }
}
