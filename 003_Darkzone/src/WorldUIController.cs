/*
 * Places world-space panels and indicators over city structures and decides when each is shown,
 * faded or hidden. Start spawns one instance per panel prefab under the city object group and
 * hides them all. It then binds each panel to its structure in the current home city and
 * subscribes to player events and to the city selection. Selection changes, structure, research,
 * collect and resource production events all run the per-panel Update methods, which hide a panel
 * whose slot is the selected slot and fade or hide it while its structure upgrades. Resource
 * indicators appear once a structure's stored resource reaches a quarter of its storage limit, and
 * collect events animate trails to the HUD and floating gain messages. Session events are
 * subscribed in OnEnable and OnDisable, while player and selection events are subscribed in Start
 * and OnDestroy.
 */
using MeltaTro.Data;
using DataStructure = MeltaTro.Data.Structure;
using MeltaTro.Scene;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Utils;

public class WorldUIController : MonoBehaviour {

	/// <summary>
	/// Prefabs assigned in the Inspector. Start instantiates each panel prefab once, except
	/// structureProductionWorldUIPrefab, which is instantiated four times (barracks, factory, wall,
	/// medical). resourceIndicatorPrefab is instantiated once per indicator spawned, and the trail
	/// and collect message prefabs once per animation.
	/// </summary>
	public GameObject buildingStatusPrefab;
    public GameObject buildingProgressPrefab;
    public GameObject researchWorldUIPrefab;
    public GameObject resourceIndicatorPrefab;
    public GameObject resourceFloatingMessagePanel;
    public GameObject resourceCollectMessagePrefab;
    public GameObject resourceTrailPrefab;
    public GameObject structureProductionWorldUIPrefab;
    public GameObject securityWorldUIPrefab;
    public GameObject droneWorldUIPrefab;
    public GameObject heroWorldUIPrefab;
    public GameObject rallyWorldUIPrefab;
    public GameObject headquartersCriticalHealthWorldPrefab;
    
    /// <summary>
    /// Offsets added to a slot's world position to place a panel over it. GetOffset returns
    /// hqPanelOffset for Headquarters slots, wallPanelOffset for Wall slots and defaultPanelOffset
    /// for every other slot type. They are static and mutable, so a change applies to every later
    /// placement by any controller; panels already placed keep their position.
    /// </summary>
    public static Vector3 hqPanelOffset = new Vector3 (-10.0f, 1.0f, 85.0f);
    public static Vector3 wallPanelOffset = new Vector3 (-85.0f, 1.0f, 60.0f);
    public static Vector3 defaultPanelOffset = new Vector3 (0.0f, 1.0f, 50.0f);

    /// <summary>
    /// Slot currently selected in the city, or null. Each Update method compares its panel's slot
    /// with this field and hides the panel when they match.
    /// </summary>
    private SlotInstance selectedSlot = null;
	/// <summary>
	/// One instance per panel, created and hidden in Start. The four production canvases come from
	/// the same prefab and differ only in the structure InitProductionCanvas binds to them.
	/// </summary>
	private BuildingStatusPanel selectionCanvas = null;
    private BuildingProgressPanel constructionCanvas = null;
    private ResearchLabPanel researchCanvas = null;
    private ProductionStructureWorldPanel barracksCanvas = null;
    private ProductionStructureWorldPanel factoryCanvas = null;
    private ProductionStructureWorldPanel wallCanvas = null;
    private ProductionStructureWorldPanel medicalCanvas = null;
    private SecurityWorldPanel securityCanvas = null;
    private DroneWorldPanel droneCanvas = null;
    private HeroWorldPanel heroCanvas = null;
    private RallyWorldPanel rallyCanvas = null;
    private CityHealthWarningPanel cityHealthWarningCanvas = null;
    /// <summary>
    /// Indicators for resource-generating structures and for the engineering station. The list is
    /// created in InitResourceBuildingCanvas during Start, so it is null before Start runs. Lookups
    /// by structure scan it linearly.
    /// </summary>
    private List<FacilityResourceIndicator> resourceBuildingIndicators = null;

    /// <summary>
    /// Assigned in the Inspector and handed to StructureSelectionIndicators in Start.
    /// </summary>
    public WorldSelectors worldSelectors;

    /// <summary>
    /// The upgrade and plot helpers are created in the constructor. The selection helper is created
    /// in Start, once the serialized worldSelectors value has been assigned.
    /// </summary>
    private StructureUpgradeIndicators upgradeIndicators;
    private PlotAvailableIndicators plotIndicators;
    private StructureSelectionIndicators selectionIndicators;

    /// <summary>
    /// Trail settings used by SpawnCollectResourceTrail. Without collectAll, it spawns TrailSteps
    /// trails at TrailScaleSingle, the k-th delayed by k * TrailStepTimeDelay; with 4 steps the
    /// delays are 0, 0.085, 0.17 and 0.255 s. With collectAll, it spawns one trail at
    /// TrailScaleMultiple with no delay.
    /// </summary>
    public static int TrailSteps = 4;
    public static float TrailStepTimeDelay = .085f;
    public static float TrailScaleSingle = 1;
    public static float TrailScaleMultiple = 1.5f;

    /// <summary>
    /// Creates the upgrade and plot helpers at construction, so they exist before OnEnable
    /// subscribes SceneInit and before Start calls upgradeIndicators.Init.
    /// </summary>
    public WorldUIController(){
        upgradeIndicators = new StructureUpgradeIndicators ();
        plotIndicators = new PlotAvailableIndicators();
    }

    public StructureUpgradeIndicators GetUpgradeIndicators(){
        return upgradeIndicators;
    }

    /// <summary>
    /// Subscribes to the current session's production and scene-init events. OnDisable removes the
    /// same handlers, so repeated enable and disable cycles do not stack duplicate subscriptions.
    /// </summary>
    public void OnEnable(){
        GameSession session = GameSession.GetCurrentSession ();
        session.ResourceProducer.ResourceProductionEvent += OnResourceProductionEvent;
        session.SceneInitEvent += SceneInit;
    }

    public void OnDisable(){
        GameSession session = GameSession.GetCurrentSession ();
        session.ResourceProducer.ResourceProductionEvent -= OnResourceProductionEvent;
        session.SceneInitEvent -= SceneInit;
    }

    /// <summary>
    /// Rechecks every indicator's visibility on each production event, because stored amounts grow
    /// and DisplayResourceIndicator compares them with a quarter of the storage limit.
    /// </summary>
    private void OnResourceProductionEvent(object sender, System.EventArgs e){
        for (int i = 0; i < resourceBuildingIndicators.Count; ++i) {
            FacilityResourceIndicator indicator = resourceBuildingIndicators[i];
            DataStructure structure = indicator.GetStructure ();
            if (indicator != null && indicator.gameObject != null) {
                indicator.gameObject.SetActive(DisplayResourceIndicator(structure));
            }
        }
    }

    /// <summary>
    /// Initializes plot indicators once the session reports the scene is set up. OnDestroy calls
    /// plotIndicators.Destroy to undo this.
    /// </summary>
    private void SceneInit (object sender, System.EventArgs e){
        plotIndicators.Init();
    }

