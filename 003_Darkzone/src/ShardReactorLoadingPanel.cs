/*
 * Shown while the player is logged in to Facebook and their friends are fetched, before a shard
 * reactor window opens. Each enable re-runs Init. A player with a FacebookId starts or reuses a
 * FacebookLogin, while an unlinked player gets the Facebook panel after a 0.2 s delay. A confirmed
 * login leads to PollFriends, which keeps at most one FriendsPollTask in flight and starts a fresh
 * one at most once per 600 server seconds; OnFriendsReceived then picks the next window. Login
 * failures show the retry button, whose click re-enters Login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Game.Task;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using Scripts.Facebook;
using UI.Windows;
using UnityEngine;
using UnityEngine.UI;

public class ShardReactorLoadingPanel : WindowPanel
{
    [Translate("Logging In...")]
    private const string ShardReactorSocialLoginMessage = "shard_reactor_social_login_message";

    [Translate("Retrieving friends...")]
    private const string ShardReactorRetrievingFriendsMessage = "shard_reactor_retrieving_friends_message";

    public Text messageText;
    public Button retryButton;
    public Image socialIcon;

    private FriendsPollTask friendPollTask;
    private long lastFriendsPollTime;
    /// <summary>
    /// This is the minimum gap, in server seconds, between fresh friend requests.
    /// lastFriendsPollTime starts at 0, so the first poll runs once server time is past 600.
    /// </summary>
    private const long FriendsPollTimeSeconds = 600;

    private FacebookLogin facebookLogin;

    void Start()
    {
        retryButton.onClick.AddListener(OnRetryClick);

        socialIcon.sprite = ResourceManager.GetSocialIcon("FacebookLogoWhiteSmall");
    }

    public void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        Player player = Player.GetCurrentPlayer();
	    if (player == null)
	    {
	        return;
	    }

        if (!string.IsNullOrEmpty(player.FacebookId))
	    {
	        Login();
	    }
	    else
	    {
	        LogUtils.Log("Not linked to facebook");
            // The guard keeps repeated enables from scheduling a second open, and OnDisable
            // cancels a pending one, so closing within 0.2 s opens nothing.
            if (!IsInvoking("DelayedPanelOpen"))
            {
                Invoke("DelayedPanelOpen", 0.2f);
            }
        }
    }

    private void DelayedPanelOpen()
    {
        UIController uiController = UIController.GetUIController();
        uiController.mainHudPanel.shardReactorFacebookPanel.Init();
        ActivityManager.NewActivity(uiController.mainHudPanel.shardReactorFacebookPanel);
    }

    private void Login()
    {
        // One FacebookLogin is kept for the panel's life and reused on retry. A login already in
        // progress is left to report through the four callbacks given here.
        if (facebookLogin == null)
        {
            LogUtils.Log("Creating new FacebookLogin");
            facebookLogin = new FacebookLogin(OnAuthError, OnDeclinedPermissions, OnLogin, OnLoginCancelled);
            facebookLogin.Start();
        }
        else if (facebookLogin.State == FacebookLogin.LoginState.LoggingIn)
        {
            LogUtils.Log("Login already started, awaiting results");
        }
        else
        {
            LogUtils.Log("Starting FacebookLogin");
            facebookLogin.Start();
        }

        SetLoggingInDisplay(true);
    }

    /// <summary>
    /// Reached on login success, and again after HandleClientSafeError forces a permission refresh,
    /// because the same callbacks are passed there.
    /// </summary>
    private void OnLogin(ILoginResult result)
    {
        LogUtils.Log("Facebook log in confirmed.");
        PollFriends();
    }

    private void PollFriends()
    {

        // A task still in flight makes further calls do nothing until a received or failed event
        // clears it.
        if (friendPollTask == null)
        {
            long serverTime = TimerManager.GetServerTimeSeconds();
            // Example: last poll at 5000 and server time 5400 gives 400, which is not over 600, so
            // OnFriendsReceived runs at once on data already held.
            if (serverTime - lastFriendsPollTime > FriendsPollTimeSeconds)
            {
                LogUtils.Log("Starting fresh friend poll");
                friendPollTask = new FriendsPollTask(AccessToken.CurrentAccessToken.TokenString);
                // Handlers are attached only after Execute succeeds; if it returns false the task
                // is cleared so a retry can poll again.
                if (friendPollTask.Execute())
                {
                    messageText.text = LanguageContext.GetScriptLanguageEntry(ShardReactorRetrievingFriendsMessage);
                    // The stamp is set when the request starts, not when it answers. A failed
                    // Execute leaves the old stamp, so the next attempt still polls fresh.
                    lastFriendsPollTime = serverTime;
                    friendPollTask.FriendsReceivedEvent += OnFriendsReceivedEvent;
                    friendPollTask.RequestFailedEvent += OnRequestFailedEvent;
                }
                else
                {
                    friendPollTask = null;
                    SetupFailDisplay();
                }
            }
            else
            {
                LogUtils.Log("Skipping request as last was within FriendsPollTimeSeconds");
                OnFriendsReceived();
            }
        }
        else
        {
            LogUtils.Log("Already polling friends");
        }
    }

    private void OnAuthError(string error)
    {
        LogUtils.LogError("OnFacebookAuthError() [error=" + error + "]");
        SetupFailDisplay();
    }

    private void OnDeclinedPermissions(ILoginResult result, IEnumerable<string> declinedPermissions)
    {
        LogUtils.LogWarning("OnFacebookAuthLoginCancelled() Declined permissions.");
        SetupFailDisplay();
    }

    private void OnLoginCancelled(ILoginResult result)
    {
        LogUtils.LogWarning("OnFacebookAuthLoginCancelled() Failed to log in.");
        SetupFailDisplay();
    }

    private void OnFriendsReceivedEvent(object sender, EventArgs e)
    {
        friendPollTask = null;

        SetLoggingInDisplay(false);

        // If the panel was closed while waiting, no window is opened.
        if (!isActiveAndEnabled)
        {
            return;
        }

        OnFriendsReceived();
    }

    /// <summary>
    /// Opens the main reactor panel when the player has valid friends, otherwise the Facebook
    /// panel. The throttled path in PollFriends also arrives here, without any request.
    /// </summary>
    private void OnFriendsReceived()
    {
        friendPollTask = null;

        SetLoggingInDisplay(false);

        LogUtils.Log("Facebook friends received.");

        Player player = Player.GetCurrentPlayer();
        if (player != null)
        {
            if (PlayerUtils.HasValidFriends(player, PlayerUtils.GetFriendValidator()))
            {
                var ui = UIController.GetUIController();
                ActivityManager.NewActivity(ui.mainHudPanel.shardReactorMainPanel);
            }
            else
            {
                UIController uiController = UIController.GetUIController();
                uiController.mainHudPanel.shardReactorFacebookPanel.Init();
                ActivityManager.NewActivity(uiController.mainHudPanel.shardReactorFacebookPanel);
            }
        }
    }
    /// <summary>
    /// Only the true case changes anything; false leaves the retry button and the message as they
    /// are.
    /// </summary>
    private void SetLoggingInDisplay(bool enabled)
    {
        if (enabled)
        {
            retryButton.gameObject.SetActive(false);
            messageText.text = LanguageContext.GetScriptLanguageEntry(ShardReactorSocialLoginMessage);
        }
    }

    private void OnRequestFailedEvent(object sender, EventArgs e)
    {
        // Failures not raised by a NetCommandRequest are ignored. So is GameServer_GameClosed,
        // which returns before friendPollTask is cleared.
        var request = sender as NetCommandRequest;
        if (request == null)
        {
            return;
        }

        if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.GameServer_GameClosed)
        {
            return;
        }

        friendPollTask = null;

        if (ErrorUtils.IsClientSafeError(request.Error))
        {
            HandleClientSafeError(request, e);
        }
        else
        {
            LogUtils.LogError(GetType() + ".OnRequestFailed() Probable desync error: " + request.Error);
        }
    }

    private void HandleClientSafeError(NetCommandRequest request, EventArgs e)
    {
        // Of the client-safe errors, only a missing permission gets a response here: a forced
        // permission refresh. Other client-safe errors leave the screen unchanged.
        if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.GameServer_FbTokenMissingPermission)
        {
            FacebookAuth.ForceRefreshPermissions(OnAuthError, OnDeclinedPermissions, OnLogin, OnLoginCancelled);
        }
    }

    private void SetupFailDisplay()
    {
        // The message keeps its last text, such as the login or retrieving-friends message.
        retryButton.gameObject.SetActive(true);
        messageText.gameObject.SetActive(true);
    }

    private void OnRetryClick()
    {
        Login();
    }

    private void OnDisable()
    {
        if (IsInvoking("DelayedPanelOpen"))
        {
            CancelInvoke("DelayedPanelOpen");
        }
    }

    public override bool BlockInput()
    {
        return true;
    }
}
