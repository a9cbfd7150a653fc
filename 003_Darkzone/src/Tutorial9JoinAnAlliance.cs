/*
 * Shows the join-an-alliance tutorial panel to players without an alliance. On first activation,
 * when there is no stored record, it first executes a TutorialTask for the tutorial string.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.UI.Panels;
using MeltaTro.Analytics;
using MeltaTro.Data;
using UnityEngine;

public class Tutorial9JoinAnAlliance : TutorialBase
{
    public static int[] serverSteps = new int[] { 1 };
    public static string tutorialServerString = "9_join_an_alliance";
    
    private enum TutorialStages
    {
        OpenPanel = 1,
    }
    
    public Tutorial9JoinAnAlliance() : base("join_an_alliance")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();
        MeltaTro.Data.Tutorial tutorial = player.tutorials.Get(tutorialServerString);
        if (tutorial == null)
        {
            TutorialTask task = new TutorialTask(tutorialServerString);
            task.Execute();

            // Both branches show the panel only when the player has no alliance; a player already
            // in one sees nothing.
            if (!Player.GetCurrentPlayer().HasAlliance())
            {
                tutorialController.tutorial9AlliancePanel.ShowTutorialBasePanel();
            }
        }
        else
        {
            if (!Player.GetCurrentPlayer().HasAlliance())
            {
                tutorialController.tutorial9AlliancePanel.ShowTutorialBasePanel();
            }
        }
    }
}
