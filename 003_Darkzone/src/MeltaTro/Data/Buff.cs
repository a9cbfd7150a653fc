/*
 * Holds a timed stat bonus: a Value, a Modifier, a source code and an expiry in server seconds.
 * Molds supply the initial values, and CreateBuff overrides them with call arguments. StartTimer
 * sets up a GenericTimer only while the buff is active. When that timer fires, the handler removes
 * the buff from the current player's BuffManager, but only if the buff has expired and a buff with
 * its subtype is still there.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientFramework.Time;

namespace MeltaTro.Data
{
	public class Buff : GameData
	{
		public Buff(BuffMold buff) : base(buff.type, buff.subtype)
		{
			this.Value = buff.value;
			this.Modifier = buff.modifier;
			this.Source = buff.source;
			this.Duration = buff.duration;
			this.ExpireTime = buff.expire_ts;

			StartTimer();
		}

		/// <summary>
		/// Bare buff of type "buff". It starts no timer and leaves all values at their defaults.
		/// </summary>
		public Buff(string subtype) : base("buff", subtype)
		{
		}

		public long Value { get; set; }
		public double Modifier { get; set; }
		public int Source { get; set; }
		public int Duration { get; set; }
		public long ExpireTime { get; set; }

		public static explicit operator Buff(BuffMold mold)
		{
			if (mold == null) return null;

			return new Buff(mold);
		}

		public static Buff CreateBuff(string subtype, BuffSourceType sourceType, long value, double modifier, int duration)
		{
			// With no mold, the buff falls back to the bare subtype-only constructor. Either way,
			// the arguments below overwrite the value fields.
			BuffMold mold = MoldManager.Get().GetMold<BuffMold>(subtype);
			Buff buff = null;

			if (mold == null)
			{
				buff = new Buff(subtype);
			}
			else
			{
				buff = new Buff(mold);
			}

			buff.Source = (int)sourceType;
			buff.Value = value;
			buff.Modifier = modifier;
			buff.Duration = duration;
			// Expiry is counted from the current server time, e.g. now 1000 with duration 60 gives
			// 1060.
			buff.ExpireTime = TimerManager.GetServerTimeSeconds() + duration;

			return buff;
		}

		public void ExtendDuration(int extraDuration)
		{
			// Moves the expiry and the duration by the same amount, e.g. expiry 1060 plus 30 gives
			// 1090, then starts a timer for the new expiry.
			this.ExpireTime += extraDuration;
			this.Duration += extraDuration;

			StartTimer();
		}

		public void StartTimer()
		{
			if (IsActive())
			{
				// The timer length is the time left, e.g. expiry 1060 at server time 1000 gives
				// 60.
				GenericTimer timer = new GenericTimer(ExpireTime, ExpireTime - TimerManager.GetServerTimeSeconds());
				timer.TimerCompleted += OnTimerExpired;
			}
		}

		public void OnTimerExpired(object sender, System.EventArgs e)
		{
			// Both conditions are rechecked when the timer fires, so a buff whose expiry was
			// extended after its timer started stays in place.
			if (IsExpired() && IsInBuffManager())
			{
				Player.GetCurrentPlayer().BuffManager.RemoveBuff(this);
			}
		}

		public bool IsActive()
		{
			// Strictly greater, so at the exact expiry second the buff already counts as expired.
			return ExpireTime > TimerManager.GetServerTimeSeconds();
		}

		public bool IsExpired()
		{
			return !IsActive();
		}

		public bool IsInBuffManager()
		{
			Player player = Player.GetCurrentPlayer();
			// Looks up by subtype only, so any buff with the same subtype counts as present.
			return player.GetBuffManager().GetBuff(subtype) != null;
		}
	}
}
