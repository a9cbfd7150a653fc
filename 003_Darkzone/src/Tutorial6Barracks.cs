/*
 * Drives the barracks tutorial as a stage machine held in currentStep. Activate reads the player's
 * saved tutorial record to choose where to resume. ShowStep sets up the camera, overlay,
 * indicators and mask-button action for the current stage. Progress hands each incoming tutorial
 * event to a per-stage check that moves currentStep on and calls ShowStep again. Building progress
 * does not come through Progress: OnStructureEvent, subscribed in Activate, jumps the stage when
 * barracks construction starts or completes, and the saved step is advanced by executing a
 * TutorialTask built from tutorial6ServerString.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Analytics;
using MeltaTro.Data;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;

public class Tutorial6Barracks : TutorialBase 
{
    /// <summary>
    /// Each text field holds a localization key, and the attribute carries the English text for
    /// that key.
    /// </summary>
    [Translate( "Tap to Select the Barracks" )]
    private static readonly string tapToSelectBarracksUIText = "tutorial_6_tap_barracks_ui";

    [Translate( "Tap the Train Button" )]
    private static readonly string trainUIText = "tutorial_6_train_slot";

    /// <summary>
    /// Every ServerSteps value in ascending order, 1 through 4, exposed as plain ints.
    /// </summary>
    public static int[] serverSteps = new int[] {
        (int)Tutorial6Barracks.ServerSteps.BuildBarracks,
        (int)Tutorial6Barracks.ServerSteps.CompleteBarracks,
        (int)Tutorial6Barracks.ServerSteps.TrainingMarines,
        (int)Tutorial6Barracks.ServerSteps.MarinesCompleted
    };

    /// <summary>
    /// Key used both to look up the player's saved record for this tutorial and to build each
    /// TutorialTask that advances it.
    /// </summary>
    public static string tutorial6ServerString = "6_barracks_and_troop_production";

    //Server Steps:
    //There is a 'Server Step' stored in the users data.  During the Tutorials, this setp is incremented at a number of points.
    //On this first tutorial page, it is set when the player starts the interactive building of the barracks.  This is used so that
    //closing and restarting the tutorial works as a sensible user would excpect.
    enum ServerSteps
    {
        BuildBarracks = 1,
        CompleteBarracks = 2,
        TrainingMarines = 3,
        MarinesCompleted = 4
    }

    //Tutorial Stages:
    enum TutorialStages
    {
        ClickBarracksPlot = 0,          //Tap the Barracks plot in the yard
        ClickBarracksBuildButton = 1,   //Tap the Barracks Build Button
        ClickBarracksInStructurePanel = 2,  //Tap the Barracks in the structure panel to build
        ClickBarracksConfirmBuild = 3,
        ClickBarracksFreeButton = 4,        //Tap the Free button to complete the upgrade
        ClickBarracksUpgradingPlot = 5,     //Tap the Barracks Plot when it is upgrading
        SelectBarracks = 6,             //Tap the Barracks Plot that is complete
        OpenBarracksPanel = 7,          //Tap Train on the slot selection panel, to bring up the troop selection panel
        SelectMarines = 8,              //Tap Marines in the Troop selection panel
        TrainMarines = 9,               //Tap the Train Button
        /// <summary>
        /// TrainingInProgress and Waiting have no case in ShowStep or Progress, so in either stage
        /// nothing stage-specific is drawn and incoming events are ignored.
        /// </summary>
        TrainingInProgress = 10,
        Waiting = 11,
        /// <summary>
        /// Complete draws nothing in ShowStep; the next event passed to Progress calls OnCompleted.
        /// </summary>
        Complete = 12,
    }

    /// <summary>
    /// Indicator created in the TrainMarines stage and kept so CheckStepTrainMarines can destroy it
    /// once the train button is tapped; other stages' indicators are not tracked in a field.
    /// </summary>
    GameObject addedTroopTrainIndicator;


    public Tutorial6Barracks( string stageName )
        : base( stageName )
    {
    }

    public override void Activate( )
    {
        base.Activate();

        // With this subscription, construction start and completion can move the stage even though
        // they arrive as structure events rather than through Progress.
        PlayerEvents playerEvents = PlayerEvents.Get();
        if( playerEvents != null )
            playerEvents.StructureEvent += OnStructureEvent;

        //Check where they are up to
        Player player = Player.GetCurrentPlayer();
        // Resume rules: with no record it is a fresh start at the plot. Saved step BuildBarracks
        // resumes at the upgrading plot while the barracks is still being built; otherwise it
        // executes the task and goes to SelectBarracks. CompleteBarracks resumes at
        // SelectBarracks, and TrainingMarines goes straight to Complete. Any other saved value
        // leaves currentStep unchanged.
        Tutorial tutorialJSON = player.tutorials.Get( tutorial6ServerString );
        if( tutorialJSON == null )
        {
            // The Start analytics event is sent only on a fresh start, not when resuming.
            AnalyticsEventsManager.Get().SendTutorial( new string[] { stageName, "Start" } );
            currentStep = (int)TutorialStages.ClickBarracksPlot;
        }
        else if( tutorialJSON.GetStepIndex() == (int)ServerSteps.BuildBarracks )
        {
            Structure barracksStruct = player.GetHome().GetStructureByBuildingType( MeltaTro.Data.StructureType.Barracks );
            if( barracksStruct.IsUpgrading() )
            {
                currentStep = (int)TutorialStages.ClickBarracksUpgradingPlot;
            }
            else
            {
                // Construction finished while the tutorial was not running, so the saved step is
                // moved on from BuildBarracks before the selection stage is shown.
                BaseTask task = new TutorialTask( tutorial6ServerString );
                task.Execute();
                currentStep = (int)TutorialStages.SelectBarracks;
            }
        }
        else if( tutorialJSON.GetStepIndex() == (int)ServerSteps.CompleteBarracks )
            currentStep = (int)TutorialStages.SelectBarracks;
        else if( tutorialJSON.GetStepIndex() == (int)ServerSteps.TrainingMarines )
        {
            currentStep = (int)TutorialStages.Complete;
        }

        ShowStep();
    }

    public override void ShowStep()
    {
        base.ShowStep();

        tutorialController.UpdateTutorialOverlay( true, false, true, true );

        // Set by the button-based stages and then handed to ShowOverlayOnButton.
        Button theButton = null;

        // Locals declared in one case share the whole switch scope. That is why later cases need
        // new names (slotCo2, slot2, slot3), and why freeSlot, declared in the first case, can
        // simply be assigned in later ones.
        switch( currentStep )
        {
        case (int)TutorialStages.ClickBarracksPlot :
            //deselect
            SceneSelection sceneSelection = CitySelectionController.GetSelectionController().selection;
            // Clears any current selection so the first stage starts from an unselected yard.
            if( sceneSelection != null )
                sceneSelection.Deselect();

            // Shown here and hidden again in CheckStepClickBarracksPlot once the plot is tapped.
            tutorialController.tutorial6BarracksPlot.SetActive( true );

            // Returns the slot index that is then used to aim the camera and to fetch the slot
            // object to highlight.
            int freeSlot = tutorialController.AddIndicatorToSpecificSlotOrStructure(
                TextUtils.tapBarracksPlotText, tapToSelectBarracksUIText,
                MeltaTro.Data.SlotType.Barracks,
                MeltaTro.Data.StructureType.Barracks
                );

            //Point the camera towards the plot
            tutorialController.CameraToPlot( freeSlot, MeltaTro.Data.SlotType.Barracks );

            //Highlight the plot
            SlotController slotCo = SlotController.GetSlotController();
            SlotInstance slot = slotCo.Get( MeltaTro.Data.SlotType.Barracks, freeSlot );
            Vector3 worldOffset = TutorialOffsets.GetWorldOffset( MeltaTro.Data.StructureType.Barracks );
            // Only this stage passes a per-structure world offset when tracking; the
            // upgrading-plot and SelectBarracks stages track the slot object with no offset.
            tutorialController.tutorialOverlay.SetTrackedWorldObject( slot.gameObject, worldOffset );

            //Assign an action to the mask button, to perform when the plot is clicked
            //This must be done here, because the plot may be blocked by the Mask
            tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
            // The delegate captures this case's slot local, so a mask tap selects this stage's
            // plot. RemoveAllListeners just above keeps actions added by earlier stages from also
            // firing on the same tap.
            tutorialController.tutorialMaskButton.onClick.AddListener(
                delegate
                {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject( slot.gameObject );
                }
            );
            break;
        case (int)TutorialStages.ClickBarracksBuildButton:
            //Deregister the method above that detects the plot clicks
            theButton = tutorialController.RemovePlotSelectionAndAddTapSlot();

            tutorialController.ShowOverlayOnButton( theButton );
            break;

        case (int)TutorialStages.ClickBarracksInStructurePanel :
            ShowBuildIndicator( StructureType.Barracks );
            break;

        case (int)TutorialStages.ClickBarracksConfirmBuild:
            // Called with null before the confirm indicator is displayed for this stage.
            SetBuildPanelIndicator(null);
            tutorialController.DisplayTutorialUIElementSlowBuildIndicator(
                tutorialController.buildConfirmIndicator
                );
            break;

        case (int)TutorialStages.ClickBarracksFreeButton:
            theButton = tutorialController.RemovePlotSelectionAndAddTapFreeSlot();

            tutorialController.ShowOverlayOnButton( theButton);
            break;

        // Reached from the Free button stage, or on resume while the barracks is still under
        // construction. It points at the same plot as the first stage, but with no world offset
        // and without showing tutorial6BarracksPlot.
        case (int)TutorialStages.ClickBarracksUpgradingPlot:
            freeSlot = tutorialController.AddIndicatorToSpecificSlotOrStructure(
                TextUtils.tapBarracksPlotText, tapToSelectBarracksUIText,
                SlotType.Barracks,
                StructureType.Barracks
            );

            //Point the camera towards the plot
            tutorialController.CameraToPlot( freeSlot, MeltaTro.Data.SlotType.Barracks );

            //Highlight the plot
            SlotController slotCo2 = SlotController.GetSlotController();
            SlotInstance slot2 = slotCo2.Get( MeltaTro.Data.SlotType.Barracks, freeSlot );
            // slot2 is a separate local from slot because both live in the same switch scope; the
            // mask delegate below captures slot2.
            tutorialController.tutorialOverlay.SetTrackedWorldObject( slot2.gameObject );

             //Assign an action to the mask button, to perform when the plot is clicked
            //This must be done here, because the plot may be blocked by the Mask
            tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
            tutorialController.tutorialMaskButton.onClick.AddListener(
                delegate
                {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject( slot2.gameObject );
                }
                );

            break;

        // Reached once construction is reported complete, or on resume, and uses
        // AddIndicatorToSpecificBuilding instead of the slot-or-structure variant. The returned
        // slot index drives the camera, highlight and mask action just as in the plot stages.
        case (int)TutorialStages.SelectBarracks :
            freeSlot = tutorialController.AddIndicatorToSpecificBuilding(
                tapToSelectBarracksUIText, MeltaTro.Data.StructureType.Barracks, MeltaTro.Data.SlotType.Barracks );

            //Point the camera towards the plot
            tutorialController.CameraToPlot( freeSlot, MeltaTro.Data.SlotType.Barracks );

            //Highlight the plot
            SlotController slotCo3 = SlotController.GetSlotController();
            SlotInstance slot3 = slotCo3.Get( MeltaTro.Data.SlotType.Barracks, freeSlot );
            tutorialController.tutorialOverlay.SetTrackedWorldObject( slot3.gameObject );

            //Assign an action to the mask button, to perform when the plot is clicked
            //This must be done here, because the plot may be blocked by the Mask
            tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
            tutorialController.tutorialMaskButton.onClick.AddListener(
                delegate
                {
                    CitySelectionController.GetSelectionController().selection.SetSelectedObject( slot3.gameObject );
                }
                );
            break;

        case (int)TutorialStages.OpenBarracksPanel:
            //fade barracks overlay
            tutorialController.tutorial6TrainMarines.SetActive( true );

            //Point to Button
            theButton = tutorialController.DisplayTutorialUIElementButtonIndicator(
                SlotButtonType.Train, tutorialController.mainButtonIndicator, trainUIText
                );

            tutorialController.ShowOverlayOnButton( theButton );

            break;

        case (int)TutorialStages.SelectMarines:
            //fade overlay
            tutorialController.tutorial6TapMarines.SetActive( true );

            // Index 0 of this panel's unit list is the entry pointed at, highlighted and given the
            // overlay, so the list must be non-empty when this stage is shown.
            UnitProductionPanel productionPanel = UIController.GetUIController().mainHudPanel.productionPanel;

            //Point to Marines button
            GameObject tutorialUI = tutorialController.InstantiateGameObject( tutorialController.unitSelectIndicator );
            TutorialController.ActivateButtonAndSetPositionAndText(
                productionPanel.GetUnitGameObjectList()[0], tutorialUI );

            tutorialController.tutorialOverlay.SetTrackedCanvasObject(
                productionPanel.GetUnitGameObjectList()[0] );

            tutorialController.ShowOverlayOnButton(
                productionPanel.GetUnitGameObjectList()[0].GetComponent<UnitPanel>().selectButton );

            break;

        case (int)TutorialStages.TrainMarines:
            //Overlay Fade Out
            tutorialController.tutorial6InstantTrain.SetActive( true );

            TroopBuildingPanel troopBuildingPanelTutorialStep9 =
                UIController.GetUIController().mainHudPanel.productionPanel.troopBuildingPanel;
            GameObject addedTroopTrainIndicatorTutorialStep9 = tutorialController.InstantiateGameObject( tutorialController.buildUnitSelectIndicator );
            addedTroopTrainIndicator = addedTroopTrainIndicatorTutorialStep9;

            TutorialController.ActivateButtonAndSetPositionAndText( troopBuildingPanelTutorialStep9.instantTrainButton.gameObject,
                addedTroopTrainIndicatorTutorialStep9 );

            tutorialController.ShowOverlayOnButton( troopBuildingPanelTutorialStep9.instantTrainButton );
            break;

        default:
            break;
        }
    }

    public override void Progress( TutorialEventArgs tutorialEvent )
    {
        // Each check method leaves currentStep alone unless the event matches what its stage waits
        // for, so unrelated events fall through without effect.
        switch( currentStep )
        {
        case (int)TutorialStages.ClickBarracksPlot:
            CheckStepClickBarracksPlot( tutorialEvent ); //Wait for the barracks plot to be clicked
            break;
        case (int)TutorialStages.ClickBarracksBuildButton:
            CheckStepClickBarracksBuildButton( tutorialEvent );
            break;

        case (int)TutorialStages.ClickBarracksInStructurePanel:
            CheckStepClickBarracksInStructurePanel( tutorialEvent );
            break;

        case (int)TutorialStages.ClickBarracksConfirmBuild:
            CheckStepClickBarracksConfirmBuild( tutorialEvent);

            break;

        case (int)TutorialStages.ClickBarracksFreeButton:
            CheckStepClickBarracksFreeButton( tutorialEvent );
            break;

        case (int)TutorialStages.ClickBarracksUpgradingPlot:
            CheckStepClickBarracksUpgradingPlot( tutorialEvent );
            break;

        case (int)TutorialStages.SelectBarracks :
            //Wait for the Barracks Slot to be selected
            CheckStepSelectBarracks( tutorialEvent );
            break;

        case (int)TutorialStages.OpenBarracksPanel :
            //Wait for the Barracks button to be selected, which opens the Barracks panel
            CheckOpenBarracksPanel( tutorialEvent );
            break;

        case (int)TutorialStages.SelectMarines:
            //Wait for the Marines button to be selected
            CheckStepSelectMarines( tutorialEvent );
            break;

        case (int)TutorialStages.TrainMarines:

            //Wait for the Train Marines button to be selected
            CheckStepTrainMarines( tutorialEvent );
            break;

        case (int)TutorialStages.Complete:
            // Once the stage is Complete, any event at all finishes the tutorial.
            OnCompleted();
            break;
        }
    }

    /// <summary>
    /// Advances to the Build button stage when a slot event validates as a barracks slot; any other
    /// event type or slot is ignored and the stage stays put.
    /// </summary>
    void CheckStepClickBarracksPlot( TutorialEventArgs eventArgs )
    {
        if( eventArgs.EventType == TutorialEventType.Slot )
        {
            // The cast is reached only after the event type check, so a non-slot event never gets
            // here.
            TutorialEventSlotArgs slotSelectedArgs = (TutorialEventSlotArgs)eventArgs;
			if( slotSelectedArgs.Validate( SlotType.Barracks, true ) )
            {
                //fade
                AnalyticsEventsManager.Get().SendTutorial( new string[] { stageName, "ClickBarracksPlot" } );
                tutorialController.tutorial6BarracksPlot.SetActive( false );

                currentStep = (int)TutorialStages.ClickBarracksBuildButton;

                ShowStep();
            }
        }
    }

    private void CheckStepClickBarracksBuildButton( TutorialEventArgs eventArgs )
    {
        // The Build button is fetched on every event and matched by reference against the click
        // target; because && short-circuits, the cast to click arguments happens only for click
        // events.
        Button theButton = UIController.GetUIController().slotSelectionPanel.GetButton( SlotButtonType.Build );

        if( eventArgs.EventType == TutorialEventType.Click &&
            ( (TutorialEventClickArgs)eventArgs ).target == theButton )
        {
            AnalyticsEventsManager.Get().SendTutorial( new string[] { stageName, "ClickBarracksBuildButton" } );
            currentStep = (int)TutorialStages.ClickBarracksInStructurePanel;

            ShowStep();
        }
    }

    void CheckStepClickBarracksInStructurePanel( TutorialEventArgs eventArgs )
    {
        if( eventArgs.EventType == TutorialEventType.Panel )
        {
            TutorialEventPanelArgs panelSelectedArgs = (TutorialEventPanelArgs)eventArgs;
            // Waits for a BaseConfirmPanel event with the flag true; the next stage checks the
            // same panel type with false.
            if( panelSelectedArgs.ValidatePanel<BaseConfirmPanel>(true) )
            {
                AnalyticsEventsManager.Get().SendTutorial(
                    new string[] { stageName, "ClickBarracksInStructurePanel" } );
                currentStep = (int)TutorialStages.ClickBarracksConfirmBuild;

                ShowStep();
            }
        }
    }

    void CheckStepClickBarracksConfirmBuild( TutorialEventArgs eventArgs )
    {
        if( eventArgs.EventType == TutorialEventType.Panel )
        {
            TutorialEventPanelArgs panelSelectedArgs = (TutorialEventPanelArgs)eventArgs;
            if( panelSelectedArgs.ValidatePanel<BaseConfirmPanel>( false ) )
            {
                AnalyticsEventsManager.Get().SendTutorial(
                    new string[] { stageName, "ClickBarracksConfirmBuild" } );
                // The stage goes back to ClickBarracksBuildButton here. The move on to the Free
                // button stage comes from OnStructureEvent, which sets ClickBarracksFreeButton
                // directly when barracks construction starts or resumes.
                currentStep = (int)TutorialStages.ClickBarracksBuildButton;

                ShowStep();
            }
        }
    }

    void CheckStepClickBarracksFreeButton( TutorialEventArgs eventArgs )
    {
        if( eventArgs.EventType == TutorialEventType.Slot )
        {
            TutorialEventSlotArgs slotSelectedArgs = (TutorialEventSlotArgs)eventArgs;
            // Any slot event that reports a deselection moves on, whichever slot it came from,
            // since no Validate call is made here.
            if( !slotSelectedArgs.isSelected )
            {
                AnalyticsEventsManager.Get().SendTutorial(
                    new string[] { stageName, "ClickBarracksFreeButton" } );
                currentStep = (int)TutorialStages.ClickBarracksUpgradingPlot;

                ShowStep();
            }
        }
    }

    /// <summary>
    /// Together with the Free button stage this forms a loop: deselecting leads here, and selecting
    /// the still-upgrading barracks leads back. The loop ends only when OnStructureEvent sees
    /// construction completed and jumps to SelectBarracks.
    /// </summary>
    void CheckStepClickBarracksUpgradingPlot( TutorialEventArgs eventArgs )
    {
        if( eventArgs.EventType == TutorialEventType.Slot )
        {
            TutorialEventSlotArgs slotSelectedArgs = (TutorialEventSlotArgs)eventArgs;
            if( slotSelectedArgs.isSelected )
            {
                // Looks up the barracks at the selected slot position. If that slot holds no
                // barracks, or the barracks is no longer upgrading, the event is ignored.
                Structure barracks = Player.GetCurrentHome().GetStructureByType(
                    MeltaTro.Data.StructureType.Barracks.GetStructureSubtype(), slotSelectedArgs.slotPosition
                );

                if( barracks != null && barracks.IsUpgrading() )
                {
                    AnalyticsEventsManager.Get().SendTutorial(
                        new string[] { stageName, "ClickBarracksUpgradingPlot" } );
                    currentStep = (int)TutorialStages.ClickBarracksFreeButton;

                    ShowStep();
                }
            }
        }
    }

    //This section deals with the barracks construction - Ends

    //Select the Barracks
    void CheckStepSelectBarracks( TutorialEventArgs eventArgs )
    {
        if( eventArgs.EventType == TutorialEventType.Slot )
        {
            TutorialEventSlotArgs slotSelectedArgs = (TutorialEventSlotArgs)eventArgs;
			// Same validation as the first stage, now applied to the finished barracks.
			if( slotSelectedArgs.Validate( SlotType.Barracks, true ) )
            {
                AnalyticsEventsManager.Get().SendTutorial( new string[] { stageName, "SelectBarracks" } );

                currentStep = (int)TutorialStages.OpenBarracksPanel;
                ShowStep();
            }
        }
    }

    void CheckOpenBarracksPanel( TutorialEventArgs eventArgs )
    {
        if( eventArgs.EventType == TutorialEventType.Panel )
        {
            TutorialEventPanelArgs panelSelectedArgs = (TutorialEventPanelArgs)eventArgs;
            // Opening the unit production panel is what counts as having tapped Train.
            if( panelSelectedArgs.ValidatePanel<UnitProductionPanel>( true ) )
            {
                AnalyticsEventsManager.Get().SendTutorial( new string[] { stageName, "OpenBarracksPanel" } );
                tutorialController.tutorial6TrainMarines.SetActive( false );

                currentStep = (int)TutorialStages.SelectMarines;
                ShowStep();
            }
        }
    }

    //Tell the Player to select Marines
    void CheckStepSelectMarines( TutorialEventArgs eventArgs )
    {
        if( eventArgs.EventType == TutorialEventType.Panel )
        {
            TutorialEventPanelArgs panelSelectedArgs = (TutorialEventPanelArgs)eventArgs;
            // Choosing marines is detected by the TroopBuildingPanel opening, not by a click on
            // the marine entry itself.
            if( panelSelectedArgs.ValidatePanel<TroopBuildingPanel>( true ) )
            {
                AnalyticsEventsManager.Get().SendTutorial( new string[] { stageName, "SelectMarines" } );

                tutorialController.tutorial6TapMarines.SetActive( false );

                currentStep = (int)TutorialStages.TrainMarines;
                ShowStep();
            }
        }
    }

    void CheckStepTrainMarines( TutorialEventArgs eventArgs )
    {
        // Buttons are compared by Unity instance ID, and the && guard means the target is read
        // only from click events.
        Button instantTrainButtonTutorialStep9 = UIController.GetUIController().mainHudPanel.productionPanel.troopBuildingPanel.instantTrainButton;

        if( eventArgs.EventType == TutorialEventType.Click &&
            ( (TutorialEventClickArgs)eventArgs ).target.GetInstanceID() == instantTrainButtonTutorialStep9.GetInstanceID() )
        {
            //Overlay Fade Out
            tutorialController.tutorial6InstantTrain.SetActive( false );

            // Removed here so the train indicator created in ShowStep does not stay on screen
            // after this stage ends.
            if( addedTroopTrainIndicator != null )
                GameObject.Destroy( addedTroopTrainIndicator );

            BaseTask task = new TutorialTask( tutorial6ServerString );
            task.Execute();
            task.Execute();

            // ShowStep for Complete only refreshes the overlay; the tutorial finishes on the next
            // event that reaches Progress.
            currentStep = (int)TutorialStages.Complete;

            ShowStep();

            //Close the panel
            ActivityManager am = ActivityManager.GetActivityManager();
            am.GetActivity().Close( false );
        }
    }

    //Check that this corresponds with the barracks upgrade
    void OnStructureEvent( object sender, EventArgs e )
    {
        // Created, started and resumed share one branch: whenever the controller reports a
        // barracks start or resume, the stage jumps to the Free button stage, whatever stage was
        // active.
        StructureEventArgs args = e as StructureEventArgs;

        switch( args.EventType )
        {
        case StructureEventType.StructureCreated:
        case StructureEventType.StructureConstructionStarted:
        case StructureEventType.StructureConstructionResumed:
            // The record is read before the controller check so that the task runs only while no
            // record exists yet; later starts or resumes find the record and skip it.
            Tutorial tutorialJSON = Player.GetCurrentPlayer().tutorials.Get( tutorial6ServerString );

            if( tutorialController.StartedOrResumedStructure( args, MeltaTro.Data.StructureType.Barracks ) )
            {
                if( tutorialJSON == null )
                {
                    BaseTask task = new TutorialTask( tutorial6ServerString );
                    task.Execute();
                }

                currentStep = (int)TutorialStages.ClickBarracksFreeButton;
                ShowStep();
            }
            break;

        case StructureEventType.StructureConstructionCompleted:
            // Completion jumps to SelectBarracks from any stage, provided the controller's check
            // with this tutorial's key and step values passes.
            if( tutorialController.StructureCompleted( args, 
                MeltaTro.Data.StructureType.Barracks, tutorial6ServerString,
                (int)ServerSteps.BuildBarracks, (int)ServerSteps.BuildBarracks ) )
            {
                AnalyticsEventsManager.Get().SendTutorial( new string[] { stageName, "StructureConstructionCompleted", "Barracks" } );
                currentStep = (int)TutorialStages.SelectBarracks;

                ShowStep();
            }
            break;

        default:
            break;
        }
    }

    protected override void OnCompleted()
    {
        base.OnCompleted();

        PlayerEvents playerEvents = PlayerEvents.Get();
        // Also removed in SetInactive; removing a handler that is not attached leaves a C# event
        // unchanged, so doing both has no effect beyond the first.
        playerEvents.StructureEvent -= OnStructureEvent;

        tutorialController.UpdateTutorialOverlay( true, false, false, false );

        tutorialController.Finished();

        //deselect
        SceneSelection sceneSelection = CitySelectionController.GetSelectionController().selection;
        // Leaves the yard with nothing selected, as at the start of the first stage.
        if( sceneSelection != null )
            sceneSelection.Deselect();
    }

    /// <summary>
    /// Only drops the structure-event subscription. The overlay, indicators and currentStep are
    /// left as they are, and a later Activate sets the stage again for the saved steps it
    /// recognises.
    /// </summary>
    public override void SetInactive( )
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if( playerEvents != null )
            playerEvents.StructureEvent -= OnStructureEvent;
    }
}
