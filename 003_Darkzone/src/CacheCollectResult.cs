/*
 * Pairs an array of cache ids with a list of rewards, storing both references as passed.
 */
using System.Collections.Generic;
using MeltaTro.Data;

public class CacheCollectResult
{
    public int[] cacheIds;
    public List<Reward> rewards;

    public CacheCollectResult(int[] cacheIds, List<Reward> rewards)
    {
        this.cacheIds = cacheIds;
        this.rewards = rewards;
    }
}
