/*
 * Keeps the current player's list of buffs and fills it from server molds. It merges newly granted
 * buffs with identical active ones and folds buff values into stats. Additions, extensions and
 * removals are announced through BuffEvent, queued on MessageQueue with the affected buff as
 * sender. Buff instances call RemoveBuff on themselves when their timers find them expired.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using System;
using System.Collections.Generic;

namespace Darkzone.Game.Data
{
    public class BuffManager
    {
        protected List<Buff> buffs;

        public BuffManager()
        {
            buffs = new List<Buff>();
        }

        public event EventHandler BuffEvent;
        
        public void AddBuffs(BuffMold[] buffs)
        {
            // Drops any copied buff that is already past its expiry, so only live buffs remain
            // after a load.
            GameData.CopyArrayToList(buffs, this.buffs);
            this.PurgeInactiveBuffs();
        }
        
        public Buff GetBuff(string subtype)
        {
            return this.buffs.Get(subtype);
        }
        
        public List<Buff> GetBuffs()
        {
            return this.buffs;
        }

        public void PurgeInactiveBuffs()
        {
            // Walks backward so that RemoveAt does not shift an unvisited entry into the current
            // index.
            for (int i = buffs.Count - 1; i >= 0; i--)
            {
                Buff buff = buffs[i];
                if (!buff.IsActive())
                {
                    buffs.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Adds in every buff whose subtype equals the stat's subtype. A stat Value of 100 with
        /// buffs of 10 and 5 ends at 115, and modifiers sum the same way.
        /// </summary>
        public void ApplyRelativeBuffs(Stat stat)
        {
            for (int i = 0; i < buffs.Count; i++)
            {
                Buff buff = buffs[i];
                if (stat.Subtype.Equals(buff.Subtype))
                {
                    stat.Value += buff.Value;
                    stat.Modifier += buff.Modifier;
                }
            }
        }

        /// <summary>
        /// A match needs the same subtype, source, value and modifier and must still be active; the
        /// first such entry wins.
        /// </summary>
        public Buff GetMatchingBuff(Buff match)
        {
            for (int i = 0; i < buffs.Count; i++)
            {
                Buff buff = buffs[i];
                if (buff.Subtype.Equals(match.Subtype) && buff.Source == match.Source &&
                    buff.Value == match.Value && buff.Modifier == match.Modifier && buff.IsActive())
                {
                    return buff;
                }
            }
            return null;
        }

        public void AddBuff(Buff buff)
        {
            Buff matchingBuff = this.GetMatchingBuff(buff);
            if (matchingBuff == null)
            {
                // Stores a fresh buff made by CreateBuff rather than the argument, so its expiry
                // starts from now.
                matchingBuff = Buff.CreateBuff(buff.Subtype, (BuffSourceType)buff.Source, buff.Value, buff.Modifier, buff.Duration);
                buffs.Add(matchingBuff);
                BuffEventArgs eventArgs = new BuffEventArgs(matchingBuff, BuffEventType.Add);
                this.FireBuffEvent(eventArgs);
            }
            else
            {
                // ExtendDuration adds the duration to the expiry and starts a timer for the new
                // expiry.
                matchingBuff.ExtendDuration(buff.Duration);
                BuffEventArgs eventArgs = new BuffEventArgs(matchingBuff, BuffEventType.AddDuration);
                this.FireBuffEvent(eventArgs);
            }
        }

        public void RemoveBuff(Buff buff)
        {
            // Matches on subtype alone and removes the first such entry; the event carries the
            // buff passed in.
            int index = buffs.FindIndex(b => b.Subtype.Equals(buff.Subtype));

            if (index == -1)
            {
                LogUtils.LogWarning("Trying the remove a buff that isn't in the manager");
                return;
            }

            buffs.RemoveAt(index);
            BuffEventArgs eventArgs = new BuffEventArgs(buff, BuffEventType.Remove);
            this.FireBuffEvent(eventArgs);
        }
        
        public void FireBuffEvent(BuffEventArgs eventArgs)
        {
            MessageQueue.Invoke(this.BuffEvent, eventArgs.Buff, eventArgs);
        }
    }
}
