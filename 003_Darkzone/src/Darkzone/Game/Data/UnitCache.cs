/*
 * Keeps the client's list of unit definitions built from the loaded unit molds and answers lookups
 * over it. Init must run first. It converts each mold to a Unit and, for non-alien units, records
 * the highest value of each stat, tracked separately for defense units (speed 0) and other units.
 * The groupings by structure and by unit type are built once, on the first query after units
 * exist. Lookups return null, not an empty list, when nothing is loaded or no group matches.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using UnityEngine;


namespace Darkzone.Game.Data
{
    public class UnitCache
    {
        #region Member Variables
        private readonly List<Unit>                                 units;

        /// <summary>
        /// Null until the first GetBuildableUnits call that finds units.
        /// </summary>
        private          Dictionary<StructureType, List<Unit>>      buildable;

        private          Dictionary<string, List<Unit>>             categorised;

        /// <summary>
        /// Init writes slot j for the j-th value returned by Enum.GetValues, while lookups index by
        /// the enum's integer value. The two agree only while UnitStatType values run 0, 1, 2 and
        /// so on in order.
        /// </summary>
        private          long[]                                     unitMaxValueArray;

        private          long[]                                     defenseMaxValueArray;
        #endregion

        #region Constructors
        public UnitCache()
        {
            units = new List<Unit>();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns 0 for every stat before Init has run.
        /// </summary>
        public long GetMaxValue(UnitStatType statType, bool defenseUnit)
        {
            if(defenseUnit)
            {
                return GetDefenseMaxValue(statType);
            }

            return GetUnitMaxValue(statType);
        }

        /// <summary>
        /// Returns 0 before Init or for a negative index.
        /// </summary>
        public long GetUnitMaxValue(UnitStatType statType)
        {
            var index = (int)statType;
            if(unitMaxValueArray == null || index < 0 || index > unitMaxValueArray.Length)
            {
                return 0;
            }

            return unitMaxValueArray[(int)statType];
        }

        public long GetDefenseMaxValue(UnitStatType statType)
        {
            var index = (int)statType;
            if(defenseMaxValueArray == null || index < 0 || index > defenseMaxValueArray.Length)
            {
                return 0;
            }

            return defenseMaxValueArray[(int)statType];
        }

        /// <summary>
        /// Every mold is kept, including aliens; only the maxima skip aliens. Each maximum starts
        /// at 0, so a stat that is never positive stays 0. For example, attack values 40, 55 and 30
        /// across three non-defense units leave the attack slot at 55.
        /// </summary>
        public void Init()
        {
            var mm = MoldManager.Get();
            var unitMolds = mm.GetMolds<Darkzone.Game.Data.Json.UnitMold>();

            var statTypes = (UnitStatType[])Enum.GetValues(typeof(UnitStatType));
            unitMaxValueArray = new long[statTypes.Length];
            defenseMaxValueArray = new long[statTypes.Length];

            for(var i = 0; i < unitMolds.Count; i++)
            {
                var unitMold = unitMolds[i];
                var unit = (Unit)unitMold;

                units.Add(unit);

                if(!unit.IsAlien())
                {
                    for(var j = 0; j < statTypes.Length; j++)
                    {
                        var statType = statTypes[j];
                        var unitValue = unit.GetStatValue(statType);
                        var isDefenseUnit = unit.IsDefenseUnit();
                        var idealValue = (isDefenseUnit) ? defenseMaxValueArray[j] : unitMaxValueArray[j];
                        if(unitValue > idealValue)
                        {
                            if(isDefenseUnit)
                            {
                                defenseMaxValueArray[j] = unitValue;
                            }
                            else
                            {
                                unitMaxValueArray[j] = unitValue;
                            }
                        }
                    }
                }
            }
        }

        public List<Unit> GetUnits()
        {
            return units;
        }

        public List<Unit> GetUnitsByUnitType(UnitType unitType)
        {
            return GetUnitsByUnitType(unitType.Subtype);
        }

        /// <summary>
        /// Returns the cached list itself, so a caller that modifies it changes the cache for all
        /// later lookups.
        /// </summary>
        public List<Unit> GetUnitsByUnitType(string unitType)
        {
            if(units.Count == 0)
            {
                return null;
            }

            if(categorised == null)
            {
                CacheCategories();
            }

            List<Unit> baseCategorisedUnits;
            if (!categorised.TryGetValue(unitType, out baseCategorisedUnits))
            {
                return null;
            }

            return baseCategorisedUnits;
        }

        /// <summary>
        /// Returns the cached list itself, and returns null for a structure type with no units.
        /// </summary>
        public List<Unit> GetBuildableUnits(StructureType structureType)
        {
            if(units.Count == 0)
            {
                return null;
            }

            if(buildable == null)
            {
                CacheBuildable();
            }

            List<Unit> baseBuildableUnits;
            if (!buildable.TryGetValue(structureType, out baseBuildableUnits))
            {
                return null;
            }

            return baseBuildableUnits;
        }
        
        private void CacheBuildable()
        {
            // Keys are matched with StructureTypeComparer instead of default equality.
            buildable = new Dictionary<StructureType, List<Unit>>(new StructureTypeComparer());

            for(var i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                // Each unit is filed under the structure type that EnumUtils maps its unit type
                // to, and the list for that type is created on first use.
                var buildingType = EnumUtils.GetStructureTypeFromUnit(unit.UnitType);
                List<Unit> buildableUnits;
                if (!buildable.TryGetValue(buildingType, out buildableUnits))
                {
                    buildableUnits = new List<Unit>();
                    buildable[buildingType] = buildableUnits;
                }

                buildableUnits.Add(unit);
            }
        }

        private void CacheCategories()
        {
            categorised = new Dictionary<string, List<Unit>>();

            for(var i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                var unitTypeSubtype = unit.UnitType.Subtype;

                List<Unit> categorisedUnits;
                if (!categorised.TryGetValue(unitTypeSubtype, out categorisedUnits))
                {
                    categorisedUnits = new List<Unit>();
                    categorised[unitTypeSubtype] = categorisedUnits;
                }

                categorisedUnits.Add(unit);
            }
        }
        #endregion
    }
}
