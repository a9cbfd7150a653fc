/*
 * March, production-queue, stationed-unit and target-type data read from JSON. Each mold parses
 * keys one at a time in OnParseKey, makes a shallow copy of all its fields in DoClone, and turns
 * into its GameData type through an explicit cast that Convert calls. MarchMold has the most
 * involved parsing. It records whether a numeric carrier_id was actually received, and it nests
 * hero, currency, unit, grid-node, unit-group and location molds. Fields whose names start with an
 * underscore are read from JSON keys that carry the same leading underscore.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using JsonRefsAccess;
using LitJson;

namespace Darkzone.Game.Data.Json
{
	[ClassReference("6.1.0/march")]
	public class MarchMold : JsonGameMold
	{
		public long id;
		public long carrier_id;

		/// <summary>
		/// True only after a carrier_id key arrived holding an int or long value. Because
		/// carrier_id defaults to 0, this flag is the only way to tell a parsed id of 0 from no id
		/// at all.
		/// </summary>
		public bool hasCarrierId;

		public int intent;
		public int stage;
		public int start_x;
		public int start_y;
		public int destination_x;
		public int destination_y;
		public string destination_name;
		public string destination_subtype;
		public long stage_start_ts;
		public long stage_complete_ts;
		public bool free_recall;
		public HeroMold hero;
		public CurrencyMold[] currencies;
		public UnitMold[] units;
		public GridNodeMold[] intersects;
		public UnitGroupMold[] unit_groups;
		public long alliance;
		public float gather_modifier;

		public string _carrier_subtype;
		public int _carrier_level;
		public LocationMold _location;
		public string _alliance_name;
		public string _alliance_tag;

		public MarchMold() : base("march") { }

		public override JsonGameMold CloneNew()
		{
			return new MarchMold();
		}

		/// <summary>
		/// Copies every field, hasCarrierId included. The arrays and nested molds (hero, units,
		/// _location and so on) are shared by reference, not duplicated.
		/// </summary>
		protected override object DoClone()
		{
			return new MarchMold
			{
				id = this.id,
				carrier_id = this.carrier_id,
				hasCarrierId = this.hasCarrierId,
				intent = this.intent,
				stage = this.stage,
				start_x = this.start_x,
				start_y = this.start_y,
				destination_x = this.destination_x,
				destination_y = this.destination_y,
				destination_name = this.destination_name,
				destination_subtype = this.destination_subtype,
				stage_start_ts = this.stage_start_ts,
				stage_complete_ts = this.stage_complete_ts,
				currencies = this.currencies,
				hero = this.hero,
				units = this.units,
				intersects = this.intersects,
				unit_groups = this.unit_groups,
				free_recall = this.free_recall,
				alliance = this.alliance,
				gather_modifier = this.gather_modifier,
				_carrier_subtype = this._carrier_subtype,
				_carrier_level = this._carrier_level,
				_location = this._location,
				_alliance_name = this._alliance_name,
				_alliance_tag = this._alliance_tag
			};
		}

		public override GameData Convert()
		{
			return (March) this;
		}

		/// <summary>
		/// A null mold maps to a null March. Convert always casts this, so through Convert the
		/// result is never null.
		/// </summary>
		public static explicit operator March(MarchMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new March(mold);
		}

		/// <summary>
		/// Keys that match no case are skipped. Every matched key overwrites only its own field, so
		/// fields missing from the JSON keep their earlier values.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "id":
					id = value.GetLong();
					break;
				case "carrier_id":
					// If the value is null or is not an integer type (for example, a string), both
					// carrier_id and hasCarrierId stay unchanged. The flag is never cleared here,
					// so a true set by an earlier parse survives a later null.
					if(value != null)
					{
						if(value.IsInt || value.IsLong)
						{
							hasCarrierId = true;
							carrier_id = value.GetLong();
						}
					}
					break;
				case "intent":
					// Plain casts such as (int) value use LitJson's explicit conversions, which
					// throw InvalidCastException when the JsonData holds a different type.
					intent = (int) value;
					break;
				case "stage":
					stage = (int) value;
					break;
				case "start_x":
					start_x = (int) value;
					break;
				case "start_y":
					start_y = (int) value;
					break;
				case "destination_x":
					destination_x = (int) value;
					break;
				case "destination_y":
					destination_y = (int) value;
					break;
				case "destination_name":
					destination_name = value.GetString(false);
					break;
				case "destination_subtype":
					destination_subtype = value.GetString(false);
					break;
				case "stage_start_ts":
					stage_start_ts = value.GetLong(false);
					break;
				case "stage_complete_ts":
					stage_complete_ts = value.GetLong(false);
					break;
				case "currencies":
					// These arrays are built with the generic overload that takes only isMold.
					// unit_groups below uses the overload that also takes an existing array, and
					// passes null for it.
					currencies = value.ParseBaseObjectArray<CurrencyMold>(isMold);
					break;
				case "hero":
					hero = value.ParseBaseObject<HeroMold>(isMold);
					break;
				case "units":
					units = value.ParseBaseObjectArray<UnitMold>(isMold);
					break;
				case "intersects":
					intersects = value.ParseBaseObjectArray<GridNodeMold>(isMold);
					break;
				case "unit_groups":
					unit_groups = value.ParseBaseObjectArray<UnitGroupMold>(null, isMold);
					break;
				case "gather_modifier":
					gather_modifier = value.GetFloat();
					break;
				case "alliance":
					alliance = value.GetLong(false);
					break;
				case "free_recall":
					free_recall = (bool) value;
					break;
				case "_carrier_subtype":
					_carrier_subtype = value.GetString(false);
					break;
				case "_carrier_level":
					_carrier_level = value.GetInt(false);
					break;
				case "_location":
					// _location passes a literal false where the other nested molds pass this
					// instance's isMold.
					_location = value.ParseBaseObject<LocationMold>(false);
					break;
				case "_alliance_name":
					_alliance_name = value.GetString(false);
					break;
				case "_alliance_tag":
					_alliance_tag = value.GetString(false);
					break;
			}
		}
	}

	/// <summary>
	/// Production-queue data, handled the same way as the march mold: timestamps, a unit list, an
	/// entry limit and help-request fields.
	/// </summary>
	[ClassReference("6.1.0/production_queue")]
	public class ProductionQueueMold : JsonGameMold
	{
		public long start_ts;
		public long finish_ts;
		public long unit_ts;
		public long next_unit_ts;
		public UnitMold[] units;
		public int entry_limit;
		public long help_request_id;
		public bool help_request_allowed;

		public ProductionQueueMold() : base("production_queue") { }

		public override JsonGameMold CloneNew()
		{
			return new ProductionQueueMold();
		}

		/// <summary>
		/// Shallow copy of all eight fields. The units array is shared with the source.
		/// </summary>
		protected override object DoClone()
		{
			return new ProductionQueueMold()
			{
				start_ts = this.start_ts,
				finish_ts = this.finish_ts,
				unit_ts = this.unit_ts,
				next_unit_ts = this.next_unit_ts,
				units = this.units,
				entry_limit = this.entry_limit,
				help_request_id = this.help_request_id,
				help_request_allowed = this.help_request_allowed
			};
		}

		public override GameData Convert()
		{
			return (ProductionQueue) this;
		}

		public static explicit operator ProductionQueue(ProductionQueueMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new ProductionQueue(mold);
		}

		/// <summary>
		/// Every timestamp and the help_request_id use GetLong(false). help_request_allowed uses a
		/// direct bool cast, which throws if the value is not a boolean.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "start_ts":
					start_ts = value.GetLong(false);
					break;
				case "finish_ts":
					finish_ts = value.GetLong(false);
					break;
				case "unit_ts":
					unit_ts = value.GetLong(false);
					break;
				case "next_unit_ts":
					next_unit_ts = value.GetLong(false);
					break;
				case "units":
					units = value.ParseBaseObjectArray<UnitMold>(isMold);
					break;
				case "entry_limit":
					entry_limit = value.GetInt(false);
					break;
				case "help_request_id":
					help_request_id = value.GetLong(false);
					break;
				case "help_request_allowed":
					help_request_allowed = (bool)value;
					break;
			}
		}
	}

	/// <summary>
	/// Units stationed at one x,y position for a player, plus underscore-prefixed name and icon
	/// fields.
	/// </summary>
	[ClassReference("6.1.0/stationed_units")]
	public class StationedUnitsMold : JsonGameMold
	{
		public int x;
		public int y;
		public long player;
		public UnitMold[] units;
		public string _player_name;
		public int _player_icon;

		public StationedUnitsMold() : base("stationed_units") { }

		public override JsonGameMold CloneNew()
		{
			return new StationedUnitsMold();
		}

		protected override object DoClone()
		{
			return new StationedUnitsMold()
			{
				x = this.x,
				y = this.y,
				player = this.player,
				units = this.units,
				_player_name = this._player_name,
				_player_icon = this._player_icon
			};
		}

		public override GameData Convert()
		{
			return (StationedUnits) this;
		}

		public static explicit operator StationedUnits(StationedUnitsMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new StationedUnits(mold);
		}

		/// <summary>
		/// x and y are read with direct int casts, which throw on non-integer JSON. _player_name is
		/// the only string in this file read with GetString(true), not GetString(false).
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "x":
					x = (int) value;
					break;
				case "y":
					y = (int) value;
					break;
				case "player":
					player = value.GetLong();
					break;
				case "units":
					units = value.ParseBaseObjectArray<UnitMold>(isMold);
					break;
				case "_player_name":
					_player_name = value.GetString(true);
					break;
				case "_player_icon":
					_player_icon = value.GetInt(false);
					break;
			}
		}
	}

	/// <summary>
	/// Holds a single target_subtype string.
	/// </summary>
	[ClassReference("6.1.0/target_unit_type")]
	public class TargetUnitTypeMold : JsonGameMold
	{
		public string target_subtype;

		public TargetUnitTypeMold() : base("target_unit_type") { }

		public override JsonGameMold CloneNew()
		{
			return new TargetUnitTypeMold();
		}

		protected override object DoClone()
		{
			return new TargetUnitTypeMold
			{
				target_subtype = this.target_subtype
			};
		}

		public override GameData Convert()
		{
			return (TargetUnitType) this;
		}

		public static explicit operator TargetUnitType(TargetUnitTypeMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new TargetUnitType(mold);
		}

		/// <summary>
		/// Only target_subtype is read. The direct string cast fails if the value is not a string.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "target_subtype":
					target_subtype = (string) value;
					break;
			}
		}
	}
}
