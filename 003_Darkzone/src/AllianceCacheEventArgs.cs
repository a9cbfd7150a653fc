/*
 * Two alliance event payloads built on AllianceEventArgs. One carries a Cache and the other a
 * CacheCollectResult, each next to the alliance and event type.
 */
using MeltaTro.Data;

public class AllianceCacheEventArgs: AllianceEventArgs
{
    private Cache cache;

    public AllianceCacheEventArgs(Alliance alliance, AllianceEventType eventType, Cache cache) : base(alliance, eventType)
    {
        this.cache = cache;
    }

    public Cache Cache
    {
        get { return this.cache; }
    }
}

public class AllianceCacheCollectResultEventArgs : AllianceEventArgs
{
    private CacheCollectResult result;

    public AllianceCacheCollectResultEventArgs(Alliance alliance, AllianceEventType eventType, CacheCollectResult result) : base(alliance, eventType)
    {
        this.result = result;
    }

    public CacheCollectResult Result
    {
        get { return this.result; }
    }

    /// <summary>
    /// True only when a result exists, its rewards list exists and that list holds at least one
    /// entry. A null result or a null list gives false instead of throwing.
    /// </summary>
    public bool HasRewards()
    {
        if (result == null)
        {
            return false;
        }
        if (result.rewards == null)
        {
            return false;
        }
        return result.rewards.Count > 0;
    }
}
