/*
 * Disabling the box and closing it both end in Destroy, and OnDestroy then reports the stored
 * result. That result stays Close unless it is changed before the object goes. Close calls the
 * activity manager's Back when this box is the active panel, so the panel stack unwinds itself,
 * and destroys the box directly otherwise.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MeltaTro.UI
{
    /// <summary>
    /// A notification box is destroyed rather than hidden, and it reports its result once, when it
    /// is destroyed.
    /// </summary>
    public abstract class UnityNotificationBox : AbstractNotificationBox
    {
        /// <summary>
        /// Makes Destroy request Object.Destroy at most once, even when both Close and OnDisable
        /// reach it.
        /// </summary>
        protected bool destroyed;
        /// <summary>
        /// Reported once from OnDestroy, whatever path led to the destruction.
        /// </summary>
        protected NotificationBoxResult result = NotificationBoxResult.Close;

        public Text headerText;
        public Text messageText;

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

        protected virtual void Destroy()
        {
            if (destroyed || gameObject == null)
            {
                return;
            }

            destroyed = true;
            Object.Destroy(gameObject);
        }

        public virtual void SetTitle(string title)
        {
            headerText.text = title;
        }

        public virtual void SetMessage(string message)
        {
            messageText.text = message;
        }
    }
}
