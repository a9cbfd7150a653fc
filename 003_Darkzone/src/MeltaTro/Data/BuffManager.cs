/*
 * Keeps the player's list of buffs. It loads buffs from molds, drops expired ones, and sums
 * matching buffs into stats. An incoming buff that duplicates an active one stacks its duration
 * onto that buff instead of adding a second entry. Every add, extension or removal raises
 * BuffEvent through MessageQueue, with the affected buff as the sender.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
	public class BuffManager
	{
		public event EventHandler BuffEvent;
		protected List<Buff> buffs;

		public BuffManager()
		{
			this.buffs = new List<Buff>();
		}

		public void AddBuffs(BuffMold[] buffs)
		{
			GameData.CopyArrayToList(buffs, this.buffs);
			// Expired molds are dropped right after copying, so the list starts with only active
			// buffs.
			PurgeInactiveBuffs();
		}

		public Buff GetBuff(string subtype)
		{
			return buffs.Get(subtype);
		}

		public List<Buff> GetBuffs()
		{
			// Returns the live list, so changes made by the caller change the manager's state.
			return buffs;
		}

		public void PurgeInactiveBuffs()
		{
			// Walks backwards so that RemoveAt does not shift entries that have not been checked
			// yet.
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
		/// Sums every buff whose subtype equals the stat's subtype, whatever its expiry, e.g. stat
		/// value 100 with buffs of 5 and 10 gives 115.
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

		public Buff GetMatchingBuff(Buff match)
		{
			for (int i = 0; i < buffs.Count; i++)
			{
				Buff buff = buffs[i];
				// A buff matches only if its subtype, source, value and modifier are all equal and
				// it is still active. The modifier uses exact double equality.
				if (buff.Subtype.Equals(match.Subtype) && buff.Source == match.Source && buff.Value == match.Value && buff.Modifier == match.Modifier && buff.IsActive()) {
					return buff;
				}
			}
			return null;
		}

		public void AddBuff(Buff buff)
		{
			Buff matchingBuff = GetMatchingBuff(buff);
			if (matchingBuff == null)
			{
				// The stored buff is a fresh one from CreateBuff, so its expiry is the current
				// time plus Duration. The instance passed in is never kept.
				Buff newBuff = Buff.CreateBuff(buff.Subtype, (BuffSourceType)buff.Source, buff.Value, buff.Modifier, buff.Duration);
				buffs.Add(newBuff);
				BuffEventArgs eventArgs = new BuffEventArgs(newBuff, BuffEventType.Add);
				FireBuffEvent(eventArgs);
			}
			else
			{
				// Stacking adds the incoming duration to the existing expiry and starts a timer for
				// the new expiry.
				matchingBuff.ExtendDuration(buff.Duration);
				BuffEventArgs eventArgs = new BuffEventArgs(matchingBuff, BuffEventType.AddDuration);
				FireBuffEvent(eventArgs);
			}
		}

		public void RemoveBuff(Buff buff)
		{
			// Removes the first buff with the same subtype, whatever its values. The event carries
			// the instance passed in.
			int buffIndex = buffs.FindIndex((b) => { return b.Subtype.Equals(buff.Subtype); });
			if (buffIndex == -1)
			{
				LogUtils.LogWarning("Trying the remove a buff that isn't in the manager");
				return;
			}

			buffs.RemoveAt(buffIndex);
			BuffEventArgs eventArgs = new BuffEventArgs(buff, BuffEventType.Remove);
			FireBuffEvent(eventArgs);
		}

		public void FireBuffEvent(BuffEventArgs eventArgs)
		{
			// The buff is the sender, so handlers can read it without unpacking the args.
			MessageQueue.Invoke(BuffEvent, eventArgs.Buff, eventArgs);
		}
	}
}
