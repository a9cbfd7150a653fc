/*
 * A Unity panel that fills a battle report from the CombatDisplayData handed to SetDisplayData,
 * which must happen before the panel is enabled, because OnEnable runs PopulatePanel at once.
 * PopulatePanel sets the result header, works out which side the viewing player fought on, and
 * fills one column for that side and one for the opponent: name, coordinates, icons, power loss,
 * troop counts and hero. It then spawns troop rows into two scroll views and shows looted
 * currencies, city damage or location rewards. Every spawned object is kept in a list that
 * OnDisable destroys, and OnDisable also restores the widgets PopulatePanel hides. The button
 * handlers jump to the opponent on the world map, open an attack march, or start a chat, some of
 * them through event callbacks that unsubscribe themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;

/// <summary>
/// The "currentPlayer" widgets always describe the viewing player's side and the "enemy" widgets
/// the opposing side, whichever of them attacked.
/// </summary>
public class BattleReportPanel : StandardPanel 
{
	public Image 	resultBannerL;
	public Image 	resultBannerR;	
	public Image 	resultIcon;
	public Text 	resultText;
	public Text 	battleResult;

	public Text 	currentPlayerHeader;
	public Image 	currentPlayerLocationBackground;
	public Image 	currentPlayerLocationIcon;
	public Text 	currentPlayerName;
	public Text 	currentPlayerLocation;
	public Text 	currentPlayerPowerLoss;
	public Text 	currentPlayerTroopsDeployed;
	public Text 	currentPlayerTroopsLost;
	public Image 	currentPlayerHeroPortrait;
	public Text 	currentPlayerHeroStatus;
	public Text 	currentPlayerHeroName;
	public Text 	currentPlayerHeroLevel;
	public GameObject 		currentPlayerNoHero;

	public Text 	enemyHeader;
	public Image 	enemyLocationBackground;
	public Image 	enemyLocationIcon;
	public Text 	enemyName;
	public Text 	enemyLocation;
	public Text 	enemyPowerLoss;
	public Text 	enemyTroopsStationed;
	public Text 	enemyTroopsLost;
	public Image 	enemyHeroPortrait;
	public Text 	enemyHeroStatus;
	public Text 	enemyHeroName;
	public Text 	enemyHeroLevel;
	public GameObject 		enemyPlayerNoHero;

	public Transform 		currentPlayerScrollView;
	public Transform 		enemyScrollView;

	public GameObject       troopResultComponent = null;
	public GameObject       troopResultHeaderComponent = null;
	public GameObject       turretAttackComponent = null;
	
	/// <summary>
	/// HandleSpawningTroopList adds troop and turret rows straight into these two lists, and
	/// OnDisable destroys everything they hold.
	/// </summary>
	public List<GameObject> currentPlayerUIObjectList = null;
	public List<GameObject> enemyPlayerUIObjectList = null;
	
	public GameObject		rewardContainer = null;
	public Transform 		rewardPanel = null;
	public GameObject		currencyPrefab = null;

	public Text				cityDamageText = null;
	
	public Color				winColor;
	public Color				loseColor;

	/// <summary>
	/// Set by SetDisplayData and read by nearly every method below; none of them checks it for
	/// null.
	/// </summary>
	private CombatDisplayData	displayData = null;
	/// <summary>
	/// Replaced with a fresh list whenever rewards are spawned; OnDisable destroys its contents.
	/// </summary>
	private List<GameObject> 	rewardObjectList = new List<GameObject>();
	
	public ScrollRect		scrollRect = null;
	
	public GameObject		retributionPanel = null;
	
	/// <summary>
	/// Hex colours for hero status text: yellow-orange for captured, red for dead, and yellow or
	/// green for the health percentage.
	/// </summary>
	public const string 	YellowHex		= "#FFD71E";
	public const string 	YellowOrangeHex	= "#FFAC4B";
	public const string 	RedHex			= "#FF2717";
	public const string 	GreenHex		= "#6CDE96";

	/// <summary>
	/// Health percentages are rounded up, so a result below 50 is shown in yellow and anything from
	/// 50 upward in green.
	/// </summary>
	private const int HealthyHeroPercentThreshold = 50;

	public void SetDisplayData(CombatDisplayData displayData) 
	{
		this.displayData = displayData;
	}
	
	public void PopulatePanel()
	{
		// isCurrentPlayer is true when the viewer owns either the marching army or the target, and
		// the retribution panel is shown only when the viewer is neither.
		long playerUid = MeltaTro.Data.Player.GetCurrentPlayer().UniqueId;
		bool isCurrentPlayer = displayData.ownerUid == playerUid || displayData.targetOwnerUid == playerUid;
		
		retributionPanel.SetActive(!isCurrentPlayer);

		// Annihilation and power variants share one header per result; any other outcome leaves
		// the header sprites and text as they were.
		CombatOutcome outcome = CombatMarchNotificationComponent.GetMarchOutcomeForDisplay(displayData);
		switch (outcome) 
		{
		case CombatOutcome.DefeatAnnihilation:
		case CombatOutcome.DefeatPower:
			HandleSettingHeaderData(CombatResultSprites.DefeatBanner, CombatResultSprites.DefeatIcon, "defeat_text");
			break;
		case CombatOutcome.DrawAnnihilation:
		case CombatOutcome.DrawPower:
			HandleSettingHeaderData(CombatResultSprites.DrawBanner, CombatResultSprites.DrawIcon, "draw_text");
			break;
		case CombatOutcome.VictoryAnnihilation:
		case CombatOutcome.VictoryPower:
			HandleSettingHeaderData(CombatResultSprites.VictoryBanner, CombatResultSprites.VictoryIcon, "victory_text");
			break;
		default:
			break;
		}

		// The viewer is taken to be the attacker unless the notification came from being attacked,
		// in which case the owner and target alliance tags swap columns as well.
		bool isCurrentPlayerAttacker = true;
		string currentAllianceTag = CombatMarchNotificationComponent.GetOwnerAllianceTag(displayData);
		string enemyAllianceTag = CombatMarchNotificationComponent.GetTargetAllianceTag(displayData);

		if( displayData.source == NotificationSource.Attacked)
		{
			isCurrentPlayerAttacker = false;
			currentAllianceTag = CombatMarchNotificationComponent.GetTargetAllianceTag(displayData);
			enemyAllianceTag = CombatMarchNotificationComponent.GetOwnerAllianceTag(displayData);
		}

		HandleDisplayingSideHeaders( currentPlayerHeader, true, isCurrentPlayerAttacker);
		
		// These helpers are called with false for the viewer's column and with true for the enemy
		// column further down.
		string currentPlayerName = CombatMarchNotificationComponent.GetPlayerName(displayData, false);
		HandleDisplayPlayerName(this.currentPlayerName, currentPlayerName,currentAllianceTag, true);

		Vector2 currentPlayerPosition = CombatMarchNotificationComponent.GetPlayerPosition(displayData, false);
		// Coordinates arrive as floats and are truncated to ints before display, for example
		// (12.9, 4.2) becomes "[ 12 , 4 ]".
		HandleDisplayingCoordinates(this.currentPlayerLocation,(int) currentPlayerPosition.x, (int) currentPlayerPosition.y);

		HandleDisplayingIcons( this.currentPlayerLocationBackground, this.currentPlayerLocationIcon, true, isCurrentPlayerAttacker);

		HandleTotalPowerLoss( this.currentPlayerPowerLoss, true, isCurrentPlayerAttacker);

		HandleDisplayingTroopCount(this.currentPlayerTroopsDeployed, isCurrentPlayerAttacker, true);
		HandleDisplayingTroopCount(this.currentPlayerTroopsLost, isCurrentPlayerAttacker, false);

		HandleDisplayingHero( true, isCurrentPlayerAttacker);	
		
		string enemyPlayerName = CombatMarchNotificationComponent.GetPlayerName(displayData, true);
		HandleDisplayPlayerName(this.enemyName, enemyPlayerName, enemyAllianceTag, false);

		HandleDisplayingSideHeaders( this.enemyHeader, false, !isCurrentPlayerAttacker);

		Vector2 enemyPlayerPosition = CombatMarchNotificationComponent.GetPlayerPosition(displayData, true);
		HandleDisplayingCoordinates(this.enemyLocation,(int) enemyPlayerPosition.x, (int) enemyPlayerPosition.y);
		
		// Unlike the other enemy-side calls, this one receives isCurrentPlayerAttacker without
		// negation, because HandleDisplayingIcons branches on which column it fills.
		HandleDisplayingIcons( this.enemyLocationBackground, this.enemyLocationIcon, false, isCurrentPlayerAttacker);

		// From here on, the enemy column passes the negated flag, so the flag always means "this
		// column is the attacker".
		HandleTotalPowerLoss( this.enemyPowerLoss, false, !isCurrentPlayerAttacker);

		HandleDisplayingTroopCount(this.enemyTroopsStationed, !isCurrentPlayerAttacker, true);
		HandleDisplayingTroopCount(this.enemyTroopsLost, !isCurrentPlayerAttacker, false);

		HandleDisplayingHero( false, !isCurrentPlayerAttacker);
	
		// The viewer's army goes into the viewer's column. cityAttack is passed only with the
		// defender's army, so at most one turret row is spawned.
		if (displayData.source == NotificationSource.Attacked) 
		{
			HandleSpawningTroopList(displayData.combatResult.defender, true, isCurrentPlayerAttacker, displayData.cityAttack);
			HandleSpawningTroopList(displayData.combatResult.attacker, false, isCurrentPlayerAttacker);
		}
		else
		{
			HandleSpawningTroopList(displayData.combatResult.attacker, true, isCurrentPlayerAttacker);
			HandleSpawningTroopList(displayData.combatResult.defender, false, isCurrentPlayerAttacker, displayData.cityAttack);
		}

		List<Currency> currencyList = new List<Currency>();
		// The empty list created above is discarded at once, because this call's result replaces
		// it.
		currencyList = CombatResultsPanel.GetAllMarchCurrencies(displayData);

		//If currency exists, loot was gained
		if(currencyList != null && currencyList.Count > 0)
		{
			// isGained is false when the viewer was attacked, so the same currency rows are shown
			// as losses rather than gains.
			bool isGained = false;

			if (displayData.source == NotificationSource.Attacked)
			{
				battleResult.text = LanguageContext.GetScriptLanguageEntry("lost_text");
			}
			else
			{
				battleResult.text = LanguageContext.GetScriptLanguageEntry("acquired_text");
				isGained = true;
			}

			// A new list is assigned instead of clearing the old one; any earlier rows were
			// already destroyed by OnDisable.
			rewardObjectList = new List<GameObject>();

			for(int i = 0; i < currencyList.Count; i++)
			{
				rewardObjectList.Add(SpawnCurrencyUIPrefab(currencyList[i], i, isGained));
			}
		} 
		else 
		{
			// The city-damage text is only considered when no currency moved.
			if (displayData.cityDamage != null) 
			{
				// If the viewer's side is the target owner, the viewer took the damage, so the
				// "taken" or "your city destroyed" wording is used.
				long playerUid_1 = CombatMarchNotificationComponent.GetPlayerUid(displayData, false);
				if(displayData.targetOwnerUid == playerUid_1)
				{
					DisplayCityOrOutpostDamage(false, (long)displayData.cityDamage, (long)displayData.cityLifeRemaining);
				}
				else
				{
					DisplayCityOrOutpostDamage(true, (long)displayData.cityDamage, (long)displayData.cityLifeRemaining);
				}
				
			} 
			else if(displayData.locationSubtype != null && (outcome == CombatOutcome.VictoryPower || outcome == CombatOutcome.VictoryAnnihilation))
			{
				DisplayRewards(displayData, outcome);
			}
			else 
			{
				rewardContainer.SetActive(false);
			}
		}
	}

	void DisplayRewards(CombatDisplayData displayData, CombatOutcome outcome)
	{
		// All four reward lists are read with .Count and no null check.
		List<Item> itemList = CombatResultsPanel.GetRewardItems(displayData, outcome);
		List<Unit> unitList = CombatResultsPanel.GetRewardUnits(displayData, outcome);
		List<Cache> cacheList = CombatResultsPanel.GetRewardCache(displayData, outcome);
		List<Currency> currencyList = CombatResultsPanel.GetRewardCurrency(displayData, outcome);


		// Rows are added in a fixed order: items, then units, then caches, then currencies, so
		// they appear in that order in rewardPanel.
		if (itemList.Count > 0 || cacheList.Count > 0 || currencyList.Count > 0 || unitList.Count > 0) 
		{
			battleResult.text = LanguageContext.GetScriptLanguageEntry("acquired_text");
			rewardObjectList = new List<GameObject>();

			if (itemList.Count > 0) 
			{
				for (int i = 0; i < itemList.Count; i++) 
				{
					rewardObjectList.Add(SpawnItemUIPrefab(itemList[i], i));
				}
			}
			if (unitList.Count > 0) 
			{
				for (int i = 0; i < unitList.Count; i++) 
				{
					rewardObjectList.Add(SpawnUnitRewardUIPrefab(unitList[i], i));
				}
			}
			
			if (cacheList.Count > 0) 
			{
				for (int i = 0; i < cacheList.Count; i++) 
				{
					rewardObjectList.Add(SpawnCacheUIPrefab(cacheList[i], i));
				}
			}
			
			if (currencyList.Count > 0) 
			{
				for (int i = 0; i < currencyList.Count; i++) 
				{
					rewardObjectList.Add(SpawnCurrencyUIPrefab(currencyList[i], i, true));
				}
			}
		} 
		else
		{
			// With nothing to show, the reward header is hidden and the shared cityDamageText
			// label shows the no-loot message instead.
			battleResult.gameObject.SetActive(false);	
			cityDamageText.gameObject.SetActive(true);
			cityDamageText.text = LanguageContext.GetScriptLanguageEntry("no_loot_recovered_text");
		}
	}

	/// <summary>
	/// The label shows "city" only when citySubtype is exactly "home"; any other subtype is shown
	/// as an outpost.
	/// </summary>
	void DisplayCityOrOutpostDamage(bool isAttacker, long damage, long lifeRemaining)
	{
		battleResult.gameObject.SetActive(false);
		String type = LanguageContext.GetScriptLanguageEntry("city_text");
		if(!displayData.citySubtype.Equals("home"))
		{
			type = LanguageContext.GetScriptLanguageEntry("outpost_text");
		}
		
		cityDamageText.gameObject.SetActive(true);
		
		// With life left, the message uses the type and the damage amount, for example an outpost
		// hit for 500. At zero or below, the destroyed wording is used and only the type is filled
		// in.
		if(lifeRemaining > 0)
		{
			String damageText = LanguageContext.GetScriptLanguageEntry("city_damage_taken_text");
			if(isAttacker)
			{
				damageText = LanguageContext.GetScriptLanguageEntry("city_damage_dealt_text");
			}
			cityDamageText.text = String.Format(damageText, type, damage);
		}
		else
		{
			String killedText = LanguageContext.GetScriptLanguageEntry("you_city_type_destroyed_text");
			if(isAttacker)
			{
				killedText = LanguageContext.GetScriptLanguageEntry("enemy_city_type_destroyed_text");
			}
			cityDamageText.text = String.Format(killedText, type);
		}
	}
	
	/// <summary>
	/// Every reward kind uses the same currencyPrefab and its ComponentCombatAquiredLost. Only the
	/// setter differs, and only currencies can be shown as a loss.
	/// </summary>
	GameObject SpawnCurrencyUIPrefab(Currency currency, int index, bool isGained)
	{
		GameObject newPrefab 			= UnityUtils.InstantiateFromPrefab(currencyPrefab, rewardPanel);
		ComponentCombatAquiredLost 			combatPrefabComponent = newPrefab.GetComponent<ComponentCombatAquiredLost>();

		combatPrefabComponent.SetCurrency(currency, isGained, true);

		return newPrefab;
	}

	GameObject SpawnItemUIPrefab(Item item, int index)
	{
		GameObject newPrefab 			= UnityUtils.InstantiateFromPrefab(currencyPrefab, rewardPanel);
		ComponentCombatAquiredLost 			combatPrefabComponent = newPrefab.GetComponent<ComponentCombatAquiredLost>();
		
		combatPrefabComponent.SetItem(item, true);
		
		return newPrefab;
	}

	GameObject SpawnUnitRewardUIPrefab(Unit unit, int index)
	{
		GameObject newPrefab 			= UnityUtils.InstantiateFromPrefab(currencyPrefab, rewardPanel);
		ComponentCombatAquiredLost 			combatPrefabComponent = newPrefab.GetComponent<ComponentCombatAquiredLost>();
		
		combatPrefabComponent.SetUnit( unit, true);
		
		return newPrefab;
	}
	
	GameObject SpawnCacheUIPrefab(Cache cache, int index)
	{
		GameObject newPrefab 			= UnityUtils.InstantiateFromPrefab(currencyPrefab, rewardPanel);
		ComponentCombatAquiredLost 			combatPrefabComponent = newPrefab.GetComponent<ComponentCombatAquiredLost>();
		
		combatPrefabComponent.SetCache(cache, true);
		
		return newPrefab;
	}

	void HandleSettingHeaderData(CombatResultSprites headerBanner, CombatResultSprites headerIcon, string headerString)
    {
		// Both banner images get the same sprite.
		resultBannerR.sprite 	= resultBannerL.sprite	= ResourceManager.GetBattleReportSpriteResource(headerBanner);
		resultIcon.sprite 		= ResourceManager.GetBattleReportSpriteResource(headerIcon);
		// The text reads as the march intent label, a space, then the localized result word.
		resultText.text 		= EnumUtils.GetBattleReportMarchDisplayIntent(displayData.intent) + " " + LanguageContext.GetScriptLanguageEntry(headerString);
	}

	void HandleDisplayingSideHeaders(Text headerText, bool isCurrentPlayer, bool isAttacker)
	{
		// The result is "your forces" or "enemy forces", followed by the attacker or defender role
		// wrapped in white rich-text colour tags.
		string headerType = "<color=#FFFFFF> ( " + LanguageContext.GetScriptLanguageEntry("defender_text") + " ) </color>";
		if(isAttacker)
		{
			headerType = "<color=#FFFFFF> ( " + LanguageContext.GetScriptLanguageEntry("attacker_text") + " ) </color>";
		}

		string playerText = LanguageContext.GetScriptLanguageEntry("enemy_forces_text");
		if(isCurrentPlayer)
		{
			playerText = LanguageContext.GetScriptLanguageEntry("your_forces_text");
		}

		headerText.text = playerText + headerType;
	}

	void HandleDisplayPlayerName(Text UIField, string playerName, string allianceTag, bool currentPlayer)
	{
		// The colour marks whose column this is, not who attacked.
		if (currentPlayer) 
		{
			UIField.color = TextUtils.friendlyColor;
			
		} 
		else 
		{
			UIField.color = TextUtils.enemyColor;
		}

		// A null tag omits the brackets, but an empty tag still produces "name []".
		if (allianceTag != null)   
		{
			UIField.text = playerName + " [" + allianceTag + "]";
		}
		else 
		{
			UIField.text = playerName;
		}
	}

	void HandleDisplayingCoordinates(Text coordinatesField, long xCoord, long yCoord)
	{
		coordinatesField.text = "[ " + xCoord + " , " + yCoord + " ]";
	}

	void HandleDisplayingIcons( Image backgroundIcon, Image icon, bool isCurrentPlayer, bool isCurrentPlayerAttacker)
	{
		MarchResources marchResources = ResourceManager.GetMarchResources();

		// The viewer's column always uses the outpost background with its material cleared. As
		// attacker it shows a dropship; as defender the icon follows the core subtype, and an
		// unmatched subtype keeps the previous icon sprite.
		if (isCurrentPlayer) 
		{
			if (isCurrentPlayerAttacker)
			{
				backgroundIcon.sprite = marchResources.iconOutpostBackground;
				backgroundIcon.material = null;
				icon.sprite = marchResources.iconDropship;
			}
			else
			{
				backgroundIcon.sprite = marchResources.iconOutpostBackground;
				backgroundIcon.material = null;

				CityCoreSubtype cityCoreSubtype = EnumUtils.GetCityCoreSubtype(displayData.cityCoreSubtype);
				switch(cityCoreSubtype)
				{
					case CityCoreSubtype.headquarters:
					    icon.sprite = marchResources.iconCity;
					    break;
				    case CityCoreSubtype.outpost_harvest:
					    icon.sprite = marchResources.iconOutpostHarvest;
					    break;
					case CityCoreSubtype.outpost_strategic:
					    icon.sprite = marchResources.iconOutpostStrategic;
					    break;
					case CityCoreSubtype.other:
					    icon.sprite = marchResources.iconDropship;
					    break;
				}
			}
		} 
		else 
		{
			// The enemy column shows the target when the viewer attacked. A nonzero cityUid means
			// a player city or outpost, tinted with the defender hue-shift material; otherwise a
			// world location type chooses the art.
			if (isCurrentPlayerAttacker && displayData.cityUid != null && displayData.cityUid != 0) 
			{
				CityType cityType = EnumUtils.GetCityType(displayData.citySubtype);
				switch(cityType)
				{
				case CityType.home:
					backgroundIcon.sprite = marchResources.iconCityBackground;
					backgroundIcon.material = marchResources.defenderHueShiftUI;
					icon.sprite = marchResources.iconCity;
					break;
				case CityType.outpost:
					backgroundIcon.sprite = marchResources.iconOutpostBackground;
					backgroundIcon.material = marchResources.defenderHueShiftUI;
					
					// Only the exact core subtype "outpost_harvest" gets the harvest icon; every
					// other outpost shows the strategic icon.
					if(displayData.cityCoreSubtype.Equals("outpost_harvest"))
					{
						icon.sprite = marchResources.iconOutpostHarvest;
					}
					else
					{
						icon.sprite = marchResources.iconOutpostStrategic;
					}
					break;
				}
			}
			else if (isCurrentPlayerAttacker && displayData.locationSubtype != null) 
			{
				// A base type outside these four leaves both sprites and the material unchanged.
				WorldLocationBaseType baseType = EnumUtils.GetWorldLocationBaseType(displayData.locationSubtype);

				if(baseType == WorldLocationBaseType.Aliens)
				{
					backgroundIcon.sprite = marchResources.iconAlienBackground;
					backgroundIcon.material = null;
					icon.sprite = marchResources.iconAlien;
				}
				else if(baseType == WorldLocationBaseType.BlackOpsSector)
				{
					backgroundIcon.sprite = marchResources.iconBlackOpsBackground;
					backgroundIcon.material = null;
					icon.sprite = marchResources.iconBlackOps;
				}
				else if(baseType == WorldLocationBaseType.CrashedDropship)
				{
					backgroundIcon.sprite = marchResources.iconCrashedDropshipBackground;
					backgroundIcon.material = null;
					icon.sprite = marchResources.iconCrashedDropship;
				}
				else if(baseType == WorldLocationBaseType.CovertTestingStation)
				{
					backgroundIcon.sprite = marchResources.iconBlackOpsBackground;
					backgroundIcon.material = null;
					icon.sprite = marchResources.iconCovertTestingStationCropped;
				}
			}
			else 
			{
				// Any other case, including when the viewer defended, shows the opponent as a
				// hue-shifted dropship.
				backgroundIcon.sprite = marchResources.iconOutpostBackground;
				backgroundIcon.material = marchResources.defenderHueShiftUI;
				icon.sprite = marchResources.iconDropship;
			}
		}
	}

	void HandleTotalPowerLoss(Text UIField, bool isCurrentPlayer, bool isCurrentPlayerAttacker)
	{
		MarchArmy army = null;
		// Both branches select the attacker's army when the last argument is true and the
		// defender's army otherwise.
		if (isCurrentPlayer) 
		{
			if (isCurrentPlayerAttacker) 
			{
				army = displayData.combatResult.attacker;
			}
			else 
			{
				army = displayData.combatResult.defender;
			}
		}
		else 
		{
			if (!isCurrentPlayerAttacker) 
			{
				army = displayData.combatResult.defender;
			} 
			else 
			{
				army = displayData.combatResult.attacker;
			}
		}
		long totalPowerLoss = army.GetTotalPowerLoss(true);

		// Zero is shown without a sign; any other loss is shown with a leading minus, for example
		// 1500 becomes "-" followed by the shortened form of 1500.
		if(totalPowerLoss == 0)
		{
			UIField.text = TextUtils.DisplayShortenedValue(0);
		}
		else
		{
			UIField.text = "-" + TextUtils.DisplayShortenedValue(totalPowerLoss);
		}
	}

	void HandleDisplayingTroopCount(Text UIField, bool isAttacker, bool initial)
	{
		string placeholder = string.Empty;
		// The attacker gets deployed/lost labels and the defender gets stationed labels. initial
		// chooses the unit total over the death count.
		if (isAttacker) 
		{
			if(initial)
			{
				placeholder = LanguageContext.GetScriptLanguageEntry("troops_deployed_text");
			}
			else
			{
				placeholder = LanguageContext.GetScriptLanguageEntry("troops_lost_text");
			}
		} 
		else 
		{
			if(initial)
			{
				placeholder = LanguageContext.GetScriptLanguageEntry("stationed_units_text");
			}
			else
			{
				placeholder = LanguageContext.GetScriptLanguageEntry("stationed_units_lost_text");
			}
		}

		long total = 0;
		if (isAttacker) 
		{
			if(initial)
			{
				total = displayData.combatResult.attacker.GetTotalUnits();
			}
			else
			{
				total = displayData.combatResult.attacker.GetTotalDeaths();
			}
		} 
		else 
		{
			if(initial)
			{
				total = displayData.combatResult.defender.GetTotalUnits();
			}
			else
			{
				total = displayData.combatResult.defender.GetTotalDeaths();
			}
		}
		// The localized label is joined directly to the number, with no separator added.
		UIField.text = placeholder + TextUtils.DisplayShortenedValue(total);
	}

	void HandleDisplayingHero( bool isCurrentPlayer, bool isCurrentPlayerAttacker)
	{
		// The attacker's hero is displayData.hero and the defender's is displayData.defenderHero.
		// The last argument tells SetHeroStatus whose army to check.
		if (isCurrentPlayer) 
		{
			if (isCurrentPlayerAttacker) 
			{
				if(displayData.hero != null)
				{
					SetHeroSprite(displayData.hero.icon, currentPlayerHeroPortrait);
					SetHeroNameAndRank(currentPlayerHeroName, currentPlayerHeroLevel, displayData.hero.name, displayData.hero.GetLevel());
					SetHeroStatus(currentPlayerHeroStatus, displayData.hero, displayData.capturedHero, isCurrentPlayerAttacker);
				}
				else
				{
					// Without a hero, the portrait, status, name and level are hidden and the
					// no-hero object is shown; OnDisable reverses this.
					FlipHeroActiveUI(currentPlayerHeroPortrait, currentPlayerHeroStatus, currentPlayerHeroName, currentPlayerHeroLevel, currentPlayerNoHero, false);
				}
			}
			else 
			{
				if(displayData.defenderHero != null)
				{
					SetHeroSprite(displayData.defenderHero.icon, currentPlayerHeroPortrait);
					SetHeroNameAndRank(currentPlayerHeroName, currentPlayerHeroLevel, displayData.defenderHero.name, displayData.defenderHero.GetLevel());
					SetHeroStatus(currentPlayerHeroStatus, displayData.defenderHero, displayData.capturedHero, isCurrentPlayerAttacker);
				}
				else
				{
					FlipHeroActiveUI(currentPlayerHeroPortrait, currentPlayerHeroStatus, currentPlayerHeroName, currentPlayerHeroLevel, currentPlayerNoHero, false);
				}
			}
		} 
		else 
		{
			if (!isCurrentPlayerAttacker) 
			{
				if(displayData.defenderHero != null)
				{
					SetHeroSprite(displayData.defenderHero.icon, enemyHeroPortrait);
					SetHeroNameAndRank(enemyHeroName, enemyHeroLevel, displayData.defenderHero.name, displayData.defenderHero.GetLevel());
					SetHeroStatus(enemyHeroStatus, displayData.defenderHero, displayData.capturedHero, isCurrentPlayerAttacker);
				}
				else
				{
					FlipHeroActiveUI(enemyHeroPortrait, enemyHeroStatus, enemyHeroName, enemyHeroLevel, enemyPlayerNoHero, false);
				}
			}
			else 
			{
				if(displayData.hero != null)
				{
					SetHeroSprite(displayData.hero.icon, enemyHeroPortrait);
					SetHeroNameAndRank(enemyHeroName, enemyHeroLevel, displayData.hero.name, displayData.hero.GetLevel());
					SetHeroStatus(enemyHeroStatus, displayData.hero, displayData.capturedHero, isCurrentPlayerAttacker);
				}
				else
				{
					FlipHeroActiveUI(enemyHeroPortrait, enemyHeroStatus, enemyHeroName, enemyHeroLevel, enemyPlayerNoHero, false);
				}
			}
		}
	}

	void FlipHeroActiveUI(Image portrait, Text status, Text name, Text level, GameObject inactiveDisplay, bool active)
	{
		portrait.gameObject.SetActive(active);
		status.gameObject.SetActive(active);
		name.gameObject.SetActive(active);
		level.gameObject.SetActive(active);

		inactiveDisplay.SetActive(!active);
	}

	void SetHeroSprite(long value, Image portraitReference)
	{
		// The stored long is cast to HeroAvatarType, which gives the sprite name used to load the
		// large portrait.
		HeroAvatarType type = (HeroAvatarType) value;
		portraitReference.sprite = ResourceManager.GetHeroLargeSpriteResource(EnumUtils.GetHeroLargeAvatarSpriteName(type));
	}

	void SetHeroNameAndRank(Text UIFieldName, Text UIFieldLevel, string heroName, long heroLevel)
	{
		// The rank prefix comes from the level, so the name reads as rank, a space, then the
		// hero's name.
		HeroRankType rank		= EnumUtils.GetHeroRankPrefixFromLevel(heroLevel);
		string rankString 		= GameScene.GetHeroRank(rank);

		UIFieldName.text 	= rankString + " " + heroName;
		UIFieldLevel.text 	= LanguageContext.GetScriptLanguageEntry("level_generic_text") + ": " + heroLevel.ToString();
	}

	void SetHeroStatus(Text UIFieldName, MarchHero hero, MarchHero capturedHero, bool isCurrentPlayerAttacker)
	{
		bool heroStatus;
		
		// Capture is checked first by comparing uids, so a captured hero is shown as captured even
		// if its army also reports the hero dead.
		if(capturedHero != null && hero.uid == capturedHero.uid)
		{
			UIFieldName.text = LanguageContext.GetScriptLanguageEntry("hero_status_text") + TextUtils.ColourTagLanguage("hero_captured_text",YellowOrangeHex);
		}
		else
		{
			// The flag means "this hero's column is the attacker", so it selects the army whose
			// hero-death and health values apply.
			heroStatus = isCurrentPlayerAttacker ? displayData.combatResult.attacker.IsHeroDead() : displayData.combatResult.defender.IsHeroDead();

			if(heroStatus)
			{
				UIFieldName.text = LanguageContext.GetScriptLanguageEntry("hero_status_text") + TextUtils.ColourTagLanguage("hero_dead_text",RedHex);
			}
			else
			{
				MarchArmy currentArmy = isCurrentPlayerAttacker ? displayData.combatResult.attacker : displayData.combatResult.defender;
				UIFieldName.text = GetHeroHealthDisplay(hero, currentArmy.heroHealth, currentArmy.heroMaxHealth);
			}
		}
	}

	string GetHeroHealthDisplay(MarchHero hero, int heroHealth, int heroMaxHealth)
	{
		// A max health of zero or less skips the division and shows a plain green "survived"
		// status.
		if(heroMaxHealth > 0)
		{
			float percentage = (float) heroHealth / heroMaxHealth;
			// For example, 37 of 80 health gives 0.4625, which becomes 46.25 and rounds up to 47,
			// below the threshold, so it shows yellow. Rounding up also means any health above
			// zero shows at least 1%.
			int percentInt = (int) Mathf.Ceil(percentage * 100f);
			if(percentInt < HealthyHeroPercentThreshold)
			{
				return StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry("hero_health_text"), TextUtils.AddColorTags(percentInt.ToString(), YellowHex));
			}
			
			return StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry("hero_health_text"), TextUtils.AddColorTags(percentInt.ToString(), GreenHex));
		}
		
		return LanguageContext.GetScriptLanguageEntry("hero_status_text") + TextUtils.ColourTagLanguage("hero_survived_text", GreenHex);
	}

	void HandleSpawningTroopList(MarchArmy army, bool isCurrentPlayer, bool isCurrentPlayerAttacker, double? cityAttack = null)
	{		
		// The view and list are reassigned on each pass through the loop; an army with no troop
		// data spawns nothing here.
		Transform scrollView 	 = currentPlayerScrollView;
		List<GameObject> 	List = new List<GameObject>();

		List<MarchTroopCombatData> dataList = army.troopData;
		
		for(int i = 0; i < dataList.Count; i++)
		{
			MarchTroopCombatData troop = dataList[i];
			
			List<Unit> unitList = troop.GetMergedUnits();

			if (!isCurrentPlayer) 
			{
				scrollView = enemyScrollView;
				List = enemyPlayerUIObjectList;
				// Each troop group gets one header row, followed by one row per merged unit
				// showing that unit's deaths by subtype.
				List.Add(SpawnUnitHeaderUIPrefab(scrollView, troop));
			}
			else
			{
				List = currentPlayerUIObjectList;
				List.Add(SpawnUnitHeaderUIPrefab(scrollView, troop));
			}
			
			for (int j = 0; j < unitList.Count; j++)
			{
				Unit unit = unitList[j];

				List.Add(SpawnUnitUIPrefab(scrollView, unit, troop.GetDeaths(unit.Subtype)));
			}
		}
		
		if (cityAttack != null) 
		{
			// A null or non-positive cityAttack spawns no turret row.
			if (cityAttack > 0) 
			{
				// The turret row is tracked in the list of the column opposite isCurrentPlayer.
				// OnDisable clears both lists, so it is destroyed either way.
				if (isCurrentPlayer) 
				{
					List = enemyPlayerUIObjectList;
				} 
				else 
				{
					List = currentPlayerUIObjectList;
				}			

				// These conditions reduce to isCurrentPlayerAttacker alone: the turret goes in the
				// enemy view when the viewer attacked and in the viewer's view when the viewer
				// defended, which is always the defender's column.
				if ((!isCurrentPlayer && isCurrentPlayerAttacker) || (isCurrentPlayer && isCurrentPlayerAttacker)) 
				{
					List.Add(SpawnTurretUIPrefab(enemyScrollView, cityAttack));
				}
				else if ((isCurrentPlayer && !isCurrentPlayerAttacker) || (!isCurrentPlayer && !isCurrentPlayerAttacker)) 
				{
					List.Add(SpawnTurretUIPrefab(currentPlayerScrollView, cityAttack));

				}
			}
		}
	}

	GameObject SpawnUnitHeaderUIPrefab(Transform transform, MarchTroopCombatData troop)
	{
		GameObject newPrefab = UnityUtils.InstantiateFromPrefab(troopResultHeaderComponent, transform);
		ComponentPanelTroopResultsHeader newPrefabComponent = newPrefab.GetComponent<ComponentPanelTroopResultsHeader>();

		string overrideName = null;
		// A playerUid of zero or less names the group after the world location type, and any type
		// not listed falls through to the testing-station label. With no locationSubtype, the name
		// stays null.
		if(troop.playerUid <= 0)
		{
			if(displayData.locationSubtype != null)
			{
				WorldLocationBaseType baseType = EnumUtils.GetWorldLocationBaseType(displayData.locationSubtype);

				if(baseType == WorldLocationBaseType.Aliens)
				{
					overrideName = LanguageContext.GetScriptLanguageEntry("alien_text");
				}
				else if(baseType == WorldLocationBaseType.BlackOpsSector)
				{
					overrideName = LanguageContext.GetScriptLanguageEntry("blackopsteam_text");
				}
				else if(baseType == WorldLocationBaseType.CrashedDropship)
				{
					overrideName = LanguageContext.GetScriptLanguageEntry("downed_dropship_text");
				}
				else
				{
					overrideName = LanguageContext.GetScriptLanguageEntry("covert_testing_station_text");
				}
			}
		}
		else
		{
			overrideName = Player.GetDisplayName(troop.playerName);
		}


		newPrefabComponent.SetHeader(troop.playerUid, overrideName);

		return newPrefab;
	}

	GameObject SpawnUnitUIPrefab(Transform transform, Unit unit, long deaths)
	{
		GameObject newPrefab = UnityUtils.InstantiateFromPrefab(troopResultComponent, transform);
		ComponentPanelTroopResults newPrefabComponent = newPrefab.GetComponent<ComponentPanelTroopResults>();

		// Each row receives the unit's name, its quantity and its subtype's deaths; the last two
		// arguments are always true and 0.
		newPrefabComponent.setUnitData( unit.Name, unit.Quantity, deaths, true, 0);

		return newPrefab;
	}
	
	GameObject SpawnTurretUIPrefab(Transform transform, double? value )
	{
		GameObject newPrefab = UnityUtils.InstantiateFromPrefab(turretAttackComponent, transform);
		ComponentPanelTurretAttack newPrefabComponent = newPrefab.GetComponent<ComponentPanelTurretAttack>();
		
		newPrefabComponent.setTurretData( value );
		
		return newPrefab;
	}
	
	void OnEnable() 
	{
		// This relies on SetDisplayData having been called before activation, since PopulatePanel
		// reads displayData right away.
		PopulatePanel();

		StartCoroutine(SnapScrollRect());
	}

	IEnumerator SnapScrollRect()
	{
		// Waiting until the end of the frame lets the newly spawned rows lay out first. Setting
		// normalizedPosition to (1,1) then moves both axes to their maximum, which for vertical
		// scrolling is the top.
		yield return UnityUtils.WaitEndOfFrame;
		
		if(scrollRect != null)
		{
			scrollRect.normalizedPosition = Vector2.one;
		}
	}
	
	void OnDisable() 
	{
		// Hero widgets are reactivated, spawned rows destroyed, and the damage and reward
		// visibility reset, so the next PopulatePanel starts from the state its branches assume.
		FlipHeroActiveUI(currentPlayerHeroPortrait, currentPlayerHeroStatus, currentPlayerHeroName, currentPlayerHeroLevel, currentPlayerNoHero, true);
		FlipHeroActiveUI(enemyHeroPortrait, enemyHeroStatus, enemyHeroName, enemyHeroLevel, enemyPlayerNoHero, true);
		UnityUtils.ClearGameObjectList(currentPlayerUIObjectList);
		UnityUtils.ClearGameObjectList(enemyPlayerUIObjectList);
		UnityUtils.ClearGameObjectList(rewardObjectList);

		cityDamageText.gameObject.SetActive(false);
		
		battleResult.gameObject.SetActive(true);
		rewardContainer.SetActive(true);

	}

	public void OnMessageClick()
	{
		// Messaging targets the enemy column's player, taken with the same true argument used to
		// fill that column.
		long uid = CombatMarchNotificationComponent.GetPlayerUid(displayData, true);
		
		PlayerContainer playerContainer = Player.GetContainer(uid);
		Player player = playerContainer.LookupPlayer();
		
		// When the player is not cached, a lookup task is started and the chat opens later from
		// OnPlayerUpdateEvent. If the task fails to start, only a warning is logged.
		if(player == null)
		{
			PlayerLookupTask lookupTask = new PlayerLookupTask(uid);
			if(lookupTask.Execute())
			{
				PlayerEvents.Get().PlayerUpdateEvent += OnPlayerUpdateEvent;
			}
			else
			{
				LogUtils.LogWarning( "Failed to lookupPlayer");
			}
		}
		else
		{
			ChatUtils.BeginConversation(this, player);
		}
	}
	
	protected void OnPlayerUpdateEvent(object sender, EventArgs e)
	{
		PlayerUpdateEventArgs args = e as PlayerUpdateEventArgs;
		// Updates about any other player are ignored, and the handler stays subscribed for them.
		if(args.Player == null || args.Player.UniqueId != CombatMarchNotificationComponent.GetPlayerUid(displayData, true))
		{
			return;
		}
		
		Player player = Player.GetCurrentPlayer();
		// The handler removes itself only when the current player and its controller exist;
		// otherwise it stays subscribed, and each later matching update opens the chat again.
		if(player != null && player.Controller != null)
		{
			PlayerEvents.Get().PlayerUpdateEvent -= OnPlayerUpdateEvent;
		}
		
		ChatUtils.BeginConversation(this, args.Player);
		
	}

	public void OnGoToClick()
	{
		// The activity stack is closed before the map jump in both branches.
		ActivityManager.Close();

		MainHUDPanel 		UIIndicator		= UIController.GetUIController().mainHudPanel;
		HudStateManager 	UIStateManager 	= UIIndicator.hudStateManager;

		// When not on the world map the jump waits for the state change; the handler is added here
		// and removes itself once the world map is showing.
		if (HudStateManager.GetHudState() != HudState.World) 
		{
			UIStateManager.ShowWorld(false);
			UIStateManager.OnStateChanged += OnWorldMapTransitionComplete;
		}
		else 
		{
			// On the world map already, the handler is called directly with World, so it zooms at
			// once.
			OnWorldMapTransitionComplete(HudState.World);
		}
	}

	void OnWorldMapTransitionComplete(HudState state) 
	{
		// Intermediate states are ignored, so the handler stays subscribed until the world state
		// arrives.
		if (state != HudState.World) 
		{
			return;
		}

		UIController.GetUIController().mainHudPanel.hudStateManager.OnStateChanged -= OnWorldMapTransitionComplete;

		GameScene scene = GameScene.Get();
		
		// The camera centres on the enemy column's coordinates, truncated to ints.
		Vector2 coords = CombatMarchNotificationComponent.GetPlayerPosition(displayData, true);
		scene.worldMapController.ZoomToLocation((int) coords.x, (int) coords.y);
	}

	public void OnAttackClick()
	{
		ActivityManager.Close();
		
		MainHUDPanel 		UIIndicator		= UIController.GetUIController().mainHudPanel;
		HudStateManager 	UIStateManager 	= UIIndicator.hudStateManager;
		
		// The same wait-for-world pattern as OnGoToClick is used, with a separate handler that
		// also opens the march panel.
		if(HudStateManager.GetHudState() != HudState.World) 
		{
			UIStateManager.ShowWorld(false);
			UIStateManager.OnStateChanged += OnWorldMapAttackTransitionComplete;
		}
		else 
		{
			OnWorldMapAttackTransitionComplete(HudState.World);
		}
	}
	
	void OnWorldMapAttackTransitionComplete(HudState state) 
	{
		if (state != HudState.World) 
		{
			return;
		}

		UIController.GetUIController().mainHudPanel.hudStateManager.OnStateChanged -= OnWorldMapAttackTransitionComplete;
		
		GameScene scene = GameScene.Get();
		
		Vector2 coords = CombatMarchNotificationComponent.GetPlayerPosition(displayData, true);
		scene.worldMapController.ZoomToLocation((int) coords.x, (int) coords.y);
		
		UIController 	UI 		= UIController.GetUIController();
		MarchStartPanel panel 	= UI.marchUI.marchStartPanel;

		// The march panel is set up for a destroy attack on the same truncated enemy coordinates
		// the map just zoomed to, then shown.
		panel.Init(MarchIntent.AttackPlayerDestroy, new RealmVector((int)coords.x, (int)coords.y),null);

		ActivityManager.Show(panel);
	}
}
