using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;

using System.Collections.Generic;
using System.Collections;

using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// HUD strip for timed events: shows the live event and its time left, or the next event and a
/// countdown to its start, and queues the start and one-hour-before-end toasts and local
/// notifications.
/// </summary>
public class ChallengeHUDPanel : MonoBehaviour
{
    public Text countdownTimerText;
    public Text eventNameText;
    private Challenge activeChallenge;
    private Challenge futureChallenge;

    public GameObject eventStartToastPrefab;
    private GameObject eventStartToast;
    public GameObject eventEndPrefab;

    [Translate("Event Live!")]
    private static readonly string eventLive = "event_live";
    [Translate("Event Starts")]
    private static readonly string eventStarting = "event_starts";
    [Translate("Soon...")]
    private static readonly string eventSoon = "event_soon";
    [Translate("Completed")]
    private static readonly string completed = "completed_text";

    [Translate("Event Starting / Ending")]
    public static readonly string eventStartingTitle = "event_starting";
    [Translate("Event Ending")]
    public static readonly string eventEndingTitle = "event_ending";
    [Translate("{0} is starting now!")]
    private static readonly string eventStartingNow = "event_starting_now";
    [Translate("{0} is ends in 1 hour!")]
    private static readonly string eventEndingSoon = "event_ending_soon";

    /// <summary>
    /// Each toast coroutine sets its flag on start and clears it after showing, so a re-run of Init
    /// or the per-second tick can't queue a second toast while one is waiting.
    /// </summary>
    private bool coroutineCalled = false;
    private bool coroutineEndingCalled = false;

