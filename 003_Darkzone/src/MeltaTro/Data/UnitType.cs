/*
 * Describes a category of unit: its display name and the lists of target types it has a bonus
 * against or a weakness to. All of these values are copied from a UnitTypeMold.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class UnitType : GameData
	{
		public List<TargetUnitType> bonus;
		public List<TargetUnitType> weakness;
		
		public UnitType(string type, string subtype) : base(type, subtype)
		{
			bonus = new List<TargetUnitType>();
			weakness = new List<TargetUnitType>();
		}

        public UnitType(UnitTypeMold mold) : this(mold.type, mold.subtype)
		{
			Name = mold.name;
            CopyArrayToList(mold.bonus, bonus);
            CopyArrayToList(mold.weakness, weakness);
		}

		public string Name
        {
            get; set;
        }

		public static explicit operator UnitType(UnitTypeMold mold)
		{
            if (mold == null)
            {
                return null;
            }
            return new UnitType(mold);
		}
		
		public static UnitType Create(string unitTypeSubtype)
		{
			// The mold is looked up by subtype alone, and the UnitType is built directly from it.
			UnitTypeMold mold = MoldManager.Get().GetMold<UnitTypeMold>(unitTypeSubtype);
			UnitType unitType = new UnitType(mold);
			return unitType;
		}
	}
}
