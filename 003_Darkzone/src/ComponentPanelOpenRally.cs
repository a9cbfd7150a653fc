/*
 * Shows one open rally in a panel row. Init copies troop counts, target name and icon, leader
 * name, capacity and button states from the Rally. It also starts a timer that refreshes the
 * countdown and briefing bar once a second. OnDisable stops that timer and OnEnable restarts it,
 * and OnEnable also rechecks whether the player can still join. Joining opens the march start
 * panel. Cancelling, after a yes/no popup, and deploying now each run a task and destroy the row
 * when the task returns true. Init must run before any timer tick or button click, because they
 * all read the stored rally.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;

public class ComponentPanelOpenRally : AbstractComponentPanelRally {
    public Image iconOutline;
    public Text rallyLeaderName;
    public Text targetName;
    public Text timerLabel;
    public Slider briefingProgressBar;
    public Image targetTypeIcon;
    public Image targetTypeBackground;
    public Button addTroopsButton;
    public Text addTroopsLabel;
    public GameObject addTroopsIcon;

    public Button cancelRallyButton;
    public Button deployNowButton;

    public Button infoButton;

    public Text troopsNumberLabel;

    public Text allianceMembersCountLabel;

    public Slider capacitySlider;

    /// <summary>
    /// The attribute text goes with the key passed to LanguageContext.GetScriptLanguageEntry; the
    /// {0} in rallyCancelPopupMsg is filled with the target's name in AskToCancelRally.
    /// </summary>
    [Translate("Briefing")]
    public const string rallyStateBriefingDescpription = "rally_state_briefing_description";

    [Translate("Rally created by {0}")]
    public const string rallyOwnership = "rally_ownership";

    [Translate("Join Rally")]
    public const string joinRallyLabel = "rally_join_rally";

    [Translate("Rallied!")]
    public const string ralliedLabel = "rally_rallied";

    [Translate("Full")]
    public const string fullRallyLabel = "rally_full";

    [Translate("Other Region")]
    public const string wrongRegionLabel = "rally_wrong_region";

    [Translate("Cancel Rally")]
    public const string rallyCancelPopupTitle = "rally_cancel_popup_title";

    [Translate("Are you sure you'd like to cancel this rally targeting {0}?")]
    public const string rallyCancelPopupMsg = "rally_cancel_popup_message";

    /// <summary>
    /// Shown by OnDeployNowOnClick instead of starting the rally when the situation room level is
    /// below 8.
    /// </summary>
    public LitePanel deployNowInfo;

    /// <summary>
    /// Set only by Init and null until then, which is why OnEnable checks it before touching the
    /// timer or buttons.
    /// </summary>
    private Rally rally;

    /// <summary>
    /// Minimum row heights applied through the LayoutElement; owner rows are taller because
    /// HandleHeight shows the cancel and deploy buttons only to the owner.
    /// </summary>
    private const int yourRallyHeight = 470;
    private const int allyRallyHeight = 370;

    /// <summary>
    /// Listeners are added once per instance here rather than in Init, so calling Init again on the
    /// same row does not stack duplicate handlers.
    /// </summary>
    public void Awake() {
        infoButton.onClick.AddListener (InfoButtonOnClick);
        addTroopsButton.onClick.AddListener(OnAddTroopsOnClick);
        cancelRallyButton.onClick.AddListener(CancelRallyOnClick);
        deployNowButton.onClick.AddListener(OnDeployNowOnClick);
    }

    public override void Init (Rally rally, RalliesOverviewPanel overviewPanel) {
        this.rally = rally;

        // The IsInvoking guard stops a second repeating call from starting when OnEnable has
        // already started the timer or Init runs again; a delay of 0 makes the first tick run at
        // once, then once every second.
        if (!IsInvoking ("RefreshRemainingDuration")) {
            InvokeRepeating ("RefreshRemainingDuration", 0f, 1f);
        }

        // Formats as count/capacity, for example 1200/1500. The label turns orange once the count
        // reaches or passes the capacity.
        troopsNumberLabel.text = CostUtils.LargeValueFormat(rally.GetUnitCount()) + "/" + CostUtils.LargeValueFormat(rally.GetRallyCapacity());
        troopsNumberLabel.color = rally.GetUnitCount() >= rally.GetRallyCapacity() ? TextUtils.orangeColor : TextUtils.highlightedColor;

        // Location targets are named from the LocationMold found by RallyTargetName, translated
        // through the server language. Any other target passes RallyTargetName to
        // Player.GetDisplayName. Both forms then append the target coordinates, such as (120, 45).
        if(rally.GetSituationRoom().RallyTargetType != null && rally.GetSituationRoom().RallyTargetType.Equals("location")) {
            LocationMold locationMold = MoldManager.Get().GetMold<LocationMold>(rally.GetSituationRoom().RallyTargetName);
            targetName.text = LanguageContext.GetServerLanguageEntry(locationMold.name) + " (" + rally.GetTargetDestinationX() + ", " + rally.GetTargetDestinationY() + ")";
        } else {
            targetName.text = Player.GetDisplayName (rally.GetSituationRoom().RallyTargetName) + " (" + rally.GetTargetDestinationX() + ", " + rally.GetTargetDestinationY() + ")";
        }

        // Icon choice: "march" gets the dropship icon, "location" depends on the base type of the
        // location, and any other type looks up the city on the target tile. A null target type
        // leaves the icon and background as they were.
        if (rally.GetSituationRoom().RallyTargetType != null) {
            MarchResources marchResources = ResourceManager.GetMarchResources();
            if (rally.GetSituationRoom().RallyTargetType.Equals("march")) {
                targetTypeIcon.sprite = marchResources.iconDropship;
            } else if (rally.GetSituationRoom().RallyTargetType.Equals("location")) {
                WorldLocationBaseType worldLocationBaseType = EnumUtils.GetWorldLocationBaseType(rally.GetSituationRoom().RallyTargetName);
                // Base types not listed here leave the icon and background unchanged.
                switch (worldLocationBaseType) {
                    case WorldLocationBaseType.Aliens:
                        targetTypeIcon.sprite = marchResources.iconAlien;
                        targetTypeBackground.sprite = marchResources.iconAlienBackground;
                        // A null material makes the Image draw with Unity's default UI material
                        // again.
                        targetTypeBackground.material = null;
                        break;
                    case WorldLocationBaseType.BlackOpsSector:
                        targetTypeIcon.sprite = marchResources.iconBlackOps;
                        targetTypeBackground.sprite = marchResources.iconBlackOpsBackground;
                        targetTypeBackground.material = null;
                        break;
                    case WorldLocationBaseType.CrashedDropship:
                        targetTypeIcon.sprite = marchResources.iconCrashedDropship;
                        targetTypeBackground.sprite = marchResources.iconCrashedDropshipBackground;
                        targetTypeBackground.material = null;
                        break;
                    case WorldLocationBaseType.CovertTestingStation:
                        targetTypeIcon.sprite = marchResources.iconCrashedDropship;
                        targetTypeBackground.sprite = marchResources.iconCrashedDropshipBackground;
                        targetTypeBackground.material = null;
                        break;
                }
            } else {
                // The realm cache belongs to the current player's realm. When the tile has no grid
                // data, realmCity stays null and neither city branch below changes the icon.
                RealmCache realmCache = RealmController.Get().GetRealmCache(MeltaTro.Data.Player.GetCurrentPlayer().realmUID.GetUniqueId());
                RealmGridData gridData = realmCache.GetGridDataFromTile(rally.GetTargetDestinationX(), rally.GetTargetDestinationY());
                RealmCity realmCity = gridData != null ? gridData.GetRealmCityAt (rally.GetTargetDestinationX(), rally.GetTargetDestinationY()) : null;
                // Home cities get the city icon. Outposts share one background, and their icon
                // depends on whether the structure is a HarvestOutpost; any other outpost gets the
                // strategic icon.
                if (realmCity != null && realmCity.city.IsHome()) {
                    targetTypeIcon.sprite = marchResources.iconCity;
                } else if (realmCity != null && realmCity.city.IsOutpost()) {
                    if (realmCity.city.GetOutpostStructure().StructureType == StructureType.HarvestOutpost) {
                        targetTypeBackground.sprite = marchResources.iconOutpostBackground;
                        targetTypeIcon.sprite = marchResources.iconOutpostHarvest;
                    } else {
                        targetTypeBackground.sprite = marchResources.iconOutpostBackground;
                        targetTypeIcon.sprite = marchResources.iconOutpostStrategic;
                    }
                }
            }
        }

        allianceMembersCountLabel.text = rally.GetContributorsCount().ToString();

        // Passes the full capacity and the capacity still open to UnityUtils.UpdateProgressSlider
        // to get the slider value.
        capacitySlider.value = UnityUtils.UpdateProgressSlider(rally.GetRallyCapacity(), rally.GetRemainingRallyCapacity());

        // The owner sees their own name in the highlight colour and bold; other players see it in
        // the friendly colour without bold.
        var isMyRally = rally.GetOwnerUid() == Player.GetCurrentPlayer().UniqueId;
        var hex = isMyRally ? TextUtils.highlightedHex : TextUtils.friendlyHex;
        var playerName = TextUtils.AddColorTags(rally.GetOwnerName(), hex);
        rallyLeaderName.text = isMyRally ? "<b>" + playerName + "</b>" : playerName;

        // These helpers read this.rally, so they must run after the assignment at the top of Init.
        HandleDeployNowButton();
        UpdateAddTroopsButton(rally);
        HandleHeight();
    }

    private void HandleHeight() {
        var ownedByMe = rally.GetOwnerUid() == Player.GetCurrentPlayer().UniqueId;
        // Besides setting the height, this hides the cancel and deploy buttons from anyone who
        // does not own the rally.
        gameObject.GetComponent<LayoutElement>().minHeight = ownedByMe ? yourRallyHeight : allyRallyHeight;
        cancelRallyButton.gameObject.SetActive(ownedByMe);
        deployNowButton.gameObject.SetActive(ownedByMe);
    }

    private void HandleDeployNowButton() {
        // The style changes only when the room is below RallyUtils.GetRallyGoLevel or the rally
        // holds no units; otherwise the button keeps the style it already had.
        if (rally.GetSituationRoom().Level < RallyUtils.GetRallyGoLevel() || rally.GetUnitCount() <= 0) {
            ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, deployNowButton);
        }
    }

    /// <summary>
    /// The first matching case wins: a join march already sent to the rally city, then one of the
    /// player's own unit groups in the rally, both shown as Rallied with the icon. Next come a full
    /// rally, then a rally in another realm. Only when none of these apply does the button become
    /// the active Join Rally button.
    /// </summary>
    private void UpdateAddTroopsButton (Rally rally) {
        Player player = Player.GetCurrentPlayer();
        if (RallyUtils.HasAlreadySentJoinMarch(rally.GetSituationRoom().City.X, rally.GetSituationRoom().City.Y)) {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, addTroopsButton);
            addTroopsLabel.text = LanguageContext.GetScriptLanguageEntry(ralliedLabel);
            addTroopsIcon.SetActive(true);
        } else {
            List<UnitGroup> unitGroups = rally.GetUnitGroups();
            // The early return keeps the full and region checks from overwriting the Rallied
            // state.
            foreach (UnitGroup unitGroup in unitGroups) {
                if (unitGroup.Owner == player.UniqueId) {
                    ButtonUtils.ChangeButtonType(ButtonType.Disabled, addTroopsButton);
                    addTroopsLabel.text = LanguageContext.GetScriptLanguageEntry(ralliedLabel);
                    addTroopsIcon.SetActive(true);
                    return;
                }
            }
            if (rally.IsFull ()) {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, addTroopsButton);
                addTroopsLabel.text = LanguageContext.GetScriptLanguageEntry(fullRallyLabel);
                addTroopsIcon.SetActive(false);
            } else if (rally.GetRealmUID() != player.realmUID.GetUniqueId()) {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, addTroopsButton);
                addTroopsLabel.text = LanguageContext.GetScriptLanguageEntry(wrongRegionLabel);
                addTroopsIcon.SetActive(false);
            } else {
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, addTroopsButton);
                addTroopsLabel.text = LanguageContext.GetScriptLanguageEntry(joinRallyLabel);
                addTroopsIcon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A row enabled before Init skips this step. After Init, showing the row again refreshes the
    /// join button, since the join state may have changed while it was hidden, and restarts the
    /// timer that OnDisable cancelled.
    /// </summary>
    public void OnEnable () {
        if (rally != null) {
            UpdateAddTroopsButton(rally);
            if (!IsInvoking ("RefreshRemainingDuration")) {
                InvokeRepeating ("RefreshRemainingDuration", 0f, 1f);
            }
        }
    }

    /// <summary>
    /// Stops the timer while hidden. It is started again by Init, or by OnEnable once a rally has
    /// been set.
    /// </summary>
    public void OnDisable () {
        if (IsInvoking ("RefreshRemainingDuration")) {
            CancelInvoke ("RefreshRemainingDuration");
        }
    }

    /// <summary>
    /// InvokeRepeating calls this method by its string name, so renaming it without changing those
    /// strings would silently stop the timer. The bar is computed from the total RallyDuration and
    /// the time still remaining.
    /// </summary>
    private void RefreshRemainingDuration() {
        long timeRemaining = rally.GetTimeRemaining();
        timerLabel.text = TimeUtils.GetTimeDurationText (timeRemaining);

        briefingProgressBar.value = UnityUtils.UpdateProgressSlider (rally.GetSituationRoom().RallyDuration, rally.GetTimeRemaining ());
    }

    private void InfoButtonOnClick () {
        UIController uiController = UIController.GetUIController ();
        // If the information panel reference is missing, nothing happens.
        if (uiController.mainHudPanel.rallyTroopInformationPanel != null) {
            uiController.mainHudPanel.rallyTroopInformationPanel.Init (rally, true);
            ActivityManager.Show (uiController.mainHudPanel.rallyTroopInformationPanel);
        }
    }

    private void OnAddTroopsOnClick () {
        GoToAddTroopsPanel(rally);
    }

    /// <summary>
    /// Static, so other code can open the join flow for a rally without having a row. The march
    /// targets the coordinates of the rally's city. An earlier join march only logs a warning; the
    /// panel still opens.
    /// </summary>
    public static void GoToAddTroopsPanel(Rally rally) {
        int rallyX = rally.GetSituationRoom().City.X;
        int rallyY = rally.GetSituationRoom().City.Y;

        bool didSendCancelMarch = RallyUtils.HasAlreadySentJoinMarch(rallyX, rallyY);
        if (didSendCancelMarch) {
            LogUtils.LogWarning("Already sent join march to player.");
        }

        UIController uiController = UIController.GetUIController ();
        // Without a UI controller, no panel is shown.
        if (uiController != null) {
            MarchStartPanel marchStartPanel = uiController.marchUI.marchStartPanel;
            marchStartPanel.Init (MarchIntent.JoinRally, new RealmVector(rallyX, rallyY), rally);
            ActivityManager.Show(marchStartPanel);
        }
    }

    private void CancelRallyOnClick() {
        AskToCancelRally ();
    }

    private void AskToCancelRally() {
        string comment = null;
        // The target name is built the same way as in Init, but without coordinates.
        if (rally.GetSituationRoom().RallyTargetType != null && rally.GetSituationRoom().RallyTargetType.Equals("location")) {
            LocationMold locationMold = MoldManager.Get().GetMold<LocationMold>(rally.GetSituationRoom().RallyTargetName);
            comment = string.Format(LanguageContext.GetScriptLanguageEntry(rallyCancelPopupMsg), LanguageContext.GetServerLanguageEntry(locationMold.name));
        } else {
            comment = string.Format(LanguageContext.GetScriptLanguageEntry(rallyCancelPopupMsg), Player.GetDisplayName(rally.GetSituationRoom().RallyTargetName));
        }
        NotificationBox notificationBox = NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(rallyCancelPopupTitle),
            comment,
            NotificationStyle.Attention, NotificationBoxDisplayType.HighDetail,
            NotificationButtonStyle.DefaultButtonYes, NotificationButtonStyle.DefaultButtonNo);
        // OnResultEvent removes this handler again when the box reports a result.
        notificationBox.ResultEvent += OnResultEvent;
    }

    /// <summary>
    /// The handler unsubscribes first so the box no longer refers to this row. Result1 is the first
    /// button, DefaultButtonYes, and only that result cancels. The row is destroyed only when
    /// Execute returns true; otherwise it stays on screen.
    /// </summary>
    private void OnResultEvent(AbstractNotificationBox messageBox, NotificationBoxResult result) {
        if (messageBox != null) {
            messageBox.ResultEvent -= OnResultEvent;
        }
        if (result == NotificationBoxResult.Result1) {
            CancelRallyTask task = new CancelRallyTask(rally.GetSituationRoom ());
            if(task.Execute()) {
                Destroy (gameObject);
            }
        }
    }

    private void OnDeployNowOnClick() {
        // Below level 8 the info panel opens and no task is created.
        if(rally.GetSituationRoom().Level < 8) {
            deployNowInfo.gameObject.SetActive(true);
            return;
        }
        
        StartRallyTask task = new StartRallyTask(rally.GetSituationRoom());
        if(task.Execute()) {
            Destroy (gameObject);
        }
    }

    /// <summary>
    /// Returns null if Init has not run yet.
    /// </summary>
    public override Rally GetRally () {
        return rally;
    }
}
