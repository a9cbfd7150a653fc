/*
 * Holds a unit type's display name and its bonus and weakness lists of target unit types, copied
 * from a UnitTypeMold. Create looks up that mold by subtype through the mold manager. Built from
 * type and subtype alone, both lists start empty.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using Darkzone.Game.Data.Json;


namespace Darkzone.Game.Data
{
    public class UnitType : GameData
    {
        #region Public Variables
        public List<TargetUnitType> bonus;

        public List<TargetUnitType> weakness;
        #endregion

        #region Constructors
        public UnitType(string type, string subtype)
            : base(type, subtype)
        {
            bonus = new List<TargetUnitType>();
            weakness = new List<TargetUnitType>();
        }

        public UnitType(UnitTypeMold mold)
            : this(mold.type, mold.subtype)
        {
            Name = mold.name;
            // The lists are filled from the mold arrays after the chained constructor has created
            // them.
            CopyArrayToList(mold.bonus, bonus);
            CopyArrayToList(mold.weakness, weakness);
        }
        #endregion

        #region Properties
        public string Name { get; set; }
        #endregion

        #region Static Methods
        public static UnitType Create(string unitTypeSubtype)
        {
            var unitTypeMold = MoldManager.Get().GetMold<UnitTypeMold>(unitTypeSubtype);
            var unitType = new UnitType(unitTypeMold);
            return unitType;
        }
        #endregion
    }
}
