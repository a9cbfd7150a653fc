/*
 * Shows the VIP tutorial panel the first time only. When the server has no record for the key,
 * Activate records it with a TutorialTask, raises the overlay and opens the panel; once a record
 * exists, Activate does nothing.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial11VIP : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorialServerString = "11_vip";
    private enum TutorialStages
    {
        OpenPanel = 1 
    }

    public Tutorial11VIP() : base("vip")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();

        Tutorial tutorial = player.tutorials.Get(tutorialServerString);

        if (tutorial == null)
        {
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorialServerString);
            task.Execute();

            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial11VIPPanel.ShowTutorialBasePanel();
            
        }

    }
    
}
