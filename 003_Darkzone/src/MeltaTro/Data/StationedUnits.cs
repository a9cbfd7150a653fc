/*
 * Represents a group of units a player has stationed at map coordinates X and Y. It holds the
 * owner's uid, display name and icon, and is built either from a network mold or from one of the
 * Create overloads. Its power is the combined power of its units.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
	/// <summary>
	/// Data that represents a player's stationed units.
	/// </summary>
	public class StationedUnits : GameData, IPowerContributor
	{
		public List<Unit> units;
		private string _playerName;
		private int _playerIcon;

		public StationedUnits(string type, string subtype) : base(type, subtype)
		{
			units = new List<Unit>();
		}
		
		public StationedUnits(StationedUnitsMold mold) : this(mold.type, mold.subtype)
		{
			X = mold.x;
			Y = mold.y;
			PlayerUid = mold.player;
			// The name is passed through Player.GetDisplayName once here. GetDisplayName below
			// passes it through again.
			_playerName = Player.GetDisplayName(mold._player_name);
			_playerIcon = mold._player_icon;
			CopyArrayToList(mold.units, units);
		}

		public int X
		{
			get; set;
		}
		
		public int Y
		{
			get; set;
		}
		
		public long PlayerUid
		{
			get; set;
		}
		
		public string NetworkPlayerName
		{
			get { return _playerName; }
		}
		
		public int NetworkPlayerIcon
		{
			get { return _playerIcon; }
		}

		public static explicit operator StationedUnits(StationedUnitsMold mold)
		{
			if (mold == null)
			{
				return null;
			}
			return new StationedUnits(mold);
		}
		
		public static StationedUnits Create(int x, int y, long ownerUid, string playerName, List<Unit> units)
		{
			StationedUnits stationedUnits = new StationedUnits("stationed_units", "stationed_units");
			stationedUnits.X = x;
			stationedUnits.Y = y;
			stationedUnits.PlayerUid = ownerUid;
            stationedUnits._playerName = Player.GetDisplayName(playerName);
			// The caller's unit objects are added to this group's own list, not shared as the same
			// list.
			stationedUnits.units.AddRange(units);
			return stationedUnits;
		}

		/// <summary>
		/// Matches the overload above but also sets the icon, which the other overload leaves at 0.
		/// </summary>
		public static StationedUnits Create(int x, int y, long ownerUid, string playerName, int playerIconId, List<Unit> units)
		{
			StationedUnits stationedUnits = new StationedUnits("stationed_units", "stationed_units");
			stationedUnits.X = x;
			stationedUnits.Y = y;
			stationedUnits.PlayerUid = ownerUid;
			stationedUnits._playerName = Player.GetDisplayName(playerName);
			stationedUnits._playerIcon = playerIconId;
			stationedUnits.units.AddRange(units);
			return stationedUnits;
		}
		
		public long GetCurrentPower()
		{
			return units.GetCurrentPower();
		}
		
		public string GetDisplayName()
		{
			// Falls back to the owner's uid as text when no name was set.
			return Player.GetDisplayName(NetworkPlayerName != null ? NetworkPlayerName : PlayerUid.ToString());
		}
	}
}
