/*
 * Starts the one-step security station tutorial. Activate looks up the current player's record by
 * tutorial22ServerString and acts only when none exists: it executes a TutorialTask for that
 * string, updates the overlay and opens tutorial21SecurityStationsPanel.
 */
using BelsaNex.ClientUnity.Data;
public class Tutorial22SecurityStation : TutorialBase
{
    public static int[] serverSteps = {1};
    public static string tutorial22ServerString = "22_security_stations";

    private enum TutorialStages
    {
        BuildSecurityStation = 1
    }

    public Tutorial22SecurityStation()
        : base("security_stations")
    {
    }

    public override void Activate()
    {
        var player = MeltaTro.Data.Player.GetCurrentPlayer();
        var tutorial = player.tutorials.Get(tutorial22ServerString);
        // When a record already exists, Activate does nothing.
        if (tutorial == null)
        {
            var task = (BelsaNex.ClientUnity.Data.Task.BaseTask) new TutorialTask(tutorial22ServerString);
            task.Execute();
            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial21SecurityStationsPanel.ShowTutorialBasePanel();
        }
    }
}
