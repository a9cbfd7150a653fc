/*
 * Holds one player research item built from its mold: the current level, upgrade and cooldown
 * timestamps, alliance help state, and a list of levels indexed by level number. Every level query
 * goes through GetLevelAt, which returns null outside the list, so the highest level is Count-1.
 * The timer set by SetUpgradeTimer marks the item as upgrading and is what Boost, ApplyHelp and
 * the timer getters act on. LevelUp raises the level, credits challenge points for the power
 * gained, clears any alliance help request and fires a completion event. Activate applies the
 * current level's buffs and starts a cooldown.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data {
	public class Research : GameData, IUpgradeable, IStatContainer, INameable, IPowerContributor, IBoost, ILevelable {

		/// <summary>
		/// Help seconds per research level. GetHelpTime indexes this array directly, so only levels
		/// 0 through 9 are valid and any other level throws IndexOutOfRangeException.
		/// </summary>
		protected static long[] HelpBands = { 60, 180, 300, 600, 1200, 2400, 3600, 5400, 7200, 14400 };
		
		public string Name { get; set; }
		public ResearchCategory Category { get; set; }
		public int Level { get; set; }
		public long UpgradeTime { get; set; }
		public long CooldownTime { get; set; }
		public bool AllowAllyUpgrade { get; set; }
		public long HelpRequestId { get; set; }
		public bool HelpRequestAllowed { get; set; }

		/// <summary>
		/// The list index equals the level number; entries are resolved through GetInstance when a
		/// level is asked for.
		/// </summary>
		private List<LazyInstance<ResearchLevel, ResearchLevelMold>> levels;

		/// <summary>
		/// Null when no upgrade is running; IsUpgrading, the remaining-time and duration getters,
		/// and Boost all depend on this.
		/// </summary>
		private UpgradeTimer upgradeTimer;

		public List<LazyInstance<ResearchLevel, ResearchLevelMold>> Levels { get { return levels; } }

		public Research(ResearchMold research) : base(research.type, research.subtype) {
			levels = new List<LazyInstance<ResearchLevel, ResearchLevelMold>>();

			this.Name = research.name;
			this.Category = (ResearchCategory)research.category;
			this.Level = research.level;
			this.UpgradeTime = research.upgrade_ts;
			this.CooldownTime = research.cooldown_ts;
			this.AllowAllyUpgrade = research.ally_upgrade;
			this.HelpRequestAllowed = research.help_request_allowed;
			this.HelpRequestId = research.help_request_id;

			CopyLazyArrayToList(research.levels, levels);
		}

		public static explicit operator Research(ResearchMold mold) {
			if(mold == null) {
				return null;
			}

			return new Research(mold);
		}

		/// <summary>
		/// A negative id means no request is open. The id is reset to -1 even when removal could
		/// not happen, so a request is never removed twice and Resume treats help as free to
		/// request again.
		/// </summary>
		public void ClearAllianceHelpRequest() {
			if(HelpRequestId >= 0) {
				Player player = Player.GetCurrentPlayer();
				if(player.HasAlliance() && player.NetworkAlliance != null) {
					player.NetworkAlliance.RemoveHelpRequest(HelpRequestId);
				}
				else {
					LogUtils.LogWarning("Unable to remove alliance help request with the id: "+HelpRequestId+" player does not have an alliance");
				}
				HelpRequestId = -1;
			}
		}

		public bool IsUpgrading() {
			return upgradeTimer != null;
		}

		public long GetUpgradeTimeRemaining() {
			return upgradeTimer != null ? upgradeTimer.GetTimeRemaining() : 0;
		}

		public long GetUpgradeDuration() {
			return upgradeTimer != null ? upgradeTimer.GetDuration() : 0;
		}

		public UpgradeTimer GetUpgradeTimer() {
			return upgradeTimer;
		}

		public void SetUpgradeTimer(UpgradeTimer timer) {
			upgradeTimer = timer;
		}

		public void SetLevel(int level) {
			this.Level = level;
		}

		public int GetLevel() {
			return Level;
		}

		/// <summary>
		/// With levels 0..N stored, N is the maximum; for example, 11 entries give a maximum level
		/// of 10.
		/// </summary>
		public int GetMaxLevel() {
			return levels.Count-1;
		}

		public ILevel GetCurrentLevel() {
			return GetLevelAt(Level);
		}

		public ILevel GetPreviousLevel() {
			return GetLevelAt(Level-1);
		}
		
		public ILevel GetNextLevel() {
			return GetLevelAt(Level+1);
		}
		
		public ILevel GetLevelAt(int level) {
			if(level < 0 || level >= levels.Count) {
				return null;
			}
			
			return levels[level].GetInstance();
		}

		public bool IsUpgradedToMax() {
			return Level >= levels.Count-1;
		}

		public string GetName() {
			return Name;
		}
		
		public UpgradeType GetUpgradeType() {
			return UpgradeType.Research;
		}

		/// <summary>
		/// Level is raised first so that the current and previous levels are the new and old ones.
		/// For example, going from 3 to 4 with powers of 120 and 200 credits 80 challenge points.
		/// If either level is missing, an error is logged and no points are added.
		/// </summary>
		public void LevelUp() {
			Level++;

			Player player = Player.GetCurrentPlayer();

			if(player != null) {
				ILevel thisLevel = GetCurrentLevel();
				ILevel previousLevel = GetPreviousLevel();
			
				if(thisLevel == null || previousLevel == null) {
					LogUtils.LogError("Current or previous level was null, current: "+thisLevel+", previous: "+previousLevel+" level: "+Level);
				}
				else {
					player.AddChallengePoints(ChallengePoint.GainPowerResearch, thisLevel.GetPowerGain()-previousLevel.GetPowerGain());
				}
			}

			ClearAllianceHelpRequest();
			
			PlayerEvents.FireResearchEvent(new ResearchEventArgs(this, ResearchEventType.ResearchCompleted));
		}

		public void GrantReward(IUpgradeLevel level) {

		}
		
		public Stat GetStat(string subtype) {
			ILevel level = GetCurrentLevel();
			return level != null ? level.GetStats().Get(subtype) : null;
		}

		public long GetCurrentPower() {
			ILevel level = GetCurrentLevel();
			return level != null ? level.GetPowerGain() : 0;
		}

		/// <summary>
		/// Only shortens a running timer whose IsBoostingAllowed is true; otherwise it logs a
		/// warning and leaves everything unchanged.
		/// </summary>
		public void Boost(long seconds) {
			UpgradeTimer timer = GetUpgradeTimer();
			
			if(timer == null)  {
				LogUtils.LogWarning(GetName() +" is not currently upgrading so cannot be boosted.");
				return;
			}
			
			if(!timer.IsBoostingAllowed()) {
				LogUtils.LogWarning(GetName() +" cannot be boosted.");
				return;
			}
			
			timer.Boost(seconds);
		}

		public GameTimer GetTimer() {
			return upgradeTimer;
		}

		public BoostType GetBoostType() {
			return BoostType.Research;
		}

		/// <summary>
		/// The boost is the larger of the level's help band and 1% of the upgrade time from
		/// UpgradeUtils, rounded up. For example, at level 2 (300 s) with 50,000 s, 1% is 500, so
		/// 500 seconds are boosted.
		/// </summary>
		public void ApplyHelp() {
			long helpSeconds = GetHelpTime(Level);
			long maxTime = (long)Math.Ceiling(UpgradeUtils.GetUpgradeTimeSeconds(this, true) * .01);

			Boost(Math.Max(helpSeconds, maxTime));
		}

		public static long GetHelpTime(int level) {
			return HelpBands[level];
		}

		public static Research Create(string researchSubtype) {
			ResearchMold mold = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);

			return new Research(mold);
		}

		/// <summary>
		/// The cooldown is set before the buff check, so it starts even when the level has no buffs
		/// and false is returned. The cast expects the current level to exist and to be a
		/// ResearchLevel.
		/// </summary>
		public bool Activate() {
			ResearchLevel level = (ResearchLevel)GetCurrentLevel();
 
			CooldownTime = level.Cooldown + TimerManager.GetServerTimeSeconds();;

			List<Buff> buffs = level.GetBuffs();
			int buffCount = buffs.Count;
			if(buffCount <= 0) {
				return false;
			}

			Player player = Player.GetCurrentPlayer();
			for(int i = 0; i < buffCount; i++) {
				player.BuffManager.AddBuff(buffs[i]);
			}

			return true;
		}

		/// <summary>
		/// A positive upgrade timestamp means an upgrade is under way. A resume event fires and the
		/// upgrade restarts, with a new help request allowed only if help is permitted and none is
		/// open.
		/// </summary>
		public void Resume() {
			if(UpgradeTime > 0) {
				PlayerEvents.FireResearchEvent(new ResearchEventArgs(this, ResearchEventType.ResearchResumed));
				UpgradeUtils.ResumeUpgrade(this, UpgradeTime, HelpRequestAllowed && HelpRequestId == -1);
			}
		}
	}
}
