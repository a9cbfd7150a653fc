/*
 * Links the current player's account to Steam with a Steam auth session ticket, then checks Steam
 * DLC purchases. Start begins auth once Steam is initialised, either at once or from a coroutine
 * that polls every half second until no activity or tutorial is in the way. An unlinked, logged-on
 * user gets a ticket through SteamSocialCallback, which hex-encodes it and runs a register task
 * whose handlers deal with device moves and existing accounts and then check DLC. A linked user
 * goes straight to the DLC check, and a claimed DLC leads to a popup offering the DLC shop page,
 * deferred until open activities end.
 */
using Game.Task;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using Game;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.UI;
using Steamworks;
using UnityEngine;
using Scripts.SteamworkNET;
using BelsaNex.ClientUnity.Localization.Translate;


/// <summary>
/// Event data for a failed ticket request, carrying Steam's result code and the ticket handle from
/// the response.
/// </summary>
public class SteamAuthEvent : EventArgs
{
    private EResult result;
    private HAuthTicket authTicket;

    public SteamAuthEvent(EResult result, HAuthTicket authTicket)
    {
        this.result = result;
        this.authTicket = authTicket;
    }

    public EResult Result
    {
        get { return result; }
    }

    public HAuthTicket AuthTicket
    {
        get { return authTicket; }
    }
}

public class SteamAuth : MonoBehaviour
{
    public void Awake()
    {
        Destroy(gameObject);
    }

    private void Start()
    {
        // Without an initialised Steam client nothing is started, and no later retry is scheduled
        // here.
        if (SteamManager.Initialized)
        {
            if (CanDoAuth())
            {
                LogUtils.Log("StartAuth");
                StartAuth(this.DefaultNotLoggedOn, DefaultAuthFailedCallback);
            }
            else
            {
                LogUtils.Log("Starting AuthCoroutine");
                StartCoroutine(AuthCoroutine());
            }
        }
    }

    public static bool IsSteamBuild
    {
        get { return false; }
    }
    
    [Translate("Steam link wasn't successful - please try again.")]
    public const string SteamFailed = "steam_failed";

    [Translate("Steam seems to be running Offline. Connecting the account to Steam and purchasing will not be available. Restarting the application is advised.")]
    public const string SteamNotLoggedOn = "steam_not_logged_on";
    
    /// <summary>
    /// False without a UI controller, true when there is no tutorial controller, and otherwise true
    /// only when no activity is showing and neither the first tutorial nor any other tutorial is in
    /// progress.
    /// </summary>
    private bool CanDoAuth()
    {
        UIController uiController = UIController.GetUIController();
        if (uiController == null)
        {
            return false;
        }
        
        TutorialController tutorial = uiController.tutorialController;
        if (tutorial == null)
        {
            return true;
        }

        if (ActivityManager.HasActivity())
        {
            return false;
        }
        if (tutorial.IsFirstTutorialActive() || tutorial.IsTutorialInProgress())
        {
            return false;
        }
        return true;
    }

    private IEnumerator AuthCoroutine()
    {
        while(true)
        {
            if (CanDoAuth())
            {
                LogUtils.Log("Starting Auth from Coroutine");
                StartAuth(this.DefaultNotLoggedOn, DefaultAuthFailedCallback);
                yield break;
            }
            // Rechecks every half second; the loop ends only once auth has been started.
            yield return UnityUtils.WaitHalfSecond;
        }
    }

