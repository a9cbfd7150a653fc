/*
 * Shows the factory tutorial panel on first activation. With no server record for the key,
 * Activate records one through a TutorialTask, raises the overlay and opens the panel.
 */
using MeltaTro.Analytics;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial15Factory : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorial15ServerString = "15_factory";
    private enum TutorialStages
    {
        BuildFactory = 1
    }

    public Tutorial15Factory() : base("factory")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();
        // The Start analytics event is sent on every call, including when the record exists and
        // nothing is shown.
        AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "Start" });

        Tutorial tutorial = player.tutorials.Get(tutorial15ServerString);

        if (tutorial == null)
        {
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorial15ServerString);
            task.Execute();

            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial14FactoryPanel.ShowTutorialBasePanel();
        }


    }
}
