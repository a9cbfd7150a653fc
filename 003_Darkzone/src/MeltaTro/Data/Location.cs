/*
 * Holds one map location built from a LocationMold and classifies it by subtype and contents. The
 * mold constructor first runs the (type, subtype) constructor, which creates the mutable lists and
 * the currency set. It then copies scalars, converts the alliance-control, unit and per-hour
 * currency arrays, and takes three reward lists from the location cache by subtype. Create and
 * GetMaxMonsterHealth both fetch the LocationMold registered for a subtype through MoldManager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelsaNex.ClientFramework.Lang;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class Location : GameData, INameable, IRealmLocation
    {
        /// <summary>
        /// IsHarvestTile, IsMissileSilo and IsMotherShip compare against these by exact equality,
        /// while ShardMineSubtype is passed to StartsWithFast instead.
        /// </summary>
        public static readonly string NeutroniumSubtype = "neutronium";
        public static readonly string MissileSiloSubtype = "missile_silo";
        public static readonly string ShardMineSubtype = "shard_sector";
        public static readonly string MotherShipSubtype = "mothership";
    
        public long UniqueId { get; set; }
        /// <summary>
        /// GetAllianceControl returns the first entry with a matching alliance uid, and
        /// GetLeadingAlliance returns the entry with the most points.
        /// </summary>
        public List<AllianceControl> allianceControl;
        /// <summary>
        /// IsUnitTile counts entries while HasUnits looks for a positive Quantity. A tile whose
        /// units all have zero quantity is therefore a unit tile without units.
        /// </summary>
        public List<Unit> units;
        public string Name { get; set; }
        public int Activates { get; set; }
        public int SecureSeconds { get; set; }
        public int ActivateCooldown { get; set; }
        public int PointsRequired { get; set; }
        public int Y { get; set; }
        public int X { get; set; }
        /// <summary>
        /// Any value above zero makes IsMonsterTile true. GetMaxMonsterHealth reads the registered
        /// mold's value instead of this one.
        /// </summary>
        public int MonsterHealth { get; set; }
        public int MonsterEnergyCost { get; set; }
        public LazyInstance<Reward, RewardMold> Reward { get; set; }
        public ReadOnlyCollection<RandomReward> heroRewards;
        public List<Currency> currenciesPerHour;
        public ReadOnlyCollection<RandomReward> randomRewards;
        public ReadOnlyCollection<RandomReward> annihilateRewards;
        public int MinDuration { get; set; }
        public int SpawnAmount { get; set; }
        public int Level { get; set; }
        public int MaxDuration { get; set; }
        public long Realm { get; set; }
        public Race Race { get; set; }
        public bool ExpireOnEmpty { get; set; }
        public long ExpireTime { get; set; }
        public long LockTime { get; set; }
        public long LastActivateTime { get; set; }
        public bool Neutralize { get; set; }
        public bool SingularControl { get; set; }
        public double SpawnChance { get; set; }
        private readonly CurrencySet currencySet;
        public CurrencySet CurrencySet
        {
            get { return currencySet; }
        }
    
        public Location( string type, string subtype ) : base(type, subtype)
        {
            allianceControl = new List<AllianceControl>();
            units = new List<Unit>( 4 );
            currenciesPerHour = new List<Currency>();
            currencySet = new CurrencySet( 1 );
        }

        public Location( LocationMold mold ) : this( mold.type, mold.subtype )
        { 
            UniqueId = mold.uid;
            Name = mold.name;
            Y = mold.y;
            X = mold.x;
            MinDuration = mold.min_duration;
            SpawnAmount = mold.spawn_amount;
            Level = mold.level;
            MaxDuration = mold.max_duration;
            Realm = mold.realm;
            ExpireTime = mold.expire_ts;
            LockTime = mold.lock_ts;
            LastActivateTime = mold.last_active_ts;
            Neutralize = mold.neutralize;
            SingularControl = mold.singular_control;
            Activates = mold.activates;
            SecureSeconds = mold.secure_seconds;
            ActivateCooldown = mold.activate_cooldown;
            PointsRequired = mold.points_required;
            MonsterHealth = mold.monster_health;
            MonsterEnergyCost = mold.monster_energy_cost;

            CopyArrayToList<AllianceControlMold, AllianceControl>( mold.alliance_control, allianceControl );
            CopyArrayToList<UnitMold, Unit>( mold.units, units );

            // GameManager.Instance must be set here, since its InstanceManager is dereferenced.
            InstanceManager instances = GameManager.Instance.InstanceManager;
            // The hero, random and annihilate reward lists come from the location cache keyed by
            // subtype, not from this mold.
            heroRewards = instances.LocationCache.GetHeroRewardList( mold.subtype );
            CopyArrayToList<CurrencyMold, Currency>( mold.currencies_per_hour, currenciesPerHour );
            randomRewards = instances.LocationCache.GetRandomRewardList( mold.subtype );
            annihilateRewards = instances.LocationCache.GetAnnihilateRewardList( mold.subtype );

            Reward = new LazyInstance<Reward, RewardMold>( mold.reward );
            Race = (Race)mold.race;
            currencySet.AddCurrencies( mold.currencies );
            ExpireOnEmpty = mold.expire_on_empty;
            SpawnChance = mold.spawn_chance;
        }

        public static explicit operator Location(LocationMold mold)
        {
            if (mold == null)
            {
                return null;
            }

            return new Location(mold);
        }

        // Nuclear reaction used
        public void Nuke()
        {
            // Removes the floor of 60% of each unit's quantity, so what remains rounds up: 10
            // loses 6 and keeps 4, and 7 loses 4 and keeps 3.
            for ( int i = 0; i < units.Count; ++i )
            {
                Unit unit = units[i];
                unit.Quantity -= (long)Math.Floor(unit.Quantity * 0.6f);
            }
        }

        public string GetName()
        {
            return Name;
        }

        public bool IsResourceTile()
        {
            // The null check comes first because the other subtype checks call subtype.Equals,
            // which would throw on null. A resource tile must expire when empty, have per-hour
            // currencies, and be neither a harvest, unit nor silo tile.
            return subtype != null && !IsHarvestTile() && !IsUnitTile() && !IsMissileSilo() &&
                   ExpireOnEmpty && currenciesPerHour.Count > 0;
        }

        public bool IsHarvestTile()
        {
            return subtype.Equals ( NeutroniumSubtype );
        }

        public bool IsMissileSilo()
        {
            return subtype.Equals ( MissileSiloSubtype );
        }

        public bool IsShardMine()
        {
            // Unlike the exact Equals checks beside it, this one goes through StartsWithFast.
            return subtype.StartsWithFast( ShardMineSubtype );
        }

        public bool IsUnitTile()
        {
            return units.Count > 0;
        }
    
        public bool IsMonsterTile()
        {
            return MonsterHealth > 0;
        }

        public bool IsAlienActivityTile()
        {
            return Neutralize;
        }
    
        public bool IsMotherShip()
        {
            return subtype.Equals( MotherShipSubtype );
        }

        public bool HasUnits()
        {
            // units is a public field and can be replaced, so null is treated as having no units.
            if ( units == null )
            {
                return false;
            }
        
            for ( int i = 0; i < units.Count; ++i )
            {
                Unit unit = units[i];
                if ( unit.Quantity > 0 )
                {
                    return true;
                }
            }
            return false;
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
            return UniqueId;
        }

        public AllianceControl GetAllianceControl(long allianceUid)
        {
            // Searches the list in order and returns the first entry whose Alliance equals the
            // uid, or null if none does.
            for ( int i = 0; i < allianceControl.Count; ++i )
            {
                AllianceControl control = allianceControl[i];
                if ( control.Alliance == allianceUid )
                {
                    return control;
                }
            }
        
            return null;
        }
        
        

        public int GetMaxMonsterHealth()
        {
            // Reads the LocationMold for this subtype rather than the instance's MonsterHealth, so
            // the two can serve as current and maximum.
            MoldManager manager = MoldManager.Get();
            LocationMold locationMold = manager.GetMold<LocationMold>( subtype );
            return locationMold.monster_health;
        }

        public AllianceControl GetLeadingAlliance ()
        {
            AllianceControl leadingAlliance = null;
            // Only a strictly higher score replaces the leader, so ties keep the earlier entry:
            // points 5, 8, 8 give the second entry. An empty list gives null.
            for ( int i = 0; i < allianceControl.Count; ++i )
            {
                AllianceControl control = allianceControl[i];
                if ( leadingAlliance == null || control.Points > leadingAlliance.Points )
                {
                    leadingAlliance = control;
                }
            }

            return leadingAlliance;
        }

        public static Location Create( string locationSubtype )
        {
            // Built from the subtype's registered mold alone, so uid, position and the other
            // instance values are whatever that mold holds.
            LocationMold mold = MoldManager.Get().GetMold<LocationMold>(locationSubtype);
            Location location = new Location( mold );
            
            return location;
        }
    }
}
