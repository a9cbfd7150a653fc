/*
 * Moves the current player's home city to another realm by spending a relocation item. Create
 * picks the item through GetItemSubtype and returns null when no relocation applies. Before
 * sending, Validate re-checks the item, the rally state, the realm and the headquarters rules.
 * CreateNetCommand posts the city, item, coordinates and target realm. The item is removed only in
 * OnRequestReceived, after the server answers; that handler then relocates the city locally,
 * reloads challenges and raises OnCityRelocated.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;
using LitJson;

public class CityRelocateTask : UseItemTask
{
    public delegate void CityRelocatedDelegate( string itemSubtype );
    /// <summary>
    /// Raised at the end of OnRequestReceived with the subtype of the item that was consumed.
    /// </summary>
    public event CityRelocatedDelegate OnCityRelocated;

    private readonly int x;
    private readonly int y;
    private readonly long realmUid;
	
    public CityRelocateTask( string itemSubtype, int x, int y, long realmUid ) : base( itemSubtype, 1 )
    {
        this.x = x;
        this.y = y;
        this.realmUid = realmUid;
    }

    /// <summary>
    /// Returns null when there is no player, the player has no realm yet, the target is the current
    /// realm, or no relocation item applies.
    /// </summary>
    public static CityRelocateTask Create( int x, int y, long realmUid )
    {
        Player player = Player.GetCurrentPlayer();
        if ( player == null || player.realmUID.HasUniqueId() == false )
        {
            return null;
        }

        long currentRealmUid = player.realmUID.GetUniqueId();

        if ( currentRealmUid == realmUid )
        {
            return null;
        }

        string itemSubtype = GetItemSubtype( player, currentRealmUid, realmUid );
        if ( string.IsNullOrEmpty( itemSubtype ) )
        {
            return null;
        }

        return new CityRelocateTask( itemSubtype, x, y, realmUid );
    }

    /// <summary>
    /// Prefers the regular item when the player owns one and the current realm allows moving to the
    /// target. Otherwise it falls back to the newbie item if CanUseNewbieTeleport allows it, or
    /// returns null. For example, holding both items while the realm refuses the target yields
    /// city_relocate_newbie.
    /// </summary>
    private static string GetItemSubtype( Player player, long currentRealmUid, long realmUid )
    {
        if ( player.Inventory.HasItem( "city_relocate" ) )
        {
            RealmCache realmCache = RealmController.Get().GetRealmCache( currentRealmUid );
            Realm realm = realmCache.Realm;
            if ( realm != null && realm.CanRelocateTo( realmUid ) )
            {
                return "city_relocate";
            }

            if ( CanUseNewbieTeleport( player ) )
            {
                return "city_relocate_newbie";
            }

            return null;
        }

        if ( CanUseNewbieTeleport( player ) )
        {
            return "city_relocate_newbie";
        }

        return null;
    }

    /// <summary>
    /// Requires the newbie item and a headquarters below the cross-realm level cap; a home with no
    /// headquarters gives false.
    /// </summary>
    private static bool CanUseNewbieTeleport( Player player )
    {
        if ( !player.Inventory.HasItem( "city_relocate_newbie" ) )
        {
            return false;
        }

        City city = player.GetHome();
        Structure headquarters = city.GetStructureByBuildingType( StructureType.Headquarters );
        
        // They can't use the relocate newbie if they have an hq outside the level range.
        if ( headquarters != null && headquarters.Level < Realm.GetMaxCrossRealmLevel() )
        {
            return true;
        }

        return false;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if ( player == null )
        {
            return false;
        }

        if ( !player.Inventory.HasItem( itemSubtype ) )
        {
            return false;
        }

        if ( player.HasRallyInProgress() || player.HasRalliedUnits() )
        {
            return false;
        }

        // Already in the destination realm
        if ( !player.realmUID.HasUniqueId() || player.realmUID.GetUniqueId() == realmUid )
        {
            return false;
        }

        RealmController controller = RealmController.Get();
        if ( controller == null )
        {
            return false;
        }

        // The newbie item skips the realm's CanRelocateTo check. It is refused only when a
        // headquarters exists at or above the cross-realm level cap, so a home without a
        // headquarters passes here.
        if ( itemSubtype.Equals( "city_relocate_newbie" ) )
        {
            City city = player.GetHome();
            Structure headquarters = city.GetStructureByBuildingType( StructureType.Headquarters );

            // They can't use the relocate newbie if they have an hq outside the level range.
            if ( headquarters != null && headquarters.Level >= Realm.GetMaxCrossRealmLevel() )
            {
                return false;
            }
            
            return true;
        }

        // The regular item needs the current realm's cached data to permit a move to the target
        // realm.
        RealmCache realmCache = controller.GetRealmCache( player.realmUID.GetUniqueId() );
        if ( realmCache.Realm == null || !realmCache.Realm.CanRelocateTo( realmUid ) )
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        City city = Player.GetCurrentHome();
        var postData = new HttpPostParamBuilder();
        postData.AddParam( "city_uid", city.UniqueIdObject.GetUniqueId() );
        postData.AddParam( "item_subtype", itemSubtype );
        postData.AddParam( "x", x );
        postData.AddParam( "y", y );
        postData.AddParam( "realm_uid", realmUid );

        var command = new NetCommand( CommandInterface.City + taskCommand, postData.ToString() );
        return command;
    }

    /// <summary>
    /// Returns true without touching the inventory; the item is taken in OnRequestReceived once the
    /// server responds.
    /// </summary>
    protected override bool UseItem( Player player )
    {
        return true;
    }

    protected override void OnRequestReceived( NetCommandRequest request )
    {
        Player player = Player.GetCurrentPlayer();
        if ( player == null || player.Controller == null )
        {
            return;
        }

        player.Inventory.TakeItem( itemSubtype, 1, 0 );

        if ( itemSubtype == "city_relocate_newbie" )
        {
            // Take all other city relocation items
            player.Inventory.TakeAllItems( "city_relocate" );
        }

        City city = player.GetHome();
        player.Controller.RelocateCity( city, x, y, realmUid, EnumUtils.GetItemTypeFromSubtype( itemSubtype ) );
        // The title is cleared after the city moves, and the challenge reload that follows runs as
        // its own task.
        player.Title = null;

        PlayerReloadChallengesTask reload = new PlayerReloadChallengesTask();
        reload.Execute();

        if ( OnCityRelocated != null )
        {
            OnCityRelocated( itemSubtype );
        }
    }
}
