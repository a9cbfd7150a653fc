/*
 * Runs one player's client-side game state. Attach stores the player and registers this
 * controller, the two regenerators and a march monitor with the session's resource producer, then
 * subscribes to the session's scene-init event. When the scene is ready, that handler resumes
 * cities, research, marches, missions, drone timers and HUD panels, and recomputes total power.
 * GenerateResources fills each home structure's own currency set up to its level's limits, and the
 * Collect overloads move those stored amounts into the player's currency set, capped by the
 * player's limits. Demolish, relocate and teleport recall or resolve marches and refresh realm
 * territory around the affected coordinates.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Resource;
using LibJsonSchema;
using MeltaTro.Analytics;
using MeltaTro.Data;
using MeltaTro.Utils;

/// <summary>
/// Most public methods dereference the attached player, so they expect Attach to have run and
/// Detach not yet.
/// </summary>
public class PlayerController : IController<Player>, IDisposable, IResourceGenerator {
	private Player player;
	private bool disposed;
	
	public InventoryItemHandler inventoryItemHandler;
	public MissionController missionController;
	public HeroCache heroCache;
	public ObjectiveCache objectiveCache;
	public PlayerNotificationCache notificationCache;
	public CityHealthRegenerator healthRegenerator;
	public HeroEnergyRegenerator energyRegenerator;
	
	private AllianceRallyCache rallyCache;
	/// <summary>
	/// Holds the alliance id the current rallyCache was built for, so GetRallyCache can compare it
	/// with the player's present id.
	/// </summary>
	private long rallyCacheAllianceId;
	
	public bool isVideoShowing = false;
	
	/// <summary>
	/// Creates the helper caches and regenerators up front; none of them receive the player until
	/// Attach or SceneInit.
	/// </summary>
	public PlayerController() {
		inventoryItemHandler = new InventoryItemHandler();
		heroCache = new HeroCache();
		objectiveCache = new ObjectiveCache();
		notificationCache = new PlayerNotificationCache();
		healthRegenerator = new CityHealthRegenerator();
		energyRegenerator = new HeroEnergyRegenerator();
		missionController = new MissionController();
	}
	
	public void Attach(Player player)   {
		this.player = player;
		
		var session = GameManager.GetGameSessionHelper();
		session.GetResourceProducer().AddGenerator(this);
		session.GetResourceProducer().AddGenerator(healthRegenerator);
		session.GetResourceProducer().AddGenerator(energyRegenerator);
		session.GetResourceProducer().AddGenerator(new MarchDebugMonitor());
		// Attach only wires things up; the heavier resume work waits until the session raises its
		// scene-init event.
		session.SceneInitEvent += SceneInit;
		
		// Each Attach gives the player's currency set a fresh event buffer.
		var currencyBuffer = new CurrencySetEventBuffer();
		player.CurrencySet.SetEventBuffer(currencyBuffer);
		
		notificationCache.Attach(); //gets the notification side ready, but doesn't pull the data or display anything.
		
	}
	
	/// <summary>
	/// Returns at once when no player is attached, for example after Detach has cleared it.
	/// </summary>
	private void SceneInit(object sender, EventArgs e) {
		if (player == null) {
			return;
		}
		
		var cities = player.GetCities();
		for (int i = 0; i < cities.Count; i++) {
			var city = cities[i];
			var structures = city.GetStructures();
			for (int j = 0; j < structures.Count; j++) {
				var structure = structures[j];
				// Every structure gets a new StructureController before its city's SceneInit runs.
				structure.Controller = new StructureController();
			}
			city.SceneInit();
		}
		
		var researchList = player.GetResearch();
		for (int i = 0; i < researchList.Count; i++) {
			var research = researchList[i];
			research.Resume();
		}
		
		missionController.Attach();
		
		heroCache.Attach(player);
		
		objectiveCache.Init();
		
		var uiController          = UIController.GetUIController();
		var optionsHUDPanel       = uiController.mainHudPanel.GetCurrentHUD().missionHUDPanel;
		var deploymentHUDPanel    = uiController.mainHudPanel.GetCurrentHUD().deploymentHUDPanel;
		var milestonesHUDPanel    = uiController.mainHudPanel.GetCurrentHUD().notificationsHUDPanel;
		
		optionsHUDPanel.Init();
		deploymentHUDPanel.Init();
		milestonesHUDPanel.AddHealthReportListeners();
		inventoryItemHandler.Init();

		// Power is summed after the caches and HUD panels are set up and before marches and
		// missions resume.
		CalculatePower();
		
		var marches = player.GetMarches();
		for (int i = 0; i < marches.Count; i++) {
			var march = marches[i];
			march.Resume();
		}
		
		var missions = player.GetMissions();
		for (int i = 0; i < missions.Count; i++) {
			missions[i].Resume();
		}
		
		//drone cooldown/mission handled here
		var home = player.GetHome();
		// At most one drone timer is resumed, and an active mission takes priority over a
		// cooldown.
		var satUplink = home.GetStructureByBuildingType(StructureType.SatelliteUplink);
		if (satUplink != null) {
			var drone = satUplink.Drone;
			if (drone != null) {
				if (drone.IsOnMission()) {
					drone.Resume(DroneTimerType.Mission);
				}
				else if(drone.IsOnCooldown()) {
					drone.Resume(DroneTimerType.Cooldown);
				}
			}
		}
		
		healthRegenerator.Init();
		energyRegenerator.Init();

		// Telling the session the player is ready is the last step, and only happens for a live,
		// undisposed session.
		GameSession session = GameSession.GetCurrentSession();
		if (session != null && !session.IsDisposed)
		{
			session.OnPlayerInitialised();
		}
	}
	
	public void ForceCalculatePower() {
		CalculatePower();
	}
	
	/// <summary>
	/// Sums eight power sources and replaces the stored total rather than adding to it: cities
	/// 1200, research 300 and nothing else gives SetPower(1500).
	/// </summary>
	private void CalculatePower() {
		long power = 0L;
		power += player.GetCities().GetCurrentPower();
		power += player.GetResearch().GetCurrentPower();
		power += player.GetMarches().GetCurrentPower();
		power += player.GetObjectives().GetCurrentPower();
		power += player.GetMarchCarriers().GetCurrentPower();
		power += player.NetworkCapturedHeroes.GetCurrentPower();
		power += player.GetStationedUnits().GetCurrentPower();
		power += player.NetworkRalliedUnits.GetCurrentPower();
		player.SetPower(power);
	}

	/// <summary>
	/// Releases the hero, mission, objective and notification helpers, then clears the player,
	/// which makes SceneInit, ResolveAllMarches and RecallIncomingOutgoingMarches return early.
	/// </summary>
	public void Detach() {
		heroCache.Detach(player);
		missionController.Detach();
		objectiveCache.Destroy();
		notificationCache.Detach();
		player = null;
	}
	
	/// <summary>
	/// Grants the current level's reward to the player first, then tells the upgradeable that this
	/// level's reward was granted.
	/// </summary>
	public void GrantLevelReward(IUpgradeable upgradeable) {
		var level = (IUpgradeLevel)upgradeable.GetCurrentLevel();
		var reward = level.GetLevelReward();
		
		GrantReward(reward);
		upgradeable.GrantReward(level);
	}
	
	/// <summary>
	/// Grant the reward to player.
	/// </summary>
	/// <param name="reward">The reward describes what the player is being awarded</param>
	/// <param name="source">Optional, this describes where the reward came from</param>
	/// <param name="quantity">Optional, this describes how much of the reward is being given</param>
	public void GrantReward(Reward reward, RewardSource source = RewardSource.Unknown, long quantity = 1) {
		// A null reward is ignored silently, while a zero or negative quantity is logged and
		// nothing is granted.
		if (reward == null) {
			return;
		}
		if (quantity <= 0) {
			LogUtils.LogError("Invalid quantity for grant reward: " + reward.Subtype + " quantity: " + quantity);
			return;
		}
		
		if (reward.HeroXpGain > 0) {
			// Hero XP is scaled by quantity and goes to the living hero with the XP modifier
			// applied: HeroXpGain 50 with quantity 3 passes 150 before modification.
			GrantHeroXp(reward.HeroXpGain * quantity);
		}
		
		if (reward.AllianceCacheXpGain > 0) {
			// Scaled like hero XP, but lost with a warning when the player has no alliance.
			GrantAllianceCacheXp(reward.AllianceCacheXpGain * quantity);
		}
		
		if (reward.PurchaseXp > 0) {
			player.AddPurchaseXp(reward.PurchaseXp * quantity);
		}
		
		// Each buff is added once, whatever the quantity.
		var buffs = reward.GetBuffs();
		if (buffs != null) {
			for(int i = 0; i < buffs.Count; i++) {
				player.BuffManager.AddBuff(buffs[i]);
			}
		}
		
		// A bonus daily reward is applied only when any earlier one has expired. With
		// BonusDailyDays = 7, expiry is midnight-yesterday plus 8 × DaySeconds.
		if (reward.BonusDailyReward != null && reward.BonusDailyDays > 0 && player.BonusDailyExpireTime <= TimerManager.GetServerTimeSeconds()) {
			player.BonusDailyExpireTime = CommonTimeUtils.GetMidnightYesterday() + (reward.BonusDailyDays + 1) * CommonTimeUtils.DaySeconds;
			player.LastBonusDailyTime = TimerManager.GetServerTimeSeconds();
			player.BonusDailyReward = reward.BonusDailyReward;
		}
		
		var currencies = reward.GetCurrencies();
		for (int i = 0; i < currencies.Count; i++) {
			var currency = currencies[i];
			// Each currency amount is multiplied by quantity; a non-positive result is logged and
			// skipped, and premium currency is also reported to analytics before being added.
			var currencyQuantity = currency.Quantity * quantity;
			if (currencyQuantity <= 0) {
				LogUtils.LogError("Currency quantity is incorrect: " + currency.Subtype + " quantity: " + currencyQuantity);
				continue;
			}
			if (EnumUtils.GetCurrencyType(currency.Subtype) == Currency.PremiumCurrency) {
				AnalyticsEventsManager.Get().SendGivenCurrency(currency.Subtype, currencyQuantity);
			}
			player.CurrencySet.Add(currency.Subtype, currencyQuantity);
		}
		
		var items = reward.GetItems();
		for (int i = 0; i < items.Count; i++) {
			var item = items[i];
			// The scaled item amount is cast to int for the inventory.
			player.Inventory.AddItem(item.Subtype, (int)(item.Quantity * quantity));
		}
		
		// VIP points and VIP seconds are added as given, without the quantity multiplier.
		if (reward.VipPointsGain > 0) {
			player.AddVipPoints(reward.VipPointsGain);
		}
		
		if (reward.VipSecondsGain > 0) {
			player.AddVipTime(reward.VipSecondsGain);
		}
		
		var home = player.GetHome();
		// The shelter is looked up once and may be absent.
		var shelter = home.GetStructureByBuildingType(StructureType.Shelter);
		
		// Each unit's power counts toward both challenge points and player power. Non-defense
		// units go into the shelter as a clone owned by this player; defense units, or any unit
		// when there is no shelter, go straight to the home city.
		var units = reward.GetUnits();
		for (int i = 0; i < units.Count; i++) {
			var unit = units[i];
			var unitPower = unit.GetCurrentPower();
			player.AddChallengePoints(ChallengePoint.GainPowerUnits, unitPower);
			player.AddPower(unitPower, true);
			var useShelter = shelter != null && !unit.IsDefenseUnit();
			if (useShelter) {
				var modifiedUnit = unit.Clone();
				modifiedUnit.Owner = player.UniqueId;
				
				shelter.AddUnit(modifiedUnit);
			}
			else {
				home.AddUnits(unit);
			}
		}
		
	}
	
	#region Hero
	
	/// <summary>
	/// The energy change may be negative; listeners are told whenever a hero is present.
	/// </summary>
	public void AdjustHeroEnergy(Hero hero, int energy) {
		if (hero == null) {
			return;
		}
		hero.Energy += energy;
		
		PlayerEvents.FireHeroEnergyChangedEvent();
	}
	
	public void GrantHeroXp(Hero hero, long xp, bool applyModifier = true) {
		if (hero == null) {
			return;
		}
		// The modifier is applied before the hero is adjusted, so challenge points record the
		// modified amount.
		if (applyModifier) {
			xp = Hero.ApplyXpModifier(player, xp);
		}
		
		hero.AdjustXp(xp, HeroUtils.OnLevelUp);
		player.AddChallengePoints(ChallengePoint.HeroXp, xp);
		PlayerEvents.FireHeroXpChangedEvent();
	}
	
	public void GrantHeroXp(long xp) {
		// Targets the living hero; the overload ignores a null hero.
		GrantHeroXp(player.GetHeroAlive(), xp);
	}

	/// <summary>
	/// Removes XP without ever dropping the hero below the XP needed for its current level. If the
	/// level needs 1000, the hero has 1200 and 500 is deducted, max(700, 1000) sets 1000.
	/// </summary>
	public void DeductHeroXp(Hero hero, long xp)
	{
		if (hero == null)
		{
			LogUtils.LogError("Hero is not available, cannot apply xp loss!");
			return;
		}
		if (xp <= 0)
		{
			LogUtils.LogWarning("No Experience lost from hero, xp attempted to be deducted: " + xp);
			return;
		}

		var heroLevel = (HeroLevel) hero.GetCurrentLevel();
		long xpRequiredForLevel = heroLevel != null ? heroLevel.XpRequired : 0;
		long currentXp = hero.Xp;

		long setHeroXp = System.Math.Max(hero.Xp - xp, xpRequiredForLevel);
		
		// The change event fires only when the clamped value differs from the current XP.
		if (currentXp != setHeroXp)
		{
			hero.SetXp(setHeroXp, HeroUtils.OnLevelUp);
			PlayerEvents.FireHeroXpChangedEvent();
		}
	}

	#endregion

	#region Alliance

	public void GrantAllianceCacheXp(long xp) {
		if (!player.HasAlliance()) {
			LogUtils.LogWarning("Losing " + xp + " alliance cache XP, because player doesn't have an alliance.");
			return;
		}
		
		var alliance = player.NetworkAlliance;
		alliance.CacheXp += xp;
	}

	#endregion
	
	#region Currency
	
	/**
	 * Adds a set amount of the currency to the player's currency set.
	 * If there is a limit assigned to this currency and the player currently has more than the limit,
	 * nothing will be added.
	 */
	public long AddCurrency(CurrencySet currencySet, Currency currency) {
		return AddCurrency(currencySet, currency, -1);
	}
	
	/// <summary>
	/// A negative limit means no cap, and premium currencies ignore the limit. With 900 held, 300
	/// offered and limit 1000, it adds 100 and returns 100. Above the limit the gap is negative, so
	/// nothing is added and a negative value is returned; callers treat values of zero or below as
	/// nothing added.
	/// </summary>
	public long AddCurrency(CurrencySet currencySet, Currency currency, long limit) {
		var currencyType = currency.Subtype;
		var quantity = currency.Quantity;
		if (quantity <= 0) {
			return 0;
		}
		if (!currency.Premium && limit >= 0) {
			//to prevent exceeding our currency limit, only generate enough to fill the gap
			var currentQuantity = currencySet.Quantity(currencyType);
			if (currentQuantity + quantity > limit) {
				quantity = limit - currentQuantity;
			}
		}
		if (quantity > 0) {
			currencySet.Add(currencyType, quantity);
		}
		return quantity;
	}
	
	/// <summary>
	/// For each home structure and each resource its level generates, adds the base amount plus
	/// floor(base × stat modifier) to the structure's own currency set, capped by the level's
	/// limit: base 100 with modifier 0.25 yields 125.
	/// </summary>
	public void GenerateResources() {
		var home = player.GetHome();
		var structures = home.GetStructures();
		for (int i = 0; i < structures.Count; i++) {
			var structure = structures[i];
			var level = (StructureLevel)structure.GetCurrentLevel();
			var generateLimits = level.GenerateLimits;
			var generatedResources = level.GeneratedResources;
			for (int j = 0; j < generatedResources.Count; j++) {
				var generatedResource = generatedResources[j];
				var generatedLimit = generateLimits.Get(generatedResource.Subtype);
				var resource = Currency.Create(generatedResource.Subtype, generatedResource.Quantity);
				
				//successful generate chance boost
				var generateModifier = player.CalculateStat(generatedResource.Subtype + Currency.GenerateModifier);
				if (generateModifier != null) {
					resource.Add((int)Math.Floor(generatedResource.Quantity * generateModifier.Modifier));
				}
				
				// With no limit entry the cap is 0, so a non-premium resource without one adds
				// nothing.
				long limit = generatedLimit != null ? generatedLimit.Quantity : 0;
				long addedQuantity = AddCurrency(structure.CurrencySet, resource, limit);
				//explore and challenge points
				var counter = player.GetCounter(generatedResource.Subtype + "_generated");
				if (counter != null) {
					counter.Add(addedQuantity);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true at the first stored positive amount in any structure that the player could
	/// take, meaning they hold less than their limit, or at any positive amount when validation is
	/// off. It returns false if none is found, including when there are no cities.
	/// </summary>
	public bool CanCollectResources(bool validateLimit = true) {
		var cities = player.GetCities();
		for (int i = 0; i < cities.Count; i++) {
			var city = cities[i];
			var structures = city.GetStructures();
			for (int j = 0; j < structures.Count; j++) {
				var structure = structures[j];
				var currencies = structure.CurrencySet.GetCurrencies();
				for (int k = 0; k < currencies.Count; k++) {
					var currency = currencies[k];
					if (currency.Quantity > 0) {
						// Check if we do the limit validation
						if(validateLimit) {
							// If we must fill up a resource we can basically never collect
							long currencyLimit = player.GetCurrencyLimit(currency.Subtype);
							if((player.CurrencySet.Quantity(currency.Subtype) < currencyLimit)) {
								return true;
							} 
						} else {
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Wraps one city for the shared collect loop and raises a CollectCity event.
	/// </summary>
	public CollectChangeSet Collect(City city) {
		var cities = new List<City>();
		cities.Add(city);
		var changeSet = Collect(cities);
		PlayerEvents.FireCollectEvent(new CollectEventArgs(CollectEventType.CollectCity, changeSet));
		return changeSet;
	}
	
	public CollectChangeSet CollectAll() {
		var cities = player.GetCities();
		var changeSet = Collect(cities);
		PlayerEvents.FireCollectEvent(new CollectEventArgs(CollectEventType.CollectAll, changeSet));
		return changeSet;
	}
	
	/// <summary>
	/// Raises no event itself; callers choose the event type. Each stored currency is pushed into
	/// the player's set under the player's limit. With 500 stored and the player at 9800 of 10000,
	/// 200 moves across, the limit is flagged and 300 stays in the structure.
	/// </summary>
	private CollectChangeSet Collect(List<City> cities) {
		var changeSet = new CollectChangeSet();
		for (int i = 0; i < cities.Count; i++) {
			var city = cities[i];
			var structures = city.GetStructures();
			for (int j = 0; j < structures.Count; j++) {
				var structure = structures[j];
				var currencies = structure.CurrencySet.GetCurrencies();

				for (int k = 0; k < currencies.Count; k++)
				{
					var currency = currencies[k];
					var currencyType = currency.Subtype;
					var limit = player.GetCurrencyLimit(currencyType);
					var added = AddCurrency(player.CurrencySet, currency, limit);
					if (added < currency.Quantity) {
						changeSet.ReachedCurrencyLimit(currency.Subtype);
					}
					if (added > 0) {
						changeSet.Add(structure, currency.Subtype, added);
						currency.Subtract(added);
						
						// Challenge points are granted only when the currency maps to a challenge
						// point (index 0 or above), and then both the specific one and
						// GainCurrencies.
						int challenge = EnumUtils.GetChallengePointFromCurrency(currencyType);
						if (challenge >= 0) {
							player.AddChallengePoints((ChallengePoint)challenge, added);
							player.AddChallengePoints(ChallengePoint.GainCurrencies, added);
						}
					}
				}
			}
		}
		return changeSet;
	}
	
	/// <summary>
	/// Same per-currency rule as the city loop for one structure; a null structure returns null
	/// rather than an empty change set.
	/// </summary>
	public CollectChangeSet Collect(Structure structure) {
		if (structure == null) {
			return null;
		}
		var changeSet = new CollectChangeSet();
		var currencies = structure.CurrencySet.GetCurrencies();
		for (int i = 0; i < currencies.Count; i++) {
			var currency = currencies[i];
			var currencyType = currency.Subtype;
			var limit = player.GetCurrencyLimit(currencyType);
			var added = AddCurrency(player.CurrencySet, currency, limit);
			if (added < currency.Quantity) {
				changeSet.ReachedCurrencyLimit(currency.Subtype);
			}
			if (added > 0) {
				changeSet.Add(structure, currency.Subtype, added);
				currency.Subtract(added);
				int challenge = EnumUtils.GetChallengePointFromCurrency(currencyType);
				if (challenge >= 0) {
					player.AddChallengePoints((ChallengePoint)challenge, added);
					player.AddChallengePoints(ChallengePoint.GainCurrencies, added);
				}
			}
		}
		
		PlayerEvents.FireCollectEvent(new CollectEventArgs(CollectEventType.CollectStructure, changeSet));
		return changeSet;
	}
	
	#endregion
	
	/// <summary>
	/// After the shield is cancelled, the surrounding territory is refreshed with -1 as the owner
	/// id.
	/// </summary>
	public void CancelShield(City city) {
		if (city == null) {
			LogUtils.LogError("City is null!");
			return;
		}
		
		city.CancelShield();

		RealmCache realmCache = RealmController.Get().GetRealmCache(player.realmUID.GetUniqueId());
		realmCache.UpdateSurroundingTerritory(city.X, city.Y, -1, true);
	}
	
	/// <summary>
	/// Clears the held heroes of every prison structure in every city.
	/// </summary>
	public void ReleasePrisoners() {
		var cities = player.GetCities();
		for (int i = 0; i < cities.Count; i++) {
			var city = cities[i];
			var structures = city.GetStructures();
			for (int j = 0; j < structures.Count; j++) {
				var structure = structures[j];
				if (structure.IsPrison()) {
					structure.Heroes.Clear();
				}
			}
		}
	}
	
	/// <summary>
	/// Demolishes the city.
	/// </summary>
	/// <param name="city">City is the city that will be demolished.</param>
	/// <param name="destroyedByEnemy">Set to TRUE if demolishing a city due to an attack by an Enemy Player, otherwise FALSE.</param>
	/// <remarks>destroyedByEnemy (for future compatibility) is added to differentiate between destroying own cities for space relocation and getting destroyed by enemies</remarks>
	public void DemolishCity(City city, bool destroyedByEnemy) {
		// Only cities owned by this player are demolished; anything else is logged and left
		// untouched.
		if(city.Owner == null || city.Owner.UniqueId != player.UniqueId) {
			LogUtils.LogError("Attempted to call Demolish on a City that does not belong to player.");
			return;
		}
		
		// A failed removal is only logged, and the demolition continues.
		if (!player.RemoveCity(city)) {
			LogUtils.LogWarning("City was already removed from the cities array.");
		}
		
		//calculate power lost by city and subtract
		if (city.IsOutpost()) {
			long cityPower = city.GetStructures().GetCurrentPower();
			player.SubtractPower(cityPower);
		}
		
		// A voluntary demolition collects the city's stored resources, which raises a CollectCity
		// event. It then sends the city's units and primary hero home on a returning transfer
		// march and grants each structure level's demolish reward.
		if(!destroyedByEnemy) {
			//gather from outpost
			Collect(city);

			//return assisting units
			var home = player.GetHome();
			var march = March.Create(home, player, city.X, city.Y, MarchIntent.Transfer);
			march.SetStage(MarchStage.Returning);
			march.AddUnits(city.GetUnits());
			var primaryHero = city.GetPrimaryHeroStructure();
			march.Hero = primaryHero.GetHero();
			
			//grant reward, if any
			var structures = city.GetStructures();
			for (int i = 0; i < structures.Count; i++) {
				var structure = structures[i];
				var structureLevel = (StructureLevel)structure.GetCurrentLevel();
				var demolishReward = structureLevel.GetDemolishReward();
				if (demolishReward != null) {
					player.Controller.GrantReward(demolishReward, RewardSource.CityDemolish);
				}
			}
        
			// The march is added only if it carries units or a hero.
			if (march.HasUnits() || march.HasHero())
			{
				player.AddMarch(march);
			}
		}
		
		//recall incoming marches
		player.Controller.RecallIncomingOutgoingMarches(city.X, city.Y);
		
		//claim back garrisoned units when destroyed by enemy
		if (destroyedByEnemy && city.IsOutpost())
		{
			var home = player.GetHome();
			var march = March.Create(home, player, city.X, city.Y, MarchIntent.Transfer);
			march.SetStage(MarchStage.Returning);
			march.AddUnits(city.GetUnits());
			var primaryHero = city.GetPrimaryHeroStructure();
			march.Hero = primaryHero.GetHero();

			if (march.HasUnits() || march.HasHero())
			{
				player.AddMarch(march);
			}
		}
		
		
		var outpostStructure = city.IsOutpost() ? city.GetOutpostStructure() : null;
		RealmCache realmCache = RealmController.Get().GetRealmCache(player.realmUID.GetUniqueId());
		// A harvest outpost releases only its own tile; other cities release their surroundings.
		if (outpostStructure != null && outpostStructure.StructureType == StructureType.HarvestOutpost) {
			realmCache.UpdateTerritory(city.X, city.Y, -1);
		}
		else {
			realmCache.UpdateSurroundingTerritory(city.X, city.Y, -1, true);
		}
		
		PlayerEvents.FireCityEvent(new CityEventArgs(city, destroyedByEnemy ? CityEventType.CityDemolishedByEnemy : CityEventType.CityDemolish));
	}

	/// <summary>
	/// Moves the main city to another realm. The newbie relocation item leaves the alliance, while
	/// any other item keeps it.
	/// </summary>
	public void RelocateCity(City city, int x, int y, long targetRealmUid, ItemType relocationItem) {
		int sourceX = city.X;
		int sourceY = city.Y;
		
		if (relocationItem == ItemType.CityRelocate_Newbie) {
			player.ExitAlliance();
		} else {
			player.RelocateAndKeepAlliance();
		}
		
		//release prisoners to transfer out of a shelter
		ReleasePrisoners();
		
		//demolish all outposts
		var cities = player.GetCities();
		// Iterates backwards because DemolishCity removes each outpost from this same list; every
		// outpost demolished is replaced by one mobile outpost vehicle item.
		for (int i = cities.Count - 1; i >= 0; i--) {
			var tempCity = cities[i];
			if (tempCity.IsOutpost()) {
				//grant the player a mobile outpost vehicle
				player.Inventory.AddItem(Item.MobileOutpostVehicleItem, 1);
				
				DemolishCity(tempCity, false);
			}
		}
		
		// All marches are completed before the realm id and coordinates change.
		ResolveAllMarches();
		player.HomeRealm = targetRealmUid;
		player.realmUID.SetUniqueId(targetRealmUid);
		
		city.X = x;
		city.Y = y;
		
		PlayerEvents.FireWorldMapEvent(new WorldMapEventArgs(WorldMapEventType.MoveCity, city, sourceX, sourceY, x, y));
		
		
		RealmCache realmCache = RealmController.Get().GetRealmCache(player.realmUID.GetUniqueId());
		// The new surroundings are claimed for the alliance only if the player has one and can
		// capture territory; otherwise they are claimed with -1.
		realmCache.UpdateSurroundingTerritory(city.X, city.Y, player.HasAlliance() && player.CanCaptureTerritory() ? player.allianceUID.GetUniqueId() : -1, true);

		if (relocationItem == ItemType.CityRelocate_Newbie) {
			PlayerEvents.FireAllianceEvent(new AllianceEventArgs(player.NetworkAlliance, AllianceEventType.Leave));
		}
		
		PlayerEvents.FireCityEvent(new CityEventArgs(city, CityEventType.CityRelocated));
	}
	
	/// <summary>
	/// Moves the city within the current realm after returning assist units and recalling marches
	/// tied to the old tile. The old surroundings are released with -1, and the new ones are
	/// claimed as in RelocateCity.
	/// </summary>
	public void TeleportCity(City city, int x, int y) {
		int sourceX = city.X;
		int sourceY = city.Y;
		
		//return assisting units
		city.ReturnAllAssistUnits();
		//recall marches from previous location
		RecallIncomingOutgoingMarches(sourceX, sourceY);
				
		city.X = x;
		city.Y = y;
		
		PlayerEvents.FireWorldMapEvent(new WorldMapEventArgs(WorldMapEventType.MoveCity, city, sourceX, sourceY, x, y));
		
		RealmCache realmCache = RealmController.Get().GetRealmCache(player.realmUID.GetUniqueId());
		realmCache.UpdateSurroundingTerritory(sourceX, sourceY, -1, true);
		realmCache.UpdateSurroundingTerritory(city.X, city.Y, player.HasAlliance() && player.CanCaptureTerritory() ? player.allianceUID.GetUniqueId() : -1, true);
		
		PlayerEvents.FireCityEvent(new CityEventArgs(city, CityEventType.CityTeleported));
	}

	public void ResolveAllMarches() {
		if (player == null) {
			return;
		}
		
		var marchList = player.GetMarches();
		for (int i = marchList.Count - 1; i >= 0; i--) { //go backwards to protect against destroying aid units during our iteration
			March m = marchList[i];
			// Every march is completed with false, whatever its stage.
			m.Complete(false);
		}
	}
	
	/// <summary>
	/// Matches marches by their start or destination tile. Marching ones use RecallByPlayer(true),
	/// interacting ones use Recall, and other stages are left alone.
	/// </summary>
	public void RecallIncomingOutgoingMarches(int x, int y) {
		if (player == null) {
			return;
		}
		
		var marchList = player.GetMarches();
		for (int i = marchList.Count - 1; i >= 0; i--) { //go backwards to protect against destroying aid units during our iteration
			March m = marchList[i];
			
			if ((m.DestinationX == x && m.DestinationY == y) || (m.StartX == x && m.StartY == y)) {
				if (m.Stage == MarchStage.Marching) {
					m.RecallByPlayer(true);
				} else if (m.Stage == MarchStage.Interacting) {
					m.Recall();
				}
			}
		}
	}
	
	public AllianceRallyCache GetRallyCache() {
		// Returns null when the player has no alliance.
		if (!player.HasAlliance()) {
			LogUtils.LogWarning("Alliance does not yet have a unique id.");
			return null;
		}
		// Built for the current alliance id and rebuilt whenever that id changes.
		if (rallyCache == null || rallyCacheAllianceId != player.allianceUID.GetUniqueId()) {
			rallyCacheAllianceId = player.allianceUID.GetUniqueId();
			rallyCache = new AllianceRallyCache(rallyCacheAllianceId);
		}
		return rallyCache;
	}
	
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Detach runs only on an explicit Dispose; the finalizer path just marks the controller
	/// disposed, and repeated calls do nothing.
	/// </summary>
	protected virtual void Dispose(bool disposing) {
		if (disposed) {
			return;
		}
		if (disposing) {
			Detach();
		}
		disposed = true;
	}

	~PlayerController() {
		Dispose(false);
	}
}
