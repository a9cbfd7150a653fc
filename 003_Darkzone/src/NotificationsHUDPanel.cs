using System;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's notifications button: opens the notifications panel and shows a badge with the count
/// of unread notifications, hidden when there are none.
/// </summary>
public class NotificationsHUDPanel : MonoBehaviour
{
	public GameObject notificationPanel;
	public Text notificationLabel;

	public void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnNotificationsButtonClick);
	}

	public void OnNotificationsButtonClick()
	{
		UIController.GetUIController().mainHudPanel.notificationsPanel.OnNotificationsButtonClick();
	}

	/// <summary>
	/// Called once the player is ready: from then on the badge follows the notifications added and
	/// read.
	/// </summary>
	public void AddHealthReportListeners()
	{
		PlayerEvents.HandlePlayerEvents(events => { events.NotificationEvent += OnNotificationEvent; });
		UpdateUnreadCount();
	}

	public void OnDestroy()
	{
		PlayerEvents.HandlePlayerEvents(events => { events.NotificationEvent -= OnNotificationEvent; });
	}

	private void OnNotificationEvent(object sender, EventArgs e)
	{
		UpdateUnreadCount();
	}

	private void UpdateUnreadCount()
	{
		Player player = Player.GetCurrentPlayer();
		int count = player != null ? player.GetNotificationUnreadCount() : 0;
		notificationPanel.SetActive(count > 0);
		// The label caps at "99+".
		notificationLabel.text = count > 99 ? "99+" : count.ToString();
	}
}
