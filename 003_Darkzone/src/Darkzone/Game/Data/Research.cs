/*
 * Models one research topic: its mold-loaded level list, current level, timestamps, alliance-help
 * state and the runtime upgrade timer. Level lookups index the level list directly, so index n is
 * level n and the maximum level is the count minus one. LevelUp raises Level, awards challenge
 * points equal to the power gained over the previous level, and fires a completed event. Boost and
 * alliance help shorten the running timer, with help seconds taken from HelpBands by level. Resume
 * restarts a saved upgrade, and Activate starts the cooldown and applies the current level's
 * buffs.
 */
using System;
using System.Collections.Generic;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Utility;

namespace Darkzone.Game.Data
{
	public class Research : GameData, IUpgradeable, IStatContainer, INameable, IPowerContributor, IBoost, ILevelable
	{
		private List<LazyInstance<ResearchLevel, ResearchLevelMold>> levels;
		/// <summary>
		/// A non-null timer means an upgrade is running; only SetUpgradeTimer changes it.
		/// </summary>
		private UpgradeTimer upgradeTimer;

		/// <summary>
		/// GetHelpTime indexes this table directly by level, so level 0 gives 60 seconds and level
		/// 3 gives 600.
		/// </summary>
		protected static long[] HelpBands = new long[]
		{
			60L, // 1 minute
			180L, // 3 minutes
			300L, // 5 minutes
			600L, // 10 minutes
			1200L, // 20 minutes
			2400L, // 40 minutes
			3600L, // 1 hour
			5400L, // 1 hour, 30 minutes
			7200L, // 2 hours
			14400L, // 4 hours
		};

		public Research(ResearchMold research) : base(research.type, research.subtype)
		{
			this.levels = new List<LazyInstance<ResearchLevel, ResearchLevelMold>>();

			this.Name = research.name;
			this.Category = (ResearchCategory)research.category;
			this.Level = research.level;
			this.UpgradeTime = research.upgrade_ts;
			this.CooldownTime = research.cooldown_ts;
			this.AllowAllyUpgrade = research.ally_upgrade;
			this.HelpRequestAllowed = research.help_request_allowed;
			this.HelpRequestId = research.help_request_id;

			CopyLazyArrayToList(research.levels, this.levels);
		}

		public string Name { get; set; }
		public ResearchCategory Category { get; set; }
		public int Level { get; set; }
		public long UpgradeTime { get; set; }
		public long CooldownTime { get; set; }
		public bool AllowAllyUpgrade { get; set; }
		public long HelpRequestId { get; set; }
		public bool HelpRequestAllowed { get; set; }

	    public List<LazyInstance<ResearchLevel,ResearchLevelMold>> Levels { get { return levels; } }

	    public void ClearAllianceHelpRequest()
		{
			// -1 means no help request is pending; Resume reads that value when it decides whether
			// a help request is allowed.
			if (HelpRequestId >= 0)
			{
				HelpRequestId = -1;
			}
		}

		#region upgradable methods

		public bool IsUpgrading()
		{
			return this.upgradeTimer != null;
		}
		
		public long GetUpgradeTimeRemaining()
		{
			return this.upgradeTimer != null ?
				this.upgradeTimer.GetTimeRemaining() : 0;
		}
		
		public long GetUpgradeDuration()
		{
			return this.upgradeTimer != null ?
				this.upgradeTimer.GetDuration() : 0;
		}

		public UpgradeTimer GetUpgradeTimer()
		{
			return this.upgradeTimer;
		}
		
		public void SetUpgradeTimer(UpgradeTimer timer)
		{
			this.upgradeTimer = timer;
		}

		public void SetLevel(int level)
		{
			this.Level = level;
		}

		public int GetLevel()
		{
			return this.Level;
		}

		public int GetMaxLevel()
		{
			// With six level entries the maximum is 5, and IsUpgradedToMax becomes true once Level
			// reaches 5.
			return this.levels.Count - 1;
		}

		public ILevel GetCurrentLevel()
		{
			return GetLevelAt(Level);
		}

		public ILevel GetPreviousLevel()
		{
			return GetLevelAt(Level - 1);
		}

		public ILevel GetNextLevel()
		{
			return GetLevelAt(Level + 1);
		}

