/*
 * Hands out, releases and checks pooled GameObject instances, each keyed by its prefab.
 */
using UnityEngine;

namespace BelsaNex.ClientUnity.UI.Panels.Factory
{
  public interface IPanelFactory
  {
    GameObject GetObject(GameObject prefab);
    void ReleaseObject(GameObject prefab);

    bool HasInstance(GameObject prefab);
  }
}
