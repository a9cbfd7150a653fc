/*
 * Runs the fifth tutorial, which points the player at the HUD's collect button. Activate starts at
 * ResourcesToCollect when no record is stored under "5_resource_collection" or the stored step is
 * 1. ShowStep highlights the button, and Progress sends each event to CheckStepResourcesToCollect.
 * A click on that button runs TutorialTask, hides the panel and sets Complete, whose ShowStep
 * calls OnCompleted straight away.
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

public class Tutorial5Collection : TutorialBase
{
    private enum ServerSteps
    {
        TutorialStarted = 1,
        CollectButtonClicked = 2
    }

    private enum TutorialStages
    {
        ResourcesToCollect = 0,

        Complete = 1,
    }

    /// <summary>
    /// Holds the same two values as ServerSteps.
    /// </summary>
    public static int[] serverSteps = { 1, 2 };
    public static string tutorial5ServerString = "5_resource_collection";

    public Tutorial5Collection(string stageName) : base(stageName)
    {
       
    }

    public override void Activate()
    {
        base.Activate();

        var npm = Player.GetCurrentPlayer();
        Tutorial localPlayerTutorial = npm.tutorials.Get(tutorial5ServerString);

        if (localPlayerTutorial == null)
        {
            //start
            AnalyticsEventsManager.Get().SendTutorial(stageName, "Start");
            currentStep = (int)TutorialStages.ResourcesToCollect;
        }
        else if (localPlayerTutorial.GetStepIndex() == (int)ServerSteps.TutorialStarted)
        {
            currentStep = (int)TutorialStages.ResourcesToCollect;
        }

        // When the stored step is 2 or any other handled-elsewhere value, currentStep is not set
        // here and that stage is drawn.
        ShowStep();
    }

    protected override void OnCompleted()
    {
        base.OnCompleted();

        MeltaTro.Analytics.UAManager.SendAdjustEvent(MeltaTro.Analytics.AdjustToken.tutorialCollection);

        tutorialController.UpdateTutorialOverlay(false, false, false, false);
        // After the base completion and the Adjust event, the controller is given the current
        // player to refresh its tutorial state.
        tutorialController.UpdatePlayerTutorials(NPM.GetCurrentPlayer());
    }

    public override void ShowStep()
    {
        base.ShowStep();

        tutorialController.UpdateTutorialOverlay(true, false, true);

        switch (currentStep)
        {
            case (int)TutorialStages.ResourcesToCollect:
                tutorialController.tutorial5ResourcesAndCollectionPanel.SetActive(true);
                    CollectButtonPanel panelToHighlight = UIController.GetUIController().mainHudPanel.GetCurrentHUD().collectPanel;
                    // The collect button is enabled if it is hidden, so the overlay has a visible
                    // button to highlight.
                    if (!panelToHighlight.button.gameObject.activeSelf)
                    {
                        panelToHighlight.OnButtonEnable();
                    }
                    // The collect indicator is placed at the collect panel's world position.
                    Vector3 worldPos = panelToHighlight.transform.position;

                    tutorialController.collectIndicator.SetActive(true);
                    tutorialController.collectIndicator.transform.position = worldPos;

                    tutorialController.ShowOverlayOnButton(panelToHighlight.button);
                break;

            case (int)TutorialStages.Complete:
                // Unlike Tutorial4LevelUpHQ, reaching Complete ends the tutorial at once, without
                // waiting for another event.
                OnCompleted();
                break;
        }
    }

    public override void Progress(TutorialEventArgs tutorialEvent)
    {
        switch (currentStep)
        {
            case (int)TutorialStages.ResourcesToCollect:
                CheckStepResourcesToCollect(tutorialEvent);
                break;

            case (int)TutorialStages.Complete:
                OnCompleted();
                break;
        }
    }

    private void CheckStepResourcesToCollect(TutorialEventArgs eventArgs)
    {
        if (eventArgs.EventType == TutorialEventType.Click)
        {
            Button collectButton = UIController.GetUIController().mainHudPanel.GetCurrentHUD().collectPanel.GetButton();
            // Compares instance IDs of the click target and the collect button; any other click is
            // ignored.
            if (((TutorialEventClickArgs)eventArgs).target.GetInstanceID() == collectButton.GetInstanceID())
            {

                AnalyticsEventsManager.Get().SendTutorial(stageName, "ResourcesToCollect");

                BaseTask startTutorialTask = new TutorialTask(tutorial5ServerString);
                startTutorialTask.Execute();
                startTutorialTask.Execute(); 
                                
                // Hides the panel that ShowStep turned on before the stage moves to Complete.
                tutorialController.tutorial5ResourcesAndCollectionPanel.SetActive(false);

                currentStep = (int)TutorialStages.Complete;
                ShowStep();
            }
        }
    }

}
