/*
 * Abstract Unity component behind an account-link row: it shows whether the player's account is
 * linked to one social network and lets the player link or unlink it. A click disables both
 * buttons and shows their spinners, then calls Link or Unlink depending on IsLinked. Unlink runs a
 * deregister task whose result goes to the subclass's OnDeregisterResult. Register results either
 * report a connected account or open the switch-account panel when a player already exists.
 * Account events are filtered by SocialType, and existing-player events start a third-party action
 * task whose result either restarts the game or counts as connected.
 */
using System;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Game.Task;

namespace BelsaNex.ONE
{
	public abstract class BaseLinkAccountComponent : MonoBehaviour
	{
		#region TranslateText

		/// <summary>
		/// These keys are resolved through LanguageContext.GetScriptLanguageEntry; linked and
		/// notLinked become stateText in UpdateLinkedUI.
		/// </summary>
		[Translate("Logged in")]
		public const string linked = "account_state_linked";
		[Translate("Log in to connect your account")]
		public const string notLinked = "account_state_not_linked";

		[Translate("Connect")]
		public const string connect = "account_link_connect";
		[Translate("Disconnect")]
		public const string disconnect = "account_link_disconnect";

		[Translate("Success!")]
		public const string success = "account_link_success";
		#endregion

		/// <summary>
		/// After UpdateLinkedUI exactly one of these two buttons is active: linkButton when not
		/// linked, connectedButton when linked.
		/// </summary>
		public Button linkButton;
		public Button connectedButton;

		/// <summary>
		/// Each spinner is shown exactly when its button is not interactable; SetEnabled keeps the
		/// two in step.
		/// </summary>
		public GameObject linkButtonSpinner;
		public GameObject connectedButtonSpinner;

		public Text stateText;

		/// <summary>
		/// Used to ignore account events meant for other networks, and passed to the deregister
		/// task and the switch-account panel.
		/// </summary>
		public abstract SocialType SocialType { get; }
		public abstract string RegisterTypeText { get; }

		/// <summary>
		/// Decides both which button UpdateLinkedUI shows and whether OnConnectClick links or
		/// unlinks.
		/// </summary>
		public abstract bool IsLinked();

		protected abstract void OnDeregisterResult( object sender, EventArgs e);
		protected abstract void OnAccountConnected();

		/// <summary>
		/// Re-enabling here means buttons left disabled by an earlier request become usable again
		/// whenever the component is re-enabled.
		/// </summary>
		protected virtual void OnEnable()
		{
			LogUtils.Log($"BaseLinkAccountComponent OnEnable Called");
			SetEnabled(true);
			UpdateLinkedUI();
		}

		public void OnConnectClick()
		{
			// Disabled the buttons until we get a response back
			LogUtils.Log("BaseLinkAccountComponent.OnConnectClick()");
			// Buttons stay disabled with spinners shown until SetEnabled(true) is called again, so
			// a second click cannot start another request meanwhile.
			SetEnabled(false);

			if(IsLinked())
			{
				Unlink();
			}
			else
			{
				Link();
			}
		}
		/// <summary>
		/// The base body does nothing, so without an override a click leaves both buttons disabled
		/// until the next OnEnable.
		/// </summary>
		public virtual void Link()
		{
			// Implement in child class
		}

		public virtual void Unlink()
		{
			LogUtils.Log($"{GetType()}.Unlink()");

			// RegisterTypeText names the id type to remove, for example "facebook_id" in the
			// Facebook subclass.
			var task = new ThirdPartyDeregisterTask( SocialType, RegisterTypeText);

			// Subscribed before Execute so that a result raised during Execute still reaches the
			// subclass handler.
			task.DeregisterResultEvent += OnDeregisterResult;

			task.Execute();
		}

		public void UpdateLinkedUI()
		{
			LogUtils.Log($"{GetType()}.UpdateLinkedUI()");
			if( IsLinked())
			{
				linkButton.gameObject.SetActive(false);
				connectedButton.gameObject.SetActive(true);

				stateText.text = LanguageContext.GetScriptLanguageEntry( linked);
			}
			else
			{
				linkButton.gameObject.SetActive(true);
				connectedButton.gameObject.SetActive(false);

				stateText.text = LanguageContext.GetScriptLanguageEntry( notLinked);
			}
		}

		/// <summary>
		/// false makes both buttons non-interactable and shows both spinners; true reverses both.
		/// </summary>
		public void SetEnabled(bool enabled)
		{
			linkButton.interactable = enabled;
			linkButtonSpinner.gameObject.SetActive(!enabled);

			connectedButton.interactable = enabled;
			connectedButtonSpinner.gameObject.SetActive(!enabled);
		}

		#region Account event listeners

