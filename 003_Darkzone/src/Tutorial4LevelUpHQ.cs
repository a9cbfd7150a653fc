/*
 * Runs the fourth tutorial: the player builds an alloy refinery, then a wall, then upgrades the
 * headquarters, with one plot or button highlighted at a time. Activate reads the player's stored
 * record under the "4_level_headquarters" key and picks the starting stage. ShowStep draws the
 * overlay for currentStep, and Progress hands each tutorial event to a per-stage check that moves
 * currentStep on and redraws. Construction start, resume and completion arrive separately through
 * OnStructureEvent, which jumps stages and runs TutorialTask for the same key. The StructureEvent
 * subscription made in Activate is removed in OnCompleted or in SetInactive.
 */
using System;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Analytics;
using UnityEngine;
using UnityEngine.UI;
using NPM = MeltaTro.Data.Player;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;


/// <summary>
/// A stage changes only when currentStep is assigned (or SetStep is called) and ShowStep is then
/// run, so each check method and event handler ends with that pair of calls.
/// </summary>
public class Tutorial4LevelUpHQ : TutorialBase
{        
    /// <summary>
    /// Each Translate attribute holds the default English text for a localization key, and the
    /// field holds the key itself. ShowStep passes these keys to
    /// AddIndicatorToSpecificSlotOrStructure; tapHeadquartersText is public and used for both HQ
    /// stages.
    /// </summary>
    [Translate("Tap to Select the Alloy Refinery", false)]
    private static readonly string alloyUIText = "tutorial_4_alloy_ui";
    [Translate("Tap to Select the Wall", false)]
    private static readonly string wallUIText = "tutorial_4_wall_ui";
    [Translate("Tap on the Headquarters", false)]
    public static readonly string tapHeadquartersText = "tutorial_tap_headquarters";

    /// <summary>
    /// Step indices of the player's stored tutorial record, read with GetStepIndex. Activate treats
    /// 1, 3 and 5 as a construction that may still be running and checks whether the structure is
    /// upgrading, while 2 and 4 resume at the next building's first plot stage.
    /// </summary>
    private enum ServerSteps
    {
        StartAlloyRefinery = 1,
        CompleteAllowRefinery = 2,
        StartWalls = 3,
        CompleteWalls = 4,
        StartUpgradeHQ = 5,
        CompleteUpgradeHQ = 6
    }

    /// <summary>
    /// Client-side stages held in currentStep. Each building repeats one loop: pick the plot, press
    /// the build or upgrade button, pick in the panel, confirm, then wait on the free-button stage,
    /// where tapping the upgrading plot returns to that wait. OnStructureEvent assigns raw numbers
    /// 5, 11, 16, 7 and 13, which are ClickAlloyFreeButton, ClickWallFreeButton, ClickHQFreeButton,
    /// ClickWallPlot and ClickHQStructure, so renumbering this enum must change those numbers too.
    /// </summary>
    private enum TutorialStages
    {
        ShowLevelupGuide = 0,

        ClickExteriorPlot = 1,
        ClickAlloyBuildButton = 2,
        ClickAlloyRefineryInStructurePanel = 3,
        ClickAlloyConfirmBuild = 4,
        ClickAlloyFreeButton = 5,

        ClickUpgradingPlot = 6,

        ClickWallPlot = 7,
        ClickWallBuildButton = 8,
        ClickWallInStructurePanel = 9,
        ClickWallConfirmBuild = 10,
        ClickWallFreeButton = 11,

        ClickUpgradingPlot2 = 12,

        ClickHQStructure = 13,
        ClickHQUpgradeButton = 14,
        ClickHQConfirmBuild = 15,
        ClickHQFreeButton = 16,

        ClickUpgradingPlotHQ = 17,

        Complete = 18,
    }

    /// <summary>
    /// Holds the same six values as ServerSteps, 1 through 6.
    /// </summary>
    public static int[] serverSteps = {1, 2, 3, 4, 5, 6};
    public static string tutorial4ServerString = "4_level_headquarters";

    public Tutorial4LevelUpHQ(string stageName) : base(stageName)
    {

    }

    /// <summary>
    /// Picks the stage to resume from the stored server step, sends a step to the server where the
    /// stored step lags behind the city, and draws that stage.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        var player = PlayerEvents.Get();
        if (player != null)
        {
            // This handler has to be removed again in OnCompleted or SetInactive; otherwise it
            // keeps moving currentStep after the tutorial has ended.
            player.StructureEvent += OnStructureEvent;
        }

