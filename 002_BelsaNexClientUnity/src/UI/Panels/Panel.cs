using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;

namespace BelsaNex.ClientUnity.UI.Panels
{
	/**
	 * An overlay panel. Overlay panels should be used to display occasional information such as the gate,
	 * or popup messages.
	 */
	public abstract class Panel: MonoBehaviour, IPanel
	{
		protected IPanelPresenter presenter;

		public abstract bool BlockInput();


		/// <summary>
		/// With a presenter set, opening and closing go through it alone and the panel never calls
		/// SetActive on its own gameObject.
		/// </summary>
		public virtual void Open(bool animate)
		{
            if (presenter != null)
            {
                presenter.Open(animate);
            }
            else
            {
                // Do not display the gameObject if it has been destroyed. This may happen if a new scene
                // gets loaded while the gameObject was just scheduled to be destroyed
                if (this.IsDestroyed())
                    return;

                gameObject.SetActive(true);
            }
        }

        public virtual void Close(bool animate)
		{
            if (presenter != null)
            {
                presenter.Close(animate);
            }
            else
            {
                // Return if the gameObject has already been destroyed; This may happen if a new scene
                // is loaded and the panel has been cached
                if (this.IsDestroyed())
                    return;

                gameObject.SetActive(false);
            }
        }

		/// <summary>
		/// Will get called any time the panel is requested while the panel is already open. The panel
		/// should use this opportunity to refresh its display.
		/// </summary>
		public virtual void OnPanelRefresh()
		{
		}

		/// <summary>
		/// Determines whether it should be possible for the player to close the panel manually (such as
		/// by clicking the "close" button). This is especially useful to block closing of the panel while
		/// the client is loading resources via HTTP.
		/// If a 3rd party application triggers a <code>panel.close</code> call, this check should be bypassed. 
		/// </summary>
		/// <returns>True to block the panel from closing manually, false otherwise. </returns>
		public virtual bool PreventManualClose()
		{
			return false;
		}

		/// <summary>
		/// Determines whether it should be possible to play the reversed animation when popping it from the
		/// <see cref="ActivityManager"/>. If false, the activitymanager will not wait for the close animation to
		/// complete, but rather close the panel instantly and open the previous panel after the pops completed.
		/// </summary>
		/// <returns></returns>
		public virtual bool PreventBackAnimation()
		{
			// Returns true by default, so the back animation is skipped unless a subclass
			// overrides this.
			return true;
		}


		/// <summary>
		/// A panel destroyed while it is the current panel pops itself off the activity stack
		/// without an animation, so the manager is not left holding a destroyed panel.
		/// </summary>
		public virtual void OnDestroy()
		{
			if (ActivityManager.IsCurrentPanelActive(this))
				ActivityManager.Back(false);
		}

		/// <summary>
		/// Passing null turns Open and Close back to plain SetActive calls.
		/// </summary>
		public void SetPresenter(IPanelPresenter presenter)
		{
            this.presenter = presenter;
		}


		public IPanelPresenter GetPresenter()
		{
			return presenter;
		}
	}
}
