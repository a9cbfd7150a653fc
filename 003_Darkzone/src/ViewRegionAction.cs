using System;

/// <summary>
/// ShowRegion runs a chain of prerequisites; each step that must wait subscribes to an event and
/// calls ShowRegion again once that event fires.
/// </summary>
public class ViewRegionAction
{
    private long realmUid;

    public Action RegionCompleted;

    public ViewRegionAction( long realmUid )
    {
        this.realmUid = realmUid;
    }

    /// <summary>
    /// Returns false while waiting on a prerequisite and true only after the region is shown and
    /// RegionCompleted has fired.
    /// </summary>
    public bool ShowRegion()
    {
        // Placement comes first; while placing is still possible, nothing else is checked.
        if ( PlacePlayer() )
        {
            return false;
        }

        // The map must be loaded before the realm is requested.
        if ( BuildWorld() )
        {
            return false;
        }

        if ( RequestRealm() )
        {
            return false;
        }

        RealmCache realmCache = GameSession.GetCurrentSession().GetRealmController().GetRealmCache( realmUid );
        HudStateManager.Get().ShowRegion( realmCache.Realm );

        // Invoke completion callback.
        if ( RegionCompleted != null )
        {
            RegionCompleted();
        }

        return true;
    }

    /// <summary>
    /// Returns true whenever placing is possible, even if no task came back; with no task there is
    /// no handler to call ShowRegion again.
    /// </summary>
    private bool PlacePlayer()
    {
        UIController uiController = UIController.GetUIController();

        if ( uiController.realmUIStateController.CanPlace() )
        {
            CityPlaceTask placeWorldTask = uiController.realmUIStateController.PlaceCustomWorld();

            if ( placeWorldTask != null )
            {
                placeWorldTask.RequestFailedEvent += OnRequestFailed;
                placeWorldTask.RequestReceivedEvent += OnRequestReceived;
            }

            return true;
        }

        return false;
    }

    private bool BuildWorld()
    {
        UIController uiController = UIController.GetUIController();
        WorldMapBuilder builder = WorldSelectionController.GetSelectionController().builder;

        // Check if the map is loaded. We need to perform this check before requesting the realm.
        // Once the game has fully loaded, this shouldn't happen.
        if ( !builder.IsWorldMapLoaded() )
        {
            // If the build does not start, this still returns true but subscribes nothing, so
            // ShowRegion is not called again from here.
            if ( builder.BuildWorldMap() )
            {
                builder.WorldMapLoaded += OnWorldMapLoaded;
                uiController.realmUIStateController.ShowSpinner( RealmUIStateController.CityPlaceSource.World );
            }

            return true;
        }

        return false;
    }

    private bool RequestRealm()
    {
        RealmCache realmCache = GameSession.GetCurrentSession().GetRealmController().GetRealmCache( realmUid );

        // Check whether the realm has been loaded.
        if ( realmCache.Realm == null )
        {
            // A request for this realm is already in progress; wait for it.
            if ( realmCache.IsRequestingRealm() )
            {
                // A request is already running; subscribe to its result instead of sending a
                // second request.
                realmCache.RealmUpdateEvent += OnRealmUpdateEvent;
            }

            // Request the realm from the server.
            else
            {
                realmCache.RequestRealm();
                realmCache.RealmUpdateEvent += OnRealmUpdateEvent;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The handler unsubscribes before calling ShowRegion, so if the realm is still null a new
    /// subscription is added rather than a duplicate.
    /// </summary>
    private void OnRealmUpdateEvent( object sender, EventArgs e )
    {
        // Detach and try to show region.
        RealmCache realmCache = GameSession.GetCurrentSession().GetRealmController().GetRealmCache( realmUid );
        realmCache.RealmUpdateEvent -= OnRealmUpdateEvent;
        ShowRegion();
    }

    private void OnWorldMapLoaded( object sender, EventArgs e )
    {
        // Detach from event.
        WorldMapBuilder builder = WorldSelectionController.GetSelectionController().builder;
        builder.WorldMapLoaded -= OnWorldMapLoaded;

        // Remove the spinners and show the region.
        UIController.GetUIController().realmUIStateController.HideSpinners();
        ShowRegion();
    }

    private void OnRequestFailed( object sender, EventArgs e )
    {
        LogUtils.LogWarning( "Unable to place player in realm" );
    }

    /// <summary>
    /// Calling ShowRegion again checks placement again, then the map, then the realm.
    /// </summary>
    private void OnRequestReceived( object sender, EventArgs e )
    {
        ShowRegion();
    }
}
