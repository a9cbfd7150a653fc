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
    // the names the game uses: over everything, on the activity, or a new activity
    Default = PopupWindow, Normal = PopupWindow, Ok = PopupWindow, OnTop = PopupWindow, Modal = PopupWindow, DEFAULT = PopupWindow, ControlsLocked = PopupWindow, DecisionNotification = PopupWindow, NotModal = PopupWindow, DeepLight = PopupWindow, YesNo = PopupWindow, Verbose = PopupWindow, Toast = PopupWindow, SmallDoubleButtonTitle = PopupWindow, Small = PopupWindow, OK = PopupWindow, K_OK_CANCEL = PopupWindow, HighDetail = PopupWindow, Display = PopupWindow, DefaultConfirm = PopupWindow, Celebration = PopupWindow, Any = PopupWindow, Always = PopupWindow,
    OnActivityTop = Window, OnlyWithoutActivity = Window, OnNewActivity = ReplaceWindow,
  }

  public enum NotificationBoxResult {
    Ok,
    Cancel,
    Close,
    // the names the game uses for the accepting button, and the support box's tertiary one
    Accept = Ok, Yes = Ok, OK = Ok, RESULT_OK = Ok, Okay = Ok, K_OK = Ok, Button1Result = Ok, Result1 = Ok,
    TertiaryButton = Close + 1,
  }
}
