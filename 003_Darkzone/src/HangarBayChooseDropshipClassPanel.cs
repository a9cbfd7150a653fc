/*
 * Lets the player pick a specialised class for a carrier's next level and runs the upgrade either
 * normally or by paying premium currency. Init must set the carrier before the panel is enabled.
 * Init wires one button per class type and selects the first. Each selection loads that class's
 * carrier mold, lists the positive currency costs of its next level, and switches between the
 * Upgrade and Buy-and-Upgrade buttons. Both buttons run the same upgrade task, with the instant
 * flag set only on the buy path. OnDisable clears the spawned cost rows and removes the listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;

public class HangarBayChooseDropshipClassPanel : WindowPanel
{

	public Image currentCarrier;
	public Text currentName;
	public Text currentDescription;
	public Transform currencyRequirementPanel;
	public GameObject currencyCostComponent;
	public Button upgradeButton;
	public Button buyAndUpgradeButton;
	public Text buyAndUpgradePremiumCostText;
	public GameObject[] carrierTypes;

	/// <summary>
	/// This is the index into carrierTypes of the highlighted class; GetTargetCarrier resolves the
	/// upgrade target from it.
	/// </summary>
	public int selectedTypeIndex = 0;

	private Carrier carrier;
	private Carrier targetCarrier;

	/// <summary>
	/// These are the currency requirement rows for the current selection, cleared before each
	/// redraw.
	/// </summary>
	private List<GameObject> spawnedObjects = new List<GameObject>();

	public HangarBayChooseDropshipClassPanel()
	{ }

	public void OnEnable()
	{
		if (carrier == null)
		{
			// OnEnable fails here unless Init has already set the carrier.
			throw new System.NullReferenceException("carrier has not been set!");
		}

		upgradeButton.onClick.AddListener(OnUpgradeClick);
		buyAndUpgradeButton.onClick.AddListener(OnBuyAndUpgradeClick);
	}

	public void Init(Carrier carrier)
	{
		this.carrier = carrier;
		selectedTypeIndex = 0;

		//clear any objects from the previous panel
		UnityUtils.ClearGameObjectList(spawnedObjects);

		//toggle selection
		for (int i = 0; i < carrierTypes.Length; i++)
		{
			ComponentPanelCarrierSpecialisationButton button = carrierTypes[i].GetComponent<ComponentPanelCarrierSpecialisationButton>();
			// Passing 0 as the selected index activates the first class button and builds its
			// display.
			ToggleSelection(button, i, 0);

			// The loop variable is copied because a C# for-loop variable is shared by all lambdas;
			// without the copy every button would report the final value of i.
			int index = i;
			button.clickableArea.onClick.AddListener(() => { UpdateSelection(index); });
		}
	}

	private void UpdateSelection(int selectedIndex)
	{   
		//cleanup objects from the previous selection
		UnityUtils.ClearGameObjectList(spawnedObjects);

		//toggle selection
		for (int i = 0; i < carrierTypes.Length; i++)
		{
			ComponentPanelCarrierSpecialisationButton button = carrierTypes[i].GetComponent<ComponentPanelCarrierSpecialisationButton>();
			ToggleSelection(button, i, selectedIndex);
		}
	}

	private void ToggleSelection(ComponentPanelCarrierSpecialisationButton carrierButton, int index, int selectedIndex)
	{
		if (index == selectedIndex)
		{
			carrierButton.BecomeActive();
			// Only the matching index updates selectedTypeIndex and builds the display; all other
			// buttons just go inactive.
			selectedTypeIndex = index;
			HandleSelectedDisplay(carrierButton);
		}
		else
		{
			carrierButton.BecomeInactive();
		}
	}

	private void HandleSelectedDisplay(ComponentPanelCarrierSpecialisationButton carrierButton)
	{
		//Check what the selected carrier is and load the generic carrier 
		string subType = EnumUtils.GetCarrierSubtype(carrierButton.type);
		targetCarrier = (Carrier)MoldManager.Get().GetMold<CarrierMold>("carrier", subType);
		currentDescription.text = GameScene.GetDropshipDescription(carrierButton.type);
		currentName.text = LanguageContext.GetServerLanguageEntry(targetCarrier.Name);
		currentCarrier.sprite = carrierButton.icon.sprite;

		//add an entry for each requirement
		CarrierLevel nextLevel = (CarrierLevel)targetCarrier.GetLevelAt(carrier.Level + 1);
		if (nextLevel.costs != null)
		{
			int count = nextLevel.costs.Count;
			for (int i = 0; i < count; i++)
			{
				Cost cost = nextLevel.costs[i];
				// A row is added only for a "currency" cost with a positive quantity; other cost
				// types and zero amounts are skipped.
				if (!(cost.Subtype.Equals("currency") && cost.Quantity > 0))
				{
					continue;
				}

				GameObject currencyRequirementObject = UnityUtils.InstantiateFromPrefab(currencyCostComponent, currencyRequirementPanel);
				spawnedObjects.Add(currencyRequirementObject);
				CurrencyRequirementPanel currencyRequirement = currencyRequirementObject.GetComponent<CurrencyRequirementPanel>();
				currencyRequirement.SetCost(cost);
			}
		}
		DecideButtonDisplay(nextLevel);
	}

	private void DecideButtonDisplay(CarrierLevel nextLevel)
	{
		Player player = Player.GetCurrentPlayer();

		//validate costs
		List<Cost> costs = nextLevel.costs;
		// Passing false and 1 matches the costs check in CanUpgrade.
		if (UpgradeUtils.ValidateCosts(player, costs, false, 1)) //one-time upgrade, cost will never need to scale if something goes bust
		{
			ShowUse(player, nextLevel);
		}
		else
		{
			ShowBuyAndUse(player, nextLevel);
		}
	}

	private void ShowUse(Player player, CarrierLevel nextLevel)
	{
		ToggleDisplay(false);

		//check actual requirements
		bool canUpgrade = CanUpgrade(nextLevel);
		upgradeButton.interactable = canUpgrade;
	}

	private void ShowBuyAndUse(Player player, CarrierLevel nextLevel)
	{
		ToggleDisplay(true);

		//get premium cost
		long cost = UpgradeUtils.GetPremiumCurrencyUpgrade(nextLevel);
		// The premium price is shown in shortened form.
		buyAndUpgradePremiumCostText.text = TextUtils.DisplayShortenedValue(cost);

		//check actual requirements
		bool canUpgrade = CanUpgrade(nextLevel);
		buyAndUpgradeButton.interactable = canUpgrade;
	}

	public void ToggleDisplay(bool isBuy)
	{
		upgradeButton.gameObject.SetActive(!isBuy);
		buyAndUpgradeButton.gameObject.SetActive(isBuy);
	}

	private bool CanUpgrade(CarrierLevel nextLevel)
	{
		Player player = Player.GetCurrentPlayer();
		City city = player.GetHome();
		List<Requirement> requirements = nextLevel.requirements;

		//validate reqs		
		if (!UnitUtils.ValidateRequirements(player, city, requirements))
		{
			return false;
		}

		//have to also check if they can afford them
		if (!UpgradeUtils.ValidateCosts(player, nextLevel.costs, false, 1)) //one-time upgrade, cost will never need to scale if something goes bust
		{
			//check if they can actually do it later	
			long cost = UpgradeUtils.GetPremiumCurrencyUpgrade(nextLevel);
			// If the normal costs are not met, the upgrade is still allowed when the player can
			// pay the premium-currency price instead.
			if (!player.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency), cost))
			{
				return false;
			}
		}

		return true;
	}

	private void OnUpgradeClick()
	{
		DoUpgradeTask(false);
	}

	private void OnBuyAndUpgradeClick()
	{
		DoUpgradeTask(true);
	}

	private Carrier GetTargetCarrier()
	{
		ComponentPanelCarrierSpecialisationButton carrierButton = carrierTypes[selectedTypeIndex].GetComponent<ComponentPanelCarrierSpecialisationButton>();
		string subType = EnumUtils.GetCarrierSubtype(carrierButton.type);
		return (Carrier)MoldManager.Get().GetMold<CarrierMold>("carrier", subType);
	}

	private void DoUpgradeTask(bool isInstant)
	{
		Carrier targetCarrier = GetTargetCarrier();
		// isInstant is true only on the buy path, where the premium price replaces the costs the
		// player could not cover.
		BaseTask task = new CarrierUpgradeTask(carrier, targetCarrier, isInstant);
		if(!task.Execute())
		{
			LogUtils.LogWarning("Failed to Upgrade Carrier");
		}
		else
		{
			Upgraded();
		}
	}

	private void Upgraded()
	{
		//let them know their raiding party has arrived
		string dropShipToastHeader = LanguageContext.GetScriptLanguageEntry("dropship_toast_header");
		string subType = LanguageContext.GetServerLanguageEntry(carrier.Name);
		string dropShipToastDetails = LanguageContext.GetScriptLanguageEntry("dropship_toast_info");
		// The carrier's level is shown one-based, matching the other panel.
		string formatToast = string.Format(dropShipToastDetails, subType, carrier.Level + 1);
		GenericToastPanel.ShowToast(dropShipToastHeader, formatToast, ToastStyle.Neutral, true);

		ActivityManager.Back();
	}

	public void OnBackButtonClick()
	{
		ActivityManager.Back();
	}

	public void OnCloseButtonClick()
	{
		// Unlike the back button, this calls ActivityManager.Close with true.
		ActivityManager.Close(true);
	}

	public override bool BlockInput()
	{
		// Always returns true, so this panel blocks input.
		return true;
	}

	public void OnDisable()
	{
		// Clearing the rows here means a later Init starts without the previous selection's cost
		// entries.
		UnityUtils.ClearGameObjectList(spawnedObjects);
		upgradeButton.onClick.RemoveListener(OnUpgradeClick);
		buyAndUpgradeButton.onClick.RemoveListener(OnBuyAndUpgradeClick);
	}
}
