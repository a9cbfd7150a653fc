/*
 * Represents units stationed at a map position for one player, together with that player's name
 * and icon. It is built either from a mold or through the Create factories, and each of those
 * passes the name through Player.GetDisplayName before storing it. Power is taken live from the
 * units list. GetDisplayName falls back to the player id as text when no name is stored.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data.Interfaces;


namespace Darkzone.Game.Data
{
    public class StationedUnits : GameData, IPowerContributor
    {
        #region Local Variables
        /// <summary>
        /// Public and mutable. GetCurrentPower reads it each time, so changes show up in the power
        /// total at once.
        /// </summary>
        public List<Unit> units;

        private string _playerName;

        /// <summary>
        /// Stays 0 unless a mold or the second Create overload supplies an icon.
        /// </summary>
        private int _playerIcon;
        #endregion

        #region Constructors
        public StationedUnits(string type, string subtype)
            : base(type, subtype)
        {
            units = new List<Unit>();
        }

        public StationedUnits(StationedUnitsMold mold)
            : this(mold.type, mold.subtype)
        {
            X = mold.x;
            Y = mold.y;
            PlayerUid = mold.player;
            _playerName = Player.GetDisplayName(mold._player_name);
            _playerIcon = mold._player_icon;

            CopyArrayToList(mold.units, units);
        }
        #endregion

        #region Properties
        public int X { get; set; }
        
        public int Y { get; set; }
        
        public long PlayerUid { get; set; }

        public string NetworkPlayerName
        {
            get
            {
                return _playerName;
            }
        }

        public int NetworkPlayerIcon
        {
            get
            {
                return _playerIcon;
            }
        }
        #endregion

        #region Navie Mold Factory
        /// <summary>
        /// This overload leaves the icon at 0. The units are copied into this object's own list, so
        /// later changes to the caller's list do not affect it, but the Unit objects themselves are
        /// shared.
        /// </summary>
        public static StationedUnits Create(int x, int y, long ownerUid, string playerName, List<Unit> units)
        {
            var stationedUnits = new StationedUnits("stationed_units", "stationed_units");
            stationedUnits.X = x;
            stationedUnits.Y = y;
            stationedUnits.PlayerUid = ownerUid;
            stationedUnits._playerName = Player.GetDisplayName(playerName);
            stationedUnits.units.AddRange(units);

            return stationedUnits;
        }

        public static StationedUnits Create(int x, int y, long ownerUid, string playerName, int playerIconId, List<Unit> units)
        {
            var stationedUnits = new StationedUnits("stationed_units", "stationed_units");
            stationedUnits.X = x;
            stationedUnits.Y = y;
            stationedUnits.PlayerUid = ownerUid;
            stationedUnits._playerName = Player.GetDisplayName(playerName);
            stationedUnits._playerIcon = playerIconId;
            stationedUnits.units.AddRange(units);

            return stationedUnits;
        }

        #endregion

        #region Instance Methods
        public long GetCurrentPower()
        {
            return units.GetCurrentPower();
        }

        /// <summary>
        /// When no name was set, as with the type and subtype constructor, the PlayerUid text is
        /// used instead.
        /// </summary>
        public string GetDisplayName()
        {
            return Player.GetDisplayName(NetworkPlayerName != null ? NetworkPlayerName : PlayerUid.ToString());
        }
        #endregion
    }
}
