/*
 * Holds one owner's group of units together with the origin city uid, owner uid and network owner
 * name and icon. Power is passed on to the units list extension, and GetUnitCount sums quantities.
 * AddUnit merges by subtype: it raises the quantity of an existing entry or appends a newly
 * created Unit built from the argument's fields.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Inventory.Config;
using Inventory = BelsaNex.ClientUnity.Inventory.Inventory;
using BelsaNex.ClientUnity.Utility;

namespace Darkzone.Game.Data
{
    public class UnitGroup : GameData, IPowerContributor
    {
        /// <summary>
        /// The parameterless form uses "unit_group" as both type and subtype.
        /// </summary>
        public UnitGroup() : this("unit_group", "unit_group") { }

        public UnitGroup(string type, string subtype) : base(type, subtype) 
        {
            this.units = new List<Unit>();
        }

        public UnitGroup(UnitGroupMold mold) : this(mold.type, mold.subtype)
        {
            this.CityOriginUid = mold.origin_uid;
            this.Owner = mold.owner;

            CopyArrayToList(mold.units, this.units);
            // Name and icon are read-only through their properties; after construction, only
            // SetOwnerName and SetOwnerIcon change them.
            this._owner_name = mold._owner_name;
            this._owner_icon = mold._owner_icon;
        }

        public long CityOriginUid { get; set; }
        public long Owner { get; set; }
        public string NetworkOwnerName
        {
            get { return _owner_name; }
        }
        public int NetworkOwnerIcon
        {
            get { return _owner_icon; }
        }

        private string _owner_name;
        private int _owner_icon;

        public void SetOwnerName(string ownerName)
        {
            this._owner_name = ownerName;
        }

        public void SetOwnerIcon(int ownerIcon)
        {
            this._owner_icon = ownerIcon;
        }
        
        public List<Unit> units;

        public long GetCurrentPower()
        {
            return this.units.GetCurrentPower();
        }

        public long GetUnitCount()
        {
            int size = this.units.Count;
            // Sums into a long, so three units of 100 give 300 and an empty group gives 0.
            long count = 0;
            for (int index = 0; index < size; index++)
            {
                Unit unit = this.units[index];
                count += unit.Quantity;
            }
            return count;
        }

        public void AddUnit(Unit unit)
        {
            // Matches by Subtype; on a match only the quantity is added, for example 50 plus 20
            // gives 70, and the argument's owner, name and icon are ignored.
            Unit unitOriginal = this.units.Get(unit.Subtype);
            if (unitOriginal != null)
            {
                unitOriginal.Quantity += unit.Quantity;
            }
            else
            {
                // A new Unit is created and given the argument's icon and name, so the argument
                // object itself is never stored in the list.
                Unit instantiatedUnit = Unit.Create(unit.Subtype, unit.Owner, unit.Quantity);
                instantiatedUnit.NetworkOwnerIcon = unit.NetworkOwnerIcon;
                instantiatedUnit.NetworkOwnerName = unit.NetworkOwnerName;
                units.Add(instantiatedUnit);
            }
        }
    }
}
