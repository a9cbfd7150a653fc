/*
 * Adds a lookup to structure levels that scans the stats array and returns the first stat whose
 * subtype matches exactly.
 */
namespace BelsaNex.ClientUnity.Data {
    public static class StructureLevelMoldExtensions {
        public static StatMold GetStatBySubtype(this StructureLevelMold structureLevelMold, string subtype) {
            // A null stats array or a null subtype is logged and returns null, just as a search
            // with no match does, so the return value alone does not tell these cases apart.
            if (structureLevelMold.stats == null) {
                LogUtils.LogError("Stats array for this structure level is null");
                return null;
            }
            if (subtype == null) {
                LogUtils.LogError("Subtype is null");
                return null;
            }
            for (var i = 0; i < structureLevelMold.stats.Length; i++) {
                var stat = structureLevelMold.stats[i];
                // The match is on the inherited subtype, not on the stat's name, using
                // case-sensitive string.Equals. Null entries are skipped, and the stat returned is
                // the array's own instance.
                if (stat != null && stat.subtype != null) {
                    if (stat.subtype.Equals(subtype)) {
                        return stat;
                    }
                }
            }
            return null;
        }
    }
}
