/*
 * Defines what a panel must offer the activity system: input and close flags, open, close and
 * refresh hooks, and a presenter slot. The two optional interfaces add a resizable RectTransform
 * and background blur options.
 */
using UnityEngine;
using BelsaNex.ClientUnity.UI.Panels;

namespace BelsaNex.ClientUnity.Activity.Panel
{
  public interface IPanel {

    bool BlockInput();

    bool PreventManualClose();

    bool PreventBackAnimation();

    void Open(bool animate);

    void Close(bool animate);

    void OnPanelRefresh();

    void SetPresenter(IPanelPresenter presenter);

    IPanelPresenter GetPresenter();
  }

  public interface IResizablePanel {

    void OnShowResizeForPlatform();

    RectTransform GetResizeTransform();
  }

  public interface IBlurBackgroundPanel {

    bool DarkBlur();

    bool DisableBlur();
  }
}
