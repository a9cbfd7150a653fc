using BelsaNex.ONE;
using UnityEngine;
using Game.Task;
using MeltaTro.Data;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class LoginWithAmazonLinkAccountComponent : BaseLinkAccountComponent
{
	[Translate("Your game account is now connected to Amazon!")]
	public const string amazonConnected = "amazon_connected";
	[Translate("Your game account has now been disconnected from Amazon!")]
	public const string amazonDisconnected = "amazon_disconnected";
	[Translate("Amazon link wasn't successful: {0}")]
	public const string amazonFailed = "amazon_failed";
	[Translate("Amazon link login process was cancelled.")]
	public const string amazonCancelled = "amazon_cancelled";

    public override SocialType SocialType
    {
		get { return SocialType.Amazon; }
    }
    
    public override string RegisterTypeText
    {
		get { return "amazon_id"; }
    }

	public void Awake ()
	{
		// Make sure that no one who can't link has access
		Destroy (gameObject);
	}

	public override void Link()
	{
		LogUtils.Log("LoginWithAmazonLinkAccountComponent.Link()");
		LoginWithAmazonAuthManager.Authorize();
		base.Link ();
	}

	private void OnLoginCancel ()
	{
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry ("error_text"), LanguageContext.GetScriptLanguageEntry (amazonCancelled), NotificationStyle.Error);
		SetEnabled (true);
	}

	private void OnLoginFailure (string error)
	{
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry ("error_text"), string.Format (LanguageContext.GetScriptLanguageEntry (amazonFailed), error), NotificationStyle.Error);
		SetEnabled (true);
	}

	private void OnLoginSuccess ()
	{
		LoginWithAmazonAuthManager.GetToken ();
	}

	private void OnGetTokenSuccess (string token)
	{
		LoginWithAmazonRegisterTask task = new LoginWithAmazonRegisterTask (token);
		task.RegisterResultEvent += OnRegisterResult;
		task.RequestFailedEvent += OnRequestFailed;
		task.Execute ();
	}

	private void OnGetTokenCancel ()
	{
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry ("error_text"), LanguageContext.GetScriptLanguageEntry (amazonCancelled), NotificationStyle.Error);
		SetEnabled (true);
	}

	private void OnGetTokenFailure (string error)
	{
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry ("error_text"), string.Format (LanguageContext.GetScriptLanguageEntry (amazonFailed), error), NotificationStyle.Error);
		SetEnabled (true);
	}

	protected override void OnAccountConnected ()
	{
		UpdateLinkedUI();
		NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(success), LanguageContext.GetScriptLanguageEntry(amazonConnected), NotificationStyle.Success);
		SetEnabled (true);
	}

	protected override void OnDeregisterResult (object sender, System.EventArgs e)
	{
		Player player = Player.GetCurrentPlayer();
		player.AmazonId = null;
		UpdateLinkedUI();
		NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(success), LanguageContext.GetScriptLanguageEntry(amazonDisconnected), NotificationStyle.Success);
		SetEnabled(true);
    }

	public override bool IsLinked ()
	{
		Player player = Player.GetCurrentPlayer();
		LogUtils.Log("LoginWithAmazonLinkAccountComponent.IsLinked() [AmazonId=" + player.AmazonId + "]");
		if(player.AmazonId == null)
		{
			return false;
		}
		return true;
	}

	public void OnDestroy()
	{
	}
}
