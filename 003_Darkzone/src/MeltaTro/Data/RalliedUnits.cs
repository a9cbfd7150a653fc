/*
 * Holds the units rallied at one map position for a player, split into unit groups converted from
 * the mold's unit_groups array. Group lookups match on owner uid, and power is delegated to the
 * GetCurrentPower extension on the group list.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class RalliedUnits : GameData, IPowerContributor
    {
        /// <summary>
        /// The unit group that these units belong to. This allows
        /// us to show a separate rally card for each group.
        /// </summary>
        public List<UnitGroup> unitGroups;

        public int X { get; set; }
        public int Y { get; set; }
        public long Player { get; set; }
    
        public RalliedUnits(string type, string subtype) : base(type, subtype)
        {
            unitGroups = new List<UnitGroup>();
        }
    
        public RalliedUnits( RalliedUnitsMold mold ) : this( mold.type, mold.subtype )
        {
            X = mold.x;
            Y = mold.y;
            Player = mold.player;
        
            CopyArrayToList<UnitGroupMold, UnitGroup>(mold.unit_groups, unitGroups);
        }

        public static explicit operator RalliedUnits(RalliedUnitsMold mold)
        {
            if (mold == null)
            {
                return null;
            }

            return new RalliedUnits(mold);
        }

        public bool HasUnitGroupFor( long playerUid )
        {
            // True exactly when GetUnitGroup finds a group for that owner.
            return GetUnitGroup( playerUid ) != null;
        }

        public UnitGroup GetUnitGroup( long ownerUid )
        {
            // unitGroups is a public field that can be set to null, and that case yields no group
            // instead of throwing.
            if ( unitGroups == null )
            {
                return null;
            }
        
            // Returns the first group whose Owner matches, so a later group with the same owner is
            // never returned.
            for ( int i = 0; i < unitGroups.Count; i++ )
            {
                UnitGroup unitGroup = unitGroups[i];
                if ( unitGroup.Owner == ownerUid )
                {
                    return unitGroup;
                }
            }
            return null;
        }

        public long GetCurrentPower()
        {
            return unitGroups.GetCurrentPower();
        }
    }
}
