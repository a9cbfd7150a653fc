/*
 * Listens to march notifications from the current session and reacts on the HUD. A hostile
 * incoming march, unless it is a rally join, turns the notifications button red, flags unread
 * hostile notifications and plays an enemy-incoming voice line. Any other incoming march plays a
 * friendly one. Attack and rally interactions reveal the warning button and add to a counter shown
 * as up to 99, then as 99+. They also play location-specific alerts through HandleAttacked.
 * Clicking the button resets the counter and opens the notifications panel, or moves it to its
 * hostile tab if it is already open.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Net.Notifications;

public class MarchWarningHUD : MonoBehaviour {

	public GameObject buttonPanel;
	public Text notificationCount;
	public Button warningButton;

	int combatCounter = 0;

	/// <summary>
	/// The handler is attached only if a session exists at Awake; without one, this HUD never
	/// receives march events.
	/// </summary>
	public void Awake () {
		GameSession session = GameSession.GetCurrentSession();
		if(session != null) {
			INotificationProcessor notificationProcessor = session.netProcessor.GetNotificationProcessor("march");
			notificationProcessor.OnNotificationProcessed += OnMarchNotificationEvent;
		}
		combatCounter = 0;
	}

	public void OnMarchNotificationEvent(object sender, EventArgs e)
	{
		// The handler stays attached after this component is destroyed, so late events are dropped
		// here.
		if(this.IsDestroyed()) {
			return;
		}

		NetworkNotificationEvent networkNotification = e as NetworkNotificationEvent;
		MarchNotification marchNotification = networkNotification.BaseNotification as MarchNotification;
		// Other notification types are ignored.
		if(marchNotification == null) {
			return;
		}
		switch(marchNotification.source) {
		case NotificationSource.IncomingMarch:
			// Join-rally marches are left out even when their intent counts as hostile, so they
			// take the friendly voice branch.
			if(MarchUtils.IsHostileIntent(marchNotification.intent) && marchNotification.intent != MarchIntent.JoinRally) {
				MainHUDPanel mainHUDPanel = UIController.GetUIController().mainHudPanel;
				Button notificationsButton = mainHUDPanel.GetCurrentHUD().notificationsHUDPanel.GetComponent<Button>();
				ColorBlock colorBlock = notificationsButton.colors;
				colorBlock.normalColor = Color.red;
				notificationsButton.colors = colorBlock;
				mainHUDPanel.notificationsPanel.SetUnreadHostileNofications(true);
				SoundManager.instance.PlayPAEnemyIncomingVoiceFX();
			} else {
				SoundManager.instance.PlayPAFriendlyIncomingVoiceFX();
			}
			break;
		case NotificationSource.InteractRally:
		case NotificationSource.InteractRallyNPC:
		case NotificationSource.InteractRallyMarch:
		case NotificationSource.Attacked:
		case NotificationSource.InteractAttackMarch:
		case NotificationSource.InteractAttackCity:
		case NotificationSource.InteractAttackNpc:
			buttonPanel.SetActive(true);
			GetComponent<Button>().enabled = true;
			combatCounter++;
			// For example, the 100th counted event shows "99+", while the 99th still shows "99".
			if(combatCounter > 99) {
				notificationCount.text = "99+";
			} else {
				notificationCount.text = combatCounter.ToString();
			}
			HandleAttacked(marchNotification);
			UIController.GetUIController().mainHudPanel.notificationsPanel.SetUnreadHostileNofications(true);
			break;
		}
	}

	/// <summary>
	/// Does nothing when the current player owns the march. Otherwise it looks for a city of the
	/// player at the destination. A home city starts the city attack effect, an outpost plays its
	/// voice line and warning sound, and any other city type plays nothing. A destination that is
	/// not one of the player's cities plays the deployment-under-attack voice line.
	/// </summary>
	public void HandleAttacked(MarchNotification notification) {
		// Do Not do Anything for self attack
		Player player = Player.GetCurrentPlayer();
		if(player.UniqueId == notification.ownerUid) {
			return;
		}
		bool bIsCity = false;
		// Check If around place home or city was
		foreach(City city in player.GetCities()) {
			if(city.GetX() == notification.destinationX && city.GetY() == notification.destinationY ) {
				bIsCity = true;
				switch(EnumUtils.GetCityType(city.Subtype)) {
				case CityType.home:
					CityAttackController cityAttacked = CityAttackController.GetCityAttackController();
					cityAttacked.StartAttack();
					break;
				case CityType.outpost:
					SoundManager.instance.PlayPAOutpostUnderAttackVoiceFX();
					SoundManager.instance.PlayAttackWarningSFX();
					break;
				}
				// Stops at the first city on the destination tile.
				break;
			}
		}

		if(!bIsCity) {
			SoundManager.instance.PlayPADeploymentUnderAttackVoiceFX();
		}
	}

	public void OnWarningButtonClick() {
		ResetPanelState();
		if(!UIController.GetUIController().mainHudPanel.notificationsPanel.isActiveAndEnabled) {
			UIController.GetUIController().mainHudPanel.notificationsPanel.OnNotificationsButtonClick();
		} else {
			UIController.GetUIController().mainHudPanel.notificationsPanel.ActivateTab(NotificationCategory.Hostile);
		}
	}

	/// <summary>
	/// The count text is left as is; the next counted event overwrites it after restarting from 1.
	/// </summary>
	public void ResetPanelState() {
		combatCounter = 0;
		buttonPanel.SetActive(false);
	}
}
