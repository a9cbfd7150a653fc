/*
 * Fills the deployment information panel for one march. UpdateAll first lets UpdateIntent pick the
 * header sub-panels and intent-specific text. It then writes the march time and troop count, and
 * finishes with load for Gather marches and power for all others. The marchPower text and its
 * label serve both stats: SetLoad and SetPower switch the label and icon, while UpdateLoad and
 * UpdatePower write only the value.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using Localization = BelsaNex.ClientUnity.Localization;

public class MarchDeployInformationPanel : MonoBehaviour
{
	public Text marchDuration;

	public Text marchTroops;

	public Slider loadedUnitsSlider;

	public Text marchPower;

	public Text marchPowerLabel;

	public Image marchPowerIcon;

	public Image marchLoadBoostImage;

	public Image marchTimeBoostImage;

	public GameObject combatPanel;

	public GameObject attackMarchPanel;

	public MarchDeployTroopTransferInfo troopTransferPanel;

	public GameObject gatherPanel;

	public GameObject alienPanel;

	public GameObject blackOpsPanel;

	public GameObject crashedDropshipPanel;

	public GameObject covertTestingStationPanel;

	public GameObject securePanel;

	public GameObject rallyPanel;

	public Text rallyLeaderName;

	public Text gatherText;

	public Image gatherIcon;

	public Text gatherQuantityText;

	public MarchTypesInfoPanel infoPanel;

	/// <summary>
	/// Localisation keys, each paired with English text in the Translate attribute; UpdateIntent
	/// looks up the same key strings as literals.
	/// </summary>
	[Translate("Deployment Time:", false)]
	public const string marchTime = "march_deployment_march_time";

	[Translate("BUILD OUTPOST", false)]
	public const string buildOutpost = "march_deployment_build_outpost";

	[Translate("Leader:", false)]
	public const string leaderLabel = "march_deploy_rally_leader";

	/// <summary>
	/// The stat label is set only inside UpdateIntent, so an intent it does not handle keeps
	/// whatever label was there before.
	/// </summary>
	public void UpdateAll(MeltaTro.Data.March march, Rally rally = null)
	{
		UpdateIntent(march, rally);
		UpdateMarchTime(march);
		UpdateTroopCount(march, rally);
		if (march.Intent == MarchIntent.Gather)
		{
			UpdateLoad(march);
		}
		else
		{
			UpdatePower(march);
		}
	}

	/// <summary>
	/// SetHeaderPanel runs first for every intent, and each branch then fills only the sub-panel
	/// that was turned on. Every handled intent except Gather switches the stat to power.
	/// </summary>
	private void UpdateIntent(MeltaTro.Data.March march, Rally rally)
	{
		MarchIntent intent = march.Intent;
		SetHeaderPanel(intent, march);
		if (intent == MarchIntent.Gather)
		{
			SetLoad(march);
			MeltaTro.Data.Location destinationLocation = MarchValidationUtils.GetDestinationLocation(march);
			if (destinationLocation.IsResourceTile())
			{
				// Only the first currency in the tile's set is shown. Premium currencies use the
				// full sprite name instead of the flat one.
				Currency currency = destinationLocation.CurrencySet.First();
				string currencySpriteFlatName = EnumUtils.GetCurrencySpriteFlatName(EnumUtils.GetCurrencyType(currency.Subtype));
				if (currency.Premium)
				{
					currencySpriteFlatName = EnumUtils.GetCurrencySpriteName(EnumUtils.GetCurrencyType(currency.Subtype));
				}
				gatherIcon.sprite = ResourceManager.GetCurrencySpriteResource(currencySpriteFlatName);
				gatherText.text = Localization.LanguageContext.GetScriptLanguageEntry("march_intent_gather") + " " + Localization.LanguageContext.GetServerLanguageEntry(currency.Name).ToUpper();
				gatherQuantityText.text = "<color=#9AD5FEFF><b>" + TextUtils.DisplayShortenedValue(currency.Quantity) + "</b></color> " + Localization.LanguageContext.GetScriptLanguageEntry(TextUtils.availableCurrencyString);
			}
			else
			{
				LogUtils.LogError("Not gathering a resource tile!");
			}
		}
		else if (intent == MarchIntent.AttackMarch)
		{
			SetPower(march);
		}
		else if (intent == MarchIntent.Transfer || intent == MarchIntent.Build || intent == MarchIntent.Assist)
		{
			SetPower(march);
			RealmCity destinationCity = MarchValidationUtils.GetDestinationCity(march);
			MeltaTro.Data.Location destinationLocation2 = MarchValidationUtils.GetDestinationLocation(march);
			if (destinationCity != null)
			{
				troopTransferPanel.objectiveIcon.sprite = ResourceManager.GetMarchIntentSpriteResource(intent);
				troopTransferPanel.objectiveText.text = MarchResources.GetOperationText(intent);
			}
			else if (destinationLocation2 != null)
			{
				troopTransferPanel.objectiveIcon.sprite = ResourceManager.GetMarchIntentSpriteResource(intent);
				troopTransferPanel.objectiveText.text = Localization.LanguageContext.GetScriptLanguageEntry("march_deployment_build_outpost");
			}
			else
			{
				troopTransferPanel.objectiveIcon.sprite = ResourceManager.GetMarchIntentSpriteResource(intent);
				troopTransferPanel.objectiveText.text = Localization.LanguageContext.GetScriptLanguageEntry("march_deployment_build_outpost");
			}
		}
		else if (intent == MarchIntent.Contest)
		{
			SetPower(march);
			troopTransferPanel.objectiveIcon.sprite = ResourceManager.GetMarchIntentSpriteResource(intent);
			troopTransferPanel.objectiveText.text = MarchResources.GetOperationText(intent);
		}
		else if (MarchUtils.IsPvPIntent(intent))
		{
			SetPower(march);
		}
		else if (intent == MarchIntent.AttackNpc)
		{
			SetPower(march);
		}
		else if (intent == MarchIntent.Secure)
		{
			SetPower(march);
		}
		else if (intent == MarchIntent.JoinRally)
		{
			SetPower(march);
			// JoinRally needs a non-null rally here; the leader name is wrapped in the friendly
			// colour tag.
			rallyLeaderName.text = Localization.LanguageContext.GetScriptLanguageEntry("march_deploy_rally_leader") + " " + TextUtils.AddColorTags(rally.GetOwnerName(), TextUtils.friendlyHex);
		}
		else
		{
			LogUtils.LogWarning("Intent not handled: " + intent);
		}
	}

	/// <summary>
	/// The combat panel shows for PvP intents but never together with the AttackMarch panel. The
	/// four NPC panels are always hidden first, and at most one is turned back on, only for an
	/// AttackNpc destination that has units.
	/// </summary>
	private void SetHeaderPanel(MarchIntent intent, MeltaTro.Data.March march)
	{
		attackMarchPanel.SetActive(intent == MarchIntent.AttackMarch);
		if (intent != MarchIntent.AttackMarch)
		{
			combatPanel.SetActive(MarchUtils.IsPvPIntent(intent));
		}
		else
		{
			combatPanel.SetActive(value: false);
		}
		troopTransferPanel.gameObject.SetActive(intent == MarchIntent.Contest || intent == MarchIntent.Transfer || intent == MarchIntent.Build || intent == MarchIntent.Assist);
		gatherPanel.SetActive(intent == MarchIntent.Gather);
		securePanel.SetActive(intent == MarchIntent.Secure);
		rallyPanel.SetActive(intent == MarchIntent.JoinRally);
		blackOpsPanel.SetActive(value: false);
		alienPanel.SetActive(value: false);
		crashedDropshipPanel.SetActive(value: false);
		covertTestingStationPanel.SetActive(value: false);
		if (intent == MarchIntent.AttackNpc)
		{
			MeltaTro.Data.Location destinationLocation = MarchValidationUtils.GetDestinationLocation(march);
			if (destinationLocation != null && destinationLocation.HasUnits())
			{
				SetAttackNpcHeaderPanel(destinationLocation);
			}
		}
	}

	/// <summary>
	/// Location types other than these four leave all NPC panels hidden.
	/// </summary>
	private void SetAttackNpcHeaderPanel(MeltaTro.Data.Location location)
	{
		WorldLocationBaseType worldLocationBaseType = EnumUtils.GetWorldLocationBaseType(location.Subtype);
		if (worldLocationBaseType == WorldLocationBaseType.Aliens)
		{
			alienPanel.SetActive(value: true);
		}
		else if (worldLocationBaseType == WorldLocationBaseType.BlackOpsSector)
		{
			blackOpsPanel.SetActive(value: true);
		}
		else if (worldLocationBaseType == WorldLocationBaseType.CrashedDropship)
		{
			crashedDropshipPanel.SetActive(value: true);
		}
		else if (worldLocationBaseType == WorldLocationBaseType.CovertTestingStation)
		{
			covertTestingStationPanel.SetActive(value: true);
		}
	}

	private void SetPower(MeltaTro.Data.March march)
	{
		marchPowerLabel.text = Localization.LanguageContext.GetScriptLanguageEntry("power_stat_caps_text");
		marchPowerIcon.gameObject.SetActive(value: true);
		UpdatePower(march);
	}

	private void SetLoad(MeltaTro.Data.March march)
	{
		marchPowerLabel.text = Localization.LanguageContext.GetScriptLanguageEntry("load_stat_caps_text");
		marchPowerIcon.gameObject.SetActive(value: false);
		UpdateLoad(march);
	}

	/// <summary>
	/// The power view always hides the load boost image.
	/// </summary>
	public void UpdatePower(MeltaTro.Data.March march)
	{
		marchPower.text = TextUtils.DisplayShortenedValue(march.CalculatePower());
		marchLoadBoostImage.enabled = false;
	}

	/// <summary>
	/// Without a destination, the previous text stays. A resource tile whose currency maps to the
	/// premium currency type uses the shard load; any other tile uses the normal load. The boost
	/// image shows only when an item boosts capacity.
	/// </summary>
	public void UpdateLoad(MeltaTro.Data.March march)
	{
		MeltaTro.Data.Location destinationLocation = MarchValidationUtils.GetDestinationLocation(march);
		if (destinationLocation == null)
		{
			return;
		}
		long marchLoad = 0L;
		if (destinationLocation.IsResourceTile())
		{
			Currency currency = destinationLocation.CurrencySet.First();
			marchLoad = ((EnumUtils.GetCurrencyType(currency.Subtype) != Currency.PremiumCurrency) ? march.CalculateLoad() : march.CalculateShardLoad());
		}
		else
		{
			marchLoad = march.CalculateLoad();
		}
		marchPower.text = TextUtils.DisplayShortenedValue(marchLoad);
		marchLoadBoostImage.enabled = march.IsCapacityBoostedByItem();
	}

	public void UpdateMarchTime(MeltaTro.Data.March march)
	{
		marchDuration.text = TimeUtils.GetTimeDurationText(march.GetStageTimeDuration());
	}

	/// <summary>
	/// The limit is the smaller of the march capacity and the room the rally still has; without a
	/// rally it is the march capacity. Example: capacity 500, rally room 300 and 200 units give
	/// 200/300, with 100 empty passed to the slider.
	/// </summary>
	public void UpdateTroopCount(MeltaTro.Data.March march, Rally rally = null)
	{
		long troopLimit = ((rally == null || march.GetMarchCapacity() < rally.GetRemainingRallyCapacity()) ? march.GetMarchCapacity() : rally.GetRemainingRallyCapacity());
		long unitCount = march.GetTotalUnitCount();
		marchTroops.text = TextUtils.DisplayShortenedValue(unitCount) + "/" + TextUtils.DisplayShortenedValue(troopLimit);
		loadedUnitsSlider.value = UnityUtils.UpdateProgressSlider(troopLimit, troopLimit - unitCount);
	}

	/// <summary>
	/// Opens the march types info panel through ActivityManager as a UI panel.
	/// </summary>
	public void OnCombatInfoClick()
	{
		ActivityManager.Show(infoPanel, PanelType.UI);
	}
}
