/*
 * Runs tutorial 8 as a state machine over TutorialStages: the player selects the research lab,
 * opens the offensive research tree, picks scouting and starts its first level. Activate
 * subscribes to the player's tutorial and research events, resumes from the stored server step,
 * and calls ShowStep, which sets up overlays and indicators for currentStep. Each tutorial event
 * passes through Progress to the CheckStep method for the current stage; a matching event clears
 * that stage's hint, sets currentStep and calls ShowStep again. A TutorialTask for the tutorial
 * string is executed on first activation, after the give-currency info, and when the completion
 * info is shown.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI.Panels;
using MeltaTro.Analytics;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial8ResearchLab : TutorialBase
{
    /// <summary>
    /// The field's value is the key passed to the indicator calls in the SelectPlot and
    /// ClickResearchActionButton stages; the attribute carries its readable text.
    /// </summary>
    [Translate("Tap to Select the Research Lab", false)]
    private static readonly string tapToSelectResearchLabUIText = "tutorial_8_tap_research_lab_ui";

    /// <summary>
    /// Server step numbers for this tutorial; they match the values of the ServerSteps enum.
    /// </summary>
    public static int[] serverSteps = new int[] { 1, 2, 3 };
    public static string tutorial8ServerString = "8_research_lab_and_scouting_skill";

    /// <summary>
    /// Client-side stages, numbered 0 to 9 in declaration order. currentStep holds one of them as
    /// an int, and both ShowStep and Progress switch on it, so a new stage needs a case in each.
    /// </summary>
    private enum TutorialStages
    {
        SelectPlot,
        ResearchButtonInfo,
        ClickResearchActionButton,
        OpenOffensiveTree,
        SelectScoutingResearch,
        OpenScoutingResearchPanel,
        GiveCurrencyInfo,
        StartScoutingResearch,
        CompleteInfo,
        Complete
    }

    /// <summary>
    /// Step indices stored on the player's tutorial record; Activate reads them to decide where to
    /// resume.
    /// </summary>
    private enum ServerSteps
    {
        BuildResearchLab = 1,
        GiveCurrency = 2,
        StartScoutingResearch = 3,
    }

    public Tutorial8ResearchLab(string stageName) : base(stageName)
    {
    }

    /// <summary>
    /// Removes both handlers, including ResearchEvent, which OnCompleted and SetInactive leave
    /// attached.
    /// </summary>
    public void OnApplicationQuit()
    {
        PlayerEvents eventsManager = PlayerEvents.Get();
        if (eventsManager != null)
        {
            eventsManager.TutorialEvent -= OnTutorialEvent;
            eventsManager.ResearchEvent -= OnResearchEvent;
        }
    }

    public override void Activate()
    {
        base.Activate();

        PlayerEvents eventsManager = PlayerEvents.Get();
        if (eventsManager != null)
        {
            eventsManager.TutorialEvent += OnTutorialEvent;
            eventsManager.ResearchEvent += OnResearchEvent;
        }

        Player player = Player.GetCurrentPlayer();
        MeltaTro.Data.Tutorial tutorial = player.tutorials.Get(tutorial8ServerString);
        // With no record yet this is a first run, so the task is executed and the tutorial starts
        // at SelectPlot.
        if (tutorial == null)
        {
            TutorialTask task = new TutorialTask(tutorial8ServerString);
            task.Execute();
            currentStep = (int) TutorialStages.SelectPlot;
        }
        else if (tutorial.GetStepIndex() == (int) ServerSteps.BuildResearchLab)
        {
            currentStep = (int) TutorialStages.SelectPlot;
        }
        else if (tutorial.GetStepIndex() == (int) ServerSteps.GiveCurrency)
        {
            //set open scouting research
            UIController uiController = UIController.GetUIController();
            // Resuming at StartScoutingResearch needs the scouting confirm screen, so it is
            // rebuilt here. The offensive tree is shown, the confirm panel gets the research
            // confirm controller set up for scouting level 1, and then the confirm panel is shown.
            ActivityManager.Show(uiController.researchOverviewPanel.offensivePanel, false);

            ResearchConfirmController researchConfirmController = uiController.researchConfirmController;
            uiController.baseConfirmPanel.Controller = researchConfirmController;
            researchConfirmController.InitLearnResearch(Player.GetCurrentHome(), ResearchType.offensive_scouting, 1,
                PlayerDisplayStatsType.empty);

            ActivityManager.Show(uiController.baseConfirmPanel, false);

            currentStep = (int) TutorialStages.StartScoutingResearch;
        }

        // For a stored index other than 1 or 2, currentStep keeps its current value before the
        // step is shown.
        ShowStep();
    }

    private void OnTutorialEvent(object sender, EventArgs e)
    {
        TutorialEventArgs args = e as TutorialEventArgs;
        // IsComplete returns false in TutorialBase, so every event reaches Progress.
        if (!IsComplete())
        {
            Progress(args);
        }
    }

    public override void ShowStep()
    {
        base.ShowStep();

        // Default overlay for the interactive stages; the info stages below override it with all
        // flags false before showing their panel.
        tutorialController.UpdateTutorialOverlay(true, false, true, true);

        Button button = null;

        switch (currentStep)
        {
            case (int) TutorialStages.SelectPlot:
            {
                tutorialController.tutorial8ResearchLab.SetActive(true);

                // The returned interior plot index is used both to move the camera and to look up
                // the slot the overlay tracks.
                int plotIndex =
                    tutorialController.AddIndicatorToSpecificBuilding(tapToSelectResearchLabUIText,
                        StructureType.ResearchLab,
                        SlotType.Interior);

                tutorialController.CameraToPlot(plotIndex, SlotType.Interior);

                SlotController slotController = SlotController.GetSlotController();
                SlotInstance slot = slotController.Get(SlotType.Interior, plotIndex);
                Vector3 offset = TutorialOffsets.GetWorldOffset(StructureType.ResearchLab);
                tutorialController.tutorialOverlay.SetTrackedWorldObject(slot.gameObject, offset);

                // Clearing the listeners first stops handlers left by earlier stages from also
                // running on a mask tap.
                tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
                // A tap on the mask selects the lab's slot object, the same as tapping the
                // building itself.
                tutorialController.tutorialMaskButton.onClick.AddListener(delegate
                {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot.gameObject);
                });
            }
                break;

            case (int) TutorialStages.ResearchButtonInfo:
                tutorialController.UpdateTutorialOverlay(false, false, false, false);
                ActivityManager.Show(tutorialController.tutorial8ResearchButtonPanel, false);
                break;

            case (int) TutorialStages.ClickResearchActionButton:
                tutorialController.tutorial8TapResearchActionButton.SetActive(true);
                // put arrow on the research button
                button = tutorialController.DisplayTutorialUIElementButtonIndicator(SlotButtonType.Research,
                    tutorialController.mainButtonIndicator,
                    tapToSelectResearchLabUIText);
                tutorialController.ShowOverlayOnButton(button);
                break;

            case (int) TutorialStages.OpenOffensiveTree:
                tutorialController.tutorial8OffensiveTree.SetActive(true);

                // The overlay and research tree indicator are attached to the offensive category's
                // button in the research overview.
                button = UIController.GetUIController().researchOverviewPanel.offensiveComponent.button;
                TutorialController.ActivateResearchTreeIndicator(button.gameObject,
                    tutorialController.researchTreeIndicator);
                tutorialController.tutorialOverlay.SetTrackedCanvasObject(button.gameObject);
                tutorialController.ShowOverlayOnButton(button);
                break;

            case (int) TutorialStages.SelectScoutingResearch:
                tutorialController.tutorial8SelectScouting.SetActive(true);

                ResearchPanel panel = UIController.GetUIController().researchOverviewPanel.offensivePanel;
                // CheckStepSelectScoutingResearch compares click targets against this same
                // scouting button.
                button = panel.GetButton(ResearchType.offensive_scouting).buttonComponent;
                // put arrow on the research button
                TutorialController.ActivateButtonAndSetPositionAndText(
                    button.gameObject,
                    tutorialController.mainButtonIndicator);
                tutorialController.tutorialOverlay.SetTrackedCanvasObject(button.gameObject);
                tutorialController.ShowOverlayOnButton(button);
                break;

            case (int) TutorialStages.OpenScoutingResearchPanel:
                tutorialController.tutorial8OpenResearchPanel.SetActive(true);
                // The next check, CheckStepOpenScoutingResearchPanel, waits for a BaseConfirmPanel
                // event after this button is pressed.
                button = UIController.GetUIController().researchOverviewPanel.offensivePanel.bottomPanelSelected.doResearchButton;
                // put arrow on the research button
                TutorialController.ActivateButtonAndSetPositionAndText(
                    button.gameObject,
                    tutorialController.mainButtonIndicator);
                tutorialController.tutorialOverlay.SetTrackedCanvasObject(button.gameObject);
                tutorialController.ShowOverlayOnButton(button);
                break;

            case (int) TutorialStages.GiveCurrencyInfo:
                tutorialController.UpdateTutorialOverlay(false, false, false, false);
                ActivityManager.Show(tutorialController.tutorial8GiveCurrencyPanel, false);
                break;

            case (int) TutorialStages.StartScoutingResearch:

                // if tutorial switched in progress research skip pressing research button
                Player player = Player.GetCurrentPlayer();
                List<Research> researchList = player.GetResearch();
                // Only the first entry of the player's research list is checked. If it is scouting
                // at level 1, the stage is skipped and ShowStep runs again for CompleteInfo.
                if (researchList.Count > 0)
                {
                    Research research = researchList[0];
                    if (research.Subtype == EnumUtils.GetResearchSubtype(ResearchType.offensive_scouting)
                        && research.Level == 1)
                    {
                        currentStep = (int) TutorialStages.CompleteInfo;
                        ShowStep();

                        // Ending the switch after the nested ShowStep keeps the research-button
                        // hint below from being shown.
                        break;
                    }
                }

                tutorialController.tutorial8ResearchButton.SetActive(true);
                // Passing null destroys any leftover build panel indicator and stores none.
                base.SetBuildPanelIndicator(null);
                tutorialController.DisplayTutorialUIElementSlowBuildIndicator(tutorialController.buildConfirmIndicator);
                break;

            case (int) TutorialStages.CompleteInfo:

                if (tutorialController.tutorialBlock != null)
                {
                    tutorialController.tutorialBlock.SetActive(false);
                }

                tutorialController.UpdateTutorialOverlay(false, false, false, false);
                ActivityManager.Show(tutorialController.tutorial8ResearchCompletePanel, false);

                // In a normal run this is the second TutorialTask of the session; the first is in
                // CheckStepGiveCurrencyInfo.
                TutorialTask task = new TutorialTask(tutorial8ServerString);
                task.Execute();

                break;

            case (int) TutorialStages.Complete:
                // Only clears the overlay; OnCompleted runs from Progress when the next tutorial
                // event arrives in this stage.
                tutorialController.UpdateTutorialOverlay(false, false, false, false);
                break;
        }
    }

    // tutorial base function overrides

    public override void Progress(TutorialEventArgs tutorialEvent)
    {
        // Each check ignores events of other types and leaves currentStep unchanged when the event
        // does not match.
        switch (currentStep)
        {
            case (int) TutorialStages.SelectPlot:
                CheckStepSelectPlot(tutorialEvent);
                break;

            case (int) TutorialStages.ResearchButtonInfo:
                CheckStepResearchButtonInfo(tutorialEvent);
                break;

            case (int) TutorialStages.ClickResearchActionButton:
                CheckStepOpenPanel(tutorialEvent);
                break;

            case (int) TutorialStages.OpenOffensiveTree:
                CheckStepOpenOffensiveTree(tutorialEvent);
                break;

            case (int) TutorialStages.SelectScoutingResearch:
                CheckStepSelectScoutingResearch(tutorialEvent);
                break;

            case (int) TutorialStages.OpenScoutingResearchPanel:
                CheckStepOpenScoutingResearchPanel(tutorialEvent);
                break;

            case (int) TutorialStages.GiveCurrencyInfo:
                CheckStepGiveCurrencyInfo(tutorialEvent);
                break;

            case (int) TutorialStages.StartScoutingResearch:
                CheckStepStartScoutingResearch(tutorialEvent);
                break;

            case (int) TutorialStages.CompleteInfo:
                CheckStepCompleteInfo(tutorialEvent);
                break;

            case (int) TutorialStages.Complete:
                OnCompleted();
                break;
        }
    }

    private void CheckStepSelectPlot(TutorialEventArgs eventArgs)
    {
        Player player = Player.GetCurrentPlayer();
        City home = player.GetHome();

        // The slot event must name the interior plot that holds the home city's research lab.
        Structure structure = home.GetStructureByBuildingType(StructureType.ResearchLab);
        int researchPlotIndex = structure.Position;

        if (eventArgs.EventType == TutorialEventType.Slot)
        {
            TutorialEventSlotArgs slotArgs = (TutorialEventSlotArgs) eventArgs;
            if (slotArgs.Validate(SlotType.Interior, researchPlotIndex, true))
            {
                tutorialController.tutorial8ResearchLab.SetActive(false);
                currentStep = (int) TutorialStages.ResearchButtonInfo;
                ShowStep();
            }
        }
    }

    private void CheckStepResearchButtonInfo(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs panelArgs = (TutorialEventPanelArgs) eventArgs;
            // Advances when the panel event validates as a TutorialBaseUIPanel with flag false;
            // GiveCurrencyInfo waits on the same check.
            if (panelArgs.ValidatePanel<TutorialBaseUIPanel>(false))
            {
                currentStep = (int) TutorialStages.ClickResearchActionButton;
                ShowStep();
            }
        }
    }

    private void CheckStepOpenPanel(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs panelArgs = (TutorialEventPanelArgs) eventArgs;
            if (panelArgs.ValidatePanel<ResearchOverviewPanel>(true))
            {
                tutorialController.tutorial8TapResearchActionButton.SetActive(false);
                currentStep = (int) TutorialStages.OpenOffensiveTree;
                ShowStep();
            }
        }
    }

    private void CheckStepOpenOffensiveTree(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs panelArgs = (TutorialEventPanelArgs) eventArgs;
            if (panelArgs.ValidatePanel<ResearchPanel>(true))
            {
                ResearchPanel researchPanel = (ResearchPanel) panelArgs.panel;
                // Any research panel passes ValidatePanel, so instance IDs are compared to accept
                // only the offensive category's panel.
                if (researchPanel.GetInstanceID() ==
                    ResearchUtils.GetResearchPanel(ResearchCategoryType.Offensive).GetInstanceID())
                {
                    tutorialController.tutorial8OffensiveTree.SetActive(false);
                    currentStep = (int) TutorialStages.SelectScoutingResearch;
                    ShowStep();
                }
            }
        }
    }

    private void CheckStepSelectScoutingResearch(TutorialEventArgs eventArgs)
    {
        // The button is fetched on every event, so the comparison uses the button currently in the
        // offensive panel.
        Button scoutingResearchButton = UIController.GetUIController().researchOverviewPanel.offensivePanel
            .GetButton(ResearchType.offensive_scouting).buttonComponent;

        if (eventArgs.EventType == TutorialEventType.Click)
        {
            TutorialEventClickArgs completeArgs = (TutorialEventClickArgs) eventArgs;
            // This is a reference comparison: only a click on that exact Button component advances
            // the stage.
            if (completeArgs.target == scoutingResearchButton)
            {
                tutorialController.tutorial8SelectScouting.SetActive(false);
                currentStep = (int) TutorialStages.OpenScoutingResearchPanel;
                ShowStep();
            }
        }
    }

    private void CheckStepOpenScoutingResearchPanel(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs panelArgs = (TutorialEventPanelArgs) eventArgs;
            if (panelArgs.ValidatePanel<BaseConfirmPanel>(true))
            {
                // The confirm panel serves any research type, so the controller's type must be
                // scouting before the stage advances.
                ResearchType researchType = UIController.GetUIController().researchConfirmController.GetResearchType();
                if (researchType == ResearchType.offensive_scouting)
                {
                    tutorialController.tutorial8OpenResearchPanel.SetActive(false);
                    currentStep = (int) TutorialStages.GiveCurrencyInfo;
                    ShowStep();
                }
            }
        }
    }

    private void CheckStepGiveCurrencyInfo(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs panelArgs = (TutorialEventPanelArgs) eventArgs;
            if (panelArgs.ValidatePanel<TutorialBaseUIPanel>(false))
            {
                // Executed before the move to StartScoutingResearch, the same stage Activate
                // resumes at for stored index 2.
                TutorialTask task = new TutorialTask(tutorial8ServerString);
                task.Execute();

                currentStep = (int) TutorialStages.StartScoutingResearch;
                ShowStep();
            }
        }
    }

    private void CheckStepStartScoutingResearch(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Panel)
        {
            TutorialEventPanelArgs panelArgs = (TutorialEventPanelArgs) eventArgs;
            // Same panel and research-type test as CheckStepOpenScoutingResearchPanel, except that
            // ValidatePanel gets false instead of true.
            if (panelArgs.ValidatePanel<BaseConfirmPanel>(false))
            {
                ResearchType researchType = UIController.GetUIController().researchConfirmController.GetResearchType();
                if (researchType == ResearchType.offensive_scouting)
                {
                    tutorialController.tutorial8ResearchButton.SetActive(false);
                    currentStep = (int) TutorialStages.CompleteInfo;
                    ShowStep();
                }
            }
        }
    }

    private void CheckStepCompleteInfo(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Click)
        {
            // The button belongs to the completion panel shown in the CompleteInfo stage.
            Button completeButton = tutorialController.tutorial8ResearchCompletePanel.GetButton();

            TutorialEventClickArgs completeArgs = (TutorialEventClickArgs) eventArgs;
            if (completeArgs.target == completeButton)
            {
                currentStep = (int) TutorialStages.Complete;
                ShowStep();
            }
        }
    }

    protected override void OnCompleted()
    {
        // The analytics end event is sent before the overlay is cleared and the controller ends
        // the tutorial.
        base.OnCompleted();
        tutorialController.UpdateTutorialOverlay(false, false, false, false);
        tutorialController.EndCurrentTutorial();

        // Clears any scene selection, such as the lab selected in the first stage.
        SceneSelection selection = CitySelectionController.GetSelectionController().selection;
        if (selection != null)
        {
            selection.Deselect();
        }

        PlayerEvents eventsManager = PlayerEvents.Get();
        if (eventsManager != null)
        {
            // ResearchEvent is left for OnResearchEvent or OnApplicationQuit to remove.
            eventsManager.TutorialEvent -= OnTutorialEvent;
        }
    }

    public override void SetInactive()
    {
        PlayerEvents eventsManager = PlayerEvents.Get();
        if (eventsManager != null)
        {
            eventsManager.TutorialEvent -= OnTutorialEvent;
        }
    }

    // for getting research completed events
    private void OnResearchEvent(object sender, EventArgs e)
    {
        // Only ResearchCompleted is handled; other research event types are ignored.
        ResearchEventArgs args = e as ResearchEventArgs;
        ResearchEventType researchEvent = args.EventType;

        switch (researchEvent)
        {
            case ResearchEventType.ResearchCompleted:
            {
                // When scouting level 1 finishes, the tutorial jumps to Complete from whatever
                // stage is current, then stops listening for research events.
                if (HasCompletedResearch(args, ResearchType.offensive_scouting, 1))
                {
                    currentStep = (int) TutorialStages.Complete;
                    ShowStep();

                    PlayerEvents eventsManager = PlayerEvents.Get();
                    if (eventsManager != null)
                    {
                        eventsManager.ResearchEvent -= OnResearchEvent;
                    }
                }

                break;
            }
        }
    }
    public bool HasCompletedResearch(ResearchEventArgs researchEvent, ResearchType researchType,
        int researchLevel)
    {
        // After the subtype matches, returns true if any entry in the player's research list has
        // the requested level; otherwise, including for an empty list, it returns false.
        if (researchEvent.Research.Subtype.Equals(EnumUtils.GetResearchSubtype(researchType)))
        {
            Player player = Player.GetCurrentPlayer();
            List<Research> researchStatus = player.GetResearch();
            for (int i = 0; i < researchStatus.Count; i++)
            {
                if (researchStatus[i].Level == researchLevel)
                    return true;
            }

            return false;
        }

        return false;
    }
}
