/*
 * Models a unit production queue for the current player. Units run in order, and each one adds its
 * computed production time to a shared finish time. A single TroopTimer tracks the whole run. Add
 * starts an empty queue at server time, extends FinishTime and duration, and then either adjusts
 * the running timer or creates a new one. Resume rebuilds the timer for a queue loaded from a
 * mold. Boost shifts both times earlier. ProduceAll gives every unit to the home city, clears the
 * list and ends the run. Hospital queues are identified by subtype: they use reduced time and cost
 * factors, and Produce and ProduceAll skip challenge points and counters for them.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;


namespace Darkzone.Game.Data
{
    public class ProductionQueue : GameData,
        IBoost
    {
        #region Constants
        public static readonly string HospitalSubtype = "hospital";

        /// <summary>
        /// This factor scales per-unit time in hospital queues. A build cost of 120 with speed
        /// modifier 1.5 gives 80 seconds, and 80 * 0.05 makes that 4 seconds per unit.
        /// </summary>
        public static readonly float HospitalTimeMultiplier = 0.05f;

        /// <summary>
        /// This factor scales each total cost in hospital queues after quantity is applied, and the
        /// result is rounded up. A total of 520 becomes 11.
        /// </summary>
        public static readonly float HospitalCostMultiplier = 0.02f;
        #endregion

        #region Member Variables
        /// <summary>
        /// The length of the current run in seconds. Add grows it together with FinishTime, and
        /// Boost leaves it unchanged. GetCompletedProductionScalar treats FinishTime - duration as
        /// the start of the run.
        /// </summary>
        private long duration;

        /// <summary>
        /// Queued entries in insertion order. Entries with the same subtype are kept separate, not
        /// merged. Index 0 is the current unit.
        /// </summary>
        private readonly List<Unit> units;

        /// <summary>
        /// Stays null until Add or Resume creates a timer. Boost does nothing while it is null.
        /// </summary>
        private TroopTimer troopTimer;
        #endregion

        #region Constructors
        public ProductionQueue(string type, string subtype)
            : base(type, subtype)
        {
            units = new List<Unit>();
        }

        /// <summary>
        /// The duration is derived from the loaded times so progress can be measured. No timer is
        /// created here; Resume does that.
        /// </summary>
        public ProductionQueue(ProductionQueueMold mold)
            : this(mold.type, mold.subtype)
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
        #endregion

        #region Properties
        public long StartTime { get; set; }
        public long FinishTime { get; set; }
        public long UnitTime { get; set; }
        public long NextUnitTime { get; set; }
        public int EntryLimit { get; set; }
        public long HelpRequestId { get; set; }

        public bool HelpRequestAllowed { get; set; }
        #endregion
        
        #region Public Instance Methods
        /// <summary>
        /// A negative id means no request is pending. Resume and Add allow help on the timer only
        /// when the id is exactly -1.
        /// </summary>
        public void ClearAllianceHelpRequest()
        {
            if(HelpRequestId >= 0)
            {
                HelpRequestId = -1;
            }
        }

        public bool IsHospital()
        {
            return subtype.Equals(HospitalSubtype);
        }

        public bool ContainsUnit(string unitSubtype)
        {
            for(var i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                if(unit.Subtype.Equals(unitSubtype))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sums quantities over every entry with the given subtype, because the same subtype can be
        /// queued more than once.
        /// </summary>
        public long CalculateUnitCount(string unitSubtype)
        {
            var count = 0L;
            for(var i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                if(unit.Subtype.Equals(unitSubtype))
                {
                    count += units[i].Quantity;
                }
            }

            return count;
        }

        public long CalculateUnitCount()
        {
            var count = 0L;
            for(var i = 0; i < units.Count; i++)
            {
                count += units[i].Quantity;
            }

            return count;
        }

        /// <summary>
        /// Rebuilds the timer after loading. If the finish time has already passed, the units are
        /// cleared without being produced here. If units exist but either time is unset, the list
        /// is cleared as inconsistent. The Resumed event fires only when a timer is rebuilt.
        /// </summary>
        public void Resume()
        {
            if(units.Count > 0)
            {
                if(StartTime > 0 && FinishTime > 0)
                {
                    if(TimerManager.GetServerTimeSeconds() >= FinishTime)
                    {
                        units.Clear();
                    }
                    else
                    {
                        var unit = GetCurrentUnit();
                        var duration = FinishTime - StartTime;
                        troopTimer = new TroopTimer(this, unit, FinishTime, duration, HelpRequestAllowed && HelpRequestId == -1);

                        PlayerController.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.Resumed));
                    }
                }
                else
                {
                    LogUtils.LogError("Units in production queue, but queue is empty.");
                    units.Clear();
                }
            }
        }

        /// <summary>
        /// Appends a unit and extends the run. For an empty queue, Start first sets both times to
        /// now. For example, units taking 30 and 45 seconds added at time T move FinishTime from T
        /// to T+30 to T+75, and duration from 0 to 30 to 75. A timer that is still running is
        /// adjusted to the new finish. Otherwise a new timer is created for this unit and the start
        /// sound plays.
        /// </summary>
        public void Add(Unit unit)
        {
            if(units.Count == 0)
            {
                Start();
            }

            units.Add(unit);

            var unitTime = CalculateProductionTime(unit);

            FinishTime += unitTime;
            duration += unitTime;

            if(troopTimer != null && !troopTimer.IsCompleted())
            {
                troopTimer.Adjust(FinishTime, duration);
            }
            else
            {
                troopTimer = new TroopTimer(this, unit, FinishTime, duration, HelpRequestAllowed && HelpRequestId == -1);
                UnitUtils.PlayerBeginProductionSound(unit, IsHospital());
            }

            PlayerController.FireUnitProductionEvent(new ProductionQueueEventArgs(this, unit, ProductionEventType.UnitQueued));
        }
        
        public long GetTotalProductionTime()
        {
            return FinishTime - StartTime;
        }

        public long GetRemainingProductionTime()
        {
            // Clamped to zero once the finish time has passed.
            return Math.Max(FinishTime - TimerManager.GetServerTimeSeconds(), 0);
        }

        public bool IsEmpty()
        {
            return units.Count == 0;
        }

        /// <summary>
        /// An entry limit of zero or less means unlimited. The limit counts entries, not unit
        /// quantities.
        /// </summary>
        public bool IsFull()
        {
            if(EntryLimit <= 0)
            {
                return false;
            } 

            return units.Count == EntryLimit;
        }

        public Unit GetCurrentUnit()
        {
            if(IsEmpty())
            {
                return null;
            }

            return units[0];
        }

        /// <summary>
        /// Returns progress through the run as a value from 0 to 1. The run began at FinishTime -
        /// duration, and remainingTime actually holds the seconds elapsed since then. With a
        /// duration of 100 and 25 seconds elapsed, the result is 0.25. With a zero duration the
        /// result is 0 or 1, so it never divides by zero.
        /// </summary>
        public float GetCompletedProductionScalar()
        {
            var currentTime = FinishTime - duration;
            var remainingTime = TimerManager.GetServerTimeSeconds() - currentTime;
            if(remainingTime <= 0)
            {
                return 0f;
            }

            if(remainingTime > duration)
            {
                return 1f;
            }

            return remainingTime / (float)duration;
        }

        /// <summary>
        /// Credits one unit directly: it adds the unit's power and puts its quantity in the home
        /// city. For non-hospital queues it also records challenge points and a counter named from
        /// the unit type and tier, such as "&lt;type&gt;_t3_produced". The unit stays in the queue.
        /// </summary>
        public void Produce(Unit unit)
        {
            var player = Player.GetCurrentPlayer();

            player.AddPower(unit.GetCurrentPower(), true);

            var city = player.GetHome();
            city.AddUnits(player, unit.Subtype, unit.Quantity);

            if(!IsHospital())
            {
                player.AddChallengePoints(ChallengePoint.GainPowerUnits, unit.GetCurrentPower());
                player.AdjustCounter(unit.UnitType.Subtype + "_t" + unit.Tier + "_produced", unit.Quantity);
            }

            PlayerController.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.UnitsProduced));
        }

        /// <summary>
        /// Returns early and leaves the queue intact when the queue is empty or the player has no
        /// home city. Each unit fires its own UnitCompleted event. Power is summed and added once,
        /// then one UnitsProduced event fires. Finally the list is cleared, and End clears any help
        /// request and fires Ended.
        /// </summary>
        public void ProduceAll()
        {
            if(units.Count == 0)
            {
                return;
            }

            var player = Player.GetCurrentPlayer();
            var city = player.GetHome();
            if(city == null)
            {
                return;
            }

            var power = 0L;
            for(var i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                city.AddUnits(unit);

                if(!IsHospital())
                {
                    player.AddChallengePoints(ChallengePoint.GainPowerUnits, unit.GetCurrentPower());
                    player.AdjustCounter(unit.UnitType.Subtype + "_t" + unit.Tier + "_produced", unit.Quantity);
                }

                PlayerController.FireUnitProductionEvent(new ProductionQueueEventArgs(this, unit, ProductionEventType.UnitCompleted));
                power += unit.GetCurrentPower();
            }

            player.AddPower(power, !IsHospital());

            PlayerController.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.UnitsProduced));

            units.Clear();
            End();
        }

        /// <summary>
        /// Moves start and finish earlier by the same number of seconds, so duration stays the same
        /// and progress jumps forward. It only logs a warning when there is no timer or the timer
        /// forbids boosting.
        /// </summary>
        public void Boost(long seconds)
        {
            if(troopTimer == null)
            {
                LogUtils.LogWarning("The production queue is currently idle and so cannot be boosted.");
                return;
            }

            if(!troopTimer.IsBoostingAllowed())
            {
                LogUtils.LogWarning("The production queue cannot be boosted.");
                return;
            }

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
            var boostSeconds = GetHelpTime();
            Boost(boostSeconds);
        }

        /// <summary>
        /// Returns one percent of the remaining seconds, rounded up, with a floor of 60. With
        /// 10,000 seconds left the result is 100. With 3,000 left it is 30, so the floor gives 60.
        /// Once the finish has passed, the floor applies.
        /// </summary>
        public long GetHelpTime()
        {
            var boostSeconds = (long)Math.Ceiling((FinishTime - TimerManager.GetServerTimeSeconds()) * .01f);
            if(boostSeconds < 60)
            {
                return 60;
            }

            return boostSeconds;
        }
        #endregion

        #region Private Instance Methods
        /// <summary>
        /// Sets both times to now and resets duration, so Add grows FinishTime from the current
        /// server time.
        /// </summary>
        private void Start()
        {
            StartTime = TimerManager.GetServerTimeSeconds();
            FinishTime = TimerManager.GetServerTimeSeconds();
            duration = 0;

            PlayerController.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.Started));
        }

        private void End()
        {
            ClearAllianceHelpRequest();

            PlayerController.FireUnitProductionEvent(new ProductionQueueEventArgs(this, ProductionEventType.Ended));
        }

        /// <summary>
        /// Includes reductions and the hospital flag, matching the time that Unit.GetPremiumCosts
        /// prices for the same unit.
        /// </summary>
        private long CalculateProductionTime(Unit unit)
        {
            return Unit.CalculateProductionTimeSeconds(unit.UnitType, unit.BuildCost, true, unit.Quantity, IsHospital());
        }
        #endregion

        #region Static Methods
        public static ProductionQueue Create(string productionQueueSubtype)
        {
            var mm = MoldManager.Get();
            var mold = mm.GetMold<ProductionQueueMold>(productionQueueSubtype);
            return new ProductionQueue(mold);
        }
        #endregion
    }
}
