/*
 * Defines four JSON molds for map data that are all built the same way. OnParseKey fills fields
 * from JSON keys, CloneNew returns an empty instance, DoClone makes a shallow copy that shares
 * arrays and nested molds, and Convert passes the mold to its explicit operator to build the
 * matching runtime object. RalliedUnitsMold holds UnitGroupMold entries, which in turn hold
 * UnitMold entries, so a rally is parsed top-down through nested ParseBaseObjectArray calls.
 * LocationMold also exposes its name through INameable. In every OnParseKey here, keys without a
 * matching case are ignored.
 */
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Utility.DesignTime;
using LitJson;

namespace Darkzone.Game.Data.Json
{
	/// <summary>
	/// Ties a grid position x,y and a player uid to an array of unit groups.
	/// </summary>
	public class RalliedUnitsMold : JsonGameMold
	{
		public int         x;
		public int         y;
		public long        player;
		public UnitGroupMold[] unit_groups;
		public RalliedUnitsMold() : base(GameDataJson.RALLIED_UNITS)
		{
		}

		#region Implementation of JsonGameMold
		public override JsonGameMold CloneNew()
		{
			return new RalliedUnitsMold();
		}

		/// <summary>
		/// The clone shares the unit_groups array with the source.
		/// </summary>
		protected override object DoClone()
		{
			return new RalliedUnitsMold
			       {
						x = x,
						y = y,
				player = player,
				unit_groups = unit_groups
			};
		}

		/// <summary>
		/// Unlike PlayerMold, the operator used here adds no isMold check of its own.
		/// </summary>
		public override GameData Convert()
		{
			return (RalliedUnits)this;
		}
		#endregion

		public static explicit operator RalliedUnits(RalliedUnitsMold mold)
		{
			if (mold == null){
				return null;
			}

			return new RalliedUnits(mold);
		}

		protected override void OnParseKey(string key, JsonData value)
		{
			switch (key)
			{
					case "x":
						x = (int) value;
						break;
					case "y":
						y = (int) value;
						break;
				case "player":
					player = value.GetLong(false);
					break;
				case "unit_groups":
					// Passes null where other calls pass the current array, so the parse does not
					// receive the existing unit_groups.
					unit_groups = value.ParseBaseObjectArray<UnitGroupMold>(null, isMold);
					break;
			}
		}
	}
	/// <summary>
	/// One group of units with the uid it came from and its owner; _owner_name and _owner_icon
	/// arrive under their own underscore keys.
	/// </summary>
	public class UnitGroupMold : JsonGameMold
	{
		public long            origin_uid;
		public long            owner;
		public UnitMold[]      units;
		public string          _owner_name;
		public int             _owner_icon;

		public UnitGroupMold() : base(GameDataJson.UNIT_GROUP)
		{
		}

		#region
		public override JsonGameMold CloneNew()
		{
			return new UnitGroupMold();
		}

		/// <summary>
		/// The units array is shared with the source, not copied.
		/// </summary>
		protected override object DoClone()
		{
			return new UnitGroupMold
			{
				origin_uid = origin_uid,
				owner = owner,
				units = units,
				_owner_name = _owner_name,
				_owner_icon = _owner_icon
			};
		}

		public override GameData Convert()
		{
			return (UnitGroup) this;
		}
		#endregion

		public static explicit operator UnitGroup(UnitGroupMold mold)
		{
			if (mold == null){
				return null;
			}

			return new UnitGroup(mold);
		}

		protected override void OnParseKey(string key, JsonData value)
		{
			switch (key)
			{
				case "origin_uid":
					origin_uid = value.GetLong();
					break;
				case "owner":
					owner = value.GetLong(false);
					break;
				case "units":
					// Like unit_groups above, this passes null instead of the existing units
					// array.
					units = value.ParseBaseObjectArray<UnitMold>(null, isMold);
					break;
				case "_owner_name":
					_owner_name = value.GetString(false);
					break;
				case "_owner_icon":
					_owner_icon = value.GetInt();
					break;
			}
		}
	}

	/// <summary>
	/// A bare x,y pair parsed from JSON and converted into a GridNode.
	/// </summary>
	public class GridNodeMold : JsonGameMold
	{
		public int x;
		public int y;

		public GridNodeMold() : base(GameDataJson.GRID_NODE)
		{
		}
		#region Overrides
		public override JsonGameMold CloneNew()
		{
			return new GridNodeMold();
		}

		protected override object DoClone()
		{
			return new GridNodeMold()
				   {
					   x = x,
					   y = y
				   };
		}

		public override GameData Convert()
		{
			return (GridNode)this;
		}
		#endregion

		public static explicit operator GridNode(GridNodeMold mold)
		{
			if (mold == null){
				return null;
			}

			return new GridNode(mold);
		}

		protected override void OnParseKey(string key, JsonData value)
		{
			switch (key)
			{
					case "x":
						// The LitJson int cast throws InvalidCastException if the JSON value is
						// not an int, so a value such as 3.5 fails here.
						x = (int)value;
						break;
					case "y":
						y = (int)value;
						break;
			}
		}
	}

