/*
 * Turns network kicks, server shutdowns and desyncs into a single blocking notification box whose
 * button leads back into the game. blockingMessageBox holds the box on screen: each event handler
 * returns early while it is set, so only the first problem is shown, and each result handler
 * clears it before acting. Most results call ReloadGame, which either reloads the loading flow in
 * place or restarts the app. Support errors can open a support panel first and reload once it
 * closes. Dispose only sets a flag that stops later reloads.
 */
using System;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Scene;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.UI;
using UnityEngine;
// ReSharper disable ClassNeverInstantiated.Global
// ReSharper disable RedundantNameQualifier

public class UnityNetworkStateHandler : AbstractNetworkStateHandler {
    /// <summary>
    /// Non-null from the moment a box is shown until that box's result handler runs.
    /// </summary>
    private AbstractNotificationBox blockingMessageBox;
    /// <summary>
    /// Localization keys used by OnDesync; the {0} in each text is filled with the formatted time
    /// remaining.
    /// </summary>
    [Translate("You are suspended for: {0}", true)]
    public const string suspendedDurationTag = "suspended_duration_message";
    [Translate("You are in maintenance for: {0}", true)]
    public const string maintenanceDurationTag = "player_maintenance_duration_message";

    public UnityNetworkStateHandler(IGameManager gameManager) : base(gameManager)
    {
    }

    /// <summary>
    /// Like OnShutdown, this offers only a reconnect button, whose result reloads through
    /// OnMessageResult; the two differ only in texts and box style.
    /// </summary>
    protected override void OnKick() {
        if (blockingMessageBox != null)
            return;

        string messageTitle = LanguageContext.GetScriptLanguageEntry(InitLanguageDefines.KickMessageTitleTag);
        string messageText = LanguageContext.GetScriptLanguageEntry(InitLanguageDefines.KickMessageTag);

        NotificationBox messageBox = NotificationBox.Show(messageTitle, messageText, NotificationStyle.Error, new NotificationButtonStyle(InitLanguageDefines.ReconnectTag));
        messageBox.ResultEvent += OnMessageResult;
        blockingMessageBox = messageBox;
    }

    protected override void OnShutdown()
    {
        if (blockingMessageBox != null)
            return;

        string messageTitle = LanguageContext.GetScriptLanguageEntry(InitLanguageDefines.MaintenanceTitleTag);
        string messageText = LanguageContext.GetScriptLanguageEntry(InitLanguageDefines.MaintenanceMessageTag);

        NotificationBox messageBox = NotificationBox.Show(messageTitle, messageText, NotificationStyle.Attention, new NotificationButtonStyle(InitLanguageDefines.ReconnectTag));
        messageBox.ResultEvent += OnMessageResult;
        blockingMessageBox = messageBox;
    }

    /// <summary>
    /// The text is the error's description, except for march errors and errors without a
    /// description, which get the generic desync message. The error also picks the button and
    /// result handler. Version leads to an OK button that opens an external page and reloads.
    /// Maintenance suspension and support errors lead to OnSupportResult. Every other error
    /// reconnects. The two maintenance errors are matched before IsSupportError is asked.
    /// </summary>
    protected override void OnDesync(Error error, int secondsRemaining = 0) {

       if (blockingMessageBox != null) {
            return;
        }

        LogDesyncError(error);

        String messageTitle = LanguageContext.GetScriptLanguageEntry(InitLanguageDefines.ReconnectTag);
        String messageText = !ErrorUtils.IsMarchError(error)
                   ? ErrorDescriptions.Instance.Get(error)
                   : null;

        if(messageText == null) {
            messageText = LanguageContext.GetScriptLanguageEntry(InitLanguageDefines.DesyncMessageTag);
        }

        NotificationBox messageBox = null;

        if (error == Error.Version) {
            messageBox = NotificationBox.Show(messageTitle, messageText, NotificationStyle.Attention, NotificationButtonStyle.DefaultButtonOk);
            messageBox.ResultEvent += OnVersionMismatchResult;
        }
        else if (error == Error.MaintenanceSuspended) {
            // Only a positive time left is shown. For example, 3600 appends a new line with the
            // suspended text, its {0} filled by GetTimeDurationText(3600).
            if(secondsRemaining > 0) {
                messageText += "\n" + MeltaTro.Utils.StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(suspendedDurationTag), TimeUtils.GetTimeDurationText(secondsRemaining));
            }
            messageBox = NotificationBox.Show(messageTitle, messageText, NotificationStyle.Error, new NotificationButtonStyle(InitLanguageDefines.OpenSupportTag));
            messageBox.ResultEvent += OnSupportResult;
        }
        else if(error == Error.MaintenancePlayerError) {
            if(secondsRemaining > 0) {
                messageText += "\n" + MeltaTro.Utils.StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(maintenanceDurationTag), TimeUtils.GetTimeDurationText(secondsRemaining));
            }

