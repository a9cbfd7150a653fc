using BelsaNex.ONE;
using System.Collections.Generic;
using UnityEngine;
using Game.Task;
using Game;
using Scripts.Facebook;
using MeltaTro.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using Facebook.Unity;

public class FacebookMobileLinkAccountComponent : FacebookBaseLinkAccountComponent
{

	public FacebookMobileLinkAccountComponent () : base()
	{
	}

	public override SocialType SocialType {
		get { return SocialType.FacebookMobile; }
	}

	public void Awake ()
	{
		gameObject.SetActive (true);
		PlayerEvents.HandlePlayerEvents(events => {
			events.AccountEvent += OnAccountEvent;
		});
	}

	public override void Link()
	{
		LogUtils.Log("FacebookMobileLinkAccountComponent.Link()");
		if (!FB.IsInitialized) {
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry(FacebookNotInitialized), NotificationStyle.Error);
		} else {
			FacebookAuthCallback callback = new FacebookAuthCallback (OnFacebookAuthError, OnFacebookAuthDeclinedPermissions, OnFacebookAuthLogin, OnFacebookAuthLoginCancelled);
			callback.Start ();
			base.Link ();
		}
	}

	public override void Unlink()
	{
		LogUtils.Log("FacebookMobileLinkAccountComponent Unlink call");
		if (!FB.IsInitialized) {
			NotificationBox.Show (LanguageContext.GetScriptLanguageEntry ("error_text"), LanguageContext.GetScriptLanguageEntry (FacebookNotInitialized), NotificationStyle.Error);
		} else {
			base.Unlink ();
		}
	}

	private void OnFacebookAuthError (string error)
	{
		LogUtils.LogError ("FacebookMobileLinkAccountComponent.OnFacebookAuthError() [error=" + error + "]");
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry ("error_text"), error, NotificationStyle.Info);
		SetEnabled (true);
	}

	private void OnFacebookAuthDeclinedPermissions (ILoginResult result, IEnumerable<string> declinedPermissions)
	{
		FacebookAuth.DefaultHandleDeclinedPermissions (result, declinedPermissions, OnFacebookAuthError, OnFacebookAuthDeclinedPermissions, OnFacebookAuthLogin, OnFacebookAuthLoginCancelled);
	}

	private void OnFacebookAuthLogin (ILoginResult result)
	{
		FacebookAuth.BeginFacebookRegisterTask(OnRegisterResult, OnRequestFailed);
	}

	private void OnFacebookAuthLoginCancelled (ILoginResult result)
	{
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry ("error_text"), LanguageContext.GetScriptLanguageEntry (FacebookFailed), NotificationStyle.Error);
		SetEnabled (true);
	}

	protected override void OnAccountConnected ()
	{
		UpdateLinkedUI ();
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry (success), LanguageContext.GetScriptLanguageEntry (FacebookConnected), NotificationStyle.Success);
		SetEnabled (true);
	}

	protected override void OnDeregisterResult (object sender, System.EventArgs e)
	{
		Player player = Player.GetCurrentPlayer ();
		player.FacebookId = null;
		FB.LogOut ();
		UpdateLinkedUI ();
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry (success), LanguageContext.GetScriptLanguageEntry (FacebookDisconnected), NotificationStyle.Success);
		SetEnabled (true);
	}

	public override bool IsLinked ()
	{
		Player player = Player.GetCurrentPlayer ();
		LogUtils.Log ("FacebookLinkAccountComponent.IsLinked() [FacebookId=" + player.FacebookId + "]");
		if (player.FacebookId == null) {
			return false;
		}
		return true;
	}

	public void OnDestroy(){
		PlayerEvents.HandlePlayerEvents (events => {
			events.AccountEvent -= OnAccountEvent;
		});
	}
}
