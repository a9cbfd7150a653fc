/*
 * Holds the image and text of a notification button and the translation tags for its standard
 * captions. Each tag carries a Translate attribute that gives the default text and marks the entry
 * for the server language set.
 */
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

namespace Darkzone.UI
{
    public class NotificationButton : MonoBehaviour
    {
        /// <summary>
        /// NotificationButtonStyle validates these tags as language entries when its static
        /// defaults are created.
        /// </summary>
        [Translate(text: "Ok", forServer: true)]
        public static readonly string DefaultOkTag = "button_ok";

        [Translate(text : "Cancel", forServer : true)]
        public static readonly string DefaultCancelTag = "button_cancel";

        [Translate(text: "Retry", forServer: true)]
        public static readonly string RetryButtonTag = "button_retry";

        [Translate(text: "Continue", forServer: true)]
        public static readonly string ContinueButtonTag = "button_continue";

        [Translate(text: "Yes", forServer: true)]
        public static readonly string DefaultYesTag = "button_yes";

        [Translate(text: "No", forServer: true)]
        public static readonly string DefaultNoTag = "button_no";

        public Image buttonImage;
        public Text buttonText;
    }
}