    // Use this for initialization
    public void Start () {
        // Order matters here. All panels are spawned and hidden before any handler is subscribed
        // or any Init method runs, because those handlers and methods read the panel fields and
        // toggle their GameObjects.
        selectionIndicators = new StructureSelectionIndicators(worldSelectors);
        // SpawnPrefab parents each instance under the scene's city object group, so panels sit in
        // world space alongside the slots they are moved over.
        selectionCanvas = SpawnPrefab<BuildingStatusPanel>(buildingStatusPrefab);
        constructionCanvas = SpawnPrefab<BuildingProgressPanel>(buildingProgressPrefab);
        researchCanvas = SpawnPrefab<ResearchLabPanel>(researchWorldUIPrefab);
        barracksCanvas = SpawnPrefab<ProductionStructureWorldPanel>(structureProductionWorldUIPrefab);
        factoryCanvas = SpawnPrefab<ProductionStructureWorldPanel>(structureProductionWorldUIPrefab);
        wallCanvas = SpawnPrefab<ProductionStructureWorldPanel>(structureProductionWorldUIPrefab);
        medicalCanvas = SpawnPrefab<ProductionStructureWorldPanel>(structureProductionWorldUIPrefab);
        securityCanvas = SpawnPrefab<SecurityWorldPanel>(securityWorldUIPrefab);
        droneCanvas = SpawnPrefab<DroneWorldPanel>(droneWorldUIPrefab);
        heroCanvas = SpawnPrefab<HeroWorldPanel>(heroWorldUIPrefab);
        rallyCanvas = SpawnPrefab<RallyWorldPanel>(rallyWorldUIPrefab);
        cityHealthWarningCanvas = SpawnPrefab<CityHealthWarningPanel>(headquartersCriticalHealthWorldPrefab);

        // Every panel starts hidden. The Init calls below bind panels to existing structures, and
        // their Update methods then decide which ones to show.
        selectionCanvas.gameObject.SetActive(false);
        constructionCanvas.gameObject.SetActive(false);
        researchCanvas.gameObject.SetActive(false);
        barracksCanvas.gameObject.SetActive(false);
        factoryCanvas.gameObject.SetActive(false);
        wallCanvas.gameObject.SetActive(false);
        medicalCanvas.gameObject.SetActive(false);
        securityCanvas.gameObject.SetActive(false);
        droneCanvas.gameObject.SetActive(false);
        heroCanvas.gameObject.SetActive(false);
        rallyCanvas.gameObject.SetActive(false);
        cityHealthWarningCanvas.gameObject.SetActive(false);

        // If PlayerEvents is absent, structure, research and collect events are not handled.
        // OnDestroy applies the same null check when unsubscribing.
        PlayerEvents playerEvents = PlayerEvents.Get ();
        if (playerEvents != null) {
            playerEvents.StructureEvent += OnStructureEvent;
            playerEvents.ResearchEvent += OnResearchEvent;
            playerEvents.CollectEvent += OnCollectEvent;
        }

        // Selection changes go through OnSceneSelection to SetSelectedSlot, which refreshes every
        // panel.
        CitySelectionController cityCitySelection = CitySelectionController.GetSelectionController ();
        cityCitySelection.selection.SelectionChanged += OnSceneSelection;

        // Passing null makes each Init method look up its structure in the current home city. Each
        // one returns early if its panel is already bound or the city has no structure of that
        // type. OnStructureEvent calls them again when such a structure finishes building.
        InitResearchCanvas (null);
        InitProductionCanvas (barracksCanvas, StructureType.Barracks);
        InitProductionCanvas (factoryCanvas, StructureType.Factory);
        InitProductionCanvas (wallCanvas, StructureType.Wall);
        InitProductionCanvas (medicalCanvas, StructureType.MedicalBay);
        InitSecurityCanvas (securityCanvas, StructureType.SecurityStation);
        InitDroneCanvas (null);
        InitHeroCanvas (null);
        InitRallyCanvas (null);
        // Builds the indicator list from the home city's generating structures, then adds the
        // engineering station's indicator when an outpost qualifies.
        InitResourceBuildingCanvas ();
        InitCityHealthWarningCanvas (null);

        upgradeIndicators.Init ();
    }

    /// <summary>
    /// Exposes the single construction panel that follows whatever structure is currently building.
    /// </summary>
    public BuildingProgressPanel GetConstructionCanvas(){
        return constructionCanvas;
    }

    /// <summary>
    /// Maps each of the four production types to its panel. SecurityStation and all other types
    /// return null, because the security panel and the remaining panels have their own fields and
    /// getters.
    /// </summary>
    public ProductionStructureWorldPanel GetProductionStructureWorldPanel(StructureType structureType){
        switch (structureType) {
        case StructureType.Barracks:
            return barracksCanvas;
        case StructureType.Factory:
            return factoryCanvas;
        case StructureType.Wall:
            return wallCanvas;
        case StructureType.MedicalBay:
            return medicalCanvas;
        default:
            return null;
        }
    }

    public ResearchLabPanel GetResearchPanel(){
        return researchCanvas;
    }

    public HeroWorldPanel GetHeroPanel(){
        return heroCanvas;
    }

    public RallyWorldPanel GetRallyPanel(){
        return rallyCanvas;
    }

    public DroneWorldPanel GetDronePanel(){
        return droneCanvas;
    }

    /// <summary>
    /// For each structure collected from, spawns a HUD trail (except for the headquarters) and
    /// refreshes its indicator. It then shows exactly one of: a storage-full message, a floating
    /// gain over one structure, or a HUD summary of all gains.
    /// </summary>
    private void OnCollectEvent (object sender, System.EventArgs e) {
        // Direct cast: args of any other type throw InvalidCastException.
        CollectEventArgs args = (CollectEventArgs)e;
        List<DataStructure> structures = args.changeSet.GetStructuresCollectedFrom ();

        foreach (DataStructure structure in structures) {
            if (structure.StructureType != StructureType.Headquarters) {
                this.SpawnCollectResourceTrail (true, structure);
            }

            FacilityResourceIndicator indicator = GetFacilityResourceIndicator(structure);
            if (indicator != null) {
                indicator.gameObject.SetActive(DisplayResourceIndicator(structure));
            }
        }

        // Collecting no currency is treated as storage at capacity. The trails and indicator
        // refreshes above have already run by this point.
        if (!args.changeSet.HasCollectedCurrency ()) {
            UIController uiController = UIController.GetUIController ();
            uiController.mainHudPanel.floatingMessagePanelController.AddMessage("Resource Storage at capacity.");
            return;
        } else if (args.eventType == CollectEventType.CollectStructure) {
            // Collected from a single structure
            DataStructure dataStructure = structures[0];
            // Looks up, within what was collected, the currency type this structure produces. If
            // none of that type was collected, no floating message is shown.
            Currency dataStructureGeneratedResource = dataStructure.GetResourceProduction();
            Currency currency = args.changeSet.GetCurrencyCollected().Get(dataStructureGeneratedResource.Subtype);

            if (currency != null) {
                // If the structure is an outpost, then display the floating message on the engineering station.
                if (dataStructure.City.IsOutpost()) 
                {
                    var homeBase = Player.GetCurrentHome();
                    Structure engineeringStation = homeBase.GetStructureByBuildingType(StructureType.Engineering);

                    DisplaySingleResourceGain(engineeringStation, currency.Name, currency.Quantity);
                } else {
                    DisplaySingleResourceGain(dataStructure, currency.Name, currency.Quantity);
                }
            }
        } else {
            // User collected on one or more structures
            UIController uiController = UIController.GetUIController();
            // Passes the whole collected currency set, so the HUD can list each currency gained
            // across all structures.
            uiController.DisplayMultipleResourceGain(args.changeSet.GetCurrencyCollected());
        }
    }