    /// <summary>
    /// Seconds; ShowEndingNotification compares remaining time to this exactly, so it only fires on
    /// the tick where exactly 3600 seconds remain.
    /// </summary>
    private int ONE_HOUR = 3600;
    
    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Subscribe on enable and unsubscribe on disable so a hidden panel gets no reload events and
    /// handlers never stack across enable cycles.
    /// </summary>
    public void OnEnable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.ChallengeEvent += OnChallengeEvent;
        }
    }

    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.ChallengeEvent -= OnChallengeEvent;
        }
    }

    private void OnChallengeEvent(object sender, System.EventArgs e)
    {
        // Direct cast: any other EventArgs type raised on ChallengeEvent throws here.
        ChallengeEventArgs args = (ChallengeEventArgs) e;
        if (args.eventType == ChallengeEventType.Reloaded)
        {
            UpdateHUDChallenges();
        }
    }

    /// <summary>
    /// Picks the shown challenge and starts one of two one-second loops: UpdateHUD while an event
    /// is live or pending, UpdateEvent while only counting down to a start. Called again from those
    /// loops and from DelayedUpdate whenever the state flips.
    /// </summary>
    private void Init()
    {
        Player player = Player.GetCurrentPlayer();

        // If we don't even have a realm yet, we should not be here.
        if (!player.realmUID.HasUniqueId())
        {
            gameObject.SetActive(false);
            return;
        }

        // This can deactivate the panel, or defer the decision to OnRealmInitialUpdate when the
        // realm isn't loaded yet; the activeSelf check stops setup on a shut-down realm.
        CheckForRealmShutdown();
        if(!gameObject.activeSelf)
        {
            return;
        }

        PlayerChallenges challenges = player.NetworkChallenges;
        if (null != challenges)
        {
            List<Challenge> currentChallengeList = challenges.activeChallenges;
            List<Challenge> futureChallengeList = challenges.futureChallenges;

            // Get the first current challenge
            if (null != currentChallengeList && currentChallengeList.Count > 0)
            {
                // Sorts the player's list in place, so index 0 is the event ending soonest here
                // and in later reads of activeChallenges.
                currentChallengeList = OrderChallenges(currentChallengeList);
                activeChallenge = currentChallengeList[0];
                ShowEndingNotification();
            }
            //otherwise get the first future challenge
            else if (null != futureChallengeList && futureChallengeList.Count > 0)
            {
                // Takes the first future entry as stored; unlike UpdateHUD and UpdateEvent, this
                // list isn't sorted here.
                futureChallenge = futureChallengeList[0];
                activeChallenge = null;
                // Seconds until start, for example a start at 1,000,600 with server time 1,000,000
                // gives 600; this feeds both the toast wait and the notification delay.
                long timeDelay = futureChallenge.StartTime - TimerManager.GetServerTimeSeconds();

                // experiment for starting challenge toast notification
                if (!coroutineCalled && (futureChallenge.StartTime) > TimerManager.GetServerTimeSeconds())
                {
                    StartCoroutine(DisplayToastFuture(futureChallenge, timeDelay));
                    coroutineCalled = true;
                }

                Device currentDevice = player.GetActiveDevice();
                if (currentDevice.PushEnabled && currentDevice.IsPushPreferenceSet(PushPreferenceType.EventStarting))
                {
                    
                    string title = LanguageContext.GetScriptLanguageEntry(eventStartingTitle);
                    // Hack: due to differences with the server and client language catalog id,
                    // we need to sync the hash. We can do this by simply replacing the server challenge name
                    
                    string messageBody = string.Format(LanguageContext.GetScriptLanguageEntry(eventStartingNow), LanguageContext.GetServerLanguageEntry(futureChallenge.Name));
                    
                    // The delay is narrowed from long to int seconds.
                    UTNotifications.Manager.Instance.ScheduleNotification((int)timeDelay, title, messageBody, 0, null, LocalNotificationManager.DarkzoneProfile, -1, null);
                }
            }
        }

        // IsInvoking checks keep a second Init from starting a duplicate repeating loop.
        if (ShowCurrentOrUpcomingEvent() == true)
        {
            if (!IsInvoking("UpdateHUD"))
            {
                InvokeRepeating("UpdateHUD", 0, 1);
            }
        }
        else
        {
            if (!IsInvoking("UpdateEvent"))
            {
                InvokeRepeating("UpdateEvent", 0, 1);
            }
        }
    }

    /// <summary>
    /// Orders the challenges by the remaining time before they end
    /// </summary>
    /// <param name="currentChallengeList"></param>
    /// <returns></returns>
    private List<Challenge> OrderChallenges(List<Challenge> currentChallengeList)
    {
        int i;

        for (int j = 0; j < currentChallengeList.Count; j++)
        {
            long timeLeft = currentChallengeList[j].EndTime - TimerManager.GetServerTimeSeconds();
            Challenge val = currentChallengeList[j];
            i = j - 1;
            
            while (i >= 0 && (currentChallengeList[i].EndTime - TimerManager.GetServerTimeSeconds()) > timeLeft)
            {
                currentChallengeList[i + 1] = currentChallengeList[i];
                i -= 1;
            }

            currentChallengeList[i + 1] = val;
        }
        return currentChallengeList;
    }

    /// <summary>
    /// Returns the challenge with the earliest start time
    /// </summary>
    private Challenge GetSoonestStarting(List<Challenge> challengeList)
    {
        Challenge soonest = challengeList[0];
        for (int k = 1; k < challengeList.Count; k++)
        {
            if (challengeList[k].StartTime < soonest.StartTime)
            {
                soonest = challengeList[k];
            }
        }
        return soonest;
    }

    /// <summary>
    /// ONE_HOUR notification timer display for local notification
    /// </summary>
    private void ShowEndingNotification ()
    {
        Player player = Player.GetCurrentPlayer();
        PlayerChallenges challenges = player.NetworkChallenges;
        if (null != challenges)
        {
            List<Challenge> currentChallengeList = challenges.activeChallenges;
            if (null != currentChallengeList && currentChallengeList.Count > 0)
            {
                for (int i = 0; i < currentChallengeList.Count; i++)
                {
                    Challenge challenge = currentChallengeList[i];
                    long timeLeft = challenge.EndTime - TimerManager.GetServerTimeSeconds();
                    // local notification for 1 hour until event ends
                    if (!coroutineEndingCalled && timeLeft == ONE_HOUR)
                    {
                        StartCoroutine(DisplayToastEnding(challenge, 0));
                        coroutineEndingCalled = true;
                        Device currentDevice = player.GetActiveDevice();
                        // The end notification uses the EventStarting push preference too, so it
                        // follows that setting.
                        if (currentDevice.PushEnabled && currentDevice.IsPushPreferenceSet(PushPreferenceType.EventStarting))
                        {
                            string title = LanguageContext.GetScriptLanguageEntry(eventEndingTitle);
                            // Hack: due to differences with the server and client languag esatalog id,
                            // we need to sync the hash. We can do this by simply replacing the server challenge name
                            string messageBody = string.Format(LanguageContext.GetScriptLanguageEntry(eventEndingSoon), LanguageContext.GetServerLanguageEntry(challenge.Name));
                            // A zero delay makes this notification show immediately, matching the
                            // one-hour mark reached now.
                            UTNotifications.Manager.Instance.ScheduleNotification(0, title, messageBody, 0, null, LocalNotificationManager.DarkzoneProfile, -1, null);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the toast notification when the event starts
    /// </summary>
    /// <param name="challenge"> Current challenge event </param>
    /// <param name="delay"> Time until current challenge event starts </param>
    /// <returns></returns>
    private IEnumerator DisplayToastFuture (Challenge challenge, long delay)
    {
        // Waits out the time until start while this object stays active; disabling it stops the
        // coroutine and leaves coroutineCalled set.
        yield return new WaitForSeconds(delay);

        // Both toast coroutines share one instance, created on first use and then reused.
        if (eventStartToast == null)
        {
            eventStartToast = Instantiate(eventStartToastPrefab);
        }

        EventStartToastPanel toastScript = eventStartToast.GetComponent<EventStartToastPanel>();
        toastScript.Init(challenge);
        ToastAreaPanel.BeginDisplay(toastScript);
        coroutineCalled = false;
    }

    /// <summary>
    /// Toast displays when the 1 hour mark is shown
    /// </summary>
    /// <param name="challenge"> Current Challenge event</param>
    /// <param name="delay"> Time until next section </param>
    /// <returns></returns>
    private IEnumerator DisplayToastEnding (Challenge challenge, long delay)
    {
        yield return new WaitForSeconds(delay);

        if (eventStartToast == null)
        {
            eventStartToast = Instantiate(eventStartToastPrefab);
        }

        EventStartToastPanel toastScript = eventStartToast.GetComponent<EventStartToastPanel>();
        toastScript.InitEnd(challenge);
        ToastAreaPanel.BeginDisplay(toastScript);
        coroutineEndingCalled = false;
    }

    /// <summary>
    /// Displays the event title to the user
    /// </summary>
    /// <returns>True if the event is starting or is currently in progress</returns>
    private bool ShowCurrentOrUpcomingEvent()
    {
        Player player = Player.GetCurrentPlayer();
        if (activeChallenge == null)
        {
            PlayerChallenges challenges = player.NetworkChallenges;
            // Unlike Init, this reads NetworkChallenges and both lists without null checks.
            List<Challenge> currentChallengeList = challenges.activeChallenges;

            // this triggers when no event has finished or none are currently happening
            if (currentChallengeList.Count == 0)
            {
                eventNameText.text = LanguageContext.GetScriptLanguageEntry(eventStarting);
                if (futureChallenge == null)
                {
                    List<Challenge> futureChallengeList  = challenges.futureChallenges;
                    // if no more future challenges then display nothing
                    if(futureChallengeList.Count == 0)
                    {
                        return false;
                    }
                    // if there is another challenge queued up and ready to go
                    else
                    {
                        futureChallenge = futureChallengeList[0];
                        return false;
                    }
                }
                // there is only an event starting that we are waiting to follow
                else
                {
                    return false;
                }
            }
            // this is only the case when the server is delayed (the last challenge has finished but the next has not started yet)
            else
            {
                // Takes the unsorted first entry and returns true, so Init starts UpdateHUD with
                // the "Soon..." label.
                activeChallenge = currentChallengeList[0];
                eventNameText.text = LanguageContext.GetScriptLanguageEntry(eventSoon);
                return true;
                
            }
            
        }
        eventNameText.text = LanguageContext.GetScriptLanguageEntry(eventLive);
        return true;
    }

    /// <summary>
    /// Updates the events on the HUD
    /// </summary>
    public void UpdateHUDChallenges()
    {
        Player player = Player.GetCurrentPlayer();
        PlayerChallenges challenges = player.NetworkChallenges;
        if (challenges.activeChallenges.Count > 0)
        {
            // Both lists are sorted by end time, so futureChallenge is the future entry ending
            // soonest, not necessarily the one starting soonest.
            activeChallenge = OrderChallenges(challenges.activeChallenges)[0];
        }
        if (challenges.futureChallenges.Count > 0)
        {
            futureChallenge = OrderChallenges(challenges.futureChallenges)[0];
        }
        ShowCurrentOrUpcomingEvent();
    }


    /// <summary>
    /// Update event HUD
    /// </summary>
    private void UpdateHUD()
    {
        Player player = Player.GetCurrentPlayer();

        PlayerChallenges challenges = player.NetworkChallenges;
        if (null == challenges)
        {
            return;
        }

        List<Challenge> currentChallengeList = challenges.activeChallenges;
        List<Challenge> futureChallengeList = challenges.futureChallenges;

        if (currentChallengeList.Count > 0)
        {
             // Reads index 0 without sorting; it is the soonest-ending entry only if a prior
             // OrderChallenges call sorted this list in place.
             activeChallenge = currentChallengeList[0];
        }
        else
        {
            activeChallenge = null;
        }

        if (futureChallengeList.Count > 0)
        {
            futureChallenge = GetSoonestStarting(futureChallengeList);
        }
        else
        {
            futureChallenge = null;
        }

        string returnText = LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);

        if (activeChallenge != null)
        {
            if (activeChallenge.EndTime > TimerManager.GetServerTimeSeconds())
            {
                returnText = ChallengePanel.GetChallengeTimeRemaining(activeChallenge);

                // show the one hour notification
                ShowEndingNotification();
            }
        }
        else
        {
            returnText = LanguageContext.GetScriptLanguageEntry(completed);

            // With no live event, CancelInvoke stops every Invoke on this component, including
            // this loop, and Init runs again a second later to pick the next state.
            CancelInvoke();
            Invoke("DelayedUpdate", 1);
        }

        countdownTimerText.text = returnText;
    }

    /// <summary>
    /// Updates the events time display when an event is occuring soon
    /// </summary>
    private void UpdateEvent()
    {
        Player player = Player.GetCurrentPlayer();

        PlayerChallenges challenges = player.NetworkChallenges;
        if (null == challenges)
        {
            return;
        }

        List<Challenge> currentChallengeList = challenges.activeChallenges;
        List<Challenge> futureChallengeList = challenges.futureChallenges;

        if (currentChallengeList.Count > 0)
        {
            activeChallenge = currentChallengeList[0];
        }

        if (futureChallengeList.Count > 0)
        {
            futureChallenge = GetSoonestStarting(futureChallengeList);
        }

        // A live event takes priority: both loops stop and Init picks UpdateHUD for the new state.
        if (IsActiveEvent())
        {
            CancelInvoke();
            Init();
        }
        // there are no current challenge events occurring, and no queued events
        else if (futureChallenge == null)
        {
            countdownTimerText.text = LanguageContext.GetScriptLanguageEntry(eventSoon);
        }
        // last challenge has finished and the next is queued 
        else if (futureChallenge.StartTime - TimerManager.GetServerTimeSeconds() <= 0)
        {
            CancelInvoke();
            countdownTimerText.text = LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);
            Invoke("Init", 5);
        }
        // display time until next event
        else
        {
            string timeRemaining = ChallengePanel.GetChallengeStartTime(futureChallenge);
            countdownTimerText.text = timeRemaining;
            
        }
    }

    /// <summary>
    /// Helper method for finding if there is an active event occuring now
    /// </summary>
    /// <returns>Boolean stating if there is an active event</returns>
    private bool IsActiveEvent ()
    {
        Player player = Player.GetCurrentPlayer();
        PlayerChallenges challenges = player.NetworkChallenges;
        List<Challenge> currentChallengeList = challenges.activeChallenges;
        // an event is occurring now
        if (currentChallengeList != null && currentChallengeList.Count > 0)
        {
            return true;
        }
        // if no current challenge, then the next event is starting
        return false;
    }

    /// <summary>
    /// Used to reset the timer after its reached zero to make sure the
    /// event promotion to ongoing events is working properly. 
    /// </summary>
    private void DelayedUpdate()
    {
        Init();

        // No effect: the method returns either way.
        if (IsInvoking())
        {
            return;
        }
    }

    public void CheckForRealmShutdown()
    {
        Player player = Player.GetCurrentPlayer();
        if (!player.realmUID.HasUniqueId())
        {
            return;
        }

        long realmId = player.realmUID.GetUniqueId();
        RealmCache realmCache = RealmController.Get().GetRealmCache(realmId);
        // realmCache is dereferenced before its null check, so that check guards nothing.
        MeltaTro.Data.Realm realm = realmCache.Realm;
        if (realmCache != null && realm != null)
        {
            gameObject.SetActive(!realm.Shutdown);
        }
        else
        {
            if (!realmCache.IsRequestingRealm())
            {
                realmCache.RequestRealm();
            }

            // Handled once: OnRealmInitialUpdate unsubscribes itself on the first update.
            realmCache.RealmUpdateEvent += OnRealmInitialUpdate;
        }
    }

    private void OnRealmInitialUpdate(object sender, System.EventArgs e)
    {
        // The realm reply can arrive after this panel is destroyed; touching gameObject then would
        // fail.
        if(this.IsDestroyed())
        {
            return;
        }

        RealmCache realmCache = sender as RealmCache;
        // Unsubscribing through sender before the null check throws if sender isn't a RealmCache.
        realmCache.RealmUpdateEvent -= OnRealmInitialUpdate;

        if (realmCache == null || realmCache.Realm == null)
        {
            LogUtils.LogError("Unable to retrieve realm");
            return;
        }

        gameObject.SetActive(!realmCache.Realm.Shutdown);
    }
}
