/*
 * Shows the hangar bay tutorial panel only when the player has no record for its key. Activate
 * then records the step through a TutorialTask, raises the overlay and opens the panel; if a
 * record exists, the call has no effect.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial12HangerBay : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorialServerString = "12_hangar_bay";
    private enum TutorialStages
    {
        OpenPanel = 1
    }

    public Tutorial12HangerBay() : base("hangar_bay")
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
            tutorialController.tutorial12HangarBayPanel.ShowTutorialBasePanel();
        }

    }
}