    /// <summary>
    /// Matches only the exact structure object, by reference. An indicator holding a different
    /// object with the same unique id does not match; it only logs an error, and the search
    /// continues and may end in null.
    /// </summary>
    public FacilityResourceIndicator GetFacilityResourceIndicator(DataStructure structure){
        for (int i = 0; i < resourceBuildingIndicators.Count; i++) {
            FacilityResourceIndicator indicator = resourceBuildingIndicators[i];
            if (System.Object.ReferenceEquals (indicator.GetStructure (), structure)) {
                return indicator;
            } else if (indicator.GetStructure().GetUidObject().GetUniqueId() == structure.GetUidObject().GetUniqueId()) {
                LogUtils.LogError("Indicator matched by structure uid, but reference comparison did not match");
            }
        }

        return null;
    }

    /// <summary>
    /// Instantiates the prefab under the scene's city object group and returns its T component. The
    /// result is null if the instance has no T component.
    /// </summary>
    T SpawnPrefab<T>(GameObject prefab){
        var instance = GameObject.Instantiate<GameObject> (prefab, GameScene.Get().cityObjectGroup.transform);
        return instance.GetComponent<T>();
    }

    /// <summary>
    /// Unsubscribes what Start and SceneInit subscribed.
    /// </summary>
    public void OnDestroy() {
        // The session's events are left to OnDisable, which Unity calls before OnDestroy for an
        // active object.
        PlayerEvents playerEvents = PlayerEvents.Get ();
        if (playerEvents != null) {
            playerEvents.StructureEvent -= OnStructureEvent;
            playerEvents.ResearchEvent -= OnResearchEvent;
            playerEvents.CollectEvent -= OnCollectEvent;
        }

        CitySelectionController cityCitySelection = CitySelectionController.GetSelectionController ();
        cityCitySelection.selection.SelectionChanged -= OnSceneSelection;

        plotIndicators.Destroy();
    }

    /// <summary>
    /// Turns a selection into its slot, or into null when no slot is selected. It is also called
    /// directly after construction completes, to reapply the current selection.
    /// </summary>
    void OnSceneSelection (SceneSelection selection) {
        if (!selection.HasSlotSelection ()) {
            SetSelectedSlot (null);
        } else {
            SetSelectedSlot (selection.GetSlotInstance ());
        }
    }

    /// <summary>
    /// Stores the slot first, because every Update method below compares its panel's slot with
    /// selectedSlot. All panels are refreshed on every selection change, not only those involved.
    /// </summary>
    void SetSelectedSlot (SlotInstance slot) {

        this.selectedSlot = slot;
        if (this.selectedSlot == null) {
            this.RemoveSelectionUI ();
            // Clearing the selection also removes the world selection indicators. When a slot is
            // selected, UpdateSelectionUI moves them instead.
            selectionIndicators.Remove();
        } else {
			UpdateSelectionUI ();
        }

        UpdateResearchUI ();
        UpdateStructureUI (barracksCanvas);
        UpdateStructureUI (factoryCanvas);
        // The wall panel goes through UpdateWallsUI, which hides it once the wall's unit capacity
        // is full and otherwise falls back to UpdateStructureUI.
        UpdateWallsUI (wallCanvas);
        UpdateStructureUI (medicalCanvas);
        UpdateSecurityUI ();
        UpdateDroneUI ();
        UpdateHeroUI ();
        UpdateRallyUI ();
        UpdateCityHealthWarningUI ();
    }

    /// <summary>
    /// Outpost structures are ignored. Starting or resuming construction moves the construction
    /// panel onto the structure. Completion removes that panel, reapplies the selection, binds the
    /// matching panel on a first build and adds a resource indicator when the new level generates
    /// resources.
    /// </summary>
    void OnStructureEvent (object sender, System.EventArgs e) {
        StructureEventArgs args = e as StructureEventArgs;
        DataStructure structure = args.Structure;
        StructureEventType eventType = args.EventType;

        if (structure.IsOutpost())
        {
            return;
        }

        if (eventType == StructureEventType.StructureConstructionStarted ||
            eventType == StructureEventType.StructureConstructionResumed) {
            SpawnConstructionUI (structure);
        } else if (eventType == StructureEventType.StructureConstructionCompleted) {

            // The HQ effect and upgrade panel are shown before the selection controller check, so
            // they still appear when that controller is missing.
            if (structure.StructureType == StructureType.Headquarters) {
                HandleHqUpgraded (structure);
            }

            CitySelectionController citySelection = CitySelectionController.GetSelectionController ();
            if (citySelection == null) {
                return;
            }

            // Hides the construction panel only if it shows this structure; progress shown for
            // another structure stays in place.
            if (constructionCanvas.IsInProgressStructure (structure)) {
                RemoveConstructionUI ();
            }

            // Reapplies the current selection so the selection panel, which is withheld while a
            // structure upgrades, and every other panel pick up the finished structure's state.
            OnSceneSelection (citySelection.selection);

            // Each Init method returns at once if its panel is already bound. After a repeat
            // upgrade, the panel is therefore only refreshed through OnSceneSelection above; a
            // first build binds it here.
            if (structure.StructureType == StructureType.ResearchLab) {
                InitResearchCanvas (structure);
            } else if (structure.StructureType == StructureType.Barracks) {
                InitProductionCanvas (barracksCanvas, StructureType.Barracks);
            } else if (structure.StructureType == StructureType.Wall) {
                InitProductionCanvas (wallCanvas, StructureType.Wall);
            } else if (structure.StructureType == StructureType.Factory) {
                InitProductionCanvas (factoryCanvas, StructureType.Factory);
            } else if (structure.StructureType == StructureType.MedicalBay) {
                InitProductionCanvas (medicalCanvas, StructureType.MedicalBay);
            } else if (structure.StructureType == StructureType.SecurityStation) {
                InitSecurityCanvas(securityCanvas, StructureType.SecurityStation);
            } else if (structure.StructureType == StructureType.Engineering) {
                // The engineering station gets an indicator only when the player owns a non-home
                // city whose base structure is an outpost_harvest.
                this.SpawnEngineerCanvas(structure);
            } else if (structure.StructureType == StructureType.SatelliteUplink) {
                InitDroneCanvas(structure);
            } else if (structure.StructureType == StructureType.CommandPost) {
                InitHeroCanvas(structure);
            } else if (structure.StructureType == StructureType.SituationRoom) {
                InitRallyCanvas(structure);
            } else if (structure.StructureType == StructureType.Headquarters) {
                InitCityHealthWarningCanvas(structure);
            }

            // SpawnResourceIndicator skips headquarters, outposts and structures already bound to
            // an indicator by reference, so upgrading the same structure object again adds no
            // duplicate.
            StructureLevel currentLevel = (StructureLevel)structure.GetCurrentLevel ();
            if (currentLevel.GeneratesResources ()) {
                SpawnResourceIndicator (structure);
            }
        }
    }

