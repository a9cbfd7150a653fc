/*
 * Drives Facebook sign-in and account linking for the current player. It waits until the UI can be
 * interrupted, logs the user in through FacebookAuthCallback when needed, and registers the access
 * token with the server when the player has no Facebook id yet. If the server reports an existing
 * player, it opens the switch account panel and subscribes to account events. An existing-player
 * event then runs a third-party action that may restart the game. Each confirmed login is
 * broadcast through the static OnLogin event, which OnDestroy clears, and the static helpers are
 * shared with FacebookAuthCallback without needing an instance.
 */
#define VERBOSE_LOGS

using System;
using BelsaNex.ONE;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Text;


using UnityEngine;

using Facebook.Unity;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using Game.Task;
using MeltaTro.UI;

using Debug = System.Diagnostics.Debug;

namespace Scripts.Facebook
{
	/// <summary>
	/// Carries the login result's ResultDictionary to OnLogin subscribers through a getter-only
	/// property.
	/// </summary>
	public class FacebookLoginEventArgs : EventArgs
	{
		private IDictionary<string, object> resultDictionary;

		public FacebookLoginEventArgs(IDictionary<string, object> resultDictionary)
		{
			this.resultDictionary = resultDictionary;
		}

		public IDictionary<string, object> ResultDictionary
		{
			get
			{
				return resultDictionary;
			}
		}
	}

	public class FacebookAuth : MonoBehaviour
	{
		/// <summary>
		/// Read permissions requested at every login and checked by IsMissingPermissions and
		/// FacebookAuthCallback's filtering. Because it is a public mutable static list, a change
		/// affects every later login and check.
		/// </summary>
		public static List<string> RequiredPermissions = new List<string>()
		{
			"public_profile",
			"user_friends"
		};

		/// <summary>
		/// The Translate attribute gives the default text for the localization key below.
		/// DefaultHandleDeclinedPermissions passes the key to LanguageContext.
		/// </summary>
		[Translate("Friends Permission Declined")]
		public const string FacebookFriendsPermissionTitle = "facebook_friends_permission_title";

		[Translate("Some Facebook friend related features will not be available. Request permission again?")]
		public const string FacebookFriendsPermissionQuery = "facebook_friends_permission_query";

		/// <summary>
		/// Static, so each subscriber hears the login of any FacebookAuth instance. It is raised in
		/// OnFacebookAuthLogin with FacebookLoginEventArgs.
		/// </summary>
		public static event EventHandler OnLogin;

		public void Start()
		{
			LogUtils.Log(":Start() Facebook [Initialised=" + FB.IsInitialized + ", LoggedIn=" + FB.IsLoggedIn + ", IsLinked=" + IsLinked() + "]");
        }

