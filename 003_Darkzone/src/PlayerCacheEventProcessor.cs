/*
 * Appends a cache from a network event to the current player's cache list and raises a
 * CacheReceived alliance event with it; a missing player or a null cache ends the handler before
 * anything changes.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;
using UnityEngine;
using BelsaNex.ClientUnity.Net.Event;

public class PlayerCacheEventProcessor : INetEventProcessor
{
    public void HandleEvent(object sender, AbstractNetworkEvent networkEvent)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        NetworkPlayerCacheEvent cacheEvent = networkEvent as NetworkPlayerCacheEvent;
        var cache = cacheEvent.Cache;
        if (cache == null)
        {
            return;
        }
        List<MeltaTro.Data.Cache> caches = player.GetCaches();
        caches.Add(cache);
        // The alliance is passed without a check, so the event carries whatever NetworkAlliance
        // holds, including null.
        PlayerEvents.FireAllianceEvent(new AllianceCacheEventArgs(player.NetworkAlliance, AllianceEventType.CacheReceived, cache));
    }
}