    // Event handler for HQ being successfully upgraded
    private void HandleHqUpgraded(DataStructure structure){
        // Without a UIController, neither the effect nor the upgrade panel is shown.
        var uiController = UIController.GetUIController ();
        if (uiController == null) {
            return;
        }

        SpawnHqUpgradeEffect (structure);

        HeadquartersUpgradePanel headquarterUpgradePanel = uiController.mainHudPanel.headquartersUpgradePanel;
        headquarterUpgradePanel.Show ();
    }

    /// <summary>
    /// Destroys the effect after the longest current state length among its animators on layer 0;
    /// for example, animators of 1.2 s and 2.5 s give 2.5 s. With no animators, seconds stays 0 and
    /// the effect is destroyed after the current frame.
    /// </summary>
    private void SpawnHqUpgradeEffect(DataStructure structure){
        SlotInstance slotInstance = SlotController.GetSlotController ().Get (structure);
        GameObject effect = UnityUtils.InstantiateFromPrefab (ResourceManager.GetEffectResource ("HQ Upgrade Effect").gameObject, slotInstance.gameObject.transform);
        Animator[] animators = effect.GetComponentsInChildren<Animator> ();
        float seconds = 0;

        for (int i = 0; i < animators.Length; i++) {
            AnimatorStateInfo stateInfo = animators[i].GetCurrentAnimatorStateInfo(0);
            seconds = stateInfo.length > seconds ? stateInfo.length : seconds;
        }

        GameObject.Destroy (effect, seconds);
    }


    /// <summary>
    /// Any research event refreshes only the research panel.
    /// </summary>
    void OnResearchEvent (object sender, System.EventArgs e) {
        UpdateResearchUI ();
    }

    /// <summary>
    /// There is a single construction panel, so starting work here hides it wherever it was and
    /// moves it to this structure's slot. Init then binds it to that slot.
    /// </summary>
    public void SpawnConstructionUI (DataStructure structure) {

        this.RemoveConstructionUI ();

        var slotController = SlotController.GetSlotController ();
        var slot = slotController.Get (structure);

        if (!constructionCanvas.gameObject.activeSelf) {
            constructionCanvas.gameObject.SetActive (true);
        }

        Vector3 slotPosition = slot.gameObject.transform.position;
        this.constructionCanvas.transform.position = slotPosition + GetOffset (slot);
        constructionCanvas.Init (slot);

        // The selection panel is hidden when the selected slot starts building; UpdateSelectionUI
        // also withholds it for upgrading structures.
        if (slot == selectedSlot) {
            RemoveSelectionUI ();
        }

        // Refreshes or hides the panel for the building structure's type. Research and production
        // panels may fade if work continues during the upgrade, and the HQ warning may fade. Hero,
        // security and drone panels are hidden outright.
        if (structure.StructureType == StructureType.ResearchLab) {
            UpdateResearchUI ();
        } else if (structure.StructureType == StructureType.CommandPost) {
            RemoveHeroUI ();
        } else if (structure.StructureType == StructureType.Barracks) {
            UpdateStructureUI (barracksCanvas);
        } else if (structure.StructureType == StructureType.Wall) {
            UpdateStructureUI (wallCanvas);
        } else if (structure.StructureType == StructureType.Factory) {
            UpdateStructureUI (factoryCanvas);
        } else if (structure.StructureType == StructureType.MedicalBay) {
            UpdateStructureUI (medicalCanvas);
        } else if (structure.StructureType == StructureType.SecurityStation) {
            RemoveSecurityUI ();
        } else if (structure.StructureType == StructureType.SatelliteUplink) {
            RemoveDroneUI ();
        } else if (structure.StructureType == StructureType.Headquarters) {
            UpdateCityHealthWarningUI ();
        }
    }

	/// <summary>
	/// Plays the select sound and moves the selection indicators even when the slot is empty or its
	/// structure is upgrading; only the status panel is withheld then. A missing home city returns
	/// before the sound.
	/// </summary>
	protected void UpdateSelectionUI () {

		var city = Player.GetCurrentHome ();
		if (city == null) {
			this.RemoveSelectionUI ();
			return;
		}

        SoundManager.instance.PlaySelectPressSFX();

		Vector3 slotPosition = selectedSlot.gameObject.transform.position;
        // Uses the slot's x and z with a fixed height instead of the slot's own y. The status
        // panel below is placed from that same point plus the slot offset.
        slotPosition.y = 940.0f;

        selectionIndicators.HandleSelection(selectedSlot, slotPosition);

		Structure structure = city.GetStructureBySlot(selectedSlot);
		if (structure == null || structure.IsUpgrading()) {
			this.RemoveSelectionUI ();
			return;
		}

        if (!selectionCanvas.gameObject.activeSelf) {
			selectionCanvas.gameObject.SetActive (true);
        }

        this.selectionCanvas.transform.position = slotPosition + GetOffset (selectedSlot);
		this.selectionCanvas.Init (selectedSlot);
	}

    /// <summary>
    /// Creates the list before spawning, because SpawnResourceIndicator and SpawnEngineerCanvas
    /// both search it and add to it.
    /// </summary>
    public void InitResourceBuildingCanvas(){
        var homeBase = Player.GetCurrentHome ();
        var structures = homeBase.GetGeneratingStructures ();

        resourceBuildingIndicators = new List<FacilityResourceIndicator>();

        for (int i = 0; i < structures.Count; ++i) {
            Structure structure = structures[i];
            SpawnResourceIndicator (structure);
        }

        Structure engineeringStructure = homeBase.GetStructureByBuildingType (StructureType.Engineering);
        SpawnEngineerCanvas (engineeringStructure);
    }

    /// <summary>
    /// Skips null structures, the headquarters (matched by subtype), outposts and structures
    /// already bound to an indicator. Otherwise it spawns an indicator, registers it, places it
    /// over its slot and activates it only if the stored resource has reached a quarter of
    /// capacity.
    /// </summary>
    private void SpawnResourceIndicator (DataStructure structure){
        if (structure == null) {
            LogUtils.Log ("Not spawning resource indicator because structure is null.");
            return;
        }

        if (structure.Subtype.Equals(EnumUtils.GetStructureSubtype(StructureType.Headquarters))) {
            return;
        } else if (structure.IsOutpost ()){
            return;
        }

        var indicatorFromStructure = GetFacilityResourceIndicator (structure);
        if (indicatorFromStructure != null) {
            // Already spawned an indicator for this structure
            return;
        }

        var indicator = SpawnPrefab<FacilityResourceIndicator> (resourceIndicatorPrefab);
        indicator.SetResourceIcon (structure.Subtype);
        indicator.SetStructure (structure);
        resourceBuildingIndicators.Add (indicator);

        SlotInstance slotInstance = indicator.GetSlot ();
        Vector3 slotPosition = slotInstance.gameObject.transform.position;
        indicator.transform.position = slotPosition + GetOffset (slotInstance);

        indicator.gameObject.SetActive(DisplayResourceIndicator(structure));
    }

