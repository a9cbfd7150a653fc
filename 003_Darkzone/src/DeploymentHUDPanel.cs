/*
 * Shows a badge with the current player's march count, as returned by MarchUtils.GetAllMarches,
 * and hides the badge when that count is zero or less. Init must be called to draw the badge and
 * subscribe. After that, the panel recounts when one of the player's own marches starts,
 * completes, is recalled or starts returning, or when a passive notification about a returning
 * station or a released hero arrives. OnDestroy removes both subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using MeltaTro.Data;

public class DeploymentHUDPanel : MonoBehaviour {

    public GameObject notificationPanel;
	public Text notificationLabel;

    public void Init ()
    {
        UpdateNotificationPanel ();

        PlayerEvents events = PlayerEvents.Get ();
        if(events != null)
        {
            // This subscription is removed in OnDestroy, as is the notification handler.
            events.MarchEvent += new System.EventHandler(OnMarchEvent);
        }

        GameSession session = GameSession.GetCurrentSession ();
        if (session != null) {
            session.NetworkEventHandler.NotificationEvents += new System.EventHandler (OnNotificationEvent);
        }
    }

    public void OnDestroy ()
    {
        PlayerEvents events = PlayerEvents.Get ();
        if (events != null) {
            events.MarchEvent -= new System.EventHandler (OnMarchEvent);
        }

        GameSession session = GameSession.GetCurrentSession ();
        if (session != null) {
            session.NetworkEventHandler.NotificationEvents -= new System.EventHandler (OnNotificationEvent);
        }
    }

    private void OnNotificationEvent(object sender, EventArgs e)
    {
        NetworkNotificationEvent eventArgs = e as NetworkNotificationEvent;
        // Only passive notifications are considered, and among them only the two sources below
        // trigger a recount; all others are ignored.
        NotificationCategory category = eventArgs.BaseNotification.notification.GetCategory ();
        if (category == NotificationCategory.Passive) {
            switch (eventArgs.BaseNotification.source) {
            case NotificationSource.StationReturning:
                UpdateDeploymentNotifications ();
                break;
            case NotificationSource.HeroReleased:
                UpdateDeploymentNotifications ();
                break;
            }
        }
    }

	private void OnMarchEvent(object sender, EventArgs e)
	{
		MarchEventArgs eventArgs = e as MarchEventArgs;

		Player player = Player.GetCurrentPlayer();
		
		// Marches without an owner, or owned by a player whose UniqueId differs from the current
		// player's, are ignored.
		if(player == null || eventArgs.March.GetOwner() == null ||
			eventArgs.March.GetOwner().UniqueId != player.UniqueId)
		{
			return;
		}
		
		//only the owners march.
		
		switch (eventArgs.EventType)
		{
		case MarchEventArgs.MarchEventType.MarchStart:
		case MarchEventArgs.MarchEventType.MarchComplete:
		case MarchEventArgs.MarchEventType.MarchRecall:
		case MarchEventArgs.MarchEventType.MarchReturning:
			UpdateDeploymentNotifications ();
			break;
		}



	}

    /// <summary>
    /// Both handlers route here, and the badge is recounted from scratch, so it shows the total at
    /// the last event rather than a running tally.
    /// </summary>
    private void UpdateDeploymentNotifications ()
    {
        UpdateNotificationPanel ();
    }

	private int InitialiseDeploymentNotifications ()
	{
		Player player = Player.GetCurrentPlayer ();
        return MarchUtils.GetAllMarches(player);
	}

	private void UpdateNotificationPanel ()
	{
		int total = InitialiseDeploymentNotifications ();

        // A total of 0 or less hides the badge; for example, 3 marches show the panel with the
        // label "3".
        if (total <= 0) {
            notificationPanel.SetActive (false);
        } else {
            notificationPanel.SetActive (true);
            notificationLabel.text = total.ToString ();
        }
    }
}
