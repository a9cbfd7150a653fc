/*
 * Contract for positioning a GameObject, optionally under a given parent Transform.
 */
using UnityEngine;

namespace Assets.Scripts.UI.PanelFactory
{
    public interface IPanelArranger
    {
        void Arrange(GameObject gameObject);
        void Arrange(GameObject gameObject, Transform parent);
    }
}
