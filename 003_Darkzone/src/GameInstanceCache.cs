/*
 * Lazily builds and memoizes one converted game-data object per subtype key, loading its mold from
 * the mold manager and converting it with the creator registered for the mold's type. Clear
 * empties the memo so later lookups rebuild.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

/// <summary>
/// Access an instance of an object constructed based on Json static data.
/// </summary>
public class GameInstanceCache<I, M> : ICacheInstance, IDataCache where I : GameData where M : JsonGameMold {
    private Dictionary<String, I> instances;

    public GameInstanceCache() {
    }

    public I GetCachedInstance(String subtype) {
        if (instances == null) {
            instances = new Dictionary<string, I>();
        }

        I data;
        if (instances.TryGetValue(subtype, out data)) {
            return data;
        }

        var moldManager = MoldManager.Get();
        var mold = moldManager.GetMold<M>(subtype);
        if (mold == null) {
            LogUtils.LogError("Unable to get instance for structure subtype: " + subtype);
            // Data still holds its default from the failed lookup, so null is returned. Failures
            // are not cached, so later calls retry.
            return data;
        }
        var moldCreator = moldManager.GetMoldCreator(mold.type);
        if (moldCreator == null) {
            LogUtils.LogError("Unable to get creatore for type: " + mold.type);
            return null;
        }

        // The cast throws if the creator yields a non-I object.
        data = (I)moldCreator.Convert(mold);
        instances[subtype] = data;

        return data;
    }

    public virtual void Init() {
    }

    public virtual void Clear() {
        if (instances != null) {
            instances.Clear();
        }
    }
}
