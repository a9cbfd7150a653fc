/*
 * Shows a rewarded-video mission row with watch and dismiss buttons. Watching plays a rewarded
 * video, hands the mission to the current HUD's waiting list and destroys the row. If no video can
 * play, a notification box appears, and confirming it completes the mission instantly. Dismissing
 * runs a dismiss task and removes the row on success.
 */
using UnityEngine;
using MeltaTro.UI;
using UnityEngine.UI;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Localization;

public class ComponentPanelMissionVideoAdvert : ComponentDailyMissionBase {
	public Button watchButton;
	public Image watchButtonIcon;
	public Button dismissButton;
	#region [ MONO_BEHAVIOR ]

	private void Awake() {
		watchButton.onClick.AddListener (OnWatchVideoClick);
		dismissButton.onClick.AddListener (OnDismissVideoClick);
	}

	#endregion

	#region [ EVENT_HANDLER ]

	private void OnWatchVideoClick() {
		// An unsupported ad platform and an unavailable video both fall back to the notification
		// box.
		if (IronSource.Agent.IsUnsupported() || !IronSource.Agent.isRewardedVideoAvailable()) {
			NoVideoNotificationPanel ();
		} else {
			// Game audio is muted before the video starts.
			SoundUtils.ToggleGameAudio (false);
			IronSource.Agent.showRewardedVideo(SupersonicManager.placementDailyMissionReward);

			UIController uiController = UIController.GetUIController ();
			MissionsHUDPanel missionHUD = uiController.mainHudPanel.GetCurrentHUD().missionHUDPanel;
			// The mission is handed to the HUD before this view is destroyed, so the HUD still
			// holds it once the row is gone.
			missionHUD.AddVideoMissionToWaiting (mission);

			// Destroy this mission view
			Destroy (gameObject);
		}
	}

	private void NoVideoNotificationPanel () {
		string title = LanguageContext.GetScriptLanguageEntry("info_text");
		string message = LanguageContext.GetScriptLanguageEntry("daily_reward_no_video_available");
		var messageBox = NotificationBox.Show (
			title, 
			message, 
			NotificationStyle.Success, 
			NotificationButtonStyle.DefaultButtonOk
		);
		if (messageBox != null) {
			// Only an OK result completes the mission. If Show returns null, no handler is
			// attached and nothing completes.
			messageBox.ResultEvent += delegate(AbstractNotificationBox sender, NotificationBoxResult result) {
				if (result == NotificationBoxResult.OK) {					
					CompleteMission ();
				} 
			};
		}
	}
		

	private void OnDismissVideoClick() {
		var missionDismissTask = new MissionDismissTask (mission);
		if (missionDismissTask.Execute () == true) {
			ButtonUtils.ChangeButtonType (buttonType: ButtonType.Disabled, button: watchButton);
			watchButtonIcon.color = TextUtils.inactiveColor;
			Destroy (gameObject);
		}
	}

	#endregion

	#region [ CLASS_FUNCTIONS ]


	void CompleteMission() {
		// Completion reuses the start task with the instant-complete flag set. On success it shows
		// the collected toast and refreshes the panel.
		var missionCompleteTask = new MissionStartTask (mission, true);
		if (missionCompleteTask.Execute () == true) {
			UIController uiController = UIController.GetUIController ();
			MissionsHUDPanel missionHUD = uiController.mainHudPanel.GetCurrentHUD().missionHUDPanel;
			missionHUD.DisplayCollectedToast (mission);
			missionPanel.RefreshCurrentPanel ();
		}
	}

	#endregion
}
