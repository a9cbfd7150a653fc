/*
 * A presenter opens and closes a panel's view, and a provider creates one for a given panel, as
 * UnityActivityPresenter does.
 */
using BelsaNex.ClientUnity.Activity.Panel;

namespace BelsaNex.ClientUnity.UI.Panels {
  public interface IPanelPresenter {

    void Open(bool animate);

    void Close(bool animate);
  }

  public interface IPanelPresenterProvider {

    IPanelPresenter Create(IPanel panel);
  }
}