        var npm = Player.GetCurrentPlayer();
        // A null record means nothing has been stored for this tutorial yet, so the guide panel is
        // shown from the start.
        Tutorial localPlayerTutorial = npm.tutorials.Get(tutorial4ServerString);

        if (localPlayerTutorial == null) {
            //start
            AnalyticsEventsManager.Get().SendTutorial(stageName, "Start");
            currentStep = (int)TutorialStages.ShowLevelupGuide;
        } else if (localPlayerTutorial.GetStepIndex() == (int)ServerSteps.StartAlloyRefinery) {
            //complete step 1
            Structure alloyRefinery = npm.GetHome().GetStructureByBuildingType(StructureType.AlloyRefinery);
            // Stored step 1 and the refinery still upgrading: resume on the stage that asks the
            // player to tap the upgrading plot.
            if (alloyRefinery.IsUpgrading()) {
                currentStep = (int)TutorialStages.ClickUpgradingPlot;
            } else {
                //trigger 1st step to move on
                BaseTask startTutorial2NdTask = new TutorialTask(tutorial4ServerString);

                startTutorial2NdTask.Execute();

                currentStep = (int)TutorialStages.ClickWallPlot;                
            }
        } else if (localPlayerTutorial.GetStepIndex() == (int)ServerSteps.CompleteAllowRefinery) {
            currentStep = (int)TutorialStages.ClickWallPlot;
        } else if (localPlayerTutorial.GetStepIndex() == (int)ServerSteps.StartWalls) {
            // Same check as for the refinery, one building later: a wall still upgrading resumes
            // on the wall's upgrading-plot stage; otherwise a TutorialTask is run and the HQ
            // stages start.
            Structure wall = npm.GetHome().GetStructureByBuildingType(StructureType.Wall);
            if (wall.IsUpgrading()) {
                currentStep = (int)TutorialStages.ClickUpgradingPlot2;                
            } else {
                BaseTask startTutorial3Task = new TutorialTask(tutorial4ServerString);
                startTutorial3Task.Execute();

                currentStep =  (int)TutorialStages.ClickHQStructure;
            }
        } else if (localPlayerTutorial.GetStepIndex() == (int)ServerSteps.CompleteWalls) {
            currentStep = (int)TutorialStages.ClickHQStructure;
        } else if (localPlayerTutorial.GetStepIndex() == (int)ServerSteps.StartUpgradeHQ) {
            // Stored step 5: resume on the upgrading HQ, or else run a TutorialTask and go past
            // it.
            Structure hq = npm.GetHome().GetStructureByBuildingType(StructureType.Headquarters);

            if (hq.IsUpgrading()) {
                currentStep = (int)TutorialStages.ClickUpgradingPlotHQ;
            } else {
                BaseTask startTutorial4Task = new TutorialTask(tutorial4ServerString);

                startTutorial4Task.Execute();

                // ClickUpgradingPlotHQ is 17, so this sets 18, which is Complete. ShowStep then
                // only hides the overlay, and the next Progress call runs OnCompleted.
                currentStep = (int)TutorialStages.ClickUpgradingPlotHQ + 1;
            }
        }
        
