/*
 * Guides a new player through building the headquarters as a stage machine held in currentStep.
 * Activate picks the starting stage from the server record, and ShowStep draws the prompts and
 * overlay for that stage. Progress sends each incoming tutorial event to the checker for the
 * current stage, which advances currentStep and calls ShowStep again. Separately, a
 * structure-event handler subscribed in Activate watches for the HQ to finish and is removed in
 * OnCompleted or SetInactive. The server record is advanced through TutorialTask when the build is
 * confirmed, when the HQ completes, and when Activate finds the HQ not upgrading on resume.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Analytics;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Platform;

public class Tutorial1NewPlayer : TutorialBase
{

	/// <summary>
	/// These are server step indices with the same values as ServerSteps; Activate and
	/// OnStructureEvent compare the record's step index against StartBuildingHQ, which is 1.
	/// </summary>
	public static int[] serverSteps = new int[] { 1, 2 };
	public static string tutorialServerString = "1_build_hq";
    private enum ServerSteps
    {
        StartBuildingHQ = 1,
        CompleteHQ = 2
    }
    /// <summary>
    /// Local stages start at 0, so ShowNewPlayerWelcomeA is 0, ClickUpgradingPlot is 7 and Complete
    /// is 8; currentStep holds one of these, not a server step.
    /// </summary>
    private enum TutorialStages
	{
		ShowNewPlayerWelcomeA,
		ShowNewPlayerWelcomeB,
		ClickEmptyPlot,
		ClickBuildButton,
		ClickHQInStructurePanel,
		ClickConfirmBuild,
		ClickFreeButton,
        ClickUpgradingPlot,
		Complete
	}

    /// <summary>
    /// These localization keys are passed to the tutorial controller, and the attribute carries the
    /// source text for each.
    /// </summary>
    [BelsaNex.ClientUnity.Localization.Translate.Translate("Tap on the Headquarters Plot", false)]
    private static readonly string headquartersPlotText = "tutorial_1_headquarters_plot";
    [BelsaNex.ClientUnity.Localization.Translate.Translate("Tap to Select the Headquarters", false)]
    private static readonly string headquartersUIText = "tutorial_1_headquarters_ui";

	/// <summary>
	/// Holds the confirm button of the base confirm panel, captured in Activate;
	/// CheckStepClickConfirmBuild matches clicks against this exact instance.
	/// </summary>
	Button slowBuildButton;

	public Tutorial1NewPlayer(string stageName) : base(stageName)
	{
	}

	public override void Activate()
	{
		base.Activate();

		UIController uiController = UIController.GetUIController();
		// With no UI controller the method returns before subscribing or showing anything, and
		// currentStep is left untouched.
		if (uiController == null)
			return;
		slowBuildButton = uiController.baseConfirmPanel.confirmButton;
        PlayerEvents playerEvents = PlayerEvents.Get();
        if(playerEvents != null)
    		playerEvents.StructureEvent += this.OnStructureEvent;

		Player player = Player.GetCurrentPlayer();
		Tutorial tutorial = player.tutorials.Get(tutorialServerString);
		// With no record, a fresh player starts at the first welcome panel.
		if (tutorial == null)
		{
			AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "Start" });
			currentStep = (int)TutorialStages.ShowNewPlayerWelcomeA;
		}

		// A record at StartBuildingHQ means the HQ build was started earlier. If the HQ is still
		// upgrading, the tutorial resumes at the upgrading plot; otherwise the record is advanced
		// and the stage jumps to Complete. Any other step index leaves currentStep unassigned
		// here.
		if (tutorial != null && tutorial.GetStepIndex() == (int)ServerSteps.StartBuildingHQ)
		{
			Structure hqStructure = player.GetHome().GetStructureByBuildingType(StructureType.Headquarters);

			if (hqStructure.IsUpgrading())
			{
				currentStep = (int)TutorialStages.ClickUpgradingPlot;
			}
			else
			{
				BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorialServerString);
				task.Execute();
				currentStep = (int)TutorialStages.Complete;
			}

		}

		ShowStep();
	}

	public override void ShowStep()
	{
		base.ShowStep();

		// This is the default overlay for the guided stages; the welcome and Complete cases
		// replace it straight away.
		tutorialController.UpdateTutorialOverlay(true, false, true, true);
		switch (currentStep)
		{
			case (int)TutorialStages.ShowNewPlayerWelcomeA:
				tutorialController.UpdateTutorialOverlay(true, false, false, false);
				tutorialController.tutorial1WelcomeAPanel.OnNewGameStart();
				break;

			case (int)TutorialStages.ShowNewPlayerWelcomeB:
				tutorialController.UpdateTutorialOverlay(true, false, false, false);
				tutorialController.tutorial1WelcomeBPanel.ShowTutorialBasePanel();
				break;

			// Anchors the prompt to HQ slot 0 both on the canvas and in the world, and makes a tap
			// on the mask select that slot.
			case (int)TutorialStages.ClickEmptyPlot:
				tutorialController.tutorial1TapHQPlot.SetActive(true);
                UnityEngine.Vector2 offset = TutorialOffsets.GetCanvasOffset(StructureType.Headquarters);
                tutorialController.DisplayTutorialSelectPlotWorldCanvas(headquartersPlotText, headquartersUIText, SlotType.Headquarters, 0, offset, Vector3.zero);

			    SlotController slotController            = SlotController.GetSlotController();
			    SlotInstance slot                        = slotController.Get(SlotType.Headquarters, 0);
			    tutorialController.SetOverlayToScreenPosition(slot.transform);

			    Vector3 worldOffset                      = TutorialOffsets.GetWorldOffset(StructureType.Headquarters);
			    tutorialController.tutorialOverlay.SetTrackedWorldObject(slot.gameObject, worldOffset);

			    // Clearing the old listeners first stops listeners added by earlier stages from
			    // firing alongside the new one.
			    tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
			    tutorialController.tutorialMaskButton.onClick.AddListener(() => {CitySelectionController.GetSelectionController().selection.SetSelectedObject(slot.gameObject);});
				break;

			case (int)TutorialStages.ClickBuildButton:
				tutorialController.tutorial1TapBuildButton.SetActive(true);
			    Button button = tutorialController.RemovePlotSelectionAndAddTapSlot();
			    tutorialController.ShowOverlayOnButton(button);
				break;

			case (int)TutorialStages.ClickHQInStructurePanel:
				tutorialController.tutorial1SelectHQ.SetActive(true);
				ShowBuildIndicator(StructureType.Headquarters);
				break;

			case (int)TutorialStages.ClickConfirmBuild:
				SetBuildPanelIndicator(null);
				tutorialController.tutorial1TapBuildButton.SetActive(true);
				tutorialController.DisplayTutorialUIElementSlowBuildIndicator(tutorialController.buildConfirmIndicator);
				break;

			case (int)TutorialStages.ClickFreeButton:
				tutorialController.tutorial1TapFree.SetActive(true);
				// This reuses the button local declared in the ClickBuildButton section; switch
				// sections share one scope, and the variable is assigned here before use.
				button = tutorialController.DisplayTapSlotFreeButtonPrompt("tutorial_1_freebuild_ui");
			    tutorialController.ShowOverlayOnButton(button);
				break;

			case (int)TutorialStages.ClickUpgradingPlot:
				// Use world coordinates instead of canvas coordinates
				int cameraIndex = tutorialController.AddIndicatorToSpecificSlotOrStructure(TextUtils.tapHQText, headquartersUIText,
				                                                                           SlotType.Headquarters, StructureType.Headquarters);
			    tutorialController.CameraToPlot(cameraIndex, SlotType.Headquarters);

			    SlotController controller            = SlotController.GetSlotController();
			    SlotInstance   indicatedSlot         = controller.Get(SlotType.Headquarters, cameraIndex);
			    tutorialController.tutorialOverlay.SetTrackedWorldObject(indicatedSlot.gameObject);

				tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
				tutorialController.tutorialMaskButton.onClick.AddListener(() => {CitySelectionController.GetSelectionController().selection.SetSelectedObject(indicatedSlot.gameObject);});
				break;

			case (int)TutorialStages.Complete:
				// Only hides the overlay; OnCompleted runs on the next event routed through
				// Progress.
				tutorialController.UpdateTutorialOverlay(false, false, false, false);
				break;

			default:
				break;
		}

	}

	public override void Progress(TutorialEventArgs tutorialEvent)
	{
		// Each checker advances currentStep and calls ShowStep only when the event matches its
		// stage; any other event leaves the stage unchanged.
		switch (currentStep)
		{
			case (int)TutorialStages.ShowNewPlayerWelcomeA:
			case (int)TutorialStages.ShowNewPlayerWelcomeB:
				CheckStepShowNewPlayerWelcome(tutorialEvent);
				break;

			case (int)TutorialStages.ClickEmptyPlot:
				CheckStepClickEmptyPlot(tutorialEvent);
				break;

			case (int)TutorialStages.ClickBuildButton:
				CheckStepClickBuildButton(tutorialEvent);
				break;

			case (int)TutorialStages.ClickHQInStructurePanel:
				CheckStepClickHQInStructurePanel(tutorialEvent);
				break;

			case (int)TutorialStages.ClickConfirmBuild:
				CheckStepClickConfirmBuild(tutorialEvent);
				break;

			case (int)TutorialStages.ClickFreeButton:
				CheckStepClickFreeButton(tutorialEvent);
				break;

			case (int)TutorialStages.ClickUpgradingPlot:
				CheckStepClickUpgradingPlot(tutorialEvent);
				break;

			// Any event at all while in Complete finishes the tutorial.
			case (int)TutorialStages.Complete:
				OnCompleted();
				break;
			default:
				break;
		}
	}

    #region CheckSteps
	void CheckStepShowNewPlayerWelcome(TutorialEventArgs eventArgs)
	{
		// Both welcome stages require panel events, and any other kind is ignored. The two cases are
		// told apart by which welcome panel was closed.
		if (!(eventArgs is TutorialEventPanelArgs))
			return;
		TutorialEventPanelArgs args = (TutorialEventPanelArgs)eventArgs;
		// Reference equality ties the close event to these exact panel instances.
		if (eventArgs.EventType == TutorialEventType.Panel && args.opened == false && object.ReferenceEquals(args.panel, tutorialController.tutorial1WelcomeAPanel))
		{
			currentStep = (int)TutorialStages.ShowNewPlayerWelcomeB;
			ShowStep();
		}
		else if (eventArgs.EventType == TutorialEventType.Panel && args.opened == false && object.ReferenceEquals(args.panel, tutorialController.tutorial1WelcomeBPanel))
		{
			currentStep = (int)TutorialStages.ClickEmptyPlot;
			ShowStep();
		}
	}

	void CheckStepClickEmptyPlot(TutorialEventArgs eventArgs)
	{
		// The && short-circuit means the cast runs only on Slot events.
		if (eventArgs.EventType == TutorialEventType.Slot && ((TutorialEventSlotArgs)eventArgs).Validate(SlotType.Headquarters, true))
		{
			AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "ClickEmptyPlot" });
			tutorialController.tutorial1TapHQPlot.SetActive(false);
			currentStep = (int)TutorialStages.ClickBuildButton;
			ShowStep();
		}
	}

	void CheckStepClickBuildButton(TutorialEventArgs eventArgs)
	{
		if (eventArgs.EventType == TutorialEventType.Click)
		{
			// The build button is looked up on each event and compared by instance ID with the
			// clicked target.
			Button buildButton = UIController.GetUIController().slotSelectionPanel.GetButton(SlotButtonType.Build);

			if (((TutorialEventClickArgs)eventArgs).target.GetInstanceID() == buildButton.GetInstanceID())
			{
				AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "ClickBuildButton" });
				tutorialController.tutorial1TapBuildButton.SetActive(false);
				currentStep = (int)TutorialStages.ClickHQInStructurePanel;
				ShowStep();
			}
		}
	}

	void CheckStepClickHQInStructurePanel(TutorialEventArgs eventArgs)
	{
		if (eventArgs.EventType == TutorialEventType.Panel && ((TutorialEventPanelArgs)eventArgs).ValidatePanel<BaseConfirmPanel>(true))
		{
			AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "ClickHQInStructurePanel" });
			tutorialController.tutorial1SelectHQ.SetActive(false);
			currentStep = (int)TutorialStages.ClickConfirmBuild;
			ShowStep();
		}
	}

	void CheckStepClickConfirmBuild(TutorialEventArgs eventArgs)
	{
		// The clicked target is compared by reference with the button cached in Activate.
		if (eventArgs.EventType == TutorialEventType.Click && ((TutorialEventClickArgs)eventArgs).target == slowBuildButton)
		{
			AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "ClickConfirmBuild" });
			tutorialController.tutorial1TapBuildButton.SetActive(false);

			// This advances the server record that Activate and OnStructureEvent later test for
			// StartBuildingHQ.
			BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorialServerString);
			task.Execute();

			currentStep = (int)TutorialStages.ClickFreeButton;
			ShowStep();
		}
	}

	void CheckStepClickFreeButton(TutorialEventArgs eventArgs)
	{
		// The lookup happens before the event type is checked, so it runs for every event at this
		// stage.
		UnityEngine.UI.Button vipCompleteButton = UIController.GetUIController().slotSelectionPanel.GetButton(SlotButtonType.VipComplete);
		if (eventArgs.EventType == TutorialEventType.Click && ((TutorialEventClickArgs)eventArgs).target.GetInstanceID() == vipCompleteButton.GetInstanceID())
		{
			AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "ClickFreeButton" });
			tutorialController.tutorial1TapFree.SetActive(false);
			currentStep = (int)TutorialStages.Complete;
			ShowStep();
		}
	}

	void CheckStepClickUpgradingPlot(TutorialEventArgs eventArgs)
	{
		// Any selected slot event qualifies, but the stage moves on only if the HQ at that slot
		// position exists and is still upgrading; otherwise it waits for another selection.
		if (eventArgs.EventType == TutorialEventType.Slot && ((TutorialEventSlotArgs)eventArgs).isSelected)
		{
			AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "ClickUpgradingPlot" });
			TutorialEventSlotArgs args = (TutorialEventSlotArgs)eventArgs;
			Structure hqStructure = Player.GetCurrentHome().GetStructureByType(StructureType.Headquarters.GetStructureSubtype(), args.slotPosition);
			if (hqStructure != null && hqStructure.IsUpgrading())
			{
				currentStep = (int)TutorialStages.ClickFreeButton;
				ShowStep();
			}
		}
	}

    #endregion
	#region EventHandling

	/// <summary>
	/// Works regardless of currentStep. When the HQ finishes construction it hides the overlay and
	/// the free-build hint, and if the record still sits at StartBuildingHQ it advances it, even
	/// without the free button being pressed.
	/// </summary>
	void OnStructureEvent(object sender, System.EventArgs e)
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null)
			return;
		StructureEventArgs args = e as StructureEventArgs;
		Structure structure = args.Structure;
		StructureEventType eventType = args.EventType;
		if (eventType == StructureEventType.StructureConstructionCompleted && structure.StructureType == StructureType.Headquarters)
		{
			AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "StructureConstructionCompleted", "Headquarters" });
			tutorialController.UpdateTutorialOverlay(false, false, false, false);
			tutorialController.tutorial1TapFree.SetActive(false);

			Tutorial tutorial = player.tutorials.Get(tutorialServerString);
			if (tutorial != null && tutorial.GetStepIndex() == (int)ServerSteps.StartBuildingHQ)
			{
				BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorialServerString);
				task.Execute();
			}
		}
	}
	#endregion

    /// <summary>
    /// Detaches the structure handler so a finished tutorial stops reacting to HQ completions.
    /// </summary>
    protected override void OnCompleted()
    {
        base.OnCompleted();
        PlayerEvents playerEvents = PlayerEvents.Get();
        playerEvents.StructureEvent -= this.OnStructureEvent;
        UAManager.SendAdjustEvent(AdjustToken.tutorialNewPlayer);
        tutorialController.UpdateTutorialOverlay(false, false, false, false);
    }

    /// <summary>
    /// Detaches the structure handler when the tutorial is set inactive, skipping it if no
    /// PlayerEvents instance exists.
    /// </summary>
    public override void SetInactive()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
            playerEvents.StructureEvent -= this.OnStructureEvent;
    }
}
