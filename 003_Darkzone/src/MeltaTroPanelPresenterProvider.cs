/*
 * Wraps each IPanel, cast to Panel, in a new MeltaTroPanelPresenter.
 */
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.UI.Panels;

public class MeltaTroPanelPresenterProvider : IPanelPresenterProvider
{
    public IPanelPresenter Create(IPanel panel)
    {
        return new MeltaTroPanelPresenter((Panel) panel);
    }
}
