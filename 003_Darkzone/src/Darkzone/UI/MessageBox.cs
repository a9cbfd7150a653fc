/*
 * Base for modal message panels that report one result to subscribers when they go away. Closing
 * through Close or the activity stack ends with the GameObject disabled or destroyed. OnDisable
 * destroys it, and OnDestroy then fires ResultEvent with the current result, which is Close unless
 * a subclass sets another. The event list is cleared after firing, so subscribers hear at most
 * once.
 */
using BelsaNex.ClientUnity.Activity;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.UI.Panels;

namespace Darkzone.UI
{
    public abstract class MessageBox : Panel
    {
        private bool destroyed;
        protected MessageBoxResult result = MessageBoxResult.Close;

        public event MessageBoxClosed ResultEvent;

        public Text headerText;
        public Text messageText;

        public void OnApplicationQuit()
        {
            ResultEvent = null;
        }

        /// <summary>
        /// Disabling the box, as Panel.HideObject does after a close, destroys it, so a message box
        /// cannot be hidden and reused.
        /// </summary>
        public void OnDisable()
        {
            Destroy();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            FireResultEvent(result);
        }

        public override bool BlockInput()
        {
            return true;
        }

        /// <summary>
        /// When this box is the active panel, going back through the ActivityManager closes it;
        /// otherwise it is destroyed directly.
        /// </summary>
        protected void Close()
        {
            if (ActivityManager.IsCurrentPanelActive(this))
            {
                ActivityManager.Back(false);
            }
            else
            {
                Destroy();
            }
        }

        /// <summary>
        /// Clears subscribers before closing, so the box goes away without reporting a result.
        /// </summary>
        public void Remove()
        {
            ResultEvent = null;
            ActivityManager.Close(false);
        }

        /// <summary>
        /// The flag stops repeated calls, from Close and from OnDisable, from destroying twice. The
        /// background blur is turned off only when no activity remains.
        /// </summary>
        private void Destroy()
        {
            if (!destroyed)
            {
                if (gameObject == null)
                {
                    return;
                }
               
                destroyed = true;

                UIController uiController = UIController.GetUIController();
                if (uiController != null && uiController.panelBackgroundBlur != null && !ActivityManager.HasActivity())
                {
                    uiController.panelBackgroundBlur.Disable();
                }

                Destroy(gameObject);

            }
        }

        public virtual void SetTitle(string title)
        {
            headerText.text = title;
        }

        public virtual void SetMessage(string message)
        {
            messageText.text = message;
        }

        protected void FireResultEvent(MessageBoxResult result)
        {
            if (ResultEvent != null)
            {
                ResultEvent(this, result);
                ResultEvent = null;
            }
        }
    }
}
