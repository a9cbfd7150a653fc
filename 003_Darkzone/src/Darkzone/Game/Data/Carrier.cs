/*
 * Holds a carrier's identity, level and per-level data built from a JSON mold, and answers level,
 * stat and power queries by using the current Level as an index into the levels list. Because
 * Level doubles as that index, GetCurrentLevel, GetStat and GetCurrentPower fall back to null or 0
 * once Level lies outside 0 to Count-1. LevelUp increments Level and then fires an
 * upgrade-completed carrier event through PlayerController. The upgrade-timer members return fixed
 * values and keep no timer state.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Log;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
	public class Carrier : GameData, IUpgradeable, IPowerContributor, IStatContainer
	{
		public string Name { get; set; }				
		public long Id { get; set; }					
		public int Level { get; set; }					

        /// <summary>
        /// Setting Mold re-derives Name, Type and Subtype and rebuilds levels from the new mold. Id
        /// and Level are left as they were, unlike the mold constructor, which copies both.
        /// </summary>
        public Json.CarrierMold Mold
        {
            get { return mold; }
            set
            {
                mold = value;
                Name = value.name;
                Type = value.type;
                Subtype = value.subtype;
                levels.Clear();
                CopyArrayToList(value.levels, levels);
            }
        }

        public List<CarrierLevel> levels;				
		
		private Json.CarrierMold mold;
        private bool busy;

		public Carrier(string type, string subtype) : base(type, subtype)
		{
			levels = new List<CarrierLevel>();
		}

		/// <summary>
		/// The chained constructor creates the empty levels list before CopyArrayToList fills it.
		/// </summary>
		public Carrier(Json.CarrierMold mold) : this(mold.type, mold.subtype)
		{
            this.mold = mold;
			Name = mold.name;
			Id = mold.id;
			Level = mold.level;

			CopyArrayToList(mold.levels, levels);
		}

		#region ILevel

		public int GetLevel()
		{
			return Level;
		}

		public void SetLevel(int level)
		{
			Level = level;
		}

		/// <summary>
		/// Level indices start at 0, so three entries give a max level of 2, and an empty list
		/// gives -1.
		/// </summary>
		public int GetMaxLevel()
		{
			return levels.Count - 1;
		}

		/// <summary>
		/// An out-of-range index returns null rather than throwing, which is how GetNextLevel
		/// yields null at the max level.
		/// </summary>
		public ILevel GetLevelAt(int index)
		{
			if (index < 0 || index >= levels.Count)
			{
				return null;
			}

			return levels[index];
		}

		public ILevel GetCurrentLevel()
		{
			return GetLevelAt(Level);
		}

		public ILevel GetNextLevel()
		{
			return GetLevelAt(Level + 1);
		}

		public void LevelUp()
		{
			Level++;

			//Fire Carrier Event
			PlayerController.FireCarrierEvent(new CarrierEventArgs(this, CarrierEventType.UpgradeCompleted));
		}

		#endregion

		#region IUpgradeable

		public bool IsUpgrading()
		{
			return false;
		}

		public long GetUpgradeTimeRemaining()
		{
			return 0;
		}

		public UpgradeTimer GetUpgradeTimer()
		{
            return null;
		}

		public void SetUpgradeTimer(UpgradeTimer timer)
		{
            
		}

		public UpgradeType GetUpgradeType()
		{
			return UpgradeType.Carrier;
		}

        public CarrierType GetCarrierType()
        {
            return EnumUtils.GetCarrierType(Subtype);
        }

		#endregion

		#region IStatContainer

		/// <summary>
		/// Returns null when the current level index is out of range.
		/// </summary>
		public Stat GetStat(string subtype)
		{
			ILevel level = GetCurrentLevel();
			return level != null ? level.GetStats().Get(subtype) : null;
		}

		#endregion

		public void GrantReward(IUpgradeLevel upgradeLevel)
		{
		}

		public string GetName()
		{
			return Name;
		}

		public bool IsBusy()
		{
			return busy;
		}

		public void SetBusy(bool busy)
		{
			this.busy = busy;
		}

        public override string ToString()
        {
            return "Carrier [Name:" + Name + ", Id:" + Id + ", Level:" + Level + ", Subtype:" + Subtype + "]";
        }

        /// <summary>
        /// With three entries, Level 2 returns levels[2].Power, while Level 3 returns 0.
        /// </summary>
        public long GetCurrentPower()
        {
            CarrierLevel level = (CarrierLevel)GetLevelAt(Level);
            return level != null ? level.Power : 0;
        }
    }
}
