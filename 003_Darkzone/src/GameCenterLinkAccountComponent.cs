/*
 * Implements the Game Center entry of an account-linking screen. Here Link never signs in: it only
 * shows an info notice saying Game Center is unavailable. The connect and disconnect result
 * handlers refresh the linked UI, show a success notice and call SetEnabled(true); the disconnect
 * handler first clears the player's GameCenterId. The string constants are localization keys, and
 * each carries its default text in a Translate attribute. The existing-account choice is passed on
 * to a third-party action task.
 */
using BelsaNex.ONE;
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.UI;

public class GameCenterLinkAccountComponent : BaseLinkAccountComponent {
    [Translate("Game Center", false)]
    public const string gameCenter = "game_center";

    [Translate("Game Center is not available on this platform.", false)]
    public const string gameCenterNotAvailableOnPlatform = "game_center_not_available_on_platform";

    [Translate("Game Center login failed. Please try again.", false)]
    public const string gameCenterInFailed = "game_center_failed";

    [Translate("Your game account is now connected to Game Center!", false)]
    public const string gameCenterConnected = "game_center_connected";

    [Translate("Your game account has now been disconnected from Game Center!", false)]
    public const string gameCenterDisconnected = "game_center_disconnected";

    /// <summary>
    /// The {0} placeholder is meant to receive the name of the existing account that was found.
    /// </summary>
    [Translate("We found an existing account called {0}, would you like to use the account we found or linked your new one instead?", false)]
    public const string gameCenterExistingAccount = "game_center_existing_account";

    [Translate("Switch", false)]
    public const string gameCenterPrevious = "game_center_previous";

    [Translate("Link Current", false)]
    public const string gameCenterCurrent = "game_center_current";

    public override SocialType SocialType => SocialType.GameCenter;

    public override string RegisterTypeText => "gamecenter_id";

    public void Awake() {
        // Deactivates its own game object on wake, so the component stays hidden until other code
        // activates it.
        gameObject.SetActive(false);
    }

    public override void Link() {
        LogUtils.Log($"Called: {nameof(GameCenterLinkAccountComponent)} -> {nameof(Link)}");
        NotificationBox.Show(
                LanguageContext.GetScriptLanguageEntry(gameCenter),
                LanguageContext.GetScriptLanguageEntry(gameCenterNotAvailableOnPlatform),
                NotificationStyle.Info
                );
        // No login is attempted, so the control is re-enabled straight after the notice.
        SetEnabled(true);
    }

    protected override void OnDeregisterResult(object sender, EventArgs e) {
        Player player = Player.GetCurrentPlayer();
        // Clearing the id before UpdateLinkedUI lets the refreshed UI see IsLinked as false.
        player.GameCenterId = null;
        UpdateLinkedUI();
        NotificationBox.Show(
                LanguageContext.GetScriptLanguageEntry(success),
                LanguageContext.GetScriptLanguageEntry(gameCenterDisconnected),
                NotificationStyle.Success
        );
        SetEnabled(true);
    }

    /// <summary>
    /// Only a null GameCenterId counts as unlinked, so an empty string still counts as linked.
    /// </summary>
    public override bool IsLinked() {
        Player player = Player.GetCurrentPlayer();

        if (player.GameCenterId == null) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// These Game Center callbacks have empty bodies, so authentication and signature results
    /// change nothing here.
    /// </summary>
    private void OnGameCenterPlayerAuthenticated() {
    }

    private void OnGameCenterPlayerFailedToAuthenticate(string error) {
    }

    private void OnGameCenterGenerateIdentityVerificationSignatureSucceeded(Dictionary<string, string> result) {
    }
    protected override void OnAccountConnected() {
        UpdateLinkedUI();
        NotificationBox.Show(
                LanguageContext.GetScriptLanguageEntry(success),
                LanguageContext.GetScriptLanguageEntry(gameCenterConnected),
                NotificationStyle.Success
        );
        SetEnabled(true);
    }

    public void OnGameCenterExistingCharacterEvent(string thirdPartyCode, ThirdPartyAction action) {
        // A new task is built for each call, and the handler is subscribed before Execute so the
        // result event is not missed.
        Game.Task.ThirdPartyActionTask t = new Game.Task.ThirdPartyActionTask(SocialType, thirdPartyCode, action);
        t.ActionResultEvent += OnThirdPartyActionResult;
        t.Execute();
    }



    private void OnGameCenterGenerateIdentityVerificationSignatureFailed(string error) {
    }
}
