/*
 * Builds the shelter window, where troops are moved from the current home city into its shelter
 * structure or recalled from it, along with a few small DLC and bundle display components.
 * ShelterPanel switches between the protect and recall containers and owns the toast shown after a
 * move. ShelterProtectPanel creates one ScrollElementShelterUnit row per deployable unit and
 * registers each row with a shared BalancedSliderController, whose total amount drives the
 * capacity label and buttons. ShelterRecallPanel lists the units already in the shelter with
 * sliders read as a 0 to 1 fraction of each stack. Each panel sends its picks as a task and, if
 * the task succeeds, shows the toast and rebuilds its list through Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;

/// <summary>
/// One row of the protect list for a single unit type. The picked amount and its virtual maximum
/// are held by the BalancedSlider base, through GetAmount, SetAmount and virtualMaxValue, and this
/// class copies them into the input field, the labels and the checkmark.
/// </summary>
public class ScrollElementShelterUnit : BalancedSlider
{
	public Text unitName, sliderLabel;
	public InputField troopValueInput;
	/// <summary>
	/// Shows the shortened form of the amount while the input field is not focused. OnSelectInput
	/// and OnDeselectInput swap it with the editable text.
	/// </summary>
	public Text displayText;
	public Image unitIcon;
	public Image unitCheckmark;

	/// <summary>
	/// Set by Init. GetCurrentCapacity, GetUnitSubtype and GetUnitName all read it, so Init must
	/// run before any of them.
	/// </summary>
	private Unit unit;

	public void Init(Unit unit)
	{
		this.unit = unit;

		unitName.text = LanguageContext.GetServerLanguageEntry(unit.Name);
		
		// A new row starts with nothing picked, so the checkmark is hidden.
		slider.value = 0;
		unitCheckmark.enabled = false;
		UpdateSliderLabel(slider.value);
		
		// Every call to Init adds another pair of listeners, so Init is expected to run once per
		// row.
		slider.onValueChanged.AddListener(delegate(float value)
		{
			UpdateSliderLabel(value);
		});

		troopValueInput.onEndEdit.AddListener(delegate(string value)
		{
			UpdatedInputField(value);
		});

		unitIcon.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
	}

	/// <summary>
	/// TryParse leaves amount at 0 when the text does not parse, and the result is then clamped to
	/// the range 0 to virtualMaxValue. For example, with a virtual max of 1200, typing 5000 gives
	/// 1200 and typing text that is not a number gives 0.
	/// </summary>
	private void UpdatedInputField(string value)
	{
		long amount = 0;
		long.TryParse(value,out amount);

		if(amount > virtualMaxValue)
		{
			amount = virtualMaxValue;
		}
		if(amount < 0)
		{
			amount = 0;
		}

		SetAmount(amount);
		UpdateSliderLabel(amount);
		OnSliderModified();

		// Takes focus off the field once editing ends. Unity does not allow a new selection while
		// the event system is already in the middle of selecting, so in that case the step is
		// skipped.
		if(!EventSystem.current.alreadySelecting)
		{
			EventSystem.current.SetSelectedGameObject(null);
		}
	}

	/// <summary>
	/// The value parameter is not used. The labels show GetAmount from the base class rather than
	/// the raw slider position, and the checkmark is visible only when that amount is above zero.
	/// </summary>
	private void UpdateSliderLabel(float value)
	{        
		long finalAmount = GetAmount();
		unitCheckmark.enabled = finalAmount > 0;
		sliderLabel.text = "/" + CostUtils.LargeValueFormat(virtualMaxValue);
		troopValueInput.text = CostUtils.LargeValueFormat(finalAmount);
		displayText.text = TextUtils.DisplayShortenedValue(finalAmount);
	}

	public void OnSelectInput()
	{
		displayText.enabled = false;
		troopValueInput.textComponent.enabled = true;
	}

	public void OnDeselectInput()
	{
		displayText.enabled = true;
		troopValueInput.textComponent.enabled = false;
	}

	/// <summary>
	/// The free space in the shelter: its capacity for the current player minus the units already
	/// inside. Every row returns the same number.
	/// </summary>
	public override long GetMaximumCapacity()
	{
		var city = Player.GetCurrentHome();
		var shelter = city.GetStructureByBuildingType(StructureType.Shelter);
        var maxCapacity = shelter.GetUnitCapacity(Player.GetCurrentPlayer()) - shelter.GetTotalUnitCount();
		return maxCapacity;
	}

	/// <summary>
	/// The lower of the shelter's free space and the quantity of this unit the player owns. For
	/// example, with 500 free and 300 owned it returns 300, and with 200 free it returns 200.
	/// </summary>
	public override long GetCurrentCapacity()
	{
		var city = Player.GetCurrentHome();
		var shelter = city.GetStructureByBuildingType(StructureType.Shelter);
        var maxCapacity = shelter.GetUnitCapacity(Player.GetCurrentPlayer()) - shelter.GetTotalUnitCount();
        var unitQuantity = unit.Quantity;
		long currentCapacity = maxCapacity < unitQuantity ? maxCapacity : unitQuantity; 
		return currentCapacity;
	}

	/// <summary>
	/// Refreshes all labels whenever the base class runs its update hook.
	/// </summary>
	protected override void OnUpdate()
	{
		UpdateSliderLabel(slider.value);
	}

	public string GetUnitSubtype()
	{
		return unit.Subtype;
	}

	public string GetUnitName()
	{
		return unit.Name;
	}
}

/// <summary>
/// The shelter window itself. It holds the two tabs, keeps exactly one troop container active and
/// creates the toast shown after a move.
/// </summary>
public class ShelterPanel : WindowPanel
{
	public StandardTab protectTab;
	public StandardTab recallTab;

	public GameObject protectTroopsContainer;
	public GameObject recallTroopsContainer;
	
	public GameObject moveTroopsToastPrefab;
	private GameObject moveTroopsToast;

	private void Start()
	{
		// The flag passed to OnTabClick is true for the recall tab and false for the protect tab.
		protectTab.GetButton().onClick.AddListener(() => OnTabClick(false));
		recallTab.GetButton().onClick.AddListener(() => OnTabClick(true));
	}

	/// <summary>
	/// The window always opens on the protect tab.
	/// </summary>
	private void OnEnable()
	{
		OnTabClick(false);
	}

	/// <summary>
	/// The toast object is created on the first call and reused on every later call, then filled
	/// with the direction of the move and the troop count before it is shown.
	/// </summary>
	public void ShowToast(bool isRecall, long numTroops)
	{
		if (moveTroopsToast == null)
			moveTroopsToast = GameObject.Instantiate(moveTroopsToastPrefab);

		BunkerMoveTroopsToastPanel bmtPanel = moveTroopsToast.GetComponent<BunkerMoveTroopsToastPanel>();
		bmtPanel.Init(isRecall, numTroops);
		ToastAreaPanel.BeginDisplay(bmtPanel);
	}

	/// <summary>
	/// Each tab is told whether it is the selected one, and only the container that matches the
	/// selected tab stays active.
	/// </summary>
	private void OnTabClick(bool isBunker)
	{
		recallTab.Init(isBunker);
		protectTab.Init(!isBunker);

		protectTroopsContainer.SetActive(!isBunker);
		recallTroopsContainer.SetActive(isBunker);
	}

	/// <summary>
	/// Destroys every row's GameObject, then empties both the controller's slider list and the row
	/// list, so the controller keeps no sliders whose rows have been destroyed.
	/// </summary>
	public static void ClearList(List<GameObject> scrollElements, BalancedSliderController sliderController)
	{
		for (int i = 0; i < scrollElements.Count; i++)
		{
			Destroy(scrollElements[i].gameObject);
		}

		sliderController.ClearActiveSliders();
		scrollElements.Clear();
	}
	
	/// <summary>
	/// Always returns true.
	/// </summary>
	public override bool BlockInput()
	{
		return true;
	}
}

/// <summary>
/// The protect tab. It lists the deployable units of the current home city and moves the picked
/// amounts into the shelter.
/// </summary>
public class ShelterProtectPanel : MonoBehaviour
{
	public ShelterPanel parentPanel;
	public Text capacityLabel;
	public Transform protectScrollview;
	public GameObject noTroopsContainer;
	public Button moveTroopsButton, fillButton, clearButton;
	public Button barracksButton, factoryButton;
	public GameObject troopPrefab;
	public BalancedSliderController sliderController;
	public Text moveTroopsBlurb;
	public Text upgradeBunkerBlurb;
	public Image bunkerIcon, cityIcon;

	/// <summary>
	/// Holds the rows built by ListTroops, in the same order in which their sliders were added to
	/// sliderController.
	/// </summary>
	private List<GameObject> scrollElements = new List<GameObject>();
	/// <summary>
	/// Read again each time the panel is enabled. The methods below use it without checking for
	/// null, so a shelter must exist in the current home city.
	/// </summary>
	private Structure shelter;

	private void Start()
	{
		moveTroopsButton.onClick.AddListener(MoveTroopsOnClick);
		fillButton.onClick.AddListener(OnFillClick);
		clearButton.onClick.AddListener(OnClearClick);
		barracksButton.onClick.AddListener(OnBarracksClick);
		factoryButton.onClick.AddListener(OnFactoryClick);
	}
	
	private void OnEnable()
	{
		shelter = Player.GetCurrentHome().GetStructureByBuildingType(StructureType.Shelter);
        sliderController.UpdateMaxValue();
		
        Init();
	}

	public void Init()
	{
		// ListTroops also calls ShelterPanel.ClearList, which additionally clears the sliders held
		// by the controller.
		UnityUtils.ClearGameObjectList(scrollElements);
		City city = Player.GetCurrentHome();
		ListTroops(city);
		UpdateCapacityLabel();
        sliderController.UpdateMaxValue();
	}

	/// <summary>
	/// Each production button turns Green when its building is missing from the city and
	/// OrangeLarge when it is present.
	/// </summary>
	private void NoTroopsButtonsUpdate()
	{
		Structure barracks = Player.GetCurrentHome().GetStructureByBuildingType(StructureType.Barracks);
		ButtonType barracksType = barracks == null ? ButtonType.Green : ButtonType.OrangeLarge;
		ButtonUtils.ChangeButtonType(barracksType, barracksButton);

		Structure factory = Player.GetCurrentHome().GetStructureByBuildingType(StructureType.Factory);
		ButtonType factoryType = factory == null ? ButtonType.Green : ButtonType.OrangeLarge;
		ButtonUtils.ChangeButtonType(factoryType, factoryButton);
	}

	private void ListTroops(City city)
	{
		List<Unit> units = new List<Unit>();
		// Copies the units into a new list so the sort below does not reorder the city's own
		// collection.
		units.AddRange(city.GetDeployableUnits());

		ShelterPanel.ClearList(scrollElements, sliderController);

		if (units.Count <= 0)
		{
			NoTroopsButtonsUpdate();
			noTroopsContainer.SetActive(true);
		}
		else
		{
			noTroopsContainer.SetActive(false);
			units.Sort(MarchUtils.UnitPowerSortComparison);
			for (int i = 0; i < units.Count; i++)
			{
				GameObject unitObj = UnityUtils.InstantiateFromPrefab(troopPrefab, protectScrollview);
				scrollElements.Add(unitObj);
			
				ScrollElementShelterUnit ShelterUnit = unitObj.GetComponent<ScrollElementShelterUnit>();
				ShelterUnit.Init(units[i]);

				// Any change to a row's slider refreshes this panel's buttons and capacity label.
				ShelterUnit.slider.onValueChanged.AddListener(delegate(float sliderValue)
				{
					OnValueChange();
				});

				//add the slider to the controller
				sliderController.AddSlider(ShelterUnit);
			}
		}
		// Runs whether or not any units were found, so the buttons always reflect the new list.
		UpdateButtons();
	}

	private void OnBarracksClick()
	{
		var ui = UIController.GetUIController();
		var structure = Player.GetCurrentHome().GetStructureByBuildingType(StructureType.Barracks);
		ui.mainHudPanel.productionPanel.Init(structure, UnitProductionPanelType.Troops);
		ActivityManager.Show(ui.mainHudPanel.productionPanel, false);
	}

	private void OnFactoryClick()
	{
		var ui = UIController.GetUIController();
		var structure = Player.GetCurrentHome().GetStructureByBuildingType(StructureType.Factory);
		ui.mainHudPanel.productionPanel.Init(structure, UnitProductionPanelType.Vehicles);
		ActivityManager.Show(ui.mainHudPanel.productionPanel, false);
	}

	private void OnClearClick()
	{
		sliderController.Clear();
	}

	/// <summary>
	/// Fills the free space row by row, taking into account what is already picked. For example,
	/// with 1000 free and 200 already picked on row A, capacity starts at 800. Row A (max 600,
	/// current 200) gets min(600, 1000) = 600 and capacity drops to 400. Row B (max 500, current 0)
	/// gets 400 and capacity drops to 0. Any row after that keeps its current amount, and its
	/// virtual max is pinned to that amount.
	/// </summary>
	private void OnFillClick()
	{
		long capacity = shelter.GetUnitCapacity(Player.GetCurrentPlayer()) - shelter.GetTotalUnitCount();
		long totalSliderUnitCount = sliderController.GetTotalAmount();
		capacity -= totalSliderUnitCount;

		//fill up the troops
		for (int i = 0; i < scrollElements.Count; i++)
		{
			var elementObject = scrollElements[i];
			var scrollElement = elementObject.GetComponent<ScrollElementShelterUnit>();
			
			var maxAmount = scrollElement.GetCurrentCapacity();
			long currentAmount = scrollElement.GetAmount();
			long newAmount = System.Math.Max(System.Math.Min(maxAmount, capacity + currentAmount), 0);

			//set the virtual max
			//virtual max is always <= maxAmount
			scrollElement.SetVirtualMaxValue(newAmount);

			//if the capacity is less-than-or-equal-to zero, we can't add any more, so set the max and set the slider to that max
			//this will force the slider to any available capacity
			if(capacity <= 0)
			{
				scrollElement.SetVirtualMaxValue(currentAmount);
				scrollElement.SetAmount(currentAmount);
				continue;
			}

			scrollElement.SetAmount(newAmount);
			// Only the amount added beyond the existing pick comes off the remaining space, since
			// capacity was already reduced by every current pick.
			capacity -= newAmount - currentAmount;
		}

		//rebalance only once at the end
		sliderController.RebalanceSliders();

		UpdateButtons();
    }

	/// <summary>
	/// Clones the unit mold for each row's subtype, giving it the picked quantity and the current
	/// player as owner. Rows with nothing picked are skipped.
	/// </summary>
	private List<Unit> GetSliderUnits()
	{
		long playerId = Player.GetCurrentPlayer().UniqueId;
		List<Unit> allActiveUnits = new List<Unit>();
		for (int i = 0; i < scrollElements.Count; i++)
		{
			var elementObject = scrollElements[i];
			var scrollElement = elementObject.GetComponent<ScrollElementShelterUnit>();
			long modifiedAmount = scrollElement.GetAmount();
			if (modifiedAmount <= 0)
				continue;
			
            UnitMold unitMold = MoldManager.Get().CloneMold<UnitMold>(scrollElement.GetUnitSubtype());
            unitMold.quantity = modifiedAmount;
            unitMold.owner = playerId;
            allActiveUnits.Add((Unit)unitMold);
		}

		return allActiveUnits;
	}

	private void MoveTroopsOnClick()
	{
		var task = new ShelterUnitTask(shelter, GetSliderUnits());
		if(task.Execute())
		{
			// The total is read before Init rebuilds the rows, so the toast shows the amount that
			// was actually moved.
			parentPanel.ShowToast(false, sliderController.GetTotalAmount());
			Init();
			sliderController.UpdateMaxValue();
		}
	}

	private void OnValueChange()
	{
		UpdateButtons();
		UpdateCapacityLabel();
	}

	private void UpdateButtons()
	{
		UpdateMoveTroopsButton();
		UpdateFillButton();
		UpdateClearButton();
	}

	private void UpdateMoveTroopsButton()
	{
		ButtonType type = sliderController.GetTotalAmount() > 0 ? ButtonType.Orange : ButtonType.Green;
		ButtonUtils.ChangeButtonType(type, moveTroopsButton);
	}

	private void UpdateFillButton()
	{
		long capacity = shelter.GetUnitCapacity(Player.GetCurrentPlayer()) - shelter.GetTotalUnitCount();
		// The fill button stays OrangeLarge while the shelter's free space is larger than the
		// total already picked.
		ButtonType type = capacity > sliderController.GetTotalAmount() ? ButtonType.OrangeLarge : ButtonType.Green;
		ButtonUtils.ChangeButtonType(type, fillButton);
	}

	private void UpdateClearButton()
	{
		ButtonType type = sliderController.GetTotalAmount() > 0 ? ButtonType.RedLarge : ButtonType.Green;
		ButtonUtils.ChangeButtonType(type, clearButton);
	}

	/// <summary>
	/// The label shows the units already inside plus the picked ones, over the shelter's capacity.
	/// The full state depends only on the units already inside, so with 900 inside, 100 picked and
	/// a capacity of 1000, the label reads 1000 over 1000 but keeps the highlighted colour.
	/// </summary>
	public void UpdateCapacityLabel()
	{
		long capacity = shelter.GetUnitCapacity(Player.GetCurrentPlayer());
		long unitCount = shelter.GetTotalUnitCount();
		long moveCount = unitCount + sliderController.GetTotalAmount();
		capacityLabel.text = CostUtils.LargeValueFormat(moveCount) + "/" + CostUtils.LargeValueFormat(capacity);

		bool unitsAreFull = unitCount >= capacity;

		capacityLabel.color = unitsAreFull ? TextUtils.orangeColor : TextUtils.highlightedColor;

		moveTroopsBlurb.gameObject.SetActive(!unitsAreFull);
		upgradeBunkerBlurb.gameObject.SetActive(unitsAreFull);
		bunkerIcon.color = unitsAreFull ? TextUtils.inactiveColor : Color.white;
		cityIcon.color = unitsAreFull ? TextUtils.inactiveColor : Color.white;
	}
}

/// <summary>
/// The recall tab. Each slider here is read as a fraction from 0 to 1 of its row's stack, and these
/// rows are not linked to any BalancedSliderController.
/// </summary>
public class ShelterRecallPanel : MonoBehaviour
{
	public ShelterPanel parentPanel;
	public Text capacityLabel;
	public Transform recallScrollview;
	public GameObject noTroopsContainer;
	public Button moveTroopsButton, emptyButton, clearButton;
	public GameObject troopPrefab;
	public Text recallTroopsBlurb;
	public Image bunkerIcon, cityIcon;

	private List<GameObject> scrollElements = new List<GameObject>();
	private Structure shelter;

	private void Start()
	{
		moveTroopsButton.onClick.AddListener(MoveTroopsOnClick);
		emptyButton.onClick.AddListener(OnFillClick);
		clearButton.onClick.AddListener(OnClearClick);
	}

	private void OnEnable()
	{
		shelter = Player.GetCurrentHome().GetStructureByBuildingType(StructureType.Shelter);
		Init();
	}

	public void Init()
	{
		UnityUtils.ClearGameObjectList(scrollElements);
		ListTroops();
		UpdateCapacityLabel();
	}

	private void ListTroops()
	{
		// Without a shelter nothing is listed, and the buttons are left as they were.
		if (shelter == null)
			return;

		List<Unit> units = new List<Unit>();
		units.AddRange(shelter.Units);

		UnityUtils.ClearGameObjectList(scrollElements);

		if (units.Count <= 0)
		{
			noTroopsContainer.SetActive(true);
		}
		else
		{
			noTroopsContainer.SetActive(false);
			units.Sort(MarchUtils.UnitPowerSortComparison);
			for (int i = 0; i < units.Count; i++)
			{
				GameObject unitObj = UnityUtils.InstantiateFromPrefab(troopPrefab, recallScrollview);
				scrollElements.Add(unitObj);
			
				ScrollElementShelterRecallUnit ShelterUnit = unitObj.GetComponent<ScrollElementShelterRecallUnit>();
				ShelterUnit.Init(units[i]);

				ShelterUnit.troopValueSlider.onValueChanged.AddListener(delegate(float sliderValue)
				{
					OnValueChange();
				});
			}
		}
		UpdateButtons();
	}

	/// <summary>
	/// Setting the value fires onValueChanged whenever the value actually changes, so the listeners
	/// added in ListTroops refresh the label and the buttons.
	/// </summary>
	private void OnClearClick()
	{
		foreach (var elementObject in scrollElements)
		{
			var scrollElement = elementObject.GetComponent<ScrollElementShelterRecallUnit>();
			scrollElement.troopValueSlider.value = 0f;
		}
	}

	/// <summary>
	/// Wired to emptyButton. It sets every slider to 1, which selects the whole stack of every row.
	/// </summary>
	private void OnFillClick()
	{
		foreach (var elementObject in scrollElements)
		{
			var scrollElement = elementObject.GetComponent<ScrollElementShelterRecallUnit>();
			scrollElement.troopValueSlider.value = 1f;
		}
		UpdateButtons();
    }

	private List<Unit> GetSliderUnits()
	{
		List<Unit> allActiveUnits = new List<Unit>();
		foreach (var elementObject in scrollElements)
		{
			var scrollElement = elementObject.GetComponent<ScrollElementShelterRecallUnit>();
			var scrollUnit = scrollElement.GetUnit();
			if (scrollElement.GetUnit().Quantity * scrollElement.troopValueSlider.value <= 0)
				continue;

            UnitMold unitMold = MoldManager.Get().CloneMold<UnitMold>(scrollUnit.Subtype);
            // The cast truncates toward zero. For example, 7 units at 0.5 gives 3.
            unitMold.quantity = (long)(scrollUnit.Quantity * scrollElement.troopValueSlider.value);
            unitMold.owner = scrollUnit.Owner;
            allActiveUnits.Add((Unit)unitMold);
		}

		return allActiveUnits;
	}

	private void MoveTroopsOnClick()
	{
		List<Unit> units = GetSliderUnits();
		var task = new UnshelterUnitTask(shelter, units);
		if(task.Execute())
		{
			// The toast count is summed from the same list that was sent with the task.
			long capacity = 0;
			foreach(var unit in units)
			{
				capacity += unit.Quantity;
			}
			parentPanel.ShowToast(true, capacity);
			Init();
		}
	}

	/// <summary>
	/// Uses the same per-row truncation as GetSliderUnits, so the two totals match.
	/// </summary>
	private long GetTotalSliderUnitCount()
	{
		long amount = 0;
		foreach (var elementObject in scrollElements)
		{
			var scrollElement = elementObject.GetComponent<ScrollElementShelterRecallUnit>();
			amount += (long)(scrollElement.GetUnit().Quantity * scrollElement.troopValueSlider.value);
		}

		return amount;
	}

	private void OnValueChange()
	{
		UpdateButtons();
		UpdateCapacityLabel();
	}

	private void UpdateButtons()
	{
		UpdateMoveTroopsButton();
		UpdateFillButton();
		UpdateClearButton();
	}

	private void UpdateMoveTroopsButton()
	{
		ButtonType type = GetTotalSliderUnitCount() > 0 ? ButtonType.Orange : ButtonType.Green;
		ButtonUtils.ChangeButtonType(type, moveTroopsButton);
	}

	private void UpdateFillButton()
	{
		// The button stays OrangeLarge until the picks cover every unit inside the shelter.
		ButtonType type = GetTotalSliderUnitCount() < shelter.GetTotalUnitCount() ? ButtonType.OrangeLarge : ButtonType.Green;
		ButtonUtils.ChangeButtonType(type, emptyButton);
	}

	private void UpdateClearButton()
	{
		ButtonType type = GetTotalSliderUnitCount() > 0 ? ButtonType.RedLarge : ButtonType.Green;
		ButtonUtils.ChangeButtonType(type, clearButton);
	}

	/// <summary>
	/// The label shows the picked count over the units inside. The flag named unitsAreEmpty is true
	/// when the shelter holds at least one unit, and in that case the blurb is shown and the icons
	/// turn white.
	/// </summary>
	public void UpdateCapacityLabel()
	{
		long unitCount = shelter.GetTotalUnitCount();
		capacityLabel.text = CostUtils.LargeValueFormat(GetTotalSliderUnitCount()) + "/" + CostUtils.LargeValueFormat(unitCount);

		bool unitsAreEmpty = unitCount > 0;

		recallTroopsBlurb.gameObject.SetActive(unitsAreEmpty);
		bunkerIcon.color = unitsAreEmpty ? Color.white : TextUtils.inactiveColor;
		cityIcon.color = unitsAreEmpty ? Color.white : TextUtils.inactiveColor;
	}
}

/// <summary>
/// Shows a claimed purchase: its name, its reward sprite and a localized line saying who claimed
/// it.
/// </summary>
public class ComponentPanelDLCClaimed : MonoBehaviour 
{
	/// <summary>
	/// The key is resolved through GetScriptLanguageEntry. The attribute supplies the default text,
	/// whose {0} is filled with the claiming player.
	/// </summary>
	[BelsaNex.ClientUnity.Localization.Translate.Translate("DLC Claimed by : {0}", false)]
	private static readonly string dlcClaimed = "dlc_claimed_by";

	public Text dlcName;
	public Image dlcImage;
	public Text dlcClaimedBy;

	public void InitClaimedPanel(string purchaseSubtype, Purchase purchase, string currentPlayerString)
	{
		dlcName.text = LanguageContext.GetServerLanguageEntry(purchase.Name);
		dlcImage.sprite = ResourceManager.GetPurchaseRewardSpriteResource(EnumUtils.GetPurchaseRewardSpriteByType(purchase.Subtype));
		
		dlcClaimedBy.text = string.Format(LanguageContext.GetScriptLanguageEntry(dlcClaimed, null), currentPlayerString);
	}

	/// <summary>
	/// Removes itself from PlayerUpdateEvent after setting the text, so it runs once for each
	/// subscription.
	/// </summary>
	private void OnPlayerUpdateEvent(object sender, System.EventArgs e)
	{
		PlayerUpdateEventArgs args = e as PlayerUpdateEventArgs;
		dlcClaimedBy.text = string.Format(LanguageContext.GetScriptLanguageEntry(dlcClaimed, args.Player.Name));

		// Remove event listener
		PlayerEvents playerEvents = PlayerEvents.Get ();
		if(playerEvents != null)
		{
			playerEvents.PlayerUpdateEvent -= OnPlayerUpdateEvent;
		}
	}
}

/// <summary>
/// The close button goes back one activity. The link button opens the settings panel on its account
/// tab.
/// </summary>
public class DLCAccountLinkPanel : MonoBehaviour
{
	public void OnCloseClick()
	{
		ActivityManager.Back(false);
	}

	public void OnAccountLinkClick()
	{
		SettingsPanel settingsPanel = UIController.GetUIController().mainHudPanel.settingsPanel;
		ActivityManager.NewActivity(settingsPanel, false);
		// The tab is selected only after the settings activity has been opened.
		settingsPanel.OnTabClick(SettingsPanel.SettingsTab.Account);
	}

}

public class DLCConfirmPanel : MonoBehaviour 
{
	[BelsaNex.ClientUnity.Localization.Translate.Translate("You're about to claim a {0} on {1}! This DLC can only be added to one game account. What do you want to do?", false)]
	private static readonly string dlcConfirmInfoText = "dlc_confirm_info";
	
	public Text dlcConfirmInfo;
	public Toggle differentAccountToggle;
	public Toggle currentAccountToggle;

	private void OnEnable()
	{
		SetCurrentSelection();
	}

	/// <summary>
	/// Both names are wrapped in orange colour tags. The DLC name fills {0} and the player's
	/// display name fills {1}.
	/// </summary>
	public void Init()
	{
		var player = Player.GetCurrentPlayer();
		string playerName = TextUtils.AddColorTags(player.GetDisplayName(), TextUtils.orangeHex);
		string dlcName = TextUtils.AddColorTags("DLC NAME", TextUtils.orangeHex);
		string finalStr = string.Format(LanguageContext.GetScriptLanguageEntry(dlcConfirmInfoText, null), dlcName, playerName);

		dlcConfirmInfo.text = finalStr;
	}
	
	/// <summary>
	/// Selects the current-account toggle when the player has at least one linked Google Play, Game
	/// Center or Facebook ID (one that is not null). Otherwise the different-account toggle is
	/// selected.
	/// </summary>
	private void SetCurrentSelection()
	{
		Player player = Player.GetCurrentPlayer();

		bool hasGoogle = (player.GooglePlayId != null);
		bool hasGameCenter = (player.GameCenterId != null);
		bool hasFacebook = (player.FacebookId != null);
		
		if(hasGoogle || hasGameCenter || hasFacebook)
		{
			currentAccountToggle.isOn = true;
			differentAccountToggle.isOn = false;
		}
		else
		{
			currentAccountToggle.isOn = false;
			differentAccountToggle.isOn = true;
		}
	}

	public void OnCloseClick()
	{
		ActivityManager.Back();
	}

	public void OnOkClick()
	{
	}
}

/// <summary>
/// Shows a single bundle entry with the icon, name and quantity text supplied by the caller.
/// </summary>
public class BundleContentsComponent : MonoBehaviour
{
	public Image icon;
	public Text itemName;
	public Text quantityLabel;

	public void Init(Sprite iconSprite, string itemName, string quantityLabel)
	{
		icon.sprite = iconSprite;
		this.itemName.text = itemName;
		this.quantityLabel.text = quantityLabel;
	}
}
