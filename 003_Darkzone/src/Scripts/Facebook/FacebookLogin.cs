/*
 * Runs a Facebook login and tracks its progress in a LoginState. Start sets LoggingIn and
 * initializes the SDK if needed, then sets the Graph API version and activates the app. It either
 * refreshes a valid existing session or passes the callbacks to a FacebookAuthCallback for a fresh
 * login. The caller's callbacks are wrapped so each one also records Complete or Failed.
 */
using System;
using Facebook.Unity;
using UnityEngine;

namespace Scripts.Facebook
{
	public class FacebookLogin
	{
		public enum LoginState
		{
			NotStarted,
			LoggingIn,
			Complete,
			Failed,
		}
		
		private readonly Action<string> onError;
		private readonly DeclinedPermissionsDelegate onDeclinedPermissions;
		private readonly FacebookDelegate<ILoginResult> onLogin;
		private readonly FacebookDelegate<ILoginResult> onLoginCancelled;
		private LoginState state;
	
		public FacebookLogin(Action<string> onError, DeclinedPermissionsDelegate onDeclinedPermissions, FacebookDelegate<ILoginResult> onLogin, FacebookDelegate<ILoginResult> onLoginCancelled)
		{
			this.state = LoginState.NotStarted;
			// Each wrapper calls the caller's delegate only when it is non-null and sets the state
			// afterwards, so a delegate reading State still sees the previous value.
			this.onError = (error) => {
				if(onError != null) onError(error);
				this.state = LoginState.Failed;
			};
			this.onDeclinedPermissions = (result, declinedPerms) =>
			{
				if(onDeclinedPermissions != null) onDeclinedPermissions(result, declinedPerms);
				this.state = LoginState.Failed;
			};
			this.onLogin = (result) =>
			{
				if(onLogin != null) onLogin(result);
				this.state = LoginState.Complete;
			};
			this.onLoginCancelled = (result) =>
			{
				if(onLoginCancelled != null) onLoginCancelled(result);
				this.state = LoginState.Failed;
			};
		}

		public LoginState State {
			get { return this.state; }
		}

		public void Start(){
			this.state = LoginState.LoggingIn;
			// If the SDK is already initialized, the completion step runs at once; otherwise
			// FB.Init calls it back later.
			if(FB.IsInitialized) {
				this.OnFacebookInitComplete();
			} else {
				LogUtils.Log("Starting FB.Init()");
				FB.Init(OnFacebookInitComplete);
			}
		}

		private void OnFacebookInitComplete(){
			FB.GraphApiVersion = GameBuildInfo.facebookGraphVersion;
			FB.ActivateApp();
			LogUtils.Log ("Facebook Init Complete [" + FB.GraphApiVersion+ "]");
			TryLogin();
		}

		private void TryLogin(){
			if(FB.IsLoggedIn){
				// An existing session is reused only if the current token has a non-empty user id
				// and FacebookAuth reports no missing permissions; any other case starts a fresh
				// login.
				if (AccessToken.CurrentAccessToken == null ||
					AccessToken.CurrentAccessToken.UserId == null ||
					string.IsNullOrEmpty(AccessToken.CurrentAccessToken.UserId) ||
					FacebookAuth.IsMissingPermissions()) {
					LogUtils.LogWarning("Issue detected, retrying login");
					DoLogin();
				} else {
					LogUtils.Log("Already logged in");
					FB.Mobile.RefreshCurrentAccessToken(HandleRefresh);
				}
			} else {
				DoLogin();
			}
		}

		private void HandleRefresh(IAccessTokenRefreshResult refreshResult) {
			// A refresh error falls back to a full login instead of ending in Failed.
			if(!string.IsNullOrEmpty(refreshResult.Error)){
				LogUtils.LogError("Refresh failed trying a new login");
				DoLogin();
			}else{
				this.CompleteLogin();
			}
		}

		private void CompleteLogin(){
			// onLogin is the constructor's wrapper, so it also sets Complete; it gets null because
			// the refresh path has no ILoginResult.
			if (this.onLogin != null)
				this.onLogin (null);
			this.state = LoginState.Complete;
		}

		private void DoLogin(){
			LogUtils.Log("Starting Facebook Login");
			// The wrapped delegates are passed on, so results reported by FacebookAuthCallback
			// update this object's State.
			FacebookAuthCallback authCallback = new FacebookAuthCallback (this.onError, this.onDeclinedPermissions, this.onLogin, this.onLoginCancelled);
			authCallback.Start();
		}
	}
}
