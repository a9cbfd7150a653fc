/*
 * Keeps the player's challenge lists refreshed from the server on a timer that re-arms itself.
 * UpdateChallenges passes the current lists to the tracker. It then schedules UpdateTick for
 * whichever comes first: the earliest future start, the earliest active end, or one hour.
 * UpdateTick sends a reload request, and the reply handler calls UpdateChallenges again, so each
 * refresh arms the next one. The first pass runs on enable if a player already exists, or else
 * once the session reports player initialisation; disabling cancels the pending tick.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;

public class ChallengeManager : MonoBehaviour
{
    ChallengeTracker tracker;

    /// <summary>
    /// Upper bound, in seconds, on the wait between two server refreshes.
    /// </summary>
    private static int UpdateDelay = 3600;

    public ChallengeManager()
    {
        this.tracker = new ChallengeTracker();
    }

    private void OnEnable()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            GameSession session = GameSession.GetCurrentSession();
            if (session == null)
            {
                LogUtils.LogWarning("Missing session");
            }
            else
            {
                session.PlayerInitEvent += OnPlayerInit;
            }
        }
        else
        {
            // If we are only coming from the main menu there is still a game session running and we are not initializing
            UpdateChallenges(true);
        }
    }

    private void OnPlayerInit(object sender, System.EventArgs e)
    {
        UpdateChallenges(true);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Returns long.MaxValue for an empty list, so the caller's minimum falls back to UpdateDelay.
    /// </summary>
    private long GetEarliestChallengeEndTime(List<Challenge> challenges)
    {
        long minTime = long.MaxValue;
        foreach (Challenge currentChallenge in challenges)
        {
            if (currentChallenge.EndTime < minTime)
            {
                minTime = currentChallenge.EndTime;
            }
        }
        return minTime;
    }

    private long GetEarliestChallengeStartTime(List<Challenge> challenges)
    {
        long minTime = long.MaxValue;
        foreach (Challenge currentChallenge in challenges)
        {
            if (currentChallenge.StartTime < minTime)
            {
                minTime = currentChallenge.StartTime;
            }
        }
        return minTime;
    }

    public void UpdateChallenges(bool fireEvents)
    {
        tracker.UpdateChallenges(fireEvents);

        Player player = Player.GetCurrentPlayer();

        var earliestActiveChallengeEndTime = GetEarliestChallengeEndTime(player.NetworkChallenges.activeChallenges);
        var earliestFutureChallengeStartTime = GetEarliestChallengeStartTime(player.NetworkChallenges.futureChallenges);

        // Drops any tick still pending, so repeated calls leave a single scheduled refresh instead
        // of several.
        CancelInvoke();

        //Request new challenges when the first is going to end or the first which is coming is going to start
        var timeToWait = Math.Min(earliestFutureChallengeStartTime - TimerManager.GetServerTimeSeconds(), earliestActiveChallengeEndTime - TimerManager.GetServerTimeSeconds());
        // Example: a future challenge starting in 500 s and an active one ending in 7200 s give
        // timeToWait 500 and a delay of 500. With both lists empty, the differences stay near
        // long.MaxValue and the delay is 3600.
        float delay = Mathf.Min(UpdateDelay, timeToWait);

        Invoke("UpdateTick", delay);
    }

    public void UpdateTick()
    {
        RequestChallengesFromServer();
    }

    private void RequestChallengesFromServer()
    {
        PlayerReloadChallengesTask request = new PlayerReloadChallengesTask();
        // The reply handler is attached only when Execute reports success.
        if (request.Execute())
        {
            request.RequestReceivedEvent += OnRefresh;
        }
    }

    private void OnRefresh(object sender, System.EventArgs e)
    {
        TaskEventArgs args = (TaskEventArgs)e;
        // Detaches before rescheduling, so this task's handler runs once and the next request gets
        // its own subscription.
        args.task.RequestReceivedEvent -= OnRefresh;

        UpdateChallenges(true);
    }
}
