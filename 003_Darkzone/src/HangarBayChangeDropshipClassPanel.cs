/*
 * Shows a carrier's current class beside the other classes it could switch to, and spends or buys
 * a "carrier_change" item to make the switch. Init must set the carrier before the panel is
 * enabled. Init loads the switchable carrier molds and the change item once, builds the stat rows
 * for the current carrier, and then fills the option panels with the other classes, selecting the
 * first one. Each click on an option redraws its stat rows and chooses between the Use button and
 * the Buy-and-Use button. The stored option panel is the target for both actions. OnDisable clears
 * that selection and the spawned rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.UI;
using MeltaTro.Scene;

public class HangarBayChangeDropshipClassPanel : WindowPanel
{

	/// <summary>
	/// The key is looked up at runtime and filled with the one-based level and the translated class
	/// name.
	/// </summary>
	[Translate("Level {0} {1}", false)]
	public static readonly string carrier_change_class_label = "hangar_bay_change_class_label";

	public Image currentDropshipImage;

	public Text currentClassLabelText;
	public Text altClassLabelText;
	
	public GameObject dropshipStatPrefab;
	public GameObject currentDropshipBonusPanel;
	public GameObject alternateDropshipBonusPanel;
	
	public Sprite normalAltCarrierFrame;
	public Sprite selectedAltCarrierFrame;
	
	public Button useButton;

	public GameObject itemsOwnedPanel;
	public Text itemCountText;

	public Button buyAndUseButton;

	public GameObject itemCostPanel;
	public Text itemPremiumCostText;

	public GameObject[] alternateClassPanels;

	/// <summary>
	/// The carrier being changed; it must be set through Init before OnEnable runs.
	/// </summary>
	private Carrier selectedCarrier;
	/// <summary>
	/// Stat rows spawned for the current carrier; Cleanup clears them on disable.
	/// </summary>
	private List<GameObject> selectedCarrierSpawnedObjects;
	/// <summary>
	/// Stat rows spawned for the highlighted alternate class; these are replaced on every
	/// selection.
	/// </summary>
	private List<GameObject> altCarrierSpawnedObjects;

	private List<Carrier> possibleSwitchCarriers; //doesn't include the "generic" carrier type
	private List<Carrier> alternateCarriers;      //all options except your current class
	/// <summary>
	/// The highlighted option; OnUse and OnBuyAndUse read it, and do nothing while it is null.
	/// </summary>
	private HangarClassOptionPanel altCarrierPanel;

	private Item carrierChangeItem; //the item needed to change the type of carrier (all carrier change costs to not differ by class)
	
	public HangarBayChangeDropshipClassPanel()
	{ }

	public void Init(Carrier selectedCarrier)
	{
		// The field is stored first because every step below reads it.
		this.selectedCarrier = selectedCarrier;

		FirstTimeInit();
		PopulateSelectedCarrierDetails();
		SetupAlternateCarriers();
	}

	public void OnEnable()
	{
		if (selectedCarrier == null)
		{
			// OnEnable fails here if the panel is enabled before Init.
			throw new System.NullReferenceException("selectedCarrier has not been set!");
		}

		useButton.onClick.AddListener(OnUse);
		buyAndUseButton.onClick.AddListener(OnBuyAndUse);
	}

	private void FirstTimeInit()
	{
		//create a local list of all possible carriers to switch
		if(possibleSwitchCarriers == null)
		{
			// At most one mold whose subtype is "generic" is removed, since the loop breaks on the
			// first match found from the end.
			List<CarrierMold> molds = MoldManager.Get().GetMolds<CarrierMold>();
			for(int i = molds.Count - 1; i >= 0; i--)
			{
				if (molds[i].subtype.Equals("generic"))
				{
					molds.RemoveAt(i);
					break;
				}
			}

			// Both lists are built only once per panel instance, because the null checks skip them
			// on later Init calls.
			int count = molds.Count;
			possibleSwitchCarriers = new List<Carrier>(count);
			for(int i = 0; i < count; i++)
			{
				possibleSwitchCarriers.Add((Carrier)molds[i]);
			}
		}

		//cache the item used for changing the class of a carrier
		if (carrierChangeItem == null)
		{
			carrierChangeItem = (Item)MoldManager.Get().GetMold<ItemMold>("item", "carrier_change");
		}
	}

	private void PopulateSelectedCarrierDetails()
	{
		//class name and level display
		string pattern = LanguageContext.GetScriptLanguageEntry(HangarBayChangeDropshipClassPanel.carrier_change_class_label);
		// Level is zero-based, so a carrier at Level 0 is labelled "Level 1".
		currentClassLabelText.text = string.Format(pattern, selectedCarrier.Level + 1, LanguageContext.GetServerLanguageEntry(selectedCarrier.Name));

		//stat bonuses from carrier
		CarrierLevel level = (CarrierLevel)selectedCarrier.GetCurrentLevel();
		List<Stat> stats = level.stats;
		if (stats != null)
		{
			if (selectedCarrierSpawnedObjects == null)
			{
				selectedCarrierSpawnedObjects = new List<GameObject>();
			}

			int count = stats.Count;
			for (int i = 0; i < count; i++)
			{
				Stat stat = stats[i];
				GameObject statObject = UnityUtils.Instantiate(dropshipStatPrefab, currentDropshipBonusPanel);
				HangarChangeDropshipStatPanel panel = statObject.GetComponent<HangarChangeDropshipStatPanel>();
				panel.statLabelText.text = LanguageContext.GetServerLanguageEntry(stat.Name);
				// The modifier is a fraction shown as a percentage, so 0.25 shows as "+25%".
				panel.statValueText.text = "+" + (stat.Modifier * 100) + "%";

				selectedCarrierSpawnedObjects.Add(statObject);
			}
		}

		//setup ship image display
		currentDropshipImage.sprite = ResourceManager.GetDropshipSpriteResource(EnumUtils.GetCarrierSpriteName(selectedCarrier.Level, selectedCarrier.Subtype));
	}

	private void SetupAlternateCarriers()
	{
		int altCarrierClassTypeCount = alternateClassPanels.Length;

		//setup the list of alternate carriers to choose from (if necessary)
		if (alternateCarriers == null)
		{
			// This list is rebuilt on every Init, because the excluded class depends on the
			// carrier passed in.
			alternateCarriers = new List<Carrier>(altCarrierClassTypeCount);
		}
		else
		{
			alternateCarriers.Clear();
		}

		int count = possibleSwitchCarriers.Count;
		for (int i = 0; i < count; i++)
		{
			Carrier alternateCarrier = possibleSwitchCarriers[i];
			// Only the carrier's own subtype is skipped, so for example four switchable classes
			// leave three alternatives.
			if (selectedCarrier.Subtype.Equals(alternateCarrier.Subtype))
			{
				continue;
			}
			alternateCarriers.Add(alternateCarrier);
		}

		//setup buttons to change carriers
		for (int i = 0; i < altCarrierClassTypeCount; i++)
		{
			GameObject classOption = alternateClassPanels[i];
			// alternateCarriers is indexed by panel position, so it must hold at least as many
			// entries as there are alternateClassPanels.
			Carrier carrier = alternateCarriers[i];
			HangarClassOptionPanel panel = classOption.GetComponent<HangarClassOptionPanel>();

			// The lambda captures the panel local declared inside the loop, so each button reports
			// its own panel.
			panel.clickableButton.onClick.AddListener(() => {OnCarrierClicked(panel);});
			panel.Carrier = carrier;
			// The alternate's sprite is chosen at the current carrier's level, so it shows what
			// the switched ship would look like.
			panel.dropshipImage.sprite = ResourceManager.GetDropshipSpriteResource(EnumUtils.GetCarrierSpriteName(selectedCarrier.Level, carrier.Subtype));
			
			//select the first one by default
			if (i == 0)
			{
				// The first option is selected through the click handler, which also fills the
				// stat rows, the buttons and the label. Later options only get the normal frame.
				OnCarrierClicked(panel);
			}
			else
			{
				panel.frameImage.sprite = normalAltCarrierFrame;
			}
		}
	}

	private void OnCarrierClicked(HangarClassOptionPanel panel)
	{
		//toggle all classes
		int classCount = alternateClassPanels.Length;
		for (int i = 0; i < classCount; i++)
		{
			GameObject classPanel = alternateClassPanels[i];
			HangarClassOptionPanel opt = classPanel.GetComponent<HangarClassOptionPanel>();
			// Every option except the clicked one is reset, so only one panel keeps the selected
			// frame and lights.
			if (opt != panel)
			{
				opt.frameImage.sprite = normalAltCarrierFrame;
				opt.selectedLightsObject.SetActive(false);
			}
		}

		//toggle selection on clicked one
		panel.frameImage.sprite = selectedAltCarrierFrame;
		panel.selectedLightsObject.SetActive(true);

		//update display
		DisplayAltCarrierDetails(panel);
		DecideButtonDisplay(panel.Carrier);

		//update main label with the alt class name so we know
		string pattern = LanguageContext.GetScriptLanguageEntry(HangarBayChangeDropshipClassPanel.carrier_change_class_label);
		// The label keeps the current carrier's level, because a class change does not change the
		// level.
		altClassLabelText.text = string.Format(pattern, selectedCarrier.Level + 1, LanguageContext.GetServerLanguageEntry(panel.Carrier.Name));
	}

	private void DisplayAltCarrierDetails(HangarClassOptionPanel panel)
	{
		//get rid of any old crap
		UnityUtils.ClearGameObjectList(altCarrierSpawnedObjects);
		altCarrierPanel = panel;

		//display stat bonus at current level
		int level = selectedCarrier.Level;
		// The alternate's stats are read at the same level index as the current carrier, so the
		// two columns can be compared.
		CarrierLevel carrierLevel = (CarrierLevel)panel.Carrier.GetLevelAt(level);

		//stat bonuses from carrier
		List<Stat> stats = carrierLevel.stats;
		if (stats != null)
		{
			if (altCarrierSpawnedObjects == null)
			{
				altCarrierSpawnedObjects = new List<GameObject>();
			}

			int count = stats.Count;
			for (int i = 0; i < count; i++)
			{
				Stat stat = stats[i];
				GameObject statObject = UnityUtils.Instantiate(dropshipStatPrefab, alternateDropshipBonusPanel);
				HangarChangeDropshipStatPanel statPanel = statObject.GetComponent<HangarChangeDropshipStatPanel>();
				statPanel.statLabelText.text = LanguageContext.GetServerLanguageEntry(stat.Name);
				statPanel.statValueText.text = "+" + (stat.Modifier * 100) + "%";

				altCarrierSpawnedObjects.Add(statObject);
			}
		}
	}

	private void DecideButtonDisplay(Carrier targetAltCarrier)
	{
		Player player = Player.GetCurrentPlayer();

		//do they have any available already?
		if (player.Inventory.HasItem("carrier_change"))
		{
			ShowUse(player);
		}
		else
		{
			ShowBuyAndUse();
		}
	}

	private void ShowUse(Player player)
	{
		SetBuyMode(false);

		//set how many they have
		int quantity = player.Inventory.Quantity("carrier_change");
		itemCountText.text = quantity.ToString();
	}

	private void ShowBuyAndUse()
	{
		SetBuyMode(true);

		//set the cost
		List<Cost> costs = carrierChangeItem.GetCosts(0);
		// Only the first cost of cost option 0 is shown. OnBuyAndUse buys with that same index.
		Cost cost = costs[0];
		itemPremiumCostText.text = (cost.Quantity).ToString();
	}

	private void SetBuyMode(bool isBuy)
	{
		// Exactly one of the two button/panel pairs is visible at a time.
		buyAndUseButton.gameObject.SetActive(isBuy);
		itemCostPanel.SetActive(isBuy);

		useButton.gameObject.SetActive(!isBuy);
		itemsOwnedPanel.gameObject.SetActive(!isBuy);
	}

	private void OnUse()
	{
		if (altCarrierPanel == null)
		{
			return;
		}

		// The task changes the selected carrier into the highlighted alternate's class. The screen
		// is left only when it reports success.
		BaseTask task = new CarrierChangeTask(selectedCarrier, altCarrierPanel.Carrier);
		if(!task.Execute())
		{
			LogUtils.LogWarning("Failed to Change Carrier type");
		}
		else
		{
			//exit this screen and shortcut to hangar screen
			ClassChanged();
		}
	}

	private void OnBuyAndUse()
	{
		if (altCarrierPanel == null)
		{
			return;
		}

		//first we have to buy it!
		Player player = Player.GetCurrentPlayer();
		int costIndex = 0;
		List<Cost> costs = carrierChangeItem.GetCosts(costIndex); 

		// GetMissingCost returns the first cost the player cannot cover, or null when all of them
		// are affordable.
		Cost missingCost = costs.GetMissingCost(player);
		if (missingCost != null)
		{
			//can't afford
			string notEnough = LanguageContext.GetScriptLanguageEntry("error_not_enough_currency_named_text");
			string msg = string.Format(notEnough, missingCost.GetTranslatedName());
			NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry("unable_to_buy_text"), 
				msg, 
				NotificationStyle.Attention, 
				NotificationBoxDisplayType.Always, 
				NotificationButtonStyle.DefaultButtonOk);

			SoundManager.instance.PlayErrorSFX();
			return;
		}

		//try to buy
		BaseTask buyTask = new BuyItemTask(carrierChangeItem.Subtype, costIndex);
		if(buyTask.Execute())
		{
			//bought, now use
			OnUse();
			
			SoundManager.instance.PlayBuyPressSFX();
		}
		else
		{
			LogUtils.LogWarning("Failed to buy item: " + carrierChangeItem.Name);
			SoundManager.instance.PlayErrorSFX();
		}
	}

	private void ClassChanged()
	{
		//back to the hangar screen
		ActivityManager.Back();

		PlayerEvents.FireCarrierEvent(new CarrierEventArgs(selectedCarrier, CarrierEventType.ClassChanged));
	}

	public void OnDisable()
	{
		// Cleanup drops the selection and spawned rows before the button listeners are removed.
		// This undoes what OnEnable and Init set up.
		Cleanup();
		useButton.onClick.RemoveListener(OnUse);
		buyAndUseButton.onClick.RemoveListener(OnBuyAndUse);
	}

	private void Cleanup()
	{
		altCarrierPanel = null;
		if (alternateCarriers != null)
		{
			alternateCarriers.Clear();
		}

		UnityUtils.ClearGameObjectList(selectedCarrierSpawnedObjects);
		UnityUtils.ClearGameObjectList(altCarrierSpawnedObjects);
	}

	public void OnBackButtonClick()
	{
		ActivityManager.Back();
	}

	public void OnCloseButtonClick()
	{
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		// Always returns true, so this panel blocks input.
		return true;
	}
}