            messageBox = NotificationBox.Show(messageTitle, messageText, NotificationStyle.Error, new NotificationButtonStyle(InitLanguageDefines.ReconnectTag));
            messageBox.ResultEvent += OnMessageResult;
        }
        else if (ErrorUtils.IsSupportError(error)) {
            messageBox = NotificationBox.Show(messageTitle, messageText, NotificationStyle.Error, new NotificationButtonStyle(InitLanguageDefines.OpenSupportTag));
            messageBox.ResultEvent += OnSupportResult;
        }
        else {
            messageBox = NotificationBox.Show(messageTitle, messageText, NotificationStyle.Error, new NotificationButtonStyle(InitLanguageDefines.ReconnectTag));
            messageBox.ResultEvent += OnMessageResult;
        }

        blockingMessageBox = messageBox;
    }

    /// <summary>
    /// Adds the player's unique id to the log when the session has a player.
    /// </summary>
    private void LogDesyncError(Error error) {
        IPlayer player = GameClient.GetManager().GetGameSession().GetPlayer();
        if (player != null) {
            LogUtils.LogError("User Desynced: " + error + " player: " + player.GetUniqueId());
        } else {
            LogUtils.LogError("User Desynced: " + error);
        }
    }

    /// <summary>
    /// The tertiary button clears blockingMessageBox and reloads at once.
    /// </summary>
    private void OnSupportResult(AbstractNotificationBox messageBox, NotificationBoxResult result) {
        if(result == NotificationBoxResult.TertiaryButton) {
            blockingMessageBox = null;
            ReloadGame();
            return;
        }

        // Any other button tries to show the support panel, and the reload then waits until that
        // panel's activity ends.
        blockingMessageBox = null;

        GameSceneManager sceneManager = GameManager.GetSceneManagerHelper();
        IScene scene = sceneManager.GetScene();
        SceneState state = scene.GetState();
        // While loading, the scene is cast to LoadingScene and a new panel is built on its UI
        // canvas from supportPrefab. In the game scene, the HUD's existing panel is reused. When
        // neither is possible, execution falls through to an immediate reload.
        if (state == SceneState.Loading) {
            MeltaTro.Scene.LoadingScene loadingScene = (MeltaTro.Scene.LoadingScene) scene;
            if(loadingScene.supportPrefab != null) {
                Canvas canvas = loadingScene.GetUiCanvas();
                SupportPanel sp = UnityUtils.Instantiate(loadingScene.supportPrefab, canvas.gameObject);
                sp.Init();
                Activity activity = ActivityManager.NewActivity(sp);
                activity.ActivityEnded += OnSupportWindowClosed;
                return;
            }
        }else if(state == SceneState.Game) {
            UIController controller = UIController.GetUIController();
            if(controller != null) {
                SupportPanel supportPanel = controller.mainHudPanel.supportPanel;
                supportPanel.Init();
                Activity activity = ActivityManager.NewActivity(supportPanel);
                activity.ActivityEnded += OnSupportWindowClosed;
                return;
            }
        }

        ReloadGame();
    }

    private void OnSupportWindowClosed() {
        // use ends support 'conversation'
        ReloadGame();
    }


    /// <summary>
    /// Whatever button is pressed, this opens the external page and then reloads.
    /// </summary>
    private void OnVersionMismatchResult(AbstractNotificationBox messageBox, NotificationBoxResult result) {
        blockingMessageBox = null;
        Application.OpenURL("market://details?id=com.example.app");
        ReloadGame();
    }

    private void OnMessageResult(AbstractNotificationBox messageBox, NotificationBoxResult result) {
        blockingMessageBox = null;
        ReloadGame();
    }

    /// <summary>
    /// Called from the result handlers and when the support panel's activity ends.
    /// </summary>
    protected void ReloadGame() {
        // After Dispose, nothing here reloads or restarts.
        if(disposed) {
            return;
        }

        GameSession session = GameSession.GetCurrentSession();
        if(session == null || session.IsDisposed) {
            LogUtils.LogWarning("Unable to reload game, session is disposed.");
            return;
        }
        // A loading manager that has moved past its first state (Version) is reloaded in place only while the
        // scene is still loading; in every other case the whole game restarts.
        if(session != null && session.LoadingManager != null && session.LoadingManager.GetCurrentState() != LoadingState.Version) {
            if(GameManager.GetSceneManagerHelper().GetScene() != null && GameManager.GetSceneManagerHelper().GetScene().GetState() == SceneState.Loading ){
                session.LoadingManager.Reload();
            }
            else {
                UnityUtils.RestartGame();
                return;
            }
        }
        else {
            UnityUtils.RestartGame();
            return;
        }
    }

    private bool disposed;
    /// <summary>
    /// Only ReloadGame reads the flag; boxes already shown stay, and their handlers still clear
    /// blockingMessageBox.
    /// </summary>
    public void Dispose() {
        disposed = true;
    }

    /// <summary>
    /// Returns false and does nothing while there is no scene or the scene is still loading.
    /// Otherwise it disables TCP when the connection state handler reports it enabled, restarts the
    /// game and returns true.
    /// </summary>
    protected override bool ForceInstantReload() {
        // this bypasses the error reconnect, so the reconnect is handled
        // when the scene is reloaded
        var sceneManager = GameManager.GetSceneManagerHelper();

        if(sceneManager.GetScene() == null || sceneManager.GetScene().GetState() == SceneState.Loading) {
            return false;
        }

        NetworkHandler networkHandler = GameManager.GetNetworkHandlerHelper();

        if(networkHandler.GetConnectionStateHandler().IsEnabled()) {
            networkHandler.GetConnectionStateHandler().DisableTcp();
        }
        UnityUtils.RestartGame();
        return true;
    }
}
