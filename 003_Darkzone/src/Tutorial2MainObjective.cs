/*
 * Guides the player through building a HydroponicFarm on an exterior plot and then collecting the
 * matching objective reward. Activate subscribes to structure events, maps the player's server
 * tutorial record (absent, BuildingFarm or CompleteFarm) to a local stage in currentStep, and
 * calls ShowStep. ShowStep dispatches on currentStep to a per-stage method that places indicators,
 * moves the camera and rebinds the overlay mask button. Progress routes incoming tutorial events
 * to per-stage checks, which advance currentStep and call ShowStep again. Structure events and
 * panel close events can also change the stage, and OnCompleted and SetInactive remove the
 * structure event handler.
 */
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;

public class Tutorial2MainObjective : TutorialBase
{
    /// <summary>
    /// Server step indices this tutorial uses. The values equal those of ServerSteps, which
    /// Activate compares with the record's GetStepIndex.
    /// </summary>
    public static int[] serverSteps = {1, 2, 3};
    public static string tutorial2ServerString = "2_main_objective";

    /// <summary>
    /// Step indices of the server-side record. Activate resumes from BuildingFarm or CompleteFarm;
    /// any other index leaves currentStep as it was.
    /// </summary>
    private enum ServerSteps
    {
        BuildingFarm = 1,
        CompleteFarm = 2,
        CollectFarmObjective = 3
    }

    /// <summary>
    /// Local stages, stored as ints in currentStep. The order is not strictly linear:
    /// ClickConfirmBuild returns to ClickBuildButton, ClickFreeButton and ClickUpgradingPlot
    /// alternate, and OnStructureEvent jumps to ClickFreeButton or OpenMissionPanel from any stage.
    /// </summary>
    private enum TutorialStages
    {
        ShowStructurePopup = 0,
        ClickPlot = 1,
        ClickBuildButton = 2,
        ClickFarmInStructurePanel = 3,
        ClickConfirmBuild = 4,
        ClickFreeButton = 5,
        ClickUpgradingPlot = 6,
        OpenMissionPanel = 7,
        CollectObjectiveReward = 8,
        Complete = 9
    }

    /// <summary>
    /// Key shown on the plot indicator in ShowStepClickPlot and ShowStepClickUpgradingPlot. The
    /// Translate attribute pairs it with its English text.
    /// </summary>
    [Translate("Tap to Select the Geoponic Farm")]
    private static readonly string farmUIText = "tutorial_2_farm_ui";

    /// <summary>
    /// Key for the message on the collect-reward indicator in ShowStepCollectObjectiveReward.
    /// </summary>
    [Translate("Click this button to collect your reward!")]
    private static readonly string rewardMessage = "tutorial_2_reward_message";
    /// <summary>
    /// Exterior slot chosen by the latest AddIndicatorToSpecificSlotOrStructure call. It drives the
    /// camera move and the slot lookup within the same show step.
    /// </summary>
    private int slotId;

    public Tutorial2MainObjective(string stageName)
        : base(stageName)
    {
    }

    public override void Activate()
    {
        // base.Activate runs first, then the structure handler is attached. OnCompleted and
        // SetInactive detach it again.
        base.Activate();

        var playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.StructureEvent += OnStructureEvent;
        }

        var player = MeltaTro.Data.Player.GetCurrentPlayer();
        var tutorial = player.tutorials.Get(tutorial2ServerString);

