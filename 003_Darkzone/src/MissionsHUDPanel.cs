/*
 * Maintains two HUD badges: one for objectives with complete levels above the player's reached
 * level, and one for missions that are complete, instantly finishable or playable by rewarded
 * video. Init subscribes to mission, objective and VIP events and to ironSource's rewarded-video
 * event, removing each handler first, then recounts both badges. Complete, Collect and Dismiss
 * events move the counts by one, while refresh-type events recount from player data. Collecting
 * shows a reward toast, starting a mission may schedule a local notification, and a rewarded video
 * completes the oldest queued video mission.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class MissionsHUDPanel : MonoBehaviour {

    public GameObject objectiveNotificationPanel;
    public GameObject missionNotificationPanel;

    public Text objectiveNotificationCount;
    public Text missionNotificationCount;

    /// <summary>
    /// Badge counts that change by one with events between full recounts; the Decrease methods keep
    /// them from going below zero.
    /// </summary>
    private int objectiveIconNotifications = 0;
    private int missionIconNotifications = 0;

    /// <summary>
    /// Created from the prefab on first use and reused for later objective reward toasts while it
    /// exists.
    /// </summary>
    private GameObject objectiveRewardCollectedToast;
    public GameObject objectiveRewardCollectedToastPrefab;

    /// <summary>
    /// Created from the prefab on first use and reused for later mission reward toasts while it
    /// exists.
    /// </summary>
    private GameObject missionRewardCollectedToast;
    public GameObject missionRewardCollectedToastPrefab;

    [Translate("Your Daily mission is complete, Commander! Collect your reward now!", false)]
    public const string dailyMissionPushMessage = "daily_mission_push_message";
    [Translate("Daily Mission Complete!", false)]
    public const string dailyMissionPushTitle = "daily_mission_push_title";

    [Translate("Your Alliance mission is complete, Commander! Collect your reward now!", false)]
    public const string allianceMissionPushMessage = "alliance_mission_push_message";

    [Translate("Alliance Mission Complete!", false)]
    public const string allianceMissionPushTitle = "alliance_mission_push_title";

    /// <summary>
    /// FIFO queue of missions waiting for a rewarded video: AddVideoMissionToWaiting appends and
    /// CompleteVideoMission takes index 0, so if A then B are queued, the first reward completes A.
    /// </summary>
    public List<Mission> videoMissions;
    
    public void OnEnable()
    {

    }

    public void OnDisable()
    {
        
    }
    
    private void OnDestroy()
    {
        PlayerEvents events = PlayerEvents.Get();
        if (events != null)
        {
            events.MissionEvent -= OnMissionEvent;
            events.ObjectiveEvent -= OnObjectiveEvent;
            events.VipEvent -= OnVipEvent;
        }
        // The ironSource event is static, so leaving this handler attached would keep the
        // destroyed panel referenced and still invoked.
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
    }

    public void AddVideoMissionToWaiting(Mission mission)
    {
        if (videoMissions == null)
        {
            // The list is created lazily and may be null until the first mission is queued;
            // CompleteVideoMission checks for that.
            videoMissions = new List<Mission>();
        }

        videoMissions.Add(mission);
    }

    public void Init ()
    {
        //add listeners
        PlayerEvents events = PlayerEvents.Get();
        if(events != null)
        {
            // Removing before adding keeps one subscription of each even if Init runs more than
            // once, since removing an absent handler does nothing.
            events.MissionEvent -= OnMissionEvent;
            events.ObjectiveEvent -= OnObjectiveEvent;
            events.VipEvent -= OnVipEvent;
            events.MissionEvent += new System.EventHandler(OnMissionEvent);
            events.ObjectiveEvent += new System.EventHandler(OnObjectiveEvent);
            events.VipEvent += new System.EventHandler(OnVipEvent);
        }

        // This ironSource handler is added here and removed when the panel is destroyed.
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += (OnRewardedVideoAdRewarded);

        // Initial full recount, so the badges reflect existing player data before any event
        // arrives.
        UpdateNotificationCount();
    }

    private int GetCompletedMissions()
    {
        int count = 0;
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return count;
        }

        List<Mission> missions = player.GetMissions();
        
        //count mission notifications
        for (int i = 0; i < missions.Count; i++)
        {
            Mission mission = missions[i];

            // Counts missions already complete, plus missions that can be instantly finished and
            // have a positive duration; zero-duration missions that are not complete are left to
            // GetVideoMissions.
            if (mission.IsCompleted() || (mission.CanInstantFinish(player) && mission.Duration > 0))
            {
                count++;
            }
        }
        return count;
    }

    private int GetVideoMissions()
    {
        int count = 0;

        // Returns 0 unless video missions are allowed and the ironSource agent is supported.
        if (MissionPanel.CanPlayVideoMissions() && !IronSource.Agent.IsUnsupported())
        {
            Player player = Player.GetCurrentPlayer();
            if (player == null)
            {
                return count;
            }

            List<Mission> missions = player.GetMissions();
        
            //count mission notifications
            for (int i = 0; i < missions.Count; i++)
            {
                Mission mission = missions[i];

                // Video availability is the same for each mission in the loop, so the result is
                // either 0 or the number of zero-duration missions; e.g. two such missions with a
                // video ready give 2.
                if (mission.Duration == 0)
                {
                    //if the video is ready to show
                    if (!IronSource.Agent.isRewardedVideoAvailable())
                    {
                        continue;
                    }

                    count++;
                }
            }
        }

        return count;
    }

    private int GetCompletedObjectives()
    {
        int count = 0;
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return count;
        }

        // Objective definitions and their levels come from the controller's cache; the player's
        // own objective supplies only the level reached.
        List<Objective> objectives = player.Controller.objectiveCache.Objectives;
        if (objectives == null)
        {
            //not yet initialised
            return count;
        }

        //count objective notifications
        for (int i = 0; i < objectives.Count; i++)
        {
            Objective objective = objectives[i];

            Objective playerObjective = player.GetObjective(objective.Subtype);

            //get the starting level index for this objective
            int playerLevel = playerObjective != null ? playerObjective.Level : 0;

            //get the max possible level for this objective
            int maxLevel = objective.GetMaxLevel();

            //if the player is on the max level, skip
            if (playerLevel < maxLevel)
            {
                //iterate on the levels above the player's current level
                for (int j = playerLevel + 1; j <= maxLevel; j++)
                {
                    // Each complete level above the reached level counts once; e.g. reached level
                    // 2, max 5, with levels 3 and 4 complete gives 2. A player without this
                    // objective starts from level 0, so checking begins at level 1.
                    ObjectiveLevel objectiveLevel = objective.GetLevelAt(j);
                    
                        //count if the player has completed the objective
                    if (objectiveLevel.IsComplete ())
                        {
                            count++;
                        }
                    

                }
            }
        }
        return count;
    }
    
    private void OnMissionEvent(object sender, EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        MissionEventArgs  eventArgs = e as MissionEventArgs ;
        if (eventArgs == null)
        {
            return;
        }

        // Complete, Collect and Dismiss move the mission badge by one, InstantComplete recounts
        // missions only, Refresh recounts both badges, and unlisted types do nothing here.
        switch (eventArgs.EventType)
        {
            case MissionEventArgs.MissionEventType.Complete:
            {
                IncreaseMissionNotifications();

                break;
            }
            case MissionEventArgs.MissionEventType.InstantComplete:
            {
                UpdateMissionNotificationCount();

                break;
            }
            case MissionEventArgs.MissionEventType.Collect:
            {
                DecreaseMissionNotifications();

                DisplayCollectedToast(eventArgs.Mission);

                break;
            }
            case MissionEventArgs.MissionEventType.Start:
            {
                //we only set notifications when the mission is started
                Device device = player.GetActiveDevice();

                // A notification is scheduled only when push is enabled on the active device and
                // the mission-complete preference is set; the mission's category subtype picks the
                // notification type.
                if (device.PushEnabled)
                {
                    //check the device's push notification setting for missions
                    if (device.IsPushPreferenceSet(PushPreferenceType.MissionComplete))
                    {
                        MissionCategoryType missionCategoryType =
                            EnumUtils.GetMissionCategoryType(eventArgs.Mission.Category.Subtype);
                        
                        int notificationType = MissionUtils.GetNotificationTypeInt(missionCategoryType);

                        MissionUtils.ScheduleMissionLocalNotification(eventArgs.Mission, missionCategoryType, notificationType);
                    }
                }

                break;
            }
            case MissionEventArgs.MissionEventType.Refresh:
            {
                UpdateNotificationCount();
                    break;
            }
            case MissionEventArgs.MissionEventType.Boost:
            {
                MissionUtils.OnMissionBoost(eventArgs.Mission);
                    break;
            }
            case MissionEventArgs.MissionEventType.Dismiss:
            {
                DecreaseMissionNotifications();
                break;
            }
        }
    }

    public void DisplayCollectedToast(Mission mission)
    {
        // Public so CompleteVideoMission can reach it through the current HUD; the single toast
        // object is re-initialised with each mission before ToastAreaPanel displays it.
        if (missionRewardCollectedToast == null)
        {
            missionRewardCollectedToast = GameObject.Instantiate(missionRewardCollectedToastPrefab);
        }
        MissionRewardCollectedToastPanel toast = missionRewardCollectedToast.GetComponent<MissionRewardCollectedToastPanel>();
        toast.Init(mission);
        ToastAreaPanel.BeginDisplay(toast);

    }

    private void OnObjectiveEvent(object sender, EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        ObjectiveEventArgs eventArgs = e as ObjectiveEventArgs;
        if (eventArgs == null)
        {
            return;
        }

        switch (eventArgs.EventType)
        {
            case ObjectiveEventArgs.ObjectiveEventType.Complete:
            {
                IncreaseObjectiveNotifications();

                break;
            }
            case ObjectiveEventArgs.ObjectiveEventType.Collect:
            {
                // The badge decrements even during a tutorial; only the toast is held back there,
                // or when the event carries no reward.
                DecreaseObjectiveNotifications();

                UIController uiController = UIController.GetUIController();
                TutorialController tutorial = uiController.tutorialController;

                // Don't display the toast while we are in a tutorial
                if (!tutorial.IsTutorialInProgress() && eventArgs.Reward != null)
                {
                    if (objectiveRewardCollectedToast == null)
                    {
                        objectiveRewardCollectedToast =
                            GameObject.Instantiate(objectiveRewardCollectedToastPrefab);
                    }
                    ObjectiveRewardCollectedToastPanel toast =
                        objectiveRewardCollectedToast.GetComponent<ObjectiveRewardCollectedToastPanel>();
                    // When RemoveAll reports that it removed this toast, the toast's entries are
                    // cleared before Init loads the new objective, level and reward.
                    if (ToastAreaPanel.RemoveAll(toast))
                    {
                        toast.ClearEntries();
                    }
                    toast.Init(eventArgs.Objective, eventArgs.Objective.Level, eventArgs.Reward);
                    ToastAreaPanel.BeginDisplay(toast);
                }

                break;
            }
        }
    }

    private void OnVipEvent(object sender, EventArgs e)
    {
        VipEventArgs eventArgs = (VipEventArgs)e;

        if (eventArgs == null)
        {
            return;
        }

        // VIP time changes and level-ups both trigger a full recount of both badges; other VIP
        // event types are ignored.
        switch (eventArgs.eventType)
        {
            case VipEventType.VipTimeChanged:
            case VipEventType.VipLevelUp:
            {
                UpdateNotificationCount();
                    break;
            }
        }
    }

    private void UpdateNotificationCount()
    {
        UpdateObjectiveNotificationCount();
        UpdateMissionNotificationCount();
    }

    private void UpdateObjectiveNotificationCount()
    {
        objectiveIconNotifications = GetCompletedObjectives();
        UpdateObjectiveNotificationUI();
    }

    private void UpdateMissionNotificationCount()
    {
        // The mission badge is completed-or-finishable missions plus zero-duration missions with a
        // video ready; e.g. 1 + 2 shows 3.
        missionIconNotifications = GetCompletedMissions() + GetVideoMissions();
        UpdateMissionNotificationUI();
    }

    private void IncreaseObjectiveNotifications()
    {
        objectiveIconNotifications++;
        UpdateObjectiveNotificationUI();
    }

    private void IncreaseMissionNotifications()
    {
        missionIconNotifications++;
        UpdateMissionNotificationUI();
    }

    private void DecreaseObjectiveNotifications()
    {
        // Clamped at zero with a warning, so e.g. a Collect at count 0 leaves 0 rather than -1.
        objectiveIconNotifications--;

        if(objectiveIconNotifications < 0)
        {
            LogUtils.LogWarning("Objective notifications went negative!");
            objectiveIconNotifications = 0;
        }

        UpdateObjectiveNotificationUI();
    }

    private void DecreaseMissionNotifications()
    {
        // Same clamp as for objectives, e.g. a Dismiss at 0 leaves 0.
        missionIconNotifications--;

        if (missionIconNotifications < 0)
        {
            LogUtils.LogWarning("Mission notifications went negative!");
            missionIconNotifications = 0;
        }

        UpdateMissionNotificationUI();
    }

    public void RemoveMissionNotifications()
    {
        // Hides the badge and shows "0" without changing missionIconNotifications, so a later
        // increment counts on from the old value.
        missionNotificationPanel.SetActive(false);
        missionNotificationCount.text = "0";
    }

    public void RemoveObjectiveNotifications()
    {
        // Hides the badge and shows "0" without changing objectiveIconNotifications, so a later
        // increment counts on from the old value.
        objectiveNotificationPanel.SetActive(false);
        objectiveNotificationCount.text = "0";
    }
    
    public void UpdateObjectiveNotificationUI()
    {
        //doing a full refresh
        if (objectiveIconNotifications <= 0)
        {
            // A count of 0 or less hides the badge; above 99 shows "99+", so 100 gives "99+" and
            // 99 gives "99".
            RemoveObjectiveNotifications();
            return;
        }
        objectiveNotificationPanel.SetActive(true);
        string count;

        if (objectiveIconNotifications > 99)
        {
            count = "99+";
        }
        else
        {
            count = objectiveIconNotifications.ToString();
        }
        objectiveNotificationCount.text = count;
    }

    public void UpdateMissionNotificationUI()
    {
        //doing a full refresh
        if (missionIconNotifications <= 0)
        {
            // Same thresholds as the objective badge: 0 or less hides it, and above 99 shows
            // "99+".
            RemoveMissionNotifications();
            return;
        }
        missionNotificationPanel.SetActive(true);
        string count;

        if (missionIconNotifications > 99)
        {
            count = "99+";
        }
        else
        {
            count = missionIconNotifications.ToString();
        }
        missionNotificationCount.text = count;
    }
    
    public void OnRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        // Only rewards from the daily mission placement complete a queued mission; other
        // placements are ignored.
        if (placement.getPlacementName().Equals(SupersonicManager.placementDailyMissionReward))
        {
            CompleteVideoMission();
        }
    }

    private void CompleteVideoMission()
    {
        Mission mission = null;
        if (videoMissions != null && videoMissions.Count > 0)
        {
            // The mission leaves the queue before the task runs, so a failed Execute does not
            // leave it queued.
            mission = videoMissions[0];
            videoMissions.RemoveAt(0);
            
            MissionStartTask skipTask = new MissionStartTask(mission, true);
            if (skipTask.Execute())
            {
                UIController uiController = UIController.GetUIController();
                // The toast is shown through the current HUD's mission panel, which may be a
                // different instance from this one; the mission list is refreshed only if its
                // panel is active.
                uiController.mainHudPanel.GetCurrentHUD().missionHUDPanel.DisplayCollectedToast(mission);

                UIController ui = UIController.GetUIController();
                if (ui != null)
                {
                    MissionPanel missionPanel = ui.mainHudPanel.missionPanel;
                    if (missionPanel.gameObject.activeSelf)
                    {
                        missionPanel.RefreshCurrentPanel();
                    }
                }
            }
        }
    }
}
