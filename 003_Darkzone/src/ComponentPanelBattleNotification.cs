/*
 * Shows one battle result in a notification panel and handles its three buttons. The owner first
 * passes in the combat data and the notification through SetCombatNotificationData. The view
 * button and the full-report button hand that same combat data to a HUD panel and show it. The
 * share button sends the notification to alliance chat through a network task. It disables itself
 * while the request is pending, then turns back on or stays off according to the reply.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Utils;
using MeltaTro.Data;
using UnityEngine;
using System;
using UnityEngine.UI;

public class ComponentPanelBattleNotification : MonoBehaviour
{
    [Translate("Combat Shared")]
    public static readonly string NotificationSharedCombatTitle = "notification_shared_combat_title";

    [Translate("Combat result has been shared with alliance.")]
    public static readonly string NotificationSharedCombatMessage = "notification_shared_combat_message";

    public Image resultIcon;
    public Image resultsBanner;
    public Text headerText;
    public Text battleSubHeader;
    public Text troopsLost;
    public Text enemyTroopsDestroyed;
    public Text finalInfoString;
    public Text timeLabel;
    public Image newIndicator;
    public Button fullBattleReportButton;
    public Button viewBattleButton;
    public Button shareButton;

    /// <summary>
    /// Both fields stay null until SetCombatNotificationData runs, and every button handler reads
    /// them.
    /// </summary>
    private CombatDisplayData combatDisplayData;
    private BaseNotification notification;

    /// <summary>
    /// Listeners are attached once, when the component wakes, so each click reaches exactly one
    /// handler.
    /// </summary>
    public void Awake()
    {
        viewBattleButton.onClick.AddListener(OnButtonPress);
        fullBattleReportButton.onClick.AddListener(OnFullReportPress);
        shareButton.onClick.AddListener(OnSharePress);
    }

    /// <summary>
    /// Has to run before any button is pressed; otherwise the handlers work with null data.
    /// </summary>
    public void SetCombatNotificationData(CombatDisplayData combatDisplayData, BaseNotification notification)
    {
        this.combatDisplayData = combatDisplayData;
        this.notification = notification;
    }

    public CombatDisplayData GetCombatDisplayData()
    {
        return combatDisplayData;
    }

    /// <summary>
    /// OnPress event for View Battle button
    /// </summary>
    public void OnButtonPress()
    {
        // Looks the combat panel up through the global UI controller on each press rather than
        // caching it.
        CombatPanel combatPanel = UIController.GetUIController().mainHudPanel.combatPanel
            .GetComponent<CombatPanel>();
        combatPanel.SetDisplayData(combatDisplayData);
        combatPanel.Show();
    }

    public void OnFullReportPress()
    {
        var battleReportPanel = UIController.GetUIController().mainHudPanel.battleReportPanel
            .GetComponent<BattleReportPanel>();
        battleReportPanel.SetDisplayData(combatDisplayData);
        // The panel is opened through the activity manager, whereas the combat view above calls
        // Show directly.
        ActivityManager.Show(battleReportPanel, false);
    }
    
    /// <summary>
    /// Share a notification from the battle report to alliance chat.
    /// </summary>
    public void OnSharePress()
    {
        // Wraps the stored notification's inner notification, so SetCombatNotificationData must
        // have run before this.
        var forwardTask = new AllianceChatNotificationTask(notification.notification);
        // The button is disabled and the reply handlers are attached only when Execute returns
        // true; otherwise nothing changes.
        if (forwardTask.Execute())
        {
            shareButton.interactable = false;

            forwardTask.RequestFailedEvent += OnShareFailed;
            forwardTask.RequestReceivedEvent += OnShareSuccess;
        }
    }

    private void OnShareFailed(object sender, EventArgs e)
    {
        // The reply can arrive after the panel has been destroyed, so the handler returns before
        // it touches shareButton.
        if (this.IsDestroyed())
        {
            return;
        }

        // The request only errors with this code if the combat result was already shared,
        // so the button stays disabled in that case.
        NetCommandRequest nrq = sender as NetCommandRequest;
        // Any other failure, or a sender that is not a NetCommandRequest, turns the button back on
        // so the player can retry.
        if (nrq == null || (int)nrq.Error != 10002)
        {
            shareButton.interactable = true;      
        }
    }

    private void OnShareSuccess(object sender, EventArgs e)
    {
        if (this.IsDestroyed())
        {
            return;
        }

        // After a successful share the button becomes usable again, so the same result can be sent
        // once more.
        shareButton.interactable = true;

        // Both strings are looked up by key in the current language when the toast is shown.
        GenericToastPanel.ShowToast(
            LanguageContext.GetScriptLanguageEntry(NotificationSharedCombatTitle),
            LanguageContext.GetScriptLanguageEntry(NotificationSharedCombatMessage),
            ToastStyle.Success);
    }
}
