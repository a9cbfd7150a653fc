/*
 * Tracks when the next periodic mission refresh is due, marks missions expired once that time
 * passes, and fires mission events for both expiry and refresh. Attach hooks a tick handler on
 * TimerManager that keeps nextMissionRefresh moving forward by the configured interval, and Detach
 * unhooks it. RequestMissions starts a MissionRefreshTask and blocks overlapping requests until
 * the task reports either failure or receipt.
 */
using System;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data.Task;

public class MissionController : IDisposable
{
    /// <summary>
    /// Absolute time of the next refresh on TimerManager's clock; 0 means it has not been computed
    /// yet.
    /// </summary>
    long nextMissionRefresh;
    bool expired;
    /// <summary>
    /// True while a MissionRefreshTask is in flight; set by RequestMissions and cleared by either
    /// task callback.
    /// </summary>
    bool requestingMissions;

    public MissionController()
    {

    }

    public bool IsExpired()
    {
        return expired;
    }

    public void Expire()
    {
        expired = true;
        PlayerEvents.FireMissionEvent(new MissionEventArgs(null, MissionEventArgs.MissionEventType.Expired));
    }

    public void Refresh()
    {
        expired = false;
        PlayerEvents.FireMissionEvent(new MissionEventArgs(null, MissionEventArgs.MissionEventType.Refresh));
    }

    public void RequestMissions()
    {
        if (requestingMissions)
            return;

        requestingMissions = true;
        MissionRefreshTask task = new MissionRefreshTask();
        task.RequestFailedEvent += OnMissionRequestFinished;
        task.RequestReceivedEvent += OnMissionRequestFinished;
        task.Execute();
    }
	
    /// <summary>
    /// Handles both outcomes, so the guard is released on failure as well as on success; it
    /// unsubscribes from the task only when the args carry it.
    /// </summary>
    void OnMissionRequestFinished(object sender, EventArgs e)
    {
        requestingMissions = false;

        TaskEventArgs args = (TaskEventArgs)e;
        if (args.task != null)
        {
            args.task.RequestFailedEvent -= OnMissionRequestFinished;
            args.task.RequestReceivedEvent -= OnMissionRequestFinished;
        }
    }

    public void Attach()
    {
        TimerManager.Instance().TickDelegate += OnSecondTick;
        UpdateMissionRefreshTime();
    }

    public void Detach()
    {
        var timerManager = TimerManager.Instance();
        if (timerManager != null)
        {
            timerManager.TickDelegate -= OnSecondTick;
        }
    }

    void OnSecondTick()
    {
        UpdateMissionRefreshTime();
    }

    public long GetNextMissionRefresh()
    {
        return nextMissionRefresh;
    }

    public void UpdateMissionRefreshTime()
    {
        TimerManager timerManager = TimerManager.Instance();
        // With no timer or no known time, nothing is computed and nextMissionRefresh stays 0, so a
        // later tick retries.
        if (timerManager == null || !timerManager.HasTime())
            return;

        if (nextMissionRefresh == 0)
        {
            // On first computation, start at midnight yesterday plus one interval and step forward
            // until strictly after now. With the 21600 second default and now at midnight
            // yesterday plus 30h, the steps are 6h, 12h, 18h, 24h, 30h (still not after now),
            // giving 36h.
            nextMissionRefresh = CommonTimeUtils.GetMidnightYesterday();
            int missionRefreshSeconds = GetMissionRefreshSeconds();

            nextMissionRefresh += missionRefreshSeconds;
            // The interval must be positive for this loop to end.
            while (nextMissionRefresh <= timerManager.GetTime())
            {
                nextMissionRefresh += missionRefreshSeconds;
            }
        }
        else if (timerManager.GetTime() >= nextMissionRefresh)
        {
            // set new refresh
            int missionRefreshSeconds = GetMissionRefreshSeconds();
            // Steps forward from the old value rather than from now, which keeps refreshes on the
            // same interval grid and skips missed intervals after a long gap; Expire fires once
            // even if several intervals were skipped.
            nextMissionRefresh += missionRefreshSeconds;
            while (nextMissionRefresh <= timerManager.GetTime())
            {
                nextMissionRefresh += missionRefreshSeconds;
            }

            // Expire all missions once the next refresh time occurs
            Expire();
        }
    }

    public void Dispose()
    {
        // Resets only the two flags; unsubscribing the tick handler is the separate Detach step.
        expired = false;
        requestingMissions = false;
    }

    public static int GetMissionRefreshSeconds()
    {
        ServerConfig config = GameSession.GetCurrentServerConfig();
        // The server config key "mission_refresh" overrides the 21600 second (six hour) default,
        // and the default also applies when no config is loaded.
        return config != null ? config.GetInteger("mission_refresh", 60 * 60 * 6) : 60 * 60 * 6;
    }
}
