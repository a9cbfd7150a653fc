using System.Collections.Generic;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine.UI;
using Scripts.AudioUtils;

#pragma warning disable 0219

/**
 *  Handles all slot button input from the in game UI and links the UI to its
 *  respective panels and any action for a button that requires it.
 */
public class SlotSelectionPanel : MonoBehaviour
{
	/*******************************************************************************
	 *                               #DEFINITIONS                                  *
	********************************************************************************/
	// Translation Key
	[Translate("Empty Plot")] public const string emptyPlot = "empty_plot";

	// Returns the panel to show for the given city
	public delegate IPanel ActivityAction(City city, UIController controller);

	/*******************************************************************************
	 *                               #VARIABLES                                    *
	********************************************************************************/

	// Identifier for the current slot this panel is sitting on
	private SlotInstance slotIdentifier;
	
	// The text at the top of the panel that informs the player what
	// building they are selecting or if the slot is empty
	public Text currentlySelectedText;
	
	/*******************************************************************************
	 *                               #VARIABLES                                    *
	********************************************************************************/
	
	// List of available buttons initialized at Awake
	private List<SlotButtonIdentifier> buttons;
	
	// List of available button names for the current selected slot
	private List<int> availableButtons;

	// If an unlimited speedup item is available for the current upgrading structure
	private bool isFreeButtonActive;
	
	/*******************************************************************************
	 *                               #METHODS                                      *
	********************************************************************************/
	
	public SlotSelectionPanel()
	{
		// Filled in Awake with every SlotButtonIdentifier under this object; UpdateUI does nothing
		// while it is empty.
		buttons = new List<SlotButtonIdentifier>(24);
		availableButtons = new List<int>();
	}
	
	// Use this for initialization
	public void Awake()
	{
		SlotButtonIdentifier[] buttonIdentifiers = GetComponentsInChildren<SlotButtonIdentifier>();
		for (int i = 0; i < buttonIdentifiers.Length; i++)
		{
			SlotButtonIdentifier identifier = buttonIdentifiers[i];
			buttons.Add(identifier);

			Button btn = identifier.GetButton();
			SlotButtonIdentifier temp = identifier;
			// Each listener captures its own identifier, so a click always reports the button that
			// was pressed.
			btn.onClick.AddListener(delegate { OnClick(temp); });
		}

		// Cleared until Init or OnEnable fills it for a slot.
		currentlySelectedText.text = string.Empty;
	}
	
	public void OnEnable() 
	{
		// Handlers are removed while disabled, so any structure or alliance change in that time is
		// only picked up by this refresh.
		UpdateUI();
		var runtimeEvents = PlayerEvents.Get();
		if (runtimeEvents != null)
		{
			runtimeEvents.StructureEvent += OnStructureEvent;
			runtimeEvents.AllianceEvent += OnAllianceEvent;
		}
		
		var uiController = UIController.GetUIController();
		if (uiController != null && uiController.GetResolutionMode() == UIResolutionMode.PC)
		{
			// In the PC layout the recommended panel and the help-allies panel are hidden while
			// this panel is up; OnDisable asks the alliance HUD to update the help-allies panel
			// again.
			uiController.mainHudPanel.GetCurrentHUD().recommendedPanel.Interrupt();
			uiController.mainHudPanel.GetCurrentHUD().allianceHUDPanel.helpAlliesPanel.SetActive(false);
		}
	}

	public void OnDisable()
	{
		var runtimeEvents = PlayerEvents.Get();
		if (runtimeEvents != null)
		{
			runtimeEvents.StructureEvent -= OnStructureEvent;
			runtimeEvents.AllianceEvent -= OnAllianceEvent;
		}
		
		var uiController = UIController.GetUIController();
		if (uiController != null && uiController.GetResolutionMode() == UIResolutionMode.PC)
		{
			uiController.mainHudPanel.GetCurrentHUD().allianceHUDPanel.UpdateHelpAlliesPanel();	
		}
		
		// Stops the one-second polling started by GetAvailableButtons, so it never runs while the
		// panel is hidden.
		CancelInvoke("FreeUpdate");
	}
	
