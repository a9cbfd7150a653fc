/*
 * Holds one city's client-side state and answers queries over it: its coordinates, health, timed
 * protections, structures, garrisoned units, slots, production queues and structure allowances. A
 * city is built from a CityMold. That constructor routes each structure through AddStructure, so
 * the storage subset and the allowance table fill in as structures arrive, while the other lists
 * are copied straight in. Most queries scan the structures or units list in order and return the
 * first match. Mutators such as the buff, health, hero and demolish paths change local fields and
 * then fire PlayerController events or pass the new expiry to a caller-supplied callback. Many of
 * them read server time from TimerManager and tunables from the current server config.
 */
using System.Collections.Generic;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Requirements;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

namespace Darkzone.Game.Data
{

    /// <summary>
    /// Equality is based on the unique id rather than on the reference. Two City objects for the
    /// same id compare equal once this instance has an id and both ids match.
    /// </summary>
    public class City : GameData, IPowerContributor, IRealmLocation
    {
        /// <summary>
        /// Localized outpost names indexed by GetDisplayName. The array is built from a key pattern
        /// with a count of 6, and the display code clamps its index to the last entry.
        /// </summary>
        [TranslateArray]
        public static readonly string[] OutpostNames =
            LanguageUtils.CreateLanguageArray("outpost_name_{0}", 6);

        /// <summary>
        /// This is a localization key rather than display text. GetDisplayName resolves it for
        /// every non-outpost city, and the attribute supplies "Main Facility" as the default text.
        /// </summary>
        [Translate("Main Facility", false)] public static readonly string MainFacilityName = "main_facility_name";
        public static readonly float CityCriticalHealthPercent = 20f;
        /// <summary>
        /// IsHome and IsOutpost compare the city's subtype against these two values with exact,
        /// case-sensitive Equals.
        /// </summary>
        public static readonly string HomeSubtype = "home";
        public static readonly string OutpostSubtype = "outpost";
        /// <summary>
        /// Backs GetUniqueId, Equals, the hash code and ToString. The mold constructor sets an id
        /// only when the mold's uid is positive.
        /// </summary>
        public UniqueIdObject UniqueIdObject;
        /// <summary>
        /// Per-subtype building limits, filled by AddStructureAllowance. A later entry for the same
        /// target subtype overwrites the stored quantity instead of adding to it.
        /// </summary>
        private List<StructureAllowance> structureAllowances;
        private List<Structure> structures;
        private List<Unit> units;
        private List<Slot> slots;
        private List<ProductionQueue> productionQueues;
        private List<ResourceReward> resourceRewards;
        /// <summary>
        /// Subset of structures whose current level has storage. GetCurrencyLimit and
        /// GetProtectionLimit sum only over this list, so AddStructure, OnStructureLevelUp and
        /// RemoveStructure keep it in step, and the two add paths check for an existing entry
        /// first.
        /// </summary>
        private List<Structure> storageStructures;
        public long _station_unit_count;
        public long _station_capacity;

        /// <summary>
        /// Starts every collection empty and creates a fresh id object. A city made this way has no
        /// structures, units or allowances until the add methods are called.
        /// </summary>
        public City(string type, string subtype) : base(type, subtype)
        {
            structureAllowances = new List<StructureAllowance>();
            structures = new List<Structure>();
            units = new List<Unit>();
            slots = new List<Slot>();
            storageStructures = new List<Structure>();
            productionQueues = new List<ProductionQueue>();
            resourceRewards = new List<ResourceReward>();
            UniqueIdObject = new UniqueIdObject();
        }

        /// <summary>
        /// Copies a server mold into the city. Structures go through AddStructure rather than a
        /// plain copy, so each gets its back-reference to this city, joins the storage list when
        /// its level has storage, and contributes allowances for every level up to its current one.
        /// Units, slots, queues and rewards are copied straight into their lists.
        /// </summary>
        public City(CityMold city) : this(city.type, city.subtype)
        {
            // A uid of zero or less leaves the id object as the base constructor made it. This
            // matters for Equals, which returns false for any other object when this city has no
            // id.
            if (city.uid > 0)
            {
                UniqueIdObject.SetUniqueId(city.uid);
            }

            Tag = city.tag;
            X = city.x;
            Y = city.y;
            // The mold's builder count becomes the engineer cap, which HasEngineerAvailable
            // compares against the number of upgrading structures.
            MaxEngineers = city.builders;
            // These three values are absolute server times in seconds. HasShield, HasAntiScout and
            // HasFakeArmy treat a value at or before the current server second as expired.
            TimeUntilShield = city.shield_until_ts;
            AntiScoutExpireTime = city.antiscout_until_ts;
            FakeArmyExpireTime = city.fake_army_until_ts;
            DemolitionDuration = city.demolition_time;
            Health = city.life;
            MaxHealth = city.max_life;
            LastDamagedTime = city.last_damaged_ts;
            CopyArrayToMethod<StructureMold, Structure>(city.structures, AddStructure);
            CopyArrayToList(city.units, units);
            CopyArrayToList(city.structure_allowances, structureAllowances);
            CopyArrayToList(city.slots, slots);
            CopyArrayToList(city.production_queues, productionQueues);
            CopyArrayToList(city.resource_rewards, resourceRewards);
            // A positive value marks the city as demolishing, and SceneInit passes it to
            // StartDemolish so the start event fires.
            DemolitionCompleteTime = city.demolition_ts;
            _station_unit_count = city._station_unit_count;
            _station_capacity = city._station_capacity;
        }

        public int Tag { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int MaxEngineers { get; set; }
        public int Health { get; set; }
        public int MaxHealth { get; set; }
        public long LastDamagedTime { get; set; }
        public long FakeArmyExpireTime { get; set; }
        public long AntiScoutExpireTime { get; set; }
        public long TimeUntilShield { get; set; }
        public int DemolitionDuration { get; set; }
        public long DemolitionCompleteTime { get; set; }
        public Player Owner { get; set; }

        /// <summary>
        /// Spreads a stolen amount evenly over the structures that produce that currency, taking it
        /// from each one's own stored currency. A first pass counts the producers. The second
        /// deducts the rounded-up share, capped by what is left to steal and by the structure's
        /// stock. For 100 stolen across three well-stocked producers, the share is 33.33, rounded
        /// to 34, so the deductions are 34, 34 and then 32. A producer holding less than its share
        /// gives up only what it has, and the shortfall is not moved to another structure.
        /// </summary>
        public void StealResources(Currency currencyStolen)
        {
            var currencyAmount = currencyStolen.Quantity;
            // Zero or negative theft returns before any scan, so no error is logged for it.
            if (currencyAmount <= 0)
            {
                return;
            }

            var numStructure = 0;
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                var currencyProduced = structure.GetResourceProduction();
                if (currencyProduced is null || !currencyProduced.Subtype.Equals(currencyStolen.Subtype)) continue;

                numStructure++;
            }


            // When nothing produces this currency, an error is logged and nothing is removed.
            // Returning here also keeps the share calculation below from dividing by zero.
            if (numStructure == 0)
            {
                LogUtils.LogError("No structure produces the currency that is supposed to be stolen: " +
                                  currencyStolen.Subtype);
                return;
            }

            // Float division keeps the fractional share. Each deduction rounds it up, so an uneven
            // split takes slightly more from the structures earlier in the list.
            var quantityPerStructure = (float) currencyAmount / numStructure;
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                var currencyProduced = structure.GetResourceProduction();
                if (currencyProduced is null || !currencyProduced.Subtype.Equals(currencyStolen.Subtype)) continue;

                var structureStorage = structure.CurrencySet.Get(currencyStolen.Subtype);
                // Producers with no entry, or an empty entry, for this currency are skipped, and
                // their share stays unstolen.
                if (structureStorage is null || structureStorage.Quantity == 0) continue;

                var deductAmount = (long) System.Math.Ceiling(quantityPerStructure);
                deductAmount = System.Math.Min(System.Math.Min(deductAmount, currencyAmount), structureStorage.Quantity);
                structure.CurrencySet.Subtract(currencyStolen.Subtype, deductAmount);

                currencyAmount -= deductAmount;
                // Once the running amount has reached zero, the next eligible structure computes a
                // zero deduction, subtracts nothing and ends the loop here.
                if (deductAmount <= 0) return; // there's no need to continue to loop through the structures.
            }
        }

