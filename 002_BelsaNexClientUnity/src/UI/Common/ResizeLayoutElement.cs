using UnityEngine;

namespace BelsaNex.ClientUnity.UI.Common
{
    /**
	 * One element a ResizeLayoutFitter sizes against: its layout component, an ILayoutElement.
	 */
    [RequireComponent(typeof(RectTransform))]
    public class ResizeLayoutElement : MonoBehaviour
    {
        public Component layoutElement;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }
}
