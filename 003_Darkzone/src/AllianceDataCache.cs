using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// Access reference or ways to chuck reference data, ala static JSON data.
/// </summary>
public class AllianceDataCache : IDataCache {
    protected ReadOnlyCollection<AllianceCacheLevel> allianceCacheLevels;

    public AllianceDataCache() {
    }

    public void Init() {
        var moldManager = MoldManager.Get();
        var allianceMold = moldManager.GetMold<AllianceMold>("alliance");
        Init(allianceMold);
    }

    private void Init(AllianceMold allianceMold) {
        InitCacheLevels(allianceMold);
    }

    /// <summary>
    /// Runs only while the field is null, so repeated Init calls keep the first table until Clear
    /// resets it.
    /// </summary>
    private void InitCacheLevels(AllianceMold allianceMold) {
        if (allianceCacheLevels != null) {
            return;
        }

        // The dimension sizes the list's capacity so copying the mold array needs no regrowth.
        var safeLength = allianceMold.cache_levels.GetSafeArrayDimension(0);
        var transitList = new List<AllianceCacheLevel>(safeLength);
        GameData.CopyArrayToList(allianceMold.cache_levels, transitList);
        // Callers get a read-only wrapper, so they cannot add or remove levels through the
        // returned collection.
        allianceCacheLevels = transitList.AsReadOnly();
    }

    /// <summary>
    /// Treated as immutable data after being initialize from static mold data.
    /// Do not change contents or call add, remove or other modifying methods on the return list.
    /// If you need a changeable version of this list make a copy of the list.
    /// </summary>
    /// <returns>Immutable reference to alliance cache levels.</returns>
    public ReadOnlyCollection<AllianceCacheLevel> GetAllianceCacheLevels() {
        // Lazy load: the first request, or the first one after Clear, rebuilds the table from the
        // "alliance" mold.
        if (allianceCacheLevels == null) {
            Init();
        }
        return allianceCacheLevels;
    }

    public void Clear() {
        this.allianceCacheLevels = null;
    }
}