	private void OnAllianceEvent(object sender, System.EventArgs e)
	{
		AllianceEventArgs allianceArgs = e as AllianceEventArgs;
		// Only help-request events refresh the buttons; other alliance events are ignored.
		if (allianceArgs != null && allianceArgs.EventType == AllianceEventType.HelpRequested)
		{
			UpdateUI();
		}
	}
	
	private void OnStructureEvent(object sender, System.EventArgs e)
	{
		UpdateUI();
	}
	
	/**
	 *  fired by OnClick events - Calls any special action required on the server
	 *  for a given button to function and then calls ShowPanel passing an
	 *  action cord that will be invoked to get the correct panel.
	 */
	private void OnClick(SlotButtonIdentifier buttonIdentifier)
	{
		// Build, Demolish, Collect, Hero and RequestHelp act directly; every other known type
		// opens a panel through ShowPanel.
		switch (buttonIdentifier.buttonType)
		{
		case SlotButtonType.Build:
			GenerateValidBuildingList();
			break;
		case SlotButtonType.Demolish:
			Demolish();
			break;
		case SlotButtonType.Upgrade:
			ShowPanel(Upgrade);
			break;
		case SlotButtonType.Train:
			ShowPanel(Train);	
			break;
		case SlotButtonType.Production:
			ShowPanel(Production);
			break;
		case SlotButtonType.Heal:
			ShowPanel(Heal);
			break;
		case SlotButtonType.Defenses:
			ShowPanel(Defenses);
			break;
		case SlotButtonType.Trade:
			ShowPanel(Trade);
			break;
		case SlotButtonType.Collect:
			Collect();
			break;
		case SlotButtonType.Hero:
			Hero();
			break;
		case SlotButtonType.Harvest:
			ShowPanel(Containment);
			break;
		case SlotButtonType.Outposts:
			ShowPanel(Outpost);
			break;
		case SlotButtonType.Reinforcements:
			ShowPanel(Reinforcements);
			break;
		case SlotButtonType.Operations:
			ShowPanel(Operations);
			break;
		case SlotButtonType.Overview:
			ShowPanel(Overview);
			break;
		case SlotButtonType.Scan:
			ShowPanel(Drone);
			break;
		case SlotButtonType.Research:
			ShowPanel(Research);
			break;
		case SlotButtonType.Information:
			ShowPanel(Information);
			break;
		case SlotButtonType.Hangarbay:
			ShowPanel(Hangarbay);
			break;
		case SlotButtonType.Speedup:
		case SlotButtonType.VipComplete:
			ShowPanel(SpeedUp);
			// Rebuilt right away so the slot's buttons follow an upgrade that the instant finish
			// may have just completed.
			UpdateUI();
			break;
		case SlotButtonType.RequestHelp:
			RequestHelp();
			break;
		case SlotButtonType.Rally:
			ShowPanel(Rally);
			break;
		case SlotButtonType.Shelter:
			ShowPanel(Shelter);
			break;
		case SlotButtonType.Condenser:
			ShowPanel(Condenser);
		    break;
		case SlotButtonType.HeroArmory:
		    ShowPanel(HeroArmory);
		    break;
		default:
			// Any button type without a case here only shows this notice.
			MeltaTro.UI.NotificationBox.Show("Missing", "This action is missing.", MeltaTro.UI.NotificationStyle.Error, MeltaTro.UI.NotificationButtonStyle.DefaultButtonOk);
			break;
		}
	}

	/**
	 *  Gets the panel (via the given panel action from the OnClick method's switch)
	 *  and passes the panel to the ActivityManager to display
	 */
	public void ShowPanel(ActivityAction action)
	{
		// Nothing opens when there is no home or UI controller, or when the action returns null;
		// actions return null to cancel, as SpeedUp does after an instant finish.
		var home = Player.GetCurrentHome();
		if (home == null)
		{
			return;
		}
		var uiController = UIController.GetUIController();
		if (uiController != null)
		{
			IPanel panel = action(home, uiController);
			if (panel != null)
			{
				ActivityManager.Show(panel);
			}
		}
	}
	
