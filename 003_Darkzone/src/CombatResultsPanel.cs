/*
 * Shows an animated summary of one finished battle from a CombatDisplayData set through
 * SetDisplayData before the panel is enabled. Each OnEnable resets every widget to transparent or
 * empty, then the handle methods fill the texts and sprites and queue tweens on two DOTween
 * sequences: panelSequence for the header, section reveal and buttons, and infoSequence for the
 * slider and reward icon effects. infoSequence is delayed by panelSequence's full duration so the
 * two run one after the other. The static GetReward and GetAllMarchCurrencies helpers build the
 * reward and currency lists from the display data and location molds without touching the panel.
 * OnDisable hides the sections again and restores the HUD music.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;
using System;
using System.Collections.Generic;
using DG.Tweening;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using UnityEngine;
using UnityEngine.UI;
using Sequence = DG.Tweening.Sequence;

public class CombatResultsPanel : WindowPanel
{
	/// <summary>
	/// Parent for the shine effects spawned over reward icons when they land.
	/// </summary>
	public RectTransform container;
	public Image combatIcon;
	/// <summary>
	/// Cached in Awake before any entrance tween moves the icon; initPanel and the header tween
	/// both need the resting position.
	/// </summary>
	private Vector2 combatIconDefaultPos;
	public Image combatHeaderBackgroundL;
	public Image combatHeaderBackgroundR;
	/// <summary>
	/// Resting position shared by both banner halves; the right half is placed from the left half's
	/// value.
	/// </summary>
	private Vector2 combatHeaderBackgroundDefaultPos;
	/// <summary>
	/// Twice the banner's resting y, so initPanel puts the header at y minus this, which is the
	/// mirror of its rest. With a resting y of 100 the header starts at -100 and slides up to 100;
	/// a resting y of 0 gives no slide.
	/// </summary>
	private float combatHeaderOffsetY;
	public Text mainHeaderText;
	public Text subHeaderText;
	public Text acquiedLostText;
	public GameObject currencyPrefab;
	public Transform spawnableArea;
	public GameObject locationContainer;
	public GameObject heroContainer;
	public Text troopLostWithValue;
	public Text troopsDestroyedWithValue;
	public Text extraImportantText;
	public Button viewReportButton;
	public Button closeButton;

	/// <summary>
	/// Input for every handle method; it stays set after the panel closes and is reused by
	/// OnViewReportButtonPress.
	/// </summary>
	private CombatDisplayData displayData;
	/// <summary>
	/// Outcome chosen for the header; PlayOutcomeVOSound reads it later, when the banner tween
	/// completes.
	/// </summary>
	private CombatOutcome DisplayOutcome;

	/// <summary>
	/// Each Translate attribute pairs a language key with English text; the keys are looked up at
	/// runtime and passed to HandleSettingHeaderData as sub-header strings.
	/// </summary>
	[Translate("You annihilated ", false)]
	private static readonly string youAnnihilatedText = "you_annihilated_text";
	[Translate("You were annihilated by ", false)]
	private static readonly string youWereAnnihilatedByText = "you_were_annihilated_by_text";
	[Translate("Your forces been defeated by ", false)]
	private static readonly string yourForcesHavebeenDefeatedFromText = "your_forces_have_been_defeated_from_text";
	[Translate("You have defeated ", false)]
	private static readonly string youHaveDefeatedText = "you_have_defeated_text";
	[Translate("All forces have been Annihilated", false)]
	private static readonly string bothSidesAnnihilatedText = "both_side_annihilated_text";
	[Translate("The battle with {player} was a stalemate.", false)]
	private static readonly string battleStalemateText = "battle_stalemate_text";

	/// <summary>
	/// Fully transparent white; initPanel sets widgets to it so DOFade(1) can reveal them.
	/// </summary>
	private static Color ClearWhite = new Color(1, 1, 1, 0);

	//animation rules
	private static float HeaderMoveTime = 1.0f;
	private static float FadeInTime = 0.3f;
	private static float TextDrawTime = 0.3f;
	private static float SliderTime = 1.0f;
	/// <summary>
	/// Icons start 20 times their size and shrink to 1 over CurrencyZoomScaleTime, giving the
	/// slam-in look.
	/// </summary>
	private static Vector3 CurrencyZoomScale = new Vector3(20.0f, 20.0f, 20.0f);
	private static float CurrencyZoomScaleTime = 0.5f;
	/// <summary>
	/// Stagger between successive icon zooms: icon n starts n × 0.25 s after infoSequence begins.
	/// </summary>
	private static float CurrencyZoomGapTime = 0.25f;
	private static Vector3 CurrencyPunchScale = new Vector3(1.01f, 1.01f, 1.01f);
	private static float CurrencyPunchScaleTime = 0.3f;
	private static float ShineDuration = 1.0f;

	#region City Damage
	public Slider cityDamageSlider;
	public Image cityDamageSliderBackground;
	public Image cityDamageSliderFill;
	public Text cityDamageText;
	#endregion

	#region Captured Hero
	public Image heroPortrait;
	public Text heroNameAndLevel;
	#endregion

	#region Location
	public Image locationBackground;
	public Image locationImage;
	#endregion

	public GameObject shineVictoryPrefab;
	public GameObject shineDefeatPrefab;
	public GameObject shineDrawPrefab;
	/// <summary>
	/// Shine prefab picked by the outcome in HandleSettingHeaderData and used by SpawnShineEffect
	/// for each landed icon.
	/// </summary>
	private GameObject shinePrefab;

	/// <summary>
	/// Spawned reward and currency rows; replaced with a new list each time rows are spawned and
	/// cleared in OnDisable.
	/// </summary>
	private List<GameObject> currencyObjectList;

	/// <summary>
	/// Header slide, section texts and fades and button fades, in append order; rebuilt on every
	/// OnEnable.
	/// </summary>
	private Sequence panelSequence;
	/// <summary>
	/// Slider drain and icon zooms; OnEnable prefixes it with a wait equal to panelSequence's
	/// length.
	/// </summary>
	private Sequence infoSequence;

	/// <summary>
	/// Must be called before the panel is enabled, because OnEnable reads displayData at once.
	/// </summary>
	public void SetDisplayData(CombatDisplayData displayData)
	{
		this.displayData = displayData;
	}

	void Awake()
	{
		// Unity runs Awake before the first OnEnable, so the layout positions are captured before
		// initPanel moves anything.
		combatIconDefaultPos = combatIcon.GetComponent<RectTransform>().anchoredPosition;
		combatHeaderBackgroundDefaultPos = combatHeaderBackgroundL.GetComponent<RectTransform>().anchoredPosition;

		combatHeaderOffsetY = combatHeaderBackgroundDefaultPos.y * 2.0f;
	}

	void OnEnable()
	{
		// Must come first: it creates the two sequences the other handle methods append to, and
		// clears texts left from the last showing.
		initPanel();

		// Appended first, so the header slide is the opening step of panelSequence.
		handleDisplayingBattleStatusHeader();

		handleInformationSection();

		// Troop texts are joined rather than appended, so they start together with the last step
		// queued by the sections above.
		HandleTroopsSection();

		handleExtraInformation();

		//play end so that the delay works, our hack to get the correct timing on the second sequence
		panelSequence.Play();

		// Duration(true) includes loops, so infoSequence's existing tweens, including the
		// staggered Inserts, all shift later by the whole panel animation.
		infoSequence.PrependInterval(panelSequence.Duration(true));

		infoSequence.Play();
	}

	void OnDisable()
	{
		// Undoes the section activations made by the display methods, so the next showing starts
		// with only the sections its own data turns on.
		cityDamageSlider.gameObject.SetActive( false );
		cityDamageText.gameObject.SetActive( false );

		UnityUtils.ClearGameObjectList(currencyObjectList);

		heroPortrait.transform.parent.gameObject.SetActive(false);

		heroNameAndLevel.gameObject.SetActive(false);

		locationBackground.gameObject.SetActive(false);

		UIController uiController = UIController.GetUIController();

		if (uiController != null)
		{

			// Returns the music to whatever the HUD's current state asks for; skipped when no
			// UIController exists.
			MusicManager.Instance.SetMusic(uiController.mainHudPanel.hudStateManager.GetCurrentHUDMusicType());
		}
	}

	private void initPanel()
	{
		// New sequences each showing; tweens from a previous showing are not appended to.
		panelSequence = DOTween.Sequence();
		infoSequence = DOTween.Sequence();

		// Pushes the icon and both banner halves to the mirrored start position that
		// HandleSettingHeaderData tweens back from.
		combatIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(combatIconDefaultPos.x, combatIconDefaultPos.y - combatHeaderOffsetY);
		combatHeaderBackgroundL.GetComponent<RectTransform>().anchoredPosition = new Vector2(combatHeaderBackgroundDefaultPos.x, combatHeaderBackgroundDefaultPos.y - combatHeaderOffsetY);
		combatHeaderBackgroundR.GetComponent<RectTransform>().anchoredPosition = combatHeaderBackgroundL.GetComponent<RectTransform>().anchoredPosition;

		viewReportButton.GetComponent<Image>().color = ClearWhite;
		viewReportButton.GetComponentInChildren<Text>().color = ClearWhite;

		closeButton.GetComponent<Image>().color = ClearWhite;
		closeButton.GetComponentInChildren<Text>().color = ClearWhite;

		subHeaderText.text = string.Empty;
		acquiedLostText.text = string.Empty;

		locationBackground.color = ClearWhite;
		locationImage.color = ClearWhite;

		cityDamageSliderBackground.color = ClearWhite;
		cityDamageSliderFill.color = ClearWhite;
		cityDamageText.color = ClearWhite;

		heroNameAndLevel.text = string.Empty;

		heroPortrait.color = ClearWhite;
		heroPortrait.transform.parent.gameObject.GetComponent<Image>().color = ClearWhite;

		troopLostWithValue.text = string.Empty;
		troopsDestroyedWithValue.text = string.Empty;
		extraImportantText.text = string.Empty;

		// All three optional sections start hidden; handleInformationSection turns on at most the
		// one chosen.
		locationContainer.SetActive(false);
		spawnableArea.gameObject.SetActive(false);
		heroContainer.gameObject.SetActive(false);
	}

	private void handleDisplayingBattleStatusHeader()
	{
		// The opponent's name, used in every sub-header except the all-annihilated draw, which
		// passes null.
		var playName = CombatMarchNotificationComponent.GetPlayerName(displayData, true);

		DisplayOutcome = CombatMarchNotificationComponent.GetMarchOutcomeForDisplay(displayData);

		// Each of the six outcomes picks a matching icon, banner, title key, sub-header key and
		// shine prefab. Any other value leaves the header untouched and shinePrefab unset.
		switch (DisplayOutcome)
		{
			case CombatOutcome.DefeatAnnihilation:
				HandleSettingHeaderData(CombatResultSprites.DefeatIcon, CombatResultSprites.DefeatBanner, "defeat_text", youWereAnnihilatedByText, playName, shineDefeatPrefab);
				break;

			case CombatOutcome.DefeatPower:
				HandleSettingHeaderData(CombatResultSprites.DefeatIcon, CombatResultSprites.DefeatBanner, "defeat_text", yourForcesHavebeenDefeatedFromText, playName, shineDefeatPrefab);
				break;

			case CombatOutcome.DrawAnnihilation:
				HandleSettingHeaderData(CombatResultSprites.DrawIcon, CombatResultSprites.DrawBanner, "draw_text", bothSidesAnnihilatedText, null, shineDrawPrefab);
				break;

			case CombatOutcome.DrawPower:
				HandleSettingHeaderData(CombatResultSprites.DrawIcon, CombatResultSprites.DrawBanner, "draw_text", battleStalemateText, playName, shineDrawPrefab);
				break;

			case CombatOutcome.VictoryAnnihilation:
				HandleSettingHeaderData(CombatResultSprites.VictoryIcon, CombatResultSprites.VictoryBanner, "victory_text", youAnnihilatedText, playName, shineVictoryPrefab);
				break;

			case CombatOutcome.VictoryPower:
				HandleSettingHeaderData(CombatResultSprites.VictoryIcon, CombatResultSprites.VictoryBanner, "victory_text", youHaveDefeatedText, playName, shineVictoryPrefab);
				break;
		}
	}

	/// <summary>
	/// Picks one content section by priority: march currencies first, else city or outpost damage,
	/// else a captured hero, else location rewards on a win.
	/// </summary>
	private void handleInformationSection()
	{
		List<Currency> currencyList = new List<Currency>();

		// Null when the data holds no currencies, which the following check treats the same as an
		// empty list.
		currencyList = GetAllMarchCurrencies(displayData);

		//give currency priority because it's a pain to see things happening like rescueing heros
		if (currencyList != null && currencyList.Count > 0)
		{
			// The row text says lost when the target's owner uid matches the uid GetPlayerUid
			// returns, and acquired otherwise.
			spawnableArea.gameObject.SetActive(true);

			var playerUid = CombatMarchNotificationComponent.GetPlayerUid(displayData, false);

			if (displayData.targetOwnerUid == playerUid)
			{
				{
					panelSequence.Append( acquiedLostText.DOText( LanguageContext.GetScriptLanguageEntry( "lost_text" ), TextDrawTime ) );
				}
			}
			else
			{
				{
					panelSequence.Append( acquiedLostText.DOText( LanguageContext.GetScriptLanguageEntry( "acquired_text" ), TextDrawTime ) );
				}
			}

			currencyObjectList = new List<GameObject>();

			for (int i = 0; i < currencyList.Count; i++)
			{
				// The loop index sets the stagger, so row i zooms in at i × CurrencyZoomGapTime.
				currencyObjectList.Add(SpawnCurrencyUIPrefab(currencyList[i], i));
			}
		}
		else
		{
			// Same owner comparison as above: the damage text is worded as taken when the owner
			// matches and dealt otherwise, and the bool picks the background material.
			if (displayData.cityDamage != null)
			{
				locationContainer.SetActive(true);

				var playerUid = CombatMarchNotificationComponent.GetPlayerUid(displayData, false);

				if (displayData.targetOwnerUid == playerUid)
				{
					DisplayCityOrOutpostDamage(LanguageContext.GetScriptLanguageEntry("city_damage_taken_text"), false);
				}
				else
				{
					DisplayCityOrOutpostDamage(LanguageContext.GetScriptLanguageEntry("city_damage_dealt_text"), true);
				}
			}
			else if (displayData.capturedHero != null)
			{
				// Owner matching means the player's hero was captured; otherwise the player
				// captured one.
				heroContainer.SetActive(true);

				var playerUid = CombatMarchNotificationComponent.GetPlayerUid(displayData, false);

				if (displayData.targetOwnerUid == playerUid)
				{
					DisplayCapturedHero(LanguageContext.GetScriptLanguageEntry("your_hero_captured_text"));
				}
				else
				{
					DisplayCapturedHero(LanguageContext.GetScriptLanguageEntry("you_have_captured_text"));
				}
			}
			else if (!String.IsNullOrEmpty(displayData.locationSubtype))
			{
				// Checks the raw displayData.outcome, not DisplayOutcome. Only the two victory
				// outcomes show location rewards, and nothing is shown for other outcomes.
				if (displayData.outcome == CombatOutcome.VictoryAnnihilation || displayData.outcome == CombatOutcome.VictoryPower)
				{
					var locationMold = MoldManager.Get().GetMold<LocationMold>(displayData.locationSubtype);

					if (locationMold == null)
					{
						LogUtils.LogError("Missing location mold: " + displayData.locationSubtype);
					}
					else
					{
						// A mold with a reward block shows the reward area even before any rows
						// are counted.
						if (locationMold.reward != null)
						{
							spawnableArea.gameObject.SetActive(true);
						}
					}

					DisplayRewards(displayData);

					// DisplayRewards always assigns a fresh list, so this count is the number of
					// rows it just spawned.
					if (currencyObjectList.Count > 0)
					{
						spawnableArea.gameObject.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns rows for items, then units, then caches, then currencies, one row per entry. Each
	/// non-empty group queues the acquired text again.
	/// </summary>
	private void DisplayRewards(CombatDisplayData displayData)
	{
		List<Item> rewardItems = GetRewardItems(displayData, displayData.outcome);

		currencyObjectList = new List<GameObject>();

		// Running count of rows already spawned, so the stagger continues across groups. With 2
		// items and 1 unit, the unit row gets index 2 and starts zooming at 0.5 s.
		int iterator = 0;

		if (rewardItems.Count > 0)
		{
			{
				panelSequence.Append( acquiedLostText.DOText( LanguageContext.GetScriptLanguageEntry( "acquired_text" ), TextDrawTime ) );
			}

			for (int i = 0; i < rewardItems.Count; i++)
			{
				currencyObjectList.Add(SpawnItemUIPrefab(rewardItems[i], i + iterator));
			}

			iterator += rewardItems.Count;
		}

		List<Unit> rewardUnits = GetRewardUnits(displayData, displayData.outcome);

		if (rewardUnits.Count > 0)
		{
			{
				panelSequence.Append( acquiedLostText.DOText( LanguageContext.GetScriptLanguageEntry( "acquired_text" ), TextDrawTime ) );
			}

			for (int i = 0; i < rewardUnits.Count; i++)
			{
				currencyObjectList.Add(SpawnUnitPrefab(rewardUnits[i], i + iterator));
			}

			iterator += rewardUnits.Count;
		}

		List<Cache> rewardCaches = GetRewardCache(displayData, displayData.outcome);

		if (rewardCaches.Count > 0)
		{
			{
				panelSequence.Append( acquiedLostText.DOText( LanguageContext.GetScriptLanguageEntry( "acquired_text" ), TextDrawTime ) );
			}

			for (int i = 0; i < rewardCaches.Count; i++)
			{
				currencyObjectList.Add(SpawnCacheUIPrefab(rewardCaches[i], i + iterator));
			}

			iterator += rewardCaches.Count;
		}

		List<Currency> rewardCurrency = GetRewardCurrency(displayData, displayData.outcome);

		if (rewardCurrency.Count > 0)
		{
			{
				panelSequence.Append( acquiedLostText.DOText( LanguageContext.GetScriptLanguageEntry( "acquired_text" ), TextDrawTime ) );
			}

			for (int i = 0; i < rewardCurrency.Count; i++)
			{
				currencyObjectList.Add(SpawnCurrencyUIPrefab(rewardCurrency[i], i + iterator));
			}

			iterator += rewardCurrency.Count;
		}
	}

	/// <summary>
	/// Same pattern as the other Spawn methods: instantiate the shared row prefab under
	/// spawnableArea, fill it, then queue its entrance with UIPrefabInit.
	/// </summary>
	private GameObject SpawnCacheUIPrefab(Cache cache, int index)
	{
		GameObject spawnableObj = UnityUtils.InstantiateFromPrefab(currencyPrefab, spawnableArea);

		var currencyComponent = spawnableObj.GetComponent<ComponentCombatAquiredLost>();

		currencyComponent.SetCache(cache);

		UIPrefabInit(currencyComponent, index);

		return spawnableObj;
	}

	/// <summary>
	/// Scales each reward entry by the number of times the reward was granted. An entry of quantity
	/// 2 granted 3 times adds one item of quantity 6.
	/// </summary>
	private static void AddItems(List<Item> rewardList, List<Item> items, int quantity)
	{
		foreach (var reward in items)
		{
			var newItem = Item.Create(reward.Subtype, (reward.Quantity * quantity));

			rewardList.Add(newItem);
		}
	}

	private static void AddUnits(List<Unit> rewardList, List<Unit> units, int quantity)
	{
		// Read once for the whole list; every created unit belongs to the current player.
		var playerUid = Player.GetCurrentPlayer().UniqueId;

		foreach (var reward in units)
		{
			var newUnit = Unit.Create(reward.Subtype, playerUid, (reward.Quantity * quantity));

			rewardList.Add(newUnit);
		}
	}

	/// <summary>
	/// Collects hero reward and random reward items for any outcome. Location mold items are added
	/// only on VictoryAnnihilation.
	/// </summary>
	public static List<Item> GetRewardItems(CombatDisplayData displayData, CombatOutcome outcome)
	{
		var rewardItems = new List<Item>();

		AddHeroRewardItems(displayData, rewardItems);

		AddRandomRewardItems(displayData, rewardItems);

		if (outcome == CombatOutcome.VictoryAnnihilation)
		{
			AddLocationRewardItems(displayData, rewardItems);
		}

		return rewardItems;
	}

	private static void AddHeroRewardItems(CombatDisplayData displayData, List<Item> rewardList)
	{
		// A null or non-positive quantity skips the hero reward entirely, so no zero-quantity
		// items are produced.
		if (displayData.heroReward != null && displayData.heroRewardQuantity != null && displayData.heroRewardQuantity > 0)
		{
			AddItems(rewardList, displayData.heroReward.GetItems(), (int)displayData.heroRewardQuantity);
		}
	}

	private static void AddRandomRewardItems(CombatDisplayData displayData, List<Item> rewardList)
	{
		if (displayData.reward != null && displayData.rewardQuantity != null && displayData.rewardQuantity > 0)
		{
			AddItems(rewardList, displayData.reward.GetItems(), (int)displayData.rewardQuantity);
		}
	}

	private static void AddLocationRewardItems(CombatDisplayData displayData, List<Item> rewardList)
	{
		var locationMold = MoldManager.Get().GetMold<LocationMold>(displayData.locationSubtype);

		if (locationMold == null)
		{
			// An unknown location subtype is logged and adds nothing; the items gathered before
			// this call are still returned.
			LogUtils.LogError("No locationMold for subtype" +
				" [locationSubtype="+displayData.locationSubtype+"]"
			);
			return;
		}

		if (locationMold.reward != null && locationMold.reward.items != null)
		{
			for (int i = 0; i < locationMold.reward.items.Length; i++)
			{
				rewardList.Add((Item)locationMold.reward.items[i]);
			}
		}
	}

	/// <summary>
	/// Follows the same three sources as GetRewardItems, but a missing location mold is skipped
	/// without logging.
	/// </summary>
	public static List<Unit> GetRewardUnits(CombatDisplayData displayData, CombatOutcome outcome)
	{
		var rewardUnits = new List<Unit>();

		if (displayData.heroReward != null && displayData.heroRewardQuantity != null && displayData.heroRewardQuantity > 0)
		{
			AddUnits(rewardUnits, displayData.heroReward.GetUnits(), (int)displayData.heroRewardQuantity);
		}

		if (displayData.reward != null && displayData.rewardQuantity != null && displayData.rewardQuantity > 0)
		{
			AddUnits(rewardUnits, displayData.reward.GetUnits(), (int)displayData.rewardQuantity);
		}

		if (outcome == CombatOutcome.VictoryAnnihilation)
		{
			var locationMold = MoldManager.Get().GetMold<LocationMold>(displayData.locationSubtype);

			if (locationMold != null && locationMold.reward != null && locationMold.reward.units != null)
			{
				for (int i = 0; i < locationMold.reward.units.Length; i++)
				{
					rewardUnits.Add((Unit)locationMold.reward.units[i]);
				}
			}
		}

		return rewardUnits;
	}

	/// <summary>
	/// Caches come only from the location mold on VictoryAnnihilation; any other outcome, or a
	/// missing mold, gives an empty list.
	/// </summary>
	public static List<Cache> GetRewardCache(CombatDisplayData displayData, CombatOutcome outcome)
	{
		var rewardCache = new List<Cache>();

		if (outcome == CombatOutcome.VictoryAnnihilation)
		{
			var locationMold = MoldManager.Get().GetMold<LocationMold>(displayData.locationSubtype);

			if (locationMold != null && locationMold.reward != null && locationMold.reward.caches != null)
			{
				for (int i = 0; i < locationMold.reward.caches.Length; i++)
				{
					rewardCache.Add((Cache)locationMold.reward.caches[i]);
				}
			}
		}

		return rewardCache;
	}

	/// <summary>
	/// Same rule as GetRewardCache, applied to the mold's currencies.
	/// </summary>
	public static List<Currency> GetRewardCurrency(CombatDisplayData displayData, CombatOutcome outcome)
	{
		var rewardCurrency = new List<Currency>();

		if (outcome == CombatOutcome.VictoryAnnihilation)
		{
			var locationMold = MoldManager.Get().GetMold<LocationMold>(displayData.locationSubtype);

			if (locationMold != null && locationMold.reward != null && locationMold.reward.currencies != null)
			{
				for (int i = 0; i < locationMold.reward.currencies.Length; i++)
				{
					rewardCurrency.Add((Currency)locationMold.reward.currencies[i]);
				}
			}
		}

		return rewardCurrency;
	}

	/// <summary>
	/// Sets up the location graphic and an animated health slider. The slider starts at the health
	/// before the battle and drains to the remaining health once infoSequence runs.
	/// </summary>
	private void DisplayCityOrOutpostDamage(string displayString, bool isAttacker)
	{
		cityDamageSlider.gameObject.SetActive( true );
		cityDamageText.gameObject.SetActive(true);
		locationBackground.gameObject.SetActive(true);

		Sprite locationBackgroundSprite;
		Sprite locationImageSprite;
		Material locationBackgroundMat;

		var marchResources = ResourceManager.GetMarchResources();

		// cityDamage is nullable; the caller only gets here when it has a value.
		var damage = (long)displayData.cityDamage;

		// The sprite and the hue-shift material are picked by city subtype and by isAttacker; a
		// home city uses its city icon, and any other subtype is shown as an outpost.
		if (displayData.citySubtype.Equals("home"))
		{
			locationBackgroundMat = (isAttacker) ? null : marchResources.defenderHueShift;

			locationBackgroundSprite = marchResources.iconCity;

			DisplayLocationGFX(marchResources.iconCityBackground, locationBackgroundMat, locationBackgroundSprite, displayString, LanguageContext.GetScriptLanguageEntry("city_text"), damage);
		}
		else
		{
			locationBackgroundMat = (isAttacker) ? marchResources.defenderHueShift : null;

			// Outposts whose core subtype is outpost_harvest get the harvest icon; any other core
			// subtype gets the strategic icon.
			locationImageSprite = (displayData.cityCoreSubtype.Equals("outpost_harvest")) ? marchResources.iconOutpostHarvest : marchResources.iconOutpostStrategic;

			DisplayLocationGFX(marchResources.iconOutpostBackground, locationBackgroundMat, locationImageSprite, displayString, LanguageContext.GetScriptLanguageEntry("outpost_text"), damage);
		}

		long maxHealth = 0;

		// Fixed maximum health per city type: 5000 for a home and 2500 for an outpost. Other types
		// leave it at 0.
		switch (EnumUtils.GetCityType(displayData.citySubtype))
		{
			case CityType.home:
				maxHealth = 5000;
				break;
			case CityType.outpost:
				maxHealth = 2500;
				break;
		}

		//we need to calculate the starting health from the damage taken to get to our expected health below
		var startHealth = (long)displayData.cityLifeRemaining + damage;

		// Example: a home with 3000 left after 1000 damage starts at 4000 of 5000 (0.8) and drains
		// to 3000 (0.6).
		cityDamageSlider.maxValue = maxHealth;
		cityDamageSlider.value = startHealth;

		//display a number that matches the slider to start
		float startPercent = (float)startHealth / maxHealth;
		float endPercent = (float)displayData.cityLifeRemaining / maxHealth;

		cityDamageText.text = CostUtils.DisplayDoublePercentageRound1DP(startPercent);

		// The location art and slider fade in as one step, because each Join starts with the
		// background fade.
		panelSequence.Append(locationBackground.DOFade(1.0f, FadeInTime));

		panelSequence.Join(locationImage.DOFade(1.0f, FadeInTime));

		panelSequence.Join(cityDamageSliderBackground.DOFade(1.0f, FadeInTime));
		panelSequence.Join(cityDamageSliderFill.DOFade(1.0f, FadeInTime));
		panelSequence.Join(cityDamageText.DOFade(1.0f, FadeInTime));

		// The slider drains while the old percentage fades out. The zero-length DOText swaps in
		// the end percentage, which then fades back in.
		infoSequence.Append(cityDamageSlider.DOValue((float)displayData.cityLifeRemaining, SliderTime).SetEase(Ease.InOutQuad));

		infoSequence.Join(cityDamageText.DOFade(0.0f, FadeInTime));
		infoSequence.Append( cityDamageText.DOText(CostUtils.DisplayDoublePercentageRound1DP(endPercent), 0.0f));
		infoSequence.Join(cityDamageText.DOFade(1.0f, FadeInTime));
	}

	/// <summary>
	/// displayString is a format string: {0} gets the translated location name and {1} the damage
	/// amount.
	/// </summary>
	private void DisplayLocationGFX(Sprite LocationBackground, Material LocationBackgroundMat, Sprite LocationImage, string displayString, string Name, long damage)
	{
		locationBackground.sprite = LocationBackground;
		locationBackground.material = LocationBackgroundMat;

		locationImage.sprite = LocationImage;

		{
			panelSequence.Append( acquiedLostText.DOText( string.Format( displayString, Name, damage ), TextDrawTime ) );
		}
	}

	/// <summary>
	/// The rank string comes from the hero's level, and the row reads as rank, name, translated
	/// level word and level number.
	/// </summary>
	private void DisplayCapturedHero(string displayString)
	{
		heroPortrait.transform.parent.gameObject.SetActive(true);
		heroNameAndLevel.gameObject.SetActive(true);

		HeroAvatarType icon = (HeroAvatarType)displayData.capturedHero.icon;
		heroPortrait.sprite = ResourceManager.GetHeroLargeSpriteResource(EnumUtils.GetHeroLargeAvatarSpriteName(icon));

		var heroName = displayData.capturedHero.name;
		var heroRank = EnumUtils.GetHeroRankPrefixFromLevel(displayData.capturedHero.GetLevel());
		var heroRankStr = GameScene.GetHeroRank(heroRank);

		var levelText = LanguageContext.GetScriptLanguageEntry("level_generic_text");

		panelSequence.Append( acquiedLostText.DOText( displayString, TextDrawTime ) );

		{
			panelSequence.Append( heroNameAndLevel.DOText( heroRankStr + " " + heroName + " - " + levelText + " " + displayData.capturedHero.GetLevel(), TextDrawTime ) );
		}

		// The portrait and its frame fade in together with the name text appended just before.
		panelSequence.Join(heroPortrait.DOFade(1.0f, FadeInTime));
		panelSequence.Join(heroPortrait.transform.parent.gameObject.GetComponent<Image>().DOFade(1.0f, FadeInTime));
	}

	/// <summary>
	/// Attacked means the player defended, so losses are read from the defender and kills from the
	/// attacker. The attack and rally sources swap the two sides, and any other source leaves both
	/// texts empty.
	/// </summary>
	private void HandleTroopsSection()
	{
		if (displayData.source == NotificationSource.Attacked)
		{
			panelSequence.Join( troopLostWithValue.DOText( CalculateTotalUnitDeathsPerSide(displayData.combatResult.defender, "troops_lost_text"), TextDrawTime ) );
			panelSequence.Join( troopsDestroyedWithValue.DOText( CalculateTotalUnitDeathsPerSide(displayData.combatResult.attacker, "enemy_troops_destroyed_text"), TextDrawTime ) );
		}
		else if (displayData.source == NotificationSource.InteractAttackCity ||
			displayData.source == NotificationSource.InteractAttackMarch ||
			displayData.source == NotificationSource.InteractAttackNpc ||
			displayData.source == NotificationSource.InteractRally ||
			displayData.source == NotificationSource.InteractRallyNPC ||
			displayData.source == NotificationSource.InteractRallyMarch)
		{
			panelSequence.Join(troopLostWithValue.DOText(CalculateTotalUnitDeathsPerSide(displayData.combatResult.attacker, "troops_lost_text"), TextDrawTime));
			panelSequence.Join(troopsDestroyedWithValue.DOText(CalculateTotalUnitDeathsPerSide(displayData.combatResult.defender, "enemy_troops_destroyed_text"), TextDrawTime));
		}
	}

	private void handleExtraInformation()
	{
		// The rescued count fills the first format slot of either text. As with the other
		// sections, a matching owner selects the player-side wording.
		if (displayData.rescuedHeroes != null && displayData.rescuedHeroes.Count > 0)
		{
			extraImportantText.gameObject.SetActive(true);

			var playerUid = CombatMarchNotificationComponent.GetPlayerUid(displayData, false);

			if (displayData.targetOwnerUid == playerUid)
			{
				panelSequence.Join( extraImportantText.DOText( string.Format( LanguageContext.GetScriptLanguageEntry( "heros_rescued_text" ), displayData.rescuedHeroes.Count ), TextDrawTime ) );
			}
			else
			{
				panelSequence.Join( extraImportantText.DOText( string.Format( LanguageContext.GetScriptLanguageEntry( "you_have_rescued_text" ), displayData.rescuedHeroes.Count ), TextDrawTime ) );
			}
		} else
		{
			extraImportantText.gameObject.SetActive(false);
		}
	}

	private GameObject SpawnCurrencyUIPrefab(Currency currency, int index)
	{
		GameObject spawnableObj = UnityUtils.InstantiateFromPrefab(currencyPrefab, spawnableArea);

		var currencyComponent = spawnableObj.GetComponent<ComponentCombatAquiredLost>();

		currencyComponent.SetCurrency(currency, true);

		UIPrefabInit(currencyComponent, index);

		return spawnableObj;
	}

	private GameObject SpawnItemUIPrefab(Item item, int index)
	{
		GameObject spawnableObj = UnityUtils.InstantiateFromPrefab(currencyPrefab, spawnableArea);

		var currencyComponent = spawnableObj.GetComponent<ComponentCombatAquiredLost>();

		currencyComponent.SetItem(item);

		UIPrefabInit(currencyComponent, index);

		return spawnableObj;
	}

	private GameObject SpawnUnitPrefab(Unit unit, int index)
	{
		GameObject spawnableObj = UnityUtils.InstantiateFromPrefab( currencyPrefab, spawnableArea );

		var currencyComponent = spawnableObj.GetComponent<ComponentCombatAquiredLost>();

		currencyComponent.SetUnit(unit);

		UIPrefabInit(currencyComponent, index);

		return spawnableObj;
	}

	/// <summary>
	/// Hides the row, then queues its zoom, icon fade and value fade on infoSequence.
	/// </summary>
	private void UIPrefabInit(ComponentCombatAquiredLost component, int index)
	{
		component.icon.color = ClearWhite;
		component.icon.transform.localScale = CurrencyZoomScale;

		component.value.color = ClearWhite;

		// Each icon gets its own material instance, so the gleam tween in UIImpact changes only
		// this icon and not other images sharing the prefab's material.
		var iconMaterial = Instantiate(component.icon.material);
		component.icon.material = iconMaterial;

		{
			// Insert places the zoom at an absolute time, so the stagger does not depend on
			// earlier tweens. The icon fade then joins at that same start, and UIImpact fires when
			// the zoom lands.
			infoSequence.Insert(
				CurrencyZoomGapTime * index,
				component.icon.transform.DOScale(1.0f, CurrencyZoomScaleTime).SetEase(Ease.OutQuad).OnComplete( () =>
					{
						UIImpact(component);
					} )
			);
		}

		infoSequence.Join(component.icon.DOFade(1.0f, CurrencyZoomScaleTime).SetEase(Ease.OutQuad));

		// Value fades are appended at the current end of infoSequence, so row values show one
		// after another after the zooms. For two rows, row 0's value fades in at 0.5–0.8 s and row
		// 1's at 0.8–1.1 s.
		infoSequence.Append(component.value.DOFade(1.0f, FadeInTime));
	}

	/// <summary>
	/// Runs when an icon finishes shrinking: it adds a shine, a slight punch and a 0.5 s gleam,
	/// dipping saturation to 0.3 and raising value to 3 before both return to 1, and plays the
	/// row's impact sound.
	/// </summary>
	private void UIImpact(ComponentCombatAquiredLost currencyComponent)
	{
		SpawnShineEffect(currencyComponent.icon.rectTransform);

		currencyComponent.icon.rectTransform.DOPunchScale(CurrencyPunchScale, CurrencyPunchScaleTime, 0);

		var gleamSequence = DOTween.Sequence();

		gleamSequence.Append(currencyComponent.icon.material.DOFloat(0.3f, "_Sat", 0.25f));
		gleamSequence.Join(currencyComponent.icon.material.DOFloat(3.0f, "_Val", 0.25f));

		gleamSequence.Append(currencyComponent.icon.material.DOFloat(1.0f, "_Sat", 0.25f));
		gleamSequence.Join(currencyComponent.icon.material.DOFloat(1.0f, "_Val", 0.25f));

		gleamSequence.Play();

		currencyComponent.PlayUIImpactSound();
	}

	/// <summary>
	/// The shine is parented to container but matched to the icon's sibling index, world position,
	/// pivot and size. It gets a random spin and is destroyed after ShineDuration seconds.
	/// </summary>
	private void SpawnShineEffect(RectTransform rt)
	{
		// Uses the prefab chosen by the header, so the shine matches the outcome.
		var shine = UnityUtils.InstantiateFromPrefab(shinePrefab, container);

		shine.transform.SetSiblingIndex(rt.GetSiblingIndex());

		shine.transform.position = rt.position;

		shine.GetComponent<RectTransform>().pivot = rt.pivot;
		shine.GetComponent<RectTransform>().sizeDelta = new Vector2(rt.rect.width, rt.rect.height);

		shine.GetComponentInChildren<Image>().transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f)));

		UnityEngine.Object.Destroy(shine, ShineDuration);
	}

	/// <summary>
	/// Joins the translated label with the army's death total in shortened form.
	/// </summary>
	private string CalculateTotalUnitDeathsPerSide(MarchArmy army, string preString)
	{
		var totalDeaths = army.GetTotalDeaths();

		return LanguageContext.GetScriptLanguageEntry(preString) + TextUtils.DisplayShortenedValue(totalDeaths);
	}

	/// <summary>
	/// Sets the header art and title right away and queues the entrance on panelSequence. The icon
	/// and both banner halves slide together, then the sub-header types out while the two buttons
	/// fade in alongside it.
	/// </summary>
	private void HandleSettingHeaderData(CombatResultSprites theCombatIcon, CombatResultSprites headerBanner, string headerString, string subheaderString, string playerName, GameObject shinePrefab)
	{
		combatIcon.sprite = ResourceManager.GetBattleReportSpriteResource(theCombatIcon);
		// Both halves use the same banner sprite.
		combatHeaderBackgroundL.sprite = combatHeaderBackgroundR.sprite = ResourceManager.GetBattleReportSpriteResource(headerBanner);

		mainHeaderText.text = LanguageContext.GetScriptLanguageEntry(headerString);

		this.shinePrefab = shinePrefab;

		// The glow starts only when the icon reaches its resting place.
		panelSequence.Append(combatIcon.GetComponent<RectTransform>().DOAnchorPos(combatIconDefaultPos, HeaderMoveTime).SetEase(Ease.OutQuad).OnComplete(() =>
			{
				HeaderGlowSequence();
			}
		));

		panelSequence.Join(combatHeaderBackgroundL.GetComponent<RectTransform>().DOAnchorPos(combatHeaderBackgroundDefaultPos, HeaderMoveTime).SetEase(Ease.OutQuad).OnComplete(() =>
			{
				//play the victory / defeat vo as the banner slams in
				PlayOutcomeVOSound();
			}
		));

		panelSequence.Join(combatHeaderBackgroundR.GetComponent<RectTransform>().DOAnchorPos(combatHeaderBackgroundDefaultPos, HeaderMoveTime).SetEase(Ease.OutQuad));

		// Annihilation draws pass a null name, so the sub-header is the translated line alone followed by "!".
		if (playerName != null)
		{
			// A translation containing {player} has the name placed at that spot; otherwise the
			// name and "!" are appended to the end, as in "You have defeated " + name + "!".
			var subheader = LanguageContext.GetScriptLanguageEntry( subheaderString );
			panelSequence.Append( subHeaderText.DOText( subheader.Contains( "{player}" ) ? subheader.Replace( "{player}", playerName ) : subheader + playerName + "!", TextDrawTime ) );
		}
		else
		{
			panelSequence.Append( subHeaderText.DOText( LanguageContext.GetScriptLanguageEntry( subheaderString ) + "!", TextDrawTime ) );
		}

		// Joined to the sub-header step, so the buttons become visible while it types.
		panelSequence.Join(viewReportButton.GetComponent<Image>().DOFade(1.0f, FadeInTime));
		panelSequence.Join(viewReportButton.GetComponentInChildren<Text>().DOFade(1.0f, FadeInTime));

		panelSequence.Join(closeButton.GetComponent<Image>().DOFade(1.0f, FadeInTime));
		panelSequence.Join(closeButton.GetComponentInChildren<Text>().DOFade(1.0f, FadeInTime));
	}

	/// <summary>
	/// Pulses saturation to 0.5 and value to 2 on the icon and both banners over 0.3 s, then
	/// returns them to 1 over another 0.3 s.
	/// </summary>
	private void HeaderGlowSequence()
	{
		var gleamSequence = DOTween.Sequence();

		gleamSequence.Append(combatIcon.material.DOFloat(0.5f, "_Sat", 0.15f * 2));
		gleamSequence.Join(combatIcon.material.DOFloat(2.0f, "_Val", 0.15f * 2));

		gleamSequence.Join(combatHeaderBackgroundL.material.DOFloat(0.5f, "_Sat", 0.15f * 2));
		gleamSequence.Join(combatHeaderBackgroundL.material.DOFloat(2.0f, "_Val", 0.15f * 2));

		gleamSequence.Join(combatHeaderBackgroundR.material.DOFloat(0.5f, "_Sat", 0.15f * 2));
		gleamSequence.Join(combatHeaderBackgroundR.material.DOFloat(2.0f, "_Val", 0.15f * 2));

		gleamSequence.Append(combatIcon.material.DOFloat(1.0f, "_Sat", 0.15f * 2));
		gleamSequence.Join(combatIcon.material.DOFloat(1.0f, "_Val", 0.15f * 2));

		gleamSequence.Join(combatHeaderBackgroundL.material.DOFloat(1.0f, "_Sat", 0.15f * 2));
		gleamSequence.Join(combatHeaderBackgroundL.material.DOFloat(1.0f, "_Val", 0.15f * 2));

		gleamSequence.Join(combatHeaderBackgroundR.material.DOFloat(1.0f, "_Sat", 0.15f * 2));
		gleamSequence.Join(combatHeaderBackgroundR.material.DOFloat(1.0f, "_Val", 0.15f * 2));

		gleamSequence.Play();
	}

	/// <summary>
	/// Victory and defeat outcomes each play their voice line, and the two draws play none.
	/// </summary>
	private void PlayOutcomeVOSound()
	{
		switch (DisplayOutcome)
		{
			case CombatOutcome.VictoryAnnihilation:
			case CombatOutcome.VictoryPower:
				SoundManager.instance.PlayBattleVictoryVoiceFX();
				break;
			case CombatOutcome.DefeatAnnihilation:
			case CombatOutcome.DefeatPower:
				SoundManager.instance.PlayBattleDefeatVoiceFX();
				break;
		}
	}

	public void OnCloseButtonPress()
	{
		ActivityManager.Close();
	}

	/// <summary>
	/// Hands the same display data to the battle report panel before showing it.
	/// </summary>
	public void OnViewReportButtonPress()
	{
		var battleReportPanel = UIController.GetUIController().mainHudPanel.battleReportPanel.GetComponent<BattleReportPanel>();

		battleReportPanel.SetDisplayData(displayData);

		ActivityManager.Show(battleReportPanel);
	}

	/// <summary>
	/// Returns true so input is blocked while this panel is shown.
	/// </summary>
	public override bool BlockInput()
	{
		return true;
	}

	/// <summary>
	/// Returns null when both lists are null or empty, which handleInformationSection checks for.
	/// Otherwise it creates one entry per structure currency and adds each player currency onto the
	/// first entry of the same subtype, or appends it as a new entry.
	/// </summary>
	public static List<Currency> GetAllMarchCurrencies(CombatDisplayData displayData)
	{
		if ((displayData.structureCurrencies != null && displayData.structureCurrencies.Count > 0) ||
			(displayData.playerCurrencies != null && displayData.playerCurrencies.Count > 0))
		{
			var currencyList = new List<Currency>();

			if (displayData.structureCurrencies != null)
			{
				for (int i = 0; i < displayData.structureCurrencies.Count; i++)
				{
					var newCurrency = Currency.Create(displayData.structureCurrencies[i].Subtype, displayData.structureCurrencies[i].Quantity);

					currencyList.Add(newCurrency);
				}
			}

			if (displayData.playerCurrencies != null)
			{
				for (int i = 0; i < displayData.playerCurrencies.Count; i++)
				{
					// Example: structure gold 100, then player gold 50 and wood 20, gives gold 150
					// and wood 20. Player entries also merge with earlier player entries, but
					// duplicates within structure currencies stay as separate entries.
					bool combined = false;

					for (int j = 0; j < currencyList.Count; j++)
					{
						if (displayData.playerCurrencies[i].Subtype == currencyList[j].Subtype)
						{
							combined = true;
							currencyList[j].Add(displayData.playerCurrencies[i].Quantity);
							break;
						}
					}

					if (!combined)
					{
						var newCurrency = Currency.Create(displayData.playerCurrencies[i].Subtype, displayData.playerCurrencies[i].Quantity);
						currencyList.Add(newCurrency);
					}
				}
			}

			return currencyList;
		}

		return null;
	}
}