		/// <summary>
		/// Decides whether an auth prompt may appear now. It returns false with no UI controller
		/// and true with no tutorial controller, skipping the activity check. Otherwise it returns
		/// false while an activity is shown or any tutorial runs.
		/// </summary>
		private bool CanDoAuth()
		{
			UIController uiController = UIController.GetUIController();
			
			if (uiController == null)
			{
				LogUtils.Log("No UI controller");
				
				return false;
			}
			
			TutorialController tutorialController = uiController.tutorialController;

			// Unity's bool conversion on objects also treats a destroyed controller as missing.
			if (!tutorialController)
			{
				LogUtils.Log("No tutorial controller");
			
				return true;
			}

			if(ActivityManager.HasActivity()) 
			{
				return false;
			}

			if(tutorialController.IsFirstTutorialActive() || tutorialController.IsTutorialInProgress()) 
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Starts a fresh login with this instance's four handlers, but only while the SDK still
		/// reports no login.
		/// </summary>
		private void DefaultNotLoggedOn()
		{
			LogUtils.Log("DefaultNotLoggedOn()");

			if (!FB.IsLoggedIn)
			{
				FacebookAuthCallback callback = new FacebookAuthCallback(OnFacebookAuthError, OnFacebookAuthDeclinedPermissions, OnFacebookAuthLogin, OnFacebookAuthLoginCancelled);

				callback.Start();
			}
		}

		/// <summary>
		/// Branches on link and login state. Unlinked and logged in registers the current token at
		/// once. Not logged in, linked or not, hands over to notLoggedOnCallback. Linked and logged
		/// in only logs.
		/// </summary>
		private void StartAuth(Action notLoggedOnCallback)
		{
			LogUtils.Log("StartAuth()");
			
			if (FB.IsInitialized)
			{
				if (!IsLinked())
				{
					if (FB.IsLoggedIn)
					{
						LogUtils.Log("Account is logged on.");

						BeginFacebookRegisterTask(OnRegisterResult, OnRequestFailed);
					}
					else
					{
						LogUtils.Log("Account is not logged on.");

						notLoggedOnCallback();
					}
				}
				else
				{
					if (FB.IsLoggedIn)
					{
						LogUtils.Log("Account is already linked.");
					}
					else
					{
						LogUtils.Log("Account is not logged on.");

						notLoggedOnCallback();
					}
				}
			}
			else
			{
				// Without SDK initialization nothing else runs and no callback fires.
				LogUtils.LogError("FB isn't Initialized, FB.IsInitialized: " + FB.IsInitialized);
			}
		}

		/// <summary>
		/// Polls CanDoAuth every half second until it passes, runs StartAuth once, then ends. As a
		/// Unity coroutine it only advances while started through StartCoroutine.
		/// </summary>
		private IEnumerator AuthCoroutine()
		{
			while (true)
			{
				if (CanDoAuth())
				{
					LogUtils.Log("Starting Auth from Coroutine");

					StartAuth(DefaultNotLoggedOn);

					break;
				}

				yield return UnityUtils.WaitHalfSecond;
			}
		}

		/// <summary>
		/// Same polling as AuthCoroutine, but it ends in StartLogin, which checks permissions
		/// instead of link state.
		/// </summary>
		private IEnumerator LoginCoroutine()
		{
			while (true)
			{
				if (CanDoAuth())
				{
					LogUtils.Log("Starting Login from Coroutine");

					StartLogin(DefaultNotLoggedOn);

					break;
				}

				yield return UnityUtils.WaitHalfSecond;
			}
		}
		
		
		/// <summary>
		/// When logged in, this acts only if a required permission is missing, revoking all
		/// permissions and logging in again. A logged-in user with every permission gets no
		/// callback.
		/// </summary>
		private void StartLogin(Action notLoggedOnCallback)
		{
			LogUtils.Log("StartLogin()");
			
			if (FB.IsInitialized)
			{
				if (FB.IsLoggedIn)
				{
					// Reads the token without a null check, relying on FB.IsLoggedIn to mean a
					// current token exists.
					LogUtils.Log("Account already logged in [CurrentAccessToken=" + AccessToken.CurrentAccessToken.TokenString + "]");

					LogCurrentPermissions();

					if (IsMissingPermissions())
					{
						LogUtils.LogWarning("Permissions missing, clearing all and logging out.");

						ForceRefreshPermissions(OnFacebookAuthError, OnFacebookAuthDeclinedPermissions, OnFacebookAuthLogin, OnFacebookAuthLoginCancelled);
					}
				}
				else
				{
					LogUtils.Log("Account is not logged in.");

					notLoggedOnCallback();
				}
			}
			else
			{
				LogUtils.LogError("FB isn't Initialized, FB.IsInitialized: " + FB.IsInitialized);
			}
		}

		/// <summary>
		/// Appends a comma and a space after each granted permission, trailing one included, e.g.
		/// "permissions: public_profile, user_friends, ".
		/// </summary>
		public static void LogCurrentPermissions()
		{
			if (AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions != null)
			{
				StringBuilder permissionLog = new StringBuilder("permissions: ");

				foreach (string permission in AccessToken.CurrentAccessToken.Permissions)
				{
					permissionLog.Append(permission).Append(',').Append(' ');
				}

				LogUtils.Log(permissionLog.ToString());
			}
			else
			{
				LogUtils.Log("No CurrentAccessToken");
			}
		}
		
		/// <summary>
		/// Returns true at the first required permission absent from the token. With no token or no
		/// permission list it returns false, so a logged-out state does not count as missing.
		/// Example: a token granting only public_profile passes the first check and returns true at
		/// user_friends.
		/// </summary>
		public static bool IsMissingPermissions()
		{
			if (AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions != null)
			{
				foreach (string requiredPermission in RequiredPermissions)
				{
					if (!AccessToken.CurrentAccessToken.Permissions.Contains(requiredPermission))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Sends a DELETE on me/permissions and logs out right after issuing the request. The new
		/// login starts only from the response callback, whatever that result is, so the user is
		/// asked for every permission again with the given handlers.
		/// </summary>
		public static void ForceRefreshPermissions(Action<string> onError, DeclinedPermissionsDelegate onDeclinedPermissions, FacebookDelegate<ILoginResult> onLogin, FacebookDelegate<ILoginResult> onLoginCancelled)
		{
			FB.API("me/permissions", HttpMethod.DELETE, result =>
			{
				LogUtils.LogWarning("Permissions cleared, log back in.");

				FacebookAuthCallback callback = new FacebookAuthCallback(onError, onDeclinedPermissions, onLogin, onLoginCancelled);

				callback.Start();
			});

			FB.LogOut();
		}

		private void OnFacebookAuthError(string error)
		{
			LogUtils.LogError("OnFacebookAuthError() [error=" + error + "]");
			
			// The raw SDK error text is shown under a localized title.
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), error, NotificationStyle.Info);
		}

		private void OnFacebookAuthDeclinedPermissions(ILoginResult result, IEnumerable<string> declinedPermissions)
		{
			DefaultHandleDeclinedPermissions(result, declinedPermissions, OnFacebookAuthError, OnFacebookAuthDeclinedPermissions, OnFacebookAuthLogin, OnFacebookAuthLoginCancelled);
		}

		/// <summary>
		/// Reacts only to a declined user_friends, showing a prompt whose Ok starts a new login
		/// with the same handlers. Other declined permissions are ignored, and each repeated
		/// user_friends entry shows its own prompt.
		/// </summary>
		public static void DefaultHandleDeclinedPermissions(ILoginResult result, IEnumerable<string> declinedPermissions, Action<string> onError, DeclinedPermissionsDelegate onDeclinedPermissions, FacebookDelegate<ILoginResult> onLogin, FacebookDelegate<ILoginResult> onLoginCancelled)
		{
			foreach (string declinedPermission in declinedPermissions)
			{
				if (declinedPermission == "user_friends")
				{
					NotificationBox notificationBox = NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(FacebookFriendsPermissionTitle), LanguageContext.GetScriptLanguageEntry(FacebookFriendsPermissionQuery), NotificationStyle.Attention, NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonCancel, NotificationButtonStyle.DefaultButtonOk);

					notificationBox.ResultEvent += (messageBox, messageBoxResult) =>
					{
						/* If result is Ok */
						
						if (messageBoxResult == NotificationBoxResult.Ok)
						{
							/* Try or retry */
							
							FacebookAuthCallback callback = new FacebookAuthCallback(onError, onDeclinedPermissions, onLogin, onLoginCancelled);

							callback.Start();
						}
					};
				}
			}
		}

		/// <summary>
		/// Reads TokenString unguarded, so a current token must exist. OnLogin is raised before the
		/// link check, so subscribers see the login even when the account is already linked.
		/// </summary>
		private void OnFacebookAuthLogin(ILoginResult result)
		{
			LogUtils.Log("Facebook log in confirmed [CurrentAccessToken=" + AccessToken.CurrentAccessToken.TokenString + "]");

			if (OnLogin != null)
			{
				OnLogin(this, new FacebookLoginEventArgs(result.ResultDictionary));
			}

			// Registration runs only when the current player has no Facebook id.
			if (!IsLinked())
			{
				BeginFacebookRegisterTask(OnRegisterResult, OnRequestFailed);
			}
			else
			{
				LogUtils.Log("Facebook already linked.");
			}
		}
		
		private void OnFacebookAuthLoginCancelled(ILoginResult result)
		{
			LogUtils.LogWarning("OnFacebookAuthLoginFailed() Failed to log in.");
			
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry("facebook_failed"), NotificationStyle.Error);
		}