	/**
	 *  Panel action for the Train button, returns the correct version of
	 *  the UnitProductionPanel and initiates it with the correct type and
	 *  structure
	 */
	private IPanel Train(City city, UIController controller)
	{
		// Train, Production and Defenses share one production panel; the type passed to Init
		// decides what it produces.
		Structure structure = city.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		controller.mainHudPanel.productionPanel.Init(structure, UnitProductionPanelType.Troops);
		return controller.mainHudPanel.productionPanel;
	}

	public IPanel TrainFromHighest(City city, UIController controller)
	{
		// The FromHighest and ByHighest actions ignore the selected slot and pick the
		// highest-level structure of a fixed type, so they work before Init.
		Structure structure = city.GetHighestLevelStructureByBuildingType(StructureType.Barracks);

		// A missing structure or one at level 0, which UpdateUI labels as constructing, opens
		// nothing.
		if (structure == null || structure.GetLevel() == 0)
		{
			return null;
		}

		controller.mainHudPanel.productionPanel.Init(structure, UnitProductionPanelType.Troops);
		return controller.mainHudPanel.productionPanel;
	}
	
	/**
	 *  Panel action for the Production button, returns the correct version of
	 *  the UnitProductionPanel and initiates it with the correct type and
	 *  structure
	 */
	private IPanel Production(City city, UIController controller)
	{
		Structure structure = city.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		controller.mainHudPanel.productionPanel.Init(structure, UnitProductionPanelType.Vehicles);
		return controller.mainHudPanel.productionPanel;
	}

	public IPanel ProductionFromHighest(City city, UIController controller)
	{
		Structure structure = city.GetHighestLevelStructureByBuildingType(StructureType.Factory);

		if (structure == null || structure.GetLevel() == 0)
		{
			return null;
		}

		controller.mainHudPanel.productionPanel.Init(structure, UnitProductionPanelType.Vehicles);
		return controller.mainHudPanel.productionPanel;
	}
	
	/**
	 *  Panel action for the Heal button, returns the correct version of
	 *  the MedicalBayPanel
	 */
	public IPanel Heal(City city, UIController controller)
	{
		return controller.mainHudPanel.medicalBayPanel;
	}
	
	/**
	 *  Panel action for the Defenses button, returns the correct version of
	 *  the UnitProductionPanel and initiates it with the correct type and 
	 *  structure
	 */
	private IPanel Defenses(City city, UIController controller)
	{
		Structure structure = city.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		controller.mainHudPanel.productionPanel.Init(structure, UnitProductionPanelType.Walls);
		return controller.mainHudPanel.productionPanel;
	}

	/**
	 *  This is used by the tutorial
	 */
	public IPanel DefensesFromHighest(City city, UIController controller)
	{
		Structure structure = city.GetHighestLevelStructureByBuildingType(StructureType.Wall);

		if (structure == null || structure.GetLevel() == 0)
		{
			return null;
		}

		controller.mainHudPanel.productionPanel.Init(structure, UnitProductionPanelType.Walls);
		return controller.mainHudPanel.productionPanel;
	}

	private IPanel Trade(City city, UIController controller)
	{
		controller.mainHudPanel.tradePanel.SetAlliance(Player.GetCurrentPlayer().allianceUID.GetUniqueId());
		return controller.mainHudPanel.tradePanel;
	}
	
	private void Collect()
	{
		var home = Player.GetCurrentHome();
		if (home == null)
		{
			return;
		}
		
		var structure = home.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		
		if (structure == null)
		{
			return;
		}
		
		//Check if anything is available
		if (!structure.CurrencySet.ContainsCurrency())
		{
			SoundManager.instance.PlayErrorSFX();
			return;
		}
		
		var task = new CollectResourcesTask(structure);
		if (task.Execute())
		{
			//don't allow the user to collect again until the request is done
			var collectButton = GetButton(SlotButtonType.Collect);
			if (collectButton != null)
			{
				collectButton.enabled = false;
				task.RequestFailedEvent += ReenableCollectButton;
				task.RequestReceivedEvent += ReenableCollectButton;
			}
		}
		else
		{
			//if this task fails, the home storage is full - note this doesn't happen for building storage
			var currency = structure.GetResourceProduction();
			if (currency != null)
			{
				ResourceSoundUtils.TryPlayStorageFullVoiceFX(currency.Subtype.GetCurrencyType(), true);
			}
		}
	}
	
