/*
 * Converts an OverwriteMold into game data carrying its uid, realm, name and tag, plus lists of
 * active periods, target locations and target sales. GetName exposes the name for INameable. The
 * (type, subtype) constructor creates the three lists before the mold constructor fills them, so
 * they exist even when no mold is used.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class Overwrite : GameData, INameable
    {
        public long UniqueId { get; set; }
        public long Realm { get; set; }
        public List<ActivePeriod> activePeriods;
        public string Name { get; set; }
        public string Tag { get; set; }
        public List<TargetLocation> targetLocations;
        public List<TargetSale> targetSales;

        public Overwrite(string type, string subtype) : base(type, subtype)
        {
            activePeriods = new List<ActivePeriod>();
            targetLocations = new List<TargetLocation>();
            targetSales = new List<TargetSale>();
        }

        public Overwrite(OverwriteMold mold) : this(mold.type, mold.subtype)
        {
            UniqueId = mold.uid;
            Realm = mold.realm;
            Name = mold.name;
            Tag = mold.tag;

            CopyArrayToList<ActivePeriodMold, ActivePeriod>( mold.active_periods, activePeriods );
            CopyArrayToList<TargetLocationMold, TargetLocation>( mold.target_locations, targetLocations );
            CopyArrayToList<TargetSaleMold, TargetSale>( mold.target_sales, targetSales );
        }

        /// <summary>
        /// A null mold yields null here rather than reaching the constructor's read of mold.type.
        /// </summary>
        public static explicit operator Overwrite(OverwriteMold mold)
        {
            if (mold == null)
            {
                return null;
            }

            return new Overwrite(mold);
        }

        public string GetName()
        {
            return Name;
        }
    }
}
