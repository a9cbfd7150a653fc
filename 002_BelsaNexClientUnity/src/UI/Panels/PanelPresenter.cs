/*
 * Base for objects that open and close a panel for it. It keeps the panel passed in at
 * construction and an animation state that subclasses set and callers read.
 */
using BelsaNex.ClientUnity.Activity.Panel;

namespace BelsaNex.ClientUnity.UI.Panels
{
    public abstract class PanelPresenter : IPanelPresenter
    {
        public enum AnimState
        {
            Idle,
            Opening,
            Closing,
        }

        /// <summary>
        /// Starts as Idle, the enum's default value.
        /// </summary>
        protected AnimState animState;
        protected readonly IPanel panel;


        public PanelPresenter(IPanel panel)
        {
            this.panel = panel;
        }

        public AnimState GetAnimationState()
        {
            return animState;
        }
        public abstract void Open(bool animate);
        public abstract void Close(bool animate);
    }
}