    /// <summary>
    /// The engineering station's indicator reflects outposts rather than the station itself. It
    /// shows if any non-home city whose first structure is an outpost_harvest holds at least a
    /// quarter of its storage limit for that outpost's first generated resource.
    /// </summary>
    private bool DisplayResourceIndicator(DataStructure structure){
        // Determine whether to display the engineering station's resource indicator
        if (structure.StructureType == StructureType.Engineering) {
            Player currentPlayer = Player.GetCurrentPlayer();
            List<City> cities = currentPlayer.GetCities ();
            for(int i = 0; i < cities.Count; i++) {
                City city = cities [i];
                // Home cities are skipped by subtype. For every other city, only its first
                // structure is examined, as the city's base.
                if (city.Subtype.Equals (MeltaTro.Data.City.HomeSubtype)) {
                    continue;
                }

                List<DataStructure> cityStructures = city.GetStructures ();
                DataStructure cityBaseStructure = cityStructures [0];
                if (cityBaseStructure.Subtype.Equals ("outpost_harvest")) {
                    StructureLevel outpostStructureLevel = (StructureLevel)cityBaseStructure.GetCurrentLevel ();
                    List<Currency> outpostResourceProduction = outpostStructureLevel.GeneratedResources;
                    string outpostResourceSubType = outpostResourceProduction [0].Subtype;
                    Currency outpostResourceCurrency = cityBaseStructure.CurrencySet.Get(outpostResourceSubType);
                    long outpostCurrentAmount = (outpostResourceCurrency != null) ? outpostResourceCurrency.Quantity : 0;
                    long outpostAmountToDisplayIndicator = outpostStructureLevel.GetStorageLimit (outpostResourceSubType);

                    // Returns on the first qualifying outpost; the result is false only when none
                    // qualifies.
                    if (outpostCurrentAmount >= (outpostAmountToDisplayIndicator/4)) {
                        return true;
                    }
                }
            }

            return false;
        }

        // Determine whether to display a generator indicator
        StructureLevel structureLevel = (StructureLevel)structure.GetCurrentLevel ();

        // Only the first entry of GeneratedResources is checked, so a structure producing several
        // resources is judged by that one alone. A missing currency entry counts as 0.
        List<Currency> resourceProduction = structureLevel.GeneratedResources;
        string resourceSubType = resourceProduction [0].Subtype;
        Currency resourceCurrency = structure.CurrencySet.Get(resourceSubType);
        long currentAmount = (resourceCurrency != null) ? resourceCurrency.Quantity : 0;
        long amountToDisplayIndicator = structureLevel.GetStorageLimit (resourceSubType);

        // Integer division sets the threshold. A limit of 1000 gives 250, so 249 hides the
        // indicator and 250 shows it; any limit below 4 gives 0, so the indicator always shows.
        return currentAmount >= (amountToDisplayIndicator/4);
    }

