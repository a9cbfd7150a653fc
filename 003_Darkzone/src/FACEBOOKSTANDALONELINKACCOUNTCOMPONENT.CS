using BelsaNex.ONE;
using Game.Task;
using UnityEngine;
using MeltaTro.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;


public class FacebookStandaloneLinkAccountComponent : FacebookBaseLinkAccountComponent
{

	public FacebookStandaloneLinkAccountComponent () : base()
	{
	}

	public override SocialType SocialType {
		get { return SocialType.FacebookStandalone; }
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
		task.CodeResultEvent += OnFacebookCodeResult;
		task.RequestFailedEvent += OnRequestFailed;
		task.Execute();
		base.Link ();
	}

	private void OnFacebookCodeResult (object sender, System.EventArgs e)
	{
		AccountEventThirdPartyCodeArgs result = (AccountEventThirdPartyCodeArgs)e;
		thirdPartyCode = result.ThirdPartyCode;
		Application.OpenURL (result.FacebookUrl);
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
		UpdateLinkedUI ();
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry (success), LanguageContext.GetScriptLanguageEntry (FacebookDisconnected), NotificationStyle.Success);
		SetEnabled (true);
	}

	public void OnFacebookExistingCharacterLink (string thirdPartyCode, ThirdPartyAction action)
	{
		ThirdPartyActionTask task = new ThirdPartyActionTask(SocialType, thirdPartyCode, action);
		task.ActionResultEvent += OnThirdPartyActionResult;
		task.Execute();
	}

	private void OnNetworkEvent (object sender, System.EventArgs e)
	{
		NetworkPlayerThirdPartyEvent playerThirdPartyEvent = e as NetworkPlayerThirdPartyEvent;
		if (playerThirdPartyEvent != null && playerThirdPartyEvent.code == thirdPartyCode) {
			FacebookStandaloneRegisterTask task = new FacebookStandaloneRegisterTask (thirdPartyCode);
			task.RegisterResultEvent += OnRegisterResult;
			task.RequestFailedEvent += OnRequestFailed;
			task.Execute ();
		}
	}

	public override bool IsLinked ()
	{
		Player player = Player.GetCurrentPlayer ();
		if (player.FacebookId == null) {
			return false;
		}
		return true;
	}

}
