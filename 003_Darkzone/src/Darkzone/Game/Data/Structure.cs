/*
 * Models one structure in a city, built from a StructureMold. The constructor copies the mold's
 * scalars, currencies, units, unit groups and heroes, and takes its per-level data from a
 * structure cache reached through GameManager.Instance, so that manager must be set up first.
 * Level indexes into those cached levels, which drive stats, power, capacities, production and
 * max-level checks. Units are kept both as plain rows and as per-owner unit groups, with rally
 * capacity limiting AddUnitGroups. A non-null UpgradeTimer marks an upgrade in progress, can be
 * boosted, and is mirrored to the attached StructureController, while LevelUp notifies the city
 * and fires player events.
 */
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;
using Darkzone.Game.Data.Prerequisite;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Darkzone.Game.Data
{
    public class Structure : GameData, IUpgradeable, IStatContainer, INameable, IPowerContributor, IBoost, ILevelable
    {
        /// <summary>
        /// Help boost per level, passed to Boost as seconds; GetHelpTime(level) indexes this
        /// directly, so level 7 gives 300 and level 0 gives 60. The 22 entries cover levels 0 to
        /// 21, and any other level throws IndexOutOfRangeException.
        /// </summary>
        protected static long[] HelpBands =
        {
            60,
            60,
            60,
            60,
            60,
            60,

            180,
            300,
            600,
            600,
            600,
            1200,
            1200,
            1200,
            2400,
            3600,
            3600,
            3600,
            5400,
            5400,
            7200,
            7200
        };


        private readonly UniqueIdObject uniqueId;
        private List<UnitGroup> unitGroups;
        private List<Unit> units;
        private string targetProductionQueue;
        private readonly long upgradeTime;
        private readonly CurrencySet currencySet;
        /// <summary>
        /// Index i holds level i, so the highest reachable level is Count - 1.
        /// </summary>
        private ReadOnlyCollection<LazyInstance<StructureLevel, StructureLevelMold>> levels;
        private List<Hero> heroes;
        private UpgradeTimer upgradeTimer;
        /// <summary>
        /// Changed through the Controller property, which keeps Detach and Attach paired.
        /// </summary>
        protected StructureController controller;
        private StructureMold mold;

        /// <summary>
        /// Creates the empty collections and a unique id with no value, and derives StructureType
        /// from the subtype string; the public constructor starts from this state.
        /// </summary>
        private Structure(string type, string subtype) : base(type,subtype)
        {
            currencySet = new CurrencySet(1);
            heroes = new List<Hero>();
            units = new List<Unit>();
            unitGroups = new List<UnitGroup>();
            uniqueId = new UniqueIdObject();
            StructureType = EnumUtils.GetStructureType(subtype);
        }

        public Structure(StructureMold structure) : this(structure.type, structure.subtype)
        {
            mold = structure;

            // Without a mold uid the id stays unset, and such a structure then never Equals
            // another instance and hashes with -1 in place of the id.
            if(structure.hasUid)
            {
                uniqueId.SetUniqueId(structure.uid);
            }

            this.Name               = structure.name;
            this.AllowAllyUpgrade   = structure.ally_upgrade;
            this.Position           = structure.position;
            this.Level              = structure.level;
            // upgradeTime holds the mold's upgrade_ts value and is not consulted by IsUpgrading,
            // which looks only at upgradeTimer.
            this.upgradeTime        = structure.upgrade_ts;
            this.UnitType           = structure.unit_type;
            this.targetProductionQueue = structure.target_production_queue;
            this.Slot               = structure.slot;
            this.Drone              = structure.drone;
            this.HelpRequestAllowed = structure.help_request_allowed;
            this.HelpRequestId      = structure.help_request_id;
            this.RallyTargetType    = structure.rally_target_type;
            this.RallyTargetX       = structure.rally_target_x;
            this.RallyTargetY       = structure.rally_target_y;
            this.RallyStartTime     = structure.rally_start_ts;
            this.RallyCapacity      = structure.rally_capacity;
            this.RallyDuration      = structure.rally_duration;
            this.RallyTargetName    = structure.rally_target_name;
            this.currencySet.AddCurrencies(structure.currencies);
            // Levels come from the instance manager's structure cache by subtype rather than from
            // the mold; the cast requires GameManager.Instance.InstanceManager to be an
            // InstanceManager.
            this.levels             = ((InstanceManager) GameManager.Instance.InstanceManager).StructureCache.GetStructureLevels(structure.subtype);

            CopyArrayToList(structure.units, units);
            CopyArrayToList(structure.unit_groups, unitGroups);
            // Heroes go through AddHero rather than a list copy so each hero's Structure points
            // back to this instance.
            CopyArrayToMethod(structure.heroes, AddHero);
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

        public long UpgradeTime
        {
            get { return upgradeTime; }
        }

        public ReadOnlyCollection<LazyInstance<StructureLevel, StructureLevelMold>> Levels
        {
            get { return levels; }
        }

        public List<Hero> Heroes
        {
            get { return heroes; }
        }

        public List<Unit> Units
        {
            get { return units; }
        }

        public List<UnitGroup> UnitGroups
        {
            get { return unitGroups; }
        }

        public string ProductionQueue
        {
            get { return targetProductionQueue; }
        }

        public CurrencySet CurrencySet
        {
            get { return currencySet; }
        }

        /// <summary>
        /// Setting a controller detaches the previous one before attaching the new one; assigning
        /// null only detaches, and reassigning the same controller detaches and reattaches it.
        /// </summary>
        public StructureController Controller
        {
            get { return controller; }
            set
            {
                if (controller != null)
                {
                    controller.Detach();
                }
                controller = value;
                if (controller != null)
                {
                    controller.Attach(this);
                }
            }
        }

        /// <summary>
        /// Each entry goes through RemoveUnit, so any shortfall is logged per entry.
        /// </summary>
        public void RemoveUnits(List<Unit> unitsToRemove)
        {
            // remove 'em.
            for (int i = 0; i < unitsToRemove.Count; i++)
            {
                RemoveUnit(unitsToRemove[i]);
            }
        }

        /// <summary>
        /// Walks the rows from the end so RemoveAt does not shift rows still to be visited,
        /// draining rows with the same subtype and owner until the requested quantity is gone. For
        /// example, rows [30, 50] and a request for 60 remove the 50-row entirely and leave the
        /// other at 20.
        /// </summary>
        public void RemoveUnit(Unit removeUnit)
        {
            long quantityLeftToRemove = removeUnit.Quantity;
            for (int i = units.Count - 1; i >= 0; i--)
            {
                Unit localUnit = units[i];
                // if the units to remove are same owner AND subtype as the units in this structure...
                if (localUnit.Subtype.Equals(removeUnit.Subtype) && localUnit.Owner == removeUnit.Owner)
                {
                    // figure out how many units we're going to remove. either all the units in this row, or the remaining quantity to take
                    long removal = Math.Min(localUnit.Quantity, quantityLeftToRemove);

                    // if we are removing all units here, clean up
                    if (localUnit.Quantity == removal)
                    {
                        units.RemoveAt(i);
                    }
                    else
                    {
                        localUnit.Quantity -= removal;
                    }

                    quantityLeftToRemove -= removal;

                    // if there are no more, we're done.
                    if (quantityLeftToRemove <= 0)
                    {
                        break;
                    }
                }
            }

            // A shortfall is only logged; rows already reduced or removed stay that way.
            if (quantityLeftToRemove > 0)
            {
                LogUtils.LogWarning("Could not remove all units from: " + subtype + " unit subtype: " + removeUnit.Subtype + " quantity: " +
                                    removeUnit.Quantity + " remaining: " + quantityLeftToRemove);
            }
        }

        /// <summary>
        /// Finds or creates the player's group. An existing group keeps its original CityOriginUid,
        /// and unlike AddUnitGroups no rally capacity check is made.
        /// </summary>
        public void AddUnitGroup(long playerUid, long cityUid, Unit unit)
        {
            UnitGroup targetGroup = GetUnitGroup(playerUid);
            if (targetGroup == null)
            {
                targetGroup = new UnitGroup();
                targetGroup.Owner = playerUid;
                targetGroup.CityOriginUid = cityUid;
                unitGroups.Add(targetGroup);
            }
            targetGroup.AddUnit(unit);
        }

        /// <summary>
        /// Inside this method units means the parameter, not the field. The group is created before
        /// the capacity check, so a new player can get an empty group even when no capacity
        /// remains.
        /// </summary>
        public void AddUnitGroups(long playerUid, long cityUid, List<Unit> units)
        {
            UnitGroup targetGroup = GetUnitGroup(playerUid);
            if (targetGroup == null)
            {
                targetGroup = new UnitGroup();
                targetGroup.Owner = playerUid;
                targetGroup.CityOriginUid = cityUid;
                unitGroups.Add(targetGroup);
            }

            // Add to the unit group - limiting according to rally capacity.

            long rallyCapacity = this.RallyCapacity;
            long unitGroupUnitCount = this.GetUnitGroupCount();
            // Capacity counts units across all players' groups: with RallyCapacity 100 and 70
            // already grouped, 30 may still join.
            long rallyRemaining = rallyCapacity - unitGroupUnitCount;

            if (rallyRemaining <= 0)
            {
                LogUtils.LogError("No rally capacity remaining in this structure.");
                return;
            }

            // Each source row contributes up to what remains, as a new Unit carrying the moved
            // quantity, and the passed units are not changed. Rows of 20 and 25 against 30
            // remaining add 20, then 10, and stop; rows with zero quantity are skipped.
            for (int i = 0; i < units.Count; i++)
            {
                var originalUnit = units[i];

                long quantityToMoveFromOriginal = Math.Min(originalUnit.Quantity, rallyRemaining);
                if (quantityToMoveFromOriginal > 0)
                {
                    {
                        Unit rallyingUnit = Unit.Create(originalUnit.Subtype, originalUnit.Owner, quantityToMoveFromOriginal );

                        rallyingUnit.NetworkOwnerIcon = originalUnit.NetworkOwnerIcon;
                        rallyingUnit.NetworkOwnerName = originalUnit.NetworkOwnerName;
                        targetGroup.AddUnit(rallyingUnit);
                    }

                    rallyRemaining -= quantityToMoveFromOriginal;

                    if (rallyRemaining <= 0)
                    {
                        break;
                    }
                }
            }
        }

        /**
	     * Totals up the total unit count across all unit groups.
	     */
        public long GetUnitGroupCount()
        {
            long totalUnits = 0;
            for (var i = 0; i < this.unitGroups.Count; i++)
            {
                var unitGroup = this.unitGroups[i];
                totalUnits += unitGroup.GetUnitCount();
            }

            return totalUnits;
        }

        public bool HasUnitGroupFor(long playerUid)
        {
            return GetUnitGroup(playerUid) != null;
        }

        /// <summary>
        /// Returns the first group owned by the given uid, or null when none matches or the list is
        /// null.
        /// </summary>
        public UnitGroup GetUnitGroup(long ownerUid)
        {
            if(unitGroups == null)
            {
                return null;
            }
            for (int i = 0; i < unitGroups.Count; i++)
            {
                var unitGroup = unitGroups[i];
                if (unitGroup.Owner == ownerUid)
                {
                    return unitGroup;
                }
            }
            return null;
        }

        public void ClearUnitGroups()
        {
            this.unitGroups.Clear();
        }

        /// <summary>
        /// -1 marks no pending help request; an id that is already negative is left as it is.
        /// </summary>
        public void ClearAllianceHelpRequest()
        {
            if (HelpRequestId >= 0)
            {
                HelpRequestId = -1;
            }
        }

        /// <summary>
        /// Merges into the row the list's Get extension finds for this subtype when the owner
        /// matches. A different owner gets a separate row with a warning, and a new subtype is
        /// appended.
        /// </summary>
        public void AddUnit(Unit unit)
        {
            Unit existingUnit = this.units.Get(unit.Subtype);
            if(existingUnit != null)
            {
                if(existingUnit.Owner != unit.Owner)
                {
                    LogUtils.LogWarning("Units from different owners are being added to structure: " + StructureType);
                    units.Add(unit);
                }
                else
                {
                    existingUnit.Quantity += unit.Quantity;
                }
            }
            else
            {
                units.Add(unit);
            }
        }

        /// <summary>
        /// Only the first hero in the list is returned, or null when there are none.
        /// </summary>
        public Hero GetHero()
        {
            return HasHero() ? heroes[0] : null;
        }

        public bool HasHero()
        {
            return heroes != null && heroes.Count > 0;
        }

        public List<Hero> GetHeroes()
        {
            return heroes;
        }

        public void AddHero(Hero hero)
        {
            hero.Structure = this;
            heroes.Add(hero);
        }

        public void RemoveHero(Hero hero)
        {
            hero.Structure = null;
            heroes.Remove(hero);
        }

        /// <summary>
        /// Removes only the first hero with that uid and clears its back-reference; an unknown uid
        /// changes nothing.
        /// </summary>
        public void RemoveHeroByUid(long heroUid)
        {
            for(int i = 0; i < heroes.Count; i++)
            {
                Hero hero = heroes[i];
                if(hero.UniqueIdObject.GetUniqueId() == heroUid)
                {
                    hero.Structure = null;
                    heroes.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Since level i sits at index i, a structure with 31 level entries is at max once Level
        /// reaches 30.
        /// </summary>
        public bool IsUpgradedToMax()
        {
            return GetLevel() >= GetMaxLevel();
        }

        public int GetLevel()
        {
            return Level;
        }

        public void SetLevel(int level)
        {
            Level = level;
        }

        public int GetMaxLevel()
        {
            return levels.Count - 1;
        }

        public UniqueIdObject GetUidObject()
        {
            return uniqueId;
        }

        public StructureMold GetMold()
        {
            return mold;
        }

    #region ILevelable

        public ILevel GetCurrentLevel()
        {
            return GetLevelAt(Level);
        }

        public ILevel GetNextLevel()
        {
            return GetLevelAt(Level + 1);
        }

        /// <summary>
        /// Out-of-range levels give null, so GetNextLevel returns null at max level and
        /// GetCurrentLevel returns null if Level falls outside the cache.
        /// </summary>
        public ILevel GetLevelAt(int level)
        {
            if(level < 0 || level >= levels.Count)
            {
                return null;
            }
            return levels[level].GetInstance();
        }

    #endregion ILevelable

    #region IUpgradeable

        /// <summary>
        /// A non-null timer is the only upgrade flag; SetUpgradeTimer(null) ends it.
        /// </summary>
        public bool IsUpgrading()
        {
            return upgradeTimer != null;
        }

        public long GetUpgradeTimeRemaining()
        {
            return upgradeTimer != null ? upgradeTimer.GetTimeRemaining() : 0;
        }

        public long GetUpgradeDuration()
        {
            return upgradeTimer != null ? upgradeTimer.GetDuration() : 0;
        }

        public UpgradeTimer GetUpgradeTimer()
        {
            return upgradeTimer;
        }

        /// <summary>
        /// Keeps the controller's upgrading state in step with the timer; with no controller the
        /// timer is only stored.
        /// </summary>
        public void SetUpgradeTimer(UpgradeTimer timer)
        {
            upgradeTimer = timer;
            if (controller != null)
            {
                controller.SetUpgrading(timer != null);
            }
        }

    #endregion IUpgradeable

    #region PowerContributor

        public string GetName()
        {
            return Name;
        }

    #endregion PowerContributor

    #region IStructure

        public UpgradeType GetUpgradeType()
        {
            return UpgradeType.Structure;
        }

        public StructureType GetStructureType()
        {
            return StructureType;
        }

        /// <summary>
        /// The level is raised before the city and the StructureConstructionCompleted event see the
        /// structure, so handlers read the new level. Outposts fire OutpostUpgraded only above
        /// level 1, so reaching level 1 counts as construction alone. Reaching exactly the max
        /// cross-realm level removes city_relocate_newbie items from the current player's
        /// inventory.
        /// </summary>
        public void LevelUp()
        {
            Level += 1;

            var localCity = City;

            if (localCity != null)
            {
                localCity.OnStructureLevelUp(this);
            }

            PlayerController.FireStructureEvent(new StructureEventArgs(this, StructureEventType.StructureConstructionCompleted));

            if (IsOutpost() && Level > 1)
            {
                if (localCity != null)
                {
                    PlayerController.FireCityEvent(new CityEventArgs(localCity, CityEventType.OutpostUpgraded));
                }
                else
                {
                    LogUtils.LogWarning("City was null, cannot fire outpost upgraded event!");
                }
            }

            if (Level == Realm.GetMaxCrossRealmLevel())
            {
                Player localPlayer = Player.GetCurrentPlayer();
                localPlayer.Inventory.RemoveItemsOfType("city_relocate_newbie");
            }
        }

        public bool IsPrison()
        {
            return StructureType == StructureType.Containment;
        }

        public bool IsShelter()
        {
            return StructureType == StructureType.Shelter;
        }

        public bool IsHospital()
        {
            return StructureType == StructureType.MedicalBay;
        }

        public bool IsUnitStation()
        {
            return StructureType == StructureType.SecurityStation || StructureType == StructureType.HarvestOutpost || StructureType == StructureType.StrategicOutpost;
        }

        public bool IsOutpost()
        {
            return StructureType == StructureType.HarvestOutpost || StructureType == StructureType.StrategicOutpost;
        }

        /// <summary>
        /// Requires a StructureLevel; any other IUpgradeLevel throws InvalidCastException at the
        /// cast. Each allowance of that level is handed to the city, and with no city nothing is
        /// granted.
        /// </summary>
        public void GrantReward(IUpgradeLevel level)
        {
            var localCity = City;

            if(localCity == null)
            {
                LogUtils.LogError("City is null!");
                return;
            }

            var structureLevel = (StructureLevel) level;
            var allowances = structureLevel.GetStructureAllowances();

            for(int i = 0; i < allowances.Count; ++i)
            {
                StructureAllowance allowance = allowances[i];
                localCity.AddStructureAllowance(allowance);
            }
        }

        public Stat GetStat(string subtype)
        {
            var level = this.GetCurrentLevel();
            return level != null ? level.GetStats().Get(subtype) : null;
        }

        /// <summary>
        /// Sums the current level's power gain, the heroes' power unless this is a containment
        /// structure, and the units' power only for a shelter. For example, level power 500 plus
        /// heroes at 200 on any other structure type gives 700.
        /// </summary>
        public long GetCurrentPower()
        {
            long power = 0;
            var localLevel = GetCurrentLevel();
            if (localLevel != null)
            {
                power += localLevel.GetPowerGain();
            }
            if (HasHero() && !IsPrison())
            {
                power += heroes.GetCurrentPower();
            }
            if (IsShelter())
            {
                power += units.GetCurrentPower();
            }
            return power;
        }

        /// <summary>
        /// Requires Level to point at a valid cached level; otherwise GetCurrentLevel is null and
        /// the call throws NullReferenceException. The same holds for the other overload,
        /// GetProductionCapacity, GetResourceProduction and GetUnitCapacity.
        /// </summary>
        public bool CanProduce(Unit unit)
        {
            StructureLevel structureLevel = (StructureLevel) GetCurrentLevel();
            return structureLevel.CanProduce(unit);
        }

        public bool CanProduce(string unitSubtype)
        {
            StructureLevel structureLevel = (StructureLevel) GetCurrentLevel();
            return structureLevel.CanProduce(unitSubtype);
        }

        /// <summary>
        /// Returns 0 unless the requested queue equals this structure's target production queue;
        /// only then is the current level's ProductionUnitCapacity used.
        /// </summary>
        public int GetProductionCapacity(string productionQueueSubtype)
        {
            if(targetProductionQueue == null || !targetProductionQueue.Equals(productionQueueSubtype))
            {
                return 0;
            }
            StructureLevel structureLevel = (StructureLevel) GetCurrentLevel();
            return structureLevel.ProductionUnitCapacity;
        }

        /// <summary>
        /// Only logs a warning when no upgrade is running or the timer forbids boosting; otherwise
        /// the timer takes the whole boost.
        /// </summary>
        public void Boost(long seconds)
        {
            UpgradeTimer upgradeTimer = GetUpgradeTimer();
            if(upgradeTimer == null)
            {
                LogUtils.LogWarning(GetName() + " is not currently upgrading so cannot be boosted.");
                return;
            }
            if(!upgradeTimer.IsBoostingAllowed())
            {
                LogUtils.LogWarning(GetName() + " cannot be boosted.");
                return;
            }
            upgradeTimer.Boost(seconds);
        }

        /// <summary>
        /// Only the first generated currency is reported, and the result is null when the level
        /// generates nothing.
        /// </summary>
        public Currency GetResourceProduction()
        {
            StructureLevel structureLevel = (StructureLevel) GetCurrentLevel();
            var generatedResources = structureLevel.GeneratedResources;

            if(generatedResources != null && generatedResources.Count > 0)
            {
                return generatedResources[0];
            }
            return null;
        }

    #endregion IStructure

    #region IBoost

        public GameTimer GetTimer()
        {
            return upgradeTimer;
        }

        public BoostType GetBoostType()
        {
            return BoostType.Structure;
        }

        /// <summary>
        /// Converts one help into a boost sized by the current level through HelpBands. It
        /// therefore follows Boost's rules and throws for levels past the table.
        /// </summary>
        public void ApplyHelp()
        {
            long timeBoost = GetHelpTime(Level);
            Boost(timeBoost);
        }

        public static long GetHelpTime(int level)
        {
            return HelpBands[level];
        }

    #endregion IBoost

        public long GetTotalUnitCount()
        {
            long unitCount = 0;
            for (int i = 0; i < units.Count; i++)
            {
                unitCount += units[i].Quantity;
            }

            return unitCount;
        }

        public List<Unit> GetFullUnitList()
        {
            return units;
        }

        /// <summary>
        /// Each row counts as Quantity times Power, so rows with zero quantity add nothing.
        /// </summary>
        public long GetTotalUnitPower()
        {
            long unitPower = 0;
            for (int i = 0; i < units.Count; i++)
            {
                unitPower += units[i].Quantity * units[i].Power;
            }

            return unitPower;
        }

        /**
         * Get the total capacity for all units in this structure.
         */
        public int GetUnitCapacity(Player structureOwner)
        {
            // Unit stations (security station and both outpost types) add the owner's
            // bonus_station_unit_capacity stat, and medical bays add bonus_hospital_unit_capacity.
            // A null owner or any other type gets the level's base capacity. For example, a base
            // of 1000 with a 250 bonus gives 1250.
            if(structureOwner != null)
            {
                if (IsUnitStation())
                {
                    return ((StructureLevel)GetCurrentLevel()).UnitCapacity + (int)structureOwner.GetStatValue("bonus_station_unit_capacity");
                }

                if (IsHospital())
                {
                    return ((StructureLevel)GetCurrentLevel()).UnitCapacity + (int)structureOwner.GetStatValue("bonus_hospital_unit_capacity");
                }
            }

            return ((StructureLevel)GetCurrentLevel()).UnitCapacity;
        }

        /// <summary>
        /// Two different instances are equal only when both carry a uid, their subtypes match and
        /// the uids are the same; type is not compared here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj == null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            Structure structure = obj as Structure;

            if(structure == null)
            {
                return false;
            }

            if(!structure.Subtype.Equals(subtype))
            {
                return false;
            }

            if(!uniqueId.HasUniqueId() || !structure.uniqueId.HasUniqueId())
            {
                return false;
            }

            return uniqueId.GetUniqueId() == structure.uniqueId.GetUniqueId();
        }

        /// <summary>
        /// Combines type, subtype and uid with a multiply-by-31 scheme, using 0 for a null string
        /// and -1 for a missing uid.
        /// </summary>
        public override int GetHashCode()
        {
            int prime = 31;
            int hash = 1;

            hash = prime*hash + (type != null ? type.GetHashCode() : 0);
            hash = prime*hash + (subtype != null ? subtype.GetHashCode() : 0);
            hash = prime*hash + (uniqueId.HasUniqueId() ? uniqueId.GetUniqueId().GetHashCode() : -1);

            return hash;
        }
    }
}
