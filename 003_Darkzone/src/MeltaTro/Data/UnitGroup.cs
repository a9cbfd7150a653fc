/*
 * Holds a list of units together with an owner, an origin city uid, and a network owner name and
 * icon. It is built either from a UnitGroupMold or empty. AddUnit merges incoming units into the
 * list by subtype, GetUnitCount totals their quantities, and GetCurrentPower delegates to the unit
 * list.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    /// <summary>
    /// A group of units that represent a zero or more units.
    /// </summary>
    public class UnitGroup : GameData, IPowerContributor
    {
        public List<Unit> units;
        public long CityOriginUid { get; set; }
        public long Owner { get; set; }
        private string _owner_name;
        /// <summary>
        /// Read-only view of a value first taken from the mold and afterwards changed only through
        /// SetOwnerName. The icon works the same way through SetOwnerIcon.
        /// </summary>
        public string NetworkOwnerName { get { return _owner_name; } }
        private int _owner_icon;
        public int NetworkOwnerIcon { get { return _owner_icon; } }

        public UnitGroup() : this("unit_group", "unit_group") {}
    
        public UnitGroup( string type, string subtype ) : base( type, subtype )
        {
            units = new List<Unit>();
        }
        public UnitGroup(UnitGroupMold mold) : this( mold.type, mold.subtype )
        {
            CityOriginUid = mold.origin_uid;
            Owner = mold.owner;
            CopyArrayToList<UnitMold, Unit>( mold.units, units );
            _owner_name = mold._owner_name;
            _owner_icon = mold._owner_icon;
        }

        public static explicit operator UnitGroup(UnitGroupMold mold)
        {
            if (mold == null)
            {
                return null;
            }

            return new UnitGroup(mold);
        }

        public void SetOwnerName (string ownerName)
        {
            _owner_name = ownerName;
        }

        public void SetOwnerIcon (int ownerIcon)
        {
            _owner_icon = ownerIcon;
        }

        public long GetCurrentPower()
        {
            return units.GetCurrentPower();
        }
        
        public long GetUnitCount()
        {
            int unitCount = units.Count;
            // Totals are kept in a long: quantities 3, 0 and 12 give 15, and an empty list gives
            // 0.
            long totalTroops = 0;
            for ( int i = 0; i < unitCount; ++i)
            {
                Unit unit = units[i];
                totalTroops += unit.Quantity;
            }
            return totalTroops;
        }
        
        public void AddUnit( Unit unit )
        {
            // Only the subtype is passed to units.Get, so an existing entry of that subtype
            // absorbs the quantity whatever the incoming owner is. For example, 5 held plus 3
            // added makes 8 and no new entry.
            Unit curUnit = units.Get( unit.Subtype );
            if ( curUnit != null )
            {
                curUnit.Quantity += unit.Quantity;
            }
            else
            {
                // The argument itself is not stored. The list receives the result of Unit.Create
                // with the argument's subtype, owner and quantity, and its icon and name are then
                // set.
                Unit addition = Unit.Create( unit.Subtype, unit.Owner, unit.Quantity );
                addition.NetworkOwnerIcon = unit.NetworkOwnerIcon;
                addition.NetworkOwnerName = unit.NetworkOwnerName;
                units.Add( addition );
            }
        }
    }
}