        /// <summary>
        /// True when any structure that reports IsHospital holds at least one unit; heroes held
        /// there are not counted.
        /// </summary>
        public bool HasInjuredUnits()
        {
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (!structure.IsHospital() || structure.GetTotalUnitCount() <= 0) continue;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Registers a structure and sets its City back-reference. Storage membership is checked
        /// against the current level only. Allowances are gathered from every level up to the
        /// current one, so a structure added at level 3 grants the allowances of levels 0 through
        /// 3.
        /// </summary>
        public void AddStructure(Structure structure)
        {
            structures.Add(structure);
            structure.City = this;
            var structureLevel = structure.GetCurrentLevel();
            if (structureLevel is StructureLevel level && level.HasStorage() &&
                !storageStructures.Contains(structure))
            {
                storageStructures.Add(structure);
            }

            AddStructureAllowances(structure);
        }

        /// <summary>
        /// Called after a structure gains a level. The new level may add storage, so the structure
        /// joins the storage list if it is not already there. Only the new level's allowances are
        /// applied, because AddStructure already applied the earlier levels.
        /// </summary>
        public void OnStructureLevelUp(Structure structure)
        {
            var level = (StructureLevel) structure.GetCurrentLevel();
            if (level != null && level.HasStorage() && !storageStructures.Contains(structure))
                storageStructures.Add(structure); // add structure to list of storages
            AddStructureAllowances(level.GetStructureAllowances());
        }
        
        /// <summary>
        /// Clears the unit list of every unit-station structure, emptying all stationed assist
        /// units at once. This method creates no march and fires no event.
        /// </summary>
        public void ReturnAllAssistUnits()
        {
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.IsUnitStation())
                {
                    structure.Units.Clear();
                }
            }
        }

        /// <summary>
        /// Drops the structure from both the full list and the storage subset. Allowances it
        /// granted stay in the allowance table.
        /// </summary>
        public void RemoveStructure(Structure structure)
        {
            structures.Remove(structure);
            storageStructures.Remove(structure);
        }

        /// <summary>
        /// Walks levels 0 through structure.Level inclusive, in ascending order.
        /// AddStructureAllowance overwrites quantities, so the highest level that lists a given
        /// target subtype decides its limit. Levels that are not StructureLevel instances are
        /// skipped.
        /// </summary>
        public void AddStructureAllowances(Structure structure)
        {
            for (var i = 0; i <= structure.Level; i++)
            {
                if (structure.GetLevelAt(i) is StructureLevel structureLevel)
                {
                    AddStructureAllowances(structureLevel.GetStructureAllowances());
                }
            }
        }

        /// <summary>
        /// A null list is ignored, so levels without allowances need no special handling at the
        /// call sites.
        /// </summary>
        public void AddStructureAllowances(List<StructureAllowance> allowances)
        {
            if (allowances is null) return;

            for (var i = 0; i < allowances.Count; i++)
            {
                AddStructureAllowance(allowances[i]);
            }
        }

        /// <summary>
        /// Stores a duplicate for the first allowance of a target subtype, so the city's entry is
        /// separate from the passed object. Later allowances for the same subtype replace the
        /// stored quantity. For example, allowances of 1 and then 3 for one subtype leave a limit
        /// of 3, not 4.
        /// </summary>
        public void AddStructureAllowance(StructureAllowance allowance)
        {
            if (allowance is null) return;

            var structureAllowance = structureAllowances.GetByStructure(allowance.TargetSubtype);
            if (structureAllowance is null)
            {
                structureAllowances.Add(allowance.Duplicate());
            }
            else
            {
                structureAllowance.Quantity = allowance.Quantity;
            }
        }

        public void RemoveStructureAllowance(StructureAllowance structureAllowance)
        {
            structureAllowances.Remove(structureAllowance);
        }

        /// <summary>
        /// Requires an exact match on the structure's own subtype and on its position.
        /// GetStructureBySlot instead matches the slot's subtype, ignoring case.
        /// </summary>
        public Structure GetStructureByType(string subtype, int slotPosition)
        {
            // A null subtype throws here and in the other string-keyed structure and slot lookups,
            // instead of returning null.
            if (subtype is null)
            {
                throw new System.NullReferenceException("Subtype cannot be null.");
            }

            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (subtype.Equals(structure.Subtype) && slotPosition == structure.Position)
                {
                    return structure;
                }
            }

            return null;
        }

        public bool HasStructure(string subtype)
        {
            if (subtype is null)
            {
                throw new System.NullReferenceException("Subtype cannot be null.");
            }

            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (subtype.Equals(structure.Subtype))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps the enum to its subtype string first, so it follows the same exact-match rule as
        /// the string overload.
        /// </summary>
        public bool HasStructure(StructureType structureType)
        {
            return HasStructure(EnumUtils.GetStructureSubtype(structureType));
        }

        /// <summary>
        /// True only when exactly one structure of the subtype exists and it is at level 1. Any
        /// matching structure at another level returns false at once. Two level-1 structures end
        /// with a count of 2, which also returns false.
        /// </summary>
        public bool HasOneLevelOneStructure(string subtype)
        {
            if (subtype is null)
            {
                throw new System.NullReferenceException("Subtype cannot be null.");
            }

            var num = 0;
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (subtype.Equals(structure.Subtype) && structure.GetLevel() == 1)
                {
                    num++;
                }
                else if (subtype.Equals(structure.Subtype))
                {
                    return false;
                }
            }

            return num == 1;
        }

        public bool HasOneLevelOneStructure(StructureType structureType)
        {
            return HasOneLevelOneStructure(EnumUtils.GetStructureSubtype(structureType));
        }

        /// <summary>
        /// Resumes every production queue, then replays the stored demolition time. When a
        /// demolition is pending and the city belongs to the current player, the demolish-start
        /// event fires again.
        /// </summary>
        public void SceneInit()
        {
            // Start all production queues
            for (var i = 0; i < productionQueues.Count; i++)
            {
                var productionQueue = productionQueues[i];
                productionQueue.Resume();
            }

            StartDemolish(DemolitionCompleteTime);
        }

        /// <summary>
        /// Returns the first structure in list order with the mapped subtype, which is not
        /// necessarily the highest level; GetHighestLevelStructureByBuildingType returns that one.
        /// </summary>
        public Structure GetStructureByBuildingType(StructureType subtype)
        {
            var structureSubtype = EnumUtils.GetStructureSubtype(subtype);
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structureSubtype.Equals(structure.Subtype))
                {
                    return structure;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Compares each structure's unique id with the given uid and returns null when no
        /// structure carries it.
        /// </summary>
        public Structure GetStructureByUid(long uid)
        {
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.GetUidObject().GetUniqueId() == uid)
                {
                    return structure;
                }
            }

            return null;
        }

        /// <summary>
        /// Among structures of equal level, the first one seen is kept, because only a strictly
        /// higher level replaces the current pick.
        /// </summary>
        public Structure GetHighestLevelStructureByBuildingType(StructureType subtype)
        {
            var structureSubtype = EnumUtils.GetStructureSubtype(subtype);
            Structure highestLevelStructure = null;
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structureSubtype.Equals(structure.Subtype))
                {
                    if (highestLevelStructure is null || highestLevelStructure.Level < structure.Level)
                    {
                        highestLevelStructure = structure;
                    }
                }
            }

            return highestLevelStructure;
        }

        /// <summary>
        /// Runs the same scan as GetHighestLevelStructureByBuildingType but returns the level
        /// number. No matching structure, or a best level of zero or below, gives 0.
        /// </summary>
        public int GetStructureLevelByType(StructureType subtype)
        {
            var structureSubtype = EnumUtils.GetStructureSubtype(subtype);
            Structure highestLevelStructure = null;
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structureSubtype.Equals(structure.Subtype))
                {
                    if (highestLevelStructure is null || highestLevelStructure.Level < structure.Level)
                    {
                        highestLevelStructure = structure;
                    }
                }
            }

            if (highestLevelStructure != null && highestLevelStructure.Level > 0)
                return highestLevelStructure.Level;

            return 0;
        }

        /// <summary>
        /// Builds a new list of the structures whose current level generates resources, in list
        /// order.
        /// </summary>
        public List<Structure> GetGeneratingStructures()
        {
            var generatingStructures = new List<Structure>();
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                var structureLevel = (StructureLevel)structure.GetCurrentLevel();
                if (structureLevel.GeneratesResources())
                {
                    generatingStructures.Add(structure);
                }
            }

            return generatingStructures;
        }

        /// <summary>
        /// Matches on the StructureType property rather than the subtype string. The initial
        /// capacity of 6 only sizes the new list.
        /// </summary>
        public List<Structure> GetStructureListByBuildingType(StructureType structureType)
        {
            var structureList = new List<Structure>(6);
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.StructureType == structureType)
                {
                    structureList.Add(structure);
                }
            }

            return structureList;
        }

        /// <summary>
        /// Returns a new list holding the same structure objects, so callers can add or remove
        /// entries without changing the city. GetStructures, by contrast, hands out the live list.
        /// </summary>
        public List<Structure> GetStructureList()
        {
            var structureList = new List<Structure>();
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                structureList.Add(structure);
            }

            return structureList;
        }

        public Structure GetStructureBySlot(ISlotIdentifier slotIdentifier)
        {
            return GetStructureBySlot(slotIdentifier.GetSlotSubtype(), slotIdentifier.GetSlotPosition());
        }

        /// <summary>
        /// Skips structures with no Slot, then requires the position to match and compares the
        /// slot's subtype ignoring case. The first match wins.
        /// </summary>
        public Structure GetStructureBySlot(string subtype, int slotPosition)
        {
            if (subtype is null)
            {
                throw new System.NullReferenceException("Subtype cannot be null.");
            }

            var count = structures.Count;
            for (var i = 0; i < count; i++)
            {
                var structure = structures[i];
                if (!(structure.Slot is null) && slotPosition == structure.Position &&
                    subtype.Equals(structure.Slot.Subtype, System.StringComparison.OrdinalIgnoreCase))
                {
                    return structure;
                }
            }

            return null;
        }

        public int GetStructureCount(string subtype)
        {
            if (subtype is null)
            {
                throw new System.NullReferenceException("Subtype cannot be null.");
            }

            var count = 0;
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (subtype.Equals(structure.Subtype))
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Counts structures of the subtype at or above the given level; a level of 0 counts every
        /// one of them.
        /// </summary>
        public int GetStructureCount(string subtype, int level)
        {
            if (subtype is null)
            {
                throw new System.NullReferenceException("Subtype cannot be null.");
            }

            var count = 0;
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (subtype.Equals(structure.Subtype) && structure.Level >= level)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Looks only at the primary hero structure and returns its first hero. A missing structure
        /// or an empty hero list both give null.
        /// </summary>
        public Hero GetDeployableHero()
        {
            var primaryHeroStructure = GetPrimaryHeroStructure();
            if (primaryHeroStructure != null)
            {
                var heroesInStructure = primaryHeroStructure.GetHeroes();
                if (heroesInStructure is null || heroesInStructure.Count == 0)
                {
                    return null;
                }
                else
                {
                    return heroesInStructure[0];
                }
            }

            return null;
        }
        
        /// <summary>
        /// Scans medical-bay structures by subtype and returns the first hero found in any of them.
        /// GetHospitalContainingHero runs the same scan but returns the structure instead.
        /// </summary>
        public Hero GetHospitalisedHero()
        {
            var hospitalSubtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (hospitalSubtype.Equals(structure.Subtype))
                {
                    var heroesInStructure = structure.GetHeroes();
                    if (heroesInStructure is null || heroesInStructure.Count == 0)
                    {
                        continue;
                    }
                    else
                    {
                        return heroesInStructure[0];
                    }
                }
            }

            return null;
        }
        
        public Structure GetHospitalContainingHero()
        {
            var hospitalSubtype = EnumUtils.GetStructureSubtype(StructureType.MedicalBay);
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (hospitalSubtype.Equals(structure.Subtype))
                {
                    var heroesInStructure = structure.GetHeroes();
                    if (heroesInStructure is null || heroesInStructure.Count == 0)
                    {
                        continue;
                    }
                    else
                    {
                        return structure;
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Tries each type in HeroCache.HeroStructures in enumeration order and returns the first
        /// one the city has. That order decides which building counts as primary.
        /// </summary>
        public Structure GetPrimaryHeroStructure()
        {
            foreach (var heroStructureType in HeroCache.HeroStructures)
            {
                var primaryHeroStructure = GetStructureByBuildingType(heroStructureType);
                if (primaryHeroStructure != null)
                {
                    return primaryHeroStructure;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Matches on StructureType.MedicalBay, whereas HasInjuredUnits and the dead-unit code ask
        /// each structure IsHospital.
        /// </summary>
        public Structure GetHospitalStructure()
        {
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.StructureType == StructureType.MedicalBay)
                {
                    return structure;
                }
            }

            return null;
        }

        /// <summary>
        /// Logs a warning and returns null for a non-outpost city, or for an outpost with no
        /// structures. Otherwise it relies on an outpost holding its single structure at index 0.
        /// </summary>
        public Structure GetOutpostStructure()
        {
            if (!IsOutpost())
            {
                LogUtils.LogWarning("Attempted to get an outpost structure but the city is not an outpost!");
                return null;
            }

            if (structures.Count == 0)
            {
                LogUtils.LogWarning("Attempted to get an outpost structure but the structure is not present!");
                return null;
            }

            // An outpost only contains one structure, which is the outpost structure.
            return structures[0];
        }

        public bool IsHome()
        {
            return subtype.Equals(HomeSubtype);
        }

        public bool IsOutpost()
        {
            return subtype.Equals(OutpostSubtype);
        }

        /// <summary>
        /// An engineer is free while fewer structures are upgrading than MaxEngineers. With a cap
        /// of 2 and one upgrade running this returns true; with two running it returns false.
        /// </summary>
        public bool HasEngineerAvailable()
        {
            return GetBusyEngineers() < MaxEngineers;
        }

        /// <summary>
        /// The comparison is strictly greater, so an expiry equal to the current server second
        /// already counts as expired. CancelShield relies on this.
        /// </summary>
        public bool HasShield()
        {
            return TimeUntilShield > TimerManager.GetServerTimeSeconds();
        }

        public bool HasAntiScout()
        {
            return AntiScoutExpireTime > TimerManager.GetServerTimeSeconds();
        }

        public bool HasFakeArmy()
        {
            return FakeArmyExpireTime > TimerManager.GetServerTimeSeconds();
        }

        /// <summary>
        /// Sets the expiry one second in the past so HasShield reports false immediately, then
        /// invokes the callback, which must not be null.
        /// </summary>
        public void CancelShield(System.Action onCancelShieldCallback)
        {
            // This will allow us to cancel and initiate a PvP attack at the same time.
            TimeUntilShield = TimerManager.GetServerTimeSeconds() - 1;
            onCancelShieldCallback();
        }

        /// <summary>
        /// Counts one engineer for each structure that reports IsUpgrading.
        /// </summary>
        public int GetBusyEngineers()
        {
            int busy = 0;

            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.IsUpgrading())
                {
                    busy++;
                }
            }

            return busy;
        }

        /// <summary>
        /// Sums the units held in every unit-station structure. Together with
        /// GetAssistUnitCapacity, it shows how full the assist stations are.
        /// </summary>
        public long GetAssistTotalUnitCount()
        {
            long unitCount = 0;
            for (int i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.IsUnitStation())
                {
                    unitCount += structure.GetTotalUnitCount();
                }
            }

            return unitCount;
        }

        /// <summary>
        /// Capacity is requested per station for the passed player. AddStationedUnits uses the
        /// city's Owner instead, and the two can differ.
        /// </summary>
        public long GetAssistUnitCapacity(Player owner)
        {
            long capacity = 0;
            for (int i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.IsUnitStation())
                {
                    capacity += structure.GetUnitCapacity(owner);
                }
            }

            return capacity;
        }

        /// <summary>
        /// AddStationedUnits spreads each incoming unit stack over the stations in list order; the
        /// caller's list is only read.
        /// </summary>
        public void StationAssistUnits(List<Unit> units, string ownerName, int ownerIcon)
        {
            for (int i = 0; i < units.Count; i++)
            {
                AddStationedUnits(units[i], ownerName, ownerIcon);
            }
        }

        /// <summary>
        /// Fills stations in list order with new Unit objects tagged with the sender's name and
        /// icon. With 500 units and stations having 300 and 400 free, the first station gets 300
        /// and a warning is logged; the second gets 200 and the method returns. Units left over
        /// after the last station are not stored anywhere. A warning appears only when a station
        /// was partly filled.
        /// </summary>
        private void AddStationedUnits(Unit unit, string ownerName, int ownerIcon)
        {
            var remainingQuantity = unit.Quantity;
            for (int i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.IsUnitStation())
                {
                    // Free space is the capacity for the city's Owner minus the units already
                    // stationed. A full or over-full station gives zero or less and is skipped.
                    long remainingCapacity = structure.GetUnitCapacity(Owner) - structure.GetTotalUnitCount();
                    if (remainingCapacity > 0)
                    {
                        if (remainingCapacity < remainingQuantity)
                        {
                            var newUnit = Unit.Create(unit.Subtype, unit.Owner, remainingCapacity);
                            newUnit.NetworkOwnerName = ownerName;
                            newUnit.NetworkOwnerIcon = ownerIcon;
                            structure.AddUnit(newUnit);
                            remainingQuantity -= remainingCapacity;
                            LogUtils.LogWarning("Could not add all the units: " + unit.Subtype + " Amount: " + unit.Quantity +
                                                " Added: " + remainingCapacity);
                        }
                        else
                        {
                            var newUnit = Unit.Create(unit.Subtype, unit.Owner, remainingQuantity);
                            newUnit.NetworkOwnerName = ownerName;
                            newUnit.NetworkOwnerIcon = ownerIcon;
                            structure.AddUnit(newUnit);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A missing allowance for the subtype means it is not unlocked yet; otherwise the existing
        /// count is compared with the allowance. With an allowance of 2 and two already built, the
        /// limit is reached; with one built, building is allowed.
        /// </summary>
        public StructureValidationResult IsStructureAllowed(string subtype)
        {
            var allowance = structureAllowances.GetByStructure(subtype);
            if (allowance is null)
            {
                return StructureValidationResult.StructureNotUnlocked;
            }
            var existingStructureCount = GetStructureCount(subtype);
            if (existingStructureCount >= allowance.Quantity)
            {
                return StructureValidationResult.StructureLimitReached;
            }

            return StructureValidationResult.Success;
        }
        
        /// <summary>
        /// Returns the live allowance list, so any change a caller makes affects later
        /// IsStructureAllowed checks.
        /// </summary>
        public List<StructureAllowance> GetStructureAllowances()
        {
            return structureAllowances;
        }

        /// <summary>
        /// Returns the first slot whose subtype matches exactly; a null subtype throws.
        /// </summary>
        public Slot GetSlot(string subtype)
        {
            if (subtype is null)
            {
                throw new System.NullReferenceException("Subtype cannot be null.");
            }

            for (var i = 0; i < slots.Count; i++)
            {
                var slot = slots[i];
                if (subtype.Equals(slot.Subtype))
                {
                    return slot;
                }
            }

            return null;
        }

        public List<Slot> GetSlots()
        {
            return slots;
        }

        public List<Structure> GetStorageStructures()
        {
            return storageStructures;
        }

        public List<Structure> GetStructures()
        {
            return structures;
        }
        
        /// <summary>
        /// Adds every structure's capacity for this queue subtype, then adds the current player's
        /// stat named after the queue subtype with "_productionqueue_capacity" appended, truncated
        /// to a whole number. Structures with capacities of 10 and 5 plus a stat of 2.7 give 17.
        /// The stat comes from the current player, not from the city's Owner.
        /// </summary>
        public long CalculateProductionCapacity(ProductionQueue productionQueue)
        {
            long capacity = 0;
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                capacity += structure.GetProductionCapacity(productionQueue.Subtype);
            }

            var player = Player.GetCurrentPlayer();
            var capacityStat = player.CalculateStat(productionQueue.Subtype + "_productionqueue_capacity");
            capacity += (long) capacityStat.CalculateValue();
            return capacity;
        }

        /// <summary>
        /// Unlike the structure lookups, a null subtype logs a warning and returns null instead of
        /// throwing. Matching is exact, and the first queue wins.
        /// </summary>
        public ProductionQueue GetProductionQueue(string subtype)
        {
            if (subtype is null)
            {
                LogUtils.LogWarning("Subtype is null in GetProductionQueue()!");
                return null;
            }

            for (var i = 0; i < productionQueues.Count; i++)
            {
                var productionQueue = productionQueues[i];
                if (productionQueue.Subtype.Equals(subtype))
                {
                    return productionQueue;
                }
            }

            return null;
        }

        public ProductionQueue GetProductionQueue(ProductionQueue productionQueue)
        {
            return GetProductionQueue(productionQueue.Subtype);
        }

        /// <summary>
        /// Resolves a unit to its queue in four steps: unit type to structure type, structure type
        /// to subtype, subtype to structure mold, and the mold's target queue subtype to this
        /// city's queue.
        /// </summary>
        public ProductionQueue GetProductionQueue(Unit unit)
        {
            var structureType = EnumUtils.GetStructureTypeFromUnit(unit.UnitType);
            var structureSubtype = EnumUtils.GetStructureSubtype(structureType);
            var structureMold = MoldManager.Get().GetMold<StructureMold>(structureSubtype);
            return GetProductionQueue(structureMold.target_production_queue);
        }

        public List<ProductionQueue> GetProductionQueues()
        {
            return productionQueues;
        }

        public List<ResourceReward> GetResourceRewards()
        {
            return resourceRewards;
        }

        /// <summary>
        /// The live list of garrisoned units, which AddUnits and RemoveUnits change in place.
        /// </summary>
        public List<Unit> GetUnits()
        {
            return units;
        }

        /// <summary>
        /// Returns a new list of every garrison unit that is not a defense unit; the Unit objects
        /// themselves are shared with the city.
        /// </summary>
        public List<Unit> GetDeployableUnits()
        {
            var numDeployableUnits = new List<Unit>();
            for (var i = 0; i < units.Count; i++)
            {
                if (!units[i].IsDefenseUnit())
                {
                    numDeployableUnits.Add(units[i]);
                }
            }

            return numDeployableUnits;
        }

        public long GetTotalUnitCount()
        {
            long count = 0;
            for (int i = 0; i < units.Count; i++)
            {
                count += units[i].Quantity;
            }

            return count;
        }

        public long GetTotalDeployableUnitCount()
        {
            long count = 0;
            for (int i = 0; i < units.Count; i++)
            {
                if (!units[i].IsDefenseUnit())
                {
                    count += units[i].Quantity;
                }
            }

            return count;
        }

        /// <summary>
        /// Power is quantity times per-unit power, summed over all garrison units including defense
        /// units. Twenty units of power 5 plus three of power 40 give 220.
        /// </summary>
        public long GetTotalUnitPower()
        {
            long power = 0;
            for (var i = 0; i < units.Count; i++)
            {
                power += units[i].Quantity * units[i].Power;
            }

            return power;
        }

        /// <summary>
        /// Returns the quantity of the first garrison entry with this subtype, or 0. AddUnits
        /// merges by subtype, so the entries it creates are one per subtype.
        /// </summary>
        public long GetUnitCountByUnit(string unitSubtype)
        {
            for (var i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                if (unit.Subtype.Equals(unitSubtype))
                {
                    return unit.Quantity;
                }
            }

            return 0;
        }

        /// <summary>
        /// Looks only in the first Shelter structure found and returns the quantity of its first
        /// matching stack. It returns 0 when there is no shelter or no match.
        /// </summary>
        public long GetBunkerUnitCountByUnit(string unitSubtype)
        {
            var shelter = GetStructureByBuildingType(StructureType.Shelter);
            if (shelter != null)
            {
                for (var i = 0; i < shelter.Units.Count; i++)
                {
                    var shelteredUnit = shelter.Units[i];
                    if (shelteredUnit.Subtype.Equals(unitSubtype))
                    {
                        return shelteredUnit.Quantity;
                    }
                }
            }
            
            return 0;
        }
        
        /// <summary>
        /// Resolves each garrison unit to its production queue through the structure mold and adds
        /// the unit's quantity when the queue subtype matches, so each unit costs one mold lookup.
        /// </summary>
        public long GetUnitCountByQueue(string targetQueueSubtype)
        {
            long count = 0;
            for (var i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                var productionQueue = GetProductionQueue(unit);
                if (productionQueue.Subtype.Equals(targetQueueSubtype))
                {
                    count += unit.Quantity;
                }
            }

            return count;
        }
        
        /// <summary>
        /// Applies the same queue-matching count to the stacks held in the first Shelter structure;
        /// with no shelter the count is 0.
        /// </summary>
        public long GetBunkerUnitCountByQueue(string targetQueueSubtype)
        {
            long count = 0;
            var shelter = GetStructureByBuildingType(StructureType.Shelter);
            if (shelter != null)
            {
                for (var i = 0; i < shelter.Units.Count; i++)
                {
                    var shelteredUnit = shelter.Units[i];
                    var productionQueue = GetProductionQueue(shelteredUnit);
                    if (productionQueue.Subtype.Equals(targetQueueSubtype))
                    {
                        count += shelteredUnit.Quantity;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Adds up one currency's storage amount over the current levels of the storage structures.
        /// Levels that are null, or that list no entry for the currency, add nothing. Two storages
        /// holding 5000 and 3000 give a limit of 8000.
        /// </summary>
        public long GetCurrencyLimit(string currencySubtype)
        {
            long limit = 0;
            for (var i = 0; i < storageStructures.Count; i++)
            {
                var structure = storageStructures[i];
                var structureLevel = (StructureLevel) structure.GetCurrentLevel();
                if (structureLevel is null) continue;

                var currencyLimit = structureLevel.Storage.Get(currencySubtype);
                if (currencyLimit != null)
                {
                    limit += currencyLimit.Quantity;
                }
            }

            return limit;
        }

        /// <summary>
        /// Computes the same sum as GetCurrencyLimit, but reads each level's Protection set instead
        /// of its Storage set.
        /// </summary>
        public long GetProtectionLimit(string currencySubtype)
        {
            long limit = 0;
            for (var i = 0; i < storageStructures.Count; i++)
            {
                var structure = storageStructures[i];
                var structureLevel = (StructureLevel) structure.GetCurrentLevel();
                if (structureLevel is null) continue;

                var currencyLimit = structureLevel.Protection.Get(currencySubtype);

                if (currencyLimit != null)
                {
                    limit += currencyLimit.Quantity;
                }
            }

            return limit;
        }

        /// <summary>
        /// Collects the structure types that the allowance table lists for this slot type with a
        /// positive quantity, each type once, in table order.
        /// </summary>
        public List<StructureType> GetAllowedStructures(SlotType slotType)
        {
            var availableStructures = new List<StructureType>();
            var allowances = structureAllowances.GetAll(slotType);
            AddStructureToList(availableStructures, allowances);

            return availableStructures;
        }

        /// <summary>
        /// The parameter shadows the field of the same name, so inside this method
        /// structureAllowances refers to the filtered list passed in.
        /// </summary>
        private void AddStructureToList(List<StructureType> availableStructures,
            List<StructureAllowance> structureAllowances)
        {
            if (structureAllowances is null) return;

            for (int i = 0; i < structureAllowances.Count; i++)
            {
                var allowance = structureAllowances[i];
                if (allowance.Quantity <= 0) continue;

                var structureType = EnumUtils.GetStructureType(allowance.TargetSubtype);
                if (!availableStructures.Contains(structureType))
                {
                    availableStructures.Add(structureType);
                }
            }
        }

        /// <summary>
        /// Extends an active shield from its current expiry, or starts a new one from now. A shield
        /// ending in 600 seconds plus a duration of 3600 ends in 4200 seconds and fires an
        /// AddDuration event. With no shield it ends in 3600 seconds and fires an Add event. Zero
        /// or negative durations log an error and skip both the event and the callback.
        /// </summary>
        public void ApplyShield(long shieldDuration, System.Action<long> onApplyShieldCallback)
        {
            if (shieldDuration > 0)
            {
                bool hasShield = HasShield();
                TimeUntilShield = (hasShield ? TimeUntilShield : TimerManager.GetServerTimeSeconds()) + shieldDuration;
                CityBuffEventType eventType = hasShield ? CityBuffEventType.AddDuration : CityBuffEventType.Add;
                PlayerController.FireCityBuffEvent(new CityBuffEventArgs(CityBuffType.Shield, eventType));
                onApplyShieldCallback(TimeUntilShield);
            }
            else
            {
                LogUtils.LogError("Failed to apply shield with duration: " + shieldDuration);
            }
        }

        /// <summary>
        /// Works like ApplyShield, except that a zero duration passes the check. With no active
        /// anti-scout, that sets the expiry to now, which HasAntiScout already treats as expired;
        /// the event and callback still fire.
        /// </summary>
        public void ApplyAntiScout(long antiScoutDuration, System.Action<long> onApplyAntiScoutCallback)
        {
            if (antiScoutDuration >= 0)
            {
                bool hasAntiScout = HasAntiScout();
                AntiScoutExpireTime = (hasAntiScout ? AntiScoutExpireTime : TimerManager.GetServerTimeSeconds()) +
                                      antiScoutDuration;
                CityBuffEventType eventType = hasAntiScout ? CityBuffEventType.AddDuration : CityBuffEventType.Add;
                PlayerController.FireCityBuffEvent(new CityBuffEventArgs(CityBuffType.AntiScout, eventType));
                onApplyAntiScoutCallback(AntiScoutExpireTime);
            }
            else
            {
                LogUtils.LogError("Failed to apply anti scout with duration: " + antiScoutDuration);
            }
        }

        /// <summary>
        /// Uses the same extend-or-start rule as ApplyShield for the fake-army expiry, with
        /// FakeArmy as the buff type in the event.
        /// </summary>
        public void ApplyFakeArmy(long fakeArmyDuration, System.Action<long> onApplyFakeArmyCallback)
        {
            if (fakeArmyDuration > 0)
            {
                bool hasFakeArmy = HasFakeArmy();
                FakeArmyExpireTime = (hasFakeArmy ? FakeArmyExpireTime : TimerManager.GetServerTimeSeconds()) +
                                     fakeArmyDuration;
                CityBuffEventType eventType = hasFakeArmy ? CityBuffEventType.AddDuration : CityBuffEventType.Add;
                PlayerController.FireCityBuffEvent(new CityBuffEventArgs(CityBuffType.FakeArmy, eventType));
                onApplyFakeArmyCallback(FakeArmyExpireTime);
            }
            else
            {
                LogUtils.LogError("Failed to apply fake army with duration: " + fakeArmyDuration);
            }
        }

        /// <summary>
        /// Total power is the structures' power plus the garrison units' power, both taken from the
        /// list helpers.
        /// </summary>
        public long GetCurrentPower()
        {
            long power = 0;

            power += structures.GetCurrentPower();
            power += units.GetCurrentPower();

            return power;
        }

        // Capture Hero Section #################################################

        public void AddCapturedHero(Hero capturedHero)
        {
            // Only the first prison structure receives the hero, with a return time of now plus
            // Hero.HeroCaptureTime. A city with no prison fires no event and keeps nothing.
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.IsPrison())
                {
                    PlayerController.FireHeroEvent(new HeroEventArgs(capturedHero, structure,
                        HeroEventArgs.HeroEventType.ImprisonedEnemyHero));

                    capturedHero.ReturnTime = TimerManager.GetServerTimeSeconds() + Hero.HeroCaptureTime;
                    structure.AddHero(capturedHero);
                    break;
                }
            }
        }

        public void RemoveCapturedHero(Hero capturedHero)
        {
            RemoveCapturedHero(capturedHero.UniqueIdObject.GetUniqueId());
        }

        /// <summary>
        /// Searches every prison for a hero with this uid and removes only the first match; no
        /// match does nothing.
        /// </summary>
        public void RemoveCapturedHero(long heroUid)
        {
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.IsPrison())
                {
                    if (!structure.HasHero()) continue;
                    for (int j = 0; j < structure.Heroes.Count; j++)
                    {
                        if (heroUid == structure.Heroes[j].UniqueIdObject.GetUniqueId())
                        {
                            structure.Heroes.RemoveAt(j);
                            return;
                        }
                    }
                }
            }
        }

        // Damaged Units/Hero Section ###########################################

        public void AddDeadUnits(List<Unit> units)
        {
            // Routes each dead unit stack separately through the single-unit overload.
            for (int i = 0; i < units.Count; i++)
            {
                var deadUnit = units[i];

                AddDeadUnits(deadUnit);
            }
        }

        /// <summary>
        /// Defense units return to the garrison through AddUnits. Other units go into hospitals as
        /// wounded, and when the hospitals are full they replace lower-tier wounded units.
        /// </summary>
        public void AddDeadUnits(Unit unit)
        {
            // Defense units will be restored to the shelter if they were defending city.
            if (unit.IsDefenseUnit())
            {
                AddUnits(unit);
            }
            else
            {
                var remainingUnitQuantity = unit.Quantity;
                if (remainingUnitQuantity <= 0) return;
                        
                // The first pass fills hospitals in list order, up to their capacity for the
                // city's Owner. With 300 dead and hospitals having 100 and 150 free, those
                // hospitals take 100 and 150, leaving 50 for the tier pass below.
                for (var i = 0; i < structures.Count; i++)
                {
                    var structure = structures[i];
                    if (!structure.IsHospital()) continue;

                    var remainingCapacity = structure.GetUnitCapacity(Owner) - structure.GetTotalUnitCount();
                    if (remainingCapacity > 0)
                    {
                        if (remainingCapacity < remainingUnitQuantity)
                        {
                            remainingUnitQuantity -= remainingCapacity;
                            structure.AddUnit(Unit.Create(unit.Subtype, unit.Owner, remainingCapacity));
                        }
                        else
                        {
                            structure.AddUnit(Unit.Create(unit.Subtype, unit.Owner, remainingUnitQuantity));
                            return;
                        }
                    }

                    if (remainingUnitQuantity <= 0) return;
                }

                // Find remaining lower tier units and discard them
                if (remainingUnitQuantity > 0)
                {
                    // The second pass goes through tiers 1 up to one below the dead unit's tier,
                    // lowest first. Wounded stacks of each tier are taken out and replaced with
                    // the same count of the dead unit. Continuing the example, a tier-1 stack of
                    // 30 is removed and 30 are added; then a tier-1 stack of 40 drops to 20 and 20
                    // more are added. Tier-1 dead units skip this pass, and anything still left
                    // over is dropped.
                    for (int newTier = 1; newTier < unit.Tier; newTier++)
                    {
                        for (var i = 0; i < structures.Count; i++)
                        {
                            var structure = structures[i];
                            if (!structure.IsHospital()) continue;

                            var hospitalUnits = structure.Units;

                            // Walks backwards so RemoveAt does not shift the indexes still to be
                            // visited.
                            for (var j = hospitalUnits.Count - 1; j >= 0; j--)
                            {
                                var hospitalUnit = hospitalUnits[j];
                                if (hospitalUnit.Tier == newTier)
                                {
                                    if (hospitalUnit.Quantity < remainingUnitQuantity)
                                    {
                                        hospitalUnits.RemoveAt(j);
                                        remainingUnitQuantity -= hospitalUnit.Quantity;
                                        structure.AddUnit(Unit.Create(unit.Subtype, unit.Owner, hospitalUnit.Quantity));
                                    }
                                    else
                                    {
                                        if (hospitalUnit.Quantity == remainingUnitQuantity)
                                        {
                                            hospitalUnits.RemoveAt(j);
                                        }
                                        else
                                        {
                                            hospitalUnit.Quantity -= remainingUnitQuantity;
                                        }

                                        structure.AddUnit(Unit.Create(unit.Subtype, unit.Owner, remainingUnitQuantity));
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
        /// Places the hero in the first hospital that holds no hero, fires the Died event, and sets
        /// the return time from the hero's revive seconds. The warning at the end is reached both
        /// when no hospital exists and when every hospital already holds a hero.
        /// </summary>
        public void AddDeadHero(Hero hero)
        {
            for (var i = 0; i < structures.Count; i++)
            {
                var structure = structures[i];
                if (structure.IsHospital())
                {
                    if (!structure.HasHero())
                    {
                        PlayerController.FireHeroEvent(
                            new HeroEventArgs(hero, structure, HeroEventArgs.HeroEventType.Died));

                        hero.ReturnTime = TimerManager.GetServerTimeSeconds() + hero.CalculateReviveSeconds();
                        structure.AddHero(hero);
                        return;
                    }
                }
            }

            LogUtils.LogWarning("Player does not have a medical bay?");
        }

        // unit section #########################################################

        public Unit GetUnit(UnitMold unitMold)
        {
            return GetUnit(unitMold.subtype);
        }

        /// <summary>
        /// Returns the first garrison stack whose subtype matches exactly, or null.
        /// </summary>
        public Unit GetUnit(string subtype)
        {
            for (var i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                if (unit.Subtype.Equals(subtype))
                {
                    return unit;
                }
            }

            return null;
        }

        /// <summary>
        /// Subtracts from the garrison stack of the same subtype. Removing exactly the stack's
        /// quantity deletes the stack; requesting more also deletes it and logs a warning, so the
        /// quantity never goes negative here. Null or zero requests only log a warning.
        /// </summary>
        public void RemoveUnits(Unit removeUnits)
        {
            if (removeUnits is null || removeUnits.Quantity == 0)
            {
                LogUtils.LogWarning("Attempted to remove zero units.");
                return;
            }

            var unit = GetUnit(removeUnits.Subtype);
            if (unit != null)
            {
                if (removeUnits.Quantity > unit.Quantity)
                {
                    LogUtils.LogWarning("Insufficient units to remove. Unit: " + removeUnits.Subtype + " Quantity: " +
                                        removeUnits.Quantity);
                    units.Remove(unit);
                }
                else if (removeUnits.Quantity == unit.Quantity)
                {
                    units.Remove(unit);
                }
                else
                {
                    unit.Quantity -= removeUnits.Quantity;
                }
            }
            else
            {
                LogUtils.LogWarning("There were no units to remove. Unit: " + removeUnits.Subtype + " Quantity: " +
                                    removeUnits.Quantity);
            }
        }

        /// <summary>
        /// Merges into an existing stack of the subtype, or adds a new stack owned by the city's
        /// Owner. When the city has no Owner, the incoming unit's owner is used. A new Unit is
        /// created, so the passed object itself is not kept.
        /// </summary>
        public void AddUnits(Unit newUnits)
        {
            if (newUnits is null || newUnits.Quantity == 0)
            {
                LogUtils.LogWarning("Attempted to add zero units.");
                return;
            }

            var unit = GetUnit(newUnits.Subtype);
            if (unit != null)
            {
                unit.Quantity += newUnits.Quantity;
            }
            else
            {
                units.Add(Unit.Create(newUnits.Subtype, Owner != null ? Owner.UniqueId : newUnits.Owner,
                    newUnits.Quantity));
            }
        }

        public void AddUnits(List<Unit> units)
        {
            if (units is null) return;

            for (int i = 0; i < units.Count; i++)
            {
                Unit unit = units[i];
                AddUnits(unit);
            }
        }

        /// <summary>
        /// Performs the same merge as AddUnits(Unit), but with an explicit owner and without the
        /// null or zero-quantity check.
        /// </summary>
        public void AddUnits(Player player, string unitSubtype, long quantity)
        {
            var unit = GetUnit(unitSubtype);
            if (unit != null)
            {
                unit.Quantity += quantity;
            }
            else
            {
                units.Add(Unit.Create(unitSubtype, player.UniqueId, quantity));
            }
        }

        // Regen Section ########################################################

        public void Regenerate(int numOfMinutes)
        {
            // Heals only while below maximum. The gain is the configured per-minute rate times the
            // given minutes, so 10 minutes at the default 50 gives 500, which AdjustHealth caps at
            // MaxHealth.
            if (Health < MaxHealth)
            {
                int healthAdjustment = GetCityRegenRate() * numOfMinutes;
                AdjustHealth(healthAdjustment);
            }
        }

        /// <summary>
        /// Positive changes clamp to MaxHealth and fire Healed. Negative changes clamp to 0, stamp
        /// LastDamagedTime with server time, and fire Damaged; the stamp is where GetDisplayHealth
        /// measures the regen cooldown from. A change of zero does nothing.
        /// </summary>
        private void AdjustHealth(int healthAdjustment)
        {
            if (healthAdjustment > 0)
            {
                Health = System.Math.Min(Health + healthAdjustment, MaxHealth);
                PlayerController.FireCityEvent(new CityEventArgs(this, CityEventType.Healed));
            }
            else if (healthAdjustment < 0)
            {
                Health = System.Math.Max(Health + healthAdjustment, 0);
                LastDamagedTime = TimerManager.GetServerTimeSeconds();
                PlayerController.FireCityEvent(new CityEventArgs(this, CityEventType.Damaged));
            }
        }

        // Demolish Section #####################################################

        public bool IsDemolishing()
        {
            // Any positive completion time counts as demolishing, even one already in the past;
            // StartDemolish(0) clears it.
            return DemolitionCompleteTime > 0;
        }

        /// <summary>
        /// Stores the time in every case, but fires DemolishStart only for a positive time on a
        /// city owned by the current player.
        /// </summary>
        public void StartDemolish(long demolitionCompleteTime)
        {
            DemolitionCompleteTime = demolitionCompleteTime;
            if (demolitionCompleteTime > 0 && Owner != null && Owner.IsCurrentPlayer())
            {
                PlayerController.FireCityEvent(new CityEventArgs(this, CityEventType.DemolishStart));
            }
        }

        /// <summary>
        /// Tears down a city owned by the current player in a fixed order. It removes the city from
        /// the player and takes away outpost power. For a voluntary demolish it then collects
        /// resources, packs the garrison and hero into a returning transfer march, and grants
        /// demolish rewards. Marches to or from the tile are then recalled, a destroyed outpost
        /// also sends its survivors home, territory is released, and a Demolished or
        /// DestroyedByEnemy event fires. A city owned by another player, or with no Owner, logs an
        /// error and changes nothing.
        /// </summary>
        public void Demolish(bool destroyedByEnemy)
        {
            var currentPlayer = Player.GetCurrentPlayer();
            if (currentPlayer is null) return;

            // you cannot (and would never be able to) demolish another player's city with your current player.
            if (Owner is null || Owner.UniqueId != currentPlayer.UniqueId)
            {
                LogUtils.LogError("Attempted to call Demolish on a City that does not belong to player.");
                return;
            }

            // the city will not be demolished if it is not in player's city array.
            if (!currentPlayer.RemoveCity(this))
            {
                // Not finding the city in the player's list only logs a warning; the teardown
                // continues.
                LogUtils.LogWarning("City was already removed from the cities array.");
            }

            // outpost's intrinsic, we will lose the power from the outpost upon demolishing.
            if (IsOutpost())
            {
                // For outposts, power is subtracted using the structures' power alone; home cities
                // subtract none here.
                var capacity = structures.GetCurrentPower();
                currentPlayer.SubtractPower(capacity);
            }

            if (!destroyedByEnemy)
            {
                // Collect resources before city demolish
                currentPlayer.Controller.Collect(this);

                // Send units home
                City home = currentPlayer.GetHome();
                // The march starts at this city's coordinates, targets the home city in the
                // Returning stage with a Transfer intent, and carries the garrison list.
                March march = March.Create(home, currentPlayer, X, Y, MarchIntent.Transfer);
                march.SetStage(MarchStage.Returning);
                march.AddUnits(units);

                // Set the hero
                var primaryHeroStructure = GetPrimaryHeroStructure();
                // When there is no primary hero structure, the march gets no hero.
                march.Hero = primaryHeroStructure?.GetHero();

                // If the city was abandoned, reward player with what was on the tile prior to city founding
                for (var i = 0; i < structures.Count; i++)
                {
                    // Each structure's current level may carry a demolish reward, which is granted
                    // once, with CityDemolish as its source.
                    var structure = structures[i];
                    var structureLevel = (StructureLevel) structure.GetCurrentLevel();
                    var reward = structureLevel.GetDemolishReward();
                    if (reward != null)
                    {
                        currentPlayer.Controller.GrantReward(reward, RewardSource.CityDemolish, 1);
                    }
                }

                // Don't bother sending the march if no hero and no troops
                if (march.HasUnits() || march.HasHero())
                {
                    currentPlayer.AddMarch(march);
                }
            }

            // Runs for both voluntary and enemy demolitions, after any voluntary march has been
            // queued.
            currentPlayer.Controller.RecallIncomingOutgoingMarches(X, Y);

            // Send returning home if destroyed already & its an outpost
            if (destroyedByEnemy && IsOutpost())
            {
                // Only outposts destroyed by an enemy send their garrison home from this branch; a
                // home city destroyed by an enemy sends nothing. The voluntary branch requires
                // destroyedByEnemy to be false, so a march is never built twice.
                City home = currentPlayer.GetHome();
                March march = March.Create(home, currentPlayer, X, Y, MarchIntent.Transfer);
                march.SetStage(MarchStage.Returning);
                march.AddUnits(units);

                // Set the hero
                var primaryHeroStructure = GetPrimaryHeroStructure();
                march.Hero = primaryHeroStructure?.GetHero();

                // Don't bother sending the march if no hero and no troops
                if (march.HasUnits() || march.HasHero())
                {
                    currentPlayer.AddMarch(march);
                }
            }


            // destroy realm data
            var structure = IsOutpost() ? GetOutpostStructure() : null;
            var realmCache = RealmController.Get().GetRealmCache(currentPlayer.realmUID.GetUniqueId());
            // Harvest outposts release only their own tile. Every other city releases its
            // surrounding territory. Both use a change of -1 at the city's coordinates.
            if (structure != null && structure.StructureType == StructureType.HarvestOutpost)
            {
                realmCache.UpdateTerritory(X, Y, -1);
            }
            else
            {
                realmCache.UpdateSurroundingTerritory(X, Y, -1);
            }

            PlayerController.FireCityEvent(new CityEventArgs(this,
                !destroyedByEnemy ? CityEventType.Demolished : CityEventType.DestroyedByEnemy));
        }

        /// <summary>
        /// A home city owned by the current player gets four generation-modifier buffs with a value
        /// of -0.6 lasting 240 × 60 = 14,400 seconds. Any city then keeps 40% of its health,
        /// rounded up, so 1000 becomes 400 and 7 becomes 3.
        /// </summary>
        public void Nuke()
        {
            var currentPlayer = Player.GetCurrentPlayer();
            if (IsHome() && Owner != null && Owner.UniqueId == currentPlayer.UniqueId)
            {
                string[] bonusTypes = new string[]
                {
                    "currency3_generate_modifier",
                    "currency4_generate_modifier",
                    "currency5_generate_modifier",
                    "currency6_generate_modifier",
                };

                foreach (string bonusType in bonusTypes)
                {
                    Buff buff = Buff.CreateBuff(bonusType, BuffSourceType.Nuke, 0, -.6f, 240 * 60);
                    currentPlayer.BuffManager.AddBuff(buff);
                }
            }

            // Apply damages
            Health = (int) System.Math.Ceiling(Health * 0.4f);
            // LastDamagedTime is then pushed into the future by the nuke cooldown minus the regen
            // cooldown, because regen waits until LastDamagedTime plus the regen cooldown. With
            // the defaults, 14,400 minus 1,200 gives 13,200, so regen resumes exactly 240 minutes
            // after the nuke.
            PlayerController.FireCityEvent(new CityEventArgs(this, CityEventType.Damaged));

            // Apply debuffs
            LastDamagedTime = TimerManager.GetServerTimeSeconds() + (GetCityNukeCooldownSeconds() - GetCityRegenCooldownSeconds());
        }
        
        public int GetX()
        {
            return X;
        }

        public int GetY()
        {
            return Y;
        }

        public long GetUniqueId()
        {
            return UniqueIdObject.GetUniqueId();
        }

        // Returns what would the health be after regen
        private int RegenerateHealth(int minutesPassed, bool applyHealth = false)
        {
            // Zero or negative minutes return current health unchanged. Otherwise rate times
            // minutes is added and capped at MaxHealth, and Health is written only when
            // applyHealth is true. GetDisplayHealth calls it without applying, so the value it
            // shows never changes stored health.
            if (minutesPassed <= 0)
            {
                return Health;
            }

            var newHealth = Health + GetCityRegenRate() * minutesPassed;
            var adjustedHealth = newHealth > MaxHealth ? MaxHealth : newHealth;
            if (applyHealth)
            {
                Health = adjustedHealth;
            }

            return adjustedHealth;
        }

        // Calls RegenerateHealth() to get the health after regen and displays it to Health Bar in Overworld
        public int GetDisplayHealth()
        {
            // The stored health is shown at full health, for the current player's cities, and when
            // the owner's last-access time is zero, negative or not in the past. Only other
            // players' damaged cities get an estimate.
            if (Health >= MaxHealth)
            {
                return Health;
            }

            if (Owner != null)
            {
                if (Owner.IsCurrentPlayer())
                {
                    return Health;
                }

                long currentTime = TimerManager.GetServerTimeSeconds();
                if (Owner.LastAccessedTime <= 0 || Owner.LastAccessedTime >= currentTime)
                {
                    return Health;
                }

                var lastAccessed = CommonTimeUtils.FromUnixTimeSeconds(Owner.LastAccessedTime).DateTime;
                var now = CommonTimeUtils.FromUnixTimeSeconds(currentTime).DateTime;
                var timeDifference = now - lastAccessed;
                // Whole minutes since the owner's last access, rounded down, so 90.7 minutes
                // become 90.
                var minutesOffline = (int) System.Math.Floor(timeDifference.TotalMinutes);

                if (LastDamagedTime > 0)
                {
                    // Regen cannot run until the regen cooldown after the last damage has ended,
                    // so minutes inside that window are removed. With 90 minutes offline and
                    // damage 10 minutes after the owner left, the default 20-minute cooldown ends
                    // 30 minutes after leaving. That leaves 60 minutes, or 3000 health at the
                    // default rate, capped at MaxHealth. A count of zero or below returns health
                    // unchanged.
                    long regenCooldownTimeSeconds = LastDamagedTime + GetCityRegenCooldownSeconds();
                    long moment = currentTime - (minutesOffline * 60);
                    // Case where nuke/battle happens after city has been offline for long enough
                    if (moment < regenCooldownTimeSeconds)
                    {
                        var regenMinutes = (int) System.Math.Ceiling((regenCooldownTimeSeconds - moment) / 60f);
                        minutesOffline -= regenMinutes;
                    }
                }
                
                return RegenerateHealth(minutesOffline);
            }
            
            return Health;
        }
        
        // Returns the outpost name for things like map focus
        public string GetDisplayName()
        {
            // Outposts use Tag minus 2 as the name index, clamped at 0 from below and at the
            // array's last entry from above. Tag 2 gives the first name and Tag 3 the second,
            // while Tag 0 or 1 also gives the first. Any other city shows the main facility name.
            if (IsOutpost())
            {
                var index = System.Math.Min(Tag - 2, OutpostNames.Length - 1);
                if (index < 0)
                {
                    index = 0;
                }
                return LanguageContext.GetScriptLanguageEntry(OutpostNames[index]);
            }

            return LanguageContext.GetScriptLanguageEntry(MainFacilityName);
        }
        
        /// <summary>
        /// Looks up the mold for the subtype and builds a city from it; the result has no Owner
        /// until one is assigned.
        /// </summary>
        public static City Create(string citySubtype)
        {
            var cityMold = MoldManager.Get().GetMold<CityMold>(citySubtype);
            return new City(cityMold);
        }

        /// <summary>
        /// Health regained per minute, read from the server config key city_regen_rate, or 50 when
        /// there is no config.
        /// </summary>
        public static int GetCityRegenRate()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("city_regen_rate", 50) : 50;
        }
        
        /// <summary>
        /// These two config values are in minutes and are converted to seconds. Defaults of 20 and
        /// 240 give 1,200 and 14,400 seconds.
        /// </summary>
        public static int GetCityRegenCooldownSeconds()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            var regenCooldown = serverConfig != null ? serverConfig.GetInteger("city_regen_cooldown", 20) : 20;
            return regenCooldown * 60;
        }
        
        public static int GetCityNukeCooldownSeconds()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            var regenCooldown = serverConfig != null ? serverConfig.GetInteger("city_nuke_cooldown", 240) : 240;
            return regenCooldown * 60;
        }
        
        /// <summary>
        /// Unlike the cooldown getters, this value is returned as stored, in seconds; the default
        /// is 12 hours, or 43,200 seconds.
        /// </summary>
        public static int GetRandomTeleportShieldDuration()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("random_teleport_shield", 12 * 60 * 60) : 12 * 60 * 60;
        }
        
        public override string ToString()
        {
            return "City [UniqueId: " + UniqueIdObject.GetUniqueId() + ", X: " + X + ", Y: " + Y + "]";
        }

        /// <summary>
        /// Null gives false and the same reference gives true. Otherwise the object must be a City
        /// and this one must have a unique id, in which case the two ids are compared. A city
        /// without an id equals only itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            else if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var city = obj as City;
            if (city is null || !UniqueIdObject.HasUniqueId())
            {
                return false;
            }

            return UniqueIdObject.GetUniqueId() == city.UniqueIdObject.GetUniqueId();
        }

        /// <summary>
        /// Computes 31 × 1 plus the id object's hash, so the result depends only on UniqueIdObject.
        /// </summary>
        public override int GetHashCode()
        {
            int prime = 31;
            int result = 1;
            result = prime * result + UniqueIdObject.GetHashCode();
            return result;
        }
    }
}
