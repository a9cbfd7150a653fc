/*
 * Structure cache that, beyond the base game-instance caching, builds two lookups from all
 * structure molds: the structure types each slot subtype accepts, and each structure subtype's
 * levels wrapped as lazy instances. Init must run first for GetAllowedStructures, which returns
 * null until then, while GetStructureLevels builds its own map on demand. Both maps are plain
 * dictionaries replaced wholesale each time they are built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using BelsaNex.ClientUnity.Data;

using MeltaTro.Data;

public class StructureCache : GameInstanceCache<Structure, StructureMold> {

    /// <summary>
    /// Slot subtype to the structure types allowed in it; null until Init.
    /// </summary>
    private Dictionary<string, List<StructureType>> slotMap;
    /// <summary>
    /// Structure subtype to its levels in mold array order, each level built on demand by
    /// LazyInstance.
    /// </summary>
    private Dictionary<string, ReadOnlyCollection<LazyInstance<StructureLevel, StructureLevelMold>>> structureLevelMap;

    public override void Init() {
        base.Init();

        MoldManager molds = MoldManager.Get();
        var structureMolds = molds.GetMolds<StructureMold>();
        CacheSlots(structureMolds);
        CacheStructureLevels(structureMolds);
    }

    private void CacheStructureLevels(List<StructureMold> structureMolds) {
        // A new map replaces any earlier one, so repeated calls do not duplicate entries.
        structureLevelMap = new Dictionary<string, ReadOnlyCollection<LazyInstance<StructureLevel, StructureLevelMold>>>();

        for (int i = 0; i < structureMolds.Count; i++) {
            StructureMold structureMold = structureMolds[i];
            if (structureMold == null) {
                continue;
            }

            var rawLevels = structureMold.levels;
            if (rawLevels == null) {
                // A structure without level molds is logged and left out of the map, so lookups
                // for it return null.
                LogUtils.LogWarning("Structure level molds was not set!");
                continue;
            }

            var levels = new List<LazyInstance<StructureLevel, StructureLevelMold>>(rawLevels.Length);
            for (int j = 0; j < rawLevels.Length; j++) {
                // Only the mold is wrapped here; the StructureLevel itself is created later by
                // LazyInstance.
                levels.Add(new LazyInstance<StructureLevel, StructureLevelMold>(rawLevels[j]));
            }

            structureLevelMap[structureMold.subtype] = levels.AsReadOnly();
        }
    }

    public ReadOnlyCollection<LazyInstance<StructureLevel, StructureLevelMold>> GetStructureLevels(string structureSubtype) {
        // Builds the level map on first use when Init has not run.
        if (structureLevelMap == null) {
            List<StructureMold> structureMolds = MoldManager.Get().GetMolds<StructureMold>();
            CacheStructureLevels(structureMolds);
        }

        ReadOnlyCollection<LazyInstance<StructureLevel, StructureLevelMold>> result = null;
        structureLevelMap.TryGetValue(structureSubtype, out result);
        return result;
    }

    public List<StructureType> GetAllowedStructures(string slotSubtype) {
        if (slotMap == null) { // Data not cached
            // Unlike the level lookup, no lazy build: null until Init has cached the slots.
            return null;
        }

        List<StructureType> result = null;
        slotMap.TryGetValue(slotSubtype, out result);
        return result;
    }

    private void CacheSlots(List<StructureMold> structureMolds) {
        slotMap = new Dictionary<string, List<StructureType>>();

        for (int i = 0; i < structureMolds.Count; i++) {
            StructureMold structureMold = structureMolds[i];
            if (structureMold.slot != null) {
                List<StructureType> el = null;
                string slotSubtype = structureMold.slot.subtype;
                if (!slotMap.TryGetValue(slotSubtype, out el)) {
                    // Capacity 1 since a slot usually gets one structure, and the list grows as
                    // more share it.
                    el = new List<StructureType>(1);
                    slotMap[slotSubtype] = el;
                }
                // Each structure mold with a slot adds its own type to that slot's list, so a slot
                // shared by three structures lists all three.
                el.Add(EnumUtils.GetStructureType(structureMold.subtype));
            }
        }
    }
}
