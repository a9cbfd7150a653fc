/*
 * Shows the world and combat tutorial panel when the player has no record for its key. It first
 * sends the viewedWorldMap Adjust event and records the step, so the event and the panel both
 * belong to that first activation.
 */
using MeltaTro.Analytics;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial13WorldAndCombat : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorialServerString = "13_world_map";
    private enum TutorialStages
    {
        OpenPanel = 1
    }

    public Tutorial13WorldAndCombat() : base("world_map")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();

        Tutorial tutorial = player.tutorials.Get(tutorialServerString);

        if (tutorial == null)
        {
            UAManager.SendAdjustEvent(AdjustToken.viewedWorldMap);
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorialServerString);
            task.Execute();

            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial13WorldandCombatPanel.ShowTutorialBasePanel();
        }

    }

    /// <summary>
    /// Lets callers test without an instance whether the tutorial still has to run; it returns true
    /// exactly when no record exists for the key.
    /// </summary>
    public static bool DisplayTutorial()
    {
        Player player = Player.GetCurrentPlayer();

        Tutorial tutorial = player.tutorials.Get(tutorialServerString);

        return tutorial == null;
    }

}
