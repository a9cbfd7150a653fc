/*
 * Shows the engineering tutorial panel when the player has no record for this key yet. In that
 * case Activate executes a TutorialTask for the key, raises the overlay and opens the panel; once
 * a record exists, activation does nothing.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial21Engineering : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorial21ServerString = "21_engineering";
    private enum TutorialStages
    {
        BuildHostileContainment = 1
    }

    public Tutorial21Engineering() : base("engineering")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();

        Tutorial tutorial = player.tutorials.Get(tutorial21ServerString);

        if (tutorial == null)
        {
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorial21ServerString);
            task.Execute();

            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial20EngineeringPanel.ShowTutorialBasePanel();
        }


    }
}
