/*
 * Keeps a named, persistent tally loaded from a CounterMold. Each mutation (the ++ operator, Add,
 * Reset) changes Quantity and then announces the change twice. It queues OnCounterAdjustEvent on
 * MessageQueue with the counter as sender. It also fires a PlayerEvents counter update that
 * carries the value from before the change.
 */
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using System;

namespace MeltaTro.Data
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
		
		public string Name { get; set; }
		public long Quantity { get; set; }

		public static explicit operator Counter(CounterMold mold)
		{
			if (mold == null) return null;

			return new Counter(mold);
		}

		/// <summary>
		/// Returns null when no mold exists for the subtype, so callers must handle a missing
		/// counter.
		/// </summary>
		public static Counter CreateCounter(string subtype) {

			CounterMold mold = MoldManager.Get().GetMold<CounterMold>(subtype);
			if (mold == null) return null;

			var counter = new Counter(mold);

			return counter;
		}

		/// <summary>
		/// Mutates and returns the same instance, so both x++ and ++x leave that one object
		/// incremented. A null counter stays null and raises no events.
		/// </summary>
		public static Counter operator++(Counter counter)
		{
			if (counter == null) return null;

			// The prior value is captured before the increment so listeners can compute the delta.
			long oldValue = counter.Quantity;

			counter.Quantity++;
			MessageQueue.Invoke(counter.OnCounterAdjustEvent, counter);
			PlayerEvents.FireCounterUpdateEvent(new CounterEventArgs(CounterEventType.Updated, counter, oldValue));
			return counter;
		}

		/// <summary>
		/// No range check, so a negative quantity lowers the count, e.g. 4 with Add(-3) gives 1.
		/// The event reports oldValue 4.
		/// </summary>
		public void Add(long quantity)
		{
			long oldValue = Quantity;
			Quantity += quantity;
			MessageQueue.Invoke(this.OnCounterAdjustEvent, this);
			PlayerEvents.FireCounterUpdateEvent(new CounterEventArgs(CounterEventType.Updated, this, oldValue));
		}

		public string GetName()
		{
			return Name;
		}

		/// <summary>
		/// Zeroes the count but still raises both events, with the previous value as oldValue.
		/// </summary>
		public void Reset()
		{
			long oldValue = Quantity;
			Quantity = 0;
			MessageQueue.Invoke(this.OnCounterAdjustEvent, this);
			PlayerEvents.FireCounterUpdateEvent(new CounterEventArgs(CounterEventType.Updated, this, oldValue));
		}

		public event EventHandler OnCounterAdjustEvent;
	}

}
