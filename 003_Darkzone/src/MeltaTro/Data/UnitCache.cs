/*
 * Unit cache that loads every unit mold as a Unit and, in the same pass, records per stat the
 * highest value among non-alien units, keeping separate maxima for defense units and other units.
 * Two grouping indexes, by unit-type subtype and by the structure that builds the unit, are built
 * lazily on first lookup from the loaded list. Clear drops the list and both indexes, and the
 * indexes are rebuilt on the next lookup. Init should run before the lookups; the max-value
 * getters return 0 until then.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data {

    public class UnitCache : IDataCache {

        /// <summary>
        /// Every loaded unit, aliens included; the lazy indexes are built from this list.
        /// </summary>
        private readonly List<Unit> units;
        /// <summary>
        /// Built on first GetBuildableUnits call; null means not yet built.
        /// </summary>
        private Dictionary<StructureType, List<Unit>> buildable;
        /// <summary>
        /// Built on first GetUnitsByUnitType call; null means not yet built.
        /// </summary>
        private Dictionary<string, List<Unit>> categorised;

        /// <summary>
        /// Per-stat maximum for non-defense, non-alien units, one slot per UnitStatType value.
        /// </summary>
        private long[] unitMaxValueArray;
        private long[] defenseMaxValueArray;

        public UnitCache() {
            units = new List<Unit>();
        }

        /// <summary>
        /// Picks the defense or non-defense table; both give 0 for an unknown stat or before Init.
        /// </summary>
        public long GetMaxValue(UnitStatType statType, bool defenseUnit) {
            if (defenseUnit) {
                return GetDefenseMaxValue(statType);
            }
            return GetUnitMaxValue(statType);
        }

        public long GetUnitMaxValue(UnitStatType statType) {
            // The stat's integer value is used as the index, while Init fills slots by position in
            // Enum.GetValues, so the two match when the enum values run 0, 1, 2 and so on.
            int arrayIndex = (int) statType;
            if (unitMaxValueArray == null || arrayIndex < 0 || arrayIndex >= unitMaxValueArray.Length) {
                return 0;
            }

            return unitMaxValueArray[arrayIndex];
        }

        public long GetDefenseMaxValue(UnitStatType statType) {
            int arrayIndex = (int)statType;
            if (defenseMaxValueArray == null || arrayIndex < 0 || arrayIndex >= defenseMaxValueArray.Length) {
                return 0;
            }

            return defenseMaxValueArray[arrayIndex];
        }

        public void Init() {
            MoldManager moldManager = MoldManager.Get();
            List<UnitMold> moldList = moldManager.GetMolds<UnitMold>();
            // An empty mold list is only logged; Init still allocates the arrays, which stay all
            // zero.
            if (moldList.Count == 0) {
                LogUtils.LogError("No Unit Molds loaded!");
            }

            UnitStatType[] comparableStats = (UnitStatType[])Enum.GetValues(typeof(UnitStatType));
            // Fresh arrays start at 0, so a stat whose values are all negative records a maximum
            // of 0.
            unitMaxValueArray = new long[comparableStats.Length];
            defenseMaxValueArray = new long[comparableStats.Length];

            for (var i = 0; i < moldList.Count; i++) {
                UnitMold mold = moldList[i];
                Unit unit = (Unit)mold;
                units.Add(unit);

                // Alien units are stored in the list but never affect the maxima.
                if (!unit.IsAlien()) {
                    for (int j = 0; j < comparableStats.Length; j++) {
                        UnitStatType comparableStat = comparableStats[j];
                        long stateValue = unit.GetStatValue(comparableStat);

                        bool isDefenseUnit = unit.IsDefenseUnit();
                        // Compares against the running maximum of the unit's own group; e.g.
                        // defense attack values 5 then 9 then 7 leave 9 in that slot.
                        long existingStateValue = isDefenseUnit ? defenseMaxValueArray[j] : unitMaxValueArray[j];
                        if (stateValue > existingStateValue) {
                            if (isDefenseUnit) {
                                defenseMaxValueArray[j] = stateValue;
                            } else {
                                unitMaxValueArray[j] = stateValue;
                            }
                        }
                    }
                }
            }
        }

        public void Clear() {
            units.Clear();

            if (buildable != null) {
                buildable.Clear();
                buildable = null;
            }

            if (categorised != null) {
                categorised.Clear();
                categorised = null;
            }
        }

        public List<Unit> GetUnits() {
            return units;
        }

        public List<Unit> GetUnitsByUnitType(string unitType) {
            // Only logs when Init has not run; the lookup continues with whatever units are
            // loaded.
            if (unitMaxValueArray == null) {
                LogUtils.LogError("UnitCache is not initialised!");
            }
            if (units.Count == 0) {
                LogUtils.LogError("No Units in UnitCache!");
                // With no units the method returns null before building any index.
                return null;
            }

            if (categorised == null) {
                CacheCategories();
            }

            List<Unit> results = null;
            // The returned list is the cache's own list, so changes to it alter the index.
            categorised.TryGetValue(unitType, out results);

            return results;
        }

        public List<Unit> GetBuildableUnits(StructureType structureType) {
            if (units.Count == 0) {
                // Returns null without building the index when no units are loaded.
                return null;
            }

            if (buildable == null) {
                CacheBuildable();
            }

            List<Unit> results = null;
            buildable.TryGetValue(structureType, out results);

            return results;
        }

        private void CacheBuildable() {
            // Keys are compared with StructureTypeComparer rather than the default comparer.
            buildable = new Dictionary<StructureType, List<Unit>>(new StructureTypeComparer());
            for (int i = 0; i < units.Count; i++) {
                Unit unit = units[i];

                // Each unit is grouped under the structure type derived from its unit type.
                StructureType buildBase = EnumUtils.GetStructureTypeFromUnit(unit.UnitType);

                List<Unit> el = null;
                if (!buildable.TryGetValue(buildBase, out el)) {
                    el = new List<Unit>();
                    buildable[buildBase] = el;
                }
                el.Add(unit);
            }
        }

        private void CacheCategories() {
            categorised = new Dictionary<string, List<Unit>>();
            for (int i = 0; i < units.Count; i++) {
                Unit unit = units[i];
                
                // Units are grouped by the subtype of their unit type; this is the key
                // GetUnitsByUnitType expects.
                string category = unit.UnitType.Subtype;

                List<Unit> el = null;
                if (!categorised.TryGetValue(category, out el)) {
                    el = new List<Unit>();
                    categorised[category] = el;
                }
                el.Add(unit);
            }
        }

        /// <summary>
        /// Builds a text summary: the unit count, then each category with its size, or a note when
        /// the category index has not been built yet.
        /// </summary>
        public string GetStateLog() {
            StringBuilder sb = new StringBuilder();
            if (units != null) {
                sb.Append("Units [count=").Append(units.Count).Append("]").AppendLine();

                if (categorised != null) {
                    sb.AppendLine("Categories:");
                    foreach (KeyValuePair<string, List<Unit>> entry in categorised) {
                        sb.Append("Category [name=").Append(entry.Key).Append(", count=");
                        if (entry.Value != null) {
                            sb.Append(entry.Value.Count);
                        }
                        sb.Append("]").AppendLine();
                    }
                } else {
                    sb.AppendLine("UnitCache is not categorised!");
                }
            } else {
                sb.AppendLine("No Units in UnitCache!");
            }

            return sb.ToString();
        }
    }
}
