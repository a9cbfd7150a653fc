/*
 * Contract for getting, releasing and checking instances keyed by a prefab GameObject.
 */
using UnityEngine;

namespace Assets.Scripts.UI.PanelFactory
{
    public interface IPanelFactory
    {
        GameObject GetObject(GameObject prefab);
        void ReleaseObject(GameObject prefab);
        bool HasInstance(GameObject prefab);
    }
}
