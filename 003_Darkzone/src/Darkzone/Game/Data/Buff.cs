/*
 * Represents a timed stat bonus held by the current player's BuffManager, built either from a
 * server mold or from a bare subtype through CreateBuff. Expiry is an absolute server time in
 * seconds. StartTimer turns the gap to that time into a GenericTimer whose completion calls
 * OnTimerExpired, which asks the current player's BuffManager to remove the buff once it has
 * really expired. ExtendDuration pushes the expiry later and starts another timer.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.Data
{
    public class Buff: GameData
    {
        public Buff(BuffMold buff) : base(buff.type, buff.subtype) {
            this.Value = buff.value;
            this.Modifier = buff.modifier;
            this.Source = buff.source;
            this.Duration = buff.duration;
            this.ExpireTime = buff.expire_ts;

            this.StartTimer();
        }
        
        public Buff(string subtype) : base("buff", subtype) {}
        public long Value { get; set; }
        public float Modifier { get; set; }
        public int Source { get; set; }
        public int Duration { get; set; }
        public long ExpireTime { get; set; }

        /// <summary>
        /// Looks up a mold for the subtype and falls back to a bare buff when none exists, then
        /// overwrites the mold's values with the arguments. Expiry is counted from now, so duration
        /// 300 at server time 1000 gives ExpireTime 1300.
        /// </summary>
        public static Buff CreateBuff(string subtype, BuffSourceType sourceType, long value, float modifier, int duration)
        {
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
            buff.ExpireTime = TimerManager.GetServerTimeSeconds() + duration;
            buff.StartTimer();
            return buff;
        }

        public void ExtendDuration(int extraDuration)
        {
            this.ExpireTime += extraDuration;
            this.Duration += extraDuration;
            this.StartTimer();
        }

        /// <summary>
        /// Does nothing once the expiry has passed. For example, ExpireTime 1300 at server time
        /// 1240 gives a 60-second timer.
        /// </summary>
        public void StartTimer()
        {
            if (this.IsActive())
            {
                GenericTimer timer = new GenericTimer(this.ExpireTime, this.ExpireTime - TimerManager.GetServerTimeSeconds());
                timer.TimerCompleted += this.OnTimerExpired;
            }
        }

        /// <summary>
        /// A timer started before an extension can still complete while the buff is active, and the
        /// IsExpired check leaves the buff in place then.
        /// </summary>
        public void OnTimerExpired(object sender, EventArgs e)
        {
            if (this.IsExpired() && this.IsInBuffManager())
            {
                Player.GetCurrentPlayer().BuffManager.RemoveBuff(this);
            }
        }

        public bool IsActive()
        {
            return this.ExpireTime > TimerManager.GetServerTimeSeconds();
        }

        public bool IsExpired()
        {
            return !this.IsActive();
        }

        public bool IsInBuffManager()
        {
            return Player.GetCurrentPlayer().GetBuffManager().GetBuff(this.subtype) != null;
        }
    }
}
