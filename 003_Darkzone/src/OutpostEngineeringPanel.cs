/*
 * Shows the player's outpost slots in a window and drives a detail area for whichever slot is
 * selected. The slots are rebuilt from the current player's non-home cities whenever the panel is
 * enabled or a city event arrives. Init fills the slot buttons and a parallel list of outpost
 * structures, then SelectOutpost picks one of three detail panels: buying or deploying a new
 * outpost, unlock requirements, or stats and controls for a built outpost. The selected slot index
 * is shared state read by the click handlers, the demolish countdown coroutine and the refresh
 * methods, so the structure list must stay in slot order. Map navigation subscribes to HUD state
 * changes and unsubscribes on the first callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;
using MeltaTro.UI;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Data.Utils;
using System;

public class OutpostEngineeringPanel : WindowPanel
{
  /// <summary>
  /// Number of slots the panel manages. Loops in Init index outposts up to this count, so the
  /// outposts array needs at least this many entries. It is also the denominator of the constructed
  /// label.
  /// </summary>
  public static int MAX_OUTPOSTS = 3;
  /// <summary>
  /// Slot buttons, one per outpost position. A slot index is a city's position among the player's
  /// non-home cities, and the same index addresses outpostStructures.
  /// </summary>
  public OutpostEngineeringButtonPanel[] outposts;

  public Text outpostsConstructedLabel;
  public Button helpButton;

  //guaranteed to be home city
  public GameObject newOutpostPanel;
  public Button worldMapButton;

  //outpost city
  public GameObject activeOutpostPanel;
  public GameObject unlockOutpostPanel;
  public Text outpostName;
  public Slider outpostHealth;
  public Text outpostLocation;
  public Button levelInfoButton;
  public Text levelLabel;

  public Text troopsStationedValue;
  public Button troopsStationedInfoButton;

  public Button goToButton;

  public Button upgradeButton;
  public Button demolishButton;
  public Slider demolishTimer;
  public Text demolishTimerLabel;
  public GameObject demolishContainer;

  public Text productionLabel;
  public GameObject productionValueContainer;
  public Text productionValue;

  public Text capacityLabel;
  public GameObject capacityValueContainer;
  public Text capacityValue;

  public Text storedLabel;
  public Text storedValue;

  //strategic outpost attributes
  public Text attackLabel;
  public Text attackValue;
  public Text troopLabel;
  public Text troopValue;

  //unlock panel
  public Text engineeringRequirementText;
  public Image researchRequirementIcon;
  public Text researchRequirementText;

  public Sprite constructedBackground;
  public Sprite unconstructedBackground;
  public Sprite harvestingIcon;
  public Sprite defensiveIcon;
  //const

  private const int OUTPOST_1_ENGI_LEVEL = 7;
  private const int OUTPOST_2_ENGI_LEVEL = 11;
  private const int OUTPOST_3_ENGI_LEVEL = 15;

  /// <summary>
  /// Index of the selected slot. It starts at 0 and only SelectOutpost changes it. Every action
  /// button handler reads it, and so does the demolish coroutine, to notice that the selection
  /// moved.
  /// </summary>
  private int storedOutpostIndex;
  /// <summary>
  /// Outpost structures in the order Init filled their slots. CleanUp empties it before each
  /// rebuild because Init only appends. Lookups by storedOutpostIndex assume entry n belongs to
  /// slot n.
  /// </summary>
  private List<Structure> outpostStructures = new List<Structure>();

  public OutpostTroopPanel outpostTroopPanel;
  public OutpostInformationPanel outpostInformationPanel;

  public Button engineerGotoButton;
  public Button researchGotoButton;

  //buy panel fields
  public Button PremiumCurrencyButton;
  public Button AllianceCurrencyButton;
  public Text haveDeployableOutpostsText;
  public Text buyWithText;
  public Text orText;
  public Text PremiumCost;
  public Text AllianceCost;

  /// <summary>
  /// Research needed for the slot last shown in the unlock panel. HandleRequirementsDisplay sets
  /// it, and HandleResearchRequirementsText and GoToResearch read it.
  /// </summary>
  private ResearchType researchType;

  /// <summary>
  /// Handle of the running countdown, kept so a DemolishComplete event can stop it. The coroutine
  /// sets it back to null itself when it exits early.
  /// </summary>
  private Coroutine demolishTimerCoroutine;

  /// <summary>
  /// Unity calls Start only once per component, while OnEnable runs on every activation, so each
  /// listener here is added once even though the panel is enabled repeatedly.
  /// </summary>
  public void Start()
  {
    PremiumCurrencyButton.onClick.AddListener(() =>
    {
      PremiumBuyOnClick();
    });
    AllianceCurrencyButton.onClick.AddListener(() =>
    {
      AllianceBuyOnClick();
    });
    helpButton.onClick.AddListener(() =>
    {
      HelpOnClick();
    });
    worldMapButton.onClick.AddListener(() =>
    {
      WorldMapOnClick();
    });
    troopsStationedInfoButton.onClick.AddListener(() =>
    {
      TroopsStationedInfoOnClick();
    });
    goToButton.onClick.AddListener(() =>
    {
      GoToOnClick();
    });

    //outpost control panel
    upgradeButton.onClick.AddListener(() =>
    {
      UpgradeOnClick();
    });
    demolishButton.onClick.AddListener( () =>
    {
      DemolishOnClick();
    });
    levelInfoButton.onClick.AddListener(() =>
    {
      ExtendedInfoOnClick();
    });

    //unlock panel
    researchGotoButton.onClick.AddListener(() =>
    {
      GoToResearch();
    });

    engineerGotoButton.onClick.AddListener(() =>
    {
      GoToEngineering();
    });
  }
    
  /// <summary>
  /// Rebuilds slot data from the current player's cities. Callers empty outpostStructures first
  /// through CleanUp, because this method only appends to it.
  /// </summary>
  public void Init()
  {
    Player player = Player.GetCurrentPlayer();
    List<City> cities = player.GetCities();
    int outpostOffset = 0;
    for (int i = 0; i < cities.Count; i++)
    {
      City city = cities[i];
      if (city.Subtype.Equals("home"))
      {
        //skip home
        outpostOffset++;
        continue;
      }

      //set each city
      int uiRelativeIndex = i - outpostOffset;

      long troopsTotal = city.GetTotalUnitCount();
      string name = city.GetDisplayName();

      Structure outpostStructure = city.GetOutpostStructure();
      long troopsStationed = outpostStructure.GetTotalUnitCount();
      // Units held in the outpost structure are added to the city's own unit count to give the
      // troop figure stored on the button.
      long troopsTotalIncludingIdle = troopsStationed + troopsTotal;

      // The outpost structure's type decides the slot state and which stats are cached on the
      // button. Strategic outposts get attack and unit capacity; harvest outposts get hourly
      // production and storage limit.
      if (outpostStructure.StructureType == StructureType.StrategicOutpost)
      {
        outpostStructures.Add(outpostStructure);
        outposts[uiRelativeIndex].SetCity(city);
        outposts[uiRelativeIndex].SetState(OutpostEngineeringButtonPanel.OutpostState.strategic);
        StructureLevel level = (StructureLevel)(outpostStructure.GetCurrentLevel());
        long attack = level.GetAttack();
        long capacity = level.UnitCapacity;

        outposts[uiRelativeIndex].SetDataStrategic(name, outpostStructure.GetLevel(), city.X, city.Y, uiRelativeIndex, troopsTotalIncludingIdle, attack, capacity);
      }
      else if (outpostStructure.StructureType == StructureType.HarvestOutpost)
      {
        outpostStructures.Add(outpostStructure);
        outposts[uiRelativeIndex].SetCity(city);
        outposts[uiRelativeIndex].SetState(OutpostEngineeringButtonPanel.OutpostState.harvest);
        StructureLevel level = (StructureLevel)(outpostStructure.GetCurrentLevel());
        List<Currency> generatedResources = level.GeneratedResources;
        // Only the first generated currency and the first generate limit are read. The level's
        // quantity is multiplied by 60 to give the hourly figure stored on the button, so a
        // quantity of 5 becomes 300.
        long productionValue = generatedResources[0].Quantity;
        long productionValueHour = productionValue * 60;
        List<Currency> generateLimits = level.GenerateLimits;
        long storageCapacity = generateLimits[0].Quantity;

        outposts[uiRelativeIndex].SetDataHarvest(name, outpostStructure.GetLevel(), city.X, city.Y, uiRelativeIndex, troopsTotalIncludingIdle, productionValueHour, storageCapacity);
      }
      else
      {
        // A city with neither outpost type gets no slot data and adds nothing to
        // outpostStructures.
        LogUtils.Log("Invalid outpost error!");
      }

      //handle demo timer
      bool isDemolishing = city.IsDemolishing();
      // The button's demolish icon reflects the city's state at Init time. The countdown itself
      // runs only for the selected outpost.
      outposts[uiRelativeIndex].demolishIcon.gameObject.SetActive(isDemolishing);
    }

    //available outposts
    int numberOfOutposts = player.GetNumOutposts();
    // Slots from numberOfOutposts up to the player's outpost maximum become buyable, and the rest
    // up to MAX_OUTPOSTS are locked. With 1 built outpost and a maximum of 2, slot 1 is available,
    // slot 2 is unavailable, and slot 0 keeps the data set in the loop above. If the built count
    // exceeds MAX_OUTPOSTS, no slot state is touched here.
    if (numberOfOutposts <= MAX_OUTPOSTS)
    {
      //build all available outposts
      int availableOutposts = MarchUtils.GetOutpostMaximum(player);
      if (availableOutposts > numberOfOutposts)
      {
        for (int i = numberOfOutposts; i < availableOutposts; i++)
        {
          OutpostEngineeringButtonPanel outpost = outposts[i];
          outpost.SetState(OutpostEngineeringButtonPanel.OutpostState.available);
          outpost.SetData(i);
        }
      }

      //lock everything else
      for (int i = availableOutposts; i < MAX_OUTPOSTS; i++)
      {
        OutpostEngineeringButtonPanel outpost = outposts[i];
        outpost.SetState(OutpostEngineeringButtonPanel.OutpostState.unavailable);
        outpost.SetData(i);
      }
    }

    // The localized prefix is followed by the counts, for example "2 / 3".
    outpostsConstructedLabel.text = LanguageContext.GetScriptLanguageEntry("outposts_constructed_text") + numberOfOutposts + " / " + MAX_OUTPOSTS;

    //select the default
    SelectOutpost(0);
  }

  /// <summary>
  /// Shows either the demolish button or the countdown. The upgrade button appears only when the
  /// city's first structure, taken as the outpost base, is below its max level and not being
  /// demolished. The countdown is started for the current storedOutpostIndex, so it ends on its own
  /// once another slot is selected.
  /// </summary>
  private void HandleDemolishTimer(City outpost)
  {
    bool isDemolishing = outpost.IsDemolishing();
    demolishButton.gameObject.SetActive(!isDemolishing);
    demolishContainer.SetActive(isDemolishing);

    Structure homeBase = outpost.GetStructures()[0];
    if (homeBase.GetLevel() < homeBase.GetMaxLevel())
    {
      upgradeButton.gameObject.SetActive(!isDemolishing);
    }
    else
    {
      //max level
      upgradeButton.gameObject.SetActive(false);
    }

    if (isDemolishing)
    {
      demolishTimerCoroutine = StartCoroutine(RefreshDemolishTimer(outpost, storedOutpostIndex));
    }
  }

  /// <summary>
  /// On DemolishComplete the countdown is stopped before the panel is rebuilt. On
  /// UpdateOutpostPanel the panel is rebuilt and the selection kept. Other event types are ignored.
  /// The cast expects every CityEvent to carry CityEventArgs.
  /// </summary>
  private void OnCityEvent(object sender, EventArgs e)
  {
    CityEventArgs cityArgs = (CityEventArgs)e;
    City updatedCity = cityArgs.City;

    if (cityArgs.EventType == CityEventType.DemolishComplete)
    {
      if (demolishTimerCoroutine != null)
      {
        StopCoroutine(demolishTimerCoroutine);
        demolishTimerCoroutine = null;
      }
      ResetPanel(updatedCity, true);
    }
    else if (cityArgs.EventType == CityEventType.UpdateOutpostPanel)
    {
      ResetPanel(updatedCity, false);
    }
  } 

  /// <summary>
  /// The current city is read before CleanUp and Init because Init reselects slot 0. Afterwards the
  /// same city is reselected by reference, unless it is the one just demolished, in which case slot
  /// 0 stays selected. When GetCity returns null for the previous slot, slot 0 also stays selected.
  /// </summary>
  private void ResetPanel(City city, bool isDemolished)
  {
    //store current city
    City currentCity = outposts[storedOutpostIndex].GetCity();
    CleanUp();
    Init();
    if (currentCity != null)
    {
      //reset back to the current city if it isn't demolished. This will happen for updated outpost panel events such as attack
      if (currentCity != city || !isDemolished)
      {
        SelectOutpostByCity(currentCity);
      }
    }
  }

  /// <summary>
  /// Updates the slider and time label every half second while the city is demolishing. It exits
  /// when the selected slot differs from the one it started for, or when the remaining time reaches
  /// zero, and clears the handle in both cases. Remaining seconds are DemolitionCompleteTime minus
  /// server time: completion at 1000 and server time 940 show 60 seconds.
  /// </summary>
  private IEnumerator RefreshDemolishTimer(City outpost, int originalOutpostIndex)
  {
    while (outpost != null && outpost.IsDemolishing())
    {
      if (originalOutpostIndex != storedOutpostIndex)
      {
        demolishTimerCoroutine = null;
        yield break;
      }
      long timeRemaining = outpost.DemolitionCompleteTime - TimerManager.GetServerTimeSeconds();
      if (timeRemaining <= 0)
      {
        demolishTimerCoroutine = null;
        yield break;
      }

      demolishTimer.value = UnityUtils.UpdateProgressSlider(outpost.DemolitionDuration, timeRemaining);
      demolishTimerLabel.text = TimeUtils.GetTimeDurationText(timeRemaining);

      yield return UnityUtils.WaitHalfSecond;
    }
  }

  /// <summary>
  /// Selects the first slot, in array order, whose city equals the given one. When none matches it
  /// logs and leaves the selection unchanged. The argument must not be null, since Equals is called
  /// on it.
  /// </summary>
  public void SelectOutpostByCity(City city)
  {
    for (int i = 0; i < outposts.Length; i++)
    {
      if (city.Equals(outposts[i].GetCity()))
      {
        SelectOutpost(i);
        return;
      }
    }
    LogUtils.Log("Couldn't find city in outpost array!");
  }

  /// <summary>
  /// Moves the selection highlight, then shows one of three detail panels according to the slot's
  /// state. Built slots, harvest or strategic, also pan the world map to the outpost when the map
  /// controller exists and is active. They then fill the name, coordinates, stats, troop count and
  /// demolish state.
  /// </summary>
  public void SelectOutpost(int selectedOutpostIndex)
  {
    OutpostEngineeringButtonPanel selectedOutpost = outposts[selectedOutpostIndex];
    if (selectedOutpost == null)
    {
      LogUtils.Log("No outpost data");
      return;
    }
      
    //selected the current button
    selectedOutpost.selectionFrame.SetActive(true); 

    //select the new one
    if (storedOutpostIndex != selectedOutpostIndex)
    {
      OutpostEngineeringButtonPanel oldOutpost = outposts[storedOutpostIndex];
      oldOutpost.selectionFrame.SetActive(false);
      oldOutpost.background.transform.localScale = new Vector3(.9f, .9f, .9f);
    }
    // Set before the state branches, because RefreshSelectedOutpost and HandleDemolishTimer read
    // storedOutpostIndex.
    storedOutpostIndex = selectedOutpostIndex;
    //highlight the newly selected button
    selectedOutpost.background.transform.localScale = new Vector3(1f, 1f, 1f);

    if (selectedOutpost.outpostState == OutpostEngineeringButtonPanel.OutpostState.available)
    {
      HandleNewPanelState();
      activeOutpostPanel.SetActive(false);
      unlockOutpostPanel.SetActive(false);
      newOutpostPanel.SetActive(true);
    }
    else if (selectedOutpost.outpostState == OutpostEngineeringButtonPanel.OutpostState.unavailable)
    {
      HandleRequirements(selectedOutpostIndex);

      activeOutpostPanel.SetActive(false);
      unlockOutpostPanel.SetActive(true);
      newOutpostPanel.SetActive(false);
    }
    else
    {
      //panels
      activeOutpostPanel.SetActive(true);
      unlockOutpostPanel.SetActive(false);
      newOutpostPanel.SetActive(false);

      WorldMapController worldMapController = WorldSelectionController.GetSelectionController().controller;
      if (worldMapController != null && worldMapController.isActiveAndEnabled)
      {
        City outpostCity = selectedOutpost.GetCity();
        worldMapController.ZoomToLocation(outpostCity.GetX(), outpostCity.GetY());
      }
      outpostName.text = LanguageContext.GetScriptLanguageEntry("outpost_text") + " " + selectedOutpost.GetName(); 
      outpostLocation.text = "[" + selectedOutpost.GetX() + "," + selectedOutpost.GetY() + "]";
      RefreshSelectedOutpost(selectedOutpost);
      //troops stationed
      troopsStationedValue.text = TextUtils.DisplayShortenedValue(selectedOutpost.GetCurrentUnitCount());

      HandleDemolishTimer(selectedOutpost.GetCity());
    }
  }

  /// <summary>
  /// Rebuilds the whole panel while keeping the selected city, then refreshes its stats again if
  /// the selected slot holds a built outpost. Available and locked slots have no stats to refresh.
  /// </summary>
  public void RefreshSelectedOutpost()
  {
    ResetPanel(null, false);

    OutpostEngineeringButtonPanel selectedOutpost = outposts[storedOutpostIndex];
    if (selectedOutpost == null)
    {
      LogUtils.Log("No outpost data");
      return;
    }
    if (selectedOutpost.outpostState == OutpostEngineeringButtonPanel.OutpostState.available || selectedOutpost.outpostState == OutpostEngineeringButtonPanel.OutpostState.unavailable)
    {
      return;
    }
    RefreshSelectedOutpost(selectedOutpost);
  }

  /// <summary>
  /// Fills the health bar, level line and type-specific stat rows from the structure at
  /// storedOutpostIndex. Health is display health over max health, so 750 of 1000 gives a slider
  /// value of 0.75.
  /// </summary>
  private void RefreshSelectedOutpost(OutpostEngineeringButtonPanel outpostPanel)
  {
    Structure outpostStructure = outpostStructures[storedOutpostIndex];
    float healthPercentage = ((float)outpostStructure.City.GetDisplayHealth()) / (outpostStructure.City.MaxHealth);
    outpostHealth.value = healthPercentage;
    levelLabel.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + outpostPanel.GetLevel() + " / " + outpostStructure.GetMaxLevel() + " " + outpostPanel.GetOutpostType();

    if (outpostPanel.outpostState == OutpostEngineeringButtonPanel.OutpostState.harvest)
    {
      EnableStrategicFields(false);
      EnableHarvestFields(true);

      long storageCapacity = outpostPanel.GetStorageCapacity();
      long productionValuePerHour = outpostPanel.GetProductionValue();
      // Each bonus is computed from the base hourly production, not compounded. With a base of
      // 300, a boost modifier of 0.1 and a research modifier of 0.05, the bonus is 30 + 15 = 45
      // and the total is 345. The value turns green only when the summed bonus is positive.
      long bonusIncome = GetBoostBonus(productionValuePerHour) + GetVipBonus(productionValuePerHour) + GetHeroBonus(productionValuePerHour) + GetResearchBonus(productionValuePerHour);
      long totalProductionValue = bonusIncome + outpostPanel.GetProductionValue();
      productionValue.text = CostUtils.LargeValueFormat(totalProductionValue);
      productionValue.color = bonusIncome <= 0 ? TextUtils.highlightedColor : TextUtils.greenColor;

      capacityValue.text = CostUtils.LargeValueFormat(storageCapacity);
      List<Currency> currencies = outpostStructure.CurrencySet.GetCurrencies();
      // The stored amount is 0 when the structure holds no currency. Otherwise only its first
      // currency is read.
      long storedValuePromo = 0;
      if (currencies.Count != 0)
      {
        Currency currency = currencies[0];
        storedValuePromo = currency.Quantity;
      }

      // Ratio of stored amount to capacity before percentage formatting: 250 of 1000 gives 0.25.
      float storedAmount = (float)storedValuePromo / storageCapacity;
      storedValue.text = CostUtils.DisplayDoublePercentageFloor1DP(storedAmount);
    }
    else
    {
      EnableHarvestFields(false);
      EnableStrategicFields(true);

      Player player = Player.GetCurrentPlayer();
      // The troop limit is asked of the structure for the current player, while the attack value
      // is the one Init cached on the button.
      long troopStationedLimit = outpostStructure.GetUnitCapacity(player);

      long attackValueLabel = outpostPanel.GetAttackValue();

      attackValue.text = CostUtils.LargeValueFormat(attackValueLabel);
      troopValue.text = CostUtils.LargeValueFormat(troopStationedLimit);
    }
  }

  /// <summary>
  /// Adds the same four Neutronium bonuses as the separate bonus methods. Research and hero amounts
  /// are floored products of their modifiers, and boost and VIP amounts come from CostUtils.
  /// </summary>
  private long GetBonusProductionValue(long productionValuePerHour)
  {
    //currencies
    CurrencyType currencyType = CurrencyType.Neutronium;
    double research = CostUtils.GetResearchModifierValue(currencyType);
    double hero = CostUtils.GetHeroSkillModifierValue(currencyType);
    long researchBonus = (long)Math.Floor(research * productionValuePerHour);
    long heroSkillBonus = (long)Math.Floor(hero * productionValuePerHour);
    long boostBonus = CostUtils.GetBoostBonus(currencyType, productionValuePerHour);
    long vipBonus = CostUtils.GetVipBonus(currencyType, productionValuePerHour);
    return researchBonus + heroSkillBonus + boostBonus + vipBonus;
  }

  /// <summary>
  /// Shows or hides the attack and troop rows. RefreshSelectedOutpost pairs it with
  /// EnableHarvestFields so only one set of rows is visible.
  /// </summary>
  private void EnableStrategicFields(bool enabled)
  {
    attackLabel.gameObject.SetActive(enabled);
    attackValue.gameObject.SetActive(enabled);
    troopLabel.gameObject.SetActive(enabled);
    troopValue.gameObject.SetActive(enabled);
  }
    
  private void EnableHarvestFields(bool enabled)
  {
    productionLabel.gameObject.SetActive(enabled);
    productionValueContainer.gameObject.SetActive(enabled);
    capacityLabel.gameObject.SetActive(enabled);
    capacityValueContainer.gameObject.SetActive(enabled);
    storedLabel.gameObject.SetActive(enabled);
    storedValue.gameObject.SetActive(enabled);
  }

  /// <summary>
  /// Fills the new-outpost panel from the player's mobile outpost vehicle item. With no item entry,
  /// both buy options are shown with their costs, and each button the player can't afford is
  /// disabled. With an entry, its quantity is shown and the buy options are hidden.
  /// </summary>
  private void HandleNewPanelState()
  {
    Player p = Player.GetCurrentPlayer();
    Item item = p.Inventory.Get(March.MobileOutpostVehicleItem);
    if (item == null)
    {
      //don't have any
      haveDeployableOutpostsText.color = TextUtils.problemColor;
      haveDeployableOutpostsText.text = LanguageContext.GetScriptLanguageEntry("have_text") + "0";

      buyWithText.gameObject.SetActive(true);
      orText.gameObject.SetActive(true);
      PremiumCurrencyButton.gameObject.SetActive(true);
      AllianceCurrencyButton.gameObject.SetActive(true);

      PremiumCost.text = TextUtils.DisplayShortenedValue(BuildOutpostPanel.GetCost(Currency.PremiumCurrency));
      AllianceCost.text = TextUtils.DisplayShortenedValue(BuildOutpostPanel.GetCost(CurrencyType.Alliance));

      long premiumCost = BuildOutpostPanel.GetCost(Currency.PremiumCurrency);
      if (!p.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency), premiumCost))
      {
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, PremiumCurrencyButton);
      }
      else
      {
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, PremiumCurrencyButton);
      }

      long allianceCost = BuildOutpostPanel.GetCost(CurrencyType.Alliance);
      if (!p.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(CurrencyType.Alliance), allianceCost))
      {
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, AllianceCurrencyButton);
      }
      else
      {
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, AllianceCurrencyButton);
      }
    }
    else
    {
      //have at least 1
      haveDeployableOutpostsText.color = TextUtils.mainColor;
      haveDeployableOutpostsText.text = LanguageContext.GetScriptLanguageEntry("have_text") + item.Quantity;

      buyWithText.gameObject.SetActive(false);
      orText.gameObject.SetActive(false);
      PremiumCurrencyButton.gameObject.SetActive(false);
      AllianceCurrencyButton.gameObject.SetActive(false);
    }
  }

  private void PremiumBuyOnClick()
  {
    BuyWith(Currency.PremiumCurrency);
  }
  private void AllianceBuyOnClick()
  {
    BuyWith(CurrencyType.Alliance);
  }
  /// <summary>
  /// Checks funds again at click time and shows an insufficient-funds notice when the cost can't be
  /// subtracted. When the purchase task's Execute returns true, the new-outpost panel is redrawn so
  /// the item count replaces the buy options. When it returns false, nothing on the panel changes.
  /// </summary>
  private void BuyWith(CurrencyType currencyType)
  {
    Player p = Player.GetCurrentPlayer();
    string currencyString = EnumUtils.GetCurrencyKey(currencyType);
    long cost = BuildOutpostPanel.GetCost(currencyType);
    if (!p.CurrencySet.CanSubtract(currencyString, cost))
    {
      NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("insufficient_funds"), LanguageContext.GetScriptLanguageEntry("insufficient_shards_verbose_text"), NotificationStyle.Attention, NotificationBoxDisplayType.SmallDoubleButtonTitle, NotificationButtonStyle.DefaultButtonOk);
    }
    else
    {
      //start task
      string mold = March.MobileOutpostVehicleItem;
      // The cost index picks which of the item's prices is paid for this currency.
      int costIndex = BuildOutpostPanel.GetCostIndex(currencyType);
      BuyItemTask task = new BuyItemTask(mold, costIndex);
      if (task.Execute())
      {
        //successfully bought
        HandleNewPanelState();
      }
    }
  }

  /// <summary>
  /// Maps slots 0, 1 and 2 to their engineering level and unlock research. Any other index leaves
  /// the unlock panel as it was.
  /// </summary>
  private void HandleRequirements(int selectedOutpostIndex )
  {
    if (selectedOutpostIndex == 0)
    {
      HandleRequirementsDisplay(OUTPOST_1_ENGI_LEVEL, ResearchType.operations_unlock_outpost_depot_1);
    }
    else if (selectedOutpostIndex == 1)
    {
      HandleRequirementsDisplay(OUTPOST_2_ENGI_LEVEL, ResearchType.operations_unlock_outpost_depot_2);
    }
    else if (selectedOutpostIndex == 2)
    {
      HandleRequirementsDisplay(OUTPOST_3_ENGI_LEVEL, ResearchType.operations_unlock_outpost_depot_3);
    }
  }

  /// <summary>
  /// Writes the engineering requirement, records the research type, then colours both requirements.
  /// It returns early, leaving the panel unchanged, when there is no player, home city or
  /// engineering structure.
  /// </summary>
  private void HandleRequirementsDisplay(int outpostEngineerLevel, ResearchType researchType)
  {
    //engineering
    Player player = Player.GetCurrentPlayer();
    if (player == null)
    {
      return;
    }

    City city = player.GetHome();
    if (city == null)
    {
      return;
    }

    Structure structure = city.GetStructureByBuildingType(StructureType.Engineering);
    if (structure == null)
    {
      return;
    }

    engineeringRequirementText.text = LanguageContext.GetServerLanguageEntry(structure.Name) + " " + LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + outpostEngineerLevel;

    this.researchType = researchType;

    int currentLevel = structure.GetLevel();
    // Since && binds before ||, the requirement is unmet when engineering is below the level, or
    // exactly at it while upgrading. With a requirement of 11, level 11 while upgrading shows red
    // with the go-to button enabled, and level 12 shows the normal colour with the button
    // disabled.
    if (currentLevel < outpostEngineerLevel || currentLevel == outpostEngineerLevel && structure.IsUpgrading())
    {
      engineeringRequirementText.color = TextUtils.problemColor;
      engineerGotoButton.interactable = true;
    }
    else
    {
      engineeringRequirementText.color = TextUtils.mainColor;
      engineerGotoButton.interactable = false;
    }

    //research
    HandleResearchRequirementsText(player);
    researchRequirementIcon.sprite = SpriteUtils.GetSprite(researchType);
  }

  /// <summary>
  /// Starts red, then looks for the player's research with the required subtype. If that research
  /// is upgrading, the text stays red and the go-to button is enabled; otherwise the text turns
  /// normal and the button is disabled. If no research matches, the text stays red and the button
  /// keeps its earlier interactable state.
  /// </summary>
  private void HandleResearchRequirementsText(Player player)
  {
    string subtype = EnumUtils.GetResearchSubtype(researchType);
    ResearchMold researchMold = MoldManager.Get().GetMold<ResearchMold>(subtype);

    researchRequirementText.text = LanguageContext.GetServerLanguageEntry(researchMold.name);

    List<Research> playerResearch = player.GetResearch();
    researchRequirementText.color = TextUtils.problemColor;
    for (int index = 0; index < playerResearch.Count; index++)
    {
      if (playerResearch[index].Subtype.Equals(subtype))
      {
        if (playerResearch[index].IsUpgrading())
        {
          researchGotoButton.interactable = true;
        }
        else
        {
          researchRequirementText.color = TextUtils.mainColor;
          researchGotoButton.interactable = false;
        }
        break;
      }
    }
  }

  /// <summary>
  /// Opens the upgrade confirmation for the first engineering structure in the home city. The
  /// building controller is attached to the shared confirm panel before InitUpgrade and Show.
  /// </summary>
  private void GoToEngineering()
  { 
    City homeBase = Player.GetCurrentHome();
    List<Structure> engineering = homeBase.GetStructureListByBuildingType(StructureType.Engineering);
    Structure structure = engineering[0];
    if (structure == null)
    {
      NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("missing_structure_text"), LanguageContext.GetScriptLanguageEntry("error_missing_structure_text"));
      return;
    }
    UIController ui = UIController.GetUIController();
    BaseConfirmPanel panel = ui.baseConfirmPanel;
    BuildConfirmController controller = ui.buildConfirmController;
    panel.Controller = controller;

    SlotController slotController = SlotController.GetSlotController();
    SlotInstance slot = slotController.Get(structure);

    controller.InitUpgrade(homeBase, structure, slot);

    ActivityManager.Show(panel);
  }

  /// <summary>
  /// If any research is in progress, that research is shown for upgrading. Otherwise the stored
  /// researchType is offered to learn at level 1.
  /// </summary>
  private void GoToResearch()
  {
    UIController ui = UIController.GetUIController();
    BaseConfirmPanel panel = ui.baseConfirmPanel;
    ResearchConfirmController controller = ui.researchConfirmController;
    panel.Controller = controller;

    if (ResearchUtils.IsPlayerResearching())
    {
      Research playerResearch = ResearchUtils.GetCurrentResearch();
      controller.InitUpgradeResearch(Player.GetCurrentHome(), playerResearch, PlayerDisplayStatsType.empty);
    }
    else
    {
      controller.InitLearnResearch(Player.GetCurrentHome(), researchType, 1, PlayerDisplayStatsType.empty);
    }

    ActivityManager.Show(panel);
  }

  private void HelpOnClick()
  {
    ActivityManager.Show(outpostInformationPanel, PanelType.Extended);
  }
    
  /// <summary>
  /// Closes the current activity and pans to the home city. If the HUD isn't already in the world
  /// state, it switches and waits for OnStateChanged; the handler removes itself on its first call,
  /// so each click zooms once.
  /// </summary>
  private void WorldMapOnClick()
  {
    ActivityManager.Close();

    HudStateManager hudStateManager = HudStateManager.Get();
    if (hudStateManager != null)
    {
      if (hudStateManager.State == HudState.World)
      {
        OnWorldMapTransitionBase(HudState.World);     
      }
      else
      {
        hudStateManager.ShowWorld(false);
        hudStateManager.OnStateChanged += OnWorldMapTransitionBase;
      }
    }
  }

  /// <summary>
  /// Runs either directly or as a one-shot state-change handler. Unsubscribing first keeps later
  /// HUD changes from zooming again. No zoom happens when there is no home city.
  /// </summary>
  private void OnWorldMapTransitionBase(HudState state)
  {
    HudStateManager hudStateManager = HudStateManager.Get();
    if (hudStateManager == null)
    {
      return;
    }
    hudStateManager.OnStateChanged -= OnWorldMapTransitionBase;

    WorldMapController worldMapController = WorldSelectionController.GetSelectionController().controller;

    City city = Player.GetCurrentHome();
    if (city != null)
    {
      worldMapController.ZoomToLocation(city.GetX(), city.GetY());
    }
  }

  /// <summary>
  /// Uses the same one-shot pattern through the main HUD's state manager. It zooms to the selected
  /// slot's coordinates, then closes the activity.
  /// </summary>
  private void OnWorldMapTransitionOutposts(HudState state)
  {
    MainHUDPanel mainHudController = UIController.GetUIController().mainHudPanel;
    HudStateManager hudStateManager = mainHudController.hudStateManager;
    if (hudStateManager == null)
    {
      return;
    }
    hudStateManager.OnStateChanged -= OnWorldMapTransitionOutposts;
    
    WorldMapController worldMapController = WorldSelectionController.GetSelectionController().controller;
    worldMapController.ZoomToLocation(outposts[storedOutpostIndex].GetX(), outposts[storedOutpostIndex].GetY());

    ActivityManager.Close(false);
  }

  /// <summary>
  /// This button sits in the active-outpost panel, which SelectOutpost shows only for built slots,
  /// so the index has a matching structure.
  /// </summary>
  private void TroopsStationedInfoOnClick()
  {
    outpostTroopPanel.setOutpost(outpostStructures[storedOutpostIndex]);
    ActivityManager.Show(outpostTroopPanel, PanelType.Extended);
  }

  /// <summary>
  /// In world view it zooms at once. Otherwise it toggles the HUD state and waits for the change
  /// before zooming.
  /// </summary>
  private void GoToOnClick()
  {  
    MainHUDPanel mainHudController = UIController.GetUIController().mainHudPanel;

    HudStateManager hudStateManager = mainHudController.hudStateManager;
    if (hudStateManager != null)
    {
      if (hudStateManager.State == HudState.World)
      {
        OnWorldMapTransitionOutposts(HudState.World);
      }
      else
      {
        hudStateManager.Toggle();
        hudStateManager.OnStateChanged += OnWorldMapTransitionOutposts;
      }
    }
  }

  /// <summary>
  /// Opens the upgrade panel for the selected outpost structure. Nothing opens when the UI
  /// controller is missing or the structure is null.
  /// </summary>
  private void UpgradeOnClick()
  {
    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }
    Structure structure = outpostStructures[storedOutpostIndex];
    if (structure == null)
    {
      LogUtils.LogError("Structure was null when upgrading an outpost");
      return;
    }

    UpgradeOutpost upgradeOutpost = uiController.mainHudPanel.upgradeOutpostPanel;
    upgradeOutpost.SetOutpost(structure);

    ActivityManager.Show(upgradeOutpost, PanelType.Extended);
  }

  /// <summary>
  /// Works the same way for demolition, passing the city's display name along with the structure.
  /// </summary>
  private void DemolishOnClick()
  {
    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }
    Structure structure = outpostStructures[storedOutpostIndex];
    if (structure == null)
    {
      LogUtils.LogError("Structure was null when demolishing an outpost");
      return;
    }

    DemolishOutpostPanel demolishOutpostPanel = uiController.mainHudPanel.demolishOutpostPanel;
    demolishOutpostPanel.setOutpostAndName(structure, structure.City.GetDisplayName());
        
    ActivityManager.Show(demolishOutpostPanel, PanelType.Extended);
  }

  /// <summary>
  /// Only strategic and harvest subtypes open an extended info panel, looked up by structure type.
  /// Any other subtype is logged.
  /// </summary>
  private void ExtendedInfoOnClick()
  {
    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }

    Structure currentStructure = outpostStructures[storedOutpostIndex];
    if (currentStructure.Subtype.Equals("outpost_strategic") || currentStructure.Subtype.Equals("outpost_harvest"))
    { 
      GameObject extendedInformation = uiController.extendedInfoContainer.GetExtendedInfoPanel(currentStructure.StructureType);
      ExtendedInfoPanelStructure extendedInfoPanelStructure = extendedInformation.GetComponent<ExtendedInfoPanelStructure>();
      extendedInfoPanelStructure.PopulateInfoPanel(currentStructure, currentStructure.GetMold());
      ActivityManager.Show(extendedInfoPanelStructure, PanelType.Extended);
    }
    else
    {
      LogUtils.Log("Error invalid info click!");
    }
  }

  /// <summary>
  /// Empties outpostStructures so the next Init rebuilds it from scratch.
  /// </summary>
  private void CleanUp()
  {
    //clear data
    outpostStructures.Clear();
  }

  /// <summary>
  /// Each activation rebuilds the panel and subscribes to city events. OnDisable undoes both, so
  /// only an enabled panel reacts to events.
  /// </summary>
  void OnEnable()
  {
    Init();

    //cache player city data for updates
    PlayerEvents playerEvents = PlayerEvents.Get();
    if (playerEvents != null)
    {
      playerEvents.CityEvent += OnCityEvent;
    }
  }

  void OnDisable()
  {
    CleanUp();
    PlayerEvents playerEvents = PlayerEvents.Get();
    if (playerEvents != null)
    {
      playerEvents.CityEvent -= OnCityEvent;
    }
  }

  /// <summary>
  /// Returns true on every call.
  /// </summary>
  public override bool BlockInput()
  {
    return true;
  }

  /// <summary>
  /// Finds player buffs whose subtype is the Neutronium modifier stat and returns floor(modifier ×
  /// base income). With several matches the last one wins rather than adding up. A modifier of 0.1
  /// on a base of 300 gives 30, and no player gives 0.
  /// </summary>
  private long GetBoostBonus(long baseIncome)
  {
    Player player = Player.GetCurrentPlayer();
    if (player == null)
    {
      return 0;
    }

    string currencyStat = CostUtils.GetCurrencyModifierStat(CurrencyType.Neutronium);

    //boosts
    List<Buff> buffs = player.BuffManager.GetBuffs();
    long boostBonus = 0;
    for (int index = 0; index < buffs.Count; index++)
    {
      if (buffs[index].Subtype.Equals(currencyStat))
      {
        boostBonus = (long)Math.Floor((buffs[index].Modifier * baseIncome));
      }
    }

    return boostBonus;
  }

  //vip
  private long GetVipBonus(long baseIncome)
  {
    // Reads the stats of the VIP level entry at index GetVipLevel and applies the matching
    // Neutronium modifier the same way, with the last match winning. The list must have an entry
    // at that index.
    Player player = Player.GetCurrentPlayer();
    if (player == null)
    {
      return 0;
    }

    string currencyStat = CostUtils.GetCurrencyModifierStat(CurrencyType.Neutronium);

    //vip
    int vipLevel = player.GetVipLevel();
    IList<VipLevel> vipLevels = player.GetVipLevels();
    List<Stat> stats = vipLevels[vipLevel].GetStats();
    long vipBonus = 0;
    for (int index = 0; index < stats.Count; index++)
    {
      if (stats[index].Subtype.Equals(currencyStat))
      {
        vipBonus = (long)Math.Floor((stats[index].Modifier * baseIncome));
      }
    }

    return vipBonus;
  }
    
  //heroes
  private long GetHeroBonus(long baseIncome)
  {
    // Floors the hero modifier times base income: 0.05 × 301 = 15.05 gives 15.
    double hero =  CostUtils.GetHeroSkillModifierValue(CurrencyType.Neutronium);
    long heroBonus = (long)Math.Floor(hero * baseIncome);
    return heroBonus;
  }

  //research
  private long GetResearchBonus(long baseIncome)
  {
    // Floors the research modifier times base income the same way, so a modifier of 0 gives 0.
    double research = CostUtils.GetResearchModifierValue(CurrencyType.Neutronium);
    long researchBonus = (long)Math.Floor(research * baseIncome);
    return researchBonus;
  }

  /// <summary>
  /// Returns the main currency HUD and premium currency HUD game objects from the main HUD panel.
  /// </summary>
  public override GameObject[] GetMainHudBGOverlapObjects()
  {
    MainHUDPanel mainHUDPanel = UIController.GetUIController().mainHudPanel;
    List<GameObject> objects = new List<GameObject>();
    objects.Add(mainHUDPanel.GetCurrentHUD().mainCurrencyHUDPanel.gameObject);
    objects.Add(mainHUDPanel.premiumCurrencyHUDPanel.gameObject);
    return objects.ToArray();
  }
}
