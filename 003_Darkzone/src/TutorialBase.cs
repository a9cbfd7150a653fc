/*
 * Shared base for tutorials. It holds the current step, the TutorialController looked up at
 * construction, and the stage name used for analytics. Subclasses override Activate, ShowStep,
 * Progress and OnCompleted. ShowStep here hides every shared indicator and clears the overlay's
 * tracked object, so overrides call it first and then turn on what their step needs. It also owns
 * one build panel indicator at a time.
 */
using MeltaTro.Analytics;
using UnityEngine;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.UI.Panels;
using MeltaTro.Data;

public class TutorialBase
{
    protected int currentStep;

    protected TutorialController tutorialController;
    protected string stageName;

    private GameObject buildPanelIndicator; // base can instantiate the ugi build indicator bubble

    public TutorialBase(string stageName)
    {
        this.stageName = stageName;
        // The controller is looked up once here, so the UIController must exist when a tutorial is
        // created.
        tutorialController = GetTutorialController();
    }

    public virtual void Activate()
    {
    }

    // the basic function for each step
    // Each step has an Info/TakeAction overlay step, where we display the UGI for the user
    // Each step has a waitFor overlay step, where the use must complete the desired action, display to indicate
    public virtual void ShowStep()
    {
        tutorialController.tutorialOverlay.ClearTrackedObject();

        // clean up indicators, we are on the next step
        tutorialController.mainButtonIndicator.SetActive(false);
        tutorialController.vipButtonIndicator.SetActive(false);

        tutorialController.structureSelectIndicatorRight.SetActive(false);
        tutorialController.structureSelectIndicatorLeft.SetActive(false);
        tutorialController.structureSelectIndicatorAbove.SetActive(false);

        tutorialController.unitSelectIndicator.SetActive(false);
        tutorialController.buildUnitSelectIndicator.SetActive(false);

        tutorialController.buildConfirmIndicator.SetActive(false);
        tutorialController.collectIndicator.SetActive(false);

        tutorialController.recommendedObjectiveIndicator.SetActive(false);
        tutorialController.objectiveCollectRewardIndicator.SetActive(false);

        tutorialController.tutorialSelectPlotWorldCanvas.gameObject.SetActive(false);

        tutorialController.researchTreeIndicator.SetActive(false);
    }

    public virtual void Progress(TutorialEventArgs tutorialEvent)
    {
    }

    protected void AdvanceStep()
    {
        // Goes through SetStep, so subclasses that override it see each advance.
        SetStep(currentStep + 1);
    }

    protected virtual void SetStep(int newStep)
    {
        currentStep = newStep;
    }

    protected virtual void OnCompleted()
    {
        AnalyticsEventsManager.Get().SendTutorial(new string[]{stageName, "End"});
    }

    public bool IsComplete()
    {
        // Returns false for every tutorial, so checks on it never block.
        return false;
    }

    protected TutorialController GetTutorialController()
    {
        UIController uiController = UIController.GetUIController();
        return uiController.tutorialController;
    }

    protected void SetBuildPanelIndicator(GameObject buildPanelIndicator)
    {
        // The old indicator is destroyed before the new one is stored, so passing null simply
        // removes the current one.
        if (this.buildPanelIndicator != null)
        {
            Object.Destroy(this.buildPanelIndicator);
        }

        this.buildPanelIndicator = buildPanelIndicator;
    }

    protected void ShowBuildIndicator(StructureType structureType)
    {
        BuildStructurePanel buildStructurePanel = UIController.GetUIController().structureSelectPanel;
        StructurePanel structurePanel = buildStructurePanel.FindStructurePanelByType(structureType);
        // Logs and returns without touching the indicators or the mask button when no structure
        // panel of that type is found.
        if (structurePanel == null)
        {
            LogUtils.LogError("Structure panel is not currently selectable, maybe the panel is not visible?");
            return;
        }

        int viewableStructures = buildStructurePanel.GetBuildableStructureCountFromList();
        SetBuildPanelIndicator(tutorialController
            .DisplayTapStructurePanelUIObjectPrompt(structurePanel.gameObject, viewableStructures));
        tutorialController.tutorialOverlay.SetTrackedCanvasObject(structurePanel.structureImage.gameObject);
        tutorialController.tutorialMaskButton.onClick.RemoveAllListeners();
        // A tap on the tutorial mask triggers the same click as the highlighted structure panel.
        tutorialController.tutorialMaskButton.onClick.AddListener(delegate
        {
            buildStructurePanel.TriggerButtonClick(structureType);
        });
    }

    public virtual void SetInactive()
    {

    }
}