		public ILevel GetLevelAt(int level)
		{
			// Out-of-range indexes give null, so GetPreviousLevel at level 0 and GetNextLevel at
			// the maximum both return null.
			if (level < 0 || level >= this.levels.Count)
				return null;

			return this.levels[level].GetInstance();
		}

		public bool IsUpgradedToMax()
		{
			return this.Level >= this.levels.Count - 1;
		}

		public string GetName()
		{
			return this.Name;
		}

		public UpgradeType GetUpgradeType()
		{
			return UpgradeType.Research;
		}

		public void LevelUp()
		{
			// Level is raised before the lookups, so current is the new level and previous is the
			// level just left; for example, power 120 at level 3 and 100 at level 2 award 20
			// points.
			Level++;

			Player player = Player.GetCurrentPlayer();
			if (player != null)
			{
				ILevel current = GetCurrentLevel();
				ILevel previous = GetPreviousLevel();
				if (current == null || previous == null)
				{
					LogUtils.LogError("Current or previous level was null, current: " + current + ", previous: " +
						previous + " level: " + Level);
				}
				else
				{
					player.AddChallengePoints(ChallengePoint.GainPowerResearch, current.GetPowerGain() - previous.GetPowerGain());
				}
			}

			// The completed event fires even when there is no current player and no points were
			// awarded.
			PlayerController.FireResearchEvent(new ResearchEventArgs(this, ResearchEventType.ResearchCompleted));
		}

		public void GrantReward(IUpgradeLevel level)
		{
		}


		public Stat GetStat(string subtype)
		{
			ILevel currentLevel = this.GetCurrentLevel();
			return currentLevel != null ? currentLevel.GetStats().Get(subtype) : null;
		}

		public long GetCurrentPower()
		{
			ILevel currentLevel = this.GetCurrentLevel();
			return currentLevel != null ? currentLevel.GetPowerGain() : 0;
		}

		public void Boost(long seconds)
		{
			// Logs a warning and changes nothing when no upgrade is running or the timer does not
			// allow boosting.
			UpgradeTimer timer = this.GetUpgradeTimer();
			if (timer == null)
			{
				LogUtils.LogWarning(this.GetName() + " is not currently upgrading so cannot be boosted.");
				return;
			}

			if (!timer.IsBoostingAllowed())
			{
				LogUtils.LogWarning(this.GetName() + " cannot be boosted.");
				return;
			}

			timer.Boost(seconds);
		}

		public GameTimer GetTimer()
		{
			return this.upgradeTimer;
		}

		public BoostType GetBoostType()
		{
			return BoostType.Research;
		}

		public void ApplyHelp()
		{
			// The help amount comes from the current level, not from the level being researched.
			long time = GetHelpTime(this.Level);
			this.Boost(time);
		}

		public static long GetHelpTime(int level)
		{
			return HelpBands[level];
		}
		#endregion

		public static Research Create(string researchSubtype)
		{
			ResearchMold instance = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);
			return new Research(instance);
		}

		public bool Activate()
		{
			ResearchLevel currentLevel = (ResearchLevel)this.GetCurrentLevel();
			// The cooldown is set from the level's cooldown plus server time before the buff
			// check, so it is still set when the level has no buffs and false is returned.
			CooldownTime = currentLevel.Cooldown + TimerManager.GetServerTimeSeconds();

			List<Buff> buffs = currentLevel.GetBuffs();
			int buffsCount = buffs.Count;
			if (buffsCount <= 0)
			{
				return false;
			}
			for (int i = 0; i < buffsCount; i++)
			{
				Player.GetCurrentPlayer().BuffManager.AddBuff(buffs[i]);
			}
			return true;
		}

		public void Resume()
		{
			// A positive UpgradeTime marks a saved upgrade; the help flag passed on is true only
			// when help is allowed and no request is pending (-1).
			if (UpgradeTime > 0)
			{
				PlayerController.FireResearchEvent(new ResearchEventArgs(this, ResearchEventType.ResearchResumed));
				UpgradeUtils.ResumeUpgrade(this, UpgradeTime, HelpRequestAllowed && HelpRequestId == -1);
			}
		}
	}
}
