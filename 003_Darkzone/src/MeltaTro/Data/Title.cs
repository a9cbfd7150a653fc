/*
 * Holds a granted title with its name, the granting alliance and player ids, the grant time and a
 * list of stats, all copied from a TitleMold. GetStat and GetName serve the stat-container and
 * nameable interfaces; GetStat looks a stat up by subtype in the copied list.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
	public class Title : GameData, IStatContainer, INameable
	{
		public List<Stat> stats;

		public Title( string type, string subtype ) : base(type, subtype)
		{
			stats = new List<Stat>();
		}
		public Title( TitleMold mold ) : this(mold.type, mold.subtype)
		{
			Name = mold.name;
			GrantedByAlliance = mold.granted_by_alliance;
			GrantedByPlayer = mold.granted_by_player;
			GrantedTime = mold.granted_ts;

			CopyArrayToList<StatMold, Stat>( mold.stats, stats );
		}
        
		public string Name
		{
			get;
			set;
		}

		public long GrantedByAlliance
		{
			get;
			set;
		}

		public long GrantedByPlayer
		{
			get;
			set;
		}

		/// <summary>
		/// Record The Time
		/// </summary>
		public long GrantedTime
		{
			get;
			set;
		}

		#region Cast

		/// <summary>
		/// A null mold yields null instead of a Title.
		/// </summary>
		public static explicit operator Title( TitleMold mold )
		{
			if (mold == null)
			{
				return null;
			}

			return new Title( mold );
		}
		#endregion // Cast

		public Stat GetStat( string subtype )
		{
			return stats.Get( subtype );
		}

		public string GetName()
		{
			return Name;
		}
	}
}
