/*
 * Presents the global network tutorial on first activation only. Activate reads the player's
 * tutorial record for the key: a null record leads to a TutorialTask for the key, a raised overlay
 * and the shown panel, while an existing record makes the call a no-op.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial19GlobalNetwork : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorial19ServerString = "19_global_network";
    private enum TutorialStages
    {
        BuildGlobalNetwork = 1
    }

    public Tutorial19GlobalNetwork() : base("global_network")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();

        Tutorial tutorial = player.tutorials.Get(tutorial19ServerString);

        if (tutorial == null)
        {
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorial19ServerString);
            task.Execute();

            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial18GlobalNetworkPanel.ShowTutorialBasePanel();
        }


    }
}