	private void ReenableCollectButton(object sender, System.EventArgs e)
	{
		var collectButton = GetButton(SlotButtonType.Collect);
		if (collectButton != null)
		{
			collectButton.enabled = true;
		}
	}
	
	// hero
	private void Hero()
	{
		var controller = UIController.GetUIController();
		controller.mainHudPanel.heroPanel.OnHeroButtonClick();
	}
	
	/**
	 *  Panel action for the Harvest button, returns the correct version of
	 *  the ContainmentPanel
	 */
	private IPanel Containment(City city, UIController controller)
	{
		// The containment panel is initialised without a structure, unlike Reinforcements and
		// Drone.
		controller.mainHudPanel.containmentPanel.Init();
		return controller.mainHudPanel.containmentPanel;
	}

	/**
	 *  This is used by the tutorial
	 */
	public IPanel ContainmentByHighest(City city, UIController controller)
	{
		Structure structure = city.GetHighestLevelStructureByBuildingType(StructureType.Containment);

		if (structure == null || structure.GetLevel() == 0)
		{
			return null;
		}

		controller.mainHudPanel.containmentPanel.Init();
		return controller.mainHudPanel.containmentPanel;
	}
	
	/**
	 *  Panel action for the Outpost button, returns the correct version of
	 *  the OutpostPanel
	 */
	private IPanel Outpost(City city, UIController controller)
	{
		return controller.mainHudPanel.outpostPanel;
	}
	
	/**
	 *  Panel action for the Reinforcements button, returns the correct version of
	 *  the ReinforcementsPanel
	 */
	private IPanel Reinforcements(City city, UIController controller)
	{
		Structure structure = city.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		controller.mainHudPanel.reinforcementsPanel.Init(structure);
		return controller.mainHudPanel.reinforcementsPanel;
	}

	/**
	 *  This is used by the tutorial
	 */
	public IPanel ReinforcementsByHighest(City city, UIController controller)
	{
		Structure structure = city.GetHighestLevelStructureByBuildingType(StructureType.SecurityStation);

		if (structure == null || structure.GetLevel() == 0)
		{
			return null;
		}

		controller.mainHudPanel.reinforcementsPanel.Init(structure);
		return controller.mainHudPanel.reinforcementsPanel;
	}

	/**
	 *  Panel action for the Operations button, returns the correct version of
	 *  the OperationsPanel
	 */
	private IPanel Operations(City city, UIController controller)
	{
		return controller.mainHudPanel.operationsPanel;
	}
	
	/**
	 *  Panel action for the Overview button, returns the correct version of
	 *  the OverviewPanel
	 */
	private IPanel Overview(City city, UIController controller)
	{
		return controller.mainHudPanel.overviewPanel;
	}

	/**
	 *  Panel action for the Scan button, returns the correct version of
	 *  the DroneDeploymentPanel
	 */
	public IPanel Drone(City city, UIController controller)
	{
		Structure structure = city.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		controller.mainHudPanel.droneDeploymentPanel.Init(structure);
		return controller.mainHudPanel.droneDeploymentPanel;
	}

	/**
	 *  This is used by the tutorial
	 */
	public IPanel DroneFromHighest(City city, UIController controller)
	{
		Structure structure = city.GetHighestLevelStructureByBuildingType(StructureType.SatelliteUplink);

		if (structure == null || structure.GetLevel() == 0)
		{
			return null;
		}

		controller.mainHudPanel.droneDeploymentPanel.Init(structure);
		return controller.mainHudPanel.droneDeploymentPanel;
	}

	/**
	 *  Panel action for the Research button, returns the correct version of
	 *  the ResearchOverviewPanel
	 */
	private IPanel Research(City city, UIController controller)
	{
		return controller.researchOverviewPanel;
	}