        // With no server record yet, the tutorial starts at the intro popup. No TutorialTask runs
        // here; OnStructureEvent executes it once farm construction begins.
        if (tutorial == null)
        {
            currentStep = (int) TutorialStages.ShowStructurePopup;
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendTutorial(new[] {stageName, "Start"});
        }
        else if (tutorial.GetStepIndex() == (int) ServerSteps.BuildingFarm)
        {
            // A record at BuildingFarm means a farm exists. If it is still upgrading, the tutorial
            // resumes at ClickUpgradingPlot. Otherwise TutorialTask is executed to move the record
            // on, and the stage goes straight to OpenMissionPanel.
            var structure = player.GetHome().GetStructureByBuildingType(StructureType.HydroponicFarm);
            if (structure.IsUpgrading())
            {
                currentStep = (int) TutorialStages.ClickUpgradingPlot;
            }
            else
            {
                var task = (BaseTask) new TutorialTask(tutorial2ServerString);
                task.Execute();
                currentStep = (int) TutorialStages.OpenMissionPanel;
            }
        }
        else if (tutorial.GetStepIndex() == (int) ServerSteps.CompleteFarm)
        {
            // A record at CompleteFarm with the farm objective at level 1 or more finishes at
            // once, doing the same closing work as CheckStepCollectObjectiveReward. Otherwise the
            // player is pointed at the mission panel again.
            var objectiveFarm = player.GetObjective("objective_hydroponicfarm");
            if (objectiveFarm != null && objectiveFarm.Level >= 1)
            {
                MeltaTro.Analytics.AnalyticsEventsManager.Get()
                    .SendTutorial(new[] {stageName, "CollectObjectiveReward"});
                ActivityManager.Close(false);
                if (tutorialController.tutorial2TapCollectReward != null)
                {
                    tutorialController.tutorial2TapCollectReward.SetActive(false);
                }
                var task = (BaseTask) new TutorialTask(tutorial2ServerString);
                task.Execute();
                currentStep = (int) TutorialStages.Complete;
            }
            else
            {
                currentStep = (int) TutorialStages.OpenMissionPanel;
            }
        }
        // Runs for every branch, including a record at an index no branch matches, so whatever
        // stage is in currentStep gets shown.
        ShowStep();
    }

    public override void ShowStep()
    {
        base.ShowStep();
        // Sets the default overlay state for every stage. ShowStepStructurePopup and
        // ShowStepComplete call UpdateTutorialOverlay again afterwards and override it, so this
        // call must stay before the switch.
        tutorialController.UpdateTutorialOverlay(true, false, true, true);
        switch (currentStep)
        {
            case (int) TutorialStages.ClickPlot:
                ShowStepClickPlot();
                break;
            case (int) TutorialStages.ClickBuildButton:
                ShowStepClickBuildButton();
                break;
            case (int) TutorialStages.ClickFarmInStructurePanel:
                ShowBuildIndicator(StructureType.HydroponicFarm);
                break;
            case (int) TutorialStages.ClickConfirmBuild:
                ShowStepClickConfirmBuild();
                break;
            case (int) TutorialStages.ClickFreeButton:
                ShowStepClickFreeButton();
                break;
            case (int) TutorialStages.ClickUpgradingPlot:
                ShowStepClickUpgradingPlot();
                break;
            case (int) TutorialStages.OpenMissionPanel:
                ShowStepOpenMissionPanel();
                break;
            case (int) TutorialStages.ShowStructurePopup:
                ShowStepStructurePopup();
                break;
            case (int) TutorialStages.CollectObjectiveReward:
                ShowStepCollectObjectiveReward();
                break;
            case (int) TutorialStages.Complete:
                ShowStepComplete();
                break;
        }
    }

    /// <summary>
    /// The popup advances through OnDisplayStateChanged rather than Progress, which is why Progress
    /// has no case for this stage.
    /// </summary>
    private void ShowStepStructurePopup()
    {
        tutorialController.UpdateTutorialOverlay(true, false, false, false);
        tutorialController.tutorial2BuildingPanel.DisplayStateChanged += OnDisplayStateChanged;
        tutorialController.tutorial2BuildingPanel.ShowTutorialBasePanel();
    }

    private void ShowStepClickPlot()
    {
        // Drops any current selection before the plot is highlighted, so the mask-button click
        // below starts with nothing selected.
        var selectionController = CitySelectionController.GetSelectionController();
        if (selectionController.selection != null) {
          selectionController.selection.Deselect();
        }
        tutorialController.tutorial2TapFarmPlot.SetActive(true);
        // Passes null as the structure type, whereas ShowStepClickUpgradingPlot passes
        // HydroponicFarm. The returned slot id feeds the camera move and the slot lookup.
        slotId = tutorialController.AddIndicatorToSpecificSlotOrStructure(
            TextUtils.tapExteriorPlotText, farmUIText, SlotType.Exterior, null);
        tutorialController.CameraToPlot(slotId, SlotType.Exterior);
        var slotController = SlotController.GetSlotController();
        var slot = slotController.Get(SlotType.Exterior, slotId);
        // Only this step tracks the slot with the farm's world offset. ShowStepClickUpgradingPlot
        // tracks its slot without an offset.
        var offset = TutorialOffsets.GetWorldOffset(StructureType.HydroponicFarm);
        tutorialController.tutorialOverlay.SetTrackedWorldObject(slot.gameObject, offset);
        // Each stage clears the mask button and adds its own handler, so a click only runs the
        // current stage's action. Here the click selects the slot's object, which is how the slot
        // event that CheckStepClickPlot waits for is produced.
        tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
        tutorialController.tutorialMaskButton.onClick.AddListener(
            delegate {
                CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot.gameObject);
            }
        );
    }

    private void ShowStepClickBuildButton()
    {
        var button = tutorialController.RemovePlotSelectionAndAddTapSlot();
        tutorialController.ShowOverlayOnButton(button);
    }

    private void ShowStepClickConfirmBuild()
    {
        SetBuildPanelIndicator(null);
        tutorialController.DisplayTutorialUIElementSlowBuildIndicator(tutorialController.buildConfirmIndicator);
    }

    private void ShowStepClickFreeButton()
    {
        var button = tutorialController.RemovePlotSelectionAndAddTapFreeSlot();
        tutorialController.ShowOverlayOnButton(button);
    }

    private void ShowStepClickUpgradingPlot()
    {
        slotId = tutorialController.AddIndicatorToSpecificSlotOrStructure(TextUtils.tapExteriorPlotText,
            farmUIText, SlotType.Exterior, StructureType.HydroponicFarm);
        tutorialController.CameraToPlot(slotId, SlotType.Exterior);
        var slotController = SlotController.GetSlotController();
        var slot = slotController.Get(SlotType.Exterior, slotId);
        tutorialController.tutorialOverlay.SetTrackedWorldObject(slot.gameObject);
        tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
        tutorialController.tutorialMaskButton.onClick.AddListener(
            delegate {
                CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot.gameObject);
            }
        );
    }

    private void ShowStepOpenMissionPanel()
    {
        tutorialController.tutorial2Objectives.SetActive(true);
        tutorialController.DisplayTutorialUIElementRecommendedObjectiveIndicator(
            tutorialController.recommendedObjectiveIndicator);
    }

    private void ShowStepCollectObjectiveReward()
    {
        tutorialController.tutorial2TapCollectReward.SetActive(true);
        // Fetches the farm objective's mold and casts it to Objective for the indicator. Level 1
        // matches the only level CheckStepCollectObjectiveReward accepts.
        var objectiveMold = BelsaNex.ClientUnity.Data.MoldManager.Get().GetMold<BelsaNex.ClientUnity.Data.ObjectiveMold>("objective_hydroponicfarm");
        var collectButton = tutorialController.DisplayObjectiveCollectRewardIndicator((Objective) objectiveMold, 1, rewardMessage);
        // The overlay tracks the button's child named Collect Text. Transform.Find returns null
        // when no such child exists, and reading gameObject from it then throws.
        tutorialController.tutorialOverlay.SetTrackedCanvasObject(collectButton.transform.Find("Collect Text").gameObject);
        tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
        // One PointerEventData is created when the step is shown and reused for every click. A
        // mask-button click is forwarded as a pointer click to the collect button, so the collect
        // button's own click handlers run.
        var pointer = new PointerEventData(EventSystem.current);
        tutorialController.tutorialMaskButton.onClick.AddListener(
            delegate {
                ExecuteEvents.Execute(collectButton, pointer, ExecuteEvents.pointerClickHandler);
            }
        );
    }

    private void ShowStepComplete()
    {
        // The indicator instance may be null, for example when Activate jumps straight to
        // Complete, so it is destroyed only if present.
        if (tutorialController.objectiveCollectRewardIndicatorInstance != null)
        {
            UnityEngine.Object.Destroy(tutorialController.objectiveCollectRewardIndicatorInstance);
        }
        tutorialController.UpdateTutorialOverlay(false, false, false, false);
    }

    public override void Progress(TutorialEventArgs tutorialEvent)
    {
        // Stages without a case here, such as ShowStructurePopup, ignore events. At Complete, the
        // next event of any type triggers OnCompleted.
        switch (currentStep)
        {
            case (int) TutorialStages.ClickPlot:
                CheckStepClickPlot(tutorialEvent);
                break;
            case (int) TutorialStages.ClickBuildButton:
                CheckStepClickBuildButton(tutorialEvent);
                break;
            case (int) TutorialStages.ClickFarmInStructurePanel:
                CheckStepClickFarmInStructurePanel(tutorialEvent);
                break;
            case (int) TutorialStages.ClickConfirmBuild:
                CheckStepClickConfirmBuild(tutorialEvent);
                break;
            case (int) TutorialStages.ClickFreeButton:
                CheckStepClickFreeButton(tutorialEvent);
                break;
            case (int) TutorialStages.ClickUpgradingPlot:
                CheckStepClickUpgradingPlot(tutorialEvent);
                break;
            case (int) TutorialStages.OpenMissionPanel:
                CheckStepOpenMissionPanel(tutorialEvent);
                break;
            case (int) TutorialStages.CollectObjectiveReward:
                CheckStepCollectObjectiveReward(tutorialEvent);
                break;
            case (int) TutorialStages.Complete:
                OnCompleted();
                break;
        }
    }

    private void CheckStepClickPlot(TutorialEventArgs eventArgs)
    {
        // Only a slot event that passes Validate for an exterior slot advances the stage. The
        // plot-tapping hint is hidden before moving on.
        if (eventArgs.EventType == TutorialEventType.Slot &&
            ((TutorialEventSlotArgs) eventArgs).Validate(SlotType.Exterior, true))
        {
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendTutorial(new[] {stageName, "ClickPlot"});
            tutorialController.tutorial2TapFarmPlot.SetActive(false);
            currentStep = (int) TutorialStages.ClickBuildButton;
            ShowStep();
        }
    }

    private void CheckStepClickBuildButton(TutorialEventArgs eventArgs)
    {
        // The build button is fetched on every event and compared by reference with the click
        // target.
        var button = UIController.GetUIController().slotSelectionPanel.GetButton(SlotButtonType.Build);
        if (eventArgs.EventType == TutorialEventType.Click &&
            ((TutorialEventClickArgs) eventArgs).target == button)
        {
            MeltaTro.Analytics.AnalyticsEventsManager.Get()
                .SendTutorial(new[] {stageName, "ClickBuildButton"});
            currentStep = (int) TutorialStages.ClickFarmInStructurePanel;
            ShowStep();
        }
    }

    private void CheckStepClickFarmInStructurePanel(TutorialEventArgs eventArgs)
    {
        // Advances only when the confirm panel event passes ValidatePanel with true and its
        // BuildConfirmController reports HydroponicFarm. Choosing another structure leaves the
        // stage unchanged.
        if (eventArgs.EventType == TutorialEventType.Panel &&
            ((TutorialEventPanelArgs) eventArgs).ValidatePanel<BaseConfirmPanel>(true))
        {
            var baseConfirmPanel = UIController.GetUIController().baseConfirmPanel;
            var buildConfirmController = (BuildConfirmController) baseConfirmPanel.Controller;
            if (buildConfirmController.GetStructureType() == StructureType.HydroponicFarm)
            {
                MeltaTro.Analytics.AnalyticsEventsManager.Get().SendTutorial(new[]
                {
                    stageName, "ClickFarmInStructurePanel"
                });
                SetStep((int) TutorialStages.ClickConfirmBuild);
                ShowStep();
            }
        }
    }

    private void CheckStepClickConfirmBuild(TutorialEventArgs eventArgs)
    {
        // A confirm-panel event that passes ValidatePanel with false moves back to
        // ClickBuildButton. The move on to ClickFreeButton comes from OnStructureEvent, when the
        // farm is added or its construction starts.
        if (eventArgs.EventType == TutorialEventType.Panel && ((TutorialEventPanelArgs) eventArgs).ValidatePanel<BaseConfirmPanel>(false))
        {
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendTutorial(new[]
            {
                stageName, "ClickConfirmBuild"
            });
            currentStep = (int) TutorialStages.ClickBuildButton;
            ShowStep();
        }
    }

    private void CheckStepClickFreeButton(TutorialEventArgs eventArgs)
    {
        // Any slot event with isSelected false advances the stage, whichever slot it concerns.
        if (eventArgs.EventType == TutorialEventType.Slot && ((TutorialEventSlotArgs) eventArgs).isSelected == false)
        {
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendTutorial(new[]
            {
                stageName, "ClickFreeButton"
            });
            currentStep = (int) TutorialStages.ClickUpgradingPlot;
            ShowStep();
        }
    }

    private void CheckStepClickUpgradingPlot(TutorialEventArgs eventArgs)
    {
        // Selecting a slot advances only if a farm exists at the event's slotPosition and is
        // upgrading. The stage then goes back to ClickFreeButton, so these two stages alternate
        // until OnStructureEvent sees construction complete.
        if (eventArgs.EventType == TutorialEventType.Slot &&
            ((TutorialEventSlotArgs) eventArgs).isSelected == true)
        {
            var slotEvent = (TutorialEventSlotArgs) eventArgs;
            var upgrading = 
                MeltaTro.Data.Player.GetCurrentHome().GetStructureByType(
                    EnumUtils.GetStructureSubtype(StructureType.HydroponicFarm), slotEvent.slotPosition);
            if (upgrading != null && upgrading.IsUpgrading())
            {
                MeltaTro.Analytics.AnalyticsEventsManager.Get().SendTutorial(new[]
                {
                    stageName, "ClickUpgradingPlot"
                });
                currentStep = (int) TutorialStages.ClickFreeButton;
                ShowStep();
            }
        }
    }

    private void CheckStepShowMissionPopup(TutorialEventArgs eventArgs)
    {
    }

    private void CheckStepOpenMissionPanel(TutorialEventArgs eventArgs)
    {
        // Opening the mission panel hides the objectives hint shown by ShowStepOpenMissionPanel
        // and moves on to reward collection.
        if (eventArgs.EventType == TutorialEventType.Panel && ((TutorialEventPanelArgs)eventArgs).ValidatePanel<MissionPanel>(true))
        {
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendTutorial(new[] {stageName, "OpenMissionPanel"});
            tutorialController.tutorial2Objectives.SetActive(false);
            currentStep = (int) TutorialStages.CollectObjectiveReward;
            ShowStep();
        }
    }
    
    private void CheckStepCollectObjectiveReward(TutorialEventArgs eventArgs)
    {
        // Accepts only a reward event for the farm objective at level 1. A level 2 reward for the
        // same objective, or any other objective, leaves the stage unchanged. On success it closes
        // the current activity, hides the collect hint, executes TutorialTask for the record and
        // shows Complete.
        if (eventArgs.EventType == TutorialEventType.Reward && ((TutorialEventRewardArgs) eventArgs).objective != null)
        {
            var objective = ((TutorialEventRewardArgs) eventArgs).objective;
            if (objective.Subtype.Equals("objective_hydroponicfarm") && objective.Level == 1)
            {
                MeltaTro.Analytics.AnalyticsEventsManager.Get()
                    .SendTutorial(new[] {stageName, "CollectObjectiveReward"});
                var activity = ActivityManager.GetActivityManager();
                activity.GetActivity().Close(false);
                tutorialController.tutorial2TapCollectReward.SetActive(false);
                var task = (BaseTask) new TutorialTask(tutorial2ServerString);
                task.Execute();
                currentStep = (int) TutorialStages.Complete;
                ShowStep();
            }
        }
    }

    private void OnDisplayStateChanged(TutorialBaseUIPanel panel, TutorialPanelDisplayState state)
    {
        // Ignores other panels and other states. The handler detaches itself before advancing, so
        // a later close of the same panel cannot restart ClickPlot.
        if (state == TutorialPanelDisplayState.Closed && panel == tutorialController.tutorial2BuildingPanel)
        {
            tutorialController.tutorial2BuildingPanel.DisplayStateChanged -= OnDisplayStateChanged;
            currentStep = (int) TutorialStages.ClickPlot;
            ShowStep();
        }
    }

    private void OnStructureEvent(object sender, EventArgs e)
    {
        var structureEvent = e as StructureEventArgs;
        switch (structureEvent.EventType)
        {
            // Adding, starting and resuming construction share one path, and
            // StartedOrResumedStructure decides whether the event concerns a HydroponicFarm. The
            // jump to ClickFreeButton does not check currentStep, so it can happen from any stage,
            // including the intro popup.
            case StructureEventType.StructureAdded:
            case StructureEventType.StructureConstructionStarted:
            case StructureEventType.StructureConstructionResumed:
                if (tutorialController.StartedOrResumedStructure(structureEvent, StructureType.HydroponicFarm))
                {
                    // check if the player started the tutorial
                    var pt = MeltaTro.Data.Player.GetCurrentPlayer();
                    var tutorial = pt.tutorials.Get(tutorial2ServerString);
                    // The task runs here only when no record exists yet, so resumed construction
                    // with a record in place does not execute it again.
                    if (tutorial == null)
                    {
                        var task = (BaseTask) new TutorialTask(tutorial2ServerString);
                        task.Execute();
                    }
                    // Whether or not the task ran, the stage moves to ClickFreeButton.
                    currentStep = (int) TutorialStages.ClickFreeButton;                    
                    ShowStep();
                }
                break;
            case StructureEventType.StructureConstructionCompleted:
                // Moving to OpenMissionPanel needs both conditions: StructureCompleted must pass,
                // given the server string and BuildingFarm for both step arguments, and the
                // structure subtype must equal the farm's subtype.
                if (tutorialController.StructureCompleted(structureEvent, StructureType.HydroponicFarm,
                    tutorial2ServerString, (int)ServerSteps.BuildingFarm, (int)ServerSteps.BuildingFarm)
                    && structureEvent.Structure.Subtype.Equals(EnumUtils.GetStructureSubtype(StructureType.HydroponicFarm)))
                {
                    MeltaTro.Analytics.AnalyticsEventsManager.Get().SendTutorial(new[]
                    {
                        stageName, "StructureConstructionCompleted", "HydroponicFarm"
                    });
                    currentStep = (int) TutorialStages.OpenMissionPanel;
                    ShowStep();
                }
                break;
        }
    }

    /// <summary>
    /// After the base completion logic, detaches the structure handler, sends the main-objective
    /// Adjust event and hides the overlay.
    /// </summary>
    protected override void OnCompleted()
    {
        base.OnCompleted();
        var playerEvents = PlayerEvents.Get();
        playerEvents.StructureEvent -= OnStructureEvent;
        MeltaTro.Analytics.UAManager.SendAdjustEvent(MeltaTro.Analytics.AdjustToken.tutorialMainObjective);
        tutorialController.UpdateTutorialOverlay(false, false, false, false);
    }

    /// <summary>
    /// Only detaches the structure handler. The overlay and any display-state subscription on
    /// tutorial2BuildingPanel are left as they are.
    /// </summary>
    public override void SetInactive()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.StructureEvent -= OnStructureEvent;
        }
    }
}
