/*
 * Keeps the world map in step with server and player events. OnEnable watches the viewed realm and
 * hooks handlers onto the session's realm and chat events and onto player events. OnDisable
 * unhooks them, so the two calls should come in pairs, or a handler added twice runs twice.
 * OnRealmEvent drops realm events for other realms or for tiles the realm cache doesn't hold. It
 * routes "new", "remove", "change" and "territory" events to handlers that edit RealmCache grid
 * data and the march cache, then tell the WorldMapController what to add, update or remove.
 */
using BelsaNex.ClientFramework.Utils;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using Scripts.UI.Wonder;
using LitJson;

/// <summary>
/// Holds no state besides the controller, so every handler reads the current session, realm cache
/// and HUD at the moment its event arrives.
/// </summary>
public class WorldMapEventListener
{

    /// <summary>
    /// Controller whose view, camera, builder, march controller and transaction handler the
    /// handlers drive; it also supplies the current realm id that selects which RealmCache gets
    /// edited.
    /// </summary>
    private readonly WorldMapController controller;
    public WorldMapEventListener(WorldMapController controller)
    {
        this.controller = controller;
    }

    /// <summary>
    /// The realm watch and the network and chat subscriptions are skipped when there is no current
    /// session, while the player-event hooks are handed to HandlePlayerEvents regardless.
    /// </summary>
    public void OnEnable()
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            // OnDisable unwatches the id the view reports at that later time, so the same realm
            // should still be in view when disabling.
            session.watcherManager
                .realmWatcher.Watch(controller.worldMapView.GetViewingRealm(), true);
            session.NetworkEventHandler.RealmEvents += OnRealmEvent;
            session.netProcessor.ChatEvents += this.OnChatReceived;

        }

        PlayerEvents.HandlePlayerEvents(events =>
        {
            events.AllianceEvent += OnAllianceEvent;
            events.CityEvent += OnCityEvent;
            events.CityBuffEvent += OnCityBuffEvent;
            events.SecurableEvent += OnSecurableEvent;
            events.WorldMapEvent += OnWorldMapEvent;
        });
    }

    /// <summary>
    /// Mirrors OnEnable, but the realm unwatch and the network and chat unsubscriptions also need
    /// the session to have a player; removing a delegate that was never added has no effect in C#.
    /// </summary>
    public void OnDisable()
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session != null && session.GetPlayer() != null)
        {
            session.watcherManager.realmWatcher.Unwatch(controller.worldMapView.GetViewingRealm());
            session.NetworkEventHandler.RealmEvents -= OnRealmEvent;
            session.netProcessor.ChatEvents -= OnChatReceived;
        }

        PlayerEvents.HandlePlayerEvents(events =>
        {
            events.AllianceEvent -= OnAllianceEvent;
            events.CityEvent -= OnCityEvent;
            events.CityBuffEvent -= OnCityBuffEvent;
            events.SecurableEvent -= OnSecurableEvent;
            events.WorldMapEvent -= OnWorldMapEvent;
        });
    }

    /// <summary>
    /// Forwards world map events to the matching controller method; DestroyedCity gets the tile at
    /// args.x, args.y, and MoveCity gets both the old and new coordinates. Event types not listed
    /// here are ignored.
    /// </summary>
    private void OnWorldMapEvent(object sender, EventArgs e)
    {
        // The cast throws InvalidCastException if another EventArgs type is raised on this event;
        // the same holds for the direct casts in the handlers below.
        WorldMapEventArgs args = (WorldMapEventArgs)e;

        if (args.eventType == WorldMapEventType.DestroyedCity)
        {
            controller.DestroyedCity(args.x, args.y);
        }
        else if (args.eventType == WorldMapEventType.TriggerTerritoryUpdate)
        {
            controller.TriggerTerritoryUpdate();
        }
        else if (args.eventType == WorldMapEventType.TriggerWorldUpdate)
        {
            controller.TriggerWorldUpdate();
        }
        else if(args.eventType == WorldMapEventType.RemoveLocation)
        {
            controller.RemoveLocation(args.location);
        }else if (args.eventType == WorldMapEventType.MoveCity)
        {
            controller.MoveCity(args.city, args.oldX, args.oldY, args.x, args.y);
        }
    }

    /// <summary>
    /// Only LaunchNuke is acted on: the silo's own location is the launch point and the args supply
    /// the target tile.
    /// </summary>
    private void OnSecurableEvent(object sender, EventArgs e)
    {
        SecurableEventArgs args = (SecurableEventArgs)e;
        if (args.eventType == SecurableEventType.LaunchNuke)
        {
            WorldMapSilo silo = args.GetSilo();
            GameScene gameScene = GameScene.Get();
            // Goes through GameScene's worldMapController rather than the stored field.
            gameScene.worldMapController.LaunchNuke(silo.GetLocation(), args.GetTargetX(), args.GetTargetY());
        }
    }


    /// <summary>
    /// Plays the launch effect for nukes announced in system chat messages, whose content is JSON
    /// with a "source" field and from/target tile coordinates.
    /// </summary>
    private void OnChatReceived(object sender, EventArgs e)
    {
        NetworkChatEventArgs args = (NetworkChatEventArgs)e;
        // This local shadows the field for the rest of the method, so the checks below use
        // whatever WorldMapController.Get() returns; a null result or a locked camera drops the
        // message.
        WorldMapController controller = WorldMapController.Get();

        //Check if the client is active
        if (controller == null || controller.cameraController.IsCameraLocked())
        {
            return;
        }

        // Nuke was launched, play the nuke launch effect
        if (args.chat != null && args.chat.display == (int)ChatDisplayType.System)
        {
            String content = args.chat.content;
            JsonData json = JsonUtils.ConvertToJsonData(content);
            // Only a source equal to "nuke" (case-sensitive Equals) continues; other system
            // messages and a null source fall through.
            String source = json.Get("source").GetString(false);
            if (source != null && source.Equals("nuke"))
            {
                int from_x = json.Get("from_x").GetInt(true);
                int from_y = json.Get("from_y").GetInt(true);
                int target_x = json.Get("target_x").GetInt(true);
                int target_y = json.Get("target_y").GetInt(true);
                // A negative target coordinate skips the effect, e.g. target (-1, 12) plays
                // nothing; the launch tile coordinates are not checked.
                if (target_x >= 0 && target_y >= 0)
                {
                    this.LaunchNukeEffect(from_x, from_y, target_x, target_y);
                }
            }
        }
    }

    /// <summary>
    /// Builds the launch visual from the source tile to a world position over the target tile, then
    /// plays the missile-launch voice line.
    /// </summary>
    private void LaunchNukeEffect(int sourceX, int sourceY, int targetX, int targetY)
    {
        WorldMapController controller = WorldMapController.Get();

        // Tile centres are relative to the builder, so its world position is added: a centre of
        // (10, 0, 20) with the builder at (100, 0, 0) gives (110, 0, 20) before the height is
        // replaced.
        Vector3 targetPosition = controller.builder.GetTileCenter(targetX, targetY)
                + controller.builder.transform.position;

        // The height is fixed to the effect's constant instead of keeping the tile's own y.
        targetPosition.y = SiloLaunchEffect.NukeHeightOffset;
        SiloLaunchEffect launchEffect = new SiloLaunchEffect(sourceX, sourceY, targetPosition, false);
        
        SoundManager.instance.PlayMissileLaunchDetectedVoiceFX();
    }

    /// <summary>
    /// Re-renders a city whose buffs changed: the current player's city goes through
    /// UpdatePlayerCity, any other owner's city through UpdateCity around the camera tile.
    /// </summary>
    private void OnCityBuffEvent(object sender, EventArgs e)
    {
        CityBuffEventArgs args = (CityBuffEventArgs)e;
        CityBuffEventType eventType = args.CityBuffEventType;
        MeltaTro.Data.City city = args.city;

        if (city.Owner.IsCurrentPlayer())
        {
            controller.UpdatePlayerCity(city);
        }
        else
        {
            controller.UpdateCity(city.Owner, city, controller.GetCameraTile());
        }
    }

    /// <summary>
    /// Maps city lifecycle events onto the controller; event types not listed are ignored.
    /// </summary>
    private void OnCityEvent(object sender, EventArgs e)
    {
        CityEventArgs args = (CityEventArgs)e;
        CityEventType eventType = args.EventType;
        MeltaTro.Data.City city = args.City;

        // A demolition that has started is rendered with the current player as owner, not
        // city.Owner.
        if (eventType == CityEventType.DemolishStart)
        {
            controller.UpdateCity(MeltaTro.Data.Player.GetCurrentPlayer(), city, controller.GetCameraTile());
        }
        else if (eventType == CityEventType.DemolishComplete)
        {
            controller.RemoveCity(city);
        }
        else if (eventType == CityEventType.Relocated)
        {
            // Relocation passes true as the last UpdateCity argument, the same flag used further
            // down when a city is re-created after changing alliance.
            controller.UpdateCity(city.Owner, city, controller.GetCameraTile(), true);
        }
        else if (eventType == CityEventType.OutpostUpgraded)
        {
            controller.UpdateCity(city.Owner, city, controller.GetCameraTile());
        }
        else if (eventType == CityEventType.DestroyedHome ||
            eventType == CityEventType.DestroyedOutpost)
        {
            // The previous coordinates from the args, not the city's current ones, pick the tile
            // that DestroyedCity clears.
            controller.DestroyedCity(args.PreviousX, args.PreviousY);

            if (eventType == CityEventType.DestroyedHome
                && controller.IsViewingWorldMap())
            {

                // HACK? Some ui elements are still attached to the current home city (probably badges)
                // that need clearing...
                controller.ZoomToHome();
            }
        }
        else if (eventType == CityEventType.CityTeleported)
        {
            // Don't zoom to the city if the player could be in the middle of a tutorial
            HudStateManager hsm = UIController.GetUIController().mainHudPanel.hudStateManager;
            // The zoom happens only when the HUD state manager exists and is in Main; any other
            // HUD state leaves the camera where it is.
            if (hsm != null && hsm.State == HudState.Main)
            {
                // Shadows the field with WorldMapController.Get(), so the zoom targets whatever
                // controller that returns.
                WorldMapController controller = WorldMapController.Get();
                controller.ZoomToCity(city);
            }
        }
    }

    /// <summary>
    /// Join, Leave and NameChanged expire the cached world map; other alliance events are ignored.
    /// </summary>
    private void OnAllianceEvent(object sender, EventArgs e)
    {
        AllianceEventArgs args = (AllianceEventArgs)e;
        AllianceEventType eventType = args.EventType;
        if (eventType == AllianceEventType.Join || eventType == AllianceEventType.Leave
            || eventType == AllianceEventType.NameChanged)
        {
            ExpireWorldMap();
        }
    }

    /// <summary>
    /// Expires the current realm's cache. Only when a GameScene exists and the HUD is in Main does
    /// it deactivate the rendered cities before asking for a fresh world update. With no
    /// RealmController nothing happens.
    /// </summary>
    private void ExpireWorldMap()
    {
        RealmController realmController = RealmController.Get();
        if (realmController != null)
        {
            // Quick hack to expire the cache
            RealmCache realmCache = realmController.GetRealmCache(controller.GetCurrentRealmId());
            realmCache.Expire(false);

            // Check that the GameScene is valid before firing updates
            GameScene gameScene = GameScene.Get();
            if (gameScene != null && gameScene.uiController.mainHudPanel.hudStateManager.State == HudState.Main)
            {
                controller.DeactivateCities();
                controller.TriggerWorldUpdate();
            }
        }
    }

    /// <summary>
    /// Filters in stages before dispatching: the world map must be in view, the event's realm must
    /// be the current one, and the session must exist and not be disposed. The event then counts as
    /// watched when it has no intersects, or when at least one intersect tile has grid data in the
    /// cache.
    /// </summary>
    private void OnRealmEvent(object sender, EventArgs e)
    {
        if (!controller.IsViewingWorldMap())
        {
            return;
        }

        NetworkRealmEventArgs args = (NetworkRealmEventArgs)e;
        NetworkRealmEvent realmEvent = args.realmEvent;
        long currentRealmId = controller.GetCurrentRealmId();
        if (realmEvent.realmUid != currentRealmId)
        {
            return;
        }

        BelsaNex.ClientUnity.Data.GridNodeMold[] intersects = args.realmEvent.intersects;
        GameSession session = GameSession.GetCurrentSession();
        if (session == null || session.IsDisposed)
        {
            return;
        }

        RealmController realmController = session.GetRealmController();

        RealmCache cache = realmController.GetRealmCache(currentRealmId);
        bool watching = false;
        if (intersects == null || intersects.Length == 0)
        {
            // Watching the entire map- process events as normal
            watching = true;
        }
        else
        {
            // Stops at the first intersect whose tile is loaded; e.g. intersects (4,4) and (5,4)
            // with only (5,4) cached still count as watched.
            for (int i = 0; i < intersects.Length; i++)
            {
                BelsaNex.ClientUnity.Data.GridNodeMold node = intersects[i];
                if (cache.GetGridData(node.x, node.y) != null)
                {
                    watching = true;
                    break;
                }
            }
        }

        // Unwatched events go no further than this block. Queuing needs exactly one intersect and
        // an ordinal "remove" type; additions, changes, territory events and march removals are
        // discarded.
        if (!watching)
        {
            if (intersects != null && intersects.Length == 1)
            {
                // Just an event to remove a single item that is within the tile block- 
                //  queue a removal event for animation (if needed)
                if (args.realmEvent.type.Equals("remove", StringComparison.Ordinal))
                {
                    BelsaNex.ClientUnity.Data.GridNodeMold node = intersects[0];
                    // A city uid takes precedence over a location uid. Example: a removal with
                    // cityUid 42 and its single intersect at (3, 7) queues a DeleteCity
                    // transaction for 42 at (3, 7); with both uids at 0 nothing is queued.
                    if (realmEvent.cityUid > 0)
                    {
                        controller.transactionHandler.AddTransaction(
                            new WorldMapTransaction(WorldMapTransactionType.DeleteCity, realmEvent.cityUid, node.x, node.y)
                        );
                    }
                    else if (realmEvent.locationUid > 0)
                    {
                        controller.transactionHandler.AddTransaction(
                            new WorldMapTransaction(WorldMapTransactionType.DeleteLocation, realmEvent.locationUid, node.x, node.y)
                        );
                    }
                }
            }
            return;
        }

        // A switch on a string compares exact values, so a type in other casing, or an unknown
        // type, is ignored.
        switch (args.realmEvent.type)
        {
            case "new": OnNewEvent(args.realmEvent); break;
            case "remove": OnRemoveEvent(args.realmEvent); break;
            case "change": OnChangeEvent(args.realmEvent); break;
            case "territory": OnTerritoryEvent(args.realmEvent); break;
        }
    }

    /// <summary>
    /// True when the securable controller for the given realm has a location with this uid;
    /// UpdateLocation uses it to decide whether to fire securable events.
    /// </summary>
    private bool IsSecurableEvent(long realmUid, long locationUid)
    {
        WorldMapSecurableController securableController = WorldMapSecurableController.Get(realmUid);
        Location location = securableController.GetSecurable(locationUid);
        return location != null;
    }

    /// <summary>
    /// Expires the realm cache for territory changes and then triggers a world update even when no
    /// intersect tile was loaded and nothing was expired.
    /// </summary>
    private void OnTerritoryEvent(NetworkRealmEvent realmEvent)
    {
        // Expire the tile
        BelsaNex.ClientUnity.Data.GridNodeMold[] intersects = realmEvent.intersects;
        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(controller.GetCurrentRealmId());
        // Any loaded node among the intersects expires the whole realm cache, not just that tile.
        // A missing intersect list affects everything, so the whole cache is expired.
        if (intersects == null)
        {
            realmCache.Expire(false);
        }
        // The null test sits in the loop condition, so a missing list skips the loop after the
        // full expiry above; the cache can be expired once per loaded intersect.
        for (int i = 0; intersects != null && i < intersects.Length; i++)
        {
            BelsaNex.ClientUnity.Data.GridNodeMold node = intersects[i];

            RealmGridData gridData = realmCache.GetGridData(node.x, node.y);
            if (gridData != null)
            {
                realmCache.Expire(false);
            }
        }

        // Trigger a territory update
        controller.TriggerWorldUpdate();
    }

    /// <summary>
    /// Handles a removal by the first positive uid, in the order city, location, march; e.g. an
    /// event with cityUid 7 and marchId 3 is treated only as a city removal. A missing or disposed
    /// session ends it early.
    /// </summary>
    private void OnRemoveEvent(NetworkRealmEvent realmEvent)
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null || session.IsDisposed)
        {
            return;
        }

        RealmController realmController = session.realmController;

        RealmCache realmCache = realmController.GetRealmCache(controller.GetCurrentRealmId());
        Player player = (Player)session.GetPlayer();

        if (realmEvent.cityUid > 0)
        {
            if (player.GetCity(realmEvent.cityUid) != null)
            {
                // Can happen if the player is relocating the city- get events for both the remove
                // and update- so we shouldn't remove it
                return;
            }

            // City removed
            for (int i = 0; realmEvent.intersects != null && i < realmEvent.intersects.Length; i++)
            {
                // The city is removed from every loaded intersect tile that holds it, and the
                // controller is told once for each tile where RemoveCityById returned a city.
                BelsaNex.ClientUnity.Data.GridNodeMold node = realmEvent.intersects[i];
                RealmGridData gridData = realmCache.GetGridData(node.x, node.y);
                if (gridData != null)
                {
                    MeltaTro.Data.City city = gridData.RemoveCityById(realmEvent.cityUid);
                    if (city != null)
                    {
                        controller.RemoveCity(city);
                    }
                }
            }
        }
        else if (realmEvent.locationUid > 0)
        {
            // location removed
            for (int i = 0; realmEvent.intersects != null && i < realmEvent.intersects.Length; i++)
            {
                // Locations follow the same per-tile removal as cities; tiles not in the cache are
                // skipped.
                BelsaNex.ClientUnity.Data.GridNodeMold node = realmEvent.intersects[i];
                RealmGridData gridData = realmCache.GetGridData(node.x, node.y);
                if (gridData != null)
                {
                    MeltaTro.Data.Location location = gridData.RemoveLocationById(realmEvent.locationUid);
                    if (location != null)
                    {
                        controller.RemoveLocation(location);
                    }
                }
            }
        }
        else if (realmEvent.marchId > 0)
        {
            // march removed
            if (player.UniqueId == realmEvent.playerUid)
            {
                // Don't remove the player march here (watch the player)
                return;
            }

            // Another player's march is removed from each loaded tile's grid data, then from the
            // march controller and the realm march cache; those last two removals run even when no
            // tile is loaded or the list is null.
            if (realmEvent.intersects != null)
            {
                for (int i = 0; i < realmEvent.intersects.Length; i++)
                {
                    BelsaNex.ClientUnity.Data.GridNodeMold node = realmEvent.intersects[i];
                    RealmGridData gridData = realmCache.GetGridData(node.x, node.y);
                    if (gridData != null)
                    {
                        gridData.RemoveMarchById(realmEvent.playerUid, realmEvent.marchId);
                    }
                }
            }

            controller.marchController.RemoveMarch(
                realmEvent.playerUid,
                realmEvent.marchId
            );

            realmCache.GetMarchCache().RemoveMarch(realmEvent.playerUid, realmEvent.marchId);
        }
    }

    /// <summary>
    /// Adds a newly reported location, city or march to the cache and the map. A None result only
    /// logs a warning, and city or march events carrying the current player are dropped before any
    /// cache work.
    /// </summary>
    private void OnNewEvent(NetworkRealmEvent realmEvent)
    {

        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            LogUtils.LogError("Missing player in realm event");
            return;
        }

        GameSession session = GameSession.GetCurrentSession();
        RealmController realmController = session.realmController;

        if (realmEvent.dataResult == RealmLoadResult.None)
        {
            LogUtils.LogWarning("Nothing to update in realm event");
            return;
        }
        else if (realmEvent.dataResult == RealmLoadResult.City || realmEvent.dataResult == RealmLoadResult.March)
        {
            // Ignore city/march events if the player added their own city/march
            if (realmEvent.GetPlayer() != null && realmEvent.GetPlayer().UniqueId == Player.GetCurrentPlayer().UniqueId)
            {
                // The player has processed this change already!
                return;
            }
        }

        RealmCache realmCache = realmController.GetRealmCache(controller.GetCurrentRealmId());
        if (realmEvent.dataResult == RealmLoadResult.Location)
        {
            // new location
            Location location = realmEvent.GetLocation();
            if (location == null)
            {
                LogUtils.LogError("Missing location in realm event");
                return;
            }

            // The location joins the tile's grid data only if that tile is cached, but the
            // controller is updated either way with the third argument true.
            RealmGridData gridData = realmCache.GetGridDataFromTile(location.X, location.Y);
            if (gridData != null)
            {
                gridData.AddLocation(location);
            }

            controller.UpdateLocation(location, controller.GetCameraTile(), true);
        }
        else if (realmEvent.dataResult == RealmLoadResult.City)
        {
            Player cityPlayer = realmEvent.GetPlayer();
            if (cityPlayer == null)
            {
                LogUtils.LogError("Missing player in realm event: " + realmEvent.dataResult);
                return;
            }

            // Only other players' cities are added; an event for the current player's own city
            // does nothing here.
            if (cityPlayer.UniqueId != player.GetUniqueId())
            {
                // new city (someone moved into a territory)
                MeltaTro.Data.City city = realmEvent.GetCity();
                if (city == null)
                {
                    LogUtils.LogError("Missing city in realm event: " + realmEvent.dataResult + " Cities: " + cityPlayer.GetCities().Count + " city: "+realmEvent.cityUid + " march: " + realmEvent.marchId);
                    return;
                }
                // The city joins its tile's grid data when that tile is cached. The territory
                // around it then takes the owner's alliance id when the owner has an alliance and
                // can capture territory, else -1; e.g. alliance 500 gives 500, and no alliance
                // gives -1.
                RealmGridData gridData = realmCache.GetGridDataFromTile(city.X, city.Y);
                if (gridData != null)
                {
                    gridData.AddCity(cityPlayer, city);
                }

                // We can update the tile surround information locally
                realmCache.UpdateSurroundingTerritory(city.X, city.Y,
                    cityPlayer.HasAlliance() && cityPlayer.CanCaptureTerritory() ? cityPlayer.allianceUID.GetUniqueId() : -1);

                controller.AddCity(city);
            }
        }
        else if (realmEvent.dataResult == RealmLoadResult.March)
        {
            Player marchPlayer = realmEvent.GetPlayer();
            March march = realmEvent.GetMarch();
            if (marchPlayer == null)
            {
                LogUtils.LogError("Missing player in realm event: " + realmEvent.dataResult);
                return;
            }
            if (march == null)
            {
                LogUtils.LogWarning("Missing march in realm event");
                return;
            }


            // Another player's march goes through UpdateMarch with spawning allowed, so it is
            // added to the march cache and spawned on the map when not yet present.
            if (marchPlayer.UniqueId != player.GetUniqueId())
            {
                // march of another player
                UpdateMarch(marchPlayer, march);
            }
            else
            {
                // It can be both an update and a new event- so update the local player's march here.
                March localMarch = player.GetMarch(march.Id);
                // For the current player's march nothing changes here; an error is logged only
                // when the player holds no march with that id.
                if (localMarch == null)
                {
                    LogUtils.LogError("March realm event contained an unknown player march: "
                        + march.Id + " Intent: " + march.Intent + " Stage: " + march.Stage);
                }
            }
        }
    }

    /// <summary>
    /// Applies an updated city, location or march to whatever copy the cache already holds; a None
    /// result only logs a warning.
    /// </summary>
    private void OnChangeEvent(NetworkRealmEvent realmEvent)
    {
        GameSession session = GameSession.GetCurrentSession();
        RealmController realmController = session.realmController;
        RealmCache realmCache = realmController.GetRealmCache(controller.GetCurrentRealmId());

        Player player = (Player)session.GetPlayer();

        if (realmEvent.dataResult == RealmLoadResult.None)
        {
            LogUtils.LogWarning("Nothing to update");
            return;
        }

        if (realmEvent.dataResult == RealmLoadResult.City)
        {
            long cityUid = realmEvent.GetCity().UniqueIdObject.GetUniqueId();

            if (player.GetCity(cityUid) != null)
            {
                // This happens when there is both a remove and a change event- since the 
                // local player data should be up to date, we can ignore the update
                return;
            }

            // Pass along to the relevant cache
            MeltaTro.Data.City cachedCity = null;
            // Takes the first loaded intersect tile holding the city. With no match, previous
            // stays null and UpdateCity changes nothing, since it only acts on cities it already
            // knows.
            for (int i = 0; i < realmEvent.intersects.Length; i++)
            {
                BelsaNex.ClientUnity.Data.GridNodeMold node = realmEvent.intersects[i];
                RealmGridData gridData = realmCache.GetGridData(node.x, node.y);
                if (gridData != null)
                {
                    MeltaTro.Data.City city = gridData.GetCityById(cityUid);
                    if (city != null)
                    {
                        cachedCity = city;
                        break;
                    }
                }
            }

            UpdateCity(cachedCity, realmEvent.GetPlayer(), realmEvent.GetCity());
        }
        else if (realmEvent.dataResult == RealmLoadResult.Location)
        {
            long locationUid = realmEvent.GetLocation().UniqueId;

            // Pass along to the relevant cache
            Location cachedLocation = null;
            // Locations are looked up the same way, but a location with no cached copy is added as
            // new by UpdateLocation.
            for (int i = 0; i < realmEvent.intersects.Length; i++)
            {
                BelsaNex.ClientUnity.Data.GridNodeMold node = realmEvent.intersects[i];
                RealmGridData gridData = realmCache.GetGridData(node.x, node.y);
                if (gridData != null)
                {
                    Location location = gridData.GetLocationById(locationUid);
                    if (location != null)
                    {
                        cachedLocation = location;
                        break;
                    }
                }
            }

            UpdateLocation(cachedLocation, realmEvent.GetLocation());
        }
        else if (realmEvent.dataResult == RealmLoadResult.March)
        {
            Player marchPlayer = realmEvent.GetPlayer();
            if (player.UniqueId == marchPlayer.UniqueId)
            {
                // Player marches are handled separately
                return;
            }

            // The march controller's copy, if any, supplies the previous model; the realm march
            // cache is updated inside UpdateMarch.
            WorldMapMarch localMarch = controller.marchController.GetMarch(marchPlayer.UniqueId, realmEvent.GetMarch().Id);
            March previous = localMarch != null ? localMarch.March : null;
            UpdateMarch(previous, marchPlayer, realmEvent.GetMarch());
        }
    }

    /// <summary>
    /// Requires the event player's march list to hold at least one march; a null or empty list
    /// drops the update with a warning.
    /// </summary>
    private void UpdateMarch(March previous, Player player, March march)
    {
        // We need to process the march for all the relevant cached realm data
        List<March> cachedMarches = player.GetMarches();

        // When we receive marches after the initial realm data, there should usually only be a single 
        // item in the list (realm events only send one item per server realm cache, not client cache)
        if (cachedMarches == null || cachedMarches.Count == 0)
        {
            LogUtils.LogWarning("Update ignored, march not provided!");
            return;
        }
        else if (cachedMarches.Count > 1)
        {
            // Several marches are logged as e.g. "March Id: 3, March Id: 8", and the update still
            // goes on with the march from the event.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (March item in cachedMarches)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append("March Id: " + item.Id);
            }
            LogUtils.LogError("Multiple marches received when updating: " + sb.ToString());
        }

        // Update the march
        if (march != null)
        {
            // Delegates to the three-argument overload with spawning allowed.
            UpdateMarch(player, march);
        }
    }

    /// <summary>
    /// Applies a changed location. With no previous copy it is added as new. With a previous copy
    /// on another tile, it moves between grid data entries and is removed from the controller. On
    /// the same tile, the grid data is updated and securable events may fire.
    /// </summary>
    private void UpdateLocation(Location previous, Location location)
    {
        GameSession session = GameSession.GetCurrentSession();
        RealmController realmController = session.realmController;
        RealmCache realmCache = realmController.GetRealmCache(controller.GetCurrentRealmId());

        if (previous != null)
        {
            // Check that the tile has not moved
            bool movedTile = (previous.X != location.X || previous.Y != location.Y);
            if (movedTile)
            {
                // remove from prev tile
                RealmGridData gridDataA = realmCache.GetGridDataFromTile(previous.X, previous.Y);
                if (gridDataA != null)
                {
                    gridDataA.RemoveLocationById(previous.UniqueId);
                }
                // The old rendering is removed here and the final UpdateLocation below draws the
                // location at its new tile; the securable checks are skipped on a move.
                controller.RemoveLocation(previous);

                RealmGridData gridDataB = realmCache.GetGridDataFromTile(location.X, location.Y);
                if (gridDataB != null)
                {
                    gridDataB.AddLocation(location);
                }
            }
            else
            {
                // Update the cache and the local player
                RealmGridData gridData = realmCache.GetGridDataFromTile(location.X, location.Y);
                if (gridData != null)
                {
                    gridData.UpdateLocation(location);
                }

                // Mothership and silo checks apply only to locations the securable controller
                // knows for the current realm; AllianceControlUpdated fires for every such update
                // whatever the location type.
                if (IsSecurableEvent(controller.GetCurrentRealmId(), location.UniqueId))
                {
                    // Get the alliance state
                    if (location.IsMotherShip())
                    {
                        MothershipStatusType prevState = AllianceUtils.GetMothershipState(previous);
                        MothershipStatusType newState = AllianceUtils.GetMothershipState(location);
                        // Only an actual state change fires MotherShipStateChanged, carrying the
                        // old state alongside the new location.
                        if (prevState != newState)
                        {
                            PlayerEvents.FireSecurableEvent(
                                new SecurableEventArgs(SecurableEventType.MotherShipStateChanged, prevState, location)
                            );

                        }
                    }
                    else if (location.IsMissileSilo())
                    {
                        // Update silo information
                        if (previous.ExpireTime <= 0 && location.ExpireTime > 0)
                        {
                            // A silo counts as captured when its expire time goes from zero or
                            // less to a positive value, e.g. 0 to 3600; a silo that already had a
                            // positive expire time fires nothing here.
                            PlayerEvents.FireSecurableEvent(new SecurableEventArgs(SecurableEventType.SiloCaptured));
                        }

                        // Copy silo status data since ClientUnity expects this for rendering
                        WorldMapController worldMapController = WorldMapController.Get();

                        // The realm id comes from the view of WorldMapController.Get(), and the
                        // silo from the parameterless WorldMapSecurableController.Get(); a silo
                        // not found there is skipped.
                        long worldMapRealmUid = worldMapController.worldMapView.GetViewingRealm();
                        WorldMapSilo silo = WorldMapSecurableController.Get().GetSilo(location);
                        if (silo != null)
                        {
                            WonderUtils.CopySiloState(location, silo.GetLocation(), worldMapRealmUid);
                        }
                    }

                    PlayerEvents.FireSecurableEvent(
                        new SecurableEventArgs(SecurableEventType.AllianceControlUpdated, location)
                    );
                }
            }

            // Runs for both the moved and unmoved cases; a location with no previous copy takes
            // the else branch instead, which passes true.
            controller.UpdateLocation(location, controller.GetCameraTile());
        }
        else
        {
            RealmGridData gridData = realmCache.GetGridDataFromTile(location.X, location.Y);
            if (gridData != null)
            {
                gridData.AddLocation(location);
            }

            controller.UpdateLocation(location, controller.GetCameraTile(), true);
        }
    }

    /// <summary>
    /// Applies a changed city against its cached copy. A null city logs an error, and a null
    /// previous copy leaves everything untouched. A moved city updates grid data, surrounding
    /// territory and the controller; an unmoved city is updated in place, or re-created when its
    /// alliance changed.
    /// </summary>
    private void UpdateCity(MeltaTro.Data.City previous, Player player, MeltaTro.Data.City city)
    {
        GameSession session = GameSession.GetCurrentSession();
        RealmController realmController = session.realmController;
        RealmCache realmCache = realmController.GetRealmCache(controller.GetCurrentRealmId());

        if (city == null)
        {
            LogUtils.LogError("City was null in update");
            return;
        }

        if (previous != null)
        {
            bool locationChanged = previous.X != city.X || previous.Y != city.Y;
            if (locationChanged)
            {
                // remove from prev tile
                RealmGridData gridDataA = realmCache.GetGridDataFromTile(previous.X, previous.Y);
                if (gridDataA != null)
                {
                    gridDataA.RemoveCityById(previous.UniqueIdObject.GetUniqueId());
                }
                controller.RemoveCity(previous);

                // The new tile's grid data gains the city. The old surroundings are then reset to
                // -1, and the new surroundings take the player's alliance id when the player has
                // an alliance and can capture territory, else -1.
                RealmGridData gridDataB = realmCache.GetGridDataFromTile(city.X, city.Y);
                if (gridDataB != null)
                {
                    gridDataB.AddCity(player, city);
                }

                // We can update the tile surround information locally
                realmCache.UpdateSurroundingTerritory(previous.X, previous.Y, -1);
                realmCache.UpdateSurroundingTerritory(city.X, city.Y,
                    player.HasAlliance() && player.CanCaptureTerritory() ? player.allianceUID.GetUniqueId() : -1);

                controller.AddCity(city);
            }
            else
            {
                // uiUpdate is set when the cached owner's alliance differs from the event player's
                // by the != operator; a cached city with no owner never sets it.
                bool uiUpdate = false;

                // left the alliance- need to update the localization and render flag
                if (previous.Owner != null && previous.Owner.allianceUID != player.allianceUID)
                {
                    uiUpdate = true;
                }

                RealmGridData gridData = realmCache.GetGridDataFromTile(city.X, city.Y);
                if (gridData != null)
                {
                    gridData.UpdateCity(player, city);
                }

                // Update the tile alliance information (so that
                // badges etc will update when the city is removed)
                if (uiUpdate)
                {
                    TerritoryTile territoryTile = realmCache.GetTerritoryFromTile(city.X, city.Y);
                    if (territoryTile != null)
                    {
                        TerritoryTileInstance territoryTileInstance;
                        // An immutable territory tile is replaced by an instance from ToInstance
                        // before editing, and a mutable one is cast and edited directly; either
                        // way the result is written back through UpdateTerritoryTile.
                        if (territoryTile.IsImmutable())
                        {
                            territoryTileInstance = territoryTile.ToInstance();
                        }
                        else
                        {
                            territoryTileInstance = (TerritoryTileInstance)territoryTile;
                        }

                        // A player with an alliance id writes that id into the tile; otherwise 0
                        // is written, unlike the -1 used for surrounding territory.
                        if (player.allianceUID.HasUniqueId())
                        {
                            // Set the owner to the foreign alliance in the tile
                            territoryTileInstance.SetAllianceUid(player.allianceUID.GetUniqueId());
                        }
                        else
                        {
                            territoryTileInstance.SetAllianceUid(0);
                        }
                        realmCache.UpdateTerritoryTile(city.X, city.Y, territoryTileInstance);
                    }
                }

                // Need to handle the case of the city that has been moved to another alliance- so the badge and 
                // localization for the city is re-created
                if (uiUpdate)
                {
                    // Needs to have the old owners badge removed etc
                    controller.RemoveCity(previous, false);
                    // RemoveCity runs with false as its second argument, then UpdateCity with
                    // true; without an alliance change only the plain UpdateCity below runs.
                    controller.UpdateCity(player, city, controller.GetCameraTile(), true);
                }
                else
                {
                    controller.UpdateCity(player, city, controller.GetCameraTile());
                }
            }
        }
    }

    /// <summary>
    /// Keeps two copies of a march in step: the RealmMarch in the realm march cache and the
    /// WorldMapMarch in the march controller. Missing entries are created only when spawn is true,
    /// and existing entries holding a different March object are updated in place from the incoming
    /// one.
    /// </summary>
    private void UpdateMarch(Player player, March march, bool spawn = true)
    {
        GameSession session = GameSession.GetCurrentSession();
        RealmController realmController = session.realmController;
        RealmCache realmCache = realmController.GetRealmCache(controller.GetCurrentRealmId());

        RealmMarchCache realmMarchCache = realmCache.GetMarchCache();
        RealmMarch realmMarch = realmMarchCache.GetMarch(player, march);

        March previous = null;
        if (realmMarch == null)
        {
            if (spawn)
            {
                realmMarchCache.AddMarch(new RealmMarch(player, march));
            }
        }
        else if (!ReferenceEquals(realmMarch.march, march))
        {
            // Remembers the cached object before updating it, so the view step can tell whether it
            // holds that same object.
            previous = realmMarch.march;
            realmMarch.march.Update(march);
        }

        WorldMapMarch localMarch = controller.marchController.GetMarch(player, march);
        if (localMarch == null)
        {
            if (spawn)
            {
                controller.marchController.SpawnMarch(player, march);
            }
        }
        else
        {
            if (!ReferenceEquals(localMarch.March, march))
            {
                // Avoids updating one object twice. Example: cache and view both hold march A and
                // B arrives; the cache updates A from B and records A as previous, so the view's A
                // is not updated again.
                if (previous == null || !ReferenceEquals(previous, localMarch.March))
                {
                    localMarch.March.Update(march);
                }
            }

            // An existing view march is refreshed even when its object already is the incoming
            // march.
            controller.marchController.UpdateWorldMarch(localMarch);
        }
    }
}
