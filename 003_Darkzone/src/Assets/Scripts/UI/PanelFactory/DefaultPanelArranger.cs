/*
 * Resets a panel to its parent's origin at unit scale; the second overload reparents it first.
 */
using UnityEngine;

namespace Assets.Scripts.UI.PanelFactory
{
    public class DefaultPanelArranger : IPanelArranger
    {
        public void Arrange(GameObject gameObject)
        {
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
        }

        public void Arrange(GameObject gameObject, Transform parent)
        {
            // The parent setter keeps world position, which is why the local position and scale
            // are reset after it.
            gameObject.transform.parent = parent;
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
        }
    }
}
