using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

namespace MeltaTro.Data {

public class City : GameData, IPowerContributor, IRealmLocation {

	/// <summary>
	/// The <see cref="Data.Prerequisite.UniqueIdObject"/> for this city. This is marked public to permit access by reflection.
	/// </summary>
	public UniqueIdObject UniqueIdObject;

	/// <summary>
	/// The list of <see cref="Data.StructureAllowance"/> for this city.
	/// </summary>
	private List<StructureAllowance> structureAllowances;

	/// <summary>
	/// The list of <see cref="Data.Structure"/> for this city.
	/// </summary>
	private List<Structure> structures;

	/// <summary>
	/// The list of <see cref="Data.Unit"/> for this city.
	/// </summary>
	private List<Unit> units;

	/// <summary>
	/// The list of <see cref="Data.Slot"/> for this city.
	/// </summary>
	private List<Slot> slots;

	/// <summary>
	/// The list of <see cref="Data.ProductionQueue"/> for this city.
	/// </summary>
	private List<ProductionQueue> productionQueues;

	/// <summary>
	/// The list of <see cref="Data.ResourceReward"/> for this city.
	/// </summary>
	private List<ResourceReward> resourceRewards;

	/// <summary>
	/// List of <see cref="Data.Structure"/> whose level is currently at a level with storage.
	/// </summary>
	private List<Structure> storageStructures;

	//------ city system ------
	public int Tag { get; set; }
	public int X { get; set; }
	public int Y { get; set; }
	public int Health { get; set; }
	public int MaxHealth { get; set; }
	public long LastDamagedTime { get; set; }
	public long FakeArmyExpireTime { get; set; }
	public long AntiScoutExpireTime { get; set; }
	public long TimeUntilShield { get; set; }
	public int DemolitionDuration { get; set; }
	public long DemolitionCompleteTime { get; set; }
	public Player Owner { get; set; }

	public long _station_unit_count;
	public long _station_capacity;

	/// <summary>
	/// Top-level constructor for the <see cref="Data.City"/> class.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="subtype">Subtype.</param>
	public City(string type, string subtype) : base(type, subtype) {
		structureAllowances = new List<StructureAllowance>();
		structures = new List<Structure>();
		units = new List<Unit>();
		slots = new List<Slot>();
		storageStructures = new List<Structure>();
		productionQueues = new List<ProductionQueue>();
		resourceRewards = new List<ResourceReward>();
		UniqueIdObject = new UniqueIdObject();
	}

	public City(CityMold city) : this(city.type, city.subtype) {
		// Copy the unique id if we have one.
		if (city.uid > 0) {
			UniqueIdObject.SetUniqueId(city.uid);
		}
		Tag = city.tag;
		X = city.x;
		Y = city.y;
		TimeUntilShield = city.shield_until_ts;
		AntiScoutExpireTime = city.antiscout_until_ts;
		FakeArmyExpireTime = city.fake_army_until_ts;
		DemolitionDuration = city.demolition_time;
		Health = city.life;
		MaxHealth = city.max_life;
		LastDamagedTime = city.last_damaged_ts;
		
		// Structures go through AddStructure so that each one gets its City back-reference,
		// storage membership and allowances. The other lists are filled as plain copies.
		CopyArrayToMethod<StructureMold, Structure>(city.structures, AddStructure);
		CopyArrayToList(city.units, units);
		CopyArrayToList(city.structure_allowances, structureAllowances);
		CopyArrayToList(city.slots, slots);
		CopyArrayToList(city.production_queues, productionQueues);
		CopyArrayToList(city.resource_rewards, resourceRewards);
		DemolitionCompleteTime = city.demolition_ts;

		// counts and capacity
		_station_unit_count = city._station_unit_count;
		_station_capacity = city._station_capacity;
	}

	/// <summary>
	/// A null mold gives a null city instead of throwing.
	/// </summary>
	public static explicit operator City(CityMold mold) {
		if (mold == null) {
			return null;
		}
		return new City(mold);
	}

	/// <returns>The combat stat modifier.</returns>
	public double GetCombatStatModifier() {
		return Owner != null ? Owner.GetStatValue(IsOutpost() ? "outpost_combat_modifier" : "city_combat_modifier") : 0;
	}

	public double GetUnitStatModifier(string attributeType) {
		if (Owner == null) {
			return 0;
		}
		// The hero unit modifier applies only while the city has a deployable hero.
		return GetDeployableHero() != null ? Owner.GetStatValue("hero_city_unit_" + attributeType + "_modifier") : 0;
	}

	public int CalculateAttribute(string attributeSubtype) {
		int total = 0;
		foreach (Structure structure in structures) {
			total += structure.CalculateAttribute(attributeSubtype);
		}
		return total;
	}

	/// <summary>
	/// Steal resources from the city's structures producing the currency type. Called during victory to update other player's
	/// data. Assumes that all the resource producing structures that produce this kind of currency have non-zero
	/// production. For example, the mine and the gold currency. We assume that the mine has some income for the gold.
	///
	/// If 3000 gold is being stolen, then 1000 gold is distributed evenly between the 3 mines. We go through each
	/// resource producing structure and take resources from it until we reach the quota. We subtract the stolen
	/// amount from the total pool. If the next building has zero inventory then we go to the next structure. We
	/// exit once we have exhausted the total pool or the quota is forced to zero.
	/// </summary>
	/// <param name="currencyStolen">The amount of currency being stolen.</param>
	public void StealResources(Currency currencyStolen) {
		long total = currencyStolen.Quantity;
		if (total <= 0) {
			return;
		}

		// First pass. It counts structures whose production matches the stolen subtype, to split
		// the amount between them. When none match, nothing is taken.
		int count = 0;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];

			Currency generatedCurrency = structure.GetResourceProduction();
			// Only structures whose current production subtype equals the stolen subtype take
			// part. Storage-only buildings are ignored.
			if (generatedCurrency == null || !generatedCurrency.Subtype.Equals(currencyStolen.Subtype)) {
				continue;
			}
			count++;
		}

		if (count == 0) {
			LogUtils.LogError("No structure produces the currency that is supposed to be stolen: " + currencyStolen.Subtype);
			return;
		}

