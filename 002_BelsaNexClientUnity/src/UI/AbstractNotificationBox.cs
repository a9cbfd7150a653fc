using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Net.Notifications;
using BelsaNex.ClientUnity.UI.Panels;

namespace BelsaNex.ClientUnity.UI {
  /// <summary>
  /// Reports how a message box was dismissed.
  /// </summary>
  public delegate void MessageBoxClosed (AbstractNotificationBox messageBox, NotificationBoxResult result);

  /// <summary>
  /// A message box panel; ResultEvent tells how it was dismissed.
  /// </summary>
  public abstract class AbstractNotificationBox : Panel {
    public event MessageBoxClosed ResultEvent;

    protected void FireResultEvent (NotificationBoxResult result) {
      if (ResultEvent != null) {
        ResultEvent(this, result);
      }
    }
  }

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
