/*
 * Shows the news panel once after player init if some news id is newer than the last one recorded
 * in PlayerPrefs. During a tutorial nothing happens. If another activity is open, the panel waits
 * until the last activity ends. The highest id is stored right away, so the panel is not shown
 * again for the same news.
 */
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using UnityEngine;

public class NewsManager : MonoBehaviour
{
    public NewsPanel newsPanel;
    public static readonly string newsCheckPlayerPref = "lastNewsIdShown";
    
    /// <summary>
    /// Subscribes only when a session exists; without one, news never opens automatically.
    /// </summary>
    private void Start()
    {
        GameSession currentSession = GameSession.GetCurrentSession();
        if (currentSession != null)
        {
            currentSession.PlayerInitEvent += OnPlayerInitEvent;
        }
    }

    private void OnPlayerInitEvent(object sender, EventArgs e)
    {
        UIController uiController = UIController.GetUIController();
        if (!uiController.tutorialController.IsTutorialInProgress())
        {
            Player currentPlayer = Player.GetCurrentPlayer();
            if (currentPlayer.News == null || currentPlayer.News.Count == 0)
            {
                LogUtils.LogWarning("No news available to display!");
                return;
            }

            // Has to run before highestNewsId is read, because that value is only computed here.
            newsPanel.GetNewsCount();

            // -1 is used when no value is stored, so any news with id 0 or higher counts as new.
            var lastIdShown = PlayerPrefs.GetInt(newsCheckPlayerPref, -1);
            // Example: stored 5 and highest 7 opens the panel; stored 7 and highest 7 does not.
            if (lastIdShown < newsPanel.highestNewsId)
            {
                if (ActivityManager.HasActivity())
                {
                    ActivityManager activityManager = ActivityManager.GetActivityManager();
                    activityManager.LastActivityEnded += OnActivityEnded;
                }
                else
                {
                    ActivityManager.NewActivity(newsPanel, true);
                }

                // The id is saved even when showing is deferred, so the panel will not appear
                // again at the next init.
                PlayerPrefs.SetInt(newsCheckPlayerPref, newsPanel.highestNewsId);
            }
        }
    }

    /// <summary>
    /// Handle last activity ended
    /// </summary>
    public void OnActivityEnded(IActivity source)
    {
        // Returns while other activities remain and stays subscribed, so only the end of the very
        // last activity opens the news.
        if (ActivityManager.HasActivity())
        {
            return;
        }

        ActivityManager.NewActivity(newsPanel, true);

        ActivityManager activityManager = ActivityManager.GetActivityManager();
        // Unsubscribes after opening, so the panel opens once and not after each later activity.
        activityManager.LastActivityEnded -= OnActivityEnded;
    }
}
