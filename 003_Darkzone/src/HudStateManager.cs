/*
 * Switches the game's HUD between city, world, region map, region view and nuclear world modes,
 * turning panels on and off, activating the matching camera, placing the chat panel and choosing
 * the music for each mode. Toggle and the public Show methods all funnel into SetHudState, which
 * clears selections and pending realm requests, then either defers the change behind a screen fade
 * or applies it at once. A deferred change waits in nextState until OnScreenSwitchCompleted sees
 * the fade-in finish, applies it, and starts the fade-out. Each applied change is announced to
 * OnStateChanged listeners through a message queue. Panel references are copied from the current
 * platform HUD in Start, so the view setup methods depend on UpdateHUDElements having run first.
 */
using UnityEngine;

public class HudStateManager : MonoBehaviour
{
    // The hud state
    private HudState state = HudState.City;
    public HudState State { get { return state; } }

    // Canvas (that we need to speacify the cameras for)
    public Canvas gameCanvas;

    // HudStateManager has reference to all of the cameras
    public Camera cityCamera;
    public Camera worldCamera;
    public Camera regionCamera;
    public Camera uiCamera;

    // Hud states
    private GameObject worldPanel;
    private GameObject cityPanel;
    private GameObject regionPanel;
    private GameObject settingsPanel;
    private GameObject bookmarksPanel;
    private GameObject gotoPanel;
    private GameObject objectivesPanel;
    private GameObject deployPanel;
    private CityHeroOverviewPanel heroPanel;
    private GameObject ufoRewardPanel;
    private GameObject spinPanel;
    private GameObject collectPanel;
    private GameObject recommendedObjectivePanel;
    public ChallengeHUDPanel eventsPanel;
    public GameObject salePanel;
    public GameObject cityShieldPanel;
    private GameObject itemsPanel;
    public RegionMergeHUDPanel regionMergePanel;
    /// <summary>
    /// Same HUD object as regionPanel, kept with its own type so ShowLocked and ShowRealmInfo can
    /// be called; toggling either reference toggles the same GameObject, and the later call wins.
    /// </summary>
    private RegionHUDPanel currentRegionPanel;
    public RegionInformationHUDPanel regionInformationPanel;
    private GameObject currencyPanel;
    private GameObject alliancePanel;
    private GameObject notificationsPanel;
    private GameObject buffPanel;
    private GameObject timerPanel;
    private GameObject extendedTimerPanel;
    private GameObject regionButtonPanel;
    private GameObject siloPanel;
    public GameObject targetSelectionPanel;

    // transition between world improvments
    public ScreenSwitch screenSwitcher;

    // vignette objects
    public GameObject vignette;
    public GameObject vignetteRealm;

    // Keep track of next state
    HudState nextState;

    // Keep track of music
    private MusicManager.MusicType currentHUDMusicType;

    // Keep track of current camera
    Camera currentCamera = null;

    /// <summary>
    /// UpdateHUDElements must run before SetCityView, which uses the panel references it fills. The
    /// initial city view is set up directly rather than through SetHudState, so startup runs no
    /// Reset, no fade and no state-change event.
    /// </summary>
    public void Start()
    {
        UpdateHUDElements();
        SwitchCamera();
        PositionChatPanels();
        SetCityView();
        UpdateMusic();

        screenSwitcher.SwitchCompleted += OnScreenSwitchCompleted;
    }

    private void InitGameCanvas()
    {
        uiCamera.gameObject.SetActive(true);
        gameCanvas.worldCamera = uiCamera;
        gameCanvas.planeDistance = 1;
    }

