/*
 * Runs the world-map tutorial only when no activity is in progress, and defers itself through
 * LastActivityEnded until then. On its first run it records the step on the server and shows the
 * panel. Later runs just open the world HUD while the player hasn't reached the realm.
 */
using MeltaTro.Data;
using MeltaTro.Analytics;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

public class Tutorial10WorldMap : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorialServerString = "10_world_map";
    private enum TutorialStages
    {
        OpenPanel = 1
    }

    public Tutorial10WorldMap() : base("world_map")
    {
    }

    public override void Activate()
    {
        // An activity is running, so Activate waits here and OnActivityEnded calls it again later.
        if (ActivityManager.HasActivity())
        {
            ActivityManager activityManager = ActivityManager.GetActivityManager();
            activityManager.LastActivityEnded += OnActivityEnded;
            return;
        }

        Player player = Player.GetCurrentPlayer();
        // This event is sent on every activation that gets past the activity check, even when the
        // record already exists.
        AnalyticsEventsManager.Get().SendTutorial(new[] { this.stageName, "Start" });
        
        Tutorial tutorial = player.tutorials.Get(tutorialServerString);

        if (tutorial==null)
        {
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorialServerString);
            task.Execute();

            if (!HasVisitedRealm())
            {
                tutorialController.tutorial10WorldMapPanel.ShowTutorialBasePanel();
            }        
        }
        
        else if (!HasVisitedRealm())
        {
            UIController.GetUIController().mainHudPanel.hudStateManager.ShowWorld(false);
        }

    }

    private bool HasVisitedRealm()
    {
        Player player = Player.GetCurrentPlayer();
        // Reaching the world view counts as visited even before the counter has been incremented.
        return (player.GetCounterQuantity("visited_realm") >= 1 || HudStateManager.GetHudState() == HudState.World);
        
    }

    public void OnActivityEnded(IActivity source)
    {
        // Another activity is still running, so the handler stays subscribed and waits for the
        // next end.
        if (ActivityManager.HasActivity())
        {
            return;
        }
        ActivityManager activityManager = ActivityManager.GetActivityManager();
        // The handler detaches first, so only a fresh subscription made by Activate, if any, stays
        // attached.
        activityManager.LastActivityEnded -= OnActivityEnded;
        Activate();
    }
}
