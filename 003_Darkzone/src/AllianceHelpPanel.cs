/*
 * Shows a badge with the number of pending alliance help entries and routes the help button. While
 * enabled, it subscribes to alliance events. It recounts on join and on help changes, and hides
 * the badge on leave or kick. A click first gives way to city placement when the realm state
 * allows it. Otherwise it hides the panel for players without an alliance, or opens the assists
 * panel when entries exist and the player's own requests panel when none do. The two search
 * callbacks and BlockInput throw NotSupportedException.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using MeltaTro.Utils;

public class AllianceHelpPanel : WindowPanel, IAllianceSearchCallback
{   
    public AllianceHUDPanel allianceHudPanel;
    public AllianceAssistsPanel allianceAssistsPanelScript;
    public AllianceMyAssistsRequestPanel myAllianceAssistsRequestsPanelScript;
    public Image allianceAssistNotificationImage;
    public Text allianceAssistNotificationText;

    /// <summary>
    /// Holds the last count read from the assists panel; only UpdateNotification writes it.
    /// </summary>
    private int assists;

    public AllianceHelpPanel()
    {
        
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable so the handler is attached only once per enable
        // cycle.
        PlayerEvents.HandlePlayerEvents((PlayerEvents events) =>
        {
            events.AllianceEvent += OnAllianceEvent;
        });

        UpdateNotification();
    }

    void OnDisable()
    {
        PlayerEvents.HandlePlayerEvents((PlayerEvents events) =>
        {
            events.AllianceEvent -= OnAllianceEvent;
        });
    }

    public void OnHelpClicked()
    {
        UIController uiController = UIController.GetUIController();
        ButtonManager buttonManager = UIController.GetUIController().mainHudPanel.GetCurrentHUD().allianceHUDPanel.GetComponent<ButtonManager>();

        // Placement takes priority: the click is consumed and no panel opens.
        if (uiController.realmUIStateController.CanPlace())
        {
            uiController.realmUIStateController.Place(RealmUIStateController.CityPlaceSource.Alliance);
            return;
        }

        Player player = Player.GetCurrentPlayer();
        if (!player.allianceUID.HasUniqueId())
        {
            gameObject.SetActive(false);
        }
        else if (allianceAssistsPanelScript.CheckHelpList().Count <= 0)
        {
            ActivityManager.NewActivity(myAllianceAssistsRequestsPanelScript);
        }
        else
        {
            ActivityManager.NewActivity(allianceAssistsPanelScript);
        }
        // Reached in every non-placement branch, including the one that hides this panel.
        buttonManager.buttonType = ButtonManager.ButtonType.WindowOpen;
    }

    public void UpdateNotification()
    {
        // Without the assists panel there is no list to count, so the badge is left untouched.
        if(allianceAssistsPanelScript == null){
            LogUtils.LogWarning("This object is null");
            return;
        }

        assists = allianceAssistsPanelScript.CheckHelpList().Count;
        UpdateIndividualNotifications(assists, allianceAssistNotificationImage, allianceAssistNotificationText);
    }

    public void CloseNotification(){
        UpdateIndividualNotifications(0,allianceAssistNotificationImage, allianceAssistNotificationText);
    }

    void UpdateIndividualNotifications(int notificationValue, Image notificationImage, Text notificationText) {
        if (notificationValue > 0) {
            notificationImage.gameObject.SetActive(true);
            // Counts above nine are capped: 12 shows "9+", while 7 shows "7". Zero or less hides
            // the badge.
            notificationText.text = notificationValue > 9 ? "9+" : notificationValue.ToString();
        } else {
            notificationImage.gameObject.SetActive(false);
        }
    }

    private void OnAllianceEvent(object sender, EventArgs e)
    {
        // Events can arrive after this component is destroyed; those are ignored.
        if (this.IsDestroyed() == true)
        {
            return;
        }

        var @event = e as AllianceEventArgs;
        switch (@event.EventType)
        {
        case AllianceEventType.Join:
        case AllianceEventType.HelpResponseReceived:
        case AllianceEventType.HelpAdded:
        case AllianceEventType.HelpRemove:
            UpdateNotification();
            break;

        // Leaving or being kicked hides the badge without recounting.
        case AllianceEventType.Leave:
        case AllianceEventType.Kicked:
            CloseNotification();
            break;
        }
    }
    
    public void SearchFail()
    {
        throw new System.NotSupportedException();
    }

    public void SearchSuccess(System.Collections.Generic.List<Alliance> alliances)
    {
        throw new System.NotSupportedException();
    }

    public override bool BlockInput()
    {
        throw new System.NotSupportedException();
    }

}
