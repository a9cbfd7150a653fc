/*
 * Tracks a server-timed queue of units being trained, or healed when the subtype is "hospital".
 * Add appends a unit, pushes FinishTime and duration forward by that unit's production time, and
 * creates or adjusts the TroopTimer. Resume rebuilds that timer for a queue loaded from a mold.
 * Boost and ApplyHelp pull StartTime and FinishTime earlier. ProduceAll hands every queued unit to
 * the player's home city, credits power, empties the list and ends the run. Each stage is
 * announced through PlayerEvents.FireUnitProductionEvent, and the timer, the time fields and the
 * unit list are shared by all of these steps.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

namespace MeltaTro.Data
{
	public class ProductionQueue : GameData, IBoost
	{	
		public static readonly string HospitalSubtype = "hospital";
		/// <summary>
		/// Hospital work is scaled by these factors inside Unit's time and cost calculations. For
		/// example, a unit that would take 100 seconds to train takes 5 seconds to heal, and a 500
		/// resource cost becomes 10.
		/// </summary>
		public static readonly double HospitalTimeMultiplier = 0.05;
		public static readonly double HospitalCostMultiplier = 0.02;
		
		/// <summary>
		/// Length of the current run in seconds. Boost shifts StartTime and FinishTime but leaves
		/// this unchanged, so FinishTime minus duration gives the effective start used for
		/// progress.
		/// </summary>
		private long duration;
		private readonly List<Unit> units;
		private TroopTimer troopTimer;
		
		public ProductionQueue(string type, string subtype) : base(type, subtype)
		{
			units = new List<Unit>();
		}

		public ProductionQueue(ProductionQueueMold mold) : this(mold.type, mold.subtype)
		{
            StartTime = mold.start_ts;
            FinishTime = mold.finish_ts;
            UnitTime = mold.unit_ts;
            NextUnitTime = mold.next_unit_ts;
            EntryLimit = mold.entry_limit;
            HelpRequestAllowed = mold.help_request_allowed;
            HelpRequestId = mold.help_request_id;
            duration = FinishTime - StartTime;
			CopyArrayToList(mold.units, units);
		}
		
		public long StartTime
		{
			get; set;
		}
		public long FinishTime
		{
			get; set;
		}
		public long UnitTime
		{
			get; set;
		}
		public long NextUnitTime
		{
			get; set;
		}
		public int EntryLimit
		{
			get; set;
		}
		public long HelpRequestId
		{
			get; set;
		}
		public bool HelpRequestAllowed
		{
			get; set;
		}
		
		public static explicit operator ProductionQueue(ProductionQueueMold mold)
		{
			if (mold == null)
			{
				return null;
			}
			return new ProductionQueue(mold);
		}
		
		public void ClearAllianceHelpRequest()
		{
			if (HelpRequestId >= 0)
			{
				Player player = Player.GetCurrentPlayer();
				if (player.HasAlliance() && player.NetworkAlliance != null)
				{
					player.NetworkAlliance.RemoveHelpRequest(HelpRequestId);
				}
				else
				{
					LogUtils.LogWarning("Unable to remove alliance help request with the id: " + HelpRequestId + " player does not have an alliance");
				}

                // Reset to -1 even when the request could not be removed, because -1 is the value
                // the timers read as "no request outstanding".
                HelpRequestId = -1;
			}
		}
		
		public bool IsHospital()
		{
			return subtype.Equals(HospitalSubtype);
		}

		public bool ContainsUnit(string unitSubtype)
		{
			for (int i = 0; i < units.Count; i++)
			{
				Unit unit = units[i];
				if (unit.Subtype.Equals(unitSubtype))
				{
					return true;
				}
			}
			return false;
		}
		
		public long CalculateUnitCount(string unitSubtype)
		{
			long unitCount = 0;
			for (int i = 0; i < units.Count; i++)
			{
				Unit unit = units[i];
				if (unit.Subtype.Equals(unitSubtype))
				{
					unitCount += units[i].Quantity;
				}
			}
			return unitCount;
		}
		
		public long CalculateUnitCount()
		{
			long unitCount = 0;
			for (int i = 0; i < units.Count; i++)
			{
				unitCount += units[i].Quantity;
			}
			return unitCount;
		}
		
		public void Resume()
		{
			if (units.Count > 0)
			{
				if (StartTime > 0 && FinishTime > 0)
				{
					long currentTime = TimerManager.GetServerTimeSeconds();
					// A queue whose finish time has already passed is emptied here without
					// producing its units or firing any event.
					if (currentTime >= FinishTime)
					{
						units.Clear();
						return;
					}
					Unit currentUnit = GetCurrentUnit();
					long duration = FinishTime - StartTime;
					// Help can be requested only when the queue allows it and no request is
					// outstanding (id -1).
					troopTimer = new TroopTimer(this, currentUnit, FinishTime, duration, HelpRequestAllowed && HelpRequestId == -1);
					PlayerEvents.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.Resumed));
				}
				else
				{
					// Queued units without valid start and finish times cannot be timed, so they
					// are discarded.
					LogUtils.LogError("Units in production queue, but queue is empty.");
					units.Clear();
				}
			}
		}
		
		private void Start()
		{
			// when production starts just set the start time and finish time to the same time as a signal to the system that production started
			StartTime = TimerManager.GetServerTimeSeconds();
			FinishTime = TimerManager.GetServerTimeSeconds();
			duration = 0;
			PlayerEvents.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.Started));
		}
		
		private void End()
		{
			ClearAllianceHelpRequest();
			PlayerEvents.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.Ended));
		}
		
		public void Add(Unit unit)
		{
			// Only the first unit anchors the run at the current server time; later units extend
			// it. Example: at now=1000, a 300 s unit sets Start=1000 and Finish=1300; a second 200
			// s unit gives Finish=1500 and duration=500.
			if (units.Count == 0)
			{
				Start();
			}
			units.Add(unit);
			long productionTime = CalculateProductionTime(unit);
			FinishTime += productionTime;
			duration += productionTime;
			// A running timer is stretched to the new finish. A missing or completed timer is
			// replaced with one built around the unit just added.
			if (troopTimer != null && !troopTimer.IsCompleted())
			{
				troopTimer.Adjust(FinishTime, duration);
			}
			else
			{
				troopTimer = new TroopTimer(this, unit, FinishTime, duration, HelpRequestAllowed && HelpRequestId == -1);
			}
			PlayerEvents.FireUnitProductionEvent(new ProductionQueueEventArgs(this, unit, ProductionEventType.UnitQueued));
		}
		
		private long CalculateProductionTime(Unit unit)
		{
			return Unit.CalculateProductionTimeSeconds(unit.UnitType, unit.BuildCost, true, unit.Quantity, IsHospital());
		}
		
		public long GetTotalProductionTime()
		{
			return FinishTime - StartTime;
		}
		
		public long GetRemainingProductionTime()
		{
			return Math.Max(FinishTime - TimerManager.GetServerTimeSeconds(), 0);
		}
		
		public bool IsEmpty()
		{
			return units.Count == 0;
		}
		
		public bool IsFull()
		{
			// An EntryLimit of zero or less means the queue has no limit.
			if (EntryLimit <= 0)
			{
				return false;
			}
			return units.Count == EntryLimit;
		}
		
		public Unit GetCurrentUnit()
		{
			if (IsEmpty())
			{
				return null;
			}
			return units[0];
		}
		
		public float GetCompletedProductionScalar()
		{
			// Example: Finish=1500, duration=500 and now=1250 give an effective start of 1000, 250
			// s elapsed, and a progress of 0.5. The result is clamped to the range 0 to 1.
			long effectiveStartTime = FinishTime - duration;
			long curStateTime = TimerManager.GetServerTimeSeconds() - effectiveStartTime;
			
			if (curStateTime <= 0)
			{
				return 0.0f;
			}

			long d = duration;
			if (curStateTime > d)
			{
				return 1.0f;
			}

			return curStateTime / (float)d;
		}
		
		/// <summary>
		/// Credits a single unit to the player and the home city. It neither removes the unit from
		/// the queue nor ends the run.
		/// </summary>
		public void Produce(Unit unit)
		{
			Player player = Player.GetCurrentPlayer();
			player.AddPower(unit.GetCurrentPower(), true);
			City city = player.GetHome();
			city.AddUnits(player, unit.Subtype, unit.Quantity);
			
			if (!IsHospital())
			{
				player.AddChallengePoints(ChallengePoint.GainPowerUnits, unit.GetCurrentPower());
				// The counter key is built as "<unit type>_t<tier>_produced". Healed units earn no
				// challenge points and no produced count.
				player.AdjustCounter(unit.UnitType.Subtype + "_t" + unit.Tier + "_produced", unit.Quantity);
			}

			PlayerEvents.FireUnitProductionEvent(new ProductionQueueEventArgs(this, unit, ProductionEventType.UnitCompleted));
			PlayerEvents.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.UnitsProduced));
		}
		
		public void ProduceAll()
		{
			if (units.Count == 0)
			{
				return;
			}

			Player player = Player.GetCurrentPlayer();
			City city = player.GetHome();
			// Without a home city the units stay queued.
			if (city == null)
			{
				return;
			}

			long power = 0;
			for (int i = 0; i < units.Count; i++)
			{
				Unit unit = units[i];
				city.AddUnits(unit);
				if (!IsHospital())
				{
					player.AddChallengePoints(ChallengePoint.GainPowerUnits, unit.GetCurrentPower());
					player.AdjustCounter(unit.UnitType.Subtype + "_t" + unit.Tier + "_produced", unit.Quantity);
				}
				PlayerEvents.FireUnitProductionEvent(new ProductionQueueEventArgs(this, unit, ProductionEventType.UnitCompleted));
				power += unit.GetCurrentPower();
			}

			// Power is summed over all units and added with one call, flagged false for hospital
			// queues.
			player.AddPower(power, !IsHospital());

			PlayerEvents.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.UnitsProduced));
			units.Clear();
			End();
		}

		public void Boost(long seconds)
		{
			if (troopTimer == null)
			{
				LogUtils.LogWarning("The production queue is currently idle and so cannot be boosted.");
				return;
			}
			if (!troopTimer.IsBoostingAllowed())
			{
				LogUtils.LogWarning("The production queue cannot be boosted.");
				return;
			}

			// Both ends move together, so the duration and the progress scalar stay consistent
			// with the timer.
			StartTime -= seconds;
			FinishTime -= seconds;
			troopTimer.Boost(seconds);
		}
		
		public GameTimer GetTimer()
		{
			return troopTimer;
		}
		
		public BoostType GetBoostType()
		{
			return BoostType.ProductionQueue;
		}

		public void ApplyHelp()
		{
			long seconds = GetHelpTime();
			Boost(seconds);
		}

		public long GetHelpTime()
		{
			// Help is 1% of the remaining time rounded up, with a floor of 60 s. For example,
			// 10000 s left gives 100, while 3000 s left gives 30, which is raised to 60.
			long timeReduction = (long)Math.Ceiling((FinishTime - TimerManager.GetServerTimeSeconds()) * 0.01f);
			if (timeReduction < 60)
			{
				return 60;
			}
			return timeReduction;
		}
		
		public static ProductionQueue Create(string productionQueueSubtype)
		{
            ProductionQueueMold mold = MoldManager.Get().GetMold<ProductionQueueMold>(productionQueueSubtype);
            return new ProductionQueue(mold);
		}
	}
}
