/*
 * Error view inside the Facebook panel, with a retry button and a support button. Start wires both
 * buttons, fills the localised message with the friend platform name and sets both white Facebook
 * icons. Retry runs the panel's Init again and opens the loading panel as a new activity. Support
 * initialises the HUD's support panel and opens it. Both buttons do nothing when no UIController
 * is found.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.ShardReactor
{
    /// <summary>
    /// Displayed when we have connected to Facebook, we have some valid Arrival friends,
    /// but for some reason we cannot connect to their profiles.
    /// </summary>
	public class ShardReactorConnectionErrorContainer : MonoBehaviour
    {
        public Text messageText;
        public Button errorButton;
        public Button contactSupport;

        public Image socialIcon;
        public Image buttonSocialIcon;

        /// <summary>
        /// Key for the message; the attribute holds the source text. Both {0} placeholders receive
        /// FriendUtils.GetFriendPlatformString() through SafeFormat in Start.
        /// </summary>
        [Translate("<color=#FFAC4B><b>We're having trouble retrieving your {0} friends.</b></color>\n\nThis usually means there was a problem connecting to your {0} account, or the connection was accidentally cancelled.\n\nTap the Sign In button to try again.")]
        private const string ConnectionErrorMessage = "shard_reactor_connection_error";

        #region Life Cycle

        void Start ()
        {
            errorButton.onClick.AddListener(OnErrorButtonClick);
            contactSupport.onClick.AddListener(OnContactSupportClick);

            messageText.text = StringUtils.SafeFormat(ConnectionErrorMessage.GetScriptLanguageEntry(), FriendUtils.GetFriendPlatformString());

            socialIcon.sprite = ResourceManager.GetSocialIcon("FacebookLogoWhiteSmall");
            buttonSocialIcon.sprite = ResourceManager.GetSocialIcon("FacebookLogoWhiteSmall");
        }

        #endregion

        #region Events

        private void OnContactSupportClick()
        {
            var uiController = UIController.GetUIController();
            if (uiController != null)
            {
                SupportPanel support = uiController.mainHudPanel.supportPanel;
                support.Init();
                ActivityManager.NewActivity(support);
            }
        }

        private void OnErrorButtonClick()
        {
            var uiController = UIController.GetUIController();
            if (uiController != null)
            {
                // Init hides this container only when the player lacks a FacebookId or has no
                // valid friends. If the player has an id and valid friends, this container stays
                // active.
                uiController.mainHudPanel.shardReactorFacebookPanel.Init();
                ActivityManager.NewActivity(uiController.mainHudPanel.shardReactorLoadingPanel);
            }
        }

        #endregion
    }
}
