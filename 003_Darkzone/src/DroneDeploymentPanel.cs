/*
 * Drives the UI for a structure's drone, which moves through idle, on-mission,
 * waiting-for-collection and cooldown states. Init stores the structure, fills the level and
 * success-chance labels and shows the panel section that matches the drone's state. Dispatch
 * builds a mission code such as "collect_8h" from the dropdown and the selected duration radio
 * button, and then runs a start task. Collecting runs a task and waits for a Collected drone event
 * before showing the result panel and re-initialising. While a mission or cooldown is running, a
 * repeating one-second invoke refreshes its progress bar and switches sections when the timer
 * ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization.Translate;

public class DroneDeploymentPanel : WindowPanel {
    public GameObject missionSelectionPanel;
    public Button dispatchButton;
    public Text successChanceLabel;
    public Text droneLevelLabel;
    public Text timeRemainingLabel;
    public DropdownCustomisation intentDropdown;
    public DroneMissionTypeHelpPanel missionHelpPanel;

    public GameObject missionProgressPanel;
    public Text missionProgressLabel;
    public Slider missionProgressBar;
    public Text inProgressSuccessChanceLabel;

    public Image missionTypeIcon;
    public Text missionRewardLabel;
    public Text missionTypeLabel;

    public GameObject missionResultPanel;
    public Button collectRewardButton;
    public GameObject spinner;

    public GameObject cooldownPanel;
    public Text cooldownLabel;
    public Slider cooldownBar;

    public Button[] radioButtons;
    public Sprite inactiveRadioSprite;
    public Sprite activeRadioSprite;

    public Sprite salvageSprite;
    public Sprite collectSprite;
    public Sprite rescueSprite;

    /// <summary>
    /// Set by Init and read by every state and task method, so Init must run before any button
    /// handler is used.
    /// </summary>
    private Structure structure;
    /// <summary>
    /// Index of the selected duration radio button. It defaults to 0 and is cast to
    /// DroneMissionDurationType in GetMission.
    /// </summary>
    private int activeRadioButton;

    [Translate("Items")]
    public const string salvageObjectiveString = "drone_mission_objective_salvage";
    [Translate("Neutronium")]
    public const string collectObjectiveString = "drone_mission_objective_collect";
    [Translate("Troops")]
    public const string rescueObjectiveString = "drone_mission_objective_rescue";
    [Translate("{0} Hour Mission")]
    public const string hourDurationString = "drone_mission_duration_hour";
    [Translate("{0} Day Mission")]
    public const string dayDurationString = "drone_mission_duration_day";
    [Translate("Discovered")]
    public const string discoveredString = "drone_mission_discovered";
    [Translate("SALVAGE")]
    public const string salvageString = "drone_mission_salvage";
    [Translate("COLLECT")]
    public const string collectString = "drone_mission_collect";
    [Translate("RESCUE")]
    public const string rescueString = "drone_mission_rescue";

    /// <summary>
    /// Listeners are added once in Start. The loop copies i into temp so each radio button's lambda
    /// captures its own index rather than the shared loop variable.
    /// </summary>
    private void Start() {
        dispatchButton.onClick.AddListener(() => {
            DispatchOnClick();
        });

        intentDropdown.onValueChanged.AddListener(delegate (int value) {
            OnIntentValueChange(value);
        });

        collectRewardButton.onClick.AddListener(() => {
            CheckRewardOnClick();
        });

        for (int i = 0; i < radioButtons.Length; i++) {
            int temp = i;
            radioButtons[i].onClick.AddListener(() => {
                SetActiveRadioButton (temp);
            });
        }
    }

    /// <summary>
    /// Returns early when there is no current player, and in that case leaves the labels and state
    /// sections untouched. The structure is still stored.
    /// </summary>
    public void Init(Structure structure) {
        this.structure = structure;
        var player = Player.GetCurrentPlayer();
        if (player == null) {
            return;
        }
        droneLevelLabel.text = player.GetStatValue("drone_mission_tier").ToString();
        CalculateSuccessChance();
        InitDroneState();
    }

    /// <summary>
    /// Each drone state shows exactly one of the four sections. The on-mission case passes the
    /// drone's stored mission subtype so that labels can be built from it.
    /// </summary>
    private void InitDroneState() {
        switch (structure.Drone.GetState()) {
            case Drone.DroneState.OnCooldown:
                SetupCooldownState();
                break;
            case Drone.DroneState.OnMission:
                SetupOccupiedState(structure.Drone.TargetMissionSubtype);
                break;
            case Drone.DroneState.Waiting:
                SetupMissionResultsState();
                break;
            case Drone.DroneState.Idle:
                SetupIdleState();
                break;
        }
    }

    /// <summary>
    /// When the collect task executes successfully, the button is locked behind the spinner and the
    /// panel subscribes to drone events. The result arrives later through OnDroneEvent.
    /// </summary>
    private void CheckRewardOnClick() {
        BaseTask checkReward = new CollectDroneTask(structure);
        if (checkReward.Execute()) {
            ToggleSpinner(true);
            PlayerEvents playerEvents = PlayerEvents.Get();
            if (playerEvents != null) {
                playerEvents.DroneEvent += OnDroneEvent;
            }
        }
    }

    private void OnDroneEvent(object sender, EventArgs e) {
        DroneEventArgs args = e as DroneEventArgs;
        // Non-Collected events are ignored and leave the subscription in place, so the panel keeps
        // waiting for the collection result.
        if (args.eventType != DroneEventType.Collected) return;
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null) {
            playerEvents.DroneEvent -= OnDroneEvent;
        }
        var reward = args.GetReward();
        var uiController = UIController.GetUIController();
        ToggleSpinner(false);
        // A null reward is treated as a failed mission.
        if (reward == null) {
            uiController.mainHudPanel.droneMissionResultPanel.InitFailure();
        } else {
            uiController.mainHudPanel.droneMissionResultPanel.InitSuccess(reward);
        }
        ActivityManager.Show(uiController.mainHudPanel.droneMissionResultPanel, true);
        // Re-initialising reads the drone's new state, so the panel moves out of the waiting
        // section after collection.
        Init(structure);
    }

    /// <summary>
    /// Disables the collect button while the spinner is visible, which blocks repeat collection
    /// requests while one is pending.
    /// </summary>
    private void ToggleSpinner(bool activate) {
        spinner.gameObject.SetActive(activate);
        collectRewardButton.interactable = !activate;
    }

    private void SetActiveRadioButton (int newActiveRadioButton) {
        // Resets the previously active button's sprite before marking the new one, so only one
        // radio button looks selected.
        radioButtons[activeRadioButton].gameObject.GetComponent<Image>().sprite = inactiveRadioSprite;
        radioButtons[newActiveRadioButton].gameObject.GetComponent<Image>().sprite = activeRadioSprite;
        activeRadioButton = newActiveRadioButton;
    }

    private void OnIntentValueChange(int value) {
        CalculateSuccessChance();
    }

    /// <summary>
    /// Dropdown index 0 uses the collect modifier, 1 rescue and 2 salvage. Any other value leaves
    /// the label unchanged.
    /// </summary>
    private void CalculateSuccessChance() {
        if (intentDropdown.value == 0) {
            successChanceLabel.text = CostUtils.DisplayDoublePercentage(GetMissionSuccessChance("drone_collect_failure_modifier"));
        } else if (intentDropdown.value == 1) {
            successChanceLabel.text = CostUtils.DisplayDoublePercentage(GetMissionSuccessChance("drone_rescue_failure_modifier"));
        } else if (intentDropdown.value == 2) {
            successChanceLabel.text = CostUtils.DisplayDoublePercentage(GetMissionSuccessChance("drone_salvage_failure_modifier"));
        }
    }

    /// <summary>
    /// The stat is a failure modifier, so success is its complement. For example, a modifier of
    /// 0.25 gives 0.75.
    /// </summary>
    private double GetMissionSuccessChance(string modifierTag) {
        var stat = Player.GetCurrentPlayer().CalculateStat(modifierTag);
        return 1.0 - stat.CalculateValue();
    }

    /// <summary>
    /// The dropdown value is cast to the category enum and the radio index to the duration enum.
    /// The result is "&lt;category&gt;_&lt;duration&gt;", with salvage as the fallback category. A
    /// radio index outside the listed durations throws.
    /// </summary>
    private string GetMission() {
        DroneMissionCategoryType selectedType = (DroneMissionCategoryType) intentDropdown.value;
        switch ((DroneMissionDurationType) activeRadioButton) {
            case DroneMissionDurationType.Hours_8:
                if (selectedType == DroneMissionCategoryType.Collect) {
                    return "collect_8h";
                } else if (selectedType == DroneMissionCategoryType.Rescue) {
                    return "rescue_8h";
                } else {
                    return "salvage_8h";
                }
            case DroneMissionDurationType.Hours_16:
                if (selectedType == DroneMissionCategoryType.Collect) {
                    return "collect_16h";
                } else if (selectedType == DroneMissionCategoryType.Rescue) {
                    return "rescue_16h";
                } else {
                    return "salvage_16h";
                }
            case DroneMissionDurationType.Hours_24:
                if (selectedType == DroneMissionCategoryType.Collect) {
                    return "collect_24h";
                } else if (selectedType == DroneMissionCategoryType.Rescue) {
                    return "rescue_24h";
                } else {
                    return "salvage_24h";
                }
            case DroneMissionDurationType.Hours_48:
                if (selectedType == DroneMissionCategoryType.Collect) {
                    return "collect_48h";
                } else if (selectedType == DroneMissionCategoryType.Rescue) {
                    return "rescue_48h";
                } else {
                    return "salvage_48h";
                }
            case DroneMissionDurationType.Hours_72:
                if (selectedType == DroneMissionCategoryType.Collect) {
                    return "collect_72h";
                } else if (selectedType == DroneMissionCategoryType.Rescue) {
                    return "rescue_72h";
                } else {
                    return "salvage_72h";
                }
        }
        throw new ArgumentException("Drone mission duration not found!");
    }

    /// <summary>
    /// Switches to the occupied section only when the start task reports success. It uses the
    /// locally built mission code rather than reading it back from the drone.
    /// </summary>
    private void DispatchOnClick() {
        string mission = GetMission();
        BaseTask dispatch = new StartDroneTask(structure, mission);
        if (dispatch.Execute()) {
            SetupOccupiedState(mission);
        }
    }

    private void SetupMissionResultsState() {
        missionSelectionPanel.SetActive(false);
        missionProgressPanel.SetActive(false);
        missionResultPanel.SetActive(true);
        cooldownPanel.SetActive(false);
    }

    /// <summary>
    /// Called every second by InvokeRepeating. It stops itself when the panel object is inactive,
    /// and when the mission has ended it moves to the results section.
    /// </summary>
    private void RefreshMissionProgressBar() {
        if (!gameObject.activeSelf) {
            if (IsInvoking("RefreshMissionProgressBar")) {
                CancelInvoke("RefreshMissionProgressBar");
            }
            return;
        }
        var drone = structure.Drone;
        if (drone.IsOnMission()) {
            DroneMission mission = drone.GetCurrentMission();
            // The mission's full length in seconds and the remaining time feed the progress
            // slider.
            long total = mission.Seconds;
            missionProgressBar.value = UnityUtils.UpdateProgressSlider(total, drone.GetTimeRemaining());
            missionProgressLabel.text = TimeUtils.GetTimeDurationText(drone.GetTimeRemaining());
        } else {
            if (IsInvoking("RefreshMissionProgressBar")) {
                CancelInvoke("RefreshMissionProgressBar");
            }
            SetupMissionResultsState();
        }
    }

    /// <summary>
    /// Stops when the cooldown section is hidden. When the cooldown ends it returns to the idle
    /// section.
    /// </summary>
    private void RefreshCooldownBar() {
        if (!cooldownPanel.activeSelf) {
            if (IsInvoking("RefreshCooldownBar")) {
                CancelInvoke("RefreshCooldownBar");
            }
            return;
        }
        var drone = structure.Drone;
        if (drone.IsOnCooldown()) {
            // The total cooldown length is read from the player's drone_recharge_seconds stat and
            // used as the slider's full span.
            Stat droneCooldownTime = Player.GetCurrentPlayer().CalculateStat("drone_recharge_seconds");
			cooldownBar.value = UnityUtils.UpdateProgressSlider((long)droneCooldownTime.CalculateValue(), drone.GetTimeRemaining());
            cooldownLabel.text = TimeUtils.GetTimeDurationText(drone.GetTimeRemaining());
        } else {
            if (IsInvoking("RefreshCooldownBar")) {
                CancelInvoke("RefreshCooldownBar");
            }
            SetupIdleState();
        }
    }

    private void SetupIdleState() {
        missionSelectionPanel.SetActive(true);
        missionResultPanel.SetActive(false);
        cooldownPanel.SetActive(false);
        missionProgressPanel.SetActive(false);
    }

    private void SetupCooldownState() {
        missionSelectionPanel.SetActive(false);
        missionResultPanel.SetActive(false);
        cooldownPanel.SetActive(true);
        missionProgressPanel.SetActive(false);
        // The IsInvoking check keeps repeated entries into this state from scheduling a second
        // refresh loop. The same check is used in SetupOccupiedState.
        if (!IsInvoking("RefreshCooldownBar")) {
            InvokeRepeating("RefreshCooldownBar", 0f, 1f);
        }
    }

    private void SetupOccupiedState(string missionSubtype) {
        missionSelectionPanel.SetActive(false);
        missionResultPanel.SetActive(false);
        cooldownPanel.SetActive(false);
        missionProgressPanel.SetActive(true);
        if (!IsInvoking("RefreshMissionProgressBar")) {
            InvokeRepeating("RefreshMissionProgressBar", 0f, 1f);
        }
        // Splits the subtype on '_'. For example, "rescue_24h" gives "rescue", which selects the
        // icon, name, reward text and success stat, and "24h", which selects the duration text.
        var split = missionSubtype.Split('_');
        missionTypeIcon.sprite = GetRewardSprite(split[0]);
        missionTypeLabel.text = GetMissionLabel(split[0]) + " | " + GetDurationText(split[1]);
        missionRewardLabel.text = GetRewardText(split[0]);
        inProgressSuccessChanceLabel.text = CostUtils.DisplayDoublePercentage(GetMissionSuccessChance(GetSuccessChanceTag(split[0])));
    }

    /// <summary>
    /// The two public static helpers turn mission code parts into display text. An unknown code
    /// throws.
    /// </summary>
    public static string GetMissionLabel(string code) {
        switch (code) {
            case "salvage":
                return LanguageContext.GetScriptLanguageEntry(salvageString);
            case "collect":
                return LanguageContext.GetScriptLanguageEntry(collectString);
            case "rescue":
                return LanguageContext.GetScriptLanguageEntry(rescueString);
        }
        throw new ArgumentException("String for " + code + " not found!");
    }

	private string GetSuccessChanceTag(string code) {
		switch (code) {
			case "salvage":
				return "drone_salvage_failure_modifier";
			case "collect":
				return "drone_collect_failure_modifier";
			case "rescue":
				return "drone_rescue_failure_modifier";
		}
		throw new ArgumentException("Stat tag for " + code + " not found!");
	}

    /// <summary>
    /// Unlike the other code lookups, an unknown code returns null here instead of throwing, which
    /// leaves the icon without a sprite.
    /// </summary>
    private Sprite GetRewardSprite(string code) {
        switch (code) {
            case "salvage":
                return salvageSprite;
            case "collect":
                return collectSprite;
            case "rescue":
                return rescueSprite;
        }
        return null;
    }

    private string GetRewardText(string code) {
        switch (code) {
            case "salvage":
                return LanguageContext.GetScriptLanguageEntry(salvageObjectiveString);
            case "collect":
                return LanguageContext.GetScriptLanguageEntry(collectObjectiveString);
            case "rescue":
                return LanguageContext.GetScriptLanguageEntry(rescueObjectiveString);
        }
        throw new ArgumentException("Reward text for " + code + " not found!");
    }

    /// <summary>
    /// Durations under a day use the hour template and longer ones use the day template. For
    /// example, "8h" gives the hour text with 8, and "48h" gives the day text with 2.
    /// </summary>
    public static string GetDurationText(string code) {
        switch (code) {
            case "8h":
                return string.Format(LanguageContext.GetScriptLanguageEntry(hourDurationString), "8");
            case "16h":
                return string.Format(LanguageContext.GetScriptLanguageEntry(hourDurationString), "16");
            case "24h":
                return string.Format(LanguageContext.GetScriptLanguageEntry(dayDurationString), "1");
            case "48h":
                return string.Format(LanguageContext.GetScriptLanguageEntry(dayDurationString), "2");
            case "72h":
                return string.Format(LanguageContext.GetScriptLanguageEntry(dayDurationString), "3");
        }
        throw new ArgumentException("Duration text for " + code + " not found!");
    }

    public void OpenHelpPanel() {
        ActivityManager.Show(missionHelpPanel, PanelType.Content);
    }

    public void ClosePanel() {
        ActivityManager.Close();
    }

    public override bool BlockInput() {
        return true;
    }
}
