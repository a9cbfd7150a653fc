/*
 * Shows the operations tutorial panel only while the player lacks a record for its key. Activate
 * then records the step through a TutorialTask and opens the panel without changing the tutorial
 * overlay; with a record present, nothing happens.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial16Operations : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorial16ServerString = "16_operations";
    private enum TutorialStages
    {
        BuildOperations = 1
    }

    public Tutorial16Operations() : base("operations")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();

        Tutorial tutorial = player.tutorials.Get(tutorial16ServerString);

        if (tutorial == null)
        {
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorial16ServerString);
            task.Execute();

            tutorialController.tutorial15OperationsPanel.ShowTutorialBasePanel();
        }


    }
}
