/*
 * Opens the recommended reinforce tutorial once. When the current player has no record under
 * tutorialServerString, Activate executes a TutorialTask for that string and shows
 * recommendedDirectionPanel; otherwise it does nothing. No overlay update comes before the panel
 * here.
 */
using BelsaNex.ClientUnity.Data;
using UnityEngine.UI;

public class Tutorial23RecommendedReinforce : TutorialBase
{
    public static int[] serverSteps = {1};
    public static string tutorialServerString = "23_recommended_reinforce";

    private enum TutorialStages
    {
        OpenPanel = 1
    }

    public Tutorial23RecommendedReinforce()
        : base("recommended_reinforce")
    {
    }

    public override void Activate()
    {
        var player = MeltaTro.Data.Player.GetCurrentPlayer();
        var tutorial = player.tutorials.Get(tutorialServerString);
        if (tutorial == null)
        {
            var task = (BelsaNex.ClientUnity.Data.Task.BaseTask) new TutorialTask(tutorialServerString);
            task.Execute();
            tutorialController.recommendedDirectionPanel.ShowTutorialBasePanel();
        }
    }
}
