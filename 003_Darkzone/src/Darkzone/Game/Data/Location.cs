/*
 * Holds the state of one world-map tile built from a server mold: coordinates, timers, garrisoned
 * units, per-alliance control points, currency output and reward tables. The mold constructor
 * chains to the basic constructor so every collection exists. It then copies the scalar fields,
 * fetches the hero and random reward lists from the location cache by subtype, and fills the lists
 * from the mold's arrays. The classification helpers compare subtype with the constant strings or
 * look at units and flags. Despawn removes the tile first from the current realm's grid cache and
 * then from the world map controller, and does nothing when no live session or scene exists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Darkzone.Game.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using UnityEngine;
using System;
using BelsaNex.ClientUnity.Core;
using Darkzone.Game.Data.Json;
using Darkzone.Game.Scene;

namespace Darkzone.Game.Data
{
	public class Location : GameData, INameable, IRealmLocation
	{
        /// <summary>
        /// The subtype predicates below compare against these constants by equality, except the
        /// shard check, which goes through StartsWithFast.
        /// </summary>
        public static readonly string NeutroniumSubtype = "neutronium";
		public static readonly string MissileSiloSubtype = "missile_silo";
		public static readonly string ShardMineSubtype = "shard_sector";
		public static readonly string MotherShipSubtype = "mothership";

		public List<AllianceControl> allianceControl;
		public List<Unit> units;
		public ReadOnlyCollection<RandomReward> heroRewards;

		public List<Currency> currenciesPerHour;
		public ReadOnlyCollection<RandomReward> randomRewards;

		private readonly CurrencySet currencySet;

		/// <summary>
		/// Allocates every collection, so the mold constructor's copies and the predicates can rely
		/// on non-null lists; units starts with room for four entries.
		/// </summary>
		public Location(string type, string subtype) : base(type, subtype)
		{
			this.units = new List<Unit>(4);
			this.allianceControl = new List<AllianceControl>();
			this.currenciesPerHour = new List<Currency>();
			this.currencySet = new CurrencySet(1);
		}

		public Location(LocationMold mold) : this(mold.type, mold.subtype)
		{
			this.UniqueId = mold.uid;
			this.Name = mold.name;
			this.Y = mold.y;
			this.X = mold.x;
			this.MinDuration = mold.min_duration;
			this.SpawnAmount = mold.spawn_amount;
			this.Level = mold.level;
			this.MaxDuration = mold.max_duration;
			this.Realm = mold.realm;
			this.ExpireTime = mold.expire_ts;
			this.LockTime = mold.lock_ts;
			this.LastActivateTime = mold.last_active_ts;
			this.Neutralize = mold.neutralize;
			this.SingularControl = mold.singular_control;
			this.Activates = mold.activates;
			this.SecureSeconds = mold.secure_seconds;
			this.ActivateCooldown = mold.activate_cooldown;
			this.PointsRequired = mold.points_required;

			// Reward lists are not read from the mold but looked up by subtype, so locations
			// sharing a subtype get whatever the cache returns; GameManager.Instance must already
			// be set up.
			InstanceManager instanceManager = GameManager.Instance.InstanceManager;
			heroRewards = instanceManager.LocationCache.GetHeroRewardList(mold.subtype);

			randomRewards = instanceManager.LocationCache.GetRandomRewardList(mold.subtype);

			CopyArrayToList(mold.alliance_control, this.allianceControl);
			CopyArrayToList(mold.units, this.units);
			this.Reward = new LazyInstance<Reward, RewardMold>(mold.reward);

			CopyArrayToList(mold.currencies_per_hour, this.currenciesPerHour);
			// Stored currencies go into currencySet, separate from currenciesPerHour, which is the
			// list IsResourceTile checks.
			currencySet.AddCurrencies(mold.currencies);

			this.ExpireOnEmpty = mold.expire_on_empty;
			this.SpawnChance = mold.spawn_chance;
		}

		public long UniqueId { get; set; }
		public string Name { get; set; }
		public int Activates { get; set; }
		public int SecureSeconds { get; set; }
		public int ActivateCooldown { get; set; }
		public int PointsRequired { get; set; }

		public int Y { get; set; }
		public int X { get; set; }
		public int MinDuration { get; set; }
		public int SpawnAmount { get; set; }
		public int Level { get; set; }
		public int MaxDuration { get; set; }
		public long Realm { get; set; }
		public long ExpireTime { get; set; }
		public long LockTime { get; set; }
		public long LastActivateTime { get; set; }
		public LazyInstance<Reward,RewardMold> Reward { get; set; }
		public bool ExpireOnEmpty { get; set; }
		public bool Neutralize { get; set; }
		public bool SingularControl { get; set; }
		public float SpawnChance { get; set; }
		public CurrencySet CurrencySet { get { return currencySet; } }

		/** Removes 60% (rounded down) of each unit's quantity.
         */
        public void Nuke()
		{
			// Worked example: quantity 7 loses floor(4.2) = 4 and keeps 3; quantity 1 loses
			// floor(0.6) = 0 and keeps 1.
			for (int index = 0; index < this.units.Count; index++)
			{
				Unit unit = this.units[index];
				double unitsStopped = Math.Floor(unit.Quantity * 0.6f);
				unit.Quantity -= (long) unitsStopped;
			}
		}

		public string GetName() { return Name; }

		public bool IsResourceTile()
		{
			// The subtype null check comes first because the harvest, silo and unit checks that
			// follow would call Equals on it. A tile with any unit entries, the neutronium subtype
			// or the silo subtype never counts, and it also needs ExpireOnEmpty and at least one
			// per-hour currency.
			return this.subtype != null && !IsHarvestTile() && !IsUnitTile() && !IsMissileSilo() && ExpireOnEmpty && currenciesPerHour.Count > 0;
		}

		public bool IsHarvestTile()
		{
            return subtype.Equals(NeutroniumSubtype);
		}

		public bool IsMissileSilo()
		{
			return subtype.Equals(MissileSiloSubtype);
		}

        public bool IsShardMine()
        {
            return subtype.StartsWithFast(ShardMineSubtype);
        }

		public bool IsUnitTile()
		{
			// Counts list entries, not quantities, so a tile whose units all have quantity 0 is
			// still a unit tile even though HasUnits returns false.
			return this.units.Count > 0;
		}

        public bool IsAlienActivityTile()
		{
			return Neutralize;
		}

		public bool IsMotherShip()
		{
			return subtype.Equals(MotherShipSubtype);
		}

		public bool HasUnits()
		{
			// Returns false for a null list or when every entry has quantity 0 or less; one
			// positive quantity is enough for true.
			if (this.units == null)
			{
				return false;
			}
			for (int index = 0; index < this.units.Count; index++)
			{
				Unit unit = this.units[index];
				if (unit.Quantity > 0)
				{
					return true;
				}
			}
			return false;
		}

		public int GetX()
		{
			return this.X;
		}

		public int GetY()
		{
			return this.Y;
		}

		public long GetUniqueId()
		{
			return this.UniqueId;
		}

		public AllianceControl GetAllianceControl(long allianceUid)
		{
			if (this.allianceControl == null)
			{
				return null;
			}
			// Linear scan that returns the first entry whose Alliance matches, or null when there
			// is none.
			for (int index = 0; index < this.allianceControl.Count; index++)
			{
				AllianceControl control = this.allianceControl[index];
				if (control.Alliance == allianceUid)
				{
					return control;
				}
			}
			return null;
		}

		public AllianceControl GetLeadingAlliance()
		{
			AllianceControl leader = null;
			// Uses strict greater-than, so ties keep the earlier entry; for example, points 5, 8,
			// 8 give the second entry, and an empty list gives null.
			for (int index = 0; index < this.allianceControl.Count; index++)
			{
				AllianceControl control = this.allianceControl[index];
				if (leader == null || control.Points > leader.Points)
				{
					leader = control;
				}
			}
			return leader;
		}
		
		public static Location Create(string locationSubtype)
		{
			// Goes through the mold constructor, so the same location-cache reward lookups happen.
			LocationMold instance = MoldManager.Get().GetMold<LocationMold>(locationSubtype);
			return new Location(instance);
		}

		public void Despawn()
		{
			GameSession gameSession = GameSession.GetCurrentSession();
			if (gameSession == null || gameSession.IsDisposed)
				return;

			GameScene gameScene = GameScene.Get();
			if (gameScene == null)
				return;

			RealmController realmController = gameSession.realmController;
			// The cache is chosen by the world map's current realm id, not by this location's
			// Realm field.
			RealmCache realmCache = realmController.GetRealmCache(gameScene.worldMapController.GetCurrentRealmId());
			RealmGridData realmGridData = realmCache.GetGridDataFromTile(this.X, this.Y);
			if (realmGridData != null)
			{
				realmGridData.RemoveLocationById(this.UniqueId);
			}
			// The map removal runs even when no grid data was found for the tile.
			gameScene.worldMapController.RemoveLocation(this);
		}

		/// <summary>
		/// Removes whatever location the grid holds at the tile; unlike the instance version, the
		/// map is updated only when the grid returned a location.
		/// </summary>
		public static void Despawn(int x, int y)
		{
			GameSession gameSession = GameSession.GetCurrentSession();
			if (gameSession == null || gameSession.IsDisposed)
				return;

			GameScene gameScene = GameScene.Get();
			if (gameScene == null)
				return;

			RealmController realmController = gameSession.realmController;
			RealmCache realmCache = realmController.GetRealmCache(gameScene.worldMapController.GetCurrentRealmId());
			RealmGridData realmGridData = realmCache.GetGridDataFromTile(x, y);
			if (realmGridData != null)
			{
				Location location = realmGridData.RemoveLocationByPosition(x, y);
				if (location != null)
				{
					gameScene.worldMapController.RemoveLocation(location);
				}
			}
		}
	}
}
