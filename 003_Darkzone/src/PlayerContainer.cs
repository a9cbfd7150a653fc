/*
 * Caches one player by uid and fetches it in the background when it is missing. LookupPlayer
 * returns the cached player, or returns null and starts a PlayerLookupTask. When the task reports
 * back, SetPlayer stores the result and raises PlayerRetrieved through MessageQueue with the
 * player as sender.
 */
using System;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;

public class PlayerContainer
{
    private Player player;
    private PlayerLookupTask playerLookupTask;
    private readonly long playerUid;
    
    private long lastAccess;
    public long LastAccess
    {
        get { return lastAccess; }
    }

    public PlayerContainer (Player player)
    {
        this.player = player;
        this.playerUid = player.UniqueId;
    }

    public PlayerContainer ( long allianceUid )
    {
        this.playerUid = allianceUid;
        this.player = null;
    }

    public event EventHandler PlayerRetrieved;

    public void UpdateLastAccess ()
    {
        lastAccess = TimerManager.GetServerTimeSeconds();
    }
    
    public bool HasPlayerCached ()
    {
        return player != null;
    }

    public void SetPlayer( Player player )
    {
        this.player = player;

        if ( player != null )
        {
            MessageQueue.Invoke( PlayerRetrieved, player );
        }
    }

    public Player LookupPlayer()
    {
        if( player == null )
        {
            // A caller that gets null here receives the player later through PlayerRetrieved.
            RetrievePlayer( false );
            return null;
        }
        
        return player;
    }

    public void ForcePlayerLookup( bool forceFullPlayer )
    {
        // Dropping the reference lets RetrievePlayer start a new task even while one is pending.
        playerLookupTask = null;
        RetrievePlayer( forceFullPlayer );
    }

    private void RetrievePlayer( bool forcePlayerLookup )
    {
        if ( playerLookupTask != null )
        {
            return;
        }
        
        playerLookupTask = new PlayerLookupTask( playerUid, forcePlayerLookup );
        // The handler is attached only after Execute succeeds. On failure the task is discarded so
        // that a later call can retry.
        if( playerLookupTask.Execute() )
        {
            playerLookupTask.PlayerReceived += OnPlayerReceived;
        }
        else
        {
            playerLookupTask = null;
        }
    }

    private void OnPlayerReceived( object sender, EventArgs e )
    {
        // A sender that is not a Player becomes null, which SetPlayer stores without raising the
        // event.
        Player player = sender as Player;
        playerLookupTask = null;
        SetPlayer( player );
    }

}
