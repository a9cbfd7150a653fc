/*
 * Shows the hostile containment tutorial panel the first time it is activated. A missing server
 * record for the key triggers a TutorialTask for it, then the overlay is raised and the panel
 * opened; when the record already exists, Activate does nothing.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial20HostileContainment : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorial20ServerString = "20_hostile_containment";
    private enum TutorialStages
    {
        BuildHostileContainment = 1
    }

    public Tutorial20HostileContainment() : base("hostile_containment")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();

        Tutorial tutorial = player.tutorials.Get(tutorial20ServerString);

        if (tutorial == null)
        {
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorial20ServerString);
            task.Execute();

            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial19HostileContainmentPanel.ShowTutorialBasePanel();
        }


    }
}