    /// <summary>
    /// Animates resource icons from the structure's on-screen position to the matching HUD currency
    /// icon. It does nothing for outposts, or when the scene or its UI canvas is missing.
    /// </summary>
    public void SpawnCollectResourceTrail(bool collectAll, DataStructure structure){
        var uiController = UIController.GetUIController ();
        var resourcePanel = uiController.mainHudPanel.GetCurrentHUD().mainCurrencyHUDPanel;
        // Finds the HUD currency panel by using the structure's subtype as the resource name.
        var panel = resourcePanel.GetCurrencyPanelFromResourceName (structure.Subtype);

        if (!structure.IsOutpost ()) {

            AbstractScene scene = (AbstractScene)GameManager.GetSceneManagerHelper ().GetScene ();
            if (scene == null) {
                return;
            }

            Canvas sceneUI = scene.GetUiCanvas ();
            if (sceneUI == null) {
                return;
            }

            SlotInstance slotInstance = SlotController.GetSlotController().Get(structure);

            var sceneUIRectTransform = sceneUI.GetComponent<RectTransform> ();
            // Despite the name, this is a world position (slot plus panel offset). It is converted
            // to viewport coordinates and also used as the spawn point of the collect effect.
            Vector3 screenPoint = slotInstance.gameObject.transform.position + GetOffset (slotInstance);
            Vector3 vpPoint = Camera.main.WorldToViewportPoint(screenPoint);

            // Scales viewport coordinates (0 to 1) by the UI canvas size to get the trail's start;
            // viewport (0.5, 0.25) on a 1920x1080 canvas gives (960, 270). The end point is the
            // currency icon's position.
            Vector3 initialTrailPosition = new Vector3 (vpPoint.x * sceneUIRectTransform.sizeDelta.x, vpPoint.y * sceneUIRectTransform.sizeDelta.y, 0);
            Vector3 finalTrailPosition = panel.currencyIcon.gameObject.transform.position;

            // collectAll spawns one larger trail. Otherwise TrailSteps staggered trails are
            // spawned, and only the first spawns the collect effect, so the effect plays once in
            // both cases.
            if (collectAll){
                var instance = GameObject.Instantiate(resourceTrailPrefab, uiController.mainHudPanel.transform);
                instance.transform.localRotation = Quaternion.identity;

                var indicator = instance.GetComponent<CollectResourceTrailIndicator> ();
                indicator.Animate (structure.Subtype, initialTrailPosition, finalTrailPosition, TrailScaleMultiple, 0);

                GameObject.Instantiate (indicator.collectEffectPrefab, screenPoint, Quaternion.identity);
            }else {
                for(int i = 0; i < TrailSteps; i++){
                    var instance = GameObject.Instantiate(resourceTrailPrefab, uiController.mainHudPanel.transform);
                    instance.transform.localRotation = Quaternion.identity;

                    var indicator = instance.GetComponent<CollectResourceTrailIndicator> ();
                    indicator.Animate (structure.Subtype, initialTrailPosition, finalTrailPosition, TrailScaleSingle, (i * TrailStepTimeDelay));

                    if (i == 0) {
                        GameObject.Instantiate (indicator.collectEffectPrefab, screenPoint, Quaternion.identity);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds the research panel once. If no lab is passed, it falls back to the home city's lab,
    /// and it returns if there is none.
    /// </summary>
    public void InitResearchCanvas (Structure researchLab) {

        // Research lab UI already initialized.
        if (researchCanvas.HasResearchLab ()) {
            return;
        }

        if (researchLab == null) {
            var city = Player.GetCurrentHome ();
            researchLab = city.GetStructureByBuildingType (StructureType.ResearchLab);
            if (researchLab == null) {
                return;
            }
        }

        researchCanvas.SetResearchLab (researchLab);

        SlotInstance slot = researchCanvas.GetSlot ();
        Vector3 slotPosition = slot.gameObject.transform.position;
        researchCanvas.transform.position = slotPosition + GetOffset (slot);

        // Ends with UpdateResearchUI so the newly bound panel starts in its correct shown, faded
        // or hidden state.
        UpdateResearchUI ();
    }

    /// <summary>
    /// Checks run in this order: unbound does nothing; the lab's slot being selected hides the
    /// panel; an upgrading lab with research running fades it together with the construction panel;
    /// an upgrading lab without research hides it; otherwise the panel is shown.
    /// </summary>
    public void UpdateResearchUI () {

        if (!researchCanvas.HasResearchLab ()) {
            return;
        }

        if (selectedSlot != null && researchCanvas.GetSlot () == selectedSlot) {
            RemoveResearchUI ();
            return;
        }

        var researchLab = researchCanvas.GetResearchLab ();

        if (researchLab.IsUpgrading ()) {

            var research = ResearchUtils.GetCurrentResearch ();

            if (research != null) {
                FadeResearchUI ();
            } else {
                RemoveResearchUI ();
            }

        } else {
            ShowResearchUI ();
        }
    }

    /// <summary>
    /// Adds an indicator for the given structure only if no listed indicator already Equals it and
    /// the player owns a non-home city whose base structure is an outpost_harvest. The icon comes
    /// from the given structure's subtype.
    /// </summary>
    public void SpawnEngineerCanvas (Structure structure) {

        for (int i = 0; i < resourceBuildingIndicators.Count; i++) {
            FacilityResourceIndicator indicator = resourceBuildingIndicators [i];
            // Compares with Equals, whereas GetFacilityResourceIndicator matches by reference.
            if (indicator.GetStructure ().Equals (structure)) {
                return;
            }
        }

        var cities = Player.GetCurrentPlayer().GetCities();
        for (int i = 0; i < cities.Count; i++) {
            var city = cities [i];
            if (city.Subtype.Equals ("home")) {
                continue;
            }
            var structures = city.GetStructures ();
            var cityBaseStructure = structures [0];
            // Spawns on the first outpost_harvest city found and returns at once, so at most one
            // indicator is added per call however many outposts exist.
            if (cityBaseStructure.Subtype.Equals ("outpost_harvest")) {
                var indicator = SpawnPrefab<FacilityResourceIndicator> (resourceIndicatorPrefab);
                indicator.SetResourceIcon (structure.Subtype);
                indicator.SetStructure (structure);
                resourceBuildingIndicators.Add (indicator);

                SlotInstance slotInstance = indicator.GetSlot ();
                Vector3 slotPosition = slotInstance.gameObject.transform.position;
                indicator.transform.position = slotPosition + GetOffset (slotInstance);

                indicator.gameObject.SetActive(DisplayResourceIndicator(structure));

                return;
            }
        }
    }

    /// <summary>
    /// Binds the warning panel once, to the given structure or to the home city's headquarters; it
    /// returns if neither exists.
    /// </summary>
    public void InitCityHealthWarningCanvas (Structure structure) {
        if (cityHealthWarningCanvas.HasStructure ()) { 
            return;
        }

        if (structure == null) {
            var city = Player.GetCurrentHome ();
            structure = city.GetStructureByBuildingType (StructureType.Headquarters);
            if (structure == null) {
                return;
            }
        }

        cityHealthWarningCanvas.SetStructure(structure);

        SlotInstance slot = cityHealthWarningCanvas.GetSlot ();
        Vector3 slotPosition = slot.gameObject.transform.position;
        cityHealthWarningCanvas.transform.position = slotPosition + GetOffset (slot);

        UpdateCityHealthWarningUI ();
    }

    /// <summary>
    /// Health is a percentage of MaxHealth; 300 of 1000 gives 30, which is compared with
    /// City.CityCriticalHealthPercent. Below that threshold, the warning fades while its structure
    /// upgrades and is shown otherwise. It is removed when its slot is selected or health is not
    /// critical. A MaxHealth of 0 yields infinity or NaN, neither of which is below the threshold,
    /// so the warning is removed.
    /// </summary>
    public void UpdateCityHealthWarningUI () {
        if (!cityHealthWarningCanvas.HasStructure ()) {
            return;
        }

        if (selectedSlot != null && cityHealthWarningCanvas.GetSlot () == selectedSlot) {
            cityHealthWarningCanvas.RemoveUI(constructionCanvas);
        } else {
            var structure = cityHealthWarningCanvas.GetStructure();
            var city = Player.GetCurrentHome ();
            float healthPercent = ((float)city.Health) / city.MaxHealth * 100;

            if (healthPercent < City.CityCriticalHealthPercent) {
                if (structure.IsUpgrading ()) {
                    cityHealthWarningCanvas.FadeUI(constructionCanvas);
                } else {
                    cityHealthWarningCanvas.ShowUI(constructionCanvas);
                }
            } else {
                cityHealthWarningCanvas.RemoveUI(constructionCanvas);
            }
        }
    }

    /// <summary>
    /// Binds the hero panel to the given command post, or to the home city's command post when
    /// given null; once bound, later calls return at once.
    /// </summary>
    public void InitHeroCanvas (Structure structure) {
        if (heroCanvas.HasStructure ()) { 
            return;
        }

        if (structure == null) {
            var city = Player.GetCurrentHome ();
            structure = city.GetStructureByBuildingType (StructureType.CommandPost);
            if (structure == null) {
                return;
            }
        }
        heroCanvas.SetStructure(structure);

        SlotInstance slot = heroCanvas.GetSlot ();
        Vector3 slotPosition = slot.gameObject.transform.position;
        heroCanvas.transform.position = slotPosition + GetOffset (slot);

        UpdateHeroUI ();
    }

    /// <summary>
    /// Hidden while its structure upgrades or while its slot is selected, and shown in every other
    /// case. Unlike the research and production panels, it has no fade state.
    /// </summary>
    public void UpdateHeroUI () {
        if (!heroCanvas.HasStructure ()) {
            return;
        }

        if (heroCanvas.GetStructure ().IsUpgrading ()) {
            RemoveHeroUI();
            return;
        }

        if (selectedSlot != null) {
            if (heroCanvas.GetSlot () == selectedSlot) {
                RemoveHeroUI ();
            } else {
                ShowHeroUI ();
            }
        } else {
            ShowHeroUI ();
        }
    }

    /// <summary>
    /// Same binding pattern as InitHeroCanvas, defaulting to the home city's situation room.
    /// </summary>
    public void InitRallyCanvas (Structure structure) {
        if (rallyCanvas.HasStructure ()) { 
            return;
        }

        if (structure == null) {
            var city = Player.GetCurrentHome ();
            structure = city.GetStructureByBuildingType (StructureType.SituationRoom);
            if (structure == null) {
                return;
            }
        }
        rallyCanvas.SetStructure(structure);

        SlotInstance slot = rallyCanvas.GetSlot ();
        Vector3 slotPosition = slot.gameObject.transform.position;
        rallyCanvas.transform.position = slotPosition + GetOffset (slot);

        UpdateRallyUI ();
    }

    /// <summary>
    /// Same hide and show rules as UpdateHeroUI, applied to the rally panel.
    /// </summary>
    public void UpdateRallyUI () {
        if (!rallyCanvas.HasStructure ()) {
            return;
        }

        if (rallyCanvas.GetStructure ().IsUpgrading ()) {
            RemoveRallyUI();
            return;
        }

        if (selectedSlot != null) {
            if (rallyCanvas.GetSlot () == selectedSlot) {
                RemoveRallyUI ();
            } else {
                ShowRallyUI ();
            }
        } else {
            ShowRallyUI ();
        }
    }

    /// <summary>
    /// Same binding pattern as InitHeroCanvas, defaulting to the home city's satellite uplink.
    /// </summary>
    public void InitDroneCanvas (Structure structure) {
        if (droneCanvas.HasStructure ()) { 
            return;
        }

        if (structure == null) {
            var city = Player.GetCurrentHome ();
            structure = city.GetStructureByBuildingType (StructureType.SatelliteUplink);
            if (structure == null) {
                return;
            }
        }
        droneCanvas.SetStructure(structure);

        SlotInstance slot = droneCanvas.GetSlot ();
        Vector3 slotPosition = slot.gameObject.transform.position;
        droneCanvas.transform.position = slotPosition + GetOffset (slot);

        UpdateDroneUI ();
    }

    /// <summary>
    /// Same hide and show rules as UpdateHeroUI, applied to the drone panel.
    /// </summary>
    public void UpdateDroneUI () {
        if (!droneCanvas.HasStructure ()) {
            return;
        }

        if (droneCanvas.GetStructure ().IsUpgrading ()) {
            RemoveDroneUI();
            return;
        }

        if (selectedSlot != null) {
            if (droneCanvas.GetSlot () == selectedSlot) {
                RemoveDroneUI ();
            } else {
                ShowDroneUI ();
            }
        } else {
            ShowDroneUI ();
        }
    }

    /// <summary>
    /// Binds the home city's security station to the given panel if that panel is unbound and the
    /// station exists, then refreshes the securityCanvas field through UpdateSecurityUI.
    /// </summary>
    public void InitSecurityCanvas (SecurityWorldPanel theCanvas, StructureType structureType) {

        if (theCanvas.HasStructure ()) { 
            return;
        }

        var city = Player.GetCurrentHome ();
        var structure = city.GetStructureByBuildingType (StructureType.SecurityStation);

        if (structure == null) {
            return;
        }

        theCanvas.SetStructure(structure);

        SlotInstance slot = theCanvas.GetSlot ();
        Vector3 slotPosition = slot.gameObject.transform.position;
        theCanvas.transform.position = slotPosition + GetOffset (slot);

        UpdateSecurityUI ();
    }

    /// <summary>
    /// Same hide and show rules as UpdateHeroUI, applied to the security panel.
    /// </summary>
    public void UpdateSecurityUI () {
        if (!securityCanvas.HasStructure ()) {
            return;
        }

        if (securityCanvas.GetStructure ().IsUpgrading ()) {
            RemoveSecurityUI();
            return;
        }

        if (selectedSlot != null) {
            if (securityCanvas.GetSlot () == selectedSlot) {
                RemoveSecurityUI ();
            } else {
                ShowSecurityUI ();
            }
        } else {
            ShowSecurityUI ();
        }
    }

    /// <summary>
    /// Binds the panel to the highest-level structure of the type, with ties keeping the earliest:
    /// levels [2, 5, 5] pick index 1. If no level is above 0, index 0 is used.
    /// </summary>
    public void InitProductionCanvas (ProductionStructureWorldPanel theCanvas, StructureType structureType) {

        if (theCanvas.HasStructure ()) { 
            return;
        }

        var city = Player.GetCurrentHome ();

        // The new list is replaced at once by the city's result. A null result returns, and an
        // empty list leaves the panel unbound.
        List<MeltaTro.Data.Structure> structures = new List<Structure>();
        structures = city.GetStructureListByBuildingType(structureType);

        if (structures == null) {
            return;
        }

        int structureIndex = 0;
        int baseLevel = 0;
        if (structures.Count > 0)
        {
            for (int i = 0; i < structures.Count; ++i)
            {
                int level = structures[i].GetLevel();
                if (level > baseLevel)
                {
                    structureIndex = i;
                    baseLevel = level;
                }
            }

            theCanvas.SetStructure(structures[structureIndex]);

            SlotInstance slot = theCanvas.GetSlot();
            Vector3 slotPosition = slot.gameObject.transform.position;
            theCanvas.transform.position = slotPosition + GetOffset(slot);

            // Walls go through UpdateWallsUI so a full wall starts with its panel hidden.
            if (structureType == StructureType.Wall)
            {
                UpdateWallsUI(theCanvas);
            }
            else
            {
                UpdateStructureUI(theCanvas);
            }
        }

    }

    /// <summary>
    /// Checks run in this order: unbound does nothing; the panel asking to hide, or its slot being
    /// selected, hides it; an upgrade with units queued fades it with the construction panel; an
    /// upgrade with an empty queue hides it; otherwise it is shown.
    /// </summary>
    public void UpdateStructureUI (ProductionStructureWorldPanel theCanvas) {

        if (!theCanvas.HasStructure ()) {
            return;
        }

        if (theCanvas.ShouldHideCanvas ()) {
            RemoveStructureUI (theCanvas);
            return;
        }

        if (selectedSlot != null && theCanvas.GetSlot () == selectedSlot) {
            RemoveStructureUI (theCanvas);
            return;
        }

        var buildingStructure = theCanvas.GetStructure ();

        if (buildingStructure.IsUpgrading ()) {
            var queue = Player.GetCurrentHome ().GetProductionQueue (buildingStructure.ProductionQueue);
            if (!queue.IsEmpty ()) {
                FadeStructureUI (theCanvas);
            } else {
                RemoveStructureUI (theCanvas);
            }
        } else {
            // Runs as a coroutine: the panel is activated immediately, and its NoAnim trigger is
            // set at the end of the frame.
            StartCoroutine (ShowStructureUI (theCanvas));
        }
    }

    /// <summary>
    /// Capacity is read from the level at buildingStructure.Level and compared with the units in
    /// the wall's production queue. With capacity 20, 20 units hide the panel and 19 defer to
    /// UpdateStructureUI.
    /// </summary>
    public void UpdateWallsUI (ProductionStructureWorldPanel theCanvas) {

        if (!theCanvas.HasStructure()) {
            return;
        }

        var buildingStructure = theCanvas.GetStructure();
        var level = (StructureLevel)buildingStructure.GetLevelAt(buildingStructure.Level);
        int maxUnitsFort = level.StaticUnitCapacity;

        long unitsInWalls = Player.GetCurrentHome().GetUnitCountByQueue(buildingStructure.ProductionQueue);
        if (maxUnitsFort <= unitsInWalls) {
            RemoveStructureUI(theCanvas);
        } else {
            UpdateStructureUI( theCanvas );
        }
    }

    public Vector3 GetOffset (SlotInstance slot) {
        if (slot.slotType == SlotType.Headquarters) {
            return hqPanelOffset;
        } else if (slot.slotType == SlotType.Wall) {
            return wallPanelOffset;
        } else {
            return defaultPanelOffset;
        }
    }

    /// <summary>
    /// The null and active checks make this callable before Start has spawned the panel, after the
    /// panel is destroyed, and repeatedly without effect.
    /// </summary>
    public void RemoveConstructionUI () {
        if (constructionCanvas != null &&
            constructionCanvas.gameObject != null &&
            constructionCanvas.gameObject.activeSelf) {
            constructionCanvas.gameObject.SetActive(false);
        }
    }

    public void RemoveSelectionUI () {
        if (selectionCanvas != null && 
            selectionCanvas.gameObject != null &&
            selectionCanvas.gameObject.activeSelf) {
            selectionCanvas.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// After hiding the panel, this sets the construction panel's NoAnim trigger if it is showing
	/// while the lab upgrades, replacing any Fade trigger FadeResearchUI set.
	/// </summary>
	public void RemoveResearchUI () {
        if (researchCanvas.gameObject.activeSelf) {
            researchCanvas.gameObject.SetActive (false);
        }

        if (constructionCanvas.gameObject.activeSelf && researchCanvas.GetResearchLab ().IsUpgrading ()) {
            constructionCanvas.animator.SetTrigger ("NoAnim");
        }
	}

	/// <summary>
	/// Always sets NoAnim on the research animator, and on the construction animator too when that
	/// panel is active and the lab upgrades.
	/// </summary>
	public void ShowResearchUI () {
        if (researchCanvas == null) {
            return;
        }

		if (!researchCanvas.gameObject.activeSelf) {
            researchCanvas.gameObject.SetActive (true);
        }
        researchCanvas.animator.SetTrigger ("NoAnim");

        if (constructionCanvas.gameObject.activeSelf && researchCanvas.GetResearchLab ().IsUpgrading ()) {
            constructionCanvas.animator.SetTrigger ("NoAnim");
        }
	}

	/// <summary>
	/// Triggers Fade only from each animator's NoAnim state on layer 0, so repeated calls while
	/// already fading do not trigger it again. The construction panel fades in step.
	/// </summary>
	public void FadeResearchUI () {
        if (!researchCanvas.gameObject.activeSelf) {
            researchCanvas.gameObject.SetActive (true);
        }
		Animator researchAnimator = researchCanvas.animator;
		Animator constructionAnimator = constructionCanvas.animator;
		if (researchAnimator.GetCurrentAnimatorStateInfo (0).IsName ("Research Canvas NoAnim")) {
			researchAnimator.SetTrigger ("Fade");
		}
		if (constructionAnimator.GetCurrentAnimatorStateInfo (0).IsName ("Construction Canvas NoAnim")) {
			constructionAnimator.SetTrigger ("Fade");
        }
	}

	/// <summary>
	/// Activates the panel first, then waits for the end of the frame before setting NoAnim on its
	/// animator and, during an upgrade, on the construction animator.
	/// </summary>
	public IEnumerator ShowStructureUI (ProductionStructureWorldPanel theCanvas) {
        if(!theCanvas.gameObject.activeSelf) {
            theCanvas.gameObject.SetActive (true);
        }
        yield return new WaitForEndOfFrame ();
		theCanvas.animator.SetTrigger ("NoAnim");

        if (constructionCanvas.gameObject.activeSelf && theCanvas.GetStructure().IsUpgrading()) {
            constructionCanvas.animator.SetTrigger ("NoAnim");
        }
	}

	/// <summary>
	/// Hides the panel and, if its structure is upgrading while the construction panel is active,
	/// returns the construction animator to NoAnim.
	/// </summary>
	public void RemoveStructureUI (ProductionStructureWorldPanel theCanvas) {
		if (theCanvas.gameObject.activeSelf) {
			theCanvas.gameObject.SetActive (false);
		}

        if (constructionCanvas.gameObject.activeSelf && theCanvas.GetStructure().IsUpgrading()) {
            constructionCanvas.animator.SetTrigger ("NoAnim");
        }
	}

	/// <summary>
	/// Same state-gated Fade as FadeResearchUI, checked against the production animator's NoAnim
	/// state.
	/// </summary>
	public void FadeStructureUI (ProductionStructureWorldPanel theCanvas) {
        if (!theCanvas.gameObject.activeSelf) {
            theCanvas.gameObject.SetActive (true);
        }

        Animator productionAnimator = theCanvas.animator;
        Animator constructionAnimator = constructionCanvas.animator;
        if (productionAnimator.GetCurrentAnimatorStateInfo(0).IsName("Production Canvas NoAnim")) {
            productionAnimator.SetTrigger("Fade");
        }
        if (constructionAnimator.GetCurrentAnimatorStateInfo(0).IsName("Construction Canvas NoAnim")) {
            constructionAnimator.SetTrigger("Fade");
        }
    }

    /// <summary>
    /// The security, hero, rally and drone panels only toggle their active state, with no animator
    /// triggers.
    /// </summary>
    public void RemoveSecurityUI () {
        if (securityCanvas.gameObject.activeSelf) {
            securityCanvas.gameObject.SetActive(false);
        }
    }

    public void ShowSecurityUI () {
        if (!securityCanvas.gameObject.activeSelf) {
            securityCanvas.gameObject.SetActive(true);
        }
    }

    public void RemoveHeroUI () {
        if (heroCanvas.gameObject.activeSelf) {
            heroCanvas.gameObject.SetActive(false);
        }
    }

    public void ShowHeroUI () {
        if (!heroCanvas.gameObject.activeSelf) {
            heroCanvas.gameObject.SetActive(true);
        }
    }

    public void RemoveRallyUI () {
        if (rallyCanvas.gameObject.activeSelf) {
            rallyCanvas.gameObject.SetActive(false);
        }
    }

    public void ShowRallyUI () {
        if (!rallyCanvas.gameObject.activeSelf) {
            rallyCanvas.gameObject.SetActive(true);
        }
    }

    public void RemoveDroneUI () {
        if (droneCanvas.gameObject.activeSelf) {
            droneCanvas.gameObject.SetActive(false);
        }
    }

    public void ShowDroneUI () {
        if (!droneCanvas.gameObject.activeSelf) {
            droneCanvas.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Spawns a collect message at the slot's panel position, parented to the slot. Because the
    /// position is set after SetParent, it is a world position.
    /// </summary>
    public void DisplaySingleResourceGain(Structure structure, string currencyName, long currencyValue){
        var slotController = SlotController.GetSlotController ();
        var slot = slotController.Get (structure);

        var screenPoint = slot.gameObject.transform.position + GetOffset (slot);

        GameObject resourceMessage = GameObject.Instantiate (resourceCollectMessagePrefab);
        resourceMessage.transform.SetParent (slot.transform);
        resourceMessage.transform.position = screenPoint;

        var collectResourceMessage = resourceMessage.GetComponent<CollectResourceMessage> ();
        collectResourceMessage.Animate (currencyName, currencyValue);
    }

    /// <summary>
    /// Direct cast: throws InvalidCastException if the selection controller's camera controller is
    /// not a CameraController.
    /// </summary>
    public void ZoomToPosition(Vector3 position){
        CameraController camera = (CameraController)CitySelectionController.GetSelectionController().GetCameraController();
        camera.SetCameraPosition(position);
    }

    /// <summary>
    /// Integer overload that builds a Vector3 and delegates to the Vector3 version.
    /// </summary>
    public void ZoomToPosition(int x, int y, int z){
        Vector3 position = new Vector3(x, y, z);
        ZoomToPosition(position);
    }


	
}
