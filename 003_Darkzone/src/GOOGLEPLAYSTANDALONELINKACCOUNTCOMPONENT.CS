using BelsaNex.ONE;
using UnityEngine;
using Social = UnityEngine.Social;
using Game.Task;
using Game;
using GooglePlayGames;
using MeltaTro.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;

public class GooglePlayStandaloneLinkAccountComponent : GooglePlayBaseLinkAccountComponent
{
	string thirdPartyCode;

	public GooglePlayStandaloneLinkAccountComponent () : base()
	{
	}

	public override SocialType SocialType {
		get { return SocialType.GooglePlayStandalone; }
	}

	public void Awake ()
	{
		// Make sure that no one who can't link has access
		Destroy (gameObject);
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		GameSession currentSession = GameSession.GetCurrentSession ();
		if (currentSession != null) {
			currentSession.NetworkEventHandler.NetworkEvents += OnNetworkEvent;
		}
	}

	private void OnDisable ()
	{
		GameSession currentSession = GameSession.GetCurrentSession ();
		if (currentSession != null) {
			currentSession.NetworkEventHandler.NetworkEvents -= OnNetworkEvent;
		}
	}

	public override void Link ()
	{
		ThirdPartyCodeTask task = new ThirdPartyCodeTask(SocialType);
		task.CodeResultEvent += OnGooglePlayCodeResult;
		task.RequestFailedEvent += OnRequestFailed;
		task.Execute();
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
	
	private void OnNetworkEvent (object sender, System.EventArgs e)
	{
		NetworkPlayerThirdPartyEvent playerThirdPartyEvent = e as NetworkPlayerThirdPartyEvent;
		if (playerThirdPartyEvent != null && playerThirdPartyEvent.code == thirdPartyCode) {
			GooglePlayStandaloneRegisterTask task = new GooglePlayStandaloneRegisterTask (thirdPartyCode);
			task.RegisterResultEvent += OnRegisterResult;
			task.RequestFailedEvent += OnRequestFailed;
			task.Execute ();
		}
	}

	private void OnGooglePlayCodeResult (object sender, System.EventArgs e)
	{
		AccountEventThirdPartyCodeArgs result = (AccountEventThirdPartyCodeArgs)e;
		thirdPartyCode = result.ThirdPartyCode;
		Application.OpenURL (result.GoogleUrl);
	}

	protected override void OnDeregisterResult (object sender, System.EventArgs e)
	{
		Player player = Player.GetCurrentPlayer();
		player.GooglePlayId = null;
		UpdateLinkedUI ();
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry (success), LanguageContext.GetScriptLanguageEntry (googleSignInDisconnected), NotificationStyle.Success);
		SetEnabled (true);
	}
}
