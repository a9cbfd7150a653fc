/*
 * Shows the region transfer warning once. Activate looks up the current player's record by
 * tutorial29ServerString and acts only when none exists: it executes a TutorialTask for that
 * string, updates the overlay and opens tutorial29NoRegionTransferPanel.
 */
using BelsaNex.ClientUnity.Data;
public class Tutorial29RegionTransferWarning : TutorialBase
{
    public static int[] serverSteps = {1};
    public static string tutorial29ServerString = "29_region_transfer_warning";

    private enum TutorialStages
    {
        BuildHQLevel7 = 1
    }

    public Tutorial29RegionTransferWarning()
        : base("region_transfer_warning")
    {
    }

    public override void Activate()
    {
        var player = MeltaTro.Data.Player.GetCurrentPlayer();
        var tutorial = player.tutorials.Get(tutorial29ServerString);

        // When a record is already present, nothing is shown.
        if (tutorial == null)
        {
            var task = (BelsaNex.ClientUnity.Data.Task.BaseTask) new TutorialTask(tutorial29ServerString);
            task.Execute();
            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial29NoRegionTransferPanel.ShowTutorialBasePanel();
        }
    }
}
