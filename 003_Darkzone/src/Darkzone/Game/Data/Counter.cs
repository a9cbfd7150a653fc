/*
 * Tracks a named running count for the player, created only from a mold. Each change, through ++,
 * Add or Reset, records the old value and then updates Quantity. It queues this counter's
 * OnCounterAdjustEvent on MessageQueue and fires PlayerController's counter update event with the
 * old value, so listeners can compare before and after. The static strings hold counter subtype
 * names.
 */
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using System;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class Counter : GameData, INameable
    {
        public static readonly string Dailies = "dailies";
        public static readonly string ConsecutiveVIPPoints = "consecutive_vip_points";
        public static readonly string RegularPeriodRewards = "regular_period_rewards";
        public static readonly string EpicPeriodAwards = "epic_period_rewards";
        public static readonly string AlliancesJoined = "alliances_joined";
        
        public Counter(CounterMold counterData) : base(counterData.type, counterData.subtype)
        {
            this.Name = counterData.name;
            this.Quantity = counterData.quantity;
        }

        public String Name { get; set; }
        public long Quantity { get; set; }

        public event EventHandler OnCounterAdjustEvent;

        /// <summary>
        /// Returns null when no mold exists for the subtype.
        /// </summary>
        public static Counter CreateCounter(string subtype)
        {
            CounterMold mold = MoldManager.Get().GetMold<CounterMold>(subtype);

            if (mold == null)
            {
                return null;
            }

            return new Counter(mold);
        }

        /// <summary>
        /// Mutates and returns the same instance, so counter++ and ++counter both leave the object
        /// incremented. A null counter stays null and raises no events.
        /// </summary>
        public static Counter operator ++(Counter counter)
        {
            if (counter == null)
            {
                return null;
            }

            long oldValue = counter.Quantity;
            counter.Quantity++;
            MessageQueue.Invoke(counter.OnCounterAdjustEvent, counter);
            PlayerController.FireCounterUpdateEvent(new CounterEventArgs(CounterEventType.Updated, counter, oldValue));

            return counter;
        }

        public void Add(long quantity)
        {
            long oldValue = this.Quantity;
            this.Quantity += quantity;
            MessageQueue.Invoke(this.OnCounterAdjustEvent, this);
            PlayerController.FireCounterUpdateEvent(new CounterEventArgs(CounterEventType.Updated, this, oldValue));
        }

        public string GetName()
        {
            return this.Name;
        }
        /// <summary>
        /// Sets the count to 0 and reports the prior value as the old value, for example 7 before a
        /// reset.
        /// </summary>
        public void Reset()
        {
            long oldValue = this.Quantity;
            this.Quantity = 0;
            MessageQueue.Invoke(this.OnCounterAdjustEvent, this);
            PlayerController.FireCounterUpdateEvent(new CounterEventArgs(CounterEventType.Updated, this, oldValue));
        }
    }
}
