/*
 * Opens the daily missions tutorial once. When the current player has no record under
 * tutorial3ServerString, Activate executes a TutorialTask for that string and shows
 * tutorial3MissionsPanel; with an existing record it does nothing.
 */
using BelsaNex.ClientUnity.Data;
public class Tutorial3DailyMissions : TutorialBase
{
    public static int[] serverSteps = {1};
    public static string tutorial3ServerString = "3_daily_mission";

    private enum TutorialStages
    {
        UpgradeHQ = 0
    }

    public Tutorial3DailyMissions(string stageName)
        : base(stageName)
    {
    }

    public override void Activate()
    {
        var player = MeltaTro.Data.Player.GetCurrentPlayer();
        var tutorial = player.tutorials.Get(tutorial3ServerString);
        if (tutorial == null)
        {
            var task = (BelsaNex.ClientUnity.Data.Task.BaseTask) new TutorialTask(tutorial3ServerString);
            task.Execute();
            tutorialController.tutorial3MissionsPanel.ShowTutorialBasePanel();
        }
    }
}
