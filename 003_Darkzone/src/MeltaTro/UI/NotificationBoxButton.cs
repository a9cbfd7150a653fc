/*
 * Holds the image and text references for one notification box button, plus the localization keys
 * of the standard button captions. Each Translate attribute gives a key's default English text.
 * NotificationButtonStyle uses these keys for its predefined buttons, and NotificationBox sets
 * buttonText from them through LanguageContext.
 */
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

namespace MeltaTro.UI
{
    public class NotificationBoxButton : MonoBehaviour
    {
        /// <summary>
        /// NotificationBox.SetButtons swaps this sprite according to the button's color.
        /// </summary>
        public Image buttonImage;

        public Text buttonText;

        [Translate("Ok", true)]
        public static readonly string DefaultOkTag = "button_ok";

        [Translate("Cancel", true)]
        public static readonly string DefaultCancelTag = "button_cancel";

        [Translate("Retry", true)]
        public static readonly string RetryButtonTag = "button_retry";

        [Translate("Continue", true)]
        public static readonly string ContinueButtonTag = "button_continue";

        [Translate("Yes", true)]
        public static readonly string DefaultYesTag = "button_yes";

        [Translate("No", true)]
        public static readonly string DefaultNoTag = "button_no";
    }
}