	/**
	 *  This is used by the tutorial
	 */
	public IPanel ResearchFromHighest(City city, UIController controller)
	{
		Structure structure = city.GetHighestLevelStructureByBuildingType(StructureType.ResearchLab);

		if (structure == null || structure.GetLevel() == 0)
		{
			return null;
		}

		return controller.researchOverviewPanel;
	}

	/**
	 *  Panel action for the Hangarbay button, returns the correct version of
	 *  the HangarBayPanel and initiates it
	 */
	private IPanel Hangarbay(City city, UIController controller)
	{
		controller.mainHudPanel.hangarBayPanel.Init();
		return controller.mainHudPanel.hangarBayPanel;
	}
	
	/**
	 *  Panel action for the Rally button, returns the correct version of
	 *  the RalliesOverviewPanel and initiates it
	 */
	private IPanel Rally(City city, UIController controller)
	{
		controller.mainHudPanel.ralliesOverviewPanel.Init();
		return controller.mainHudPanel.ralliesOverviewPanel;
	}
	
	/**
	 *  Panel action for the shelter button, returns the shelter panel with it's timers and if the shelter is online or offline.
	 **/
	private IPanel Shelter(City city, UIController controller)
	{
		return controller.mainHudPanel.shelterPanel;
	}
	
	/**
	 *  Panel action for the Condenser button, returns the shard reactor loading panel.
	 **/
	private IPanel Condenser(City city, UIController controller)
	{
		return controller.mainHudPanel.shardReactorLoadingPanel;
	}

    /**
	 *  Panel action for the HeroArmory button, returns the hero armory panel.
	 **/
    private IPanel HeroArmory(City city, UIController controller)
    {
        return controller.mainHudPanel.heroArmoryPanel;
    }
	
	/**
	 *  This is used by the tutorial
	 */
	public IPanel HangarbayByHighest(City city, UIController controller)
	{
		Structure structure = city.GetHighestLevelStructureByBuildingType(StructureType.Airstrip);
		
		if (structure == null || structure.GetLevel() == 0)
		{
			return null;
		}

		controller.mainHudPanel.hangarBayPanel.Init();
		return controller.mainHudPanel.hangarBayPanel;
	}
	
	/**
	 *  Panel action for the SpeedUp button, returns the correct version of
	 *  the SpeedUpPanel
	 */
	private IPanel SpeedUp(City city, UIController controller)
	{
		Structure structure = city.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		// The speedup buttons are only added while the structure is upgrading, so this branch only
		// guards against a stale click.
		if (!structure.IsUpgrading())
		{
			//This shouldn't happen as the button is removed if timers aren't active
			return null;
		}

		var player = Player.GetCurrentPlayer();
		//immediately do the task if possible
		if (player.CheckInstantFinish(structure.GetUpgradeTimeRemaining()))
		{
			var task = new InstantFinishTask(structure);
			if (task.Execute())
			{
				var uiController = UIController.GetUIController();
				if (uiController.tutorialController.IsTutorialInProgress())
				{
					// The tutorial is told the VipComplete button was clicked, even when the
					// Speedup button started this.
					PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(GetButton(SlotButtonType.VipComplete)));
				}
				return null;
			}
		}

