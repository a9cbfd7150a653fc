/*
 * Drives the 3D world map view by following the camera, working out which tiles around it are in
 * range, and drawing cities and map locations there from pooled objects. Camera events feed
 * UpdateCameraBounds and TriggerWorldUpdate, which either run UpdateWorldFromCamera at once or
 * defer it through a coroutine. That method drops pooled objects outside the tile bounds and hands
 * the visible grids to LoadMap. LoadMap draws the grid data the realm cache already holds and asks
 * the realm controller for grids that are missing or expired; new grid data returns through
 * OnRealmUpdate into LoadGrid. City arrivals, moves and removals run through teleport animations
 * whose callbacks update the pools, and OnDisable undoes everything OnEnable subscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using UnityEngine;

/// <summary>
/// This class is the brains of the 3d world map for MeltaTro. It has control
/// over what is loaded and not loaded from the server through the RealmController
/// based on the camera. It creates and updates various pooled graphics and handles
/// camera and world interaction through the camera controller. This class also
/// holds a reference to the CameraController for additional data storage and actions.
/// </summary>
public class WorldMapController : MonoBehaviour
{
    /// <summary>
    /// World Y used for city and location objects; GetLocationHeight lowers it by 5 for harvest and
    /// unit tiles.
    /// </summary>
    public static readonly float ObjectHeight = 60;
    public static readonly float ExplosionHeight = 70;

    /// <summary>
    /// Converts world-space x/z into tile coordinates for GetCameraTile and UpdateCameraBounds, so
    /// the camera bounds depend on it being assigned.
    /// </summary>
    public WorldSelectionController selectionController;
    [NonSerialized] public WorldMapMarchController marchController;
    [NonSerialized] public WorldMapTeleportController teleportController;
    [NonSerialized] public WorldMapTransactionHandler transactionHandler;
    public CameraController cameraController;
    public WorldMapBuilder builder;
    public TerritoryMeshManager territoryMeshManager;
    public MothershipTile motherShip;

    /// <summary>
    /// Set in OnEnable only when a game session exists; LoadMap and UpdateWorldFromCamera read it
    /// without a null check.
    /// </summary>
    private RealmController realmController;
    private WorldMapEventListener realmEventListener;
    private WorldMapContestingController contestingController;
    /// <summary>
    /// Each pool holds the on-screen objects of one kind, keyed by tile, and GetLocationPool or
    /// GetCityPool picks the pool for a piece of data.
    /// </summary>
    private WorldMapObjectPool resourceIndicators;
    private WorldMapObjectPool shardMines;
    private WorldMapObjectPool neutroniumVeins;
    private WorldMapObjectPool alienActivityIndicators;
    private WorldMapObjectPool alienActivityMaxIndicators;
    private WorldMapObjectPool missileSilos;
    private WorldMapObjectPool covertIndicators;
    private WorldMapObjectPool crashedDropshipIndicators;
    private WorldMapObjectPool researchStationIndicators;
    private WorldMapObjectPool invaderIndicators;
    private WorldMapObjectPool invaderEpicIndicators;
    private WorldMapObjectPool outpostsShared;
    private WorldMapObjectPool citiesShared;
    /// <summary>
    /// Seconds used both to debounce TriggerWorldUpdate and to throttle OnCameraMoved; zero or less
    /// makes TriggerWorldUpdate update immediately.
    /// </summary>
    public float panningLoadDelay = 0.15f;

    /// <summary>
    /// Time before which a deferred update waits, and after which OnCameraMoved may run another
    /// update; both paths write it.
    /// </summary>
    private float nextMapUpdateTime;
    /// <summary>
    /// True while a DelayedUpdate coroutine is waiting, so repeated triggers only push the deadline
    /// back instead of starting more coroutines.
    /// </summary>
    private bool updateScheduled;

    /// <summary>
    /// Inclusive minimum tile corner of the area treated as visible; cameraTileBoundsB is the
    /// inclusive maximum corner.
    /// </summary>
    private RealmVectorStruct cameraTileBoundsA;
    private RealmVectorStruct cameraTileBoundsB;
    public WorldMapView worldMapView;

    /// <summary>
    /// The destroyed-city marker stays fully shown for 20 seconds after it starts, then fades out
    /// over 5 seconds, so it exists for 25 seconds in total.
    /// </summary>
    private static readonly float DestroyedCityDurationTime = 20f;
    private static readonly float DestroyedCityFadeInTime = 0.3f;
    private static readonly float DestroyedCityFadeOutTime = 5f;
    /// <summary>
    /// White with zero alpha, so a new destroyed-city sprite starts invisible and fades in.
    /// </summary>
    private static readonly Color ClearWhite = new Color(1, 1, 1, 0);

    /// <summary>
    /// Set at the end of Awake; the Deactivate methods return early until then because the pools do
    /// not exist yet.
    /// </summary>
    private bool awake;
    private bool enableContestingController = true;
    /// <summary>
    /// Only gates the grid request at the end of LoadMap; cached grid data is still drawn while
    /// updates are disabled.
    /// </summary>
    private bool enableWorldUpdates = true;

    /// <summary>
    /// Helper controllers are created here, before Awake, so they exist when OnEnable calls into
    /// them; each one that takes this keeps a reference back to the controller.
    /// </summary>
    public WorldMapController()
    {
        this.marchController = new WorldMapMarchController(this);
        this.teleportController = new WorldMapTeleportController(this);
        this.realmEventListener = new WorldMapEventListener(this);
        this.worldMapView = new WorldMapView(this);
        this.contestingController = new WorldMapContestingController();
        this.transactionHandler = new WorldMapTransactionHandler();
    }

    public bool IsActive()
    {
        return !this.IsDestroyed() && this.gameObject.activeSelf;
    }

    public void Awake()
    {
        // Every pool is created with a null first argument and the prefab for its kind, read from
        // the tile info panel resources.
        TileSelectionResources tileSelectionResources = ResourceManager.GetTileInfoPanelResources();
        resourceIndicators = new WorldMapObjectPool(null, tileSelectionResources.resourceIndicator);
        shardMines = new WorldMapObjectPool(null, tileSelectionResources.shardMinePrefab);
        neutroniumVeins = new WorldMapObjectPool(null, tileSelectionResources.neutroniumPrefab);
        alienActivityIndicators = new WorldMapObjectPool(null, tileSelectionResources.alienActivityPrefab);
        alienActivityMaxIndicators = new WorldMapObjectPool(null, tileSelectionResources.alienActivityMaxPrefab);
        missileSilos = new WorldMapObjectPool(null, tileSelectionResources.missileSiloPrefab);
        covertIndicators = new WorldMapObjectPool(null, tileSelectionResources.covertActivityPrefab);
        crashedDropshipIndicators = new WorldMapObjectPool(null, tileSelectionResources.crashedDropshipPrefab);
        researchStationIndicators = new WorldMapObjectPool(null, tileSelectionResources.covertTestingStationPrefab);
        invaderIndicators = new WorldMapObjectPool(null, tileSelectionResources.invaderPrefab);
        invaderEpicIndicators = new WorldMapObjectPool(null, tileSelectionResources.invaderEpicPrefab);
        outpostsShared = new WorldMapObjectPool(null, tileSelectionResources.sharedOutpostPrefab);
        citiesShared = new WorldMapObjectPool(null, tileSelectionResources.sharedCityPrefab);

        // The contesting controller is initialised once here, while LoadGrid and UpdateCity keep
        // feeding it cities afterwards.
        if (enableContestingController)
        {
            contestingController.Init();
        }

        awake = true;
    }

    public void OnEnable()
    {
        // These handlers are removed in OnDisable with the same set, so each enable adds exactly
        // one subscription per event.
        cameraController.CameraStopped += OnCameraStopped;
        cameraController.CameraMoved += OnCameraMoved;
        cameraController.CameraZoomed += OnCameraZoomed;
        cameraController.OnDragChanged += OnDragChanged;
        cameraController.ZoomCompleted += OnZoomCompleted;

        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            this.realmController = session.GetRealmController();
            this.realmController.RealmGridUpdateEvent += OnRealmUpdate;
            this.realmController.TerritoryUpdateEvent += OnTerritoryUpdate;
            this.realmController.requestQueue.RequestChangedEvent += OnRealmGridRequestChanged;
        }
        // Reconnecting to the server runs OnTcpStateChange, which resets the map state and reloads
        // it.
        TcpConnectionStateHandler connectionState = GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler();
        connectionState.StateChangeEvent += OnTcpStateChange;
        // Bounds are computed before LoadHome because UpdateCity skips any city outside them.
        UpdateCameraBounds();
        LoadHome();
        marchController.OnEnable();
        teleportController.OnEnable();
        // The 0.5-second march tick is started only if not already running; OnDisable stops it
        // with CancelInvoke.
        if (!this.IsInvoking("MarchUpdate"))
        {
            InvokeRepeating("MarchUpdate", 0.5f, 0.5f);
        }
        // Cleared so the next TriggerWorldUpdate can start a fresh DelayedUpdate even if an
        // earlier one never reached its end.
        this.updateScheduled = false;
    }

    public void Start()
    {
        // Pre-creates objects in the most common pools; the counts are how many each pool is
        // filled with before use.
        resourceIndicators.Fill(5);
        neutroniumVeins.Fill(5);
        alienActivityIndicators.Fill(5);
        alienActivityMaxIndicators.Fill(1);
        outpostsShared.Fill(5);
        citiesShared.Fill(10);
    }

    void OnTcpStateChange(object sender, EventArgs e)
    {
        // The handler passes the new connection state as the sender, so the cast only works for
        // that event source.
        TcpConnectionState state = (TcpConnectionState)sender;
        if (state == TcpConnectionState.CONNECTED)
        {
            RealmCache cache = RealmController.Get().GetRealmCache(worldMapView.GetViewingRealm());
            // Expires the cached grid data of the viewed realm so the TriggerWorldUpdate below
            // requests it again instead of treating it as current.
            cache.Expire(true);
            marchController.ClearMarches(); // Force a reset as it is likely some new march information was lost
            transactionHandler.ClearTransactions(); // Force a reset as march information was lost and so are any prior move transaction requests
            LoadHome();
            TriggerWorldUpdate();
        }
    }

    public void MarchUpdate()
    {
        marchController.UpdateMarches();
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        // Runs only on resume; a false pauseStatus means the application has come back to the
        // foreground.
        if (!pauseStatus)
        {
            GameSession session = GameSession.GetCurrentSession();
            // A negative viewing realm id is taken as no realm being viewed, so nothing is
            // expired.
            if (session != null && worldMapView.GetViewingRealm() >= 0)
            {
                RealmCache cache = session.GetRealmController().GetRealmCache(worldMapView.GetViewingRealm());
                cache.Expire(false); // Force a reset as the map may gotten out of sync due to timeouts or poor cell connections
                if (IsActive())
                {
                    TriggerWorldUpdate();
                }
            }
        }
    }

    public void OnDisable()
    {
        // Mirror of OnEnable; the realm controller is fetched again from the session rather than
        // trusting the stored field.
        cameraController.CameraStopped -= OnCameraStopped;
        cameraController.CameraMoved -= OnCameraMoved;
        cameraController.CameraZoomed -= OnCameraZoomed;
        cameraController.OnDragChanged -= OnDragChanged;
        cameraController.ZoomCompleted -= OnZoomCompleted;

        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            this.realmController = session.GetRealmController();
            this.realmController.RealmGridUpdateEvent -= OnRealmUpdate;
            this.realmController.TerritoryUpdateEvent -= OnTerritoryUpdate;
            this.realmController.requestQueue.RequestChangedEvent -= OnRealmGridRequestChanged;
            this.realmEventListener.OnDisable();
        }
        TcpConnectionStateHandler connectionState = GameManager.GetNetworkHandlerHelper().GetConnectionStateHandler();
        connectionState.StateChangeEvent -= OnTcpStateChange;
        // Turns the loading swirl off so it does not stay visible after a request in flight when
        // the map was disabled.
        SetSwirlEnabled(false);

        marchController.OnDisable();
        teleportController.OnDisable();
        // Marches, transactions, pooled objects, territory meshes and the mothership are all
        // reset, so the next OnEnable rebuilds the map from scratch.
        marchController.ClearMarches();
        transactionHandler.ClearTransactions();
        DeactivateAll();

        // Stops the repeating MarchUpdate call started in OnEnable.
        this.CancelInvoke();

        territoryMeshManager.ClearMeshData();
        if (motherShip != null)
        {
            motherShip.gameObject.SetActive(false);
        }

        this.updateScheduled = false;
    }

    public void OnDestroy()
    {
        this.realmEventListener.OnDisable();
    }

    public void DisableSwirl()
    {
        SetSwirlEnabled(false);
    }

    /// <summary>
    /// Null checks cover a missing UI controller, HUD panel or swirl object, in which case the call
    /// does nothing.
    /// </summary>
    private void SetSwirlEnabled(bool enabled)
    {
        UIController uiController = UIController.GetUIController();
        if (uiController != null &&
            uiController.mainHudPanel != null &&
            uiController.mainHudPanel.loadingSwirl != null)
        {
            uiController.mainHudPanel.loadingSwirl.SetActive(enabled);
        }
    }

    public Boolean IsWorldUpdatesEnabled()
    {
        return this.enableWorldUpdates;
    }

    public void DisableWorldUpdates()
    {
        this.enableWorldUpdates = false;
    }

    public void EnableWorldUpdates()
    {
        this.enableWorldUpdates = true;
    }

    /// <summary>
    /// Order of checks decides the pool when a location could match several kinds: harvest first,
    /// then unit tiles, shard mines, resource tiles, missile silos and monster tiles. Returns null,
    /// with a log, for a unit tile without units or an unknown subtype, and callers skip drawing in
    /// that case.
    /// </summary>
    private WorldMapObjectPool GetLocationPool(Location location)
    {
        if (location.IsHarvestTile())
        {
            return neutroniumVeins;
        }
        else if (location.IsUnitTile())
        {
            if (location.HasUnits())
            {
                // Among unit tiles with units, aliens of level 9 or above get the max pool, black
                // ops sectors and crashed dropships have their own pools, and every other base
                // type falls through to the research station pool.
                WorldLocationBaseType wltype = EnumUtils.GetWorldLocationBaseType(location.Subtype);
                if (wltype == WorldLocationBaseType.Aliens)
                {
                    if (location.Level >= 9)
                    {
                        return alienActivityMaxIndicators;
                    }
                    return alienActivityIndicators;
                }
                else if (wltype == WorldLocationBaseType.BlackOpsSector)
                {
                    return covertIndicators;
                }
                else if (wltype == WorldLocationBaseType.CrashedDropship)
                {
                    return crashedDropshipIndicators;
                }
                return researchStationIndicators;
            }
            else
            {
                LogUtils.LogWarning("Blackops indicator needs to be implemented");
                return null;
            }
        }
        else if (location.IsShardMine())
        {
            return shardMines;
        }
        else if (location.IsResourceTile())
        {
            return resourceIndicators;
        }
        else if (location.IsMissileSilo())
        {
            return missileSilos;
        }
        else if (location.IsMonsterTile())
        {
            // Monster tiles split at level 6: level 5 uses invaderIndicators, level 6 and above
            // uses invaderEpicIndicators.
            if (location.Level >= 6)
            {
                return invaderEpicIndicators;
            }
            return invaderIndicators;
        }
        LogUtils.LogError("No location pool for location: " + location.Subtype);
        return null;
    }

    private WorldMapObjectPool GetCityPool(MeltaTro.Data.City city)
    {
        // Outposts and cities are both shared pools, split only by IsOutpost.
        return city.IsOutpost() ? outpostsShared : citiesShared;
    }

    /// <summary>
    /// Dispatches on the runtime type; a null or any type other than Location or City yields no
    /// pool.
    /// </summary>
    private WorldMapObjectPool GetPool(IRealmLocation realmLocation)
    {
        if (realmLocation == null)
        {
            return null;
        }
        if (realmLocation is Location)
        {
            Location location = (Location) realmLocation;
            return GetLocationPool(location);
        }
        if (realmLocation is MeltaTro.Data.City)
        {
            MeltaTro.Data.City city = (MeltaTro.Data.City) realmLocation;
            return GetCityPool(city);
        }
        return null;
    }

    /// <summary>
    /// Only refreshes a city that already has an object at its tile; with spawn false, UpdateCity
    /// never activates a new one.
    /// </summary>
    public void UpdatePlayerCity(MeltaTro.Data.City city)
    {
        if (!IsActive())
        {
            return;
        }

        WorldMapObjectPool pool = GetPool(city);
        IWorldMapPoolable oldPoolable = pool.GetObjectAt(city.X, city.Y);
        if (oldPoolable != null)
        {
            UpdateCity(city.Owner, city, GetCameraTile(), false);
        }
    }

    public void AddCity(MeltaTro.Data.City city)
    {
        // The city is drawn only when the teleport-in animation triggers, through
        // OnCityTeleportInComplete.
        Teleport teleport = teleportController.TeleportIn(city, GetPosition(city.X, city.Y, ObjectHeight));
        teleport.TeleportAnimationTrigged += OnCityTeleportInComplete;
    }

    public void MoveCity(MeltaTro.Data.City city, int oldX, int oldY, int x, int y)
    {
        if (!IsActive())
        {
            return;
        }

        // The pool and old object are captured by the lambda below, so the old object is removed
        // only once the teleport-out animation triggers.
        WorldMapObjectPool pool = GetPool(city);
        IWorldMapPoolable oldPoolable = pool.GetObjectAt(oldX, oldY);
        if (oldPoolable != null)
        {
            TeleportOut teleportOut = teleportController.TeleportOut(city, GetPosition(oldX, oldY, ObjectHeight));
            // If the controller went inactive during the animation, the teleport-in and the
            // removal of the old object are both skipped.
            teleportOut.TeleportAnimationTrigged += (Teleport t) =>
            {
                if (!IsActive())
                {
                    return;
                }
                Teleport teleportIn = teleportController.TeleportIn(city, GetPosition(x, y, ObjectHeight));
                teleportIn.TeleportAnimationTrigged += OnCityTeleportInComplete;
                pool.Deactivate(oldPoolable);
            };
        }
        else if (city.Owner.IsCurrentPlayer())
        {
            Teleport teleportIn = teleportController.TeleportIn(city, GetPosition(x, y, ObjectHeight));
            teleportIn.TeleportAnimationTrigged += OnCityTeleportInComplete;
        }
    }

    public void RemoveCity(MeltaTro.Data.City city, bool teleportAnimation = true)
    {
        if (city == null)
        {
            LogUtils.LogWarning("City was null in RemoveCity()");
            return;
        }
        // With animation, removal waits for OnCityTeleportOutComplete; without it, the object at
        // the city's tile is returned to its pool now.
        if (teleportAnimation)
        {
            TeleportOut teleportOut = teleportController.TeleportOut(city, GetPosition(city.X, city.Y, ObjectHeight));
            teleportOut.TeleportAnimationTrigged += OnCityTeleportOutComplete;
        }
        else
        {
            WorldMapObjectPool pool = GetPool(city);
            IWorldMapPoolable cityPoolable = pool.GetObjectAt(city.X, city.Y);
            if (cityPoolable != null)
            {
                pool.Deactivate(cityPoolable);
            }
        }
    }

    private void OnCityTeleportInComplete(Teleport teleport)
    {
        if (!IsActive())
        {
            return;
        }

        MeltaTro.Data.City city = teleport.GetCity();
        // spawn is true, so the city is activated at its tile if it lies inside the current camera
        // bounds.
        UpdateCity(city.Owner, city, GetCameraTile(), true);
    }

    private void OnCityTeleportOutComplete(Teleport teleport)
    {
        if (!IsActive())
        {
            return;
        }

        // Looks up the object by the city's current X and Y, so it only finds it if the city still
        // holds those coordinates.
        MeltaTro.Data.City city = teleport.GetCity();
        WorldMapObjectPool pool = GetPool(city);
        IWorldMapPoolable cityPoolable = pool.GetObjectAt(city.X, city.Y);
        if (cityPoolable != null)
        {
            pool.Deactivate(cityPoolable);
        }
    }

    /// <summary>
    /// Looks only in the missile silo pool; the object at the tile must be an
    /// AbstractLocationCanvas for the cast, and a result that is not a SiloController is logged and
    /// returned as null.
    /// </summary>
    public SiloController GetSiloLocation(int x, int y)
    {
        AbstractLocationCanvas locationCanvas = ((AbstractLocationCanvas) missileSilos.GetObjectAt(x, y));
        if (locationCanvas != null)
        {
            SiloController silo = (locationCanvas as SiloController);
            if (silo != null)
            {
                return silo;
            }
            else
            {
                LogUtils.LogError("Missing silo controller on location.");
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup as the tile overload, but the pool is chosen from the location's kind, so a
    /// non-silo location returns null after logging.
    /// </summary>
    public SiloController GetSiloLocation(Location location)
    {
        if (location == null)
        {
            return null;
        }

        WorldMapObjectPool pool = GetPool(location);
        if (pool == null)
        {
            return null;
        }
        
        AbstractLocationCanvas locationCanvas = ((AbstractLocationCanvas) pool.GetObjectAt(location.X, location.Y));
        if (locationCanvas != null)
        {
            SiloController silo = (locationCanvas as SiloController);
            if (silo != null)
            {
                return silo;
            }
            else
            {
                LogUtils.LogError("Missing silo controller on location.");
            }
        }
        return null;
    }

    public void LaunchNuke(Location location, int targetX, int targetY)
    {
        // The effect starts from the location's tile and targets the given tile at the nuke height
        // offset; it is not kept by this class.
        new SiloLaunchEffect(location.X, location.Y, GetPosition(targetX, targetY, SiloLaunchEffect.NukeHeightOffset), true);
    }

    public void RemoveLocation(Location location)
    {
        if (location == null)
        {
            LogUtils.LogWarning("Location was null in RemoveLocation()");
            return;
        }

        // Removing a neutralized location unlocks its territory tile in the cache and fires the
        // territory event so OnTerritoryUpdate redraws that tile.
        if (location.Neutralize)
        {
            RealmCache cache = RealmController.Get().GetRealmCache(worldMapView.GetViewingRealm());
            TerritoryTile territoryTile = cache.GetTerritoryFromTile(location.X, location.Y);
            if (territoryTile != null && territoryTile.IsLocked())
            {
                ((TerritoryTileInstance)territoryTile).SetLocked(false);
                cache.FireTerritoryUpdateEvent(location.X, location.Y, territoryTile);
            }
        }

        // A location with no pool was never drawn, so there is nothing to deactivate.
        WorldMapObjectPool pool = GetLocationPool(location);
        if (pool == null)
        {
            return;
        }
        IWorldMapPoolable oldIndicator = pool.GetObjectAt(location.X, location.Y);
        if (oldIndicator != null)
        {
            pool.Deactivate(oldIndicator);
        }
    }

    public void DestroyedCity(int x, int y)
    {
        TileSelectionResources tileSelectionResources = ResourceManager.GetTileInfoPanelResources();
        GameObject worldContainer = GameScene.Get().worldObjectGroup;
        // Not pooled: each destroyed city gets its own instance under the world object group, and
        // the coroutine destroys it.
        GameObject deadCity = UnityUtils.Instantiate(tileSelectionResources.cityDestroyedPrefab.gameObject, worldContainer);
        deadCity.transform.localPosition = GetPosition(x, y, ObjectHeight);
        SpriteRenderer cityDestroyed = deadCity.GetComponent<SpriteRenderer>();
        cityDestroyed.color = ClearWhite;
        StartCoroutine(DestroyedCityCoroutine(cityDestroyed));
    }

    private IEnumerator DestroyedCityCoroutine(SpriteRenderer cityDestroyed)
    {
        // Each axis is mirrored with even odds, so the marker can appear in four orientations.
        float flipValueX = UnityEngine.Random.value > 0.5f ? 1 : -1;
        float flipValueY = UnityEngine.Random.value > 0.5f ? 1 : -1;
        DG.Tweening.Sequence scaleSequence = DG.Tweening.DOTween.Sequence();
        // Fade-in and the scale to 24 by 12 run together over 0.3 seconds; the fade-out is
        // inserted at 20 seconds, so it ends at 25 seconds.
        scaleSequence.Append(cityDestroyed.DOFade(1, DestroyedCityFadeInTime));
        scaleSequence.Join(cityDestroyed.transform.DOScale(new Vector3(24 * flipValueX, 12 * flipValueY, 1), DestroyedCityFadeInTime));
        scaleSequence.Insert(DestroyedCityDurationTime, cityDestroyed.DOFade(0, DestroyedCityFadeOutTime));
        scaleSequence.Play();
        // Waits for the 20-second start plus the 5-second fade-out, then destroys the object.
        yield return new WaitForSeconds(DestroyedCityDurationTime + DestroyedCityFadeOutTime);
        Destroy(cityDestroyed.gameObject);
    }

    private void OnRealmGridRequestChanged(object sender, EventArgs e)
    {
        // A non-null sender means a grid request is in flight: the swirl is shown and territory
        // mesh work paused; a null sender reverses both.
        RealmSectorRequest request = sender as RealmSectorRequest;
        SetSwirlEnabled(request != null);
        this.territoryMeshManager.SetPaused(request != null);
    }

    private void OnRealmUpdate (object sender, EventArgs e)
    {
        // Events for any realm other than the one being viewed are ignored.
        RealmCache cache = sender as RealmCache;
        RealmGridArgs args = e as RealmGridArgs;
        if (cache == null || args == null)
        {
            return ;
        }
        if (cache.RealmUid != worldMapView.GetViewingRealm())
        {
            return ;
        }
        // use the grid data args
        RealmGridData gridData = args.gridData;
        // Transactions see the grid data first, then other players' marches are resumed, then
        // cities and locations are drawn.
        this.transactionHandler.HandleGridDataReceived(gridData);
        ResumeGridMarches(gridData);
        LoadGrid(gridData);
    }

    private void ResumeGridMarches(RealmGridData gridData)
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null)
        {
            return;
        }
        List<Player> players = gridData.GetPlayers();
        for (int j = 0; j < players.Count; j++)
        {
            Player player = players[j];
            // All off screen data is resumed and trimmed when reloaded (forced)
            if (player.UniqueId != currentPlayer.UniqueId)
            {
                List<March> playerMarches = player.GetMarches();
                for (int i = 0; i < playerMarches.Count; i ++ )
                {
                     March march = playerMarches[i];
                    march.Resume();
                }
            }
        }
    }

    private void OnTerritoryUpdate(object sender, EventArgs e)
    {
        RealmCache cache = sender as RealmCache;
        TerritoryEventArgs args = e as TerritoryEventArgs;
        if (cache == null || args == null)
        {
            return;
        }
        if (cache.RealmUid != worldMapView.GetViewingRealm())
        {
            return;
        }
        // Whole chunks rebuild territory meshes in bulk, while single tile events update one tile
        // at its position.
        if (args.eventType == TerritoryEventType.Chunk)
        {
            territoryMeshManager.ChunkArrivedEvent(args.data.territory);
        }
        else if (args.eventType == TerritoryEventType.Tile)
        {
            territoryMeshManager.TileUpdatedEvent(args.tile, args.position.x, args.position.y);
        }
    }

    private void LoadGrid(RealmGridData gridData)
    {
        if (gridData == null)
        {
            return;
        }
        // Cities are drawn before locations; the current player's cities are then passed to the
        // contesting controller.
        SpawnCities(gridData);
        SpawnLocations(gridData);
        if (enableContestingController)
        {
            Player player = Player.GetCurrentPlayer();
            List<MeltaTro.Data.City> cities = player.GetCities();
            foreach (MeltaTro.Data.City city in cities)
            {
                contestingController.UpdateCity(city);
            }
        }
    }

    private void SpawnCities(RealmGridData gridData)
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        List<Player> players = gridData.GetPlayers();
        for (int j = 0; j < players.Count; j++)
        {
            Player player = players[j];
            // All off screen data is resumed and trimmed when reloaded (forced)
            if (player.UniqueId != currentPlayer.UniqueId)
            {
                SpawnPlayerCities(currentPlayer, player);
            }
        }
    }

    private void SpawnLocations(RealmGridData gridData)
    {
        RealmVectorStruct cameraTile = GetCameraTile();
        List<Location> locations = gridData.GetLocations();
        for (int j = 0; j < locations.Count; j++)
        {
            Location location = locations[j];
            this.UpdateLocation(location, cameraTile, true);
        }
    }

    private void SpawnPlayerCities(Player currentPlayer, Player player)
    {
        RealmVectorStruct cameraTile = GetCameraTile();
        List<MeltaTro.Data.City> cities = player.GetCities();
        for (int i = 0; i < cities.Count; i++)
        {
            MeltaTro.Data.City city = cities[i];
            UpdateCity(player, city, cameraTile, true);
        }
    }
    
    public void UpdateCity(Player player, MeltaTro.Data.City city, RealmVectorStruct cameraTile, bool spawn = true)
    {
        // Data outside the camera tile bounds is ignored, so only what is in range gets a pooled
        // object.
        if (!IsWithinCameraTileBounds(city.X, city.Y))
        {
            return;
        }
        WorldMapObjectPool pool = GetCityPool(city);
        CityBaseCanvas cityCanvas = null;
        if (spawn)
        {
            // Activate takes the camera tile along with the city's tile; spawn false only updates
            // an object already at the tile.
            cityCanvas = (CityBaseCanvas) pool.Activate(city.X, city.Y, cameraTile);
        }
        else
        {
            cityCanvas = (CityBaseCanvas) pool.GetObjectAt(city.X, city.Y);
        }
        if (cityCanvas != null)
        {
            // Checked before SetCity, because a recycled object may still hold another city and
            // then needs its position reset.
            bool update = !cityCanvas.IsCity(city);
            // The city pool could have been recycled for another city
            cityCanvas.SetCity(player, city);
            if (enableContestingController)
            {
                contestingController.UpdateCity(city);
            }
            if (update || spawn)
            {
                // The position of this location could have changed from join or conquered
                cityCanvas.transform.position = GetPosition(city.X, city.Y, ObjectHeight);
            }
        }
    }
    
    public void UpdateLocation(Location location, RealmVectorStruct cameraTile, bool spawn = true)
    {
        if (!IsWithinCameraTileBounds(location.X, location.Y))
        {
            return;
        }
        // The mothership is a single scene object, not pooled; it is switched on when first
        // spawned and re-initialised with the viewed realm each time.
        if (location.IsMotherShip())
        {
            if (spawn && !motherShip.gameObject.activeSelf)
            {
                // We don't care about updates here as there is no location data contained in the mothership
                // Its data may change in the future, but adding update code now would cause waste
                motherShip.gameObject.SetActive(true);
            }
            MotherShipCanvas mothershipCanvas = this.motherShip.GetMothershipInstance();
            if (mothershipCanvas != null)
            {
                mothershipCanvas.Init(worldMapView.GetViewingRealm());
            }
            return;
        }

        WorldMapObjectPool pool = GetLocationPool(location);
        if (pool == null)
        {
            return;
        }
        AbstractLocationCanvas canvas = null;
        if (spawn)
        {
            canvas = (AbstractLocationCanvas) pool.Activate(location.X, location.Y, cameraTile);
        }
        else
        {
            canvas = (AbstractLocationCanvas) pool.GetObjectAt(location.X, location.Y);
        }
        if (canvas != null)
        {
            // SetLocation and the position are applied only when the canvas does not already show
            // this location, so an unchanged location is left as is.
            bool update = !canvas.IsLocation(location);
            if (update)
            {
                // The location pool could have been recycled for another location
                canvas.SetLocation(location);
                // The position of this location could have changed from join or conquered
                canvas.transform.position = GetPosition(location.X, location.Y, GetLocationHeight(location));
            }
        }
    }

    private float GetLocationHeight(Location location)
    {
        // Harvest and unit tiles sit at 55 instead of 60.
        return location.IsHarvestTile() || location.IsUnitTile() ? ObjectHeight  - 5 : ObjectHeight;
    }
    
    public Vector3 GetPosition(int tileX, int tileY, float worldHeightY)
    {
        // Tile centre is relative to the builder, so the builder's world position is added and Y
        // is then replaced by the requested height.
        Vector3 result = this.builder.GetTileCenter(tileX, tileY) + this.builder.transform.position;
        result.y = worldHeightY;
        return result;
    }

    private void LoadHome()
    {
        Player player = Player.GetCurrentPlayer();
        MeltaTro.Data.City city = Player.GetCurrentHome();
        if (city == null || player == null)
        {
            return;
        }
        // While another realm is viewed, the current player's marches and cities are not spawned.
        if (worldMapView.IsViewingOtherRealm())
        {
            return;
        }
        marchController.SpawnMarches(player, player);
        LoadPlayerCities();
    }
    
    public void ZoomToHome()
    {
        ZoomToCity(Player.GetCurrentHome());
    }
    
    public void ZoomToCity(MeltaTro.Data.City city)
    {
        ZoomToLocation(city.X, city.Y);
    }
    
    /// <summary>
    /// Moves the camera through SetCameraPosition and loads the area around the target tile
    /// immediately instead of waiting for camera events.
    /// </summary>
    public void ZoomToLocation(int x, int y)
    {
        if (!this.isActiveAndEnabled)
        {
            LogUtils.LogWarning("Ignoring zoom to location as world map controller is disabled");
            return;
        }

        Vector3 focus = this.builder.GetTileCenter(x, y) + this.builder.transform.position;
        this.cameraController.SetCameraPosition(focus);
        LoadMap(x, y);
    }

    public void SnapToMarch(March march)
    {
        if (march == null)
        {
            return; // March is no longer valid. This can happen with instant marches
        }
        // An instant march has no path to follow, so the view goes home instead.
        if (march.IsInstant())
        {
            ZoomToHome();
            return;
        }
        if (HudStateManager.GetHudState() == HudState.WorldView)
        {
            WorldSelectionController selection = WorldSelectionController.GetSelectionController();
            // Interpolates between start and destination by the march's progress, then truncates
            // to a tile: start (10,10), destination (20,10), progress 0.45 gives (14.5,10) and
            // tile (14,10).
            Vector2 positon = WorldMapUtils.CurrentMarchPosition(
                new Vector2(march.StartX, march.StartY), 
                new Vector2(march.DestinationX, march.DestinationY), 
                march.GetProgress());
            ZoomToLocation((int) positon.x, (int)positon.y);
            selection.selection.SelectMarch(march, new RealmVector((int) positon.x, (int) positon.y), true);
        }
    }

    public void SnapToHome()
    {
        MeltaTro.Data.City city = Player.GetCurrentHome();
        SnapToLocation(city.X, city.Y);
    }

    /// <summary>
    /// Same as ZoomToLocation but uses SnapCameraPosition on the camera controller.
    /// </summary>
    public void SnapToLocation(int x, int y)
    {
        if (!this.isActiveAndEnabled)
        {
            LogUtils.LogWarning("Ignoring zoom to location as world map controller is disabled");
            return;
        }
        
        Vector3 focus = this.builder.GetTileCenter(x, y) + this.builder.transform.position;
        this.cameraController.SnapCameraPosition(focus);
        LoadMap(x, y);
    }

    public RealmVectorStruct GetCameraTile()
    {
        if (cameraController == null)
        {
            return RealmVectorStruct.Invalid;
        }
        Camera camera = this.cameraController.GetCamera();
        if (camera == null)
        {
            return RealmVectorStruct.Invalid;
        }
        // Takes the point at the centre of the viewport, half a unit from the camera, moves it
        // into builder space and maps its x and z to a tile.
        Vector3 position = camera.ViewportToWorldPoint(new Vector3(.5f, .5f, .5f)) - this.builder.transform.position;
        return this.selectionController.GetTile(position.x, position.z);
    }

    private Rect GetCameraRect()
    {
        if (cameraController == null)
        {
            return new Rect(0, 0, 0, 0);
        }
        Camera camera = this.cameraController.GetCamera();
        if (camera == null)
        {
            return new Rect(0, 0, 0, 0);
        }

        // The Rect's x and y hold one viewport corner's world x and z, while width and height hold
        // the opposite corner's world x and z, not sizes; UpdateCameraBounds reads them that way.
        Vector3 topLeft = camera.ViewportToWorldPoint(new Vector3(0, 0, 1));
        Vector3 bottomRight = camera.ViewportToWorldPoint(new Vector3(1, 1, 1));
        return new Rect(topLeft.x, topLeft.z, bottomRight.x, bottomRight.z);
    }

    /// <summary>
    /// Bounds extend a quarter of RealmGridSize around the tile, clamped to 0 and RealmTotalSize;
    /// with a grid size of 40, tile (5,30) gives bounds (0,20) to (15,40).
    /// </summary>
    private void LoadMap(int tileX, int tileY)
    {
        int gridExtents = (int)(RealmController.RealmGridSize * .25f);
        RealmVectorStruct minTile = new RealmVectorStruct(System.Math.Max(tileX - gridExtents, 0),
            System.Math.Max(tileY - gridExtents, 0));
        RealmVectorStruct maxTile = new RealmVectorStruct(System.Math.Min(tileX + gridExtents, RealmController.RealmTotalSize),
            System.Math.Min(tileY + gridExtents, RealmController.RealmTotalSize));

        cameraTileBoundsA = minTile;
        cameraTileBoundsB = maxTile;

        RealmCache cache = RealmController.Get().GetRealmCache(worldMapView.GetViewingRealm());
        RealmVectorStruct[] grids = cache.GetVisibleGrids(cameraTileBoundsA, cameraTileBoundsB);
        LoadMap(grids);
    }

    private void LoadChunks(IList<RealmVectorStruct> grids)
    {
        builder.BuildChunks(grids);
        territoryMeshManager.BuildChunks(grids);
    }

    private void LoadMap(IList<RealmVectorStruct> grids)
    {
        // With delayed chunk builds, terrain and territory chunks are built here and in
        // ChunkUpdate for the visible grids.
        if (builder.delayChunkBuilds)
        {
            LoadChunks(grids);
        }
        if (!worldMapView.IsViewingOtherRealm())
        {
            LoadPlayerCities();
        }
        marchController.UpdateCamera(grids);

        // Starts true so a null grid list still counts as missing data.
        bool missingRequest = true;
        if (grids != null)
        {
            RealmCache cache = realmController.GetRealmCache(worldMapView.GetViewingRealm());
            int found = 0;
            for (int j = 0;  j < grids.Count; j++)
            {
                RealmVectorStruct grid = grids[j];
                RealmGridData gridData = cache.GetGridData(grid.x, grid.y);
                if (gridData != null)
                {
                    // Expired grid data is still drawn but not counted as found, so it is
                    // requested again below.
                    if (!gridData.IsExpired())
                    {
                        found++;
                    }
                    LoadGrid(gridData);
                }
            }
            // Any grid that is absent or expired makes the whole list requested, for example 9
            // grids with 8 found still requests all 9.
            missingRequest = found != grids.Count;
        }
        if (missingRequest && enableWorldUpdates)
        {
            this.realmController.RequestGrid(grids, worldMapView.GetViewingRealm(), false);
        }
    }

    /// <summary>
    /// Waits frame by frame until Time.time passes nextMapUpdateTime; TriggerWorldUpdate keeps
    /// pushing that deadline back, so the update runs once calls stop for panningLoadDelay seconds.
    /// </summary>
    private IEnumerator DelayedUpdate()
    {
        if (this.updateScheduled)
        {
            LogUtils.LogWarning("Coroutine already running");
            yield break;
        }
        this.updateScheduled = true;
        while (Time.time <= nextMapUpdateTime)
        {
            yield return null;
        }
        this.updateScheduled = false;
        UpdateWorldFromCamera();
    }

    /// <summary>
    /// Recomputes bounds, returns out-of-range objects from all thirteen pools, then loads the
    /// grids now visible.
    /// </summary>
    private void UpdateWorldFromCamera()
    {
        RealmCache cache = realmController.GetRealmCache(worldMapView.GetViewingRealm());
        UpdateCameraBounds();
        resourceIndicators.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        shardMines.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        citiesShared.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        outpostsShared.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        neutroniumVeins.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        alienActivityIndicators.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        alienActivityMaxIndicators.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        missileSilos.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        covertIndicators.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        crashedDropshipIndicators.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        researchStationIndicators.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        invaderIndicators.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        invaderEpicIndicators.DeactivateOutOfBounds(cameraTileBoundsA, cameraTileBoundsB);
        RealmVectorStruct[] grids = cache.GetVisibleGrids(cameraTileBoundsA, cameraTileBoundsB);
        LoadMap(grids);
    }

    public void DeactivateCities()
    {
        if (!awake)
        {
            return;
        }
        citiesShared.DeactivateActiveObjects();
        outpostsShared.DeactivateActiveObjects();
    }

    public void DeactivateAll()
    {
        if (!awake)
        {
            return;
        }
        resourceIndicators.DeactivateAll();
        shardMines.DeactivateAll();
        neutroniumVeins.DeactivateAll();
        alienActivityIndicators.DeactivateAll();
        alienActivityMaxIndicators.DeactivateAll();
        missileSilos.DeactivateAll();
        covertIndicators.DeactivateAll();
        crashedDropshipIndicators.DeactivateAll();
        researchStationIndicators.DeactivateAll();
        invaderIndicators.DeactivateAll();
        invaderEpicIndicators.DeactivateAll();
        citiesShared.DeactivateAll();
        outpostsShared.DeactivateAll();
    }

    /// <summary>
    /// Also resets the mothership canvas, which DeactivateAll leaves alone.
    /// </summary>
    public void DeactivateActiveObjects()
    {
        if (!awake)
        {
            return;
        }
        resourceIndicators.DeactivateActiveObjects();
        shardMines.DeactivateActiveObjects();
        neutroniumVeins.DeactivateActiveObjects();
        alienActivityIndicators.DeactivateActiveObjects();
        alienActivityMaxIndicators.DeactivateActiveObjects();
        missileSilos.DeactivateActiveObjects();
        covertIndicators.DeactivateActiveObjects();
        crashedDropshipIndicators.DeactivateActiveObjects();
        researchStationIndicators.DeactivateActiveObjects();
        invaderIndicators.DeactivateActiveObjects();
        invaderEpicIndicators.DeactivateActiveObjects();
        citiesShared.DeactivateActiveObjects();
        outpostsShared.DeactivateActiveObjects();
        MotherShipCanvas canvas = this.motherShip.GetMothershipInstance();
        if (canvas != null)
        {
            canvas.Reset();
        }
    }

    /// <summary>
    /// Returns true only when the update ran immediately; a deferred or skipped update returns
    /// false. With a delay of 0.15, calls at 1.00 and 1.10 seconds give one update just after 1.25.
    /// </summary>
    public bool TriggerWorldUpdate()
    {
        if (!IsActive())
        {
            return false;
        }
        if (panningLoadDelay <= 0)
        {
            UpdateWorldFromCamera();
            return true;
        }
        this.nextMapUpdateTime = Time.time + panningLoadDelay;
        // A waiting coroutine reads the new deadline, so only one is ever started at a time.
        if (!updateScheduled)
        {
            StartCoroutine(DelayedUpdate());
        }
        return false;
    }

    /// <summary>
    /// Re-sends the cached territory of each visible grid to the mesh manager without requesting
    /// anything from the server.
    /// </summary>
    public void TriggerTerritoryUpdate()
    {
        if (IsActive())
        {
            RealmCache cache = RealmController.Get().GetRealmCache(GetCurrentRealmId());
            RealmVectorStruct[] grids = cache.GetVisibleGrids(cameraTileBoundsA, cameraTileBoundsB);
            foreach (RealmVectorStruct grid in grids)
            {
                RealmGridData gridData = cache.GetGridData(grid.x, grid.y);
                if (gridData != null && gridData.territory != null)
                {
                    territoryMeshManager.ChunkArrivedEvent(gridData.territory);
                }
            }
        }
    }

    private void OnCameraStopped()
    {
        // When the update was deferred, chunks are still built at once so terrain appears before
        // the data load.
        if (!TriggerWorldUpdate())
        {
            ChunkUpdate();
        }
    }

    /// <summary>
    /// While not dragging, a full update runs at most once per panningLoadDelay; during a drag only
    /// bounds and chunks are refreshed, and OnDragChanged updates when the drag ends.
    /// </summary>
    private void OnCameraMoved()
    {
        UpdateCameraBounds();
        ChunkUpdate();
        if (!cameraController.IsDragging())
        {
            float time = Time.time;
            if (time > nextMapUpdateTime)
            {
                UpdateWorldFromCamera();
                nextMapUpdateTime = time + panningLoadDelay;
            }
        }
    }

    private void OnCameraZoomed()
    {
        // Only the bounds change during a zoom; OnZoomCompleted triggers the full update.
        UpdateCameraBounds();
    }

    private void OnZoomCompleted()
    {
        TriggerWorldUpdate();
    }

    private void OnDragChanged(bool dragging)
    {
        if (!dragging)
        {
            TriggerWorldUpdate();
        }
    }

    private void ChunkUpdate()
    {
        // Does nothing unless the builder delays chunk builds.
        if (!builder.delayChunkBuilds)
            return;

        RealmCache cache = RealmController.Get().GetRealmCache(GetCurrentRealmId());
        RealmVectorStruct[] grids = cache.GetVisibleGrids(cameraTileBoundsA, cameraTileBoundsB);
        LoadChunks(grids);
    }

    private void LoadPlayerCities()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }
        SpawnPlayerCities(player, player);
    }

    public bool IsViewingWorldMap()
    {
        UIController uiController = UIController.GetUIController();
        return uiController != null && (uiController.mainHudPanel.hudStateManager.State == HudState.WorldView ||
                                         uiController.mainHudPanel.hudStateManager.State == HudState.RegionView);
    }

    /// <summary>
    /// Inclusive on both corners, so tiles on the bounds edge count as visible.
    /// </summary>
    private bool IsWithinCameraTileBounds(int x, int y)
    {
        return x >= cameraTileBoundsA.x &&
               y >= cameraTileBoundsA.y &&
               x <= cameraTileBoundsB.x &&
               y <= cameraTileBoundsB.y;
    }

    /// <summary>
    /// Radius is the diagonal tile distance across the view, rounded up: corners (10,10) and
    /// (13,14) give 5, so a camera tile of (12,12) yields bounds (7,7) to (17,17).
    /// </summary>
    private void UpdateCameraBounds()
    {
        Rect cameraRect = GetCameraRect();
        Vector3 worldPosition = builder.transform.position;
        
        RealmVectorStruct topLeft = selectionController.GetTile(cameraRect.x - worldPosition.x,
            cameraRect.y - worldPosition.z);
        RealmVectorStruct bottomRight = selectionController.GetTile(cameraRect.width - worldPosition.x,
            cameraRect.height - worldPosition.z);
        int dist = (int)Math.Ceiling(Math.Sqrt((float)(topLeft.x - bottomRight.x) * (topLeft.x - bottomRight.x) +
                                               (float)(topLeft.y - bottomRight.y) * (topLeft.y - bottomRight.y)));
        RealmVectorStruct tile = GetCameraTile();
        cameraTileBoundsA = new RealmVectorStruct(tile.x - dist, tile.y - dist);
        cameraTileBoundsB = new RealmVectorStruct(tile.x + dist, tile.y + dist);
    }

    public long GetCurrentRealmId()
    {
        return worldMapView.GetViewingRealm();
    }

    /// <summary>
    /// Builds a new list on each call, holding all thirteen pools.
    /// </summary>
    public List<WorldMapObjectPool> GetWorldMapObjectPools()
    {
        return new List<WorldMapObjectPool> {
            resourceIndicators,
            shardMines,
            neutroniumVeins,
            alienActivityIndicators,
            alienActivityMaxIndicators,
            missileSilos,
            covertIndicators,
            crashedDropshipIndicators,
            researchStationIndicators,
            invaderIndicators,
            invaderEpicIndicators,
            outpostsShared,
            citiesShared
        };
    }

    public RealmVectorStruct GetCameraTileBoundsA()
    {
        return cameraTileBoundsA;
    }

    public RealmVectorStruct GetCameraTileBoundsB()
    {
        return cameraTileBoundsB;
    }

    public WorldMapContestingController GetWorldMapContestingController()
    {
        return this.contestingController;
    }

    public WorldMapEventListener GetWorldMapEventListener()
    {
        return this.realmEventListener;
    }

    /// <summary>
    /// Returns null when no GameScene exists.
    /// </summary>
    public static WorldMapController Get()
    {
        GameScene scene = GameScene.Get();
        return scene != null ? scene.worldMapController : null;
    }
}
