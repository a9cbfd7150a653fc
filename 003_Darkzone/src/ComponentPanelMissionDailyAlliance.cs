/*
 * Drives one daily alliance mission row in the mission panel. It derives a display state from the
 * mission's completed, started and instant-finish status, then shows either a countdown slider or
 * a start, instant-complete or collect button. CreateMissionDailyAlliance is the entry point:
 * after the base call it derives the first state and draws it. While the state is not Collect,
 * RefreshMissionTimer repeats every second, re-deriving the state, ticking the slider and
 * redrawing the row on any change. Start and collect clicks run mission tasks and, on success,
 * either redraw the row or destroy it.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.Events;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Utils;

public class ComponentPanelMissionDailyAlliance : ComponentDailyMissionBase {

	public Text dailyAllianceMissionTimeDisplay;
	public Slider dailyAllianceMissionSlider;
	public Text dailyAllianceMissionSliderText;
	public Button dailyAllianceMissionStartButton;
	public Image busySpinner;
	public Button speedUpButton;
	public Text dailyAllianceMissionStartButtonText;					//因为missionComponent不同type会有不同的button文案
	UnityAction dailyAllianceMissionStartButtonClick;					//仅用来储存monoBehavior里的Button点击事件 因为文案不同 所以用了此方法判断点击之后Button做的事情

	/// <summary>
	/// Stays Start until UpdateState first runs from CreateMissionDailyAlliance.
	/// </summary>
	private State state = State.Start;
	private enum State {
		Start,
		InProgress,
		Collect,
		InstantCollect
	}


	public void Awake() {
		speedUpButton.onClick.AddListener (SpeedUpOnClick);
	}



	public override void CreateMissionDailyAlliance(Mission mission, MissionPanel missionPanel) {
		base.CreateMissionDailyAlliance (mission, missionPanel);
		UpdateState ();
		UpdateMissionComponentDisplay ();
	}


	/// <summary>
	/// Activates the button and changes only the alpha of its Image, keeping the existing RGB tint.
	/// </summary>
	private void UpdateButtonColor(Button button, float targetAlpha) {
		button.gameObject.SetActive (true);
		var buttonImage = button.GetComponent<Image> ();
		Color buttonColor = buttonImage.color;
		buttonColor.a = targetAlpha;
		buttonImage.color = buttonColor;
	}

	/// <summary>
	/// Completion is checked first, so a completed mission is always Collect. Instant-finish
	/// eligibility then wins over the started flag: a started mission the player can instant-finish
	/// becomes InstantCollect, not InProgress.
	/// </summary>
	private void UpdateState() {
		Player player = Player.GetCurrentPlayer ();
		if (mission.IsCompleted ()) {
			state = State.Collect;
		} else if (mission.IsStarted ()) {
			if (!mission.CanInstantFinish (player)) {
				state = State.InProgress;
			} else {
				state = State.InstantCollect;
			}
		} else {
			if (!mission.CanInstantFinish (player)) {
				state = State.Start;
			} else {
				state = State.InstantCollect;
			}	
		}	
	}
		

	private void UpdateMissionComponentDisplay() {
		switch (state) {
		case State.Collect:
			//mission end
			dailyAllianceMissionTimeDisplay.enabled = false;
			UpdateButtonColor (dailyAllianceMissionStartButton, 1f);
			dailyAllianceMissionStartButtonText.text = LanguageContext.GetScriptLanguageEntry(buttonCollectRewardTag);
			ButtonUtils.ChangeButtonType (buttonType: ButtonType.GreenActive, button: dailyAllianceMissionStartButton);
			UpdateButtonListener (() => MissionCollectOnClick ());
			dailyAllianceMissionSlider.gameObject.SetActive (false);

			var buttonManager = dailyAllianceMissionStartButton.GetComponent<ButtonManager>();
			buttonManager.buttonType = ButtonManager.ButtonType.CollectReward;

			// Collect has nothing left to count down, so the per-second refresh stops here.
			if (IsInvoking ("RefreshMissionTimer")) {
				CancelInvoke ("RefreshMissionTimer");
			}
			break;
		case State.InProgress:
			//mission in progress
			dailyAllianceMissionSlider.gameObject.SetActive(true);
			dailyAllianceMissionTimeDisplay.enabled = false;
			dailyAllianceMissionStartButton.gameObject.SetActive (false);
			dailyAllianceMissionStartButtonText.text = string.Empty;
			// Remaining seconds are the completion time minus the current server time, for example
			// 3600 minus 3000 shows a 600-second duration.
			dailyAllianceMissionSliderText.text = TimeUtils.GetTimeDurationText (mission.GetTimerCompletionTime () - TimerManager.GetServerTimeSeconds ());
			dailyAllianceMissionSliderText.text = TimeUtils.GetTimeDurationText (mission.GetTimerCompletionTime () - TimerManager.GetServerTimeSeconds ());
			// Slider value comes from the total timer duration and the seconds still remaining.
			dailyAllianceMissionSlider.value = UnityUtils.UpdateProgressSlider (mission.GetTimerDuration (), mission.GetTimerCompletionTime () - TimerManager.GetServerTimeSeconds ());
			break;
		case State.Start:
		case State.InstantCollect:
			//mission not started, enable start button
			dailyAllianceMissionSlider.gameObject.SetActive(false);
			UpdateButtonColor (dailyAllianceMissionStartButton, 1f);
			// Start shows the mission's full duration and wires a normal start. InstantCollect
			// hides the time and wires a start with instant completion.
			if (state == State.Start) {
				dailyAllianceMissionTimeDisplay.enabled = true;
				ButtonUtils.ChangeButtonType (buttonType: ButtonType.PrimaryActive, button: dailyAllianceMissionStartButton);
				dailyAllianceMissionTimeDisplay.text = TimeUtils.GetTimeDurationText (mission.Duration);
				dailyAllianceMissionStartButtonText.text = LanguageContext.GetScriptLanguageEntry(buttonStartTag);
				UpdateButtonListener (() => MissionStartOnClick (false));

			} else {
				dailyAllianceMissionTimeDisplay.enabled = false;
				ButtonUtils.ChangeButtonType (buttonType: ButtonType.GreenActive, button: dailyAllianceMissionStartButton);
				dailyAllianceMissionStartButtonText.text = LanguageContext.GetScriptLanguageEntry(buttonVIPCompleteTag);
				UpdateButtonListener (() => MissionStartOnClick (true));
			}
			var startButtonManager = dailyAllianceMissionStartButton.GetComponent<ButtonManager>();
			// Both start variants mark the ButtonManager as a plain Button, while Collect marks it
			// CollectReward.
			startButtonManager.buttonType = ButtonManager.ButtonType.Button;
			break;
		}
		// The IsInvoking guard stops repeated redraws from stacking extra schedules. The first
		// tick comes one second after scheduling.
		if (state != State.Collect && !IsInvoking ("RefreshMissionTimer")) {
			InvokeRepeating ("RefreshMissionTimer", 1f, 1f);
		}
	}

	/// <summary>
	/// Removes the previously stored lambda before adding the new one, so the button holds only the
	/// current action. Without this, a row redrawn from Start to Collect would fire both the start
	/// and collect handlers. Listeners added elsewhere are left untouched.
	/// </summary>
	private void UpdateButtonListener(UnityAction newAction) {
		if (dailyAllianceMissionStartButtonClick != null) {
			dailyAllianceMissionStartButton.onClick.RemoveListener (dailyAllianceMissionStartButtonClick);
		}
		dailyAllianceMissionStartButtonClick = newAction;
		dailyAllianceMissionStartButton.onClick.AddListener (dailyAllianceMissionStartButtonClick);
	}

	private void RefreshMissionTimer() {
		// The old state is kept so a transition can be detected after UpdateState re-derives it.
		State lastState = state;
		UpdateState ();
		if (state == State.InProgress) {
			if (mission.IsCompleted ()) {
				UpdateMissionComponentDisplay ();
				missionPanel.QuestStartButtonActivationToggle (true, missionCategory);
			} else {
				// The slider keeps ticking from GetTimerTimeRemaining while the mission runs.
				dailyAllianceMissionSliderText.text = TimeUtils.GetTimeDurationText (mission.GetTimerTimeRemaining ());
				dailyAllianceMissionSlider.value = UnityUtils.UpdateProgressSlider (mission.GetTimerDuration (), mission.GetTimerTimeRemaining ());
			}
		}
		//put this separately from above because of sliding button update
		if (lastState != state) {
			UpdateMissionComponentDisplay ();
			// Reaching Collect re-enables the panel's start buttons for this mission category.
			if (state == State.Collect) {
				missionPanel.QuestStartButtonActivationToggle (true, missionCategory);
			}
		}
	}

	private void MissionCollectOnClick() {
		CollectMission ();

	}

	private void MissionStartOnClick(bool isInstantComplete) {
		// Disables the button and shows the spinner before the task runs.
		DisableButton ();

		//initiate mission and start it if not instant complete
		var missionStartTask = new MissionStartTask (mission, isInstantComplete);
		if (missionStartTask.Execute ()) {
			// A normal start turns off the panel's start buttons for this category, then
			// re-derives the state and redraws the row.
			if (!isInstantComplete) {
				missionPanel.QuestStartButtonActivationToggle (false, missionCategory);
				UpdateState ();
				UpdateMissionComponentDisplay ();
			} else {
				// An instant completion removes the whole row.
				ButtonUtils.ChangeButtonType(buttonType: ButtonType.Disabled, button: dailyAllianceMissionStartButton);
				Destroy (gameObject);
			}
		}
	}


	/// <summary>
	/// Returns silently when there is no mission or UI controller. Otherwise the speed-up panel is
	/// initialised with this mission and shown.
	/// </summary>
	private void SpeedUpOnClick() {
		if (mission == null) {
			return;
		}
		UIController uc = UIController.GetUIController ();
		if (uc == null) {
			return;
		}
		Debug.Log ("OPEN SPEEDUP PANEL");
		uc.speedUpPanel.Init (mission);
		ActivityManager.Show(uc.speedUpPanel);
	}
		

	private void CollectMission() {
		DisableButton ();

		var missionCollectTask = new MissionCollectTask (mission);
		// On success the player gains CollectMissions challenge points equal to the mission's
		// Duration, and the row is destroyed.
		if(missionCollectTask.Execute() == true) {
			// Collect challenge progress
			Player player = Player.GetCurrentPlayer ();
			player.AddChallengePoints (ChallengePoint.CollectMissions, mission.Duration);

			Destroy (gameObject);
		}
	}

	private void DisableButton() {
		ButtonUtils.ChangeButtonType(buttonType: ButtonType.Disabled, button: dailyAllianceMissionStartButton);
		busySpinner.gameObject.SetActive (true);
	}

	/// <summary>
	/// handles the toggling of the mission start button. If mission is started or completed then we should not activate the set button.
	/// </summary>
	/// <param name="activating">If set to <c>true</c> will enable button; otherwise disable button.</param>
	public void ActivationToggle(bool activating){
		if (mission.IsInProgress ())
			return;
		if (mission.IsCompleted ())
			return;
		Player player = Player.GetCurrentPlayer ();
		if (mission.CanInstantFinish (player))
			return;
		// Only a not-started mission that cannot be instant-finished reaches this point.
		// Deactivating gives it the SecondaryActive style and makes it non-interactable.
		if (!mission.IsStarted ()) {
			if (activating) {
				ButtonUtils.ChangeButtonType (buttonType: ButtonType.PrimaryActive, button: dailyAllianceMissionStartButton);
			} else {
				ButtonUtils.ChangeButtonType (buttonType: ButtonType.SecondaryActive, button: dailyAllianceMissionStartButton);
			}
			dailyAllianceMissionStartButton.interactable = activating;
		}

	}



	private void OnDisable() {
		// Stops the per-second refresh so it does not run while the row is disabled.
		if (IsInvoking ("RefreshMissionTimer")) {
			CancelInvoke ("RefreshMissionTimer");
		}
	}
}
