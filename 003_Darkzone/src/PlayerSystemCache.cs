/*
 * Caches PlayerContainers by uid with a Limit of six, checked when a new container is created.
 * Every GetContainer call stamps the container's access time. AddPlayer gets or creates a
 * container and stores the player in it.
 */
using MeltaTro.Data;

public class PlayerSystemCache : Game.Data.Game.BaseSystemCache<PlayerContainer>
{
    public PlayerSystemCache()
    {
        Limit = 6;
    }
    
    protected override PlayerContainer CreateContainer(long uid)
    {
        // When full, removes the entry with the oldest LastAccess, skipping the current player's
        // entry. With entries accessed at 100 and 40, the one at 40 goes. The current player must
        // exist here, since its UniqueId is read.
        if ( cache.Count >= Limit )
        {
            long leastRecentlyUsedUid = -1;
            long oldestTime = long.MaxValue;
            Player currentPlayer = Player.GetCurrentPlayer();

            foreach ( var container in cache )
            {
                if ( container.Key == currentPlayer.UniqueId )
                {
                    continue;
                }

                if ( container.Value.LastAccess < oldestTime )
                {
                    leastRecentlyUsedUid = container.Key;
                    oldestTime = container.Value.LastAccess;
                }
            }
            
            RemoveFromCache( leastRecentlyUsedUid );
        }

        return new PlayerContainer(uid);
    }

    public void AddPlayer( Player player )
    {
        if ( player == null )
        {
            LogUtils.LogWarning( "Attempted to add null player to the alliance cache" );
            return;
        }

        PlayerContainer container = GetContainer( player.UniqueId );
        container.SetPlayer( player );
    }

    public override PlayerContainer GetContainer(long uid)
    {
        PlayerContainer container = base.GetContainer(uid);
        container.UpdateLastAccess();
        
        return container;
    }
}
