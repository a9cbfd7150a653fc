/*
 * Shows and hides panels by calling their own Open and Close. Before opening, it gives a panel
 * without a presenter one built by the optional provider. It returns false when the PanelData, its
 * panel, or the panel's Unity object is missing or destroyed.
 */
using System;
using UnityEngine;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.UI.Panels;

namespace BelsaNex.ClientUnity.Activity {
  public class UnityActivityPresenter : IActivityPresenter {

    protected readonly IPanelPresenterProvider provider;

    public UnityActivityPresenter() {
      // Without a provider, panels keep whatever presenter they already have.
      this.provider = null;
    }

    public UnityActivityPresenter(IPanelPresenterProvider provider) {
      this.provider = provider;
    }

    public bool Show(PanelData panelData, bool doAnimation) {
      IPanel panel = GetPanel(panelData);
      if(panel == null) {
        return false;
      }

      // A presenter is assigned only once. A panel that already has one keeps it on every later
      // Show.
      if(provider != null && panel.GetPresenter() == null) {
        panel.SetPresenter(provider.Create(panel));
      }
      panel.Open(doAnimation);
      return true;
    }

    public bool Hide(PanelData panelData, bool doAnimation) {
      IPanel panel = GetPanel(panelData);
      if(panel == null) {
        return false;
      }
      panel.Close(doAnimation);
      return true;
    }

    private static IPanel GetPanel(PanelData panelData) {
      if(panelData == null) {
        return null;
      }
      IPanel panel = panelData.Panel;
      if(panel == null) {
        return null;
      }
      // Panels that are not MonoBehaviours are rejected. Equals(null) catches Unity objects that
      // are destroyed but still referenced, since Unity overloads equality for them.
      MonoBehaviour behaviour = panel as MonoBehaviour;
      if(behaviour == null || behaviour.Equals(null)) {
        return null;
      }
      return panel;
    }
  }
}
