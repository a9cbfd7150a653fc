/*
 * Shows the satellite uplink tutorial panel once per player record. Activate fetches the record
 * for the key and, when it is missing, records the step with a TutorialTask, turns the overlay on
 * and opens the panel; with a record present it returns without effect.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial17SatelliteUplink : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorial17ServerString = "17_satellite_uplink";
    private enum TutorialStages
    {
        BuildSatellite = 1
    }

    public Tutorial17SatelliteUplink() : base("satellite_uplink")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();

        Tutorial tutorial = player.tutorials.Get(tutorial17ServerString);

        if (tutorial == null)
        {
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorial17ServerString);
            task.Execute();

            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial16SatelliteUplinkPanel.ShowTutorialBasePanel();
        }
    }


}