		//otherwise open panel
		controller.speedUpPanel.Init(structure);
		return controller.speedUpPanel;
	}

	private void RequestHelp()
	{
		var home = Player.GetCurrentHome();
		var structure = home.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);

		ITimer timer = structure.GetTimer();

		AllianceHelpRequest.RequestHelp(timer);
		// Rebuilds the buttons after the help request.
		Refresh();
	}
	
	// Panel action for the information button, returns the correct info panel for
	// the current building
	private IPanel Information(City city, UIController controller)
	{
		Structure structure = city.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		
		// if we return a gameobject then at this point we need to instantiate the panel and then populate it with the
		// information panel for the given structure.
		GameObject infoPanel = controller.buildingInfoContainer.GetInfoPanel(structure.StructureType);
		if(infoPanel == null)
		{
			MeltaTro.UI.NotificationBox.Show("Missing Info Panel", 
			                                 "This info panel has not been implemented.");
			return null;
		}

		BuildingInfoBaseClass infoPanelComponent = infoPanel.GetComponent<BuildingInfoBaseClass>();
		infoPanelComponent.PopulateInfoPanel(structure);		
		return infoPanelComponent;
	}
	
	/**
	 *  Panel action for the Upgrade button, returns the correct version of
	 *  the BaseConfirmPanel
	 */
	private IPanel Upgrade(City city, UIController uiController)
	{
		Structure structure = city.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		
		BaseConfirmPanel panel = uiController.baseConfirmPanel;
		BuildConfirmController controller = uiController.buildConfirmController;
		// The confirm panel is shared, so its controller is assigned each time before the upgrade
		// is set up.
		panel.Controller = controller;
		controller.InitUpgrade(city, structure, slotIdentifier);
		return panel;
	}
	
	/**
	 *  Generates the valid list of buildings based on the selected slot instance
	 *  and openes the BuildStructurePanel
	 */
	private void GenerateValidBuildingList()
	{
		BuildStructurePanel panel = UIController.GetUIController().structureSelectPanel;
		panel.Init(Player.GetCurrentHome(), slotIdentifier);
		ActivityManager.Show(panel);
		
		// The tutorial gets the Build click only after the selection panel is shown.
		PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(GetButton(SlotButtonType.Build)));
	}
	
	private void Demolish()
	{
		var home = Player.GetCurrentHome();
		var structure = home.GetStructureBySlot(slotIdentifier);
		var task = new DemolishStructureTask(home, structure);
		task.Execute();
		Refresh();
	}
	
	// Re-inits the panel to refresh the UI on all buttons
	protected void Refresh()
	{
		Init(slotIdentifier);
	}

	// Entry point to the panel that sets the slot identifier to manipulate
	public void Init(SlotInstance identifier)
	{
		slotIdentifier = identifier;
		// Polling for the previous slot stops here; UpdateUI starts it again if the new slot needs
		// it.
		CancelInvoke("FreeUpdate");
	 
		// When inactive the refresh is left to OnEnable.
		if (gameObject != null && gameObject.activeSelf)
		{
			UpdateUI();
		}
	}
	
	// Access the button image from those on this panel
	public Button GetButton(SlotButtonType buttonType)
	{
		// Returns the first button of the given type, or null if this panel has none.
		int length = buttons.Count;
		for (int i = 0; i < length; i++)
		{
			SlotButtonIdentifier button = buttons[i];
			if (button != null && button.buttonType == buttonType)
			{
				return button.GetButton();
			}
		}
		return null;
	}

	/*******************************************************************************
	 *                               #PRIVATE_METHODS                              *
	********************************************************************************/
	
	/**
	 *  Updates the UI elements by calling method to generate list of available
	 *  names then iterates the list checking each object in the hierarchy
	 *  encapsultated by the button object with the name to determine if it should
	 *  be set active or not.
	 */
	private void UpdateUI()
	{
		int length = buttons.Count;
		if (length == 0)
		{
			return;
		}
		
		Player player = Player.GetCurrentPlayer();
		if (player == null)
		{
			return;
		}

		City currentPlayerCity = player.GetHome();
		if (currentPlayerCity == null)
		{
			return;
		}

		UIController uiController = UIController.GetUIController();

		// The build selection panel is prepared for this slot on every refresh, whether or not it
		// is opened.
		uiController.structureSelectPanel.Init(currentPlayerCity, slotIdentifier);
		
		Structure structure = currentPlayerCity.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
		
		//we must update this ourselves and may not have been triggered by SetSlotIdentifier
		if (structure != null)
		{
			// Level 0 or below reads as constructing; otherwise the text is the translated name, a
			// dash and the level text followed by the number.
			currentlySelectedText.text =  LanguageContext.GetServerLanguageEntry(structure.Name) + " - " + (structure.Level <= 0 ? LanguageContext.GetScriptLanguageEntry("constructing") : (LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + structure.Level));	
		}
		else
		{
			currentlySelectedText.text = LanguageContext.GetScriptLanguageEntry(emptyPlot);
		}
		
		
		//find out which buttons are available
		GetAvailableButtons(structure);
		// Empty only when there is no home, because Build or Overview is always added otherwise.
		if (availableButtons == null || availableButtons.Count == 0)
		{
			return;
		}
		
		for (int i = 0; i < length; i++)
		{
			SlotButtonIdentifier button = buttons[i];
			GameObject buttonObject = button.gameObject;
			SlotButtonType buttonType = button.buttonType;
			bool isActive = availableButtons.Contains((int)buttonType);

			// SetActive is only called when the state actually changes.
			if (buttonObject.activeSelf != isActive)
			{
				buttonObject.SetActive(isActive);
			}
			
			if (buttonType == SlotButtonType.Build)
			{
				// Fired for the Build button entry on every refresh, whether or not that button is
				// shown.
				PlayerEvents.FireTutorialEvent(new TutorialEventSlotArgs(slotIdentifier.slotType, slotIdentifier.GetSlotPosition(), true));
			}
			
			//Harvest Collect Button
			if (isActive && buttonType == SlotButtonType.Collect)
			{
				//re-enables this when active because it might not be re-enabled when we return through OnEnable
				Button theButton = button.GetButton();
				if (theButton != null)
				{
					theButton.enabled = true;
				}
				
				// Structure is non-null here, because Collect is only added for an existing
				// structure.
				var currency = structure.GetResourceProduction();
				
				// Falls back to the default icon when the structure has no resource production or
				// no sprite is found.
				var storageSlot = button.DefaultIcon;
				if (currency != null)
				{
					var storageSprite = ResourceManager.GetCurrencySpriteResource(currency.Subtype.GetCurrencySpriteName());
					if (storageSprite != null)
					{
						storageSlot = storageSprite;
					}
				}
				button.buttonIcon.sprite = storageSlot;
			}
		}
	}
	
	/**
	 *  Determines which building names are available given the current structure
	 *  at the selected slot.
	 */
	private void GetAvailableButtons(Structure structure)
	{
		// Flag and list are rebuilt from scratch on each call, so no button survives from the
		// previous slot.
		isFreeButtonActive = false;
		
		availableButtons.Clear();

		City home = Player.GetCurrentHome();

		if (home == null)
		{
			return;
		}

		if (structure == null)
		{
			availableButtons.Add((int)SlotButtonType.Build);
			return;
		}

		// Structure-specific actions appear only once the structure is built (level 1 or more); a
		// constructing one gets only the general buttons.
		if (structure.Level >= 1) {
			AddStructureSpecificButton(structure);
		}

		availableButtons.Add((int)SlotButtonType.Overview);
			
		// An idle structure offers Upgrade until its maximum level. An upgrading one offers
		// exactly one of VipComplete, RequestHelp or Speedup.
		if (!structure.IsUpgrading()) {
			if (structure.Level < structure.GetMaxLevel()) {
				availableButtons.Add((int)SlotButtonType.Upgrade);
			}
		} else {
			Player player = Player.GetCurrentPlayer();
			if (player.CheckInstantFinish(structure.GetUpgradeTimeRemaining())) {
				availableButtons.Add((int)SlotButtonType.VipComplete);
				isFreeButtonActive = true;
			} else {
					
				// Requesting help replaces the Speedup button whenever the player has an alliance
				// and the timer allows help.
				if (player.HasAlliance() && structure.GetTimer().IsAllianceHelpAllowed()) {
					availableButtons.Add((int)SlotButtonType.RequestHelp);
				} else {
					availableButtons.Add((int)SlotButtonType.Speedup);
				}

				if (!IsInvoking("FreeUpdate")) {
					// Polls once a second, first after one second, until the upgrade can be
					// finished instantly; the IsInvoking check keeps it to a single schedule.
					InvokeRepeating("FreeUpdate", 1f, 1f);
				}
			}
		}
	}
	
	/**
	 *  Adds available structure-specific buttons to the list of available
	 *  buttons.
	 */
	private void AddStructureSpecificButton(Structure structure)
	{
		// Structure types not listed get no specific button. UnitedNationsHQ gets both Operations
		// and Information.
		switch (structure.StructureType)
		{
			case StructureType.Barracks:
				availableButtons.Add((int)SlotButtonType.Train);
				break;
			case StructureType.Factory:
				availableButtons.Add((int)SlotButtonType.Production);
				break;
			case StructureType.MedicalBay:
				availableButtons.Add((int)SlotButtonType.Heal);
				break;
			case StructureType.Wall:
				availableButtons.Add((int)SlotButtonType.Defenses);
				break;
			case StructureType.GlobalNetwork:
				availableButtons.Add((int)SlotButtonType.Trade);
				break;
			case StructureType.OilRig:
				availableButtons.Add((int)SlotButtonType.Collect);
				break;				
			case StructureType.AlloyRefinery:
				availableButtons.Add((int)SlotButtonType.Collect);
				break;
			case StructureType.HydroponicFarm:
				availableButtons.Add((int)SlotButtonType.Collect);
				break;
			case StructureType.BlackMarket:
				availableButtons.Add((int)SlotButtonType.Collect);
				break;
			case StructureType.CommandPost:
				availableButtons.Add((int)SlotButtonType.Outposts);
				break;
			case StructureType.Containment:
				availableButtons.Add((int)SlotButtonType.Harvest);
				break;
			case StructureType.Engineering:
				availableButtons.Add((int)SlotButtonType.Hero);
				break;
			case StructureType.SecurityStation:
				availableButtons.Add((int)SlotButtonType.Reinforcements);
				break;
			case StructureType.UnitedNationsHQ:
				availableButtons.Add((int)SlotButtonType.Operations);
				availableButtons.Add((int)SlotButtonType.Information);
				break;
			case StructureType.SatelliteUplink:
				availableButtons.Add((int)SlotButtonType.Scan);
				break;
			case StructureType.ResearchLab:
				availableButtons.Add((int)SlotButtonType.Research);
				break;
			case StructureType.Airstrip:
				availableButtons.Add((int)SlotButtonType.Hangarbay);
				break;
			case StructureType.SituationRoom:
				availableButtons.Add((int)SlotButtonType.Rally);
				break;
			case StructureType.Shelter:
				availableButtons.Add((int)SlotButtonType.Shelter);
				break;
            case StructureType.ShardCondenser:
                availableButtons.Add((int)SlotButtonType.Condenser);
                break;
            case StructureType.HeroArmory:
                availableButtons.Add((int)SlotButtonType.HeroArmory);
                break;
		}
	}
	
	/**
	 *  Checks to see if the upgrade can be finished for free, if it can then it
	 *  update the UI - for use with InvokeRepeat
	 */
	private void FreeUpdate()
	{
		//First check if we already have a "Free" verdict, this means that it can no longer be free
		//It will also take care of cases in which our cost changes (e.g. alliance gifts) to remain "Free"
		if (!isFreeButtonActive)
		{
			// Keeps polling while the slot is empty or not upgrading; only Init, OnDisable or the
			// instant-finish case below stop it.
			var home = Player.GetCurrentHome();
			if (home == null)
			{
				return;
			}
			
			Structure structure = home.GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.slotPosition);
			
			if (structure != null && structure.IsUpgrading()){
				Player player = Player.GetCurrentPlayer();
				//since we aren't doing historical calculations (which change with time)
				//this will fail until the upgrade time is less than or equal to time available
				if (player.CheckInstantFinish(structure.GetUpgradeTimeRemaining())) {
					// The rebuild shows VipComplete and sets isFreeButtonActive; polling then
					// stops for this slot.
					UpdateUI();
					CancelInvoke("FreeUpdate");
				}
			}
		}
	}

	//override this so that the input can be blocked externally
	public bool BlockInput()
	{
		return false;
	}

	public SlotInstance GetSlotIdentifier()
	{
		return slotIdentifier;
	}
}