        // A stored step of 6 or any value not handled above leaves currentStep unchanged here, and
        // that stage is still drawn.
        ShowStep();
    }

    /// <summary>
    /// Ends the tutorial. It detaches the structure handler, sends the Adjust event for this
    /// tutorial, hides the overlay, and calls Finished on the controller only when its type is
    /// Short.
    /// </summary>
    protected override void OnCompleted()
    {
        base.OnCompleted();
        var player = PlayerEvents.Get();
        player.StructureEvent -= OnStructureEvent;

        MeltaTro.Analytics.UAManager.SendAdjustEvent(MeltaTro.Analytics.AdjustToken.tutorialLevelUpHQ);

        tutorialController.UpdateTutorialOverlay(false, false, false, false);
        if (tutorialController.type == TutorialType.Short) {
            tutorialController.Finished();
        }
    }

    /// <summary>
    /// Only detaches the structure-event handler; unlike OnCompleted it leaves the overlay and the
    /// controller alone.
    /// </summary>
    public override void SetInactive()
    {
        var player = PlayerEvents.Get();
        if (player != null)
        {
            player.StructureEvent -= OnStructureEvent;
        }
    }        

    public override void ShowStep()
    {        
        // The base call runs first; the overlay settings below apply to every stage unless a case
        // overrides them, as ShowLevelupGuide and Complete do.
        base.ShowStep();        

        tutorialController.UpdateTutorialOverlay(true, false, true);
                    

        // Set only by the button-based cases, which pass it to ShowOverlayOnButton.
        Button button = null;
        switch (currentStep)
        {
            case (int)TutorialStages.ShowLevelupGuide:
                tutorialController.UpdateTutorialOverlay(true, false, false, false);

                // Removing the handler before adding it keeps exactly one subscription even when
                // this stage is drawn more than once, so OnDisplayStateChanged does not run twice
                // for one close.
                tutorialController.tutorial4LevelingPanel.DisplayStateChanged -= OnDisplayStateChanged;
                tutorialController.tutorial4LevelingPanel.DisplayStateChanged += OnDisplayStateChanged;
                tutorialController.tutorial4LevelingPanel.ShowTutorialBasePanel();
                break;

            case (int)TutorialStages.ClickExteriorPlot:
                tutorialController.tutorial4TapAlloyRefinery.SetActive(true);
                //find available slot and point to it s
                var selectionController = CitySelectionController.GetSelectionController();
                // Any current selection is dropped so the tap on the highlighted plot starts from
                // an empty selection.
                if (selectionController.selection != null)  {
                    selectionController.selection.Deselect();
                }
                // The controller picks the exterior slot and returns its index. The same index
                // drives the camera move and the slot lookup, so all three stay on one plot.
                int alloySlotIndex = tutorialController.AddIndicatorToSpecificSlotOrStructure(TextUtils.tapExteriorPlotText, alloyUIText, SlotType.Exterior);
                tutorialController.CameraToPlot(alloySlotIndex, SlotType.Exterior);
                var slotController = SlotController.GetSlotController();
                var slot = slotController.Get(SlotType.Exterior, alloySlotIndex);                                      
                Vector3 worldOffset = TutorialOffsets.GetWorldOffset(StructureType.AlloyRefinery);
                // The overlay follows the slot's GameObject, shifted by the world offset stored
                // for the alloy refinery.
                tutorialController.tutorialOverlay.SetTrackedWorldObject(slot.gameObject, worldOffset);

                // Clearing the listeners first stops a handler left from an earlier stage from
                // also firing on this tap.
                tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
                // A tap anywhere on the mask selects the highlighted slot directly, so the player
                // cannot pick a different plot.
                tutorialController.tutorialMaskButton.onClick.AddListener(() => {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot.gameObject);
                });                    
                break;

            case (int)TutorialStages.ClickAlloyBuildButton:
                button = tutorialController.RemovePlotSelectionAndAddTapSlot();                
                tutorialController.ShowOverlayOnButton(button);
                
                break;

            case (int)TutorialStages.ClickAlloyRefineryInStructurePanel:
                // Shown in the structure panel on the refinery entry. The check for this stage
                // waits for a Panel event, not for a click.
                ShowBuildIndicator(StructureType.AlloyRefinery);
                break;

            case (int)TutorialStages.ClickAlloyConfirmBuild:
                // Passing null leaves no structure-panel indicator set before the confirm
                // indicator is shown.
                SetBuildPanelIndicator(null);
                tutorialController.DisplayTutorialUIElementSlowBuildIndicator(tutorialController.buildConfirmIndicator);
                break;

            case (int)TutorialStages.ClickAlloyFreeButton:
                button = tutorialController.RemovePlotSelectionAndAddTapFreeSlot();
                tutorialController.ShowOverlayOnButton(button);

                break;
            
            case (int)TutorialStages.ClickUpgradingPlot:
                // Unlike ClickExteriorPlot, the structure type is passed, and the tracked object
                // below gets no world offset.
                alloySlotIndex = tutorialController.AddIndicatorToSpecificSlotOrStructure(TextUtils.tapExteriorPlotText, alloyUIText, SlotType.Exterior, StructureType.AlloyRefinery);
                tutorialController.CameraToPlot(alloySlotIndex, SlotType.Exterior);
                var slotController2 = SlotController.GetSlotController();
                var slot2 = slotController2.Get(SlotType.Exterior, alloySlotIndex);                    
                tutorialController.tutorialOverlay.SetTrackedWorldObject(slot2.gameObject);

                tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
                tutorialController.tutorialMaskButton.onClick.AddListener(() => {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot2.gameObject);
                });                                
                break;
            
            case (int)TutorialStages.ClickWallPlot:
                tutorialController.tutorial4Walls.SetActive(true);
                //find available slot and point to it s
                var selectionController2 = CitySelectionController.GetSelectionController();
                if (selectionController2.selection != null)
                {
                    selectionController2.selection.Deselect();
                }
                // The wall passes a canvas offset and a zero world offset to the indicator, and
                // applies its world offset only to the tracked overlay object.
                Vector3 worldOffset2 = TutorialOffsets.GetWorldOffset(StructureType.Wall);
                Vector2 canvasOffset = TutorialOffsets.GetCanvasOffset(StructureType.Wall);
                int finalSlotIndex = tutorialController.AddIndicatorToSpecificSlotOrStructure(TextUtils.tapWallPlotText, TextUtils.tapWallPlotText, SlotType.Wall, null, Vector3.zero, canvasOffset);
                tutorialController.CameraToPlot(finalSlotIndex, SlotType.Wall);
                var slotController3 = SlotController.GetSlotController();
                var slot3 = slotController3.Get(SlotType.Wall, finalSlotIndex);                
                tutorialController.tutorialOverlay.SetTrackedWorldObject(slot3.gameObject, worldOffset2);
                tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
                tutorialController.tutorialMaskButton.onClick.AddListener(() => {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot3.gameObject);
                });            
                break;

            case (int)TutorialStages.ClickWallBuildButton:
                button = tutorialController.RemovePlotSelectionAndAddTapSlot();
                tutorialController.ShowOverlayOnButton(button);

                break;

            case (int)TutorialStages.ClickWallInStructurePanel:
                ShowBuildIndicator(StructureType.Wall);
                break;

            case (int)TutorialStages.ClickWallConfirmBuild:
                SetBuildPanelIndicator(null);
                tutorialController.DisplayTutorialUIElementSlowBuildIndicator(tutorialController.buildConfirmIndicator);
                break;

            case (int)TutorialStages.ClickWallFreeButton:
                button = tutorialController.RemovePlotSelectionAndAddTapFreeSlot();
                tutorialController.ShowOverlayOnButton(button);
                break;

            case (int)TutorialStages.ClickUpgradingPlot2:
                // Mirrors ClickUpgradingPlot for the wall, with the wall structure type and the
                // wall UI text.
                finalSlotIndex = tutorialController.AddIndicatorToSpecificSlotOrStructure(TextUtils.tapWallPlotText, wallUIText, SlotType.Wall, StructureType.Wall);
                tutorialController.CameraToPlot(finalSlotIndex, SlotType.Wall);
                var slotController4 = SlotController.GetSlotController();
                var slot4 = slotController4.Get(SlotType.Wall, finalSlotIndex);
                tutorialController.tutorialOverlay.SetTrackedWorldObject(slot4.gameObject);
                tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
                tutorialController.tutorialMaskButton.onClick.AddListener(() =>
                {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot4.gameObject);
                });
                break;

            case (int)TutorialStages.ClickHQStructure:
                tutorialController.tutorial4UpgradeHQ.SetActive(true);
                var hqCanvasOffset = TutorialOffsets.GetCanvasOffset(StructureType.Headquarters);
                // The HQ stage uses tapHeadquartersText both as the first text argument and as the
                // UI key, and adds a canvas offset like the wall.
                int hqSlotIndex = tutorialController.AddIndicatorToSpecificSlotOrStructure(tapHeadquartersText, tapHeadquartersText, SlotType.Headquarters, StructureType.Headquarters, Vector3.zero, hqCanvasOffset);
                tutorialController.CameraToPlot(hqSlotIndex, SlotType.Headquarters);
                var slotController5 = SlotController.GetSlotController();
                var slot5 = slotController5.Get(SlotType.Headquarters, hqSlotIndex);                
                var hqWorldOffset = TutorialOffsets.GetWorldOffset(StructureType.Headquarters);
                tutorialController.tutorialOverlay.SetTrackedWorldObject(slot5.gameObject, hqWorldOffset);
                tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
                tutorialController.tutorialMaskButton.onClick.AddListener(() =>
                {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot5.gameObject);
                });                
                break;

            case (int)TutorialStages.ClickHQUpgradeButton:
                // The HQ path uses the upgrade-button prompt in place of the slot panel's build
                // button used by the other two buildings.
                button = tutorialController.DisplayTapUpgradeButtonPrompt(TextUtils.upgradeButtonText);
                tutorialController.ShowOverlayOnButton(button);
                break;

            case (int)TutorialStages.ClickHQConfirmBuild:                
                // Only the confirm indicator is shown. The check for this stage does nothing, so
                // the stage is left only when OnStructureEvent sets 16 as HQ construction starts
                // or resumes.
                tutorialController.DisplayTutorialUIElementSlowBuildIndicator(tutorialController.buildConfirmIndicator);
                break;

            case (int)TutorialStages.ClickHQFreeButton:
                button = tutorialController.RemovePlotSelectionAndAddTapFreeSlot();
                tutorialController.ShowOverlayOnButton(button);
                break;

            case (int)TutorialStages.ClickUpgradingPlotHQ:
                hqSlotIndex = tutorialController.AddIndicatorToSpecificSlotOrStructure(TextUtils.tapHQText, tapHeadquartersText, SlotType.Headquarters, StructureType.Headquarters);
                tutorialController.CameraToPlot(hqSlotIndex, SlotType.Headquarters);
                var slotController6 = SlotController.GetSlotController();
                var slot6 = slotController6.Get(SlotType.Headquarters, hqSlotIndex);
                tutorialController.tutorialOverlay.SetTrackedWorldObject(slot6.gameObject);
                tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
                tutorialController.tutorialMaskButton.onClick.AddListener(() =>
                {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot6.gameObject);
                });
                break;

            case (int)TutorialStages.Complete:            
                // Hides the overlay without ending the tutorial; OnCompleted runs when the next
                // event reaches Progress.
                tutorialController.UpdateTutorialOverlay(false, false, false, false);                            
                break;                
        }

    }

    /// <summary>
    /// Sends the event to the check for the current stage. ShowLevelupGuide has no case because
    /// that stage moves on only through OnDisplayStateChanged.
    /// </summary>
    public override void Progress(TutorialEventArgs tutorialEvent)
    {
        switch (currentStep)
        {
            case (int)TutorialStages.ClickExteriorPlot:
                CheckStepClickExteriorPlot(tutorialEvent);
                break;

            case (int)TutorialStages.ClickAlloyBuildButton:
                CheckStepClickAlloyBuildButton(tutorialEvent);
                break;

            case (int)TutorialStages.ClickAlloyRefineryInStructurePanel:
                CheckStepClickAlloyRefineryInStructurePanel(tutorialEvent);
                break;

            case (int)TutorialStages.ClickAlloyConfirmBuild:
                CheckStepClickAlloyConfirmBuild(tutorialEvent);
                break;

            case (int)TutorialStages.ClickAlloyFreeButton:
                CheckStepClickAlloyFreeButton(tutorialEvent);
                break;

            case (int)TutorialStages.ClickUpgradingPlot:
                CheckStepClickUpgradingPlot(tutorialEvent);
                break;
            
            case (int)TutorialStages.ClickWallPlot:
                CheckStepClickWallPlot(tutorialEvent);
                break;

            case (int)TutorialStages.ClickWallBuildButton:
                CheckStepClickWallBuildButton(tutorialEvent);
                break;

            case (int)TutorialStages.ClickWallInStructurePanel:
                CheckStepClickWallInStructurePanel(tutorialEvent);
                break;

            case (int)TutorialStages.ClickWallConfirmBuild:
                CheckStepClickWallConfirmBuild(tutorialEvent);
                break;

            case (int)TutorialStages.ClickWallFreeButton:
                CheckStepClickWallFreeButton(tutorialEvent);
                break;

            case (int)TutorialStages.ClickUpgradingPlot2:
                CheckStepClickUpgradingPlot2(tutorialEvent);
                break;

            case (int)TutorialStages.ClickHQStructure:
                CheckStepClickHQStructure(tutorialEvent);
                break;

            case (int)TutorialStages.ClickHQUpgradeButton:
                CheckStepClickHQUpgradeButton(tutorialEvent);
                break; 

            case (int)TutorialStages.ClickHQConfirmBuild:
                CheckStepClickHQConfirmBuild(tutorialEvent);
                break;

            case (int)TutorialStages.ClickHQFreeButton:
                CheckStepClickHQFreeButton(tutorialEvent);
                break;

            case (int)TutorialStages.ClickUpgradingPlotHQ:
                CheckStepClickUpgradingPlotHQ(tutorialEvent);
                break;
            
            case (int)TutorialStages.Complete:
                OnCompleted();
                break;            
        }
    }

    private void CheckStepClickExteriorPlot(TutorialEventArgs eventArgs)
    {
        // Only Slot events count, and the slot must pass Validate for the exterior type; events
        // for any other slot are ignored.
        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
            if (args.Validate(SlotType.Exterior))
            {
                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickExteriorPlot");
                
                // Hides the hint that ShowStep turned on for this stage.
                tutorialController.tutorial4TapAlloyRefinery.SetActive(false);
                
                currentStep = (int)TutorialStages.ClickAlloyBuildButton;
                ShowStep();
            }
        }
    }

    private void CheckStepClickAlloyBuildButton(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Click)
        {
            // The click must target the Build button of the slot selection panel; clicks on
            // anything else leave the stage unchanged.
            Button slotSelectedBuildButton = UIController.GetUIController().slotSelectionPanel.GetButton(SlotButtonType.Build);
            if (((TutorialEventClickArgs)eventArgs).target == slotSelectedBuildButton)
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickAlloyBuildButton");

                currentStep = (int)TutorialStages.ClickAlloyRefineryInStructurePanel;
                ShowStep();
            }
        }
    }

    private void CheckStepClickAlloyRefineryInStructurePanel(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs clickEvent = (TutorialEventPanelArgs)eventArgs;
            // Passes true here and false in the confirm check, so the same panel type yields two
            // separate stages.
            if (clickEvent.ValidatePanel<BaseConfirmPanel>(true))
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickAlloyRefineryInStructurePanel");

                currentStep = (int)TutorialStages.ClickAlloyConfirmBuild;
                ShowStep();
            }
        }
    }

    private void CheckStepClickAlloyConfirmBuild(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs clickEvent = (TutorialEventPanelArgs)eventArgs;
            if (clickEvent.ValidatePanel<BaseConfirmPanel>(false))
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickAlloyConfirmBuild");

                // Goes back to ClickAlloyBuildButton. From there, getting past the build loop
                // relies on OnStructureEvent, which sets stage 5 once refinery construction starts
                // or resumes.
                currentStep = (int)TutorialStages.ClickAlloyBuildButton;
                ShowStep();
            }
        }
    }

    private void CheckStepClickAlloyFreeButton(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
            // The free-button stage ends on a slot being deselected, not on a click, and moves to
            // the prompt to tap the upgrading refinery.
            if (args.isSelected == false) //slot was unselected
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickAlloyFreeButton");

                currentStep = (int)TutorialStages.ClickUpgradingPlot;
                ShowStep();
            }                        
        }
    }
    
    private void CheckStepClickUpgradingPlot(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
            if (args.isSelected)
            {

                // Looks up the refinery-subtype structure at the selected slot position. The
                // result is null when that slot holds something else, so selecting other slots is
                // ignored.
                Structure slotSelectedStructure =
                NPM.GetCurrentHome().GetStructureByType(EnumUtils.GetStructureSubtype(StructureType.AlloyRefinery), args.slotPosition);
                if (slotSelectedStructure != null && slotSelectedStructure.IsUpgrading()) {
                    AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickUpgradingPlot");

                    // Returns to the free-button stage. The loop between these two stages ends
                    // when OnStructureEvent sees the refinery completed and sets 7.
                    currentStep = (int)TutorialStages.ClickAlloyFreeButton;
                    ShowStep();
                }
            }
        }
    }
        
    private void CheckStepClickWallPlot(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
            // The wall checks below repeat the refinery checks step for step, with SlotType.Wall
            // and the tutorial4Walls hint.
            if (args.Validate(SlotType.Wall))
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickWallPlot");
                
                tutorialController.tutorial4Walls.SetActive(false);

                currentStep = (int)TutorialStages.ClickWallBuildButton;
                ShowStep();
            }
        }
    }

    private void CheckStepClickWallBuildButton(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Click)
        {
            Button slotSelectedBuildButton = UIController.GetUIController().slotSelectionPanel.GetButton(SlotButtonType.Build);
            if (((TutorialEventClickArgs)eventArgs).target == slotSelectedBuildButton)
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickWallBuildButton");

                currentStep = (int)TutorialStages.ClickWallInStructurePanel;
                ShowStep();
            }
        }
    }

    private void CheckStepClickWallInStructurePanel(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs clickEvent = (TutorialEventPanelArgs)eventArgs;
            if (clickEvent.ValidatePanel<BaseConfirmPanel>(true))
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickWallInStructurePanel");

                currentStep = (int)TutorialStages.ClickWallConfirmBuild;
                ShowStep();
            }
        }
    }

    private void CheckStepClickWallConfirmBuild(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs clickEvent = (TutorialEventPanelArgs)eventArgs;
            if (clickEvent.ValidatePanel<BaseConfirmPanel>(false))
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickWallConfirmBuild");

                // Like the refinery confirm, this returns to the build-button stage until the wall
                // construction event sets stage 11.
                currentStep = (int)TutorialStages.ClickWallBuildButton;
                ShowStep();
            }
        }
    }

    private void CheckStepClickWallFreeButton(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
            if (args.isSelected == false) //slot was unselected
            {
                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickWallFreeButton");

                currentStep = (int)TutorialStages.ClickUpgradingPlot2;
                ShowStep();
            }
        }
    }

    private void CheckStepClickUpgradingPlot2(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
            if (args.isSelected)
            {

                // Only a wall-subtype structure that is upgrading at the selected position moves
                // the stage back to ClickWallFreeButton; the wall's completion event sets 13.
                Structure slotSelectedStructure =
                NPM.GetCurrentHome().GetStructureByType(EnumUtils.GetStructureSubtype(StructureType.Wall), args.slotPosition);
                if (slotSelectedStructure != null && slotSelectedStructure.IsUpgrading()) {
                    AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickUpgradingPlot2");

                    currentStep = (int)TutorialStages.ClickWallFreeButton;
                    ShowStep();
                }
            }            
        }
    }

    private void CheckStepClickHQStructure(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
            // The selected slot must validate as the headquarters slot; the tutorial4UpgradeHQ
            // hint shown in ShowStep is then hidden.
            if (args.Validate(SlotType.Headquarters))
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickHQStructure");
                
                tutorialController.tutorial4UpgradeHQ.SetActive(false);

                currentStep = (int)TutorialStages.ClickHQUpgradeButton;
                ShowStep();
            }
        }
    }

    private void CheckStepClickHQUpgradeButton(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs clickEvent = (TutorialEventPanelArgs)eventArgs;
            // Despite the method's name, this stage waits for a Panel event passed with true
            // rather than for a click on the upgrade button.
            if (clickEvent.ValidatePanel<BaseConfirmPanel>(true))
            {
                
                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickHQUpgradeButton");

                currentStep = (int)TutorialStages.ClickHQConfirmBuild;
                ShowStep();
            }
        }
    }

    /// <summary>
    /// Left empty: no tutorial event moves this stage on, and OnStructureEvent moves it to
    /// ClickHQFreeButton.
    /// </summary>
    private void CheckStepClickHQConfirmBuild(TutorialEventArgs eventArgs)
    {        
    }

    private void CheckStepClickHQFreeButton(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
            if (args.isSelected == false) //slot was unselected
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickHQFreeButton");

                // Unlike the other two buildings, deselecting here returns to ClickHQStructure,
                // not to the upgrading-plot stage.
                currentStep = (int)TutorialStages.ClickHQStructure;
                ShowStep();
            }
        }
    }

    /// <summary>
    /// Reached from Activate when the stored step is 5 and the HQ is still upgrading; a tap on that
    /// HQ moves to ClickHQFreeButton.
    /// </summary>
    private void CheckStepClickUpgradingPlotHQ(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
            if (args.isSelected)
            {

                Structure slotSelectedStructure =
                NPM.GetCurrentHome().GetStructureByType(EnumUtils.GetStructureSubtype(StructureType.Headquarters), args.slotPosition);
                if (slotSelectedStructure != null && slotSelectedStructure.IsUpgrading())
                {

                    AnalyticsEventsManager.Get().SendTutorial(stageName, "ClickUpgradingPlotHQ");

                    currentStep = (int)TutorialStages.ClickHQFreeButton;
                    ShowStep();
                }                
            }
        }
    }

    private void OnDisplayStateChanged(TutorialBaseUIPanel panel, TutorialPanelDisplayState state)
    {
        // Acts only when the leveling panel closes, then unsubscribes itself so a later close does
        // not restart the plot stage.
        if (state == TutorialPanelDisplayState.Closed && panel == tutorialController.tutorial4LevelingPanel)
        {
            tutorialController.tutorial4LevelingPanel.DisplayStateChanged -= OnDisplayStateChanged;
            currentStep = (int)TutorialStages.ClickExteriorPlot;
            ShowStep();
        }
    }

    private void OnStructureEvent(object sender, EventArgs e)
    {
        // The handler reads EventType straight from the cast result.
        StructureEventArgs structureEventArgs = e as StructureEventArgs;
        StructureEventType structureEventType = structureEventArgs.EventType;
                
        // Started, finished and resumed constructions are handled together here; completion is
        // handled in the branch below.
        if (structureEventType == StructureEventType.StructureConstructionStarted 
            || structureEventType == StructureEventType.StructureConstructionFinished
            || structureEventType == StructureEventType.StructureConstructionResumed) {

            var npm = Player.GetCurrentPlayer();
            Tutorial localPlayerTutorial = npm.tutorials.Get(tutorial4ServerString);

            // The branches are tried in order refinery, wall, HQ, and at most one of them runs per
            // event.
            if (tutorialController.StartedOrResumedStructure(structureEventArgs, StructureType.AlloyRefinery)) {
                // A refinery start with no stored record runs the first TutorialTask; later starts
                // or resumes find a record and skip it.
                if (localPlayerTutorial == null) {
                    BaseTask startTutorial3Task = new TutorialTask(tutorial4ServerString);
                    startTutorial3Task.Execute();
                }

                // 5 is ClickAlloyFreeButton. The jump happens whatever the current stage is, so
                // any build or confirm stages not yet passed are skipped.
                currentStep = 5;
                ShowStep();
            }
            else if (tutorialController.StartedOrResumedStructure(structureEventArgs, StructureType.Wall)) {
                // The task runs only when the stored step is exactly 2 (CompleteAllowRefinery); an
                // event seen at any other stored step does not run it.
                if (localPlayerTutorial != null && localPlayerTutorial.GetStepIndex() == (int)ServerSteps.CompleteAllowRefinery) {
                    BaseTask startTutorial3Task = new TutorialTask(tutorial4ServerString);
                    startTutorial3Task.Execute();
                }
                // 11 is ClickWallFreeButton.
                currentStep = 11;
                ShowStep();
            }
            else if (tutorialController.StartedOrResumedStructure(structureEventArgs, StructureType.Headquarters)) {
                // Runs the task only when the stored step is exactly 4 (CompleteWalls).
                if (localPlayerTutorial != null && localPlayerTutorial.GetStepIndex() == (int)ServerSteps.CompleteWalls) {
                    BaseTask startTutorial4Task = new TutorialTask(tutorial4ServerString);
                    startTutorial4Task.Execute();
                }
                // 16 is ClickHQFreeButton, the only way out of the empty ClickHQConfirmBuild
                // check.
                currentStep = 16;
                ShowStep();
            }
        }
        else if (structureEventType == StructureEventType.StructureConstructionCompleted)
        {
            // The controller decides whether this completion counts, given the structure type, the
            // server key and two numbers; the subtype check inside narrows it to the refinery
            // subtype.
            if (tutorialController.StructureCompleted(structureEventArgs, StructureType.AlloyRefinery, tutorial4ServerString, 1, 1))  {                
                if (structureEventArgs.Structure.Subtype.Equals(EnumUtils.GetStructureSubtype(StructureType.AlloyRefinery))) {                                        

                    AnalyticsEventsManager.Get().SendTutorial(stageName, "StructureConstructionCompleted", "AlloyRefinery");

                    // 7 is ClickWallPlot, which starts the wall loop.
                    currentStep = 7;
                    ShowStep();
                }
            }
            else if (tutorialController.StructureCompleted(structureEventArgs, StructureType.Wall, tutorial4ServerString, 1, 3))  {                
                if (structureEventArgs.Structure.Subtype.Equals(EnumUtils.GetStructureSubtype(StructureType.Wall))) {

                    AnalyticsEventsManager.Get().SendTutorial(stageName, "StructureConstructionCompleted", "Wall");

                    // 13 is ClickHQStructure, which starts the HQ loop.
                    currentStep = 13;
                    ShowStep();                    
                }
            }
            else if(tutorialController.StructureCompleted(structureEventArgs, StructureType.Headquarters, tutorial4ServerString, 1, 4))  {                                
                // This TutorialTask runs before the subtype check, so it runs whenever the
                // controller accepts the completion, even if the subtype then fails.
                BaseTask completeTutorialTask = new TutorialTask(tutorial4ServerString);
                completeTutorialTask.Execute();

                if (structureEventArgs.Structure.Subtype.Equals(EnumUtils.GetStructureSubtype(StructureType.Headquarters))) {

                    AnalyticsEventsManager.Get().SendTutorial(stageName, "StructureConstructionCompleted", "Headquarters", "A");

                    // Set through SetStep rather than by assigning currentStep; either way
                    // ShowStep for Complete only hides the overlay.
                    SetStep((int)TutorialStages.Complete);
                    ShowStep();
                }
            }
            else if (tutorialController.StructureCompleted(structureEventArgs, StructureType.Headquarters, tutorial4ServerString, 1, 5)
                && structureEventArgs.Structure.Subtype.Equals(EnumUtils.GetStructureSubtype(StructureType.Headquarters))) {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "StructureConstructionCompleted", "Headquarters", "B");

                currentStep = (int)TutorialStages.Complete;
                ShowStep();
            }
        }
    }
}
