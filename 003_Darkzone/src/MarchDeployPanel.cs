/*
 * Lets the player choose how many units of each type from a staging city go on a march, and
 * whether a hero goes too, before passing the march to the confirmation panel. PopulatePanel must
 * run first: it stores the march and optional rally, rebuilds one slider row per usable unit type
 * and refreshes the buttons. Each slider change goes through OnValueChanged into march.AdjustUnit
 * and then refreshes the information panel, the hero panel and the buttons. For assist marches the
 * room left depends on the destination player's data, which is requested and then handled by the
 * PlayerRetrieved callbacks. OnDeployClick checks load, contents, capacity and city stock before
 * opening confirmation.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MarchDeployPanel : WindowPanel
{
	public RectTransform scrollView;
	public ScrollElementDeployUnit scrollElementPrefab;

	public Button fillMarchButton;
	public Button clearButton;

	public LitePanel noLoadLitePanel;
	public Button deployButton;
	public Text deployButtonLabel;

	public Button boostsButton;
	public Text boostsButtonText;
	public MarchDeployInformationPanel informationPanel;
	public MarchDeployHeroPanel heroPanel;

	public DropdownCustomisation marchAttackDropdown;
	public CustomDropdown marchAttackCustomDropdown;
	public BalancedSliderController sliderController;

	/// <summary>
	/// Rows created by AddElement, kept in sorted order; OnFillClick walks them in this order, and
	/// ClearList destroys and empties them.
	/// </summary>
	private List<ScrollElementDeployUnit> scrollElements;

	public GameObject noUnitsPrefab;
	/// <summary>
	/// Placeholder shown when the staging city has no units; PopulatePanel or OnDisable destroys
	/// it.
	/// </summary>
	private GameObject noUnitsInstance;

	/// <summary>
	/// Each Translate attribute holds the English text for the key string below it, and the key is
	/// what is passed to LanguageContext.GetScriptLanguageEntry.
	/// </summary>
	[Translate("The units in this march are not available.")]
	public static readonly string MarchUnitsNotAvailableMessage = "march_deploy_units_not_available";

	[Translate("This march has no units added.")]
	public static readonly string MarchNoUnitsAddedMessage = "march_deploy_no_units_added";

	[Translate("This march has too many units added.")]
	public static readonly string MarchTooManyUnitsAddedMessage = "march_deploy_too_many_units_added";

	[Translate("Add Boost")]
	public static readonly string AddBoostMessage = "march_add_boost_button";

	[Translate("Remove Boost")]
	public static readonly string ClearBoostMessage = "march_remove_boost_button";

	[Translate("Go to Deploy")]
	public static readonly string GoToDeployLabel = "march_go_to_deploy_button";

	[Translate("Add to Rally")]
	public static readonly string AddToRallyLabel = "march_add_to_rally_button";

	/// <summary>
	/// -1 means no attack option is remembered yet; OnDisable stores the dropdown value for attack
	/// intents, and UpdateAttackDropDown restores it on the next enable.
	/// </summary>
	private int lastAttackOptionSelected = -1;
	private March march;
	/// <summary>
	/// Destination city taken from the ally's loaded player data; it stays null until
	/// AssistPlayerLoaded finds it and is reset by every PopulatePanel.
	/// </summary>
	private City assistCity;
	private Rally rally;

	public MarchAllyCapacityPanel marchAllyCapacityPanel;

	/// <summary>
	/// The list is created here so ClearList can run on the first PopulatePanel.
	/// </summary>
	public MarchDeployPanel()
	{
		scrollElements = new List<ScrollElementDeployUnit>();
	}

	public void Start()
	{
		// Registered once, so each checkbox click resyncs march.Hero with the checkbox.
		heroPanel.heroDeployCheckbox.onClick.AddListener(() => { OnHeroToggle(); });
	}

	/// <summary>
	/// Assigns the staging city's deployable hero when the box is checked and clears it otherwise,
	/// then refreshes buttons and totals; OnClearClick reuses this after unchecking the box.
	/// </summary>
	private void OnHeroToggle()
	{
		bool isHeroIncluded = heroPanel.IsHeroIncluded();

		if (isHeroIncluded)
		{
			City city = march.GetStagingCity();
			MeltaTro.Data.Hero hero = city.GetDeployableHero();
			march.Hero = hero;
		}
		else
		{
			march.Hero = null;
		}

		UpdateDeployButton();
		informationPanel.UpdateAll(march, rally);
	}

	/// <summary>
	/// Deploy is Primary only with load above zero and at least one unit or hero, Disabled with
	/// load but nothing added, and DisabledActive whenever load is zero, a case OnDeployClick
	/// answers by showing noLoadLitePanel. Clear is enabled only when both conditions hold.
	/// </summary>
	private void UpdateDeployButton()
	{
		bool hasAtLeastOneUnitOrHero = march.HasUnits() || march.HasHero();
		bool hasLoad = (GetLoad(march) > 0);

		if (hasLoad)
		{
			var active = hasAtLeastOneUnitOrHero ? ButtonType.Primary : ButtonType.Disabled;
			ButtonUtils.ChangeButtonType(active, deployButton);
		}
		else
		{
			var disabled = ButtonType.DisabledActive;
			ButtonUtils.ChangeButtonType(disabled, deployButton);
		}


		var disabledBtn = (hasAtLeastOneUnitOrHero && hasLoad) ? ButtonType.DefaultInvertedActive : ButtonType.Disabled;
		ButtonUtils.ChangeButtonType(disabledBtn, clearButton);
	}

	/// <summary>
	/// A destination resource tile whose first currency is the premium currency uses the shard
	/// load; every other case, including no destination location, uses the normal load.
	/// </summary>
	private long GetLoad(March march)
	{
		Location location = MarchValidationUtils.GetDestinationLocation(march);

		bool isResourceTile = location != null && location.IsResourceTile();

		if (isResourceTile)
		{
			Currency currency = location.CurrencySet.First();

			if (EnumUtils.GetCurrencyType(currency.Subtype) == Currency.PremiumCurrency)
			{
				return march.CalculateShardLoad();
			}
		}

		return march.CalculateLoad();
	}

	/// <summary>
	/// For assist marches the capacity is replaced by the room left in the ally's city; if that
	/// player is not cached it asks for the data and returns without changing the button.
	/// </summary>
	private void UpdateFillButton()
	{
		long availableCapacity = march.GetMarchCapacity();

		if (march != null && march.Intent == MarchIntent.Assist)
		{
			RealmCity city = MarchValidationUtils.GetDestinationCity(march);

			if (city == null)
			{
				LogUtils.LogError("Destination is not cached for the assist march. Request it.");
				return;
			}

			Player targetPlayer = city.player;
			PlayerContainer pc = Player.GetContainer(targetPlayer.UniqueId);

			if (pc.HasPlayerCached())
			{
				availableCapacity = GetStationedUnitCapacityRemaining(pc.LookupPlayer());
			}
			else
			{
				HandleAssistIntent(false);
				return;
			}
		}

		// Fill is disabled only on an exact match: capacity 500 with 500 assigned disables it,
		// while 300 assigned leaves it active.
		if (availableCapacity == sliderController.GetTotalAmount())
		{
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, fillMarchButton);
		}
		else
		{
			ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, fillMarchButton);
		}
	}

	/// <summary>
	/// Only staging marches are accepted; any other stage is logged and the panel keeps its
	/// previous state. The march and rally are stored first because ClearList, the intent handling
	/// and the button updates read these fields.
	/// </summary>
	public void PopulatePanel(March march, Rally rally = null)
	{
		if (march.Stage != MarchStage.Staging)
		{
			LogUtils.LogError("March is not staging");
			return;
		}

		this.march = march;
		this.rally = rally;

		// Cleared so a previous march's ally city is not used before the new player data arrives.
		assistCity = null;

		ClearList();

		if (march.Intent == MarchIntent.Assist)
		{
			// Requests the ally's data without filling the sliders once it arrives.
			HandleAssistIntent(false);
		}
		else if (march.Intent == MarchIntent.JoinRally)
		{
			heroPanel.UpdateRallyPanel(rally);
		}

		UpdateDeployButton();
		UpdateFillButton();

		City city = march.GetStagingCity();

		List<Unit> cityUnits = new List<Unit>();
		cityUnits.AddRange(city.GetUnits());

		if (cityUnits.Count == 0)
		{
			noUnitsInstance = UnityUtils.InstantiateFromPrefab(noUnitsPrefab, scrollView);
		}
		else
		{
			Destroy(noUnitsInstance);
		}


		// The sort also decides which rows OnFillClick fills first.
		if (march.Intent == MarchIntent.Delivery || march.Intent == MarchIntent.Gather)
		{
			// sort by total capacity
			cityUnits.Sort((Unit a, Unit b) => MarchUtils.UnitLoadSortComparison(a, b));
		}
		else
		{
			// sort by power
			cityUnits.Sort((Unit a, Unit b) => MarchUtils.UnitPowerSortComparison(a, b));
		}

		for (int i = 0; i < cityUnits.Count; i++)
		{
			Unit unit = cityUnits[i];

			// Units with no quantity or zero speed get no row, so neither the sliders nor fill can
			// add them.
			if (unit == null || unit.Quantity == 0 || unit.GetSpeed() == 0)
			{
				continue;
			}

			AddElement(cityUnits[i]);
		}


		sliderController.Clear();


		// update hero panel
		march.Hero = null;
		// The hero is dropped from the march before Init, so every populate starts without a hero
		// until the checkbox is used.
		heroPanel.gameObject.SetActive(true);
		heroPanel.Init(march, rally);

		informationPanel.UpdateAll(march, rally);
	}

	/// <summary>
	/// Returns quietly if the destination city, its player or the player's container is missing.
	/// Otherwise it forces a lookup and subscribes OnPlayerRetrieved, plus OnPlayerRetrievedFill
	/// when fill is true, so the deferred fill runs once data arrives. The hero panel is updated
	/// with assistCity, which may still be null here.
	/// </summary>
	void HandleAssistIntent(bool fill)
	{
		RealmCity city = MarchValidationUtils.GetDestinationCity(march);

		if (city == null)
		{
			return;
		}

		Player targetPlayer = city.player;

		if (targetPlayer == null)
		{
			return;
		}

		PlayerContainer pc = Player.GetContainer(targetPlayer.UniqueId);

		if (pc == null)
		{
			return;
		}

		pc.ForcePlayerLookup(true);
		pc.PlayerRetrieved += OnPlayerRetrieved;

		if (fill)
		{
			pc.PlayerRetrieved += OnPlayerRetrievedFill;
		}

		heroPanel.UpdateAssistPanel(assistCity);
	}

	/// <summary>
	/// Reacts only when the sender is the destination city's player, then unsubscribes itself and
	/// reruns OnFillClick.
	/// </summary>
	void OnPlayerRetrievedFill(object sender, EventArgs e)
	{
		Player player = sender as Player;

		if (MarchValidationUtils.GetDestinationCity(march).player.UniqueId == player.UniqueId)
		{
			Player.GetContainer(player.UniqueId).PlayerRetrieved -= OnPlayerRetrievedFill;
			OnFillClick();
			PlayerEvents playerEvents = PlayerEvents.Get();

			if (playerEvents != null)
			{
				playerEvents.PlayerUpdateEvent -= OnPlayerRetrievedFill;
			}
		}
	}

	/// <summary>
	/// Unsubscribes from the sender's container before the match check, so a non-matching player
	/// also ends this subscription.
	/// </summary>
	void OnPlayerRetrieved(object sender, EventArgs e)
	{
		Player player = sender as Player;

		PlayerContainer pc = Player.GetContainer(player.UniqueId);
		pc.PlayerRetrieved -= OnPlayerRetrieved;

		if (MarchValidationUtils.GetDestinationCity(march).player.UniqueId == player.UniqueId)
		{
			AssistPlayerLoaded(player);
			PlayerEvents playerEvents = PlayerEvents.Get();

			if (playerEvents != null)
			{
				playerEvents.PlayerUpdateEvent -= OnPlayerRetrieved;
			}
		}
	}

	/// <summary>
	/// Looks up the destination city among the ally's cities by unique id; with no match assistCity
	/// keeps its earlier value. The city is pushed to each row before the sliders are rebalanced
	/// and the hero panel refreshed.
	/// </summary>
	private void AssistPlayerLoaded(Player targetPlayer)
	{
		long cityUniqueId = MarchValidationUtils.GetDestinationCity(march).city.UniqueIdObject.GetUniqueId();

		List<City> cities = targetPlayer.GetCities();

		foreach (var city in cities)
		{
			if (city.UniqueIdObject.GetUniqueId() == cityUniqueId)
			{
				assistCity = city;
				break;
			}
		}

		// update each scroll element
		foreach (ScrollElementDeployUnit unitPanel in scrollElements)
		{
			unitPanel.SetCity(assistCity);
		}

		sliderController.RebalanceSliders();

		// update hero panel
		heroPanel.UpdateAssistPanel(assistCity);
	}

	/// <summary>
	/// Applies only to the three attack intents. The raid option follows AllowRaid, and a
	/// remembered option that SelectButton rejects falls back to the default.
	/// </summary>
	private void UpdateAttackDropDown()
	{
		// set up drop down

		if (march.Intent == MarchIntent.AttackPlayerDestroy || march.Intent == MarchIntent.AttackPlayerRaid || march.Intent == MarchIntent.AttackPlayerCapture)
		{
			marchAttackCustomDropdown.AllowRaid(AllowRaid());
			if (lastAttackOptionSelected >= 0)
			{
				if (!marchAttackCustomDropdown.SelectButton(lastAttackOptionSelected))
				{
					marchAttackCustomDropdown.SelectDefaultButton();
				}
			}
			else
			{
				marchAttackCustomDropdown.SelectDefaultButton();
			}
		}
	}

	/// <summary>
	/// No destination gives false; any non-outpost city gives true; an outpost gives true only when
	/// it is a harvest outpost.
	/// </summary>
	private bool AllowRaid()
	{
		RealmCity city = MarchValidationUtils.GetDestinationCity(march);

		if (city == null)
		{
			return false;
		}

		if (city.city.IsOutpost())
		{
			Structure structure = city.city.GetOutpostStructure();

			if (structure.StructureType == StructureType.HarvestOutpost)
			{
				return true;
			}
		}
		else
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Pairs the intent with its description from the march resources and its sprite.
	/// </summary>
	private MarchIntentOptionData GetMarchIntentOption(MarchIntent intent)
	{
		MarchResources marchResources = ResourceManager.GetMarchResources();

		MarchIntentOptionData marchIntentOption = new MarchIntentOptionData(intent, marchResources.GetOperationDescription(intent), ResourceManager.GetMarchIntentSpriteResource(intent));

		return marchIntentOption;
	}

	/// <summary>
	/// Matches by unit Subtype and returns the first matching row, or null.
	/// </summary>
	private ScrollElementDeployUnit GetScrollElement(Unit unit)
	{
		for (int i = 0; i < scrollElements.Count; i++)
		{
			ScrollElementDeployUnit scrollElementDeployUnit = scrollElements[i];

			if (scrollElementDeployUnit.GetUnit().Subtype.Equals(unit.Subtype))
			{
				return scrollElementDeployUnit;
			}
		}

		return null;
	}

	/// <summary>
	/// The product is truncated and capped at the unit's quantity: 0.5 × 7 = 3.5 gives 3, and 1.2 ×
	/// 10 = 12 is capped to 10.
	/// </summary>
	private long GetAssignedUnitQuantity(Unit unit, float sliderValue)
	{
		long quantity = (long)(sliderValue * unit.Quantity);

		return Math.Min(quantity, unit.Quantity);
	}

	/// <summary>
	/// A new row starts at the amount the march already holds for that subtype, or 0. The listener
	/// captures this unit and row, so each slider updates only its own subtype; the rally Init
	/// overload is used only when a rally is set.
	/// </summary>
	private void AddElement(Unit unit)
	{
		ScrollElementDeployUnit unitPanel = UnityUtils.InstantiateFromPrefab<ScrollElementDeployUnit>(scrollElementPrefab, scrollView);
		Unit marchUnit = march.units.Get(unit.Subtype);

		long preassignedAmount = marchUnit != null ? marchUnit.Quantity : 0;

		unitPanel.SetAmount(preassignedAmount);

		unitPanel.slider.onValueChanged.AddListener((float sliderValue) => { OnValueChanged(unit, unitPanel, sliderValue); });
		sliderController.AddSlider(unitPanel);

		scrollElements.Add(unitPanel);

		if (rally == null)
		{
			unitPanel.Init(unit, march);
		}
		else
		{
			unitPanel.Init(unit, march, rally);
		}
	}

	/// <summary>
	/// The row turns the slider value into a unit count, and that count replaces the march's amount
	/// for the subtype before the dependent panels and buttons are refreshed.
	/// </summary>
	private void OnValueChanged(Unit unit, ScrollElementDeployUnit unitPanel, float sliderValue)
	{
		long assignedAmount = unitPanel.GetAmount(sliderValue);
		march.AdjustUnit(unit.Subtype, assignedAmount);

		UpdateInfoPanel();

		if (march.Intent == MarchIntent.Assist)
		{
			heroPanel.UpdateAssistPanel(assistCity);
		}
		else if (march.Intent == MarchIntent.JoinRally)
		{
			heroPanel.UpdateRallyPanel(rally);
		}

		UpdateDeployButton();
		UpdateFillButton();
	}

	private void UpdateInfoPanel()
	{
		informationPanel.UpdateAll(march, rally);
	}

	/// <summary>
	/// The usable capacity starts as the march capacity and is lowered to the ally's remaining
	/// station room for assist, or to the rally's remaining room when a rally is set. If the ally
	/// data is not cached, the fill is deferred to OnPlayerRetrievedFill.
	/// </summary>
	public void OnFillClick()
	{
		long availableCapacity = march.GetMarchCapacity();

		if (march != null && march.Intent == MarchIntent.Assist)
		{
			Player targetPlayer = MarchValidationUtils.GetDestinationCity(march).player;
			PlayerContainer pc = Player.GetContainer(targetPlayer.UniqueId);

			if (pc.HasPlayerCached())
			{
				long stationedCapacityRemaining = GetStationedUnitCapacityRemaining(pc.LookupPlayer());
				// Takes the smaller limit: march capacity 800 with 300 station room left gives
				// 300.
				availableCapacity = availableCapacity < stationedCapacityRemaining ? availableCapacity : stationedCapacityRemaining;
			}
			else
			{
				HandleAssistIntent(true);
				return;
			}
		}
		else if (march != null && rally != null)
		{
			long rallyCapSpace = rally.GetRemainingRallyCapacity();
			long marchCap = march.GetMarchCapacity();

			availableCapacity = (rallyCapSpace < marchCap ? rallyCapSpace : marchCap);
		}

		long totalValue = sliderController.GetTotalAmount();

		// Turns the limit into free room: limit 500 with 300 already assigned leaves 200.
		availableCapacity -= totalValue;

		for (int i = 0; i < scrollElements.Count; i++)
		{
			ScrollElementDeployUnit unitPanel = scrollElements[i];

			long unitCapacity = unitPanel.GetCurrentCapacity();
			long currentValue = unitPanel.GetAmount();

			// Rows are filled in list order, which follows the load or power sort, so earlier rows
			// take the room first. Example: 100 free, row holding 20 with 50 possible gives
			// min(50, 120) = 50, and 70 free remains.
			long newValue = Math.Min(unitCapacity, availableCapacity + currentValue);

			unitPanel.SetVirtualMaxValue(newValue);

			// Once free room is zero or negative, later rows keep their current amount and their
			// virtual maximum is pinned to it.
			if (availableCapacity <= 0)
			{
				unitPanel.SetVirtualMaxValue(currentValue);
				unitPanel.SetAmount(currentValue);
			}
			else
			{
				unitPanel.SetAmount(newValue);
				availableCapacity -= newValue - currentValue;
			}

		}

		// Rebalancing happens after every row is set, then the Fill button is rechecked against
		// the new total.
		sliderController.RebalanceSliders();

		UpdateFillButton();
	}

	/// <summary>
	/// Station capacity minus stationed units, e.g. 1000 − 650 = 350; 0 when the destination city
	/// is not among the ally's cities, and negative if the count exceeds the capacity.
	/// </summary>
	private long GetStationedUnitCapacityRemaining(Player allyPlayer)
	{
		long cityUniqueId = MarchValidationUtils.GetDestinationCity(march).city.UniqueIdObject.GetUniqueId();

		List<City> cities = allyPlayer.GetCities();

		foreach (var city in cities)
		{
			if (city.UniqueIdObject.GetUniqueId() == cityUniqueId)
			{
				long stationUnitCount = city._station_unit_count;
				long stationCapacity = city._station_capacity;
				return stationCapacity - stationUnitCount;
			}
		}

		return 0L;
	}

	/// <summary>
	/// The checkbox is unchecked before OnHeroToggle so the toggle reads it as off and clears the
	/// hero.
	/// </summary>
	public void OnClearClick()
	{
		sliderController.Clear();

		// uncheck hero
		heroPanel.SetCheckboxChecked(false);

		OnHeroToggle();
	}

	/// <summary>
	/// Checks run in order: zero load, empty march, unit count over march capacity, then city
	/// stock. Attack intents are resolved from the dropdown before the checks, so the chosen intent
	/// reaches the confirmation panel.
	/// </summary>
	public void OnDeployClick()
	{
		if (GetLoad(march) <= 0)
		{
			noLoadLitePanel.gameObject.SetActive(true);
			return;
		}


		if (!march.HasUnits() && !march.HasHero())
		{
			string title = LanguageContext.GetScriptLanguageEntry("error_text");
			string message = LanguageContext.GetScriptLanguageEntry(MarchNoUnitsAddedMessage);

			NotificationBox.Show(title, message);
			return;
		}

		if (march.Intent == MarchIntent.AttackPlayerCapture || march.Intent == MarchIntent.AttackPlayerDestroy || march.Intent == MarchIntent.AttackPlayerRaid)
		{
			march.Intent = GetAttackMarchIntent();
		}

		// Validate total capacity
		if (!ValidateCapacity())
		{
			string title = LanguageContext.GetScriptLanguageEntry("error_text");
			string message = LanguageContext.GetScriptLanguageEntry(MarchTooManyUnitsAddedMessage);

			NotificationBox.Show(title, message);
			return;

		}

		if (!ValidateUnitsInCity())
		{
			string title = LanguageContext.GetScriptLanguageEntry("error_text");
			string message = LanguageContext.GetScriptLanguageEntry(MarchUnitsNotAvailableMessage);

			NotificationBox.Show(title, message);
			return;
		}

		// Display and configure the confirmation panel
		UIController uiController = UIController.GetUIController();

		if (uiController != null)
		{
			MarchConfirmPanel marchConfirmPanel = uiController.marchUI.marchConfirmPanel;

			if (rally == null)
			{
				marchConfirmPanel.PopulatePanel(march);
			}
			else
			{
				marchConfirmPanel.PopulatePanel(march, rally);
			}

			ActivityManager.NewActivity(marchConfirmPanel);
		}
	}

	/// <summary>
	/// Fails if any march unit's quantity exceeds the staging city's count for that subtype; an
	/// empty march passes.
	/// </summary>
	private bool ValidateUnitsInCity()
	{
		List<Unit> marchUnits = march.units;

		for (int i = 0; i < marchUnits.Count; i++)
		{
			Unit marchUnit = marchUnits[i];
			long unitCountInCity = march.GetStagingCity().GetUnitCountByUnit(marchUnit.Subtype);

			if (unitCountInCity < marchUnit.Quantity)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Compares only against the march's own capacity, not against rally or station room.
	/// </summary>
	private bool ValidateCapacity()
	{
		long capacityLimit = march.GetMarchCapacity();

		long unitCount = march.GetTotalUnitCount();

		return unitCount <= capacityLimit;
	}

	/// <summary>
	/// Dropdown index 0 is raid, 1 destroy and 2 capture; any other value gives destroy.
	/// </summary>
	private MarchIntent GetAttackMarchIntent()
	{
		int selectedValue = marchAttackCustomDropdown.GetValue();

		switch (selectedValue)
		{
			case 0:
				return MarchIntent.AttackPlayerRaid;
			case 1:
				return MarchIntent.AttackPlayerDestroy;
			case 2:
				return MarchIntent.AttackPlayerCapture;
		}

		return MarchIntent.AttackPlayerDestroy;
	}

	/// <summary>
	/// Toggles the boost: an applied item is removed and the slider maximums, troop count and label
	/// are refreshed; otherwise the boost panel is opened for this march.
	/// </summary>
	public void OnBoostsClick()
	{
		if (march.GetAppliedItem() != null)
		{
			march.SetAppliedItem(null);
			sliderController.UpdateMaxValue();
			informationPanel.UpdateTroopCount(march, rally);
			UpdateBoostItem();
		}
		else
		{
			MarchBoostPanel marchBoostPanel = UIController.GetUIController().mainHudPanel.deploymentPanel.marchBoostPanel;
			marchBoostPanel.Init(march, null);
			ActivityManager.Show(marchBoostPanel, true);
		}
	}

	/// <summary>
	/// Does nothing unless a march is set and still staging.
	/// </summary>
	private void UpdateBoostItem()
	{
		if (march != null && march.Stage == MarchStage.Staging)
		{
			if (march.GetAppliedItem() != null)
			{
				boostsButtonText.text = LanguageContext.GetScriptLanguageEntry(ClearBoostMessage);
			}
			else
			{
				boostsButtonText.text = LanguageContext.GetScriptLanguageEntry(AddBoostMessage);
			}

			informationPanel.UpdatePower(march);
		}
	}

	/// <summary>
	/// Rally joins get the rally label; every other intent gets the deploy label.
	/// </summary>
	private void UpdateDeployButtonLabel()
	{
		var label = LanguageContext.GetScriptLanguageEntry(GoToDeployLabel);

		if (march.Intent == MarchIntent.JoinRally)
		{
			label = LanguageContext.GetScriptLanguageEntry(AddToRallyLabel);
		}

		deployButtonLabel.text = label;
	}

	/// <summary>
	/// Active sliders are cleared before the list, so the controller keeps no references to
	/// destroyed rows.
	/// </summary>
	private void ClearList()
	{
		for (int i = 0; i < scrollElements.Count; i++)
		{
			Destroy(scrollElements[i].gameObject);
		}

		sliderController.ClearActiveSliders();

		scrollElements.Clear();
	}

	/// <summary>
	/// Refreshes the boost label, slider maximums, deploy label and attack dropdown each time the
	/// panel is shown.
	/// </summary>
	public void OnEnable()
	{
		UpdateBoostItem();
		sliderController.UpdateMaxValue();
		UpdateDeployButtonLabel();
		UpdateAttackDropDown();
	}

	/// <summary>
	/// Saves the attack option for the next show and removes the no-units placeholder.
	/// </summary>
	public void OnDisable()
	{
		if (marchAttackCustomDropdown != null)
		{
			if (march.Intent == MarchIntent.AttackPlayerDestroy || march.Intent == MarchIntent.AttackPlayerRaid || march.Intent == MarchIntent.AttackPlayerCapture)
			{
				lastAttackOptionSelected = marchAttackCustomDropdown.GetValue();
			}
		}

		if (noUnitsInstance != null)
		{
			Destroy(noUnitsInstance);
		}
	}

	public void OnCloseClick()
	{
		ActivityManager.Close(true);
	}

	public void OnBackClick()
	{
		ActivityManager.Back();
	}

	/// <summary>
	/// Always true for this panel.
	/// </summary>
	public override bool BlockInput()
	{
		return true;
	}
}