		/// <summary>
		/// Requires a current access token, since its TokenString is read unguarded. Both handlers
		/// are attached before Execute so that a result raised during execution still reaches them.
		/// </summary>
		public static void BeginFacebookRegisterTask(EventHandler resultEvent, EventHandler failedEvent)
		{
			FacebookMobileRegisterTask registerTask = new FacebookMobileRegisterTask(AccessToken.CurrentAccessToken.TokenString);

			registerTask.RegisterResultEvent += resultEvent;
			registerTask.RequestFailedEvent += failedEvent;

			registerTask.Execute();
		}

		/// <summary>
		/// Returns false only when a current player exists with a null FacebookId. With no current
		/// player it returns true, so StartAuth and OnFacebookAuthLogin then skip registration.
		/// </summary>
		public bool IsLinked()
		{
			Player player = Player.GetCurrentPlayer();

			if (player != null && player.FacebookId == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Expects AccountEventRegisterArgs, and the cast throws for any other EventArgs. A new
		/// player only logs, while an existing player opens the switch account panel filled from
		/// the result.
		/// </summary>
		protected void OnRegisterResult(object sender, EventArgs e)
		{
			AccountEventRegisterArgs args = (AccountEventRegisterArgs) e;

			LogUtils.Log(GetType() + ".OnRegisterResult() thirdPartyEvent.Action = " + args.Action + " [socialType=" + args.SocialType + ", HasExistingPlayer=" + args.HasExistingPlayer + ", IsLinked=" + args.IsLinked + "]");

			if (!args.HasExistingPlayer)
			{
				LiveDebugLog(":OnRegisterResult() New Register");
			}
			else
			{
				UIController uiController = UIController.GetUIController();

				if (uiController != null)
				{
					SwitchAccountPanel panel = uiController.mainHudPanel.switchAccountPanel;

					panel.Init(args.ThirdPartyCode, args.PlayerName, args.PlayerPower, args.HQLevel, args.SocialType);
					
					PlayerEvents.HandlePlayerEvents(events =>
					{
						// Removing before adding keeps a single subscription when several register
						// results arrive.
						events.AccountEvent -= OnAccountEvent;
						events.AccountEvent += OnAccountEvent;
					});

					ActivityManager.Show(panel);
				}
			}
		}

		/// <summary>
		/// Handles only FacebookMobile events. Register and Deregister are accepted without action,
		/// and only ExistingPlayer continues to a third-party action.
		/// </summary>
		protected void OnAccountEvent(object sender, EventArgs e)
		{
			LogUtils.Log("OnAccountEvent()");

			AccountEventArgs args = (AccountEventArgs) e;

			/* For now we're just catching Facebook events */

			if (args.SocialType != SocialType.FacebookMobile)
			{
				return;
			}

			switch (args.AccountEventType)
			{
				case AccountEventType.Register:
					break;
				case AccountEventType.Deregister:
					break;
				case AccountEventType.ExistingPlayer:
					OnAccountExistingPlayerEvent((AccountEventExistingPlayerArgs) e);
					break;
			}
		}
		
		/// <summary>
		/// Virtual so a subclass can replace the third-party step. The task's result comes back
		/// through OnThirdPartyActionResult.
		/// </summary>
		protected virtual void OnAccountExistingPlayerEvent(AccountEventExistingPlayerArgs e)
		{
			BaseLinkAccountComponent.DoThirdPartyActionTask(e, OnThirdPartyActionResult);
		}
		
		protected virtual void OnThirdPartyActionResult(object sender, EventArgs e)
		{
			// Casts to AccountEventRegisterArgs, so other EventArgs throw.
			AccountEventRegisterArgs args = (AccountEventRegisterArgs) e;

			LogUtils.Log("OnThirdPartyActionResult [socialType=" + args.SocialType + ", Action=" + args.Action + "]");

			switch (args.Action)
			{
				// TCP is disabled before the game restarts.
				case ThirdPartyAction.MoveDevice:
					GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler().DisableTcp();
					UnityUtils.RestartGame();
					break;
					
				case ThirdPartyAction.MoveId:
					LiveDebugLog(":OnThirdPartyActionResult() MoveId");
					break;
				
				default:
					LogUtils.LogError("Unhandled action [" + args.Action + "]");
					break;
			}
		}
		
		/// <summary>
		/// Hands failure handling to BaseLinkAccountComponent, passing this object's runtime type.
		/// </summary>
		protected void OnRequestFailed(object sender, EventArgs e)
		{
			BaseLinkAccountComponent.OnRequestFailed(GetType(), sender, e);
		}
		
		/// <summary>
		/// Nulling the static event drops every subscriber, including those added for other
		/// instances. The AccountEvent handler added in OnRegisterResult is removed as well.
		/// </summary>
		public void OnDestroy()
		{
			/* Remove OnLogin subscribers */

			OnLogin = null;

			PlayerEvents.HandlePlayerEvents(events =>
			{
				events.AccountEvent -= OnAccountEvent;
			});
		}

		/// <summary>
		/// Calls to these methods are compiled only where VERBOSE_LOGS is defined at the call site.
		/// The define at the top of this file covers the calls made here.
		/// </summary>
		[Conditional("VERBOSE_LOGS")]
		protected void LiveDebugLog(string log)
		{
			LogUtils.Log(Name + ":" + log);
		}

		[Conditional("VERBOSE_LOGS")]
		protected void LiveDebugLog(string log, object arg)
		{
			LogUtils.Log(Name + ":" + string.Format(log, arg));
		}

		/// <summary>
		/// Uses the runtime type name, so subclass logs show their own class.
		/// </summary>
		private string Name
		{
			get { return GetType().Name; }
		}
	}
}
