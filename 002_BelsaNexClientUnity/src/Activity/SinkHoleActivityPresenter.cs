/*
 * A do-nothing presenter that logs a warning and returns true, so callers treat every show or hide
 * as successful.
 */
using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientUnity.Activity
{
  public class SinkHoleActivityPresenter : IActivityPresenter {

    public bool Show(Panel.PanelData panel, bool doAnimation) {
      FrameworkLogger.Warning("Show called, but sinkholed.");
      return true;
    }

    public bool Hide(Panel.PanelData panel, bool doAnimation) {
      FrameworkLogger.Warning("Hide called, but sinkholed.");
      return true;
    }
  }
}
