using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;

using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// HUD widget that shows either a live event's remaining time or the next event's start time,
/// refreshed every second.
/// </summary>
public class EventsHUDPanel : MonoBehaviour
{
    public Text countdownTimerText;
    public Text eventNameText;

    private Challenge activeChallenge;
    private Challenge futureChallenge;

    /// <summary>
    /// The strings are localization keys; the attribute gives the default text.
    /// </summary>
    [Translate("Event Live!", isScriptTranslate: false)]
    private static readonly string eventLive = "event_live";
    
    [Translate("Event Starts", isScriptTranslate: false)]
    private static readonly string eventStarting = "event_starts";
    
    [Translate("Soon...", isScriptTranslate: false)]
    private static readonly string eventSoon = "event_soon";
    
    [Translate("Completed", isScriptTranslate: false)]
    private static readonly string completed = "completed_text";

    [Translate("Event Starting", isScriptTranslate: false)]
    public static readonly string eventStartingTitle = "event_starting";
    
    [Translate("{0} is starting now!", isScriptTranslate: false)]
    private static readonly string eventStartingNow = "event_starting_now";

    public GameObject eventStartToastPrefab;

    GameObject eventStartToast;

    void Start()
	{
		Init();
	}

    void Init()
    {
        Player player = Player.GetCurrentPlayer();
        // Players without a realm have no events, so the widget hides itself.
        if (!player.realmUID.HasUniqueId())
        {
            gameObject.SetActive(false);
            return;
        }

        var challenges = player.NetworkChallenges;
        //Set up notification
        if (challenges?.futureChallenges != null && challenges.futureChallenges.Count > 0)
        {
            Challenge futureChallenge = challenges.futureChallenges[0];
            // Seconds until the first future event, in server time.
            var delay = futureChallenge.StartTime - BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds();
            // Only one toast coroutine runs at a time; Init is called again from several places.
            if (!coroutineCalled && futureChallenge.StartTime > BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds())
            {
                StartCoroutine(DisplayToast(futureChallenge, delay));
                coroutineCalled = true;
            }
            
            //push notifications
            var device = player.GetActiveDevice();
            if (delay > 0 && device.PushEnabled && device.IsPushPreferenceSet(PushPreferenceType.EventStarting))
            {
                var title = LanguageContext.GetScriptLanguageEntry(eventStartingTitle);
                var message = string.Format(
                    LanguageContext.GetScriptLanguageEntry(eventStartingNow),
                    LanguageContext.GetServerLanguageEntry(futureChallenge.Name));
                // Scheduled with the same delay as the toast so the phone notice fires when the
                // event starts.
                UTNotifications.Manager.Instance.ScheduleNotification((int)(delay), title, message, 0, null, LocalNotificationManager.DarkzoneProfile, -1);
            }
        }


        // Live event: count down its end with UpdateHUD; otherwise poll for the next start with
        // UpdateEvent.
        if (ShowCurrentOrUpcomingEvent())
        {
            if (!IsInvoking("UpdateHUD"))
            {
                InvokeRepeating("UpdateHUD", 0f, 1f);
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

    bool coroutineCalled = false; 

    IEnumerator DisplayToast(Challenge challenge, long delay)
    {
        // Waits for the event start; the toast object is reused across events.
        yield return new WaitForSeconds(delay);
        if (eventStartToast == null)
            eventStartToast = Instantiate(eventStartToastPrefab);
        EventStartToastPanel toastScript = eventStartToast.GetComponent<EventStartToastPanel>();
        toastScript.Init(challenge);
        ToastAreaPanel.BeginDisplay(toastScript);
        // Cleared so a later Init can schedule the next event's toast.
        coroutineCalled = false;
    }

    public void ClearChallengeState()
    {
        activeChallenge = null;
        futureChallenge = null;
        Init();
    }

    public void SetActiveChallenge(Challenge challenge)
    {
        activeChallenge = challenge;
        Init();
    }

    public void SetFutureChallenge(Challenge challenge)
    {
        futureChallenge = challenge;
        Init();
    }

    /// <summary>
    /// Returns true when an event is live and also sets the header text and may fill
    /// activeChallenge or futureChallenge from the player's challenge lists.
    /// </summary>
    bool ShowCurrentOrUpcomingEvent()
    {
        Player player = Player.GetCurrentPlayer();
        if(activeChallenge == null)
        {
            var challenge = player.NetworkChallenges;
            if (challenge == null)
            {
                return false;
            }
            var active = challenge.activeChallenges;

            if (active.Count == 0)
            {
                eventNameText.text = LanguageContext.GetScriptLanguageEntry(eventStarting);
                if(futureChallenge == null)
                {
                    var futureChallenges = challenge.futureChallenges;
                    if (futureChallenges.Count == 0)
                    {
                        return false;
                    }
                    else
                    {
                        futureChallenge = futureChallenges[0];
                        return false;
                    }
                }
                else
                {// already initialized. Dont know when the refresh pass is done. so for now assume false since we dont have any yet active event.
                 //since we have initialized future Challenge do not re-initalize it, since if there is an event already going on, it has already been registered above.
                 //hopefully its new. 
                    return false;
                }
            }
            else
            {
                activeChallenge = active[0];
                eventNameText.text = LanguageContext.GetScriptLanguageEntry(eventLive);
                return true;
            }
        }
        else
        {
            eventNameText.text = LanguageContext.GetScriptLanguageEntry(eventLive);
            return true;
        }
    }


    void UpdateHUD()
    {
		string timeText = LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);

	    // Times are compared in server seconds so local clock drift does not affect them.
	    if (activeChallenge.EndTime > TimerManager.GetServerTimeSeconds())
	    {
		    timeText = EventsPanel.GetEventTimeRemaining(activeChallenge);
	    }
		else
		{
			timeText = LanguageContext.GetScriptLanguageEntry(completed);
			activeChallenge = null;
			// Stops the one-second updates once the event ends, then re-runs Init after 60
			// seconds.
			CancelInvoke();
            Invoke("DelayedUpdate", 2f * 30.0f); //wait 60 seconds to check for update 
        }

        countdownTimerText.text = timeText;
    }

	void UpdateEvent()
	{
		// Should be an active event now, but never occurred. Something isnt cleared correctly. This check can help
		if (IsActiveEvent())
		{
			CancelInvoke();
			Init();
			return;
		}

		if (futureChallenge == null)
		{
			countdownTimerText.text = LanguageContext.GetScriptLanguageEntry(eventSoon);
		}
		else if (futureChallenge.StartTime - TimerManager.GetServerTimeSeconds() <= 0)
		{
			CancelInvoke();
			countdownTimerText.text = LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);
			futureChallenge = null;
			Invoke("Init", 5f); //poll in 5 seconds to assure challenges service is updated by then.
		}
		else
		{
			string timeText = EventsPanel.GetEventShortStartTime(futureChallenge);
			countdownTimerText.text = timeText;
		}
	}

	// This is a false negative routine to check if the plyaer is in an active event
    // we use this as a safeguard to determine if we need to start the updatehud or update event methods
    // if activechallenej is set but we arent in an event, clear old state and re init.
	bool IsActiveEvent()
	{
		Player player = Player.GetCurrentPlayer();
		PlayerChallenges challenges = player.NetworkChallenges;
		List<Challenge> active = challenges?.activeChallenges;
		if (active != null && active.Count > 0)
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// Skips the refresh if another invoke was started meanwhile, so Init does not start a second
    /// repeating update.
    /// </summary>
    private void DelayedUpdate()
    {
        if (IsInvoking())
            return;
        Init();
    }
}
