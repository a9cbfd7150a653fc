/*
 * Turns taps on the world map into tile or march selections and keeps the HUD tile panel, tile
 * indicator, nuclear reticle and dropship indicator in step with the selection. The constructor
 * creates the WorldMapSelection and subscribes OnSelectionChanged and the tooltip controller, so
 * each Select or Deselect that changes state comes back here. OnFireButtonUp first raycasts for
 * dropships, then converts the screen point to an isometric tile and chooses tile, march or
 * mothership handling. Enabling, disabling, starting a drag and the first activity start all
 * deselect. Indicator objects are created on first use and then reused by toggling them active.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.WorldMap;

using MeltaTro.Data;
using MeltaTro.Scene;

using System;

using UnityEngine;



public class WorldSelectionController : SelectionController
{
	public WorldMapBuilder builder;
	public WorldMapController controller;
    public WorldTooltipController tooltipController;

	/// <summary>
	/// Assigned in Start. Until then OnSelectionChanged returns at once and shows nothing.
	/// </summary>
	WorldSelectionPanel selectionPanel;
	public readonly WorldMapSelection selection;

	GameObject selectionIndicator;
	GameObject nuclearReticle;

    GameObject marchSelectionIndicator;

    public LayerMask dropshipMask;

    private RaycastHit rayHitInfo;

    /// <summary>
    /// Holds the last dropship hit by the release raycast. HandleDropShipUI reads it right after it
    /// is set.
    /// </summary>
    private GameObject buttonDownDropshipObject = null;

    public WorldSelectionController()
	{
		this.selection = new WorldMapSelection();
        this.tooltipController = new WorldTooltipController(this);

        // Subscription order means this controller updates its panel and indicators before the
        // tooltip controller's handler runs.
        selection.SelectionChanged += new WorldMapSelectionChanged(this.OnSelectionChanged);
        selection.SelectionChanged += new WorldMapSelectionChanged(this.tooltipController.OnSelectionChanged);
    }

    private void Start()
    {
        this.selectionPanel = UIController.GetUIController().mainHudPanel.GetCurrentHUD().worldTilePanel;
    }

    // Clears the selection change delegate so no handler runs once this controller is destroyed
    public void OnDestroy()
    {
        // Unsubscribe from the selection change delegate
        selection.SelectionChanged = null;
    }

    public GameObject GetSelectionIndicator()
    {
        return this.selectionIndicator;
    }

/// <summary>
/// returns the set selection panel
/// </summary>
/// <returns></returns>
public WorldSelectionPanel GetWorldSelectionPanel()
    {
        return this.selectionPanel;
    }




    /// <summary>
    /// Handles three states in priority order: a march selection, then a tile selection, then
    /// nothing. In the City HUD state the panel is left untouched, but the indicators are still
    /// updated.
    /// </summary>
    void OnSelectionChanged(WorldMapSelection selection)
	{
		// The selection panel may or may not be visible at this juncture
		if (selectionPanel == null) return;

		// If a march has been selected, display its panel instead
		if (selection.HasMarchSelection())
		{
			if (HudStateManager.GetHudState() == HudState.City)
			{
			}
			else
			{
				// When viewing another realm, the panel is hidden for march selections. The march
				// indicator and camera follow below still apply.
				if (controller.worldMapView.IsViewingOtherRealm())
				{
					selectionPanel.gameObject.SetActive(false);
				}
				else
				{
					selectionPanel.Init(selection, this.controller.worldMapView.GetViewingRealm());
					selectionPanel.gameObject.SetActive(true);
				}
			}
			
			HideSelectionIndicator();
			HideNuclearReticle();

			// Show the indicator over the dropship object itself
			WorldMapMarch worldMarch = controller.marchController.GetMarch(selection.GetSelectedMarch().GetOwner(), selection.GetSelectedMarch());
			// GetMarch may find no world march or no dropship, and then the indicator is neither
			// moved nor followed.
			UpdateMarchSelectionIndicator(worldMarch);
			return;
		}

		// Otherwise clear the dropship indicator and show its normal panel
		ClearMarchSelectionIndicator();

		// The dropship indicator and camera follow have already been cleared here, so a tile
		// selection never leaves the camera following a march.
		if (selection.HasTileSelection())
		{

			HudState state = HudStateManager.GetHudState();

			if (state == HudState.City)
			{
			}
			else
			{
				selectionPanel.Init(selection, this.controller.worldMapView.GetViewingRealm());
				selectionPanel.gameObject.SetActive(true);
			}

			// Update the selection indicator
			RealmVector selectedVector = selection.GetSelection();
			// Only one of the two tile markers is visible at a time: the nuclear world view shows
			// the reticle, and every other state shows the selection indicator.
			if (state == HudState.NuclearWorldView)
			{
				HideSelectionIndicator();
				UpdateNuclearReticle(selectedVector.x, selectedVector.y);
			}
			else
			{
				HideNuclearReticle();
				UpdateSelectionIndicator(selectedVector.x, selectedVector.y);
			}
			return;
		}

		// Otherwise hide the selection panel
		selectionPanel.gameObject.SetActive(false);
		// Reached only when nothing is selected, for example after Deselect.
		HideSelectionIndicator();
		HideNuclearReticle();
	}

    /// <summary>
    /// Called when the object becomes enabled and active.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        ActivityManager activityManager = ActivityManager.GetActivityManager();
        // Paired with the unsubscribe in OnDisable, so the handler is attached only while this
        // component is enabled.
        activityManager.FirstActivityStarted += OnActivityStart;

        // Deselect fires SelectionChanged only when something was selected, so enabling with an
        // empty selection triggers no handlers.
        selection.Deselect();
    }

    /// <summary>
    /// Called when the object becomes disabled or inactive.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        ActivityManager activityManager = ActivityManager.GetActivityManager();
        activityManager.FirstActivityStarted -= OnActivityStart;
       
        selection.Deselect();
    }
	void OnActivityStart(IActivity activity)
	{
		selection.Deselect();
	}



	// ------------------------------------------------


	protected override void HandleSelection()
	{
		base.HandleSelection();
	}

	protected override void OnDragChanged(bool dragging)
	{
		base.OnDragChanged(dragging);

		// If a drag has started, deselect
		if (dragging)
        {
            selection.Deselect();
        }
    }

	/// <summary>
	/// Left empty because tile and dropship picking happen on release only.
	/// </summary>
	protected override void OnFireButtonDown()
	{
	}

	protected override void OnFireButtonUp()
	{
        // A dropship hit within 1000 units on dropshipMask wins over tile picking at that point.
        if (Physics.Raycast(selectionCamera.ScreenPointToRay(Input.mousePosition), out this.rayHitInfo, 1000, this.dropshipMask))
        {
            this.buttonDownDropshipObject = this.rayHitInfo.collider.gameObject;
            HandleDropShipUI();
        }
        else
        {
            // Select the tile
            Vector3 mousePos = selectionCamera.ScreenToWorldPoint(Input.mousePosition) - builder.transform.position;

            // Scales the offset from the map origin into tile units before the isometric rotation.
            float posX = mousePos.x / builder.tileWidth;
            float posZ = mousePos.z / builder.tileHeight;

            // Vars used to set tile in
            int tileX = 0;
            int tileZ = 0;

            // Rotates into map axes. Example: posX 0.4 and posZ 0.2 give worldX 0.3 and worldZ
            // -0.1, which floor to tile (0, -1).
            float worldX = (posZ + posX) * 0.5f;
            float worldZ = -(posX - posZ) * 0.5f;

            tileX = Mathf.FloorToInt(worldX);
            tileZ = Mathf.FloorToInt(worldZ);

            WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
            // A blocked tile is selectable only when a missile silo is found near it (queried with
            // extents 3, 3) or, failing that, the mothership (queried with extents 5, 5).
            // Otherwise the tap deselects.
            if (worldMap.IsBlocked(tileX, tileZ))
            {
                //Cache to System Map Info
                RealmController realmController = RealmController.Get();

                WorldMapController worldMapController = WorldMapController.Get();
                RealmCache realmCache = realmController.GetRealmCache(worldMapController.worldMapView.GetViewingRealm());

                //Check if the missile silo is available and select it over the city
                if (realmCache.GetAdjacentLocation(Location.MissileSiloSubtype, tileX, tileZ, 3, 3) != null)
                {
                    // if a dropship is there the dropship should be selected
                    WorldMapMarch worldMapMarch = null;
                    // A march interacting at this exact tile is selected in place of the tile
                    // itself.
                    if (!HasInteractingMarch(tileX, tileZ, out worldMapMarch))
                        selection.SelectTile(new RealmVector(tileX, tileZ));
                    else
                        HandleDropShipTile(tileX, tileZ, worldMapMarch);
                }
                //Check if the mothership is available and select it over the city
                else if (realmCache.GetAdjacentLocation(Location.MotherShipSubtype, tileX, tileZ, 5, 5) != null)
                {
                    // if a dropship is there the dropship should be selected
                    WorldMapMarch worldMapMarch = null;

                    // With no interacting march, HandleMotherShipUI decides between the mothership
                    // panel and a plain tile selection.
                    if (!HasInteractingMarch(tileX, tileZ, out worldMapMarch))
                        HandleMotherShipUI(realmCache, tileX, tileZ);
                    else
                        HandleDropShipTile(tileX, tileZ, worldMapMarch);
                }
                else
                {
                    // No Tile to Select, Deselect
                    selection.Deselect();
                }

            }
            else
            {
                // Unblocked tiles follow the same rule: an interacting march takes precedence over
                // the tile.
                WorldMapMarch worldMapMarch = null;
                if (!HasInteractingMarch(tileX, tileZ, out worldMapMarch))
                    selection.SelectTile(new RealmVector(tileX, tileZ));
                else
                    HandleDropShipTile(tileX, tileZ, worldMapMarch);
            }
        }
	}

    private void HandleMotherShipUI(RealmCache realmCache, int tileX, int tileZ)
    {
        Location motherShip = realmCache.GetAdjacentLocation(Location.MotherShipSubtype, tileX, tileZ, 5, 5);

        // Caller already confirmed the mothership exists. Example: mothership at (10, 10) and a
        // tap at (12, 10) gives dx 2, so the tile is selected; a tap at (11, 9) opens the
        // mothership panel.
        if (Math.Abs(motherShip.X - tileX) >= 2 || Math.Abs(motherShip.Y - tileZ) >= 2)
        {
            //We tapped a City Tile, not the actual Mothership Tile
            selection.SelectTile(new RealmVector(tileX, tileZ));
        }
        else
        {
            //We tapped the MotherShip's tile, show the Wonder Tile screen
            Scripts.UI.Wonder.WonderUtils.ShowMothershipPanel(realmCache.RealmUid);
        }
    }

    /// <summary>
    /// Returns false with a null march when there is no GameScene. Only a march whose destination
    /// is this tile and whose stage is Interacting counts.
    /// </summary>
    private bool HasInteractingMarch(int tileX, int tileZ, out WorldMapMarch worldMapMarch)
    {
        GameScene gameScene = GameScene.Get();
        if (gameScene != null)
        {
           WorldMapMarch otherMarch = gameScene.worldMapController.marchController.GetMarchByDestination(tileX, tileZ, MarchStage.Interacting);
            if( otherMarch != null)
            {
                worldMapMarch = otherMarch;
                return true;
            }
        }
        worldMapMarch = null;
        return false;
    }

    /// <summary>
    /// Same isometric conversion as OnFireButtonUp, but the input must already be relative to the
    /// builder, since the builder's position is not subtracted here.
    /// </summary>
    public RealmVectorStruct GetTile(float worldX, float worldZ)
    {
        float posX = worldX / builder.tileWidth;
        float posZ = worldZ / builder.tileHeight;

        // Vars used to set tile in
        int tileX = 0;
        int tileZ = 0;

        float mapX = (posZ + posX) * 0.5f;
        float mapZ = -(posX - posZ) * 0.5f;
        tileX = Mathf.FloorToInt(mapX);
        tileZ = Mathf.FloorToInt(mapZ);

        return new RealmVectorStruct(tileX, tileZ);
    }


    void HideNuclearReticle()
	{
		if (nuclearReticle != null)
		{
			nuclearReticle.SetActive(false);
		}
	}

	/// <summary>
	/// Creates the reticle under worldObjectGroup on first use. If instantiation returns null, it
	/// exits without moving it or playing the sound.
	/// </summary>
	void UpdateNuclearReticle(int x, int z)
	{
		if (nuclearReticle == null)
		{
			TileSelectionResources tileInfoPanelResources = ResourceManager.GetTileInfoPanelResources();
			nuclearReticle = UnityUtils.Instantiate(tileInfoPanelResources.nuclearReticlePrefab, GameScene.Get().worldObjectGroup);

			if (nuclearReticle == null)
			{
                return;
            }
		}
		else
		{
			if (!nuclearReticle.activeSelf)
			{
                nuclearReticle.SetActive(true);
			}
		}

		// GetTileCenter is offset by the builder's position to match the origin used when
		// converting taps to tiles.
		nuclearReticle.transform.position = builder.GetTileCenter(x, z) + builder.transform.position;

        SoundManager.instance.PlaySelectPressSFX();
    }


	void HideSelectionIndicator()
	{
		if (selectionIndicator != null)
		{
			selectionIndicator.SetActive(false);
		}
	}

	/// <summary>
	/// Mirrors UpdateNuclearReticle. The select sound plays on every update, including reselection.
	/// </summary>
	void UpdateSelectionIndicator(int x, int z)
	{
		if (selectionIndicator == null)
		{
            TileSelectionResources tileInfoPanelResources = ResourceManager.GetTileInfoPanelResources();
            selectionIndicator = UnityUtils.Instantiate(tileInfoPanelResources.selectionObject, GameScene.Get().worldObjectGroup);

			if (selectionIndicator == null)
			{
                return;
			}
		}
		else
		{
			if (!selectionIndicator.activeSelf)
			{
				selectionIndicator.SetActive(true);
			}
		}

		Vector3 position = builder.GetTileCenter(x, z) + builder.transform.position;
		WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
		// Raises the indicator to height 30 over blocked tiles and keeps it at 0 otherwise.
		position.y = worldMap.IsBlocked(x, z) ? 30 : 0;
		selectionIndicator.transform.position = position;

        SoundManager.instance.PlaySelectPressSFX();
    }

    /// <summary>
    /// On later calls the existing indicator is reparented under the new dropship and its local
    /// position is zeroed, so one instance follows whichever march is selected. The camera is then
    /// set to follow that dropship.
    /// </summary>
    void UpdateMarchSelectionIndicator(WorldMapMarch worldMarch)
    {

        if (worldMarch == null || worldMarch.GetDropShip() == null)
            return;

        if (marchSelectionIndicator == null)
        {
            WorldUIController worldUIController = UIController.GetUIController().worldUIController;
            marchSelectionIndicator = UnityUtils.Instantiate(worldUIController.worldSelectors.SelectionDropship, worldMarch.GetDropShip().gameObject);
        }
        else
        {
            marchSelectionIndicator.transform.SetParent(worldMarch.GetDropShip().gameObject.transform);
            marchSelectionIndicator.transform.localPosition = Vector3.zero;
            if (!marchSelectionIndicator.activeSelf)
            {
                marchSelectionIndicator.SetActive(true);
            }
        }

        // Casts the inherited camera controller, which is assumed to be a CameraController.
        CameraController cameraController = (CameraController) this.cameraController;
        cameraController.SetFollowSelection(worldMarch.GetDropShip().gameObject);
    }

    /// <summary>
    /// Clears the camera follow even when no march indicator was ever created.
    /// </summary>
    void ClearMarchSelectionIndicator()
    {
        if (marchSelectionIndicator != null)
        {
            marchSelectionIndicator.SetActive(false);
        }

        CameraController cameraController = (CameraController)this.cameraController;
        cameraController.ClearFollowSelection();
    }

    public static WorldSelectionController GetSelectionController()
    {
        return GameScene.Get().worldSelectionController;
    }

/// <summary>
/// handles the UI response to tapping on a dropship
/// </summary>
public void HandleDropShipUI()
    {

        // Uses the tile under the pointer, not the dropship's own position, as the march's
        // selection vector.
        if (this.buttonDownDropshipObject == null)
        {
            LogUtils.Log("No dropship here : error");
            return;
        }

        MarchDropship dropship = this.buttonDownDropshipObject.GetComponent<MarchDropship>();


        Vector3 mousePos = selectionCamera.ScreenToWorldPoint(Input.mousePosition) - builder.transform.position;

        float posX = mousePos.x / builder.tileWidth;
        float posZ = mousePos.z / builder.tileHeight;

        // Vars used to set tile in
        int tileX = 0;
        int tileZ = 0;

        float worldX = (posZ + posX) * 0.5f;
        float worldZ = -(posX - posZ) * 0.5f;

        tileX = Mathf.FloorToInt(worldX);
        tileZ = Mathf.FloorToInt(worldZ);

        selection.SelectMarch(dropship.GetMarch(), new RealmVector(tileX, tileZ));

    }

    /// <summary>
    /// Selects the march found at the tapped tile and records that tile as its selection vector.
    /// </summary>
    public void HandleDropShipTile( int tileX, int tileZ, WorldMapMarch worldMapMarch)
    {
        selection.SelectMarch(worldMapMarch.March, new RealmVector(tileX, tileZ));
    }
}