    /// <summary>
    /// References come from whichever platform-specific HUD the main HUD panel currently shows; if
    /// there is none, every panel field stays null.
    /// </summary>
    private void UpdateHUDElements()
    {
        var uic = UIController.GetUIController();
        var mainUI = uic.mainHudPanel;
        PlatformSpecificHUD currentHUD = mainUI.GetCurrentHUD();

        if (currentHUD != null)
        {
            worldPanel = currentHUD.worldHUDPanel;
            cityPanel = currentHUD.cityHUDPanel;
            settingsPanel = currentHUD.settingsHUDPanel.gameObject;
            ufoRewardPanel = currentHUD.incomingUFO.gameObject;
            spinPanel = currentHUD.casinoHUDPanel.gameObject;
            notificationsPanel = currentHUD.notificationsHUDPanel.gameObject;
            buffPanel = currentHUD.buffsHUDPanel.gameObject;
            timerPanel = currentHUD.timerPanel;
            extendedTimerPanel = currentHUD.expandedTimerPanel;
            siloPanel = currentHUD.missileHUDPanel.gameObject;
            objectivesPanel = currentHUD.missionHUDPanel.gameObject;
            heroPanel = currentHUD.heroAndPowerHUDPanel;
            currencyPanel = currentHUD.mainCurrencyHUDPanel.gameObject;
            collectPanel = currentHUD.collectPanel.gameObject;
            bookmarksPanel = currentHUD.bookmarksPanel;
            deployPanel = currentHUD.deploymentHUDPanel.gameObject;
            regionPanel = currentHUD.regionHUDPanel.gameObject;
            currentRegionPanel = currentHUD.regionHUDPanel;
            regionButtonPanel = currentHUD.regionButtonPanel;
            alliancePanel = currentHUD.allianceHUDPanel.gameObject;
            gotoPanel = currentHUD.gotoPanel;
            itemsPanel = currentHUD.itemsHUDPanel.gameObject;

            // On PC the recommended-objective panel exists and the alliance toggle targets the
            // alliance panel's parent, so the whole container is shown or hidden; in other modes
            // recommendedObjectivePanel stays null, which is why every use of it repeats this PC
            // check.
            if (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.PC)
            {
                recommendedObjectivePanel = currentHUD.recommendedPanel.gameObject;
                alliancePanel = currentHUD.allianceHUDPanel.gameObject.transform.parent.gameObject;
            }
        }
    }

    public void OnDestroy()
    {
        // Drops every subscriber, such as the HUD hiding controller's handler, so none are invoked
        // through this object after it is destroyed.
        this.OnStateChanged = null;
    }

    void OnScreenSwitchCompleted()
    {
        // Two-phase fade: when the fade-in finishes the stored state is applied with force set and
        // delay cleared, so it is not deferred again and is applied even if it equals the current
        // state; the fade-out that follows returns the switcher to None.
        if (screenSwitcher.currentState == ScreenSwitchState.FadeIn)
        {
            SetHudState(nextState, true, false);

            screenSwitcher.currentState = ScreenSwitchState.FadeOut;
            screenSwitcher.FadeOut();
        }
        else if (screenSwitcher.currentState == ScreenSwitchState.FadeOut)
        {
            screenSwitcher.currentState = ScreenSwitchState.None;
        }
    }

    public void Toggle()
    {
        // City, the region modes and the nuclear view go to World with the fade; World goes back
        // to City. A state not listed does nothing.
        switch (state)
        {
            case HudState.City:
            case HudState.RegionMap:
            case HudState.RegionView:
            case HudState.NuclearWorldView:
                ShowWorld(false);
                break;

            case HudState.World:
                ShowCity();
                break;
        }
    }

    public void ShowCity()
    {
        // Always requests the fade; unlike the world-based modes it does not consult LoadWorld.
        SetHudState(HudState.City, false, true);
    }

    public void ShowRegion(MeltaTro.Data.Realm realm)
    {
        // A true result means LoadWorld started a city placement or a world map load instead, and
        // this region request is dropped.
        if (LoadWorld())
        {
            LogUtils.LogWarning("ShowRegion() is called but the world is not loaded! ShowWorld() will be called instead.");
            return;
        }

        MeltaTro.Scene.GameScene gameScene = MeltaTro.Scene.GameScene.Get();
        // The viewed realm is set before SetHudState so SetRegionView, run now or after the fade,
        // reads the cache of this realm.
        gameScene.worldMapController.worldMapView.SetViewingRealm(realm.UniqueId);
        regionInformationPanel.ShowRegion(realm);
        SetHudState(HudState.RegionView, false, true);

    }

    public void ShowRegionMap()
    {
        if (LoadWorld())
        {
            LogUtils.LogWarning("ShowRegionMap() is called but the world is not loaded! ShowWorld() will be called instead.");
            return;
        }

        SetHudState(HudState.RegionMap, false, true);

    }

