/*
 * Shows one of the player's deployed rallies as an expandable list entry. Init caches the rally's
 * march, fills the count labels once and calls StageUpdate. StageUpdate styles the entry for the
 * current march stage and starts a once-per-second HandleTimer loop. HandleTimer refreshes the
 * countdown and the visible progress bar, and reruns StageUpdate when the march stage differs from
 * the one last recorded. OnDisable stops the loop, and OnEnable rebuilds the stage visuals and
 * restarts it. The expand button toggles between two fixed heights, and the go-to button switches
 * the HUD to the world map before zooming to the march.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelDeployedRally : AbstractComponentPanelRally {

    /// <summary>
    /// Outgoing marches use this one colour for both the sidebar and the icon outline; returning
    /// marches use the two separate colours below.
    /// </summary>
    private static readonly Color outgoingColor = new Color(52f/255f, 78f/255f, 115f/255f);
    private static readonly Color returningSidebarColor = new Color(152f/255f, 166f/255f, 192f/255f);
    private static readonly Color returningIconColor = new Color(35f/255f, 42f/255f, 64f/255f);

    public Image topBar;
    public Image sidebar;
    public Image iconOutline;
    public Text originLabel;
    public Text destinationLabel;
    public Text timerLabel;
    public Button expandButton;
    public Image expandIndicator;
    public Button goToButton;
    public Button infoButton;
    public Text troopsNumberLabel;
    public Text deploymentPowerLabel;
    public Text rallyContributorsLabel;
    public GameObject infoBox;
    public GameObject timerBox;
    public GameObject locationBox;
    public Slider outgoingProgressBar;
    public Slider returningProgressBar;
    public Sprite topBarIncoming;
    public Sprite topBarOutgoing;

    /// <summary>
    /// Init sets these fields. The march is cached from rally.GetMarch() once and reused by every
    /// later refresh, and stage holds the stage last rendered so HandleTimer can spot a change.
    /// </summary>
    Rally rally;
    March march;
    MarchStage stage;

    public void Awake() {
        expandButton.onClick.AddListener(ExpandButtonOnClick);
        goToButton.onClick.AddListener(GoToButtonOnClick);
        infoButton.onClick.AddListener(InfoButtonOnClick);
    }

    public override void Init(Rally rally, RalliesOverviewPanel parentPanel) {
        this.rally = rally;
        march = rally.GetMarch();
        Collapse();
        InitMarchDetails();
    }

    /// <summary>
    /// Runs when the entry is re-enabled. Unlike InitMarchDetails, it leaves the troop, power and
    /// contributor labels as Init set them and only redoes the size, the stage visuals and the
    /// timer.
    /// </summary>
    private void ReInit() {
        Collapse();
        InitStageVisuals();
        StageUpdate();
    }

    private void InitMarchDetails() {
        troopsNumberLabel.text = TextUtils.DisplayShortenedValue(rally.GetUnitCount());
        deploymentPowerLabel.text = TextUtils.DisplayShortenedValue(rally.GetTotalPower());
        rallyContributorsLabel.text = TextUtils.DisplayShortenedValue(rally.GetContributorsCount());
        InitStageVisuals();
        StageUpdate();
    }

    /// <summary>
    /// Only Marching and Returning get colours here; for any other stage the sidebar, outline and
    /// top bar keep whatever they last showed.
    /// </summary>
    private void InitStageVisuals() {
        if (march.Stage == MarchStage.Marching) {
            SetSidebarOutlineColoursAndTopBar(outgoingColor, outgoingColor, topBarOutgoing);
        } else if (march.Stage == MarchStage.Returning) {
            SetSidebarOutlineColoursAndTopBar(returningSidebarColor, returningIconColor, topBarIncoming);
        }
    }

    private void SetSidebarOutlineColoursAndTopBar(Color sidebarColor, Color iconOutlineColor, Sprite topBarSprite) {
        sidebar.color = sidebarColor;
        iconOutline.color = iconOutlineColor;
        topBar.sprite = topBarSprite;
    }

    /// <summary>
    /// Any stage other than Marching, including Interacting and None, takes the returning layout.
    /// The IsInvoking guard stops a second repeating timer from being stacked when this runs again
    /// from Init or ReInit. The first tick fires at once and then every second.
    /// </summary>
    private void StageUpdate() {
        stage = march.Stage;
        if (march.Stage == MarchStage.Marching) {
            SetGoing();
        } else {
            SetReturning();
        }
        if (!IsInvoking("HandleTimer")) {
            InvokeRepeating("HandleTimer", 0f, 1f);
        }
    }

    /// <summary>
    /// InvokeRepeating calls this method by name, so the string "HandleTimer" used throughout must
    /// match the method name.
    /// </summary>
    private void HandleTimer() {
        // On a stage change the loop is cancelled before StageUpdate, so StageUpdate's guard sees
        // no invoke and starts a fresh one. StageUpdate stores the new stage, so this branch runs
        // once per change.
        if(march != null && stage != march.Stage) {
            if(IsInvoking("HandleTimer")) {
                CancelInvoke("HandleTimer");
            }
            StageUpdate();
        }
        UpdateTimerLabel();
        // Only the bar that SetGoing or SetReturning left active is updated.
        if(outgoingProgressBar.isActiveAndEnabled) {
            outgoingProgressBar.value = MarchProgress();
        }else if(returningProgressBar.isActiveAndEnabled) {
            returningProgressBar.value = MarchProgress();
        }
    }

    /// <summary>
    /// Returns the elapsed fraction of the current stage. For example, start 1000, complete 1060
    /// and server time 1030 give 30 / 60 = 0.5. The value is not clamped here, so it passes 1 once
    /// the complete time has gone by.
    /// </summary>
    private float MarchProgress() {
        if(march.Stage == MarchStage.Interacting || march.Stage == MarchStage.None) {
            return 0f;
        }
        long totalMarchDuration = march.StageCompleteTime - march.StageStartTime;
        long timeSinceMarchBegan = TimerManager.GetServerTimeSeconds() - march.StageStartTime;
        float progress = (float)timeSinceMarchBegan / totalMarchDuration;
        return progress;
    }

    private void UpdateTimerLabel() {
        // Remaining seconds are floored at zero, so an overdue stage shows a zero duration instead
        // of a negative one.
        long secondsUntilMarchUpdate = System.Math.Max(0, march.StageCompleteTime - TimerManager.GetServerTimeSeconds());
        timerLabel.text = TimeUtils.GetTimeDurationText(secondsUntilMarchUpdate);
    }

    private void SetGoing() {
        timerBox.SetActive(true);
        SetSidebarOutlineColoursAndTopBar(outgoingColor, outgoingColor, topBarOutgoing);
        EnableProgressBars(true, false);
        originLabel.text = TextUtils.AddColorTags(rally.GetOwnerName(), TextUtils.friendlyHex);
        destinationLabel.text = SetDestinationLabel();
    }

    /// <summary>
    /// Without a subtype, the destination is shown as a player display name; with one, the location
    /// mold's name is localized. Both forms append the coordinates, for example "Name (12, 34)".
    /// </summary>
    private string SetDestinationLabel() {
        if (string.IsNullOrEmpty(march.DestinationSubtype)) {
            return Player.GetDisplayName(march.DestinationName) + " (" + march.DestinationX + ", " + march.DestinationY + ")";
        }
        LocationMold locationMold = MoldManager.Get().GetMold<LocationMold>(march.DestinationSubtype);
        return LanguageContext.GetServerLanguageEntry(locationMold.name) + " (" + march.DestinationX + ", " + march.DestinationY + ")";
    }

    private void SetReturning() {
        timerBox.SetActive(true);
        SetSidebarOutlineColoursAndTopBar(returningSidebarColor, returningIconColor, topBarIncoming);
        EnableProgressBars(false, true);
        originLabel.text = TextUtils.AddColorTags(rally.GetOwnerName(), TextUtils.friendlyHex);
        destinationLabel.text = SetDestinationLabel();
    }

    private void EnableProgressBars(bool enableOutgoing, bool enableReturning) {
        outgoingProgressBar.gameObject.SetActive(enableOutgoing);
        returningProgressBar.gameObject.SetActive(enableReturning);
    }

    /// <summary>
    /// The 230 threshold sits between the collapsed height of 215 and the expanded height of 320,
    /// so the current height tells which state the entry is in.
    /// </summary>
    private void ExpandButtonOnClick() {
        RectTransform rT = (RectTransform)transform;
        if (rT.sizeDelta.y > 230f) {
            Collapse();
        } else {
            Expand();
        }
    }

    private void Collapse() {
        Resize(false, 215f, 90);
    }

    private void Expand() {
        Resize(true, 320f, 0);
    }

    /// <summary>
    /// Both the RectTransform height and the LayoutElement minHeight are set, so a parent layout
    /// keeps the new height; this needs a LayoutElement on the same object. The indicator is
    /// rotated to 90 degrees when collapsed and to 0 when expanded.
    /// </summary>
    private void Resize(bool isExpand, float height, float zAngle) {
        goToButton.gameObject.SetActive(isExpand);
        infoBox.SetActive(isExpand);
        
        RectTransform rT = (RectTransform)transform;
        rT.sizeDelta = new Vector2(rT.sizeDelta.x, height);
        gameObject.GetComponent<LayoutElement>().minHeight = height;
        
        expandIndicator.gameObject.transform.eulerAngles = new Vector3(0, 0, zAngle);
    }

    /// <summary>
    /// When the HUD is showing something else, the world view is requested and the zoom waits for
    /// the state-change event. When the world map is already showing, it zooms directly.
    /// </summary>
    public void GoToButtonOnClick() {
        ActivityManager.Close();

        MainHUDPanel mainHud = UIController.GetUIController().mainHudPanel;
        HudStateManager hudStateManager = mainHud.hudStateManager;
        if (HudStateManager.GetHudState() != HudState.World) {
            hudStateManager.ShowWorld();
            hudStateManager.OnStateChanged += OnWorldMapTransitionComplete;
        } else {
            OnWorldMapTransitionComplete(HudState.World);
        }
    }

    /// <summary>
    /// Ignores every state except World, so the handler stays subscribed until the world map is
    /// reached and then removes itself at the end. Removing it is harmless on the direct path,
    /// where it was never added.
    /// </summary>
    private void OnWorldMapTransitionComplete(HudState state) {
        if (state != HudState.World) {
            return;
        }
        WorldSelectionController selectionController = WorldSelectionController.GetSelectionController();
        
        if (march.Stage == MarchStage.Interacting) {
            selectionController.controller.ZoomToLocation(march.DestinationX, march.DestinationY);
        }
        // A moving march is located with march.GetProgress(), not MarchProgress. The returning
        // branch swaps the endpoints because the march travels back from the destination to the
        // start.
        if (march.Stage == MarchStage.Marching) {
            Vector2 currentPos = CurrentMarchPosition(new Vector2(march.StartX, march.StartY), new Vector2(march.DestinationX, march.DestinationY), march.GetProgress());
            selectionController.controller.ZoomToLocation((int)currentPos.x, (int)currentPos.y);
        }
        if (march.Stage == MarchStage.Returning) {
            Vector2 currentPos = CurrentMarchPosition(new Vector2(march.DestinationX, march.DestinationY), new Vector2(march.StartX, march.StartY), march.GetProgress());
            selectionController.controller.ZoomToLocation((int)currentPos.x, (int)currentPos.y);
        }

        MainHUDPanel mainHud = UIController.GetUIController().mainHudPanel;
        HudStateManager hudStateManager = mainHud.hudStateManager;
        hudStateManager.OnStateChanged -= OnWorldMapTransitionComplete;
    }

    /// <summary>
    /// Does nothing when the HUD has no rally troop information panel; otherwise it loads this
    /// rally into that panel before showing it.
    /// </summary>
    private void InfoButtonOnClick() {
        UIController uiController = UIController.GetUIController();
        if(uiController.mainHudPanel.rallyTroopInformationPanel != null) {
            uiController.mainHudPanel.rallyTroopInformationPanel.Init(rally, true);
            ActivityManager.Show(uiController.mainHudPanel.rallyTroopInformationPanel);
        }
    }

    /// <summary>
    /// Linear interpolation. For example, start (0, 0), end (10, 20) and progress 0.5 give (5, 10);
    /// callers truncate the result to int for ZoomToLocation.
    /// </summary>
    private Vector2 CurrentMarchPosition(Vector2 startPos, Vector2 end, float progress) {
        return startPos + progress * (end - startPos);
    }

    public void OnEnable() {
        // Before Init there is no march, so nothing is refreshed. After that, enabling restores
        // the visuals and restarts the timer.
        if (march != null) {
            ReInit();
        }
    }

    /// <summary>
    /// Stops the once-per-second refresh while the entry is disabled; OnEnable restarts it through
    /// ReInit.
    /// </summary>
    public void OnDisable() {
        if(IsInvoking("HandleTimer")) {
            CancelInvoke("HandleTimer");
        }
    }

    public override Rally GetRally() {
        return rally;
    }
}
