/*
 * Completes Google Play headquarters achievements through Unity's Social API, from two directions.
 * Init signs the local user in if needed, then loads the player's achievements. It completes every
 * one still below 100 percent whose headquarters level threshold the current headquarters has
 * reached. Afterwards, structure events complete single achievements when headquarters
 * construction starts or completes instantly at the matching levels. Counter and objective events
 * are ignored.
 */
using System;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SocialHandling
{
    public class GooglePlayAchievementHandler : IAchievementHandler
    {
        // 3
        public const string achievementHQ3 = "CgkIj5jS0cINEAIQAg";

        // 5
        public const string achievementHQ5 = "CgkIj5jS0cINEAIQAw";

        // 10
        public const string achievementHQ10 = "CgkIj5jS0cINEAIQBA";

        // 15
        public const string achievementHQ15 = "CgkIj5jS0cINEAIQBQ";

        // 20
        public const string achievementHQ20 = "CgkIj5jS0cINEAIQBg";

        // 22
        public const string achievementHQ22 = "CgkIj5jS0cINEAIQBw";

        public GooglePlayAchievementHandler()
        {

        }

        public void Awake()
        {

        }

        /// <summary>
        /// Skips sign-in when the user is already authenticated. A failed sign-in is dropped with
        /// no retry and no log, so no achievement is checked until Init runs again.
        /// </summary>
        public void Init()
        {
            if (Social.localUser.authenticated)
            {
                OnPlayerAuthenticated();
            }
            else
            {
                Social.localUser.Authenticate(delegate(bool success)
                {
                    if (success)
                    {
                        OnPlayerAuthenticated();
                    }
                });
            }
        }

        public void OnPlayerAuthenticated()
        {
            // The loaded list from Google Play, not any local record, decides which achievements
            // still need completing.
            Social.LoadAchievements(GooglePlayAchievementsLoaded);
        }

        public void GooglePlayAchievementsLoaded(IAchievement[] achievements)
        {
            Player player = Player.GetCurrentPlayer();
            if (player == null)
            {
                LogUtils.LogWarning("Player was null in GooglePlayAchievementsLoaded()");
                return;
            }

            // The headquarters level is the only input; a home without a headquarters ends the
            // check with no reports.
            Structure structure = player.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
            if (structure == null)
            {
                return;
            }

            for (int i = 0; i < achievements.Length; ++i)
            {
                // Achievements already at 100 percent are skipped so they are not reported again;
                // because the comparison is negated, a NaN percentage is skipped too.
                if (!(achievements[i].percentCompleted < 100.0))
                {
                    continue;
                }

                // Each id completes only when the headquarters level is at or above the number
                // noted beside its constant. For example, level 12 completes the 3, 5 and 10
                // achievements and leaves 15 and above. Ids outside the six constants are ignored.
                switch (achievements[i].id)
                {
                    case achievementHQ3:
                        if (structure.Level >= 3)
                        {
                            CompleteAchievement(achievements[i].id);
                        }

                        break;
                    case achievementHQ5:
                        if (structure.Level >= 5)
                        {
                            CompleteAchievement(achievements[i].id);
                        }

                        break;
                    case achievementHQ10:
                        if (structure.Level >= 10)
                        {
                            CompleteAchievement(achievements[i].id);
                        }

                        break;
                    case achievementHQ15:
                        if (structure.Level >= 15)
                        {
                            CompleteAchievement(achievements[i].id);
                        }

                        break;
                    case achievementHQ20:
                        if (structure.Level >= 20)
                        {
                            CompleteAchievement(achievements[i].id);
                        }

                        break;
                    case achievementHQ22:
                        if (structure.Level >= 22)
                        {
                            CompleteAchievement(achievements[i].id);
                        }

                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Reports full progress and ignores the result, so a failed report is not retried here.
        /// </summary>
        public void CompleteAchievement(string achievement)
        {
            Social.ReportProgress(achievement, 100.0, (bool success) => { });
        }

        public void OnCounterEvent(object sender, EventArgs e)
        {
            
        }
        
        public void OnObjectiveEvent(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only headquarters structures count. Each threshold fires either when construction starts
        /// at one level below it, or when an instant completion happens at the threshold level
        /// itself. The levels tested are all distinct, so one event completes at most one
        /// achievement.
        /// </summary>
        public void OnStructureEvent(object sender, EventArgs e)
        {
            StructureEventArgs args = e as StructureEventArgs;

            StructureEventType eventType = args.EventType;
            if (args.Structure.Subtype == EnumUtils.GetStructureSubtype(StructureType.Headquarters))
            {
                if (((eventType == StructureEventType.StructureConstructionStarted && args.Structure.Level == 2) ||
                     (eventType == StructureEventType.StructureInstantCompleted && args.Structure.Level == 3)))
                {
                    CompleteAchievement(achievementHQ3);
                }

                if ((eventType == StructureEventType.StructureConstructionStarted && args.Structure.Level == 4) ||
                    (eventType == StructureEventType.StructureInstantCompleted && args.Structure.Level == 5))
                {
                    CompleteAchievement(achievementHQ5);
                }

                if ((eventType == StructureEventType.StructureConstructionStarted && args.Structure.Level == 9) ||
                    (eventType == StructureEventType.StructureInstantCompleted && args.Structure.Level == 10))
                {
                    CompleteAchievement(achievementHQ10);
                }

                if ((eventType == StructureEventType.StructureConstructionStarted && args.Structure.Level == 14) ||
                    (eventType == StructureEventType.StructureInstantCompleted && args.Structure.Level == 15))
                {
                    CompleteAchievement(achievementHQ15);
                }

                if ((eventType == StructureEventType.StructureConstructionStarted && args.Structure.Level == 19) ||
                    (eventType == StructureEventType.StructureInstantCompleted && args.Structure.Level == 20))
                {
                    CompleteAchievement(achievementHQ20);
                }

                if ((eventType == StructureEventType.StructureConstructionStarted && args.Structure.Level == 21) ||
                    (eventType == StructureEventType.StructureInstantCompleted && args.Structure.Level == 22))
                {
                    CompleteAchievement(achievementHQ22);
                }
            }
        }
    }
}