	/// <summary>
	/// Describes a map location: its position x,y and realm, timing and duration fields, reward and
	/// currency arrays, units, and alliance control entries.
	/// </summary>
	public class LocationMold : JsonGameMold, INameable
	{
		public long                realm;
		public long                expire_ts;
		public long                lock_ts;
		public long                last_active_ts;
		public RandomRewardMold[]  random_rewards;
		public CurrencyMold[]      currencies_per_hour;
		public RandomRewardMold[]  hero_rewards;
		public CurrencyMold[]      currencies;
		public UnitMold[]          units;
		public AllianceControlMold[] alliance_control;
		public RewardMold          reward;
		public bool                expire_on_empty;
		public bool                neutralize;
		public bool                 singular_control;
		public float               spawn_chance;
		public long                uid;
		public string              name;
		public int                 x;
		public int                 level;
		public int                 spawn_amount;
		public int                 min_duration;
		public int                 max_duration;
		public int                 points_required;
		public int                 activate_cooldown;
		public int                 secure_seconds;
		public int                 activates;
		public int                 y;
		public LocationMold() : base(GameDataJson.LOCATION)
		{
		}

		#region JsonGameMold
		public override JsonGameMold CloneNew()
		{
			return new LocationMold();
		}

		/// <summary>
		/// Copies every field. The arrays and the reward mold are shared with the source.
		/// </summary>
		protected override object DoClone()
		{
			return new LocationMold
				   {
					   realm = realm,
					   expire_ts = expire_ts,
					   lock_ts = lock_ts,
					   last_active_ts = last_active_ts,
					   random_rewards = random_rewards,
					   currencies_per_hour = currencies_per_hour,
					   hero_rewards = hero_rewards,
					   reward = reward,
					   currencies = currencies,
					   units = units,
					   alliance_control = alliance_control,
					   expire_on_empty = expire_on_empty,
					   neutralize = neutralize,
					   singular_control = singular_control,
					   spawn_chance = spawn_chance,
					   uid = uid,
					   name = name,
					   x = x,
					   level = level,
					   spawn_amount = spawn_amount,
					   min_duration = min_duration,
					   max_duration = max_duration,
					   points_required = points_required,
					   activate_cooldown = activate_cooldown,
					   secure_seconds = secure_seconds,
					   activates = activates,
					   y = y
				   };
		}

		public override GameData Convert()
		{
			return (Location)this;
		}
		#endregion

		public static explicit operator Location(LocationMold mold)
		{
			if (mold == null){
				return null;
			}

			return new Location(mold);
		}

		protected override void OnParseKey(string key, JsonData value)
		{
			switch (key){
				case "realm":
					realm = value.GetLong();
					break;
				case "expire_ts":
					expire_ts = value.GetLong(false);
					break;
				case "lock_ts":
					lock_ts = value.GetLong(false);
					break;
				case "last_active_ts":
					last_active_ts = value.GetLong(false);
					break;
				case "random_rewards":
					// random_rewards, currencies_per_hour and hero_rewards pass their current
					// array to the parse. The last two let the compiler infer the element type
					// from that field.
					random_rewards = value.ParseBaseObjectArray<RandomRewardMold>(random_rewards,isMold);
					break;
				case "currencies_per_hour":
					currencies_per_hour = value.ParseBaseObjectArray(currencies_per_hour,isMold);
					break;
				case "hero_rewards":
					hero_rewards = value.ParseBaseObjectArray(hero_rewards,isMold);
					break;
				case "currencies":
					// currencies, units and alliance_control pass only isMold, unlike the reward
					// arrays above.
					currencies = value.ParseBaseObjectArray<CurrencyMold>(isMold);
					break;
				case "units":
					units = value.ParseBaseObjectArray<UnitMold>(isMold);
					break;
				case "alliance_control":
					alliance_control = value.ParseBaseObjectArray<AllianceControlMold>(isMold);
					break;
				case "expire_on_empty":
					expire_on_empty = (bool) value;
					break;
				case "neutralize":
					neutralize = (bool) value;
					break;
				case "singular_control":
					singular_control = (bool)value;
					break;
				case "spawn_chance":
					spawn_chance = value.GetFloat();
					break;
				case "uid":
					uid = value.GetLong();
					break;
				case "name":
					name = (string) value;
					break;
				case "x":
					x = (int) value;
					break;
				case "level":
					level = (int) value;
					break;
				case "spawn_amount":
					spawn_amount = (int) value;
					break;
				case "min_duration":
					min_duration = (int) value;
					break;
				case "max_duration":
					max_duration = (int) value;
					break;
				case "points_required":
					points_required = value.GetInt();
					break;
				case "activate_cooldown":
					activate_cooldown = value.GetInt();
					break;
				case "secure_seconds":
					secure_seconds = value.GetInt();
					break;
				case "activates":
					// A null value leaves activates at its previous value instead of calling
					// GetInt.
					if (value != null){
						activates = value.GetInt();
					}
					break;
				case "y":
					y = (int) value;
					break;
				case "reward":
					reward = value.ParseBaseObject<RewardMold>(isMold);
					break;
			}
		}

		#region INameable
		/// <summary>
		/// Returns the parsed name, which is null until a "name" key arrives.
		/// </summary>
		public string GetName()
		{
			return name;
		}
		#endregion
	}
}
