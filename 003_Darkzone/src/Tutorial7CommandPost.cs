/*
 * Starts the command post tutorial. Activation always sends the Start analytics event. Only when
 * the player has no saved record under tutorial7ServerString does it run a TutorialTask for that
 * key, switch the overlay and open the tutorial base panel. With a record present, nothing else is
 * sent or shown.
 */
using UnityEngine;

using MeltaTro.Analytics;
using MeltaTro.Data;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

public class Tutorial7CommandPost : TutorialBase 
{
    public static int[] serverSteps = new int[] {
        1,
    };

    public static string tutorial7ServerString = "7_command_post_and_hero_skills";

    //Tutorial Stages:
    enum TutorialStages
    {
        BuildCommandPost = 1,
    }

    public Tutorial7CommandPost()
        : base( "command_post" )
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();

        AnalyticsEventsManager.Get().SendTutorial( new string[] { stageName, "Start" } );

        Tutorial tutorialJSON = player.tutorials.Get( tutorial7ServerString );
        if( tutorialJSON == null )
        {
            BaseTask task = new TutorialTask( tutorial7ServerString );
            task.Execute();

            //Switch to select mode
            tutorialController.UpdateTutorialOverlay( true, false, false, false );
            tutorialController.tutorial7CommandPostPanel.ShowTutorialBasePanel();
        }
    }
}
