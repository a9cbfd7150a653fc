/*
 * Represents the units rallied at map tile (X, Y) for a player, stored as one unit group per owner
 * copied from the mold. Owner lookups scan the groups in order, and power is passed on to the
 * GetCurrentPower extension over the group list.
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
    public class RalliedUnits : GameData, IPowerContributor
    {
        /// <summary>
        /// Allocates unitGroups, so the mold constructor's copy and the lookups always have a list
        /// to work on.
        /// </summary>
        public RalliedUnits(string type, string subtype) : base(type, subtype) 
        {
            this.unitGroups = new List<UnitGroup>();
        }

        public RalliedUnits(RalliedUnitsMold mold) : this(mold.type, mold.subtype)
        {
            this.X = mold.x;
            this.Y = mold.y;
            this.Player = mold.player;

            CopyArrayToList(mold.unit_groups, this.unitGroups);
        }

        public int X { get; set; }
        public int Y { get; set; }

        public long Player { get; set; }

        public List<UnitGroup> unitGroups;

        public bool HasUnitGroupFor(long playerUid)
        {
            return (GetUnitGroup(playerUid) != null);
        }

        public UnitGroup GetUnitGroup(long ownerUid)
        {
            // Returns the first group whose Owner matches, or null when the list is null or no
            // group matches; HasUnitGroupFor is simply this test.
            if (this.unitGroups == null)
            {
                return null;
            }
            for (int index = 0; index < this.unitGroups.Count; index++)
            {
                UnitGroup unitGroup = this.unitGroups[index];
                if (unitGroup.Owner == ownerUid)
                {
                    return unitGroup;
                }
            }
            return null;
        }
        
        public long GetCurrentPower()
        {
            return unitGroups.GetCurrentPower<UnitGroup>();
        }
    }
}