		protected virtual void OnRegisterResult( object sender, EventArgs e)
		{
			// The cast throws InvalidCastException if the event carries any other EventArgs type.
			AccountEventRegisterArgs args = (AccountEventRegisterArgs)e;
			LogUtils.Log($"{GetType()}.OnRegisterResult() thirdPartyEvent.Action = {args.Action} [socialType={SocialType}, HasExistingPlayer={args.HasExistingPlayer}, IsLinked={args.IsLinked}]");

			// No existing player means the link simply succeeded; otherwise the player must choose
			// between the found character and the current one.
			if (!args.HasExistingPlayer)
			{
				OnAccountConnected();
			}
			else
			{
				UseRemoteCharacterOption( args, SocialType);
			}
		}

		#endregion

        /// <summary>
        /// Static so other code can reuse it; it fills the main HUD's SwitchAccountPanel with the
        /// found player's code, name, power and HQ level, then shows it.
        /// </summary>
        public static void UseRemoteCharacterOption(AccountEventRegisterArgs registerEvent, SocialType socialType)
        {
            UIController controller = UIController.GetUIController();
            SwitchAccountPanel panel = controller.mainHudPanel.switchAccountPanel;

            panel.Init(registerEvent.ThirdPartyCode, registerEvent.PlayerName, registerEvent.PlayerPower, registerEvent.HQLevel, socialType);

            BelsaNex.ClientUnity.Activity.ActivityManager.Show(panel);
        }
		
		protected void OnRequestFailed( object sender, EventArgs e)
		{
		    // Passes the concrete subclass type so log lines name the real component.
		    OnRequestFailed(GetType(), sender, e);
		}
		
		public static void OnRequestFailed(Type type, object sender, EventArgs e)
		{
		    LogUtils.LogError($"{type}.OnRequestFailed()");
			
		    NetCommandRequest request = sender as NetCommandRequest;
		    // Senders that are not a NetCommandRequest, and cancelled requests, end here after the
		    // first log line and show nothing to the player.
		    if (request == null || request.Error == BelsaNex.ClientFramework.Net.Common.Error.CONN_CONTEXT_REQUEST_CANCELLED)
		    {
		        return;
		    }
			
		    LogUtils.LogError($"{type}.OnRequestFailed() [error={request.Error}]");
			
		    if (ErrorUtils.IsClientSafeError(request.Error))
		    {
		        string errorTitle = LanguageContext.GetScriptLanguageEntry("error_text");
		        // Falls back to the generic error title when no description exists for this error
		        // code.
		        string errorDesc = ErrorDescriptions.Instance.Get(request.Error) ?? errorTitle;
				
		        MeltaTro.UI.NotificationBox.Show(
		            errorTitle, errorDesc,
		            MeltaTro.UI.NotificationStyle.Error,
		            NotificationBoxDisplayType.Default,
		            MeltaTro.UI.NotificationButtonStyle.DefaultButtonOk);
		    }
		    else
		    {
		        // Errors not marked client-safe are only logged, never shown to the player.
		        LogUtils.LogError($"{type}.OnRequestFailed() Probable desync error: {request.Error}");
		    }
		}

		#region Third party event listeners

		protected virtual void OnThirdPartyActionResult( object sender, EventArgs e)
		{
			AccountEventRegisterArgs args = (AccountEventRegisterArgs)e;
			LogUtils.Log($"OnThirdPartyActionResult [socialType={SocialType}, Action={args.Action}]");
			switch( args.Action)
			{
				// MoveDevice turns off the TCP connection and restarts the game.
				case ThirdPartyAction.MoveDevice:
					{
						BelsaNex.ClientUnity.Core.GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler().DisableTcp();

						UnityUtils.RestartGame();

						break;
					}
				case ThirdPartyAction.MoveId:
					{
						// MoveId is handled the same as a fresh successful link.
						OnAccountConnected();
						break;
					}
				default:
					{
						LogUtils.LogError( "Unhandled action [" + args.Action + "]");
						break;
					}
			}
		}

		#endregion

		#region Event listeners

		protected void OnAccountEvent( object sender, EventArgs e)
		{
			AccountEventArgs args = (AccountEventArgs)e;

			// Every subclass instance receives all account events, so this filter keeps each one
			// to its own network.
			if( args.SocialType != SocialType)
			{
				// Not for this network
				return;
			}

			switch( args.AccountEventType)
			{
				// Register and Deregister are accepted but do nothing here; only ExistingPlayer is
				// acted on.
				case AccountEventType.Register:
					{
						break;
					}

				case AccountEventType.Deregister:
					{
						break;
					}

				case AccountEventType.ExistingPlayer:
					{
						OnAccountExistingPlayerEvent( (AccountEventExistingPlayerArgs)e);
						break;
					}
			}
		}

		protected virtual void OnAccountExistingPlayerEvent(AccountEventExistingPlayerArgs e)
        {
            DoThirdPartyActionTask( e, OnThirdPartyActionResult);
		}

        /// <summary>
        /// The caller's handler is attached before Execute so a result raised during Execute is not
        /// missed.
        /// </summary>
        public static void DoThirdPartyActionTask(AccountEventExistingPlayerArgs e, EventHandler onThirdPartyActionResult)
        {
            ThirdPartyActionTask task = new ThirdPartyActionTask(e);

            task.ActionResultEvent += onThirdPartyActionResult;

            task.Execute();
        }

        #endregion
	}
}
