/*
 * Provides the common building info window that each building-specific panel derives from.
 * PopulateInfoPanel fills the name, level, description, icon, info button and upgrade button
 * visibility; subclasses call it first and then add their own fields. The upgrade button gets one
 * listener in Awake, which reads the city's current selection when clicked. The info button is
 * rebound on every populate so it opens the extended panel for the structure last shown.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Scene;

public class BuildingInfoBaseClass : WindowPanel {

	[Translate("Level {0}/{1}")]
	public const string levelLabel = "building_info_current_level";

	public Text buildingName;
	public Text currentLevel;
	public Image buildingImage;
	public Text buildingDescription;

	public Button upgradeButton;
	public Button infoButton;

	/// <summary>
	/// The prefab used for the default extended info panel. It is passed to the container to get a
	/// panel instance for any building type without a dedicated extended panel.
	/// </summary>
	public GameObject extendedInfoPanel;

	public void Awake()
	{
		// Added once per instance. Upgrade takes no structure, so the click acts on whatever is
		// selected at that moment.
		upgradeButton.onClick.AddListener(() => Upgrade());
	}

	/// <summary>
	/// Override this to add building-specific fields, calling the base first so the shared header
	/// is filled.
	/// </summary>
	virtual public void PopulateInfoPanel(Structure structure){
		buildingName.text = LanguageContext.GetServerLanguageEntry (structure.Name);
		currentLevel.text = string.Format (LanguageContext.GetScriptLanguageEntry (levelLabel), structure.Level, structure.GetMaxLevel());
		StructureType type = structure.StructureType;
		buildingDescription.text = GameScene.GetStructureLongDescription (type);
		Sprite img = ResourceManager.GetStructureIconSpriteResource (type);
		buildingImage.sprite = img;
		// The image is hidden when no icon sprite is found, so it never draws empty.
		buildingImage.enabled = (img != null);

		// The old listeners are removed first. Without this, repeated populates would stack
		// handlers and open several panels for earlier structures.
		infoButton.onClick.RemoveAllListeners ();
		infoButton.onClick.AddListener (() => ShowExtendedInfo (structure));

		//Hide the upgrade button if building is at max level
		if (structure.Level < structure.GetMaxLevel ()) {
			upgradeButton.gameObject.SetActive(true);
		} else {
			upgradeButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Finds the structure from the selection controller's slot, not from the structure passed to
	/// PopulateInfoPanel. The slot must still be selected when the button is clicked.
	/// </summary>
	void Upgrade(){

		UIController ui = UIController.GetUIController ();
		City home = Player.GetCurrentHome ();

		SlotInstance slot = CitySelectionController.GetSelectionController().selection.GetSlotInstance ();
		Structure structure = home.GetStructureBySlot(slot.GetSlotSubtype(), slot.slotPosition);

		var buildingConfirm = ui.baseConfirmPanel;
		var buildController = ui.buildConfirmController;

		// The confirm panel's controller is assigned before InitUpgrade, and both happen before
		// the panel is shown.
		buildingConfirm.Controller = buildController;
		buildController.InitUpgrade(home, structure, slot);
		ActivityManager.Show(buildingConfirm, true);

	}

	/// <summary>
	/// Satellite uplink, shard condenser, containment and hero armory each get a type-specific
	/// panel from the container and are shown without a populate call here. Every other type falls
	/// through to the generic panel built from extendedInfoPanel.
	/// </summary>
	void ShowExtendedInfo(Structure structure){
		UIController ui = UIController.GetUIController ();
		if (structure.StructureType == StructureType.SatelliteUplink) {
			GameObject extInfoPanel = ui.extendedInfoContainer.GetExtendedInfoPanel(structure.StructureType);
			var script = extInfoPanel.GetComponent<SatelliteUplinkExtendedInfoPanel>();
			ActivityManager.Show (script, PanelType.ModalDismissable, false);
			return;
		}

		if (structure.StructureType == StructureType.ShardCondenser) {
			GameObject extInfoPanel = ui.extendedInfoContainer.GetExtendedInfoPanel(structure.StructureType);
			var script = extInfoPanel.GetComponent<ExtendedInfoShardReactorPanel>();
			ActivityManager.Show (script, PanelType.ModalDismissable, false);
			return;
		}
		if (structure.StructureType == StructureType.Containment) {
			GameObject extInfoPanel = ui.extendedInfoContainer.GetExtendedInfoPanel(structure.StructureType);
			var script = extInfoPanel.GetComponent<ExtendedInfoPanelHostileContainment>();
			ActivityManager.Show (script, PanelType.ModalDismissable, false);
			return;
		}

		if (structure.StructureType == StructureType.HeroArmory) {
			GameObject extInfoPanel = ui.extendedInfoContainer.GetExtendedInfoPanel(structure.StructureType);
			var script = extInfoPanel.GetComponent<ExtendedInfoPanelHeroArmory>();
			ActivityManager.Show (script, PanelType.ModalDismissable, false);
			return;
		}

		GameObject extendedPanelGO = ui.extendedInfoContainer.GetObject(extendedInfoPanel);

		// The generic panel is populated with both the structure and its mold before it is shown.
		var panel = extendedPanelGO.GetComponent<ExtendedInfoPanelStructure>();

		if (panel == null)
		{
			// If the instance lacks ExtendedInfoPanelStructure, the method logs and returns, and
			// nothing is shown.
			Debug.Log("Error cant find valid script for extended info panel");
			return;
		}

		panel.PopulateInfoPanel(structure, structure.GetMold());

		ActivityManager.Show(panel, PanelType.ModalDismissable, false);
	}

	/// <summary>
	/// Returning true makes this window block input while it is open.
	/// </summary>
	public override bool BlockInput ()
	{
		return true;
	}

	public void OnCloseButtonClick()
	{
		ActivityManager.Back();
	}
}
