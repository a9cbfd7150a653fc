/*
 * Declares the two contracts of the activity system. An activity owns a stack of panels that can
 * be shown, popped with Back, reset with Home or closed, and it raises ActivityEnded so its
 * manager can drop it. A presenter shows and hides a single PanelData.
 */
using System;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Activity.Panel;

namespace BelsaNex.ClientUnity.Activity {
  public partial interface IActivity {
    void Init();

    void Show(IPanel panel, bool doAnimation);
    void Show(IPanel panel, PanelType type, bool darkenBackground, bool doAnimation);

    void Home();

    bool Back(bool doAnimation);

    void Close(bool doAnimation);

    int Count();

    IPanel GetCurrentPanel();

    PanelData GetPanelData(IPanel panel);

    PanelStack GetStack();

    /// <summary>
    /// ActivityManager subscribes to this event and, when it fires, replaces the current activity
    /// with null.
    /// </summary>
    event Action ActivityEnded;
  }

  public partial interface IActivityPresenter {

    bool Show(PanelData panel, bool doAnimation);

    bool Hide(PanelData panel, bool doAnimation);
  }
}
