/*
 * Links and unlinks the player account with Steam. Link and Unlink first check
 * SteamManager.Initialized and show an error notification instead of continuing when it is false.
 * Link starts steamAuth with callbacks for not-logged-on, register result and auth failure, then
 * defers to the base Link. Each of these outcomes ends with SetEnabled(true). Deregistering clears
 * the player's SteamId, the field IsLinked reads. OnSteamExistingCharacterLink sends the account
 * choice made in SwitchAccountPanel to the server.
 */
using BelsaNex.ONE;
using System;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;

public class SteamLinkAccountComponent : BaseLinkAccountComponent
{
    /// <summary>
    /// Passed to ThirdPartyActionTask, so existing-character requests are tagged as Steam.
    /// </summary>
    public override SocialType SocialType { get { return SocialType.Steam; } }

    public SteamAuth steamAuth;

    [Translate("Steam was not initalized - please try again later", false)]
    public const string NotInitializedTag = "steam_not_initialized";

    [Translate("Your game account is now connected to Steam!", false)]
    public const string ConnectedTag = "steam_connected";

    [Translate("Your game account has now been disconnected from Steam!", false)]
    public const string DisconnectedTag = "steam_disconnected";

    [Translate("We found an existing account called {0}, would you like to use the account we found or linked your new one instead?", false)]
    public const string ExistingAccountTag = "steam_existing_account";

    public override string RegisterTypeText { get { return "steam_id"; } }

    public void Awake()
    {
        Destroy(gameObject);
    }

    public override void Link()
    {
        LogUtils.Log("Link");

        // Returning here also skips base.Link, so nothing further runs without Steam.
        if (!SteamManager.Initialized)
        {
            MeltaTro.UI.NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"),
                                         LanguageContext.GetScriptLanguageEntry(NotInitializedTag),
                                         MeltaTro.UI.NotificationStyle.Error);
            return;
        }
			
        // The fourth callback is an empty lambda, so that outcome triggers no action here;
        // StartAuth is called before base.Link.
        steamAuth.StartAuth(NotLoggedOn, OnRegisterResult, AuthFailedCallback, () => { });

        base.Link();
    }

    public override void Unlink()
    {
        LogUtils.Log("Unlink call");

        if (!SteamManager.Initialized)
        {
            MeltaTro.UI.NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"),
                LanguageContext.GetScriptLanguageEntry(NotInitializedTag),
                MeltaTro.UI.NotificationStyle.Error);
            // The same guard as Link: base.Unlink is not reached without Steam.
            return;
        }

        base.Unlink();
    }

    private void NotLoggedOn()
    {
        MeltaTro.UI.NotificationBox.Show(
            LanguageContext.GetScriptLanguageEntry("error_text"),
            LanguageContext.GetScriptLanguageEntry("steam_failed"),
            MeltaTro.UI.NotificationStyle.Error);
        // Restores the component with SetEnabled(true) after the not-logged-on error.
        SetEnabled(true);
    }

    private void AuthFailedCallback(System.Object sender, EventArgs e)
    {
        // The direct cast throws InvalidCastException if the event args are not a SteamAuthEvent.
        SteamAuthEvent evArgs = (SteamAuthEvent)e;

        LogUtils.Log("AuthFailedCallback");

        MeltaTro.UI.NotificationBox.Show(
            LanguageContext.GetScriptLanguageEntry("error_text"),
            LanguageContext.GetScriptLanguageEntry("error_text") + " " + evArgs.Result,
            MeltaTro.UI.NotificationStyle.Info);
        SetEnabled(true);
    }
		
    protected override void OnAccountConnected()
    {
        UpdateLinkedUI();
        MeltaTro.UI.NotificationBox.Show(
            LanguageContext.GetScriptLanguageEntry(success),
            LanguageContext.GetScriptLanguageEntry(ConnectedTag),
            MeltaTro.UI.NotificationStyle.Success);
        SetEnabled(true);
    }

    protected override void OnDeregisterResult(System.Object sender, EventArgs e)
    {
        LogUtils.Log("OnSteamDeregisterResult");

        Player player = Player.GetCurrentPlayer();
        // IsLinked reads this field, so from here on it reports the account as unlinked.
        player.SteamId = null;
        UpdateLinkedUI();
        MeltaTro.UI.NotificationBox.Show(
            LanguageContext.GetScriptLanguageEntry(success),
            LanguageContext.GetScriptLanguageEntry(DisconnectedTag),
            MeltaTro.UI.NotificationStyle.Success);
        SetEnabled(true);
    }

    public void OnSteamExistingCharacterLink(string thirdPartyCode, ThirdPartyAction action)
    {
        LogUtils.Log("OnSteamExistingCharacterLink [action = " + action + "]");

        Game.Task.ThirdPartyActionTask task = new Game.Task.ThirdPartyActionTask(SocialType, thirdPartyCode, action);

        // The handlers are subscribed only when Execute returns true; request failures go to the
        // static SteamAuth.OnRequestFailed.
        if (task.Execute())
        {
            task.ActionResultEvent += OnThirdPartyActionResult;
            task.RequestFailedEvent += SteamAuth.OnRequestFailed;
        }
        else
        {
            LogUtils.LogError("Failed Steam account action task");
        }
    }

    public override bool IsLinked()
    {
        Player player = Player.GetCurrentPlayer();

        LogUtils.Log("IsLinked [SteamID = " + player.SteamId + "]");

        // Any non-null SteamId counts as linked, including an empty string.
        return (player.SteamId != null) ? true : false;	
    }
}
