/*
 * Prompts a player without a linked account to connect Facebook, and carries the link through. The
 * button starts a FacebookLogin that is created once and reused. A successful login begins the
 * Facebook register task. If no player already exists for the account, the panel is refreshed and
 * the loading panel opens. Otherwise the container waits for an ExistingPlayer account event,
 * whose third-party action either restarts the game or refreshes as after a fresh link. A login
 * error, declined permissions or a cancelled login switches the panel to the connection-error
 * container.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ONE;
using MeltaTro.Data;
using MeltaTro.Utils;
using Scripts.Facebook;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.ShardReactor
{
    /// <summary>
    /// Shown when a player has no currently linked account.
    /// Prompts for a link.
    /// </summary>
    public class ShardReactorNotConnectedContainer : MonoBehaviour
    {
        public Text messageText;
        public Button unconnectedButton;
        public Image socialIcon;

        // Facebook: Ensure this script object handles a social link, if this is the one displayed in front of the user
        private FacebookLogin facebookLogin;

        /// <summary>
        /// Key for the prompt text; both {0} placeholders receive the friend platform name in
        /// Start.
        /// </summary>
        [Translate("The Shard Condenser allows you to claim daily Shard gifts from {0} friends who also play Operation: MeltaTro - and they'll get Shards from you, too! Active players earn better rewards; the higher your HQ level, the more Shards you all receive.\n\nLink your {0} account now to get started!")]
        private const string NotConnectedMessage = "shard_reactor_account_not_connected";

        #region Life Cycle

        void Start ()
        {
            unconnectedButton.onClick.AddListener(OnLinkToSocialClick);

            messageText.text = StringUtils.SafeFormat(NotConnectedMessage.GetScriptLanguageEntry(), FriendUtils.GetFriendPlatformString());

            socialIcon.sprite = ResourceManager.GetSocialIcon("FacebookLogoWhiteSmall");
        }

        #endregion

        #region Facebook Events

        private void OnLinkToSocialClick()
        {
            // The first click builds the login with its error, declined, success and cancelled
            // callbacks. Later clicks restart it unless its state is LoggingIn, so pressing again
            // during a login only logs a message.
            if (facebookLogin == null)
            {
                facebookLogin = new FacebookLogin(OnFacebookAuthError,
                    OnFacebookAuthDeclinedPermissions,
                    OnLogin,
                    OnFacebookAuthLoginCancelled);
                facebookLogin.Start();
            }
            else if (facebookLogin.State != FacebookLogin.LoginState.LoggingIn)
            {
                LogUtils.Log("Starting FacebookLogin");
                facebookLogin.Start();
            }
            else
            {
                LogUtils.Log("Login already started, awaiting results");
            }
        }

        #endregion

        #region Account Events

        private void OnRegisterResult(object sender, EventArgs e)
        {
            var args = (AccountEventRegisterArgs)e;
            LogUtils.Log(GetType() + ".OnRegisterResult() thirdPartyEvent.Action = " + args.Action +
                " [socialType=" + SocialType + ", HasExistingPlayer=" + args.HasExistingPlayer + ", IsLinked=" + args.IsLinked + "]");

            // With no existing player the link is complete and the panel refreshes now. Otherwise
            // OnAccountEvent is subscribed through PlayerEvents.HandlePlayerEvents to handle the
            // follow-up ExistingPlayer event.
            if (!args.HasExistingPlayer)
            {
                OnAccountConnected();
            }
            else
            {
                // Now, subscribe to events.
                BaseLinkAccountComponent.UseRemoteCharacterOption(args, SocialType);
                PlayerEvents.HandlePlayerEvents(
                    (events) =>
                    {
                        events.AccountEvent += OnAccountEvent;
                    });
            }
        }

        /// <summary>
        /// Re-runs the Facebook panel's Init so it picks a container for the new account state,
        /// then opens the loading panel. Nothing happens without a UIController.
        /// </summary>
        private void OnAccountConnected()
        {
            UIController uiController = UIController.GetUIController();
            if (uiController != null)
            {
                uiController.mainHudPanel.shardReactorFacebookPanel.Init();
                ActivityManager.NewActivity(uiController.mainHudPanel.shardReactorLoadingPanel);
            }
        }

        protected void OnAccountEvent(object sender, EventArgs e)
        {
            AccountEventArgs accountEventArgs = (AccountEventArgs)e;
            // Events for other social types return early, and the handler stays subscribed for
            // later events.
            if (accountEventArgs.SocialType != SocialType)
            {
                // This doesn't apply to this social type
                return;
            }

            // Only ExistingPlayer is acted on. It starts the third-party action task and then
            // unsubscribes, so a later event of that type is not handled here. Other event types
            // keep the subscription.
            switch(accountEventArgs.AccountEventType)
            {
                case AccountEventType.ExistingPlayer:
                    BaseLinkAccountComponent.DoThirdPartyActionTask((AccountEventExistingPlayerArgs)e, OnThirdPartyActionResult);

                    PlayerEvents.HandlePlayerEvents(
                        (events) =>
                        {
                            events.AccountEvent -= OnAccountEvent;
                        });
                    break;
            }
        }

        protected virtual void OnThirdPartyActionResult(object sender, EventArgs e)
        {
            var args = (AccountEventRegisterArgs)e;
            LogUtils.Log("OnThirdPartyActionResult [socialType=" + SocialType + ", Action=" + args.Action + "]");

            // MoveDevice turns off TCP on the connection handler before restarting the game.
            // MoveId finishes through OnAccountConnected. Any other action is only logged, and the
            // display stays as it was.
            switch (args.Action)
            {
                // Existing player on this device
                case ThirdPartyAction.MoveDevice:
                    GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler().DisableTcp();
                    UnityUtils.RestartGame();
                    break;
                // Existing player on a different device
                case ThirdPartyAction.MoveId:
                    OnAccountConnected();
                    break;
                default:
                    LogUtils.LogError("Unhandled action [" + args.Action + "]");
                    break;
            }
        }

        #endregion

        #region Facebook Helpers

        /// <summary>
        /// Fixed social type, used to filter incoming account events, passed to
        /// UseRemoteCharacterOption and written into the log lines.
        /// </summary>
        private SocialType SocialType
        {
            get { return SocialType.FacebookMobile;  }
        }

        private void OnLogin(ILoginResult result)
        {
            // The login result is not inspected. The flow continues in OnRegisterResult or
            // OnRequestFailed.
            FacebookAuth.BeginFacebookRegisterTask(OnRegisterResult, OnRequestFailed);
        }

        private void OnRequestFailed(object sender, EventArgs e)
        {
            // Register failures go to BaseLinkAccountComponent.OnRequestFailed with this type for
            // context, and do not switch to the error container.
            BaseLinkAccountComponent.OnRequestFailed(GetType(), sender, e);
        }

        private void OnFacebookAuthError(string error)
        {
            LogUtils.LogError("OnFacebookAuthError() [error=" + error + "]");
            SetupFailDisplay();
        }

        private void OnFacebookAuthDeclinedPermissions(ILoginResult result, IEnumerable<string> declinedPermissions)
        {
            LogUtils.LogWarning("OnFacebookAuthLoginCancelled() Declined permissions.");
            SetupFailDisplay();
        }

        private void OnFacebookAuthLoginCancelled(ILoginResult result)
        {
            LogUtils.LogWarning("OnFacebookAuthLoginCancelled() Failed to log in.");
            SetupFailDisplay();
        }

        /// <summary>
        /// Called by all three login failure callbacks. It shows only the connection-error
        /// container and does nothing without a UIController.
        /// </summary>
        private void SetupFailDisplay()
        {
            UIController uiController = UIController.GetUIController();
            if (uiController != null)
            {
                uiController.mainHudPanel.shardReactorFacebookPanel.SetActiveContainer(false, false, true);
            }
        }

        #endregion
    }
}
