/*
 * Client model of one building in a city, built from a StructureMold. The constructor copies the
 * mold's fields, loads the level table from the structure cache and fills the unit, unit-group and
 * hero lists. Level indexes that table to give current stats, power, unit capacity and production
 * rules. Garrisoned units and rally unit groups are merged and drained by owner and subtype. The
 * upgrade timer, help boosts and LevelUp drive progression, and LevelUp notifies the city, fires
 * events and clears any alliance help request. Equality uses subtype plus unique id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Utils;
using UnityEngine;

namespace MeltaTro.Data {
    public class Structure : GameData, IUpgradeable, IStatContainer, INameable, IPowerContributor, IBoost, ILevelable {
        /// <summary>
        /// Stays unset when the mold has no uid; Equals then treats this instance as different from
        /// every other instance.
        /// </summary>
        private readonly UniqueIdObject uniqueId;
        private List<UnitGroup> unitGroups;
        private List<Unit> units;
        private string targetProductionQueue;
        private readonly long upgradeTime;
        private readonly CurrencySet currencySet;
        /// <summary>
        /// Indexed by level number, starting at 0, so the highest reachable level is Count - 1.
        /// </summary>
        private ReadOnlyCollection<LazyInstance<StructureLevel, StructureLevelMold>> levels;
        private List<Hero> heroes;
        private UpgradeTimer upgradeTimer;
        /// <summary>
        /// Changed through the Controller property, which detaches the old controller before
        /// attaching a new one.
        /// </summary>
        protected IStructureController controller;
        private StructureMold mold;

        /// <summary>
        /// Minimum help boost in seconds, indexed by level and used by ApplyHelp through
        /// GetHelpTime. The array has 30 entries, so only levels 0 to 29 are valid; any other level
        /// throws IndexOutOfRangeException.
        /// </summary>
        protected static long[] HelpBands = { 60, 60, 60, 60, 60, 60, 180, 300, 600, 600, 600, 1200, 1200, 1200, 2400, 3600, 3600, 3600, 5400, 5400, 7200, 7200, 7200, 7200, 7200, 7200, 7200, 7200, 7200, 7200};


        /// <summary>
        /// Creates empty collections, a one-slot currency set and a fresh id object, and derives
        /// StructureType from the subtype string; the public constructor fills these afterwards.
        /// </summary>
        private Structure(string type, string subtype) : base(type, subtype) {
            currencySet = new CurrencySet(1);

            heroes = new List<Hero>();
            units = new List<Unit>();
            unitGroups = new List<UnitGroup>();
            uniqueId = new UniqueIdObject();

            StructureType = EnumUtils.GetStructureType(subtype);
        }

        /// <summary>
        /// The Slot and Drone casts map null molds to null. Heroes go through AddHero so that each
        /// one gets its Structure back-reference. The level table comes from GameManager.Instance,
        /// so the game manager and its structure cache must exist before any structure is built.
        /// </summary>
        public Structure(StructureMold structure) : this(structure.type, structure.subtype) {
            mold = structure;

            if (structure.hasUid) {
                uniqueId.SetUniqueId(structure.uid);
            }

            Name = structure.name;
            AllowAllyUpgrade = structure.ally_upgrade;
            Position = structure.position;
            Level = structure.level;
            upgradeTime = structure.upgrade_ts;
            UnitType = structure.unit_type;
            targetProductionQueue = structure.target_production_queue;
            Slot = (Slot)structure.slot;
            Drone = (Drone)structure.drone;

            HelpRequestAllowed = structure.help_request_allowed;
            HelpRequestId = structure.help_request_id;
            RallyTargetType = structure.rally_target_type;
            RallyTargetX = structure.rally_target_x;
            RallyTargetY = structure.rally_target_y;
            RallyStartTime = structure.rally_start_ts;
            RallyCapacity = structure.rally_capacity;
            RallyDuration = structure.rally_duration;
            RallyTargetName = structure.rally_target_name;
            

            currencySet.AddCurrencies(structure.currencies);

            levels = GameManager.Instance.InstanceManager.StructureCache.GetStructureLevels(structure.subtype);

            GameData.CopyArrayToList(structure.units, units);
            GameData.CopyArrayToList(structure.unit_groups, unitGroups);
            GameData.CopyArrayToMethod<HeroMold, Hero>(structure.heroes, AddHero);
        }

        public string Name { get; set; }

        public StructureType StructureType { get; set; }

        public bool AllowAllyUpgrade { get; set; }

        public int Position { get; set; }

        public int Level { get; set; }

        public City City { get; set; }

        public Slot Slot { get; set; }

        public Drone Drone { get; set; }

        public int UnitType { get; set; }

        public long HelpRequestId { get; set; }

        public bool HelpRequestAllowed { get; set; }

        public string RallyTargetType { get; set; }

        public int RallyTargetX { get; set; }

        public int RallyTargetY { get; set; }

        public int RallyCapacity { get; set; }

        public long RallyStartTime { get; set; }

        public int RallyDuration { get; set; }

        public string RallyTargetName { get; set; }

        /// <summary>
        /// Server time in seconds since epoch when this structure is set to finish upgrading.
        /// </summary>
        public long UpgradeTime {
            // Fixed at construction from the mold; it is separate from upgradeTimer, which is the
            // live timer that IsUpgrading checks.
            get { return upgradeTime; }
        }
        
        public ReadOnlyCollection<LazyInstance<StructureLevel, StructureLevelMold>> Levels {
            get { return levels; }
        }

		public List<Hero> Heroes {
			get { return heroes; }
		}

        public List<Unit> Units {
            get { return units; }
        }

        public List<UnitGroup> UnitGroups {
            get { return unitGroups; }
        }

        public string ProductionQueue {
            get { return targetProductionQueue; }
        }

        public CurrencySet CurrencySet {
            get { return currencySet; }
        }

        public IStructureController Controller {
            get {
                return controller;
            }

            set {

                // Remove any pre-attached controller.
                if (controller != null) {
                    // Detach the old controller from our references.
                    controller.Detach();
                }

                // Set/Remove the controller.
                controller = value;

                // Ensure that we only have one controller per model.
                if (controller != null) {
                    // Attach to the new controller.
                    controller.Attach(this);
                }
            }
        }

        public static explicit operator Structure(StructureMold mold) {
            if (mold == null) {
                return null;
            }

            return new Structure(mold);
        }

        /// <summary>
        /// Lookup and calculate what this structure's attribute value should currently be set to based upon their current level.
        /// </summary>
        public int CalculateAttribute(string attributeSubtype) {
            // GetCurrentLevel returns null when Level lies outside the level table, and then this
            // line throws NullReferenceException; the cast also requires the level to be a
            // StructureLevel.
            StructureLevel currentLevel = (StructureLevel) GetCurrentLevel();
            return currentLevel.GetAttributeValue(this, attributeSubtype);
        }

        /// Remove the given units from this structure.
        public void RemoveUnits(List<Unit> unitsToRemove) {
            for (int i = 0; i < unitsToRemove.Count; i++) {
                RemoveUnit(unitsToRemove[i]);
            }
        }

        /// Removes units with matching subtype and quantity from structure.
        public void RemoveUnit(Unit removeUnit) {
            // Walks the list backwards so that RemoveAt does not shift entries that have not been
            // visited yet. It draws only from stacks with the same subtype and owner until the
            // requested quantity is met. For example, with same-owner stacks [30, 50] and a
            // removal of 60, the 50 stack is removed entirely and the 30 stack drops to 20.
            long removeQuant = removeUnit.Quantity;
            for (int i = units.Count - 1; i >= 0; i--) {
                Unit unit = units[i];
                if (!unit.Subtype.Equals(removeUnit.Subtype) ||
                    unit.Owner != removeUnit.Owner) {
                    continue;
                }

                long qantToRemove = Math.Min(unit.Quantity, removeQuant);
                if (unit.Quantity == qantToRemove) {
                    units.RemoveAt(i);
                }
                else {
                    unit.Quantity -= qantToRemove;
                }

                removeQuant -= qantToRemove;
                if (removeQuant <= 0) {
                    break;
                }
            }

            // Whatever could not be matched is only logged. The units that were removed stay
            // removed.
            if (removeQuant > 0) {
                LogUtils.LogWarning("Could not remove all units from: " + subtype + " unit subtype: " + removeUnit.Subtype + " quantity: " + removeUnit.Quantity + " remaining: " + removeQuant);
            }
        }

        /// <summary>
        /// Reuses the owner's existing group or creates one, so each owner keeps a single group.
        /// This path does not check rally capacity.
        /// </summary>
        public void AddUnitGroup(long playerUid, long cityUid, Unit unit) {
            UnitGroup unitGroup = GetUnitGroup(playerUid);
            if (unitGroup == null) {
                unitGroup = new UnitGroup();
                unitGroup.Owner = playerUid;
                unitGroup.CityOriginUid = cityUid;
                unitGroups.Add(unitGroup);
            }

            unitGroup.AddUnit(unit);
        }

        /// Adds the given units in a new unit group to this structure.
        public void AddUnitGroups(long playerUid, long cityUid, List<Unit> units) {
            // The owner's group is created before capacity is checked, so it exists even when no
            // units fit.
            UnitGroup unitGroup = GetUnitGroup(playerUid);
            if (unitGroup == null) {
                unitGroup = new UnitGroup();
                unitGroup.Owner = playerUid;
                unitGroup.CityOriginUid = cityUid;
                unitGroups.Add(unitGroup);
            }

            // Free space is RallyCapacity minus the units in all groups. With a capacity of 100,
            // 70 units present and incoming stacks [20, 50], copies of 20 and then 10 are added.
            long maxRallyCapacity = RallyCapacity;
            long currentUnitGroupCount = GetUnitGroupCount();
            long remainingSpace = maxRallyCapacity - currentUnitGroupCount;
            if (remainingSpace <= 0) {
                LogUtils.LogError("No rally capacity remaining in this structure.");
                return;
            }

            // The units parameter shadows the field, so this loop reads the argument list. The
            // copies keep the owner's icon and name, and the incoming Unit objects are left
            // unchanged.
            for (int i = 0; i < units.Count; i++) {
                Unit unit = units[i];
                long toAdd = Math.Min(unit.Quantity, remainingSpace);
                if (toAdd > 0) {
                    Unit unitCopy = Unit.Create(unit.Subtype, unit.Owner, toAdd);
                    unitCopy.NetworkOwnerIcon = unit.NetworkOwnerIcon;
                    unitCopy.NetworkOwnerName = unit.NetworkOwnerName;
                    unitGroup.AddUnit(unitCopy);
                    remainingSpace -= toAdd;
                }
                
                if (remainingSpace <= 0) {
                    break;
                }
            }
        }

        public long GetUnitGroupCount() {
            long sum = 0;
            for (int i = 0; i < unitGroups.Count; i++) {
                UnitGroup unitGroup = unitGroups[i];
                sum += unitGroup.GetUnitCount();
            }
            return sum;
        }

        public bool HasUnitGroupFor(long playerUid) {
            return GetUnitGroup(playerUid) != null;
        }

        /// <summary>
        /// Returns the first group whose owner matches, or null when there is none or when
        /// unitGroups is null.
        /// </summary>
        public UnitGroup GetUnitGroup(long ownerUid) {
            if (unitGroups == null) {
                return null;
            }

            for (int i = 0; i < unitGroups.Count; i++) {
                UnitGroup unitGroup = unitGroups[i];
                if (unitGroup.Owner == ownerUid) {
                    return unitGroup;
                }
            }
            return null;
        }

        public void ClearUnitGroups() {
            unitGroups.Clear();
        }

        public void ClearAllianceHelpRequest() {
            // A non-negative HelpRequestId marks an active request. The id is reset to -1 even
            // when the player has no alliance to remove the request from.
            if (HelpRequestId >= 0) {
                Player player = Player.GetCurrentPlayer();
                if (player.HasAlliance() && player.NetworkAlliance != null) {
                    player.NetworkAlliance.RemoveHelpRequest(HelpRequestId);
                }
                else {
                    LogUtils.LogWarning("Unable to remove alliance help request with the id: "  +HelpRequestId + " player does not have an alliance");
                }
                HelpRequestId = -1;
            }
        }

        public void AddUnit(Unit unit) {
            // When the stack found for this subtype belongs to another owner, the new unit becomes
            // a separate entry. A same-owner stack absorbs the new quantity instead.
            Unit existingUnit = units.Get(unit.Subtype);

            if (existingUnit != null) {
                if (existingUnit.Owner != unit.Owner) {
                    LogUtils.LogWarning("Units from different owners are being added to structure: " + StructureType);
                    units.Add(unit);
                }
                else {
                    existingUnit.Quantity += unit.Quantity;
                }
            }
            else {
                units.Add(unit);
            }
        }

		public Hero GetHero() {
			// Only the first hero is returned, even when several are attached.
			return HasHero() ? heroes[0] : null;
		}

		public bool HasHero() {
			return heroes != null && heroes.Count > 0;
		}

		public List<Hero> GetHeroes() {
			return heroes;
		}

		public void AddHero(Hero hero) {
			hero.Structure = this;
			heroes.Add(hero);
		}

		public void RemoveHero(Hero hero) {
			hero.Structure = null;
			heroes.Remove(hero);
		}

		public void RemoveHeroByUid(long heroUid) {
			for (int i = 0; i < heroes.Count; i++) {
				Hero hero = heroes[i];
				// Removes only the first hero with a matching unique id and clears its
				// back-reference. An unknown id changes nothing.
				if (hero.UniqueIdObject.GetUniqueId() == heroUid) {
					hero.Structure = null;
					heroes.RemoveAt(i);
					return;
				}
			}
		}

        public bool IsUpgradedToMax() {
            // True once Level reaches levels.Count - 1 or more.
            return GetLevel() >= GetMaxLevel();
        }

        public int GetLevel() {
            return Level;
        }

        public void SetLevel(int level) {
            Level = level;
        }

        public int GetMaxLevel() {
            return levels.Count - 1;
        }

        public UniqueIdObject GetUidObject() {
            return uniqueId;
        }

        public StructureMold GetMold() {
            return mold;
        }

        public ILevel GetCurrentLevel() {
            return GetLevelAt(Level);
        }

        public ILevel GetNextLevel() {
            return GetLevelAt(Level + 1);
        }

        public ILevel GetLevelAt(int level) {
            // Out-of-range levels return null. For example, GetNextLevel at the maximum level
            // returns null rather than throwing.
            if (level < 0 || level >= levels.Count) {
                return null;
            }

            return levels[level].GetInstance();
        }

        public bool IsUpgrading() {
            // Upgrading is defined only by whether a timer is set, not by UpgradeTime.
            return upgradeTimer != null;
        }

        public long GetUpgradeTimeRemaining() {
            return upgradeTimer != null ? upgradeTimer.GetTimeRemaining() : 0;
        }

        public long GetUpgradeDuration() {
            return upgradeTimer != null ? upgradeTimer.GetDuration() : 0;
        }

        public UpgradeTimer GetUpgradeTimer() {
            return upgradeTimer;
        }

        /// <summary>
        /// Set the upgrade timer for this structure.
        /// </summary>
        public void SetUpgradeTimer(UpgradeTimer timer) {
            // The controller, if any, is told whether an upgrade is now running; passing null ends
            // the upgrading state.
            upgradeTimer = timer;

            if (controller != null) {
                controller.SetUpgrading(timer != null);
            }
        }

        public string GetName() {
            return Name;
        }

        public UpgradeType GetUpgradeType() {
            return UpgradeType.Structure;
        }

        public StructureType GetStructureType() {
			return StructureType;
        }

		public void LevelUp() {
			// The order is: raise the level, let the city react, fire the construction-completed
			// event, report outpost upgrades, and then handle the cross-realm threshold. The
			// alliance help request is cleared last.
			Level++;

			City city = City;

			if (city != null) {
				city.OnStructureLevelUp(this);
			}

			PlayerEvents.FireStructureEvent(new StructureEventArgs(this, StructureEventType.StructureConstructionCompleted));

			// The outpost-upgraded event fires only at level 2 and above, and only when the
			// structure belongs to a city.
			if (IsOutpost() && Level > 1) {
                if (city != null) {
					PlayerEvents.FireCityEvent(new CityEventArgs(city, CityEventType.OutpostUpgraded));
				} else {
					LogUtils.LogWarning("City was null, cannot fire outpost upgraded event!");
				}
			}

			// Reaching exactly the maximum cross-realm level takes every "city_relocate_newbie"
			// item from the current player's inventory.
			if (Level == Realm.GetMaxCrossRealmLevel()) {
				Player player = Player.GetCurrentPlayer();
				player.Inventory.TakeAllItems("city_relocate_newbie");
			}

			ClearAllianceHelpRequest();
		}

		public bool IsPrison() {
			return StructureType == StructureType.Containment;
		}

		public bool IsShelter() {
			return StructureType == StructureType.Shelter;
		}

		public bool IsHospital() {
			return StructureType == StructureType.MedicalBay;
		}

		public bool IsUnitStation() {
			return StructureType == StructureType.SecurityStation || StructureType == StructureType.HarvestOutpost || StructureType == StructureType.StrategicOutpost;
		}

		public bool IsOutpost() {
			return StructureType == StructureType.HarvestOutpost || StructureType == StructureType.StrategicOutpost;
		}
		
		public void GrantReward(IUpgradeLevel level) {
			City city = this.City;
			if (city == null) {
				LogUtils.LogError("City is null!");
				return;
			}

			// The level must be a StructureLevel. Each of its allowances is passed to the owning
			// city, and without a city nothing is granted.
			StructureLevel structureLevel = (StructureLevel)level;
			List<StructureAllowance> structureAllowanceList = structureLevel.GetStructureAllowances();

			for (int i = 0; i < structureAllowanceList.Count; i++) {
				StructureAllowance structureAllowance = structureAllowanceList[i];
				city.AddStructureAllowance(structureAllowance);
			}
		}

        public Stat GetStat(string subtype) {
            ILevel level = GetCurrentLevel();
            return level != null ? level.GetStats().Get(subtype) : null;
        }

        /// <summary>
        /// Power is the current level's gain plus the heroes' power, except in a prison. A shelter
        /// adds its garrisoned units, and a situation room adds only the unit group owned by the
        /// city's owner.
        /// </summary>
        public long GetCurrentPower() {
            long power = 0;

            ILevel level = GetCurrentLevel();
            if (level != null) {
                power += level.GetPowerGain();
            }

            if (HasHero() && !IsPrison()) {
                power += heroes.GetCurrentPower();
            }

            if (IsShelter()) {
                power += units.GetCurrentPower(); 
            }

            
            if (StructureType == StructureType.SituationRoom) {
                if (City != null && City.Owner != null) {
                    UnitGroup unitGroup = GetUnitGroup(City.Owner.GetUniqueId());
                    if (unitGroup != null) { 
                        power += unitGroup.GetCurrentPower(); 
                    }

                }
            }

            return power;
        }

        public bool CanProduce(Unit unit) {
            StructureLevel structureLevel = (StructureLevel) GetCurrentLevel();
            return structureLevel.CanProduce(unit);
        }

        public bool CanProduce(string unitSubtype) {
            StructureLevel structureLevel = (StructureLevel) GetCurrentLevel();
            return structureLevel.CanProduce(unitSubtype);
        }

        public int GetProductionCapacity(string productionQueueSubtype) {
            // Capacity is reported only for the queue this structure targets; a null or different
            // queue subtype gives 0.
            if (targetProductionQueue == null || !targetProductionQueue.Equals(productionQueueSubtype)) {
                return 0;
            }

            StructureLevel structureLevel = (StructureLevel) GetCurrentLevel();
            return structureLevel.ProductionUnitCapacity;
        }

        #region IBoost implementation
        /// <summary>
        /// A boost is applied only while an upgrade timer exists and that timer allows boosting;
        /// otherwise a warning is logged and nothing changes.
        /// </summary>
        public void Boost(long seconds)
        {
            UpgradeTimer timer = GetUpgradeTimer();

            if (timer == null)
            {
                LogUtils.LogWarning(GetName() + " is not currently upgrading so cannot be boosted.");
                return;
            }

            if (!timer.IsBoostingAllowed())
            {
                LogUtils.LogWarning(GetName() + " cannot be boosted.");
                return;
            }

            timer.Boost(seconds);
        }
        #endregion

        #region IGenerator

        public Currency GetResourceProduction() {
            StructureLevel structureLevel = (StructureLevel)GetCurrentLevel();
            // Only the first generated currency is returned, or null when the level generates
            // none.
            List<Currency> currencies = structureLevel.GeneratedResources;

            if (currencies != null && currencies.Count > 0) {
                return currencies[0];
            }

            return null;
        }
        #endregion

        public GameTimer GetTimer() {
            return upgradeTimer;
        }

        public BoostType GetBoostType() {
            return BoostType.Structure;
        }

        public void ApplyHelp() {
            // A help boost is the larger of the level's band value and 1% of the upgrade time
            // reported by UpgradeUtils, rounded up. At level 7 the band is 300, so a 50000-second
            // upgrade gets a boost of 500 seconds.
            long minHelp = GetHelpTime(GetLevel());
            long resistantHelp = (long)Math.Ceiling(UpgradeUtils.GetUpgradeTimeSeconds(this, true) * 0.01);
            Boost(Math.Max(minHelp, resistantHelp));
        }

        public static long GetHelpTime(int level) {
            return HelpBands[level];
        }

        public long GetTotalUnitCount() {
            long count = 0;
            for (int i = 0; i < units.Count; i++) {
                count += units[i].Quantity;
            }
            return count;
        }

        public List<Unit> GetFullUnitList() {
            return units;
        }

        public long GetTotalUnitPower() {
            long power = 0;
            for (int i = 0; i < units.Count; i++) {
                // Sums quantity times per-unit power across all stacks, whatever their owner.
                power += units[i].Quantity * units[i].Power;
            }
            return power;
        }

        public int GetUnitCapacity(Player structureOwner) {
            // With an owner, stations, hospitals and shelters add that owner's matching bonus
            // stat, truncated to int. Other structure types, or a null owner, get the base level
            // capacity only.
            if (structureOwner != null) {
                if (IsUnitStation()) {
                    return ((StructureLevel)GetCurrentLevel()).UnitCapacity + (int)structureOwner.GetStatValue("bonus_station_unit_capacity");
                } else if (IsHospital()) {
                    return ((StructureLevel)GetCurrentLevel()).UnitCapacity + (int)structureOwner.GetStatValue("bonus_hospital_unit_capacity");
                } else if (IsShelter()) {
                    return ((StructureLevel)GetCurrentLevel()).UnitCapacity + (int)structureOwner.GetStatValue("bonus_shelter_unit_capacity");
                }
            }

            return ((StructureLevel) GetCurrentLevel()).UnitCapacity;
        }

        public override bool Equals(object obj) {

            if (obj == null) {
                return false;
            }

            // Reference identity succeeds at once. Otherwise both instances need the same subtype
            // and both must carry a uid, so two uid-less copies are never equal.
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }

			Structure structure = obj as Structure;
			if (structure == null) {
                return false;
            }

            if (!structure.Subtype.Equals(subtype)) {
                return false;
            }
            
            //players can have structures of the same type, those structures are differentiated with uid
            if (!uniqueId.HasUniqueId() || !structure.uniqueId.HasUniqueId()) {
                return false;
            }

            return uniqueId.GetUniqueId() == structure.uniqueId.GetUniqueId();
        }

        public override int GetHashCode() {
            // A 31-based hash over type, subtype and uid, with -1 standing for a missing uid;
            // unchecked lets the multiplication wrap on overflow instead of throwing.
            unchecked {
                int multiplier = 31;
                int hash = 1;
                hash = multiplier * hash + (type != null ? type.GetHashCode() : 0);
                hash = multiplier * hash + (subtype != null ? subtype.GetHashCode() : 0);
                hash = multiplier * hash + (uniqueId.HasUniqueId() ? uniqueId.GetUniqueId().GetHashCode() : -1);
                return hash;
            }
        }
    }
}
