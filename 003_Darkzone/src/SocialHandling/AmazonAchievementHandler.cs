/*
 * Reports achievement progress to Amazon GameCircle through Unity's Social API, mapping player
 * counters and objectives onto a fixed table of achievement sets. Init starts a delayed, retried
 * sign-in. If the sign-in succeeds and the GameCircle service is ready, a second retried routine
 * requests the local player. After that, the handler subscribes to update responses and sweeps
 * every set once. From then on, counter and objective events each feed a single set, looked up by
 * the event's Subtype, and every achievement in that set gets a percentage from ConvertToProgress.
 * Both retry chains run on the coroutine host given to the constructor.
 */
using System;
using System.Collections;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SocialHandling
{
    public class AmazonAchievementHandler : IAchievementHandler
    {
        /// <summary>
        /// Host used only to run the RetryRoutine coroutines; Unity's StartCoroutine needs it to be
        /// active for the delays to elapse.
        /// </summary>
        private MonoBehaviour coroutineHandler;

        /// <summary>
        /// Wait before the first sign-in attempt only; the player request routine starts with no
        /// delay.
        /// </summary>
        private const float AuthDelaySeconds = 5.0f;
        /// <summary>
        /// Pause after each failed attempt, shared by the sign-in and the player request routines.
        /// </summary>
        private const float RetryAuthSeconds = 30.0f;
        /// <summary>
        /// Retries allowed after the first failure, so each routine makes at most six calls. With
        /// these values a sign-in that keeps failing gives up about 5 + 5 × 30 = 155 seconds after
        /// Init, plus the time the calls themselves take.
        /// </summary>
        private const int MaxRetryAttempts = 5;

        /// <summary>
        /// Fixed table of achievement sets. In the start-up sweep a set's key is matched against
        /// the player's counter and objective keys; in the event paths it is matched against a
        /// counter's or objective's Subtype. Its flag decides which of those paths picks it up.
        /// Each visit to a set reports every achievement in it, each against its own target.
        /// </summary>
        private AchievementSet[] achievementSets = new AchievementSet[]
        {
            new AchievementSet("objective_headquarters", AchievementSetFlag.CheckObjectivesLevel, new AchievementData[]
            {
                new ValueAchievementData("objective_headquarters_5", 4),
                new ValueAchievementData("objective_headquarters_10", 9),
                new ValueAchievementData("objective_headquarters_15", 14),
                new ValueAchievementData("objective_headquarters_20", 19),
            }),
            new AchievementSet("challenge_earn_silver_tier", AchievementSetFlag.CheckCounters, new AchievementData[]
            {
                new StatAchievementData("ach_silver_rewards_10", "challenge_earn_silver_tier", 10),
                new StatAchievementData("ach_silver_rewards_50", "challenge_earn_silver_tier", 50),
            }),
            new AchievementSet("challenge_earn_gold_tier", AchievementSetFlag.CheckCounters, new AchievementData[]
            {
                new StatAchievementData("ach_gold_rewards_25", "challenge_earn_gold_tier", 25),
                new StatAchievementData("ach_gold_rewards_100", "challenge_earn_gold_tier", 100),
            }),
            new AchievementSet("challenge_earn_platinum_tier", AchievementSetFlag.CheckCounters, new AchievementData[]
            {
                new StatAchievementData("ach_platinum_rewards_50", "challenge_earn_platinum_tier", 50),
                new StatAchievementData("ach_platinum_rewards_250", "challenge_earn_platinum_tier", 250),
            }),
            new AchievementSet("objectives_collected", AchievementSetFlag.CheckCounters, new AchievementData[]
            {
                new StatAchievementData("objective_key_objectives_completed_2", "objectives_collected", 250),
                new StatAchievementData("objective_key_objectives_completed_4", "objectives_collected", 1000),
            }),
            new AchievementSet("hero_levelups", AchievementSetFlag.CheckCounters, new AchievementData[]
            {
                new StatAchievementData("objective_hero_level_up_1", "hero_levelups", 9),
                new StatAchievementData("objective_hero_level_up_2", "hero_levelups", 19),
                new StatAchievementData("objective_hero_level_up_3", "hero_levelups", 29),
                new StatAchievementData("objective_hero_level_up_4", "hero_levelups", 39),
                new StatAchievementData("objective_hero_level_up_5", "hero_levelups", 49),
                new StatAchievementData("objective_hero_level_up_6", "hero_levelups", 59),
                new StatAchievementData("objective_hero_level_up_7", "hero_levelups", 69),
            }),
            new AchievementSet("player_combat_victories", AchievementSetFlag.CheckCounters, new AchievementData[]
            {
                new StatAchievementData("ach_defeat_players_10", "player_combat_victories", 10),
                new StatAchievementData("ach_defeat_players_100", "player_combat_victories", 100),
            }),
            new AchievementSet("npc_combat_victories", AchievementSetFlag.CheckCounters, new AchievementData[]
            {
                new StatAchievementData("ach_defeat_aliens_50", "npc_combat_victories", 50),
                new StatAchievementData("ach_defeat_aliens_250", "npc_combat_victories", 250),
            }),
            new AchievementSet("currency_gathered", AchievementSetFlag.CheckCounters, new AchievementData[]
            {
                new StatAchievementData("objective_key_gather_resources_from_tiles_3", "currency_gathered", 1000000),
                new StatAchievementData("objective_key_gather_resources_from_tiles_5", "currency_gathered", 100000000),
            }),
            new AchievementSet("drone_missions_collected", AchievementSetFlag.CheckCounters, new AchievementData[]
            {
                new StatAchievementData("objective_key_drone_missions_completed_1", "drone_missions_collected", 10),
                new StatAchievementData("objective_key_drone_missions_completed_3", "drone_missions_collected", 250),
            }),
            new AchievementSet("objective_key_alliance_join", new AchievementData[]
            {
                new AchievementData("objective_key_alliance_join_1"),
            }),
            new AchievementSet("alliance_members_helped", new AchievementData[]
            {
                new StatAchievementData("objective_key_alliance_help_2", "alliance_members_helped", 1000),
            }),
            new AchievementSet("objective_upgrade_dropships", new AchievementData[]
            {
                new AchievementData("objective_upgrade_dropships_2"),
            }),
            new AchievementSet("objective_multiple_turrets", new AchievementData[]
            {
                new AchievementData("objective_multiple_turrets_2"),
            }),
            new AchievementSet("objective_research_unlock_ground_vehicle_tier", AchievementSetFlag.CheckObjectivesLevel, new AchievementData[]
            {
                new AchievementData("objective_research_unlock_ground_vehicle_tier_4"),
            }),
            new AchievementSet("objective_research_unlock_air_vehicle_tier", AchievementSetFlag.CheckObjectivesLevel, new AchievementData[]
            {
                new AchievementData("objective_research_unlock_air_vehicle_tier_4"),
            }),
            new AchievementSet("objective_research_unlock_heavy_infantry_tier", AchievementSetFlag.CheckObjectivesLevel, new AchievementData[]
            {
                new AchievementData("objective_research_unlock_heavy_infantry_tier_4"),
            }),
            new AchievementSet("objective_research_unlock_light_infantry_tier", AchievementSetFlag.CheckObjectivesLevel, new AchievementData[]
            {
                new AchievementData("objective_research_unlock_light_infantry_tier_4"),
            }),
            new AchievementSet("objective_multiple_barracks", new AchievementData[]
            {
                new AchievementData("objective_multiple_barracks_1"),
            }),
            new AchievementSet("objective_multiple_factory", new AchievementData[]
            {
                new AchievementData("objective_multiple_factory_1"),
            }),
            new AchievementSet("objective_key_contest_tiles", new AchievementData[]
            {
                new AchievementData("objective_key_contest_tiles_3"),
            }),
        };

        /// <summary>
        /// Only stores the coroutine host; no platform call happens until Init.
        /// </summary>
        public AmazonAchievementHandler(MonoBehaviour coroutineHandler)
        {
            this.coroutineHandler = coroutineHandler;
        }

        public void Awake()
        {

        }

        /// <summary>
        /// Starts the sign-in chain. The first attempt runs after AuthDelaySeconds, each failure
        /// retries after RetryAuthSeconds up to MaxRetryAttempts times, and success moves on to
        /// OnAuthenticateSuccess. The retry callback does nothing, and running out of attempts only
        /// logs an error; nothing restarts the chain.
        /// </summary>
        public void Init()
        {
            RetryRoutine routine = new RetryRoutine(coroutineHandler, StartAuthenticate, OnAuthenticateSuccess, () =>
            {
                
            }, () =>
            {
                LogUtils.LogError("AmazonAchievementHandler AuthenticateCallback failed - Out of attempts");
            }, MaxRetryAttempts, AuthDelaySeconds, RetryAuthSeconds);
            routine.Start();
        }
        
        /// <summary>
        /// Shape of an asynchronous call that RetryRoutine can repeat: it must invoke the callback
        /// with true on success or false on failure.
        /// </summary>
        internal delegate void StartCall(Action<bool> callback);

        /// <summary>
        /// Repeats a StartCall until it reports success, waiting between failures on coroutines of
        /// the given MonoBehaviour. retryAttempts is only set to zero in the constructor, so an
        /// instance's retry budget is spent across all its Start calls.
        /// </summary>
        internal class RetryRoutine
        {
            private MonoBehaviour monoBehaviour;
            private StartCall startCall;
            private Action onSuccess;
            private Action onRetry;
            private Action onFail;
            /// <summary>
            /// Retries used so far; it counts failures after the first call, not calls.
            /// </summary>
            private int retryAttempts;
            private int maxRetryAttempts;
            private float initialDelaySeconds;
            private float retrySeconds;
            /// <summary>
            /// Created on the first retry and reused for later ones, since every retry waits the
            /// same retrySeconds.
            /// </summary>
            private WaitForSeconds waitInstruction;

            internal RetryRoutine(MonoBehaviour monoBehaviour, StartCall startCall, 
                Action onSuccess, Action onRetry, Action onFail, int maxRetryAttempts, float initialDelaySeconds, float retrySeconds)
            {
                this.monoBehaviour = monoBehaviour;
                this.startCall = startCall;
                this.onSuccess = onSuccess;
                this.onRetry = onRetry;
                this.onFail = onFail;
                retryAttempts = 0;
                this.maxRetryAttempts = maxRetryAttempts;
                this.initialDelaySeconds = initialDelaySeconds;
                this.retrySeconds = retrySeconds;
            }
            
            /// <summary>
            /// A positive initial delay defers the first call to a coroutine. Zero or less makes
            /// the call right away, so if startCall answers synchronously, Callback and even
            /// onSuccess run before Start returns.
            /// </summary>
            public void Start()
            {
                if (initialDelaySeconds > 0.0f)
                {
                    monoBehaviour.StartCoroutine(Coroutine(new WaitForSeconds(initialDelaySeconds)));
                }
                else
                {
                    startCall(Callback);
                }
            }

            /// <summary>
            /// Waits on the given instruction, then makes one call; every attempt made after a
            /// delay goes through here.
            /// </summary>
            IEnumerator Coroutine(YieldInstruction yieldInstruction)
            {
                yield return yieldInstruction;
            
                startCall(Callback);
            }
        
            /// <summary>
            /// Handles the outcome of one call. Example with maxRetryAttempts 5: the first five
            /// failures raise retryAttempts to 1 through 5, and each schedules another call. The
            /// sixth failure finds 5 &lt; 5 false and invokes onFail. onRetry fires when a retry is
            /// scheduled, before its wait starts.
            /// </summary>
            private void Callback(bool success)
            {
                if (success)
                {
                    onSuccess?.Invoke();
                }
                else
                {
                    if (retryAttempts < maxRetryAttempts)
                    {
                        retryAttempts += 1;
                        onRetry?.Invoke();
                        if (waitInstruction == null)
                        {
                            waitInstruction = new WaitForSeconds(retrySeconds);
                        }

                        monoBehaviour.StartCoroutine(Coroutine(waitInstruction));
                    }
                    else
                    {
                        onFail?.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Asks Unity's active social platform to sign in the local user; its bool result drives
        /// the retry routine.
        /// </summary>
        private void StartAuthenticate(Action<bool> callback)
        {
            Social.localUser.Authenticate(callback);
        }
        
        /// <summary>
        /// If the GameCircle service is not ready, the chain stops here: there is no player
        /// request, no subscription and no sweep, and nothing in this class starts the chain again.
        /// Otherwise the player request gets its own retry routine, with no initial delay.
        /// </summary>
        private void OnAuthenticateSuccess()
        {
            if (AGSClient.IsServiceReady())
            {
                RetryRoutine routine = new RetryRoutine(coroutineHandler, StartRequestLocalPlayer, OnPlayerRequestSuccess, () =>
                {
                	
                }, () =>
                {
                    LogUtils.LogError("AmazonAchievementHandler RequestLocalPlayer failed - Out of attempts");
                }, MaxRetryAttempts, 0.0f, RetryAuthSeconds);
                routine.Start();
            }
            else
            {
            }
        }

        /// <summary>
        /// Requests the local player from the GameCircle Social implementation, which answers
        /// through the callback.
        /// </summary>
        private void StartRequestLocalPlayer(Action<bool> callback)
        {
            GameCircleSocial.Instance.RequestLocalPlayer(callback);
        }
        
        private void OnPlayerRequestSuccess()
        {
            OnServiceReady();
        }
        
        /// <summary>
        /// Runs once per successful start-up chain. Nothing in this class removes the subscription,
        /// so it stays in place for later reports.
        /// </summary>
        private void OnServiceReady()
        {
            AGSAchievementsClient.UpdateAchievementCompleted += UpdateAchievementCompleted;
            CheckAchievements();
        }
        
        // Check all achievements based on their respective types.
        private void CheckAchievements()
        {
            // Without a current player nothing is reported and the sweep does not run again.
            // Progress then only moves through counter and objective events.
            Player player = Player.GetCurrentPlayer();
            if (player == null)
            {
                return;
            }
            
            // A set carrying both flags is reported through both paths in one pass.
            for (int i = 0; i < achievementSets.Length; i++)
            {
                AchievementSet set = achievementSets[i];
                if (set.HasFlag(AchievementSetFlag.CheckCounters))
                {
                    CheckCounters(player, set);
                }
                if (set.HasFlag(AchievementSetFlag.CheckObjectives))
                {
                    CheckObjectives(player, set);
                }
            }
        }

        /// <summary>
        /// Reports every achievement of the set against the player counter whose key equals the set
        /// key. A player lacking that counter gets no report at all, not a zero one.
        /// </summary>
        private void CheckCounters(Player player, AchievementSet set)
        {
            Counter counter = null;
            if (player.HasCounter(set.key, out counter))
            {
                for (int i = 0; i < set.achievements.Length; i++)
                {
                    AchievementData achievement = set.achievements[i];
                    UpdateAchievementOnCounter(counter, achievement);
                }
            }
        }
        
        /// <summary>
        /// Looks up the objective by the set key; a missing objective sends no report.
        /// </summary>
        private void CheckObjectives(Player player, AchievementSet set)
        {
            Objective objective = player.GetObjective(set.key);
            if (objective != null)
            {
                for (int i = 0; i < set.achievements.Length; i++)
                {
                    AchievementData achievement = set.achievements[i];
                    UpdateAchievementOnObjective(set, objective, achievement);
                }
            }
        }
        
        /// <summary>
        /// Only error responses matter here: they are logged with the achievement id and error
        /// text, and successful updates are ignored.
        /// </summary>
        private void UpdateAchievementCompleted(AGSUpdateAchievementResponse response)
        {
            if (!response.IsError())
            {
            }
            else
            {
                LogUtils.LogError("AmazonAchievementHandler update error [achievement=" + response.achievementId + ", error=" + response.error + "]");
            }
        }

        /// <summary>
        /// Entry point for counter events. The direct cast means e must be a CounterEventArgs, or
        /// it throws InvalidCastException. Events arriving while the GameCircle service is not
        /// ready are dropped, not queued.
        /// </summary>
        public void OnCounterEvent(object sender, EventArgs e)
        {
            if (!AGSClient.IsServiceReady())
            {
                return;
            }

            CounterEventArgs args = (CounterEventArgs) e;

            Counter counter = args.counter;
            if (counter != null)
            {
                UpdateAchievement(counter);
            }
        }

        /// <summary>
        /// Uses the counter's Subtype as the set key and reports only through sets flagged
        /// CheckCounters. A Subtype with no set, or a set without that flag, reports nothing.
        /// </summary>
        private void UpdateAchievement(Counter counter)
        {
            if (!AGSClient.IsServiceReady())
            {
	            return;
            }

            ForEachAchievementInSet(counter.Subtype, AchievementSetFlag.CheckCounters, delegate(AchievementSet set, AchievementData achievement)
            {
                UpdateAchievementOnCounter(counter, achievement);
            });
        }
        
        /// <summary>
        /// Example: a counter with Quantity 5, for an achievement whose StatTarget is 10, reports
        /// 50.
        /// </summary>
        private void UpdateAchievementOnCounter(Counter counter, AchievementData achievement)
        {
            float progress = ConvertToProgress(counter.Quantity, achievement.StatTarget);
            Social.ReportProgress(achievement.id, progress, AchievementCallback);
        }

        // Converts a progress percentage value based on the current and target values. 
        private float ConvertToProgress(float currentValue, float max)
        {
            // The result always lies between 0 and 100, the percentage range Social.ReportProgress
            // takes. The division is reached only when currentValue is above zero and below max,
            // so max is positive there. A zero target therefore never divides by zero and yields
            // 100 for any positive value.
            if (currentValue <= 0.0f)
            {
                return 0.0f;
            }
            // else if it's above the achievement need we won't report anything (just say it's completed)
            else if (currentValue >= max)
            {
                return 100.0f;
            }
            // Example: currentValue 25 and max 200 give 25 / 200 = 0.125, then 12.5.
            float percentage = (float) currentValue / max;
            percentage *= 100.0f;
            return percentage;
        }
        
        /// <summary>
        /// Entry point for objective events. Only Collect events lead to reports, and only through
        /// a set flagged CheckObjectives whose key equals the objective's Subtype.
        /// </summary>
        public void OnObjectiveEvent(object sender, EventArgs e)
        {
            if (!AGSClient.IsServiceReady())
            {
                return;
            }

            ObjectiveEventArgs args = e as ObjectiveEventArgs;
            if (args.EventType == ObjectiveEventArgs.ObjectiveEventType.Collect)
            {
                Objective objective = args.Objective;

                ForEachAchievementInSet(objective.Subtype, AchievementSetFlag.CheckObjectives, delegate(AchievementSet set, AchievementData achievement)
                {
                    UpdateAchievementOnObjective(set, objective, achievement);
                });
            }
        }
        
        /// <summary>
        /// Unlike the counter path, the value comes from the objective's current level requirement
        /// through GetObjectiveValue. It then goes through the same percentage conversion and
        /// report.
        /// </summary>
        private void UpdateAchievementOnObjective(AchievementSet set, Objective objective, AchievementData achievement)
        {
            int currentValue = GetObjectiveValue(set, objective);
            float progress = ConvertToProgress(currentValue, achievement.StatTarget);
            Social.ReportProgress(achievement.id, progress, AchievementCallback);
        }
        
        /// <summary>
        /// The outcome of each report is ignored.
        /// </summary>
        private void AchievementCallback(bool success)
        {
        
        }

        /// <summary>
        /// Reads only the first requirement of the objective's current level. A missing or empty
        /// requirement list, or a null first entry, gives 0, which ConvertToProgress turns into 0
        /// percent. With the CompareObjectiveLevel flag and a positive Quantity, the requirement's
        /// Level is returned; otherwise its Quantity. Example: a requirement with Level 7 and
        /// Quantity 3 gives 7 under that flag and 3 without it.
        /// </summary>
        private int GetObjectiveValue(AchievementSet set, Objective objective)
        {
            ObjectiveLevel currentLevel = objective.GetLevelAt(objective.Level);
            if (currentLevel.requirements == null || currentLevel.requirements.Count == 0)
            {
                return 0;
            }
            
            Requirement retval = currentLevel.requirements[0];
            if (retval == null)
            {
                return 0;
            }
            
            if (set.HasFlag(AchievementSetFlag.CompareObjectiveLevel) && retval.Quantity > 0)
            {
                return retval.Level;
            }
            else
            {
                return retval.Quantity;
            }
        }

        /// <summary>
        /// Structure events play no part in these achievements.
        /// </summary>
        public void OnStructureEvent(object sender, EventArgs e) { }

        // Gets a matching AchievementType based on its key.
        // Saves us from having to iterate over all the in game achievements.
        private AchievementSet GetMatchingSet(string key)
        {
            // Linear scan: the first set whose key equals the given key wins, and null means no
            // set matched.
            for (int i = 0; i < achievementSets.Length; ++i)
            {
                AchievementSet set = achievementSets[i];
                if (set.key == key)
                {
                    return set;
                }
            }

            return null;
        }

        /// <summary>
        /// Applied to each achievement of a matched set. It also receives the set, so the objective
        /// path can read the set's flags.
        /// </summary>
        private delegate void AchievementHandler(AchievementSet set, AchievementData achievement);
        
        // Looks for all achievements of a given type and requirements, and executes a function on each.
        private void ForEachAchievementInSet(string key, AchievementSetFlag flags, AchievementHandler func)
        {
            // The set must exist and carry the given flags before any achievement is visited;
            // otherwise the call does nothing.
            AchievementSet set = GetMatchingSet(key);
            if (set == null)
            {
                return;
            }
            
            if (!set.HasFlag(flags))
            {
                return;
            }
            
            for (int j = 0; j < set.achievements.Length; j++)
            {
                AchievementData achievement = set.achievements[j];
                func(set, achievement);
            }
        }
        
        /// <summary>
        /// The Conditional attribute removes calls to these overloads, argument evaluation
        /// included, unless VERBOSE_LOGS is defined where the call is compiled. The other overloads
        /// pass up to four arguments to string.Format.
        /// </summary>
        [System.Diagnostics.Conditional("VERBOSE_LOGS")]
        protected void LiveDebugLog(string log)
        {
            LogUtils.Log(log);
        }

        [System.Diagnostics.Conditional("VERBOSE_LOGS")]
        protected void LiveDebugLog(string log, object arg)
        {
            LogUtils.Log(string.Format(log, arg));
        }

        [System.Diagnostics.Conditional("VERBOSE_LOGS")]
        protected void LiveDebugLog(string log, object arg1, object arg2)
        {
            LogUtils.Log(string.Format(log, arg1, arg2));
        }

        [System.Diagnostics.Conditional("VERBOSE_LOGS")]
        protected void LiveDebugLog(string log, object arg1, object arg2, object arg3)
        {
            LogUtils.Log(string.Format(log, arg1, arg2, arg3));
        }

        [System.Diagnostics.Conditional("VERBOSE_LOGS")]
        protected void LiveDebugLog(string log, object arg1, object arg2, object arg3, object arg4)
        {
            LogUtils.Log(string.Format(log, arg1, arg2, arg3, arg4));
        }
    }
}