    public void ShowWorld(bool skipDelay = false)
    {
        if (LoadWorld())
        {
            return;
        }

        MeltaTro.Scene.GameScene gameScene = MeltaTro.Scene.GameScene.Get();
        if (gameScene != null)
        {
            // Resets the viewed realm to the player's own realm; skipDelay true applies the change
            // without the fade.
            gameScene.worldMapController.worldMapView.SetViewingRealm(MeltaTro.Data.Player.GetCurrentPlayer().realmUID.GetUniqueId());
        }
        SetHudState(HudState.World, false, !skipDelay);
    }

    public void ShowNuclearWorld(bool skipDelay = false)
    {
        // Unlike ShowWorld, this neither checks LoadWorld nor changes the viewed realm.
        SetHudState(HudState.NuclearWorldView, false, !skipDelay);
    }

    // When the state changes other states sholud be reset
    // e.g. switching from the world to the city sholud de-select the star you're hovering
    private void Reset()
    {
        // Runs on every SetHudState call, including calls that only start a fade or that find the
        // state unchanged.
        BelsaNex.ClientUnity.Activity.ActivityManager.Close(false);

        SceneSelection selection = CitySelectionController.GetSelectionController().selection;
        selection.Deselect();

        WorldMapSelection worldSelection = WorldSelectionController.GetSelectionController().selection;
        worldSelection.Deselect();

        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            RealmController r = session.GetRealmController();
            // Pending realm requests made for the previous view are discarded.
            r.requestQueue.Clear();
        }
    }

    private void SetHudState(HudState state, bool force, bool delayed)
    {
        Reset();

        // The change is deferred only when a delay was requested, the move is not directly between
        // RegionView and World, and PanelBackgroundBlur.ValidateCapture() returns true. E.g. City
        // to World through ShowWorld fades; RegionView to World applies at once; if
        // ValidateCapture returns false the change applies at once as well.
        if (delayed &&
            !((this.state == HudState.RegionView && state == HudState.World) || (this.state == HudState.World && state == HudState.RegionView)) &&
            PanelBackgroundBlur.ValidateCapture())
        {
            nextState = state;

            screenSwitcher.currentState = ScreenSwitchState.FadeIn;
            screenSwitcher.FadeIn();

            return;
        }

        // Returns after Reset has already run, so re-requesting the current state still clears
        // selections and requests.
        if (!force && this.state == state) return;

        // The field must be set before PositionChatPanels, which reads it rather than the
        // parameter.
        this.state = state;

        SwitchCamera(state);
        PositionChatPanels();

        // A state with no branch here still gets the camera switch, chat placement, music check
        // and state-change event.
        if (state == HudState.City)
        {
            SetCityView();

        }
        else if (state == HudState.World)
        {
            SetWorldView();
        }
        else if (state == HudState.RegionView)
        {
            SetRegionView();
        }
        else if (state == HudState.RegionMap)
        {
            SetRegionMapView();
        }
        else if (state == HudState.NuclearWorldView)
        {
            SetNuclearWorldView();
        }

        // Change music depending on state 
        ChangeMusic(state);

        // The new state travels as the sender argument, and StateChangeEvent casts it back to
        // HudState before calling the listeners.
        BelsaNex.ClientFramework.Threading.Messaging.MessageQueue.Invoke(StateChangeEvent, state);
    }

    private void StateChangeEvent(object sender, System.EventArgs e)
    {
        if (OnStateChanged != null)
        {
            OnStateChanged((HudState)sender);
        }
    }

    private void SetCityView()
    {
        worldPanel.SetActive(true);
        cityPanel.SetActive(false);
        regionPanel.SetActive(false);

        salePanel.SetActive(true);
        heroPanel.gameObject.SetActive(true);
        buffPanel.SetActive(true);
        currencyPanel.SetActive(true);
        settingsPanel.SetActive(true);

        eventsPanel.CheckForRealmShutdown();
        regionMergePanel.CheckForRealmShutdown();
        objectivesPanel.SetActive(true);
        ufoRewardPanel.SetActive(true);
        spinPanel.SetActive(true);
        collectPanel.SetActive(true);
        itemsPanel.SetActive(true);


        if (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.PC) {
        recommendedObjectivePanel.SetActive(true);
        }

        cityShieldPanel.SetActive(true);

        // When the expanded timer is already showing it is left as it is and the compact timer is
        // not touched; otherwise the compact timer is turned on.
        if (extendedTimerPanel.activeSelf)
        {
            extendedTimerPanel.SetActive(true);
        }
        else
        {
            timerPanel.SetActive(true);
        }

        notificationsPanel.SetActive(true);

        alliancePanel.SetActive(true);

        vignette.SetActive(true);

        // 'Shelter' stuff
        siloPanel.SetActive(false);
        gotoPanel.SetActive(false);
        bookmarksPanel.SetActive(false);
        deployPanel.SetActive(false);
        currentRegionPanel.gameObject.SetActive(false);

        // This should have been part of the enumable, but not sure how big of an impact it would have on the code. (18-10-2021)
        regionButtonPanel.SetActive(false);

        // world map stuff
        vignetteRealm.SetActive(false);
        targetSelectionPanel.SetActive(false);
        
        heroPanel.cityVIPButtonBackground.gameObject.SetActive(true);

        EnableRealmChat();

        // Every city entry snaps the city camera back to its default zoom and position.
        CameraController cameraController = cityCamera.GetComponent<CameraController>();
        cameraController.ZoomToDefault();
        cameraController.MoveToDefaultPosition();
    }

    private void SetRegionMapView()
    {
        // Set worldmap and bunker active
        worldPanel.SetActive(true);
        cityPanel.SetActive(false);
        regionPanel.SetActive(false);

        // Set region specific panels active
        regionInformationPanel.gameObject.SetActive(true);

        vignette.SetActive(true);

        // Bunker or shelter specific stuff
        siloPanel.SetActive(false);
        buffPanel.SetActive(false);
        currencyPanel.SetActive(false);
        bookmarksPanel.SetActive(false);
        gotoPanel.SetActive(false);
        alliancePanel.SetActive(false);

        eventsPanel.gameObject.SetActive(false);

        regionMergePanel.CheckForRealmShutdown();

        // Disable city specific panels
        settingsPanel.SetActive(false);
        bookmarksPanel.SetActive(false);
        gotoPanel.SetActive(false);
        objectivesPanel.SetActive(false);
        deployPanel.SetActive(false);
        ufoRewardPanel.SetActive(false);
        spinPanel.SetActive(false);
        collectPanel.SetActive(false);
        itemsPanel.SetActive(false);

        if (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.PC) {
        recommendedObjectivePanel.SetActive(false);
        }

        currentRegionPanel.gameObject.SetActive(false);
        regionButtonPanel.SetActive(false);
        extendedTimerPanel.SetActive(false);
        timerPanel.SetActive(false);
        notificationsPanel.SetActive(false);

        // world specific
        vignetteRealm.SetActive(false);
        targetSelectionPanel.SetActive(false);
        cityShieldPanel.SetActive(false);

        heroPanel.cityVIPButtonBackground.gameObject.SetActive(false);

        DisableRealmChat();

        // Spawning and centering the region map happens after the panels are set, and is skipped
        // when no game scene exists.
        regionInformationPanel.ShowRegionMap();

        MeltaTro.Scene.GameScene gameScene = MeltaTro.Scene.GameScene.Get();
        if (gameScene != null)
        {
            gameScene.regionController.SpawnRegionMap();
            gameScene.regionController.SnapToCenter();
        }
    }

    private void SetRegionView()
    {
        MeltaTro.Scene.GameScene game = MeltaTro.Scene.GameScene.Get();

        regionInformationPanel.gameObject.SetActive(true);
        regionButtonPanel.SetActive(true);
        vignetteRealm.SetActive(true);
        gotoPanel.SetActive(true);
        itemsPanel.SetActive(true);

        // Set worldmap and bunker active
        worldPanel.SetActive(false);
        regionPanel.SetActive(true);
        cityPanel.SetActive(false);

        siloPanel.SetActive(false);
        buffPanel.SetActive(false);
        bookmarksPanel.SetActive(false);
        alliancePanel.SetActive(false);

        eventsPanel.gameObject.SetActive(false);

        regionMergePanel.CheckForRealmShutdown();

        currencyPanel.SetActive(false);
        deployPanel.SetActive(false);
        settingsPanel.SetActive(false);
        objectivesPanel.SetActive(false);
        ufoRewardPanel.SetActive(false);
        spinPanel.SetActive(false);
        collectPanel.SetActive(false);

        if (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.PC) {
        recommendedObjectivePanel.SetActive(false);
        }
        
        timerPanel.SetActive(false);
        extendedTimerPanel.SetActive(false);
        notificationsPanel.SetActive(false);
        vignette.SetActive(false);
        targetSelectionPanel.SetActive(false);
        cityShieldPanel.SetActive(false);

        // Final visibility of the region panel turned on above is decided here: it stays visible
        // in its locked display only when the viewed realm's cache holds a realm that
        // RegionUtils.CanRelocateTo rejects; with no realm in the cache it is hidden.
        RealmCache cache = RealmController.Get().GetRealmCache(game.worldMapController.worldMapView.GetViewingRealm());
        if (cache.Realm != null && !RegionUtils.CanRelocateTo(cache.Realm))
        {
            currentRegionPanel.gameObject.SetActive(true);
            currentRegionPanel.ShowLocked();
        }
        else
        {
            currentRegionPanel.gameObject.SetActive(false);
        }
        
        heroPanel.cityVIPButtonBackground.gameObject.SetActive(false);


        DisableRealmChat();
        // Runs after the panels are set, for the realm chosen by ShowRegion or ShowWorld.
        game.worldMapController.TriggerWorldUpdate();
    }

    private void SetWorldView()
    {
        // Cache the world game scene
        MeltaTro.Scene.GameScene worldGameScene = MeltaTro.Scene.GameScene.Get();

        worldPanel.SetActive(false);
        regionPanel.SetActive(false);

        cityPanel.SetActive(true);
        salePanel.SetActive(true);
        heroPanel.gameObject.SetActive(true);
        siloPanel.SetActive(true);
        bookmarksPanel.SetActive(true);
        gotoPanel.SetActive(false);
        currencyPanel.SetActive(true);
        buffPanel.SetActive(true);
        deployPanel.SetActive(true);
        itemsPanel.SetActive(true);

        // Same timer rule as the city view: an expanded timer is left alone, otherwise the compact
        // one is shown.
        if (extendedTimerPanel.activeSelf)
        {
            extendedTimerPanel.SetActive(true);
        }
        else
        {
            timerPanel.SetActive(true);
        }

        notificationsPanel.SetActive(true);
        alliancePanel.SetActive(true);

        eventsPanel.CheckForRealmShutdown();
        regionMergePanel.CheckForRealmShutdown();

        vignette.SetActive(true);

        // Disable City-Panels
        settingsPanel.SetActive(false);
        objectivesPanel.SetActive(false);
        ufoRewardPanel.SetActive(false);
        spinPanel.SetActive(false);
        collectPanel.SetActive(false);

        if (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.PC) {
        recommendedObjectivePanel.SetActive(false);
        }

        regionInformationPanel.gameObject.SetActive(false);
        regionButtonPanel.SetActive(false);
        vignetteRealm.SetActive(false);
        targetSelectionPanel.SetActive(false);
        cityShieldPanel.SetActive(false);
        heroPanel.cityVIPButtonBackground.gameObject.SetActive(true);

        // The world view shows the region panel in its realm-info display.
        currentRegionPanel.gameObject.SetActive(true);
        currentRegionPanel.ShowRealmInfo();

        EnableRealmChat();

        // Only the zoom is reset here; the position comes from SnapToHome below.
        CameraController cameraController = worldCamera.GetComponent<CameraController>();
        cameraController.ZoomToDefault();

        worldGameScene.worldMapController.SnapToHome();

        // The tutorial is started after the view and camera are in place.
        if (Tutorial13WorldAndCombat.DisplayTutorial())
        {
            new Tutorial13WorldAndCombat().Activate();
        }
    }

    private void SetNuclearWorldView()
    {
        // Only worldPanel, bookmarks, alliance, target selection, silo and vignette are turned on.
        // The city shield, region button, realm vignette and current region panels, the VIP button
        // background, realm chat and music are not touched, so they stay as the previous mode left
        // them.
        worldPanel.SetActive(true);
        regionPanel.SetActive(false);
        cityPanel.SetActive(false);

        bookmarksPanel.SetActive(true);
        alliancePanel.SetActive(true);
        targetSelectionPanel.SetActive(true);
        siloPanel.SetActive(true);
        vignette.SetActive(true);

        settingsPanel.SetActive(false);
        gotoPanel.SetActive(false);
        objectivesPanel.SetActive(false);
        deployPanel.SetActive(false);
        heroPanel.gameObject.SetActive(false);
        ufoRewardPanel.SetActive(false);
        spinPanel.SetActive(false);
        collectPanel.SetActive(false);

        if (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.PC) {
        recommendedObjectivePanel.SetActive(false);
        }

        eventsPanel.gameObject.SetActive(false);
        regionMergePanel.gameObject.SetActive(false);
        salePanel.SetActive(false);
        regionInformationPanel.gameObject.SetActive(false);
        currencyPanel.SetActive(false);
        notificationsPanel.SetActive(false);
        buffPanel.SetActive(false);
        timerPanel.SetActive(false);
        extendedTimerPanel.SetActive(false);
        itemsPanel.SetActive(false);
    }

    private void PositionChatPanels()
    {
        UIController uiController = UIController.GetUIController();

        if(uiController != null)
        {
            PlatformSpecificHUD subHUD = uiController.mainHudPanel.GetCurrentHUD();

            // The PC HUD keeps its chat layout as set in its own panel.
            if(subHUD.resolutionMode == UIResolutionMode.PC)
            {
                return;
            }

            ChatPanel chatPanel = subHUD.chatPanel;
            if (chatPanel != null)
            {
                RectTransform collaspedPanelTransform = (RectTransform)chatPanel.chatPanelCollapsed.transform;
                RectTransform expandedPanelTransform = (RectTransform)chatPanel.chatPanelExpanded.transform;
                // City and RegionMap raise both chat panels to y 24 and set the expanded panel's
                // height delta to -48; every other state uses y 115 and -139. Only the y of
                // sizeDelta is overwritten, the x is kept.
                if (state == HudState.City || state == HudState.RegionMap)
                {
                    //chat panel is under the hud, need to offset from bottom by 24px and expand height by 48px.
                    Vector2 PanelPosition = new Vector2(0, 24);
                    collaspedPanelTransform.anchoredPosition = PanelPosition;
                    expandedPanelTransform.anchoredPosition = PanelPosition;

                    Vector2 offsetSize = expandedPanelTransform.sizeDelta;
                    offsetSize.y = -48;
                    expandedPanelTransform.sizeDelta = offsetSize;
                }
                else
                {
                    //bring the chat back to normal.
                    Vector2 PanelPosition = new Vector2(0, 115);
                    collaspedPanelTransform.anchoredPosition = PanelPosition;
                    expandedPanelTransform.anchoredPosition = PanelPosition;

                    Vector2 offsetSize = expandedPanelTransform.sizeDelta;
                    offsetSize.y = -139;
                    expandedPanelTransform.sizeDelta = offsetSize;
                }
            }
        }
    }

    private void EnableRealmChat()
    {
        UIController uiController = UIController.GetUIController();

        if (uiController != null)
        {
            // activeSelf checks the chat object's own flag, not whether its parents are active;
            // when it is off only a warning is logged.
            if (uiController.mainHudPanel.GetCurrentHUD().chatPanel.gameObject.activeSelf)
            {
                uiController.mainHudPanel.GetCurrentHUD().chatPanel.TryEnableRealmChat();
            }
            else
            {
                LogUtils.LogWarning("Chat panel not active yet, no need to enable realm chat!");
            }
        }
    }

    private void DisableRealmChat()
    {
        UIController uiController = UIController.GetUIController();

        if (uiController != null)
        {
            // Disabling is requested without the active check that EnableRealmChat makes.
            uiController.mainHudPanel.GetCurrentHUD().chatPanel.DisableRealmChat();
        }
    }

    private void UpdateMusic()
    {

        // Called from Start to set the music for the initial City state.
        ChangeMusic(state);
    }

    // Change the music depending on what Hudstate the player is in
    private void ChangeMusic(HudState state)
    {
        // Only City and World pick music; any other state keeps the playing track, and
        // GetCurrentHUDMusicType then still reports the last City or World choice.
        if (state == HudState.City)
        {
            currentHUDMusicType = MusicManager.MusicType.Facility;
            MusicManager.Instance.SetMusic(currentHUDMusicType);
        }
        else if (state == HudState.World)
        {
            currentHUDMusicType = MusicManager.MusicType.World;
            MusicManager.Instance.SetMusic(currentHUDMusicType);
        }
    }
    private void SwitchCamera()
    {
        SwitchCamera(state);
    }

    private void SwitchCamera(HudState state)
    {
        // RegionView and NuclearWorldView map to the world camera like World, so moving among
        // these three hits the early return and leaves the camera alone.
        Camera camera = GetCameraFromState(state);

        // If same camera is used
        if (currentCamera != null && currentCamera.Equals(camera))
        {
            return;
        }

        // Deactive current camera
        if (currentCamera != null)
        {
            currentCamera.gameObject.SetActive(false);
        }

        // Active new camera
        if (camera != null)
        {
            camera.gameObject.SetActive(true);
        }

        // Set current camera to new camera
        currentCamera = camera;
    }

    /// <summary>
    /// Load the world. Only lazy loads the world if necessary
    /// </summary>
    private bool LoadWorld()
    {
        // First check if actually have to load world
        var uic = UIController.GetUIController();

        // Returns true whenever the caller must abort its own transition: either a city placement
        // is pending and is started with the World source, or the world map is not loaded yet. In
        // the second case a build is attempted and the world map load starts only if it succeeds,
        // but true is returned either way; false comes only when nothing is to be placed and the
        // map is already loaded.
        if (uic.realmUIStateController.CanPlace())
        {
            uic.realmUIStateController.Place(RealmUIStateController.CityPlaceSource.World);
            return true;
        }

        var selectionController = WorldSelectionController.GetSelectionController();
        WorldMapBuilder builder = selectionController.builder;

        // Actually check if the world has been loaded or not
        if (!builder.IsWorldMapLoaded())
        {
            // Try to build map, from scratch
            if (builder.BuildWorldMap())
            {
                uic.realmUIStateController.LoadWorldMap();
            }

            return true;
        }

        return false;
    }

    public MusicManager.MusicType GetCurrentHUDMusicType()
    {
        return currentHUDMusicType;
    }

    public static HudStateManager Get()
    {
        // Returns null when the UI controller or its main HUD panel is missing, so callers such as
        // the HUD hiding controller must check the result.
        var uic = UIController.GetUIController();
        if (uic == null || uic.mainHudPanel == null)
        {
            return null;
        }

        return uic.mainHudPanel.hudStateManager;
    }

    // Can't be a property because initialized before HudStateManager has initiialized
    // since the HudStateManager is in the main scene and GetHudState() might be called
    // from e.g. an StartupScene
    public static HudState GetHudState()
    {
        // City is the fallback when no UI controller exists yet.
        var uic = UIController.GetUIController();
        if (uic == null)
        {
            return HudState.City;
        }

        return uic.mainHudPanel.hudStateManager.State;
    }

    private Camera GetCameraFromState(HudState hudState)
    {
        // World, RegionView and NuclearWorldView share the world camera; any other value gets
        // null.
        switch (hudState)
        {
            case HudState.City:
                return cityCamera;
            case HudState.World:
                return worldCamera;
            case HudState.RegionMap:
                return regionCamera;
            case HudState.RegionView:
                return worldCamera;
            case HudState.NuclearWorldView:
                return worldCamera;
        }
        return null;
    }

    /// <summary>
    /// Listeners receive the newly applied state from StateChangeEvent after the message queue
    /// delivers it; OnDestroy removes all of them.
    /// </summary>
    public delegate void HudStateChanged(HudState currentState);
    public HudStateChanged OnStateChanged;
}
