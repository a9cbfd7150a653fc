using BelsaNex.ONE;
using UnityEngine;
using Social = UnityEngine.Social;
using Game.Task;
using Game;
using GooglePlayGames;
using MeltaTro.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;

public class GooglePlayMobileLinkAccountComponent : GooglePlayBaseLinkAccountComponent
{

	public GooglePlayMobileLinkAccountComponent () : base()
	{
	}

	public override SocialType SocialType {
		get { return SocialType.GooglePlayMobile; }
	}

	public void Awake ()
	{
		gameObject.SetActive (true);
	}

	public override void Link ()
	{
		LogUtils.Log ("Called: GooglePlayLinkAccountComponent -> Link");
		SetEnabled (false);
		Social.localUser.Authenticate(OnAuthCallback);
		base.Link ();
	}

	public override bool IsLinked ()
	{
		Player player = Player.GetCurrentPlayer ();
		if (player.GooglePlayId == null) {
			return false;
		}
		return true;
	}

	public void OnAuthCallback (bool success)
	{
		LogUtils.Log ("GooglePlayLinkAccountComponent.OnAuthCallback() [success=" + success + "]");
		if (!success) {
			SetEnabled (true);
			NotificationBox.Show (LanguageContext.GetScriptLanguageEntry (googleSignIn), LanguageContext.GetScriptLanguageEntry (googleSignInFailed), NotificationStyle.Info);
		} else {
			GooglePlayGames.PlayGamesPlatform.Instance.GetAnotherServerAuthCode (true, OnGetServerAuthCodeCallback);
		}
	}

	public void OnGetServerAuthCodeCallback (string authCode)
	{
		LogUtils.Log ("GooglePlayLinkAccountComponent.OnGetServerAuthCodeCallback() [hasAuthCode=" + !string.IsNullOrEmpty (authCode) + "]");
		GooglePlayMobileRegisterTask task = new GooglePlayMobileRegisterTask (authCode);
		task.RegisterResultEvent += OnRegisterResult;
		task.Execute ();
	}

	protected override void OnAccountConnected ()
	{
		UpdateLinkedUI ();
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry (success), LanguageContext.GetScriptLanguageEntry (googleSignInConnected), NotificationStyle.Success);
		SetEnabled (true);
	}

	public void OnGooglePlayExistingCharacterEvent(string thirdPartyCode, ThirdPartyAction action)
	{
		ThirdPartyActionTask task = new ThirdPartyActionTask(SocialType, thirdPartyCode, action);
		task.ActionResultEvent += OnThirdPartyActionResult;
		task.Execute();
	}

	protected override void OnDeregisterResult (object sender, System.EventArgs e)
	{
		Player player = Player.GetCurrentPlayer ();
		player.GooglePlayId = null;
		UpdateLinkedUI ();
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry (success), LanguageContext.GetScriptLanguageEntry (googleSignInDisconnected), NotificationStyle.Success);
		SetEnabled (true);
	}
}
