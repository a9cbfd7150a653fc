/*
 * Hub panel for alliance sections that opens the information, log, store and cache windows and
 * shows unread log and cache counts as badges. The network event subscription lives from Awake to
 * OnDestroy, so badge counts keep updating even while the panel is disabled, while button
 * listeners are added in OnEnable and removed in OnDisable so enabling twice does not double them.
 * UpdateNotifications is public and also refreshes the unread counter on the main HUD's alliance
 * panel.
 */
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using UI.Windows.Alliance;

public class AlliancePanel : MonoBehaviour
{
    public Text allianceLogNotification;
    public GameObject logNotificationContainer;
    public Text allianceCacheNotification;
    public GameObject cacheNotificationContainer;
    
    public Button closeButton;
    public Button informationButton;
    public Button logButton;
    public Button storeButton;
    public Button cacheButton;

    public AllianceInformationPanel allianceInformationPanel;
    public AllianceLogPanel allianceLogPanel;
    public AllianceStoreCategoryPanel allianceStorePanel;
    public AllianceCachesPanel allianceCachesPanel;

    public void Awake()
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            // Subscribed once per object lifetime rather than per enable; OnDestroy removes it.
            session.NetworkEventHandler.NetworkEvents += OnNetworkEvents;
        }
    }
    
    public void OnEnable()
    {
        //alliance log/cache notification
        UpdateNotifications();
        
        // Information, log, cache and store buttons are optional and null-checked, while
        // closeButton is required.
        if (informationButton != null)
        {
            informationButton.onClick.AddListener(OnInformationButtonClick);
        }

        if (logButton != null)
        {
            logButton.onClick.AddListener(OnLogButtonClick);
        }

        if (cacheButton != null)
        {
            cacheButton.onClick.AddListener(OnCacheButtonClick);
        }

        if (storeButton != null)
        {
            storeButton.onClick.AddListener(OnStoreButtonClick);
        }

        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    public void OnDisable()
    {
        if (informationButton != null)
        {
            informationButton.onClick.RemoveListener(OnInformationButtonClick);
        }

        if (logButton != null)
        {
            logButton.onClick.RemoveListener(OnLogButtonClick);
        }

        if (cacheButton != null)
        {
            cacheButton.onClick.RemoveListener(OnCacheButtonClick);
        }

        if (storeButton != null)
        {
            storeButton.onClick.RemoveListener(OnStoreButtonClick);
        }

        closeButton.onClick.RemoveListener(OnCloseButtonClick);
    }
    
    /// <summary>
    /// Recomputes both badges from player data; does nothing if either the player or the UI
    /// controller is not yet available.
    /// </summary>
    public void UpdateNotifications()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        UIController controller = UIController.GetUIController();
        if (controller == null)
        {
            return;
        }

        //alliance log
        logNotificationContainer.SetActive(false);
        int count = player.GetNotificationUnreadCount(NotificationType.Alliance);
        if (count > 0)
        {
            allianceLogNotification.text = count.ToString();
            logNotificationContainer.SetActive(true);
        }

        //alliance cache
        cacheNotificationContainer.SetActive(false);
        // The cache badge shows how many caches the player holds, e.g. 2 caches shows "2"; 0
        // leaves it hidden.
        int cacheCount = player.GetCaches().Count;
        if (cacheCount > 0)
        {
            allianceCacheNotification.text = cacheCount.ToString();
            cacheNotificationContainer.SetActive(true);
        }
        
        //update unread counter
        if (controller.mainHudPanel != null)
        {
            PlatformSpecificHUD hud = controller.mainHudPanel.GetCurrentHUD();
            if (hud != null && hud.allianceHUDPanel != null)
            {
                hud.allianceHUDPanel.UpdateUnreadCounter();
            }
        }
    }

    void OnNetworkEvents(object sender, EventArgs e)
    {
        AbstractNetworkEvent evt = e as AbstractNetworkEvent;
        switch (evt.type)
        {
            // Only cache changes are handled here; other network event types are ignored.
            case "player_cache":
                UpdateNotifications();
                break;
        }
    }

    void OnInformationButtonClick()
    {
        // Each section opens as a new activity with false passed as the second argument.
        ActivityManager.NewActivity(allianceInformationPanel, false);
    }

    void OnLogButtonClick()
    {
        ActivityManager.NewActivity(allianceLogPanel, false);
    }

    void OnCacheButtonClick()
    {
        ActivityManager.NewActivity(allianceCachesPanel, false);
    }

    void OnStoreButtonClick()
    {
        ActivityManager.NewActivity(allianceStorePanel, false);
    }

    void OnCloseButtonClick()
    {
        ActivityManager.Close(true);
    }

    public void OnDestroy()
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.NetworkEventHandler.NetworkEvents -= OnNetworkEvents;
        }
    }
}
