/*
 * Sizes its RectTransform along one axis to the sum of the listed elements' preferred sizes plus a
 * fixed offset. Start, and any size change made from outside, record that offset as the rect's
 * current size minus the sum. PerformResize, called from elsewhere, applies the sum plus the
 * offset, but never less than minSize. The rectResizing flag stops the resize's own dimension
 * change from overwriting the offset.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BelsaNex.ClientUnity.UI.Common
{
    /**
	 * Automatically sizes an element according to its LayoutElement siblings.
	 */
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    public class ResizeLayoutFitter : UIBehaviour
    {
        /// <summary>
        /// Defaults to Vertical, so height is measured and set unless this is changed in the
        /// inspector.
        /// </summary>
        [SerializeField]
        protected Axis m_Axis = Axis.Vertical;
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public Axis axis { get { return m_Axis; } set { m_Axis = value;} }

        [NonSerialized]
        private RectTransform m_Rect;

        protected RectTransform rectTransform
        {
            get
            {
                if (m_Rect == null)
                    m_Rect = GetComponent<RectTransform>();
                return m_Rect;
            }
        }

        public int minSize;

        public ResizeLayoutElement[] layoutElements;

        /// <summary>
        /// Extra space around the listed elements. For example, a rect 300 high whose elements
        /// prefer 250 in total gets 50; a later sum of 280 then sizes the rect to 330.
        /// </summary>
        private float offsetSize;
        private bool rectResizing;

        protected override void Start()
        {
            float size = GetSize(true);

            if (size < 0)
            {
                Debug.LogWarning("Negative initial height for the layout components");
            }

            // The initial offset counts every element, whether it is active or not.
            this.offsetSize = (axis == Axis.Horizontal ? rectTransform.rect.width : rectTransform.rect.height) - size;
        }
 

        private float GetSize(bool initial)
        {
            return axis == Axis.Horizontal ? GetTotalWidth(initial) : GetTotalHeight(initial);
        }

        private float GetTotalHeight(bool initial)
        {
            if (layoutElements == null)
                return 0;

            int count = layoutElements.Length;
            float totalHeight = 0;

            for (int i = 0; i < count; i++)
            {
                ResizeLayoutElement resizeElement = layoutElements[i];

                if (resizeElement == null)
                    continue;

				ILayoutElement layoutElement = (ILayoutElement)resizeElement.layoutElement;

                if (layoutElement == null)
                    continue;

                // The initial pass adds every preferred height. Later passes add active elements
                // and, for each inactive one, subtract its rect height minus its preferred height;
                // an inactive rect 40 high that prefers 30 subtracts 10.
                if (initial)
                {
                    totalHeight += layoutElement.preferredHeight;
                }
                else
                {
                    if (resizeElement.isActiveAndEnabled)
                        totalHeight += layoutElement.preferredHeight;
                    else
                        totalHeight -= resizeElement.rectTransform.rect.height - layoutElement.preferredHeight;
                }
            }

            return totalHeight;
        }

        private float GetTotalWidth(bool initial)
        {
            if (layoutElements == null)
                return 0;

            int count = layoutElements.Length;
            float totalWidth = 0;

            for (int i = 0; i < count; i++)
            {
                ResizeLayoutElement resizeElement = layoutElements[i];

                if (resizeElement == null)
                    continue;

                ILayoutElement layoutElement = (ILayoutElement)resizeElement.layoutElement;

                if (layoutElement == null)
                    continue;
				
                if (initial)
                {
                    totalWidth += layoutElement.preferredWidth;
                }
                else
                {
                    if (resizeElement.isActiveAndEnabled)
                        totalWidth += layoutElement.preferredWidth;
                    else
                        totalWidth -= resizeElement.rectTransform.rect.width - layoutElement.preferredWidth;
                }
            }

            return totalWidth;
        }

        public void PerformResize() 
        {         
            if(!enabled)
                return;

            rectResizing = true;

            // Math.Max(float, float) is used, so the int minSize is widened. A sum of 280 with an
            // offset of 50 and minSize 100 gives 330; a sum of -20 with the same values gives 100.
            float newSize = Math.Max(GetSize(false) + offsetSize, minSize);

            if (axis == Axis.Horizontal)
            {
                // Only the x part of sizeDelta is replaced, so the other axis keeps its current
                // value.
                rectTransform.sizeDelta = new Vector2(newSize, rectTransform.sizeDelta.y);
            }
            else
            {
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, newSize);
            }

            rectResizing = false;
        }

        protected override void OnRectTransformDimensionsChange()
        {
            // Skips the change caused by PerformResize's own sizeDelta assignment, which would
            // otherwise recompute offsetSize from the size just applied.
            if(rectResizing)
                return;

            // Resizes from outside, such as a parent layout, re-base the offset on the non-initial
            // sum.
            float size = GetSize(false);

            if (size < 0)
            {
                Debug.LogWarning("Negative height for the layout components");
            }

            this.offsetSize = (axis == Axis.Horizontal ? rectTransform.rect.width : rectTransform.rect.height) - size;
        }
    }
}