    private void DefaultNotLoggedOn()
    {
        // Falls back to the generic Steam failure text when the not-logged-on entry is null or
        // empty.
        string notLoggedOnMessage = LanguageContext.GetScriptLanguageEntry(SteamNotLoggedOn);
        
        if (!String.IsNullOrEmpty(notLoggedOnMessage))
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), notLoggedOnMessage, NotificationStyle.Error);
        else
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry(SteamFailed), NotificationStyle.Error);
    }

    private void DefaultAuthFailedCallback(object sender, EventArgs e)
    {
        // This handler reaches only SteamSocialCallback, which raises failures with a
        // SteamAuthEvent; the message appends the raw result code to the error text.
        SteamAuthEvent authEvent = (SteamAuthEvent) e;
        
        NotificationBox.Show(
            LanguageContext.GetScriptLanguageEntry("error_text"), 
            LanguageContext.GetScriptLanguageEntry("error_text") + " " + authEvent.Result, 
            NotificationStyle.Info);
    }
    
    protected void StartAuth(Action notLoggedOnCallback, EventHandler authFailedCallback)
    {
        // The default success handler is RegisterResultEvent, and an already-linked user needs
        // nothing beyond the DLC check.
        StartAuth(notLoggedOnCallback, RegisterResultEvent, authFailedCallback, () => {});
    }
    
    /// <summary>
    /// Not logged on to Steam calls notLoggedOnCallback whether or not the account is linked.
    /// Unlinked and logged on starts ticket auth, whose success runs taskSuccessCallback and then
    /// checkDLCStatus. Linked and logged on calls onAlreadyLoggedIn and checks DLC at once. An
    /// uninitialised client is only logged.
    /// </summary>
    public void StartAuth(Action notLoggedOnCallback, EventHandler taskSuccessCallback, EventHandler authFailedCallback, Action onAlreadyLoggedIn)
    {
        if (SteamManager.Initialized)
        {
            if (!IsLinked())
            {
                if (SteamUser.BLoggedOn())
                {
                    SteamSocialCallback socialCallback = new SteamSocialCallback(new[] {taskSuccessCallback, checkDLCStatus}, authFailedCallback);
                    socialCallback.StartAuth();
                }
                else
                {
                    LogUtils.Log("Account is not logged on.");
                    notLoggedOnCallback.Invoke();
                }
            }
            else
            {
                if (SteamUser.BLoggedOn())
                {
                    LogUtils.Log("Account is already linked.");
                    onAlreadyLoggedIn.Invoke();

                    checkDLCStatus(null, null);
                }
                else
                {
                    LogUtils.Log("Account is not logged on.");
                    notLoggedOnCallback.Invoke();
                }
            }
        }
        else
        {
            LogUtils.LogError("The SteamManager isn't Initialized, SteamManager.Initialized: " + SteamManager.Initialized);
        }
    }


    private class SteamSocialCallback
    {
        /// <summary>
        /// Kept so the listener can be unregistered after a response is handled.
        /// </summary>
        private Callback<GetAuthSessionTicketResponse_t> sessionTicketCallback;
        private EventHandler[] taskSuccessCallback;
        private EventHandler authFailedCallback;
        private byte[] ticket;
        private uint tokenLength;
        /// <summary>
        /// Size of the ticket buffer; tokenLength receives how many of these bytes Steam actually
        /// filled.
        /// </summary>
        private const int AUTH_BUFFER_SIZE = 1024;

        public SteamSocialCallback(EventHandler[] taskSuccessCallback, EventHandler authFailedCallback)
        {
            this.taskSuccessCallback = taskSuccessCallback;
            this.authFailedCallback = authFailedCallback;
            this.tokenLength = 0;
        }

        public void StartAuth()
        {
            // The response listener is registered before the ticket is requested so the
            // asynchronous response has a receiver.
            sessionTicketCallback = Callback<GetAuthSessionTicketResponse_t>.Create(AuthCallback);
            ticket = new byte[AUTH_BUFFER_SIZE];
            SteamUser.GetAuthSessionTicket(ticket, AUTH_BUFFER_SIZE, out tokenLength);
        }

        private void AuthCallback(GetAuthSessionTicketResponse_t response)
        {
            if (response.m_eResult == EResult.k_EResultOK)
            {
                if (!SteamManager.Initialized || ticket == null) return;
                // Only the filled bytes are hex-encoded and the dashes removed; for example, bytes
                // 0x1A, 0x2B become "1A-2B" and then "1A2B".
                string authSessionTicketText = BitConverter.ToString(ticket, 0, (int) tokenLength).Replace("-", string.Empty);
                SteamRegisterTask registerTask = new SteamRegisterTask(authSessionTicketText);
                // Result handlers are attached only after Execute reports the task started; a
                // failed start is logged and no success handler runs.
                if (registerTask.Execute())
                {
                    for (int i = 0; i < taskSuccessCallback.Length; i++)
                    {
                        registerTask.RegisterResultEvent += taskSuccessCallback[i];
                    }
                    registerTask.RequestFailedEvent += SteamAuth.OnRequestFailed;
                }
                else
                {
                    LogUtils.LogError("Failed Steam account register task");
                }
            }
            else
            {
                authFailedCallback(this, new SteamAuthEvent(response.m_eResult, response.m_hAuthTicket));
            }

            // Unregistering here means this instance reacts to one response.
            sessionTicketCallback.Unregister();
        }
    }

    private void RegisterResultEvent(object sender, EventArgs e)
    {
        AccountEventRegisterArgs acc = (AccountEventRegisterArgs)e;

        LogUtils.Log("RegisterResultEvent [Action = " + acc.Action + "]");

        // A MoveDevice result drops the TCP connection and restarts the game, so no panel is
        // shown.
        if (acc.Action == ThirdPartyAction.MoveDevice)
        {
            GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler().DisableTcp();
            UnityUtils.RestartGame();
            return;
        }

        // When an existing player is reported, the switch-account panel is filled with that
        // player's code, name, power, headquarters level and social type, then shown.
        if (acc.HasExistingPlayer)
        {
            UIController uiController = UIController.GetUIController();
            SwitchAccountPanel switchAccountPanel = 
                uiController.mainHudPanel.switchAccountPanel;
            switchAccountPanel.Init(acc.ThirdPartyCode, acc.PlayerName, acc.PlayerPower, acc.HQLevel, acc.SocialType);
            ActivityManager.Show(switchAccountPanel, false);
        }
    }
    
    public static void OnRequestFailed(object sender, EventArgs e)
    {
        NetCommandRequest command = sender as NetCommandRequest;
        // Ignores senders that are not network command requests and requests that carry no error.
        if (command == null || command.Error == BelsaNex.ClientFramework.Net.Common.Error.None) return;
        
        // Client-safe errors show a localized description, or the generic error text when none is
        // registered; other errors are only logged as a probable desync.
        if (ErrorUtils.IsClientSafeError(command.Error))
        {
            string title = LanguageContext.GetScriptLanguageEntry("error_text");
            string description = ErrorDescriptions.Instance.Get(command.Error) ??
                                 LanguageContext.GetScriptLanguageEntry("error_text");
            NotificationBox.Show(title, description, NotificationStyle.Error);
        }
        else
        {
            LogUtils.Log("Probable desync error: " + command.Error);
        }
    }

    public bool IsLinked()
    {
        // Linked means the current player record carries a non-null SteamId.
        Player player = Player.GetCurrentPlayer();
        
        if (player.SteamId == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private void checkDLCStatus(object sender, EventArgs e) 
    {
        // Runs after registration and for already-linked users; without a linked SteamId no fetch
        // is made.
        if(!IsLinked()) return;
        
        SteamFetchDlcTask t = new SteamFetchDlcTask();
        
        if (t.Execute())
        {
            // The result handler is attached only after a successful Execute.
            t.SteamFetchDlcResultEvent += OnSteamFetchDlcResultEvent;
        }
        else
        {
            LogUtils.LogError("SteamFetchDlcTask failed to execute");
        }
    }
    
    private void OnSteamFetchDlcResultEvent(object sender, EventArgs e)
    {
        SteamFetchDlcEventArgs dlcArgs = e as SteamFetchDlcEventArgs;
        
        if(dlcArgs == null)
        {
            LogUtils.LogWarning("Cant find steam dlc purchases");
            return;
        }

        Dictionary<int, SteamDLCData> dlcData = dlcArgs.dlcData;
		// Walks the known DLC ids in order: an id missing from the fetched data stays CanBuy, and
		// one that is present is Bought if claimed and Waiting otherwise. The first Bought id
		// schedules the popup and ends the loop, so a fetch leads to at most one popup.
		for (int i = 0; i < SteamDlcPanel.steamDLCIdList.Length; i++)
        {
            int id = SteamDlcPanel.steamDLCIdList[i];
            SteamDlcPanel.dlcPurchaseState purchaseState = SteamDlcPanel.dlcPurchaseState.CanBuy;
            SteamDLCData dLCSimple = null;
            if (dlcData.ContainsKey(id))
            {
                dLCSimple = dlcData[id];
                purchaseState = (dLCSimple.IsClaimed() ?  SteamDlcPanel.dlcPurchaseState.Bought :  SteamDlcPanel.dlcPurchaseState.Waiting);
            }
            
            if (purchaseState == SteamDlcPanel.dlcPurchaseState.Bought)
            {
                // While an activity is showing or a tutorial is running, the popup waits for the
                // activity manager's LastActivityEnded event instead of appearing now.
                if (BelsaNex.ClientUnity.Activity.ActivityManager.HasActivity() || (UIController.GetUIController().tutorialController != null && UIController.GetUIController().tutorialController.IsTutorialInProgress()))
                {
                    ActivityManager activityManager = BelsaNex.ClientUnity.Activity.ActivityManager.GetActivityManager();
                    activityManager.LastActivityEnded += OnActivityEndedPanel;
                }
                else
                {
                    OnShowDLCAvailablePopupPanel();
                }

                break;
            }
        }
    }

    private void OnShowDLCAvailablePopupPanel()
    {
        LogUtils.Log("OnShowDLCAvailablePopupPanel!");
        NotificationBox notificationBox = NotificationBox.Show(
                LanguageContext.GetScriptLanguageEntry("notification_header"),
                LanguageContext.GetScriptLanguageEntry("unclaimed_dlc"),
                NotificationStyle.Attention,
                NotificationBoxDisplayType.OnlyWithoutActivity,
                NotificationButtonStyle.DefaultButtonOk,
                NotificationButtonStyle.DefaultButtonCancel
        );
        // OK opens the Steam DLC page in the shop; any other result does nothing.
        notificationBox.ResultEvent += OnMessageResult;
    }
    
    private void OnMessageResult(AbstractNotificationBox messageBox, NotificationBoxResult result)
    {
        if (result == NotificationBoxResult.Ok)
        {
            ActivityManager.Show(UIController.GetUIController().mainHudPanel.shopPanel.steamDlcPanel, PanelType.Page, true);
        }
    }

    public void OnActivityEndedPanel(IActivity source)
    {
        // Stays subscribed while another activity is open or the UI controller or player is
        // missing, so the popup waits for a later end event.
        if(BelsaNex.ClientUnity.Activity.ActivityManager.HasActivity())
        {
            return;
        }        

        if(UIController.GetUIController() == null)
        {
            return;        
        }

        Player player = Player.GetCurrentPlayer();
        if(player == null)
        {
            return;
        }

        ActivityManager activityManager = BelsaNex.ClientUnity.Activity.ActivityManager.GetActivityManager();           
        // Unsubscribes before showing so each deferral produces a single popup.
        activityManager.LastActivityEnded -= OnActivityEndedPanel;                
        OnShowDLCAvailablePopupPanel();
    }
    
    private void OnDestroy()
    {
        // Releases the avatar-loaded listener held by SteamClientUtils when this component is
        // destroyed.
        SteamClientUtils.OnDestroy();
    }
}