		// Distribute the number of resources needed to be stolen evenly between the structure buildings.
		float quota = (float) total / count;

		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];

			Currency generatedCurrency = structure.GetResourceProduction();
			// If the generated currency is null then the building is not producing anything.
			if (generatedCurrency == null || !generatedCurrency.Subtype.Equals(currencyStolen.Subtype)) {
				continue;
			}

			Currency thisCurrency = structure.CurrencySet.Get(currencyStolen.Subtype);
			// The structure building has no currency
			if (thisCurrency == null || thisCurrency.Quantity == 0) {
				continue;
			}

			long stealAmount = Math.Min((long) Math.Ceiling(quota), thisCurrency.Quantity);
			// A single structure never loses more than is still owed in total.
			stealAmount = Math.Min(stealAmount, total);

			structure.CurrencySet.Subtract(currencyStolen.Subtype, stealAmount);
			total -= stealAmount;

			// This triggers once the amount owed has already reached zero before this structure,
			// because the Min above then yields zero.
			if (stealAmount <= 0) {
				break;
			}
		}
	}

	public bool HasInjuredUnits() {
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];

			if (structure.IsHospital() && structure.GetTotalUnitCount() > 0) {
				return true;
			}
		}

		return false;
	}

	public void AddStructure(Structure structure) {
		structures.Add(structure);
		structure.City = this;
		// Storage is decided by the level at the time the structure is added. Later level-ups are
		// handled by OnStructureLevelUp.
		StructureLevel currentLevel = (StructureLevel) structure.GetCurrentLevel();
		// Contains keeps each structure in the storage list once, even if it is added again or
		// levels up.
		if (currentLevel != null && currentLevel.HasStorage() && !storageStructures.Contains(structure) ) {
			storageStructures.Add(structure);
		}

		AddStructureAllowances(structure);
	}

	/// <summary>
	/// Called when a <see cref="Data.Structure"/> object's level is increased by the server.
	/// </summary>
	/// <param name="structure">Structure.</param>
	public void OnStructureLevelUp(Structure structure) {
		StructureLevel currentLevel = (StructureLevel) structure.GetCurrentLevel();
		if (currentLevel != null && currentLevel.HasStorage() && !storageStructures.Contains(structure)) {
			storageStructures.Add(structure);
		}
		// Only the new level's allowances are applied. Lower levels were already applied when the
		// structure was added.
		AddStructureAllowances(currentLevel.GetStructureAllowances());
	}

	/// <summary>
	/// Removes all assist units from all structures.
	/// Used before saving to avoid duplication.
	/// </summary>
	public void ReturnAllAssistUnits() {
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.IsUnitStation()) {
				structure.Units.Clear();
			}
		}
	}

	public void RemoveStructure(Structure structure) {
		structures.Remove(structure);
		storageStructures.Remove(structure);
	}

	public void AddStructureAllowances(Structure structure) {
		// Levels are applied in ascending order, 0 through the current level, so the highest
		// level's quantity for each subtype is the one kept.
		for (int level = 0; level <= structure.Level; level++) {
			StructureLevel structureLevel = (StructureLevel) structure.GetLevelAt(level);
			if (structureLevel != null) {
				AddStructureAllowances(structureLevel.GetStructureAllowances());
			}
		}
	}

	public void AddStructureAllowances(List<StructureAllowance> allowances) {
		if (allowances == null) {
			return;
		}

		for (int i = 0; i < allowances.Count; i++) {
			AddStructureAllowance(allowances[i]);
		}
	}

	public void AddStructureAllowance(StructureAllowance allowance) {
		if (allowance == null) {
			return;
		}

		// There is one allowance per target subtype. A later allowance overwrites the quantity
		// instead of adding to it, so the last one applied wins.
		StructureAllowance savedAllowance = structureAllowances.GetByStructure(allowance.TargetSubtype);
		if (savedAllowance == null) {
			// The list stores the result of Duplicate() rather than the passed object, so later
			// quantity writes go to the stored entry.
			structureAllowances.Add(allowance.Duplicate());
		} else {
			savedAllowance.Quantity = allowance.Quantity;
		}
	}

	/// <summary>
	/// Removes the selected structure allowance from the structure list.
	/// </summary>
	/// <param name="structureAllowance">Structure allowance.</param>
	public void RemoveStructureAllowance(StructureAllowance structureAllowance) {
		structureAllowances.Remove(structureAllowance);
	}

	public Structure GetStructureByType(string subtype, int slotPosition) {
		if (subtype == null) {
			throw new NullReferenceException("Subtype cannot be null.");
		}

		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (subtype.Equals(structure.Subtype) && slotPosition == structure.Position) {
				return structure;
			}
		}
		return null;
	}

	public bool HasStructure(string subtype) {
		if (subtype == null) {
			throw new NullReferenceException("Subtype cannot be null.");
		}

		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (subtype.Equals(structure.Subtype)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns true if player has the <see cref="Structure"/> with the <see cref="StructureType"/>.
	/// </summary>
	/// <param name="structureType">Structure type.</param>
	public bool HasStructure(StructureType structureType) {
		return HasStructure(structureType.GetStructureSubtype());
	}

	public bool HasOneLevelOneStructure(string subtype) {
		if (subtype == null) {
			throw new NullReferenceException("Subtype cannot be null.");
		}

		int count = 0;
		for (int i = 0, length = structures.Count; i < length; i++) {
			Structure structure = structures[i];
			// This is true only if the subtype exists exactly once and at level 1. Any copy at
			// another level returns false at once, and none at all also gives false.
			if (subtype.Equals(structure.Subtype) && structure.GetLevel() == 1) {
				count++;
			} else if (subtype.Equals(structure.Subtype)) {
				return false;
			}
		}
		return count == 1;
	}

	public bool HasOneLevelOneStructure(StructureType structureType) {
		return HasOneLevelOneStructure(structureType.GetStructureSubtype());
	}

	public void SceneInit() {

		for (int i = 0; i < productionQueues.Count; i++) {
			ProductionQueue productionQueue = productionQueues[i];
			productionQueue.Resume();
		}

		// The stored completion time is replayed so that a city loaded before the scene starts
		// still raises its demolition event.
		StartDemolish(DemolitionCompleteTime);
	}

	public Structure GetStructureByBuildingType(StructureType subtype) {
		string structureSubtype = subtype.GetStructureSubtype();
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structureSubtype.Equals(structure.Subtype)) {
				return structure;
			}
		}
		return null;
	}

	public Structure GetStructureByUid(long uid) {
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.GetUidObject().GetUniqueId() == uid)
			{
				return structure;
			}
		}
		return null;
	}

	public Structure GetHighestLevelStructureByBuildingType(StructureType subtype) {
		string structureSubtype = subtype.GetStructureSubtype();
		Structure highestLevelStructure = null;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structureSubtype.Equals(structure.Subtype)) {
				if (highestLevelStructure == null || highestLevelStructure.Level < structure.Level) {
					highestLevelStructure = structure;
				}
			}
		}
		return highestLevelStructure;
	}

	public int GetStructureLevelByType(StructureType subtype) {
		string structureSubtype = subtype.GetStructureSubtype();
		Structure highestLevelStructure = null;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structureSubtype.Equals(structure.Subtype)) {
				if (highestLevelStructure == null || highestLevelStructure.Level < structure.Level) {
					highestLevelStructure = structure;
				}
			}
		}
		if (highestLevelStructure != null && highestLevelStructure.Level > 0) {
			return highestLevelStructure.Level;
		}

		return 0;
	}

	public List<Structure> GetGeneratingStructures() {
		List<Structure> structureList = new List<Structure>();
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			StructureLevel structureLevel = (StructureLevel) structure.GetCurrentLevel();
			if (structureLevel.GeneratesResources()) {
				structureList.Add(structure);
			}
		}
		return structureList;
	}

	public List<Structure> GetStructureListByBuildingType(StructureType structureType) {
		List<Structure> structureList = new List<Structure>(6);
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.StructureType == structureType) {
				structureList.Add(structure);
			}
		}
		return structureList;
	}

	public List<Structure> GetStructureList() {
		List<Structure> structureList = new List<Structure>();
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			structureList.Add(structure);
		}
		return structureList;
	}

	public Structure GetStructureBySlot(ISlotIdentifier slotIdentifier) {
		return GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.GetSlotPosition());
	}

	public Structure GetStructureBySlot(string subtype, int slotPosition) {
		if (subtype == null) {
			throw new NullReferenceException("Subtype cannot be null.");
		}

		for (int i = structures.Count, j = 0; j < i; j++) {
			Structure structure = structures[j];
			// Slot subtypes are compared ignoring case, unlike the ordinal match on structure
			// subtypes elsewhere.
			if (structure.Slot != null && slotPosition == structure.Position && subtype.Equals(structure.Slot.Subtype, StringComparison.OrdinalIgnoreCase) ) {
				return structure;
			}
		}

		return null;
	}

	public int GetStructureCount(string subtype) {
		if (subtype == null) {
			throw new NullReferenceException("Subtype cannot be null.");
		}

		int count = 0;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (subtype.Equals(structure.Subtype)) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Get the number of structures with the subtype at the level or greater.
	/// </summary>
	/// <param name="subtype">Subtype.</param>
	/// <param name="level">Level.</param>
	public int GetStructureCount(string subtype, int level) {
		if (subtype == null) {
			throw new NullReferenceException("Subtype cannot be null.");
		}

		int count = 0;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (subtype.Equals(structure.Subtype) && structure.Level >= level) {
				count++;
			}
		}
		return count;
	}

	public Hero GetDeployableHero() {
		Structure structure = GetPrimaryHeroStructure();
		if (structure != null) {
			List<Hero> heroes = structure.GetHeroes();
			if (heroes == null || heroes.Count == 0) {
				return null;
			}

			// Only the first hero of the primary hero structure counts as deployable.
			return heroes[0];
		}

		return null;
	}

	public Hero GetHospitalisedHero() {
		string structureSubtype = StructureType.MedicalBay.GetStructureSubtype();
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structureSubtype.Equals(structure.Subtype)) {
				List<Hero> heroes = structure.GetHeroes();
				if (heroes == null || heroes.Count == 0) {
					continue;
				}

				return heroes[0];
			}
		}

		return null;
	}

	public Structure GetHospitalContainingHero() {
		string structureSubtype = StructureType.MedicalBay.GetStructureSubtype();
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structureSubtype.Equals(structure.Subtype)) {
				List<Hero> heroes = structure.GetHeroes();
				if (heroes == null || heroes.Count == 0) {
					continue;
				}

				return structure;
			}
		}

		return null;
	}

		public Structure GetPrimaryHeroStructure() {
		// The order of HeroCache.HeroStructures decides which structure counts as primary. The
		// first type present wins.
		foreach ( StructureType structureType in HeroCache.HeroStructures ) {
			Structure structure = GetStructureByBuildingType(structureType);
			if (structure != null) {
				return structure;
			}
		}
		return null;
	}

	public Structure GetHospitalStructure() {
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.StructureType == StructureType.MedicalBay) {
				return structure;
			}
		}
		return null;
	}

	public Structure GetOutpostStructure() {
		if (!IsOutpost()) {
			LogUtils.LogWarning("Attempted to get an outpost structure but the city is not an outpost!");
			return null;
		}

		if (structures.Count == 0) {
			LogUtils.LogWarning("Attempted to get an outpost structure but the structure is not present!");
			return null;
		}

		// An outpost's structure is taken to be the first in the list.
		return structures[0];
	}

	/// <summary>
	/// Checks if current city is home base.
	/// </summary>
	/// <returns>If is home base.</returns>
	public bool IsHome() {
		return subtype.Equals(HomeSubtype);
	}

	/// <summary>
	/// Checks if current city is an outpost.
	/// </summary>
	/// <returns>The outpost.</returns>
	public bool IsOutpost() {
		return subtype.Equals(OutpostSubtype);
	}

	/// <summary>
	/// Returns if any engineers are available.
	/// </summary>
	/// <returns>If there are any engineers available.</returns>
	public bool HasEngineerAvailable() {
		// This is true only when no structure is upgrading, so at most one upgrade runs at a time
		// under this check.
		return GetBusyEngineers() == 0;
	}

	public bool HasShield() {
		// All buffs are expiry timestamps in server seconds. One is active only while its expiry
		// is strictly in the future.
		return TimeUntilShield > TimerManager.GetServerTimeSeconds();
	}

	public bool HasAntiScout() {
		return AntiScoutExpireTime > TimerManager.GetServerTimeSeconds();
	}

	public bool HasFakeArmy() {
		return FakeArmyExpireTime > TimerManager.GetServerTimeSeconds();
	}

	/// <summary>
	/// Cancels the shield on the city.
	/// </summary>
	public void CancelShield() {
		bool hasShield = HasShield();

		// One second in the past, so HasShield turns false at once, because it compares strictly
		// greater.
		TimeUntilShield = TimerManager.GetServerTimeSeconds() - 1;

		if (hasShield) {
			// If the shield has already expired, firing event is unnecessary.
			PlayerEvents.FireCityBuffEvent(new CityBuffEventArgs(this, CityBuffType.Shield, CityBuffEventType.Remove));
		}
	}

	/// <summary>
	/// When something is producing <see cref="Data.Structure"/> then that structure cannot be upgraded.
	/// </summary>
	/// <returns>The number of structures that are upgrading.</returns>
	public int GetBusyEngineers() {
		int busyEngineers = 0;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.IsUpgrading()) {
				busyEngineers++;
			}
		}
		return busyEngineers;
	}

		public long GetAssistTotalUnitCount() {
		long count = 0;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.IsUnitStation()) {
				count += structure.GetTotalUnitCount();
			}
		}
		return count;
	}

	public long GetAssistUnitCapacity(Player owner) {
		long capacity = 0;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.IsUnitStation()) {
				capacity += structure.GetUnitCapacity(owner);
			}
		}
		return capacity;
	}

	public void StationAssistUnits(List<Unit> units, string ownerName, int ownerIcon) {
		for (int i = 0; i < units.Count; i++) {
			AddStationedUnits(units[i], ownerName, ownerIcon);
		}
	}

	private void AddStationedUnits(Unit unit, string ownerName, int ownerIcon) {
		long count = unit.Quantity;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (!structure.IsUnitStation()) {
				continue;
			}

			long remainingCapacity = structure.GetUnitCapacity(Owner) - structure.GetTotalUnitCount();
			if (remainingCapacity > 0) {
				if (remainingCapacity < count) {
					Unit remainingUnit = Unit.Create(unit.Subtype, unit.Owner, remainingCapacity);
					remainingUnit.NetworkOwnerName = ownerName;
					remainingUnit.NetworkOwnerIcon = ownerIcon;
					structure.AddUnit(remainingUnit);
					count -= remainingCapacity;
				} else {
					Unit addUnit = Unit.Create(unit.Subtype, unit.Owner, count);
					addUnit.NetworkOwnerName = ownerName;
					addUnit.NetworkOwnerIcon = ownerIcon;
					structure.AddUnit(addUnit);
					return;
				}
			}
		}
		if (count > 0) {
			LogUtils.LogWarning("Could not add all the units: " + unit.Subtype + " Amount: " + unit.Quantity + " Added: " + (unit.Quantity - count));
		}
	}

	/// <summary>
	/// Returns the if the structure slot is available and has all the requirements met.
	/// E.g. if the player has greatest_embassy then the structure slot for embassy will return true.
	/// <param name="subtype">Subtype.</param>
	/// <returns>If structure is allowed.</returns>
	/// </summary>
	public StructureValidationResult IsStructureAllowed(string subtype) {
		StructureAllowance structure = structureAllowances.GetByStructure(subtype);
		if (structure == null) {
			return StructureValidationResult.StructureNotUnlocked;
		}
		int count = GetStructureCount(subtype);

		if (count >= structure.Quantity) {
			return StructureValidationResult.StructureLimitReached;
		}

		return StructureValidationResult.Success;
	}

	public List<StructureAllowance> GetStructureAllowances() {
		return structureAllowances;
	}

	public Slot GetSlot(string subtype) {
		if (subtype == null) {
			throw new NullReferenceException("Subtype cannot be null.");
		}

		for (int i = 0; i < slots.Count; i++) {
			Slot slot = slots[i];
			if (subtype.Equals(slot.Subtype)) {
				return slot;
			}
		}
		return null;
	}

	public List<Slot> GetSlots() {
		return slots;
	}
	
	public List<Structure> GetStorageStructures() {
		return storageStructures;
	}

	public List<Structure> GetStructures() {
		return structures;
	}

	// -------------------- production queue ---------------

	/// <summary>
	/// Calculates all the structures that contribute to the maximum size of the production queue.
	/// In other words, this generates the max queue capacity.
	/// </summary>
	/// <returns>The production queue count.</returns>
	public long CalculateProductionCapacity(ProductionQueue productionQueue) {
		long count = 0;
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			count += structure.GetProductionCapacity(productionQueue.Subtype);
		}

		// Get the buffs for the production queue.
		Player player = Player.GetCurrentPlayer();
		Stat stat = player.CalculateStat(productionQueue.Subtype + "_productionqueue_capacity");
		// Player buffs are added on top of the per-structure capacity, and the fractional stat is
		// truncated.
		count += (long) stat.CalculateValue();

		return count;
	}

	public ProductionQueue GetProductionQueue(string subtype) {
		if (subtype == null) {
			LogUtils.LogWarning("Subtype is null in GetProductionQueue()!");
			return null;
		}

		for (int i = 0; i < productionQueues.Count; i++) {
			ProductionQueue productionQueue = productionQueues[i];
			if (productionQueue.Subtype.Equals(subtype)) {
				return productionQueue;
			}
		}

		return null;
	}

	/// <summary>
	/// Gets the city's <see cref="ProductionQueue"/> with the same subtype as the given queue.
	/// </summary>
	/// <param name="productionQueue">Production queue.</param>
	public ProductionQueue GetProductionQueue(ProductionQueue productionQueue) {
		return GetProductionQueue(productionQueue.Subtype);
	}

	public ProductionQueue GetProductionQueue(Unit unit) {
		StructureType barrackStructureType = unit.UnitType.GetStructureTypeFromUnit();
		string barrackStructureSubtype = barrackStructureType.GetStructureSubtype();
		StructureMold barrackStructureMold = MoldManager.Get().GetMold<StructureMold>(barrackStructureSubtype);
		return GetProductionQueue(barrackStructureMold.target_production_queue);
	}

	public List<ProductionQueue> GetProductionQueues() {
		return productionQueues;
	}

	public List<ResourceReward> GetResourceRewards() {
		return resourceRewards;
	}

	// -------------------- units ---------------
	public List<Unit> GetUnits() {
		return units;
	}

	public List<Unit> GetDeployableUnits() {
		List<Unit> deployableUnits = new List<Unit>();
		for (int i = 0; i < units.Count; i++) {
			if (!units[i].IsDefenseUnit()) {
				deployableUnits.Add(units[i]);
			}
		}
		return deployableUnits;
	}

	public long GetTotalUnitCount() {
		long count = 0;
		for (int i = 0; i < units.Count; i++) {
			count += units[i].Quantity;
		}
		return count;
	}

	public long GetTotalDeployableUnitCount() {
		long count = 0;
		for (int i = 0; i < units.Count; i++) {
			if (!units[i].IsDefenseUnit()) {
				count += units[i].Quantity;
			}
		}
		return count;
	}

	public long GetTotalUnitPower() {
		long count = 0;
		for (int i = 0; i < units.Count; i++) {
			count += units[i].Quantity * units[i].Power;
		}
		return count;
	}

	public long GetUnitCountByUnit(string unitSubtype) {
		for (int i = 0; i < units.Count; i++) {
			Unit unit = units[i];
			if (unit.Subtype.Equals(unitSubtype)) {
				return unit.Quantity;
			}
		}
		return 0;
	}

	public long GetBunkerUnitCountByUnit(string unitSubtype) {
		Structure shelter = GetStructureByBuildingType(StructureType.Shelter);
		if (shelter != null) {
			for (int i = 0; i < shelter.Units.Count; i++) {
				Unit unit = shelter.Units[i];
				if (unit.Subtype.Equals(unitSubtype)) {
					return unit.Quantity;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Gets the unit count by target queue subtype.
	/// </summary>
	/// <returns>Unit count.</returns>
	/// <param name="targetQueueSubtype">Target queue subtype.</param>
	public long GetUnitCountByQueue(string targetQueueSubtype) {
		long count = 0;
		for (int i = 0; i < units.Count; i++) {
			Unit unit = units[i];
			ProductionQueue productionQueue = GetProductionQueue(unit);
			if (productionQueue.Subtype.Equals(targetQueueSubtype)) {
				count += unit.Quantity;
			}
		}
		return count;
	}

	/// <summary>
	/// Gets the unit count in bunker by target queue subtype.
	/// </summary>
	/// <returns>The bunker unit count.</returns>
	/// <param name="targetQueueSubtype">Target queue subtype.</param>
	public long GetBunkerUnitCountByQueue(string targetQueueSubtype) {
		long count = 0;
		Structure shelter = GetStructureByBuildingType(StructureType.Shelter);
		if (shelter != null) {
			for (int i = 0; i < shelter.Units.Count; i++) {
				Unit unit = shelter.Units[i];
				ProductionQueue productionQueue = GetProductionQueue(unit);
				if (productionQueue.Subtype.Equals(targetQueueSubtype)) {
					count += unit.Quantity;
				}
			}
		}
		return count;
	}

	// -------------------- currency ---------------

	/// <summary>
	/// Gets the currency limit of all currency storage structures by currency subtype.
	/// </summary>
	/// <returns>Currency limit.</returns>
	public long GetCurrencyLimit(string currencySubtype) {
		long limit = 0;

		for (int i = 0; i < storageStructures.Count; i++) {
			Structure structure = storageStructures[i];
			StructureLevel structureLevel = (StructureLevel) structure.GetCurrentLevel();
			if (structureLevel == null) {
				continue;
			}

			Currency currency = structureLevel.Storage.Get(currencySubtype);
			if (currency != null) {
				limit += currency.Quantity;
			}
		}

		return limit;
	}

	public long GetProtectionLimit(string currencySubtype) {
		long limit = 0;

		for (int i = 0; i < storageStructures.Count; i++) {
			Structure structure = storageStructures[i];
			StructureLevel structureLevel = (StructureLevel) structure.GetCurrentLevel();
			if (structureLevel == null) {
				continue;
			}

			Currency currency = structureLevel.Protection.Get(currencySubtype);
			if (currency != null) {
				limit += currency.Quantity;
			}
		}

		return limit;
	}

	public List<StructureType> GetAllowedStructures(SlotType slotType) {
		List<StructureType> availableStructures = new List<StructureType>();

		List<StructureAllowance> structureAllowances = this.structureAllowances.GetAll(slotType);
		AddStructureToList(availableStructures, structureAllowances);

		return availableStructures;
	}

	private void AddStructureToList(List<StructureType> availableStructures, List<StructureAllowance> structureAllowances) {
		if (structureAllowances == null) {
			return;
		}

		for (int i = 0; i < structureAllowances.Count; i++) {
			StructureAllowance structureAllowance = structureAllowances[i];
			// Some structure Allowances are set to 0 quantity. We skip those structures.
			if (structureAllowance.Quantity <= 0) {
				continue;
			}
			StructureType structureType = EnumUtils.GetStructureType(structureAllowance.TargetSubtype);
			if (!availableStructures.Contains(structureType)) {
				availableStructures.Add(structureType);
			}
		}
	}

	public void ApplyShield(long shieldDuration) {
		if (shieldDuration > 0) {
			// Extending a live shield adds to its current expiry. An expired shield starts from
			// the server time now. For example, a shield expiring in 1 hour plus 8 hours expires
			// in 9 hours.
			bool hasShield = HasShield();
			TimeUntilShield = (hasShield ? TimeUntilShield : TimerManager.GetServerTimeSeconds()) + shieldDuration;

			CityBuffEventType eventType = hasShield ? CityBuffEventType.AddDuration : CityBuffEventType.Add;
			PlayerEvents.FireCityBuffEvent(new CityBuffEventArgs(this, CityBuffType.Shield, eventType));
		} else {
			LogUtils.LogError("Failed to apply shield with duration: " + shieldDuration);
		}
	}

	public void ApplyAntiScout(long antiScoutDuration) {
		// Zero is accepted here, unlike shield and fake army. A zero duration still fires an event
		// but changes no expiry beyond resetting an expired one to now.
		if (antiScoutDuration >= 0) {
			bool hasAntiScout = HasAntiScout();
			AntiScoutExpireTime = (hasAntiScout ? AntiScoutExpireTime : TimerManager.GetServerTimeSeconds()) + antiScoutDuration;

			CityBuffEventType eventType = hasAntiScout ? CityBuffEventType.AddDuration : CityBuffEventType.Add;
			PlayerEvents.FireCityBuffEvent(new CityBuffEventArgs(this, CityBuffType.AntiScout, eventType));
		} else {
			LogUtils.LogError("Failed to apply anti scout with duration: " + antiScoutDuration);
		}
	}

	public void ApplyFakeArmy(long fakeArmyDuration) {
		if (fakeArmyDuration > 0) {
			bool hasFakeArmy = HasFakeArmy();
			FakeArmyExpireTime = (hasFakeArmy ? FakeArmyExpireTime : TimerManager.GetServerTimeSeconds()) + fakeArmyDuration;

			CityBuffEventType eventType = hasFakeArmy ? CityBuffEventType.AddDuration : CityBuffEventType.Add;
			PlayerEvents.FireCityBuffEvent(new CityBuffEventArgs(this, CityBuffType.FakeArmy, eventType));
		} else {
			LogUtils.LogError("Failed to apply fake army with duration: " + fakeArmyDuration);
		}
	}

	public long GetCurrentPower() {
		long power = 0;
		power += structures.GetCurrentPower();
		power += units.GetCurrentPower();
		return power;
	}

	public void AddCapturedHero(Hero capturedHero) {
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.IsPrison()) {
				PlayerEvents.FireHeroEvent(new HeroEventArgs(capturedHero, structure, HeroEventArgs.HeroEventType.ImprisonedEnemyHero));
				// The hero goes into the first prison found, and its return time is set from now
				// plus the fixed capture time.
				capturedHero.ReturnTime = TimerManager.GetServerTimeSeconds() + Hero.HeroCaptureTime;
				structure.AddHero(capturedHero);
				return;
			}
		}
	}

	/// <summary>
	/// Removes the captured hero from the city.
	/// </summary>
	/// <param name="capturedHero">Captured hero.</param>
	public void RemoveCapturedHero(Hero capturedHero) {
		RemoveCapturedHero(capturedHero.UniqueIdObject.GetUniqueId());
	}

	/// <summary>
	/// Removes the captured hero from the city using the hero uid.
	/// </summary>
	/// <param name="heroUid">Hero uid.</param>
	public void RemoveCapturedHero(long heroUid) {
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.IsPrison()) {
				if (structure.HasHero()) {
					for (int j = 0; j < structure.Heroes.Count; j++) {
						if (heroUid == structure.Heroes[j].UniqueIdObject.GetUniqueId()) {
							structure.Heroes.RemoveAt(j);
							return;
						}
					}
				}
			}
		}
	}

	public void AddDeadUnits(List<Unit> units) {
		for (int i = 0; i < units.Count; i++) {
			Unit unit = units[i];
			AddDeadUnits(unit);
		}
	}

	public void AddDeadUnits(Unit unit) {
		// defense never dies
		if (unit.IsDefenseUnit()) {
			AddUnits(unit);
			return;
		}
		long count = unit.Quantity;
		if (count <= 0) {
			return;
		}

		// iterate hospitals to fill empty slots
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.IsHospital()) {
				// Hospital space is capacity minus what is already inside. Overflow spills into
				// the next hospital in structure order.
				long remainingCapacity = structure.GetUnitCapacity(Owner) - structure.GetTotalUnitCount();
				if (remainingCapacity > 0) {
					if (remainingCapacity < count) {
						count -= remainingCapacity;
						structure.AddUnit(Unit.Create(unit.Subtype, unit.Owner, remainingCapacity));
					} else {
						structure.AddUnit(Unit.Create(unit.Subtype, unit.Owner, count));
						return;
					}
				}
				// Defensive exit. count only changes by subtracting a remainingCapacity that is
				// strictly less than count, so it stays positive here.
				if (count <= 0) {
					return;
				}
			}
		}

		// if we still don't have slots for it, find something that is inferior to overwrite
		if (count > 0) {
			// This runs only after every hospital is full. It displaces hospitalised units of a
			// lower tier, tier 1 first, up to one below the incoming unit's tier. A tier 1 unit
			// therefore never displaces anything, and anything still left over is dropped.
			for (int i = 1; i < unit.Tier; i ++) {
				for (int j = 0; j < structures.Count; j++) {
					Structure structure = structures[j];
					if (structure.IsHospital()) {
						List<Unit> structureUnits = structure.Units;
						// Walking backwards keeps the indices valid while entries are removed with
						// RemoveAt.
						for (int k = structureUnits.Count - 1; k >= 0; k--) {
							Unit hospitalizedUnit = structureUnits[k];
							// find a lower tiered unit and replace it
							if (hospitalizedUnit.Tier == i) {
								// The whole lower-tier stack is replaced by the same number of
								// incoming units, and the search continues for the rest. For
								// example, 50 incoming against 30 tier-1 units gives 30 replaced
								// and 20 still to place.
								if (hospitalizedUnit.Quantity < count) {
									structureUnits.RemoveAt(k);
									count -= hospitalizedUnit.Quantity;
									structure.AddUnit(Unit.Create(unit.Subtype, unit.Owner, hospitalizedUnit.Quantity));
								} else {
									// Here the lower-tier stack covers what remains. It is removed
									// when the counts are equal, otherwise reduced, and the
									// remaining incoming units are added.
									if (hospitalizedUnit.Quantity == count) {
										structureUnits.RemoveAt(k);
									} else {
										hospitalizedUnit.Quantity -= count;
									}
									structure.AddUnit(Unit.Create(unit.Subtype, unit.Owner, count));
									return;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Add a dead hero into the city hospital. If all hospitals are full then the hero is silently not saved.
	/// </summary>
	/// <param name="hero">Hero.</param>
	public void AddDeadHero(Hero hero) {
		for (int i = 0; i < structures.Count; i++) {
			Structure structure = structures[i];
			if (structure.IsHospital()) {
				// A hospital holds at most one hero here. If every hospital already has one, the
				// hero is only logged and not stored.
				if (!structure.HasHero()) {
					PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, structure, HeroEventArgs.HeroEventType.Died));
					hero.ReturnTime = TimerManager.GetServerTimeSeconds() + hero.CalculateReviveSeconds();
					structure.AddHero(hero);
					return;
				}
			}
		}

		LogUtils.LogWarning("Player does not have a medical bay?");
	}

	public Unit GetUnit(UnitMold unitMold) {
		return GetUnit(unitMold.subtype);
	}

	public Unit GetUnit(string subtype) {
		for (int i = 0; i < units.Count; i++) {
			Unit unit = units[i];
			if (unit.Subtype.Equals(subtype)) {
				return unit;
			}
		}

		return null;
	}

	/// <summary>
	/// Removes the amount of unit from the city's unit list. If the amount is equal or more than the city's unit count then the unit
	/// is totally removed from the list. Removing units must go through this method to ensure that the city has enough units remaining.
	/// You cannot remove more units than there are available to remove.
	/// </summary>
	/// <param name="removeUnits">Remove units.</param>
	public void RemoveUnits(Unit removeUnits) {
		if (removeUnits == null || removeUnits.Quantity == 0) {
			LogUtils.LogWarning("Attempted to remove zero units.");
			return;
		}

		Unit unit = GetUnit(removeUnits.Subtype);
		if (unit != null) {
			// Asking for more than exists removes the whole stack instead of going negative.
			if (removeUnits.Quantity > unit.Quantity) {
				LogUtils.LogWarning("Insufficient units to remove. Unit: " + removeUnits.Subtype + " Quantity: " + removeUnits.Quantity);
				units.Remove(unit);
			} else if (removeUnits.Quantity == unit.Quantity) {
				units.Remove(unit);
			} else {
				unit.Quantity -= removeUnits.Quantity;
			}
		} else {
			LogUtils.LogWarning("There were no units to remove. Unit: " + removeUnits.Subtype + " Quantity: " + removeUnits.Quantity);
		}
	}

	/// <summary>
	/// Adds the amount of units to the city's unit count. If the unit already exists then we add the quantity. Otherwise we duplicate
	/// the unit object and add to the count. Unit's number is never removed from this method. Always added.
	/// </summary>
	/// <param name="newUnits">Added units.</param>
	public void AddUnits(Unit newUnits) {
		if (newUnits == null || newUnits.Quantity == 0) {
			LogUtils.LogWarning("Attempted to add zero units.");
			return;
		}

		Unit unit = GetUnit(newUnits.Subtype);
		if (unit != null) {
			unit.Quantity += newUnits.Quantity;
		} else {
			// A new entry is owned by this city's owner when there is one, otherwise by the
			// incoming unit's owner.
			units.Add(Unit.Create(newUnits.Subtype, this.Owner != null ? this.Owner.UniqueId : newUnits.Owner, newUnits.Quantity));
		}
	}

	public void AddUnits(List<Unit> units) {
		if (units == null) {
			return;
		}

		for (int i = 0; i < units.Count; i++) {
			Unit unit = units[i];
			AddUnits(unit);
		}
	}

	/// <summary>
	/// Unlike the other AddUnits overloads, there is no zero or null guard, and a new entry always
	/// takes the given player's id.
	/// </summary>
	public void AddUnits(Player player, string unitSubtype, long quantity) {
		Unit unit = GetUnit(unitSubtype);
		if (unit != null) {
			unit.Quantity += quantity;
		} else {
			units.Add(Unit.Create(unitSubtype, player.UniqueId, quantity));
		}
	}

	/// <summary>
	/// Regenerates the health of city after calculating the number of minutes passed.
	/// </summary>
	/// <param name="numOfMinutes">Number of minutes passed.</param>
	public void Regenerate(int numOfMinutes) {
		if (Health < MaxHealth) {
			// Regeneration is per minute, with a default of 50 health per minute. AdjustHealth
			// caps the result at MaxHealth.
			int healthAdjustment = GetCityRegenRate() * numOfMinutes;
			AdjustHealth(healthAdjustment);
		}
	}

	/// <summary>
	/// Adjusts the health of city to + or - health adjustment.
	/// </summary>
	/// <param name="healthAdjustment">Health adjustment.</param>
	private void AdjustHealth(int healthAdjustment) {
		if (healthAdjustment > 0) {
			// Healing is capped at MaxHealth and damage is floored at 0. Only damage updates
			// LastDamagedTime, which restarts the regen cooldown.
			Health = Math.Min(Health + healthAdjustment, MaxHealth);
			PlayerEvents.FireCityEvent(new CityEventArgs(this, CityEventType.Healed));
		} else if (healthAdjustment < 0) {
			Health = Math.Max(Health + healthAdjustment, 0);
			LastDamagedTime = TimerManager.GetServerTimeSeconds();
			PlayerEvents.FireCityEvent(new CityEventArgs(this, CityEventType.Damaged));
		}
	}

	public bool IsDemolishing() {
		// A completion time of zero or less means no demolition is running.
		return DemolitionCompleteTime > 0;
	}

	public void StartDemolish(long demolitionCompleteTime) {
		DemolitionCompleteTime = demolitionCompleteTime;

		// Setting a time always applies, but only the current player's own city raises the start
		// event.
		if (demolitionCompleteTime > 0 && Owner != null && Owner.IsCurrentPlayer()) {
			PlayerEvents.FireCityEvent(new CityEventArgs(this, CityEventType.DemolishStart));
		}
	}

	public void Nuke() {
		Player currentPlayer = Player.GetCurrentPlayer();
		// The currency penalty applies only when the current player's own home base is hit. Health
		// is reduced for any city.
		if (IsHome() && Owner != null && Owner.UniqueId == currentPlayer.UniqueId) {
			string[] currencyAffectedArray = new string[] {
				"currency3_generate_modifier",
				"currency4_generate_modifier",
				"currency5_generate_modifier",
				"currency6_generate_modifier"
			};
			foreach (string currency in currencyAffectedArray) {
				// Each buff is a -0.60 generate modifier from the Nuke source lasting 14400
				// seconds.
				Buff nukeCurrencyBuff = Buff.CreateBuff(currency, BuffSourceType.Nuke, 0L, -0.60F, 14400);
				currentPlayer.BuffManager.AddBuff(nukeCurrencyBuff);
			}
		}
		// The nuke keeps 40% of health, rounded up, so a city above zero stays above zero. For
		// example, 1001 becomes 401, and 1 stays 1.
		Health = (int) Math.Ceiling(Health * 0.4F);
		PlayerEvents.FireCityEvent(new CityEventArgs(this, CityEventType.Damaged));
		// LastDamagedTime is moved forward so that it plus the regen cooldown lands on the nuke
		// cooldown. With the defaults (240 and 20 minutes) it is set 13200 seconds ahead, so
		// regeneration resumes 14400 seconds (4 hours) from now, which matches the buff duration.
		LastDamagedTime = TimerManager.GetServerTimeSeconds() + (GetCityNukeCooldownSeconds() - GetCityRegenCooldownSeconds());
	}

	// -------------------- IRealmLocation ---------------

	public int GetX() {
		return X;
	}

	public int GetY() {
		return Y;
	}

	// -------------------- IUniquelyIdentifiable ---------------

	public long GetUniqueId() {
		return UniqueIdObject.GetUniqueId();
	}

	// ------------ helper methods -------------------

	/// <summary>
	/// Regenerates the city health otherwise returns the health if nothing has changed.
	/// </summary>
	/// <returns>The health.</returns>
	/// <param name="minutesPassed">Minutes passed.</param>
	/// <param name="applyHealth">If set to <c>true</c> sets the health.</param>
	private int RegenerateHealth(int minutesPassed, bool applyHealth = false) {
		if (minutesPassed > 0) {
			int currentHealth = Health + GetCityRegenRate() * minutesPassed;
			int healthCalculated = currentHealth > MaxHealth ? MaxHealth : currentHealth;
			if (applyHealth) {
				Health = healthCalculated;
			}
			return healthCalculated;
		} else {
			return Health;
		}
	}

	public int GetDisplayHealth() {
		if (Health < MaxHealth) {
			// The current player's own city, or one with no owner, shows the stored value as it
			// is.
			if (Owner == null || Owner.IsCurrentPlayer()) {
				return Health;
			}
			
			long currentTime = TimerManager.GetServerTimeSeconds();
			// With no usable access time, including one in the future, there is no gap to
			// regenerate over.
			if (Owner.LastAccessedTime <= 0 || Owner.LastAccessedTime >= currentTime) {
				return Health;
			}

			// Whole minutes between the owner's last access and now, rounded down. For another
			// player's city the stored Health is taken to be from the last access, so regeneration
			// is estimated over this gap. A gap of 125.9 minutes gives 125.
			int timeDifferenceMinutes = (int) Math.Floor((CommonTimeUtils.FromUnixTimeSeconds(currentTime).DateTime - CommonTimeUtils.FromUnixTimeSeconds(Owner.LastAccessedTime).DateTime).TotalMinutes);
			if (LastDamagedTime > 0) {
				// account for attacks
				long noBlockTime = LastDamagedTime + GetCityRegenCooldownSeconds();
				// This is the start of the counted gap, roughly the owner's last access time, kept
				// in whole minutes.
				long adjustedCurrentTimeSeconds = currentTime - (timeDifferenceMinutes * 60);
				if (adjustedCurrentTimeSeconds < noBlockTime) {
					// The part of the gap that falls inside the cooldown is rounded up to whole
					// minutes and does not count. For example, 90 seconds of overlap removes 2
					// minutes. If the cooldown runs past now, the count goes negative, and
					// RegenerateHealth then returns the stored Health.
					int excessMinutes = (int) Math.Ceiling((float) (noBlockTime - adjustedCurrentTimeSeconds) / 60);
					timeDifferenceMinutes -= excessMinutes;
				}
			}
			// this will regen with proper limits and will not save
			return RegenerateHealth(timeDifferenceMinutes);
		} else {
			return Health;
		}
	}

	/// <summary>
	/// Based on the city tag, return the name of the city.
	/// </summary>
	/// <returns>The display name.</returns>
	public string GetDisplayName() {
		if (IsOutpost()) {
			// Tag 2 maps to the first outpost name. The index is clamped to the 6 entries, so Tag
			// 9 or more uses the last one and Tag below 2 uses the first.
			int outpostNameIndex = Math.Min(Tag - 2, OutpostNames.Length - 1);
			if (outpostNameIndex < 0) {
				outpostNameIndex = 0;
			}
			return LanguageContext.GetScriptLanguageEntry(OutpostNames[outpostNameIndex]);
		} else {
			return LanguageContext.GetScriptLanguageEntry(MainFacilityName);
		}
	}

	public static City Create(string citySubtype) {
		CityMold cityMold = MoldManager.Get().GetMold<CityMold>(citySubtype);
		return new City(cityMold);
	}

	public static int GetCityRegenRate() {
		ServerConfig currentServerConfig = GameSession.GetCurrentServerConfig();
		return currentServerConfig != null ? currentServerConfig.GetInteger("city_regen_rate", 50) : 50;
	}

	public static int GetCityRegenCooldownSeconds() {
		ServerConfig currentServerConfig = GameSession.GetCurrentServerConfig();
		// Config values are in minutes and are converted to seconds. A missing config falls back
		// to the defaults.
		int regenCooldownMinutes = currentServerConfig != null ? currentServerConfig.GetInteger("city_regen_cooldown", 20) : 20;
		return regenCooldownMinutes * 60;
	}

	public static int GetCityNukeCooldownSeconds() {
		ServerConfig currentServerConfig = GameSession.GetCurrentServerConfig();
		int nukeCooldownMinutes = currentServerConfig != null ? currentServerConfig.GetInteger("city_nuke_cooldown", 240) : 240;
		return nukeCooldownMinutes * 60;
	}

	public static int GetRandomTeleportShieldDuration() {
		ServerConfig currentServerConfig = GameSession.GetCurrentServerConfig();
		return currentServerConfig != null ? currentServerConfig.GetInteger("random_teleport_shield", 43200) : 43200;
	}

	public override string ToString() {
		return "City [UniqueId: " + UniqueIdObject.GetUniqueId() + ", X: " + X + ", Y: " + Y + "]";
	}

	public override bool Equals(object obj) {
		if (obj == null) {
			return false;
		}
		if (ReferenceEquals(this, obj)) {
			return true;
		}
		City city = obj as City;
		// A city without a unique id equals only itself, by reference.
		if (city == null || !UniqueIdObject.HasUniqueId()) {
			return false;
		}
		return UniqueIdObject.GetUniqueId() == city.UniqueIdObject.GetUniqueId();
	}

	public override int GetHashCode () {
		unchecked { // done to free us from the pain of thinking about numeric overflows
			int result = 1;
			// The hash depends only on UniqueIdObject, matching Equals, which compares ids.
			result = 31 * result + UniqueIdObject.GetHashCode();
			return result;
		}
	}

	[TranslateArray]
	public static readonly string[] OutpostNames = LanguageUtils.CreateLanguageArray("outpost_name_{0}", 6);
	[Translate("Main Facility")]
	public static readonly string MainFacilityName = "main_facility_name";

	#region construction constants

	/// <summary>
	/// This is a percentage from 0 to 100, not a fraction.
	/// </summary>
	public static readonly float CityCriticalHealthPercent = 20F;

	#endregion

	public static readonly string HomeSubtype = "home";
	public static readonly string OutpostSubtype = "outpost";

}
}
