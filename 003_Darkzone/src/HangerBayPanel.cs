/*
 * Displays the player's dropships as a scroll list with a details pane for the selected one,
 * covering its level and class, its stats, unmet first-upgrade requirements, or a countdown while
 * it is deployed. OnEnable rebuilds the rows from player data and subscribes to carrier and march
 * events; OnDisable destroys the rows and requirement boxes and unsubscribes, so row state exists
 * only while the panel is enabled. selectedCarrierIndex is shared by row highlighting, the details
 * pane, the repeating countdown and every button handler, which all resolve the carrier by
 * indexing the player's carrier list. Each details refresh is driven by a CarrierUpgradeState
 * snapshot of the carrier.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;
using UnityEngine;
using UnityEngine.UI;
using ComponentModel = System.ComponentModel;
using MeltaTro.Data;

public class HangerBayPanel : WindowPanel
{
	/// <summary>
	/// Each key is resolved through LanguageContext.GetScriptLanguageEntry and the result is used
	/// as a string.Format pattern, so the translated text must keep the placeholders shown in the
	/// attribute.
	/// </summary>
	[Translate("{0} Dropships")]
	public static readonly string dropshipHangarTotalLabel = "hangar_bay_total_dropshops_label";
	[Translate("{0} / {1} Deployed")]
	public static readonly string dropshipHangarDeployedLabel = "hangar_bay_deployed_label";
	[Translate("{0} remaining")]
	public static readonly string dropshipHangarMarchTimeLabel = "hangar_bay_march_time_label";

	public Transform		scrollView;
	public GameObject		scrollComponent;

	public Button			upgradeButton;
	public Button			changeClassButton;
	public Button			viewMarchButton;
	public Button			infoButton;

	public Text				totalDropships;
	public Text				deployedDropships;
	public Text				dropshipName;
	public Text				dropshipClass;
	public Text				stat1LabelText;
	public Text				stat2LabelText;
	public Text				stat1ValueText;
	public Text				stat2ValueText;
	
	public Text				upgradeInfo;

	public Text				marchTimeRemainingText;
	public Slider			marchProgressBarSlider;
	
	public GameObject		deployedPanel;
	public GameObject		availablePanel;
	public GameObject		statPanel;
	public GameObject		complexRequirementItemPrefab;
	public GameObject		complexRequirementStructurePrefab;
	public GameObject		complexRequirementPanel;
	public GameObject		complexRequirementScrollviewPanel;

	public Sprite			activeButton;
	public Sprite			inactiveButton;

	//panels
	public HangarBayChooseDropshipClassPanel		chooseClassPanel;
	public HangarBayChangeDropshipClassPanel		changeClassPanel;
	public HangarBayUpgradeDropshipPanel			upgradePanel;

	/// <summary>
	/// Index into player.GetMarchCarriers(); it doubles as a row index because rows are created in
	/// that same order. It is kept across disable and enable unless Init resets it.
	/// </summary>
	private int										selectedCarrierIndex;
	/// <summary>
	/// Row objects in carrier order; emptied and destroyed in OnDisable.
	/// </summary>
	private List<GameObject> scrollElements   = new List<GameObject>();
	/// <summary>
	/// Requirement boxes for the current details view, destroyed before each redraw and on disable
	/// so they never pile up.
	/// </summary>
	private List<GameObject> spawnedRequirements = new List<GameObject>();
	//used to store info on the state our current element is in for easy retrieval
	//cacheState = current state read from data

	struct CarrierUpgradeState
	{
		/// <summary>
		/// For a carrier above level 0 the first two flags are true and cachedCarrier is null; only
		/// at level 0 is isSpecialised false, and then cachedCarrier holds the Cargo mold whose
		/// level-1 requirements set hasFirstUpgradeRequirements.
		/// </summary>
		public readonly bool		hasFirstUpgradeRequirements;
		public readonly Carrier		cachedCarrier;
		public readonly bool		isAvailable;
		public readonly bool		isSpecialised;

		public CarrierUpgradeState(bool hasFirstUpgradeRequirements, Carrier cachedCarrier, bool isAvailable, bool isSpecialised)
		{
			this.hasFirstUpgradeRequirements	= hasFirstUpgradeRequirements;
			this.cachedCarrier					= cachedCarrier;
			this.isAvailable					= isAvailable;
			this.isSpecialised					= isSpecialised;
		}
	}


	//------Init Functions
	void Start()
	{
		// Listeners are added once in Start, while rows are rebuilt on every enable.
		infoButton.onClick.AddListener(OnShowExtendedInfoClick);
		upgradeButton.onClick.AddListener(OnUpgradeButtonClick);
		changeClassButton.onClick.AddListener(OnChangeSpecializationButtonClick);
		viewMarchButton.onClick.AddListener(OnViewMarchClick);
	}
	/// <summary>
	/// Puts the selection on the first carrier; the rows pick it up the next time they are built.
	/// </summary>
	public void Init()
	{
		//prepare for first click
		selectedCarrierIndex	= 0;
	}
	void OnEnable()
	{
		// Builds the rows on every enable; OnDisable destroys them, so enabling twice does not
		// duplicate rows.
		PopulateCarrierList();

		var events		= PlayerEvents.Get();
		if(events != null)
		{
			// Paired with the removal in OnDisable so a hidden panel receives no events.
			events.CarrierEvent	+= OnCarrierEvent;
			events.MarchEvent	+= OnMarchEvent;
		}
	}

	//------Event Functions
	void OnMarchEvent(object sender, System.EventArgs e)
	{
		var recalledEvent		= e as MarchEventArgs;
		// Only MarchComplete refreshes anything; other march event types are ignored.
		switch(recalledEvent.EventType)
		{
			case MarchEventArgs.MarchEventType.MarchComplete:
				var march		= recalledEvent.March;
				RefreshCarrierAfterMarch(march);
				break;
		}
	}
	void OnCarrierEvent(object sender, System.EventArgs e)
	{
		var carrierEvent		= e as CarrierEventArgs;
		switch(carrierEvent.EventType)
		{
			// Class changes and completed upgrades take the same path: redraw that row's sprite
			// and, if it is selected, the details pane.
			case CarrierEventType.ClassChanged:
				RefreshCarrierClass(carrierEvent.Carrier);
				break;
			case CarrierEventType.UpgradeCompleted:
				RefreshCarrierClass(carrierEvent.Carrier);
				break;
		}
	}

	void PopulateCarrierList()
	{
		//store list locally to help reduce instance count lookups
		var player			= Player.GetCurrentPlayer();
		// Carriers at an index at or beyond this maximum are shown as locked.
		var maximumCarriers		= MarchUtils.GetMarchMaximum(player);
		var labelText			= LanguageContext.GetScriptLanguageEntry(dropshipHangarTotalLabel);
		totalDropships.text		= string.Format(labelText, maximumCarriers);
		UpdateDeployedCount(player, maximumCarriers);

		//setup the dropship UI
		var unlocks				= CarrierUtils.GetCarrierUnlocks();
		// Row i is created for carrier i, which keeps scrollElements aligned with the carrier
		// list.
		var carriers			= player.GetMarchCarriers();
		for(int i = 0; i < carriers.Count; ++i)
		{
			var carrier				= carriers[i];
			var element				= UnityUtils.InstantiateFromPrefab(scrollComponent, scrollView);
			var carrierPanelScript	= element.GetComponent<ComponentPanelDropship>();
			carrierPanelScript.Init(carrier, i);
			scrollElements.Add(element);

			// Runs for locked rows too, so a locked carrier at the selected index still fills the
			// details pane.
			SetupSelectedCarrier(carrier, i, carrierPanelScript);
			if(i >= maximumCarriers)
			{
				// Example with a maximum of 2 and 4 carriers: index 2 gives unlockIndex 0 and
				// takes the else branch, showing unlocks[0]; index 3 gives unlockIndex 1 and shows
				// unlocks[1] when there are at least two unlocks.
				var unlockIndex		= i - maximumCarriers;
				if(unlockIndex > 0 && unlockIndex < unlocks.Count)
				{
					carrierPanelScript.Unavailable(unlocks[unlockIndex]);
				}
				else
				{
					//fallback for if Player has exploited the game
					carrierPanelScript.Unavailable(unlocks[0]);
				}
			}
			else
			{
				SetAvailableState(carrierPanelScript, carrier);
				// The loop variable is copied because a for loop's variable is shared by all
				// iterations; without the copy every click handler would see carriers.Count.
				var carrierIndex	= i;
				// Only rows below the maximum get a click handler, so locked rows cannot be
				// selected.
				carrierPanelScript.clickableArea.onClick.AddListener(() => HighlightSelectedCarrierOnClick(carrierIndex));
			}
			SetCarrierSprite(carrier, carrierPanelScript);
		}
	}

	void UpdateDeployedCount(Player player, int carrierCount)
	{
		var deployedLabel	= LanguageContext.GetScriptLanguageEntry(dropshipHangarDeployedLabel);
		// Formats active marches over the march maximum, for example "1 / 3 Deployed".
		deployedDropships.text = string.Format(deployedLabel, MarchUtils.GetActiveMarches(player), carrierCount);
	}

	void SetupSelectedCarrier(Carrier carrier, int index, ComponentPanelDropship carrierPanelScript)
	{
		// Sets or clears the highlight on every call, so a refresh also removes a stale highlight.
		var isSelected				= index == selectedCarrierIndex;
		//highlight currently selected element
		carrierPanelScript.selected.enabled = isSelected;
		if(isSelected)
		{
			UpdateDetailsPanel(carrier, index);
		}
	}
	void SetAvailableState(ComponentPanelDropship carrierPanelScript, Carrier carrier)
	{
		var isAvailable			= MarchUtils.IsCarrierAvailable(Player.GetCurrentPlayer(), carrier);
		if(isAvailable)
		{
			carrierPanelScript.Available();
		}
		else
		{
			carrierPanelScript.Deployed();
		}
	}
	void SetCarrierSprite(Carrier carrier, ComponentPanelDropship carrierPanelScript)
	{
		var spriteName		= EnumUtils.GetCarrierSpriteName(carrier);
		carrierPanelScript.dropship.sprite = ResourceManager.GetDropshipSpriteResource(spriteName);
	}
	void HighlightSelectedCarrierOnClick(int index)
	{
		//need to get the index from itself to ensure it's on the correct element in the panel
		for(var i = 0; i < scrollElements.Count; ++i)
		{
			var scrollElement		= scrollElements[i].GetComponent<ComponentPanelDropship>();
			// The chained assignment sets each row's highlight and reuses the value, so only the
			// clicked row stays highlighted and only it redraws the details.
			var isSelected			= scrollElement.selected.enabled = i == index;
			if(isSelected)
			{
				// Looks the carrier up by row position, relying on rows matching the player's
				// carrier order.
				var carrier			= Player.GetCurrentPlayer().GetMarchCarriers()[i];
				UpdateDetailsPanel(carrier, i);
				selectedCarrierIndex = index;
			}
		}
	}
	void RefreshCarrierClass(Carrier refreshCarrier)
	{
		// Events can arrive before the rows exist; an empty list is left alone.
		if(scrollElements == null || scrollElements.Count == 0)
		{
			//empty list do not need to refresh
			return;
		}
		for(int i = 0; i < scrollElements.Count; ++i)
		{
			var element					= scrollElements[i];
			var carrierPanelScript		= element.GetComponent<ComponentPanelDropship>();
			var carrier					= carrierPanelScript.Carrier;
			// Matches by reference and stops at the first hit.
			if(carrier == refreshCarrier)
			{
				//we know this is the same carrier, so refresh the selected carriers info
				SetupSelectedCarrier(carrier, i, carrierPanelScript);
				SetCarrierSprite(carrier, carrierPanelScript);
				break;
			}
		}
	}

	void RefreshCarrierAfterMarch(March march)
	{
		if(scrollElements == null || scrollElements.Count == 0)
		{
			//empty list do not need to refresh
			return;
		}
		// Marches with no carrier id have no row to update.
		if(march.CarrierId.HasUniqueId() == false)
		{
			//not using a march
			return;
		}
		//call refresh on main dropship info
		//refresh deployed state, if this carrier is selected, refresh dropship details panel
		var player					= Player.GetCurrentPlayer();
		var maximumCarriers			= MarchUtils.GetMarchMaximum(player);
		UpdateDeployedCount(player, maximumCarriers);

		// Unlike RefreshCarrierClass, this matches rows by carrier Id, not by reference.
		var carrierID				= march.CarrierId.GetUniqueId();
		for(var i = 0; i < scrollElements.Count; ++i)
		{
			var element				= scrollElements[i];
			var carrierPanelScript	= element.GetComponent<ComponentPanelDropship>();
			var carrier				= carrierPanelScript.Carrier;
			// The deployed count above is refreshed even when no row matches.
			if(carrier.Id == carrierID)
			{
				SetupSelectedCarrier(carrier, i, carrierPanelScript);
				SetAvailableState(carrierPanelScript, carrier);
				break;
			}
		}
	}

	void UpdateDetailsPanel(Carrier carrier, int index)
	{
		dropshipName.text		= LanguageContext.GetScriptLanguageEntry("dropship_text")	+ " " + (index + 1);
		// Levels are shown one-based: a carrier at Level 0 reads as level 1.
		dropshipClass.text		= LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + (carrier.Level + 1) + " " + LanguageContext.GetServerLanguageEntry(carrier.Name);

		// One snapshot drives the button panels, the detail toggles and the availability view, so
		// they stay consistent.
		var upgradeState		= CreateUpgradeState(carrier);
		ActivateButtonPanel(upgradeState);

		ToggleDetails(upgradeState);
		UpdateCarrierAvailableDetails(carrier, upgradeState);

		if(upgradeState.isSpecialised)
		{
			// Uses the first stat and shows the second row only when there are at least two.
			var currentLevel		= (CarrierLevel)carrier.GetCurrentLevel();
			var stats				= currentLevel.stats;
			var statsCount			= stats.Count;
			
			SetStat(stat1LabelText, stat1ValueText, stats[0]);
			var hasSecondStat		= statsCount > 1;
			ToggleStat2(hasSecondStat);
			if(hasSecondStat)
			{
				SetStat(stat2LabelText, stat2ValueText, stats[1]);
			}
		}
		else
		{
			ToggleStat2(false);
		}
	}

	CarrierUpgradeState CreateUpgradeState(Carrier carrier)
	{
		// For levels above 0 the defaults stand: specialised, requirements met, no cached mold.
		var isAvailable				= MarchUtils.IsCarrierAvailable(Player.GetCurrentPlayer(), carrier);
		var isSpecialised			= true;
		var hasRequirements			= true;
		Carrier cachedCarrier		= null;
		if(carrier.Level == 0)
		{
			//cached required data for upgrading first time
			isSpecialised			= false;
			var carrierStr			= EnumUtils.GetCarrierSubtype(CarrierType.Cargo);
			// A level-0 carrier is judged against the Cargo mold's level 1 rather than its own
			// data.
			cachedCarrier			= (Carrier)MoldManager.Get().GetMold<CarrierMold>("carrier", carrierStr);
			var firstLevel			= (CarrierLevel)cachedCarrier.GetLevelAt(1);
			hasRequirements			= firstLevel.HasRequirements(Player.GetCurrentPlayer());
		}
		return new CarrierUpgradeState(hasRequirements, cachedCarrier, isAvailable, isSpecialised);
	}
	
	void UpdateCarrierAvailableDetails(Carrier carrier, CarrierUpgradeState upgradeState)
	{
		if(upgradeState.isAvailable)
		{
			SetUpgradeButtonState(upgradeState);
			SpecialisationButtonToggle(upgradeState.isSpecialised);

			// The upgrade button looks active only when first-upgrade requirements are met and a
			// next level exists.
			var hasNextUpgrade		= upgradeState.hasFirstUpgradeRequirements && HasNextUpgrade(carrier);
			SetButtonActiveState(upgradeButton, hasNextUpgrade);
			
			// Selecting an available carrier stops the countdown left running from a deployed one.
			if(IsInvoking("MarchTimeUpdateTimer"))
			{
				CancelInvoke("MarchTimeUpdateTimer");
			}
		}
		else
		{
			var march				= MarchUtils.GetMarchFromCarrier(Player.GetCurrentPlayer(), carrier.Id);
			//store initial amount of time in march
			var totalMarchTime		= march.StageCompleteTime - march.StageStartTime;
			marchProgressBarSlider.maxValue = totalMarchTime;

			UpdateMarchTime(march);
			if(IsInvoking("MarchTimeUpdateTimer") == false)
			{
				// First tick after 0.5 seconds, then every 0.5 seconds; the IsInvoking guard
				// prevents a second schedule when a deployed carrier is reselected.
				InvokeRepeating("MarchTimeUpdateTimer", 0.5f, 0.5f);
			}
		}
	}

	bool HasNextUpgrade(Carrier carrier)
	{
		// Level 0 can always advance, since the first specialisation is the next step.
		if(carrier.Level == 0)
		{
			return true;
		}
		// A next level exists when GetLevelAt returns a non-null level.
		return carrier.GetLevelAt(carrier.Level + 1) != null;
	}

	void ActivateButtonPanel(CarrierUpgradeState state)
	{
		availablePanel.SetActive(state.isAvailable);
		deployedPanel.SetActive(!state.isAvailable);
	}

	void ToggleDetails(CarrierUpgradeState upgradeState)
	{
		// The requirement list replaces the info, stats and info button whenever first-upgrade
		// requirements are unmet.
		complexRequirementPanel.SetActive(!upgradeState.hasFirstUpgradeRequirements);
		if(upgradeState.hasFirstUpgradeRequirements)
		{
			var isSpecialized		= upgradeState.isSpecialised;
			// Unspecialised carriers show the upgrade text; specialised ones show stats and the
			// info button.
			upgradeInfo.gameObject.SetActive(isSpecialized == false);
			infoButton.gameObject.SetActive(isSpecialized);
			statPanel.SetActive(isSpecialized);
		}
		else
		{
			upgradeInfo.gameObject.SetActive(false);
			infoButton.gameObject.SetActive(false);
			statPanel.SetActive(false);
		}
	}

	void ToggleStat2(bool isActive)
	{
		stat2LabelText.gameObject.SetActive(isActive);
		stat2ValueText.gameObject.SetActive(isActive);

	}
	void SetStat(Text labelText, Text valueText, Stat stat)
	{
		labelText.text			= LanguageContext.GetServerLanguageEntry(stat.Name);
		//probability values are stored as 0.1, need to convert to 10 for display purposes
		valueText.text			= "+" + (stat.Modifier * 100) + "%";
	}

	/// <summary>
	/// Stops itself once the selected carrier has no march, so it does not keep polling after the
	/// march ends.
	/// </summary>
	void MarchTimeUpdateTimer()
	{
		var selectedCarrier		= GetSelectedCarrier();
		if(selectedCarrier == null)
		{
			//no longer have a selected carrier, so need to stop this timer
			CancelInvoke("MarchTimeUpdateTimer");
			return;
		}
		var march				= MarchUtils.GetMarchFromCarrier(Player.GetCurrentPlayer(), selectedCarrier.Id);
		if(march == null)
		{
			//selected carrier is no longer deployed, so need to stop this timer
			CancelInvoke("MarchTimeUpdateTimer");
			return;
		}
		else
		{
			UpdateMarchTime(march);
		}
	}

	void UpdateMarchTime(March march)
	{
		var timeRemaining = march.GetStageTimeRemaining();
		// A Secure march in its Interacting stage has no end time, so an infinity sign replaces
		// the countdown and the bar is hidden.
		if(
			march.Intent == MarchIntent.Secure &&
			march.Stage == MarchStage.Interacting
		)
		{
			var formattedText		= LanguageContext.GetScriptLanguageEntry(dropshipHangarMarchTimeLabel);
			marchTimeRemainingText.text = string.Format(formattedText, "<color=#9AD5FEFF><B><size=50>∞</size></B></color>");
			marchProgressBarSlider.gameObject.SetActive(false);
		}
		else if(timeRemaining >= 0)
		{
			var formattedText		= LanguageContext.GetScriptLanguageEntry(dropshipHangarMarchTimeLabel);
			var formatWithTags		= "<color=#9AD5FEFF><B><size=50>" + TimeUtils.GetTimeDurationText(timeRemaining) + "</size></B></color>";
			marchTimeRemainingText.text	= string.Format(formattedText, formatWithTags);

			marchProgressBarSlider.gameObject.SetActive(true);
			// The bar fills as time passes: maximum minus remaining.
			marchProgressBarSlider.value	= marchProgressBarSlider.maxValue - timeRemaining;
		}
		else
		{
			marchTimeRemainingText.text = LanguageContext.GetScriptLanguageEntry("calculating_text");
			marchProgressBarSlider.gameObject.SetActive(false);
		}
	}

	//------Select Functions
	Carrier GetSelectedCarrier()
	{
		// Precondition: selectedCarrierIndex must be within the player's carrier list, or the list
		// indexer throws.
		return Player.GetCurrentPlayer().GetMarchCarriers()[selectedCarrierIndex];
	}

	void OnUpgradeButtonClick()
	{
		// Level 0 opens class selection; higher levels open the upgrade panel for the carrier's
		// mold.
		var carrier				= GetSelectedCarrier();
		//only do first time unlock carrier
		if(carrier.GetLevel() > 0)
		{
			upgradePanel.Init(carrier, carrier.Mold);
			ActivityManager.Show(upgradePanel, PanelType.Default, false);
		}
		else
		{
			//Open class selection panel it still in first level
			chooseClassPanel.Init(carrier);
			ActivityManager.Show(chooseClassPanel, false);
		}
	}

	void OnChangeSpecializationButtonClick()
	{
		var carrier				= GetSelectedCarrier();
		changeClassPanel.Init(carrier);
		ActivityManager.Show(changeClassPanel, false);
	}

	void OnViewMarchClick()
	{
		// Does nothing when the selected carrier is not deployed.
		var carrier				= GetSelectedCarrier();
		var march				= MarchUtils.GetMarchFromCarrier(Player.GetCurrentPlayer(), carrier.Id);
		if(march != null)
		{		
			MainHUDPanel mainHudPanel		= UIController.GetUIController().mainHudPanel;
			HudStateManager stateManager	= mainHudPanel.hudStateManager;
			// If we are on empire transition to world panel
			if(stateManager != null && stateManager.State != HudState.World)
			{
				// The move to the world view completes later, so the zoom waits for the
				// OnStateChanged callback.
				stateManager.ShowWorld(false);
				// The handler removes itself once the World state arrives; other states leave it
				// subscribed.
				stateManager.OnStateChanged += OnWorldMapTransitionComplete;
			}
			else
			{
				OnWorldMapTransitionComplete(HudState.World);
			}
		}
	}

	void OnWorldMapTransitionComplete(HudState state)
	{
		MainHUDPanel mainHudPanel		= UIController.GetUIController().mainHudPanel;
		HudStateManager stateManager	= mainHudPanel.hudStateManager;
		// Ignores states other than World so the subscription survives intermediate transitions.
		if(stateManager == null || state != HudState.World) {
			return;
		}
		// Unsubscribing here makes the zoom happen once per click.
		stateManager.OnStateChanged	-= OnWorldMapTransitionComplete;

		var carrier						= GetSelectedCarrier();
		var march						= MarchUtils.GetMarchFromCarrier(Player.GetCurrentPlayer(), carrier.Id);
		if(march != null)
		{
			var marchLocation			= WorldMapMarchController.GetCurrentMarchLocation(march);
			
			WorldMapController mapCtrl	= WorldSelectionController.GetSelectionController().controller;
			// March coordinates are truncated to ints for the map zoom.
			mapCtrl.ZoomToLocation((int)marchLocation.x, (int)marchLocation.y);
		}
		//auto close so they can see march
		if(ActivityManager.HasActivity())
		{
			// Closes the panel so the map and the march are visible.
			ActivityManager.Close(true);
		}
	}

	void SetUpgradeButtonState(CarrierUpgradeState upgradeState)
	{
		// Always clears first, so switching from a level-0 carrier to a specialised one removes
		// the old boxes.
		UnityUtils.ClearGameObjectList(spawnedRequirements);

		//populate requirement display cause we know the player doesn't have requirements
		if(upgradeState.hasFirstUpgradeRequirements == false)
		{
			// cachedCarrier is set here because requirements can only be unmet in
			// CreateUpgradeState's level-0 branch, which also caches the mold.
			var carrierLevel		= upgradeState.cachedCarrier.GetLevelAt(1) as CarrierLevel;
			CreateRequirementDisplay(carrierLevel.requirements,
										complexRequirementStructurePrefab,
										complexRequirementItemPrefab,
										complexRequirementScrollviewPanel,
										spawnedRequirements
			);
		}
	}


	/**
	 *	@param requirements Use Requirements list
	 *	@param requirementStructurePrefab
	 *	@param requirementItemPrefab
	 *	@param scrollviewPanel
	 *	@param [storage] optional list to store game objects, will not store if list is null
	 */
	public static void CreateRequirementDisplay(
		List<Requirement>		requirements,
		GameObject				requirementStructurePrefab,
		GameObject				requirementItemPrefab,
		GameObject				scrollviewPanel,
		List<GameObject>		storage)
	{
		// Requirements are checked against the current home, not the current player.
		var player				= Player.GetCurrentHome();
		//create requirement prefab
		if(requirements != null)
		{
			for (int i = 0; i < requirements.Count; ++i)
			{
				var req					= requirements[i];
				// Only the "structure" subtype uses the structure prefab; every other subtype uses
				// the item prefab.
				var isStructure			= req.Subtype.Equals("structure");
				var requirementDisplay	= CreateComplexRequirementBox(isStructure, requirementStructurePrefab, requirementItemPrefab, scrollviewPanel, storage);
				var script				= requirementDisplay.GetComponent<IRequirementPanel>();
				script.SetRequirement(req, player);
			}
		}
	}

	private static GameObject CreatePanel(GameObject prefab, GameObject parent, List<GameObject> storage)
	{
		// Storage is optional, so a caller that passes null keeps no handle for later cleanup.
		var element					= UnityUtils.Instantiate(prefab, parent);
		if(storage != null)
		{
			storage.Add(element);
		}
		return element;
	}

	private static GameObject CreateComplexRequirementBox(bool isStructure, GameObject requirementStructurePrefab, GameObject requirementItemPrefab, GameObject scrollviewPanel, List<GameObject> storage)
	{
		return CreatePanel(
			isStructure ? requirementStructurePrefab : requirementItemPrefab,
			scrollviewPanel,
			storage
		);
	}

	void SpecialisationButtonToggle(bool active)
	{
		SetButtonActiveState(changeClassButton, active);
	}

	void SetButtonActiveState(Button button, bool active)
	{
		// Active buttons use the blue style and inactive ones the disabled style; the button is
		// restyled rather than made non-interactable.
		var buttonType		= active ? ButtonType.BlueButton : ButtonType.DisabledButton;
		ButtonUtils.ChangeButtonType(buttonType, button);
	}
	
	//panel control buttons
	void OnShowExtendedInfoClick()
	{
		// Returns without showing anything if the container's carrier panel lacks an
		// ExtendedInfoCarrier component.
		GameObject newPanelObject	= UIController.GetUIController().extendedInfoContainer.GetCarrierPanel();
		ExtendedInfoCarrier script	= newPanelObject.GetComponent<ExtendedInfoCarrier>();
		if(script == null)
		{
			return;
		}
		var carrier					= Player.GetCurrentPlayer().GetMarchCarriers()[selectedCarrierIndex];
		script.Init(carrier);
		ActivityManager.Show(script, PanelType.Default, false);
	}

	//------Lifecycle
	public void OnDisable()
	{
		//destroy everything
		UnityUtils.ClearGameObjectList(scrollElements);
		// Destroys requirement boxes as well so a later enable starts with an empty details area.
		UnityUtils.ClearGameObjectList(spawnedRequirements);		//clear panel requirements

		//clear event listener
		var events					= PlayerEvents.Get();
		if(events != null)
		{
			// Removes exactly the handlers added in OnEnable.
			events.CarrierEvent	-= OnCarrierEvent;
			events.MarchEvent	-= OnMarchEvent;
		}
	}

	public void OnCloseButtonClick()
	{
		ActivityManager.Back();
	}

	/// <summary>
	/// Both currency panels of the main HUD are listed as overlapping this panel.
	/// </summary>
	public override GameObject[] GetMainHudBGOverlapObjects()
	{
		MainHUDPanel mainHudPanel				= UIController.GetUIController().mainHudPanel;
		return new GameObject[]{
			mainHudPanel.GetCurrentHUD().mainCurrencyHUDPanel.gameObject,
			mainHudPanel.premiumCurrencyHUDPanel.gameObject
		};
	}

	/// <summary>
	/// Returning true tells the window system this panel takes input while shown.
	/// </summary>
	public override bool BlockInput()
	{
		return true;
	}
}
