/*
 * Holds the state of one city: uid, tag, map coordinates, life values, timestamps, a carrier id,
 * activates, and arrays of structure allowances, structures, units, slots, production queues and
 * resource rewards. OnParseKey turns each recognised JSON key into its field and parses each array
 * through the mold manager with the isMold flag it received. Underscore-prefixed fields are parsed
 * and cloned the same way as the others. DoClone copies every field into a new CityMold.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class CityMold : JsonGameMold
	{
		public long uid;
		public int tag;
		/// <summary>
		/// x and y start at -1, so a city whose JSON has no coordinates stays at (-1, -1), apart
		/// from any parsed coordinate of 0 or above.
		/// </summary>
		public int x = -1;
		public int y = -1;
		public int life;
		public int demolition_time;
		public int max_life;
		public long fake_army_until_ts;
		public long antiscout_until_ts;
		public long last_damaged_ts;
		/// <summary>
		/// capturable is kept as a string, read through GetString(false).
		/// </summary>
		public string capturable;
		public long demolition_ts;
		public long shield_until_ts;
		public long carrier_id;
		public StructureAllowanceMold[] structure_allowances;
		public StructureMold[] structures;
		public UnitMold[] units;
		public SlotMold[] slots;
		public ProductionQueueMold[] production_queues;
		public ResourceRewardMold[] resource_rewards;
		public int activates;
		public long last_active_ts;
		/// <summary>
		/// The underscore fields are parsed and cloned like the rest. The two station counts are
		/// longs read with GetLong().
		/// </summary>
		public long _station_unit_count;
		public long _station_capacity;
		public string _carrier_subtype;
		public int _carrier_level;

		public CityMold() : base("city") {}

		public override JsonGameMold CloneNew() { return new CityMold(); }

		/// <summary>
		/// Scalars are copied by value, but the six arrays are copied by reference. A clone
		/// therefore shares, for example, the units array with its source, and a change to an
		/// element is seen through both. To change one city on its own, assign a new array.
		/// </summary>
		protected override object DoClone() {
			return new CityMold {
				uid = this.uid,
				tag = this.tag,
				x = this.x,
				y = this.y,
				life = this.life,
				demolition_time = this.demolition_time,
				max_life = this.max_life,
				fake_army_until_ts = this.fake_army_until_ts,
				antiscout_until_ts = this.antiscout_until_ts,
				last_damaged_ts = this.last_damaged_ts,
				capturable = this.capturable,
				demolition_ts = this.demolition_ts,
				shield_until_ts = this.shield_until_ts,
				carrier_id = this.carrier_id,
				structure_allowances = this.structure_allowances,
				structures = this.structures,
				units = this.units,
				slots = this.slots,
				production_queues = this.production_queues,
				resource_rewards = this.resource_rewards,
				activates = this.activates,
				last_active_ts = this.last_active_ts,
				_station_unit_count = this._station_unit_count,
				_station_capacity = this._station_capacity,
				_carrier_subtype = this._carrier_subtype,
				_carrier_level = this._carrier_level
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "uid":
				this.uid = value.GetLong(); break;
			case "tag":
				// tag, life, demolition_time and max_life use direct int casts, which throw
				// InvalidCastException if LitJson holds the number as a long or as a non-number.
				this.tag = (int)value; break;
			case "x":
				this.x = value.GetInt(false); break;
			case "y":
				this.y = value.GetInt(false); break;
			case "life":
				this.life = (int)value; break;
			case "demolition_time":
				this.demolition_time = (int)value; break;
			case "max_life":
				this.max_life = (int)value; break;
			case "fake_army_until_ts":
				this.fake_army_until_ts = value.GetLong(false); break;
			case "antiscout_until_ts":
				this.antiscout_until_ts = value.GetLong(false); break;
			case "last_damaged_ts":
				this.last_damaged_ts = value.GetLong(false); break;
			case "capturable":
				this.capturable = value.GetString(false); break;
			case "demolition_ts":
				this.demolition_ts = value.GetLong(false); break;
			case "shield_until_ts":
				this.shield_until_ts = value.GetLong(false); break;
			case "carrier_id":
				this.carrier_id = value.GetLong(false); break;
			case "structure_allowances":
				this.structure_allowances = value.ParseBaseObjectArray<StructureAllowanceMold>(moldManager, isMold); break;
			case "structures":
				this.structures = value.ParseBaseObjectArray<StructureMold>(moldManager, isMold); break;
			case "units":
				this.units = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold); break;
			case "slots":
				this.slots = value.ParseBaseObjectArray<SlotMold>(moldManager, isMold); break;
			case "production_queues":
				this.production_queues = value.ParseBaseObjectArray<ProductionQueueMold>(moldManager, isMold); break;
			case "resource_rewards":
				this.resource_rewards = value.ParseBaseObjectArray<ResourceRewardMold>(moldManager, isMold); break;
			case "activates":
				this.activates = value.GetInt(false); break;
			case "last_active_ts":
				this.last_active_ts = value.GetLong(false); break;
			case "_station_unit_count":
				this._station_unit_count = value.GetLong(); break;
			case "_station_capacity":
				this._station_capacity = value.GetLong(); break;
			case "_carrier_subtype":
				this._carrier_subtype = value.GetString(false); break;
			case "_carrier_level":
				// _carrier_level uses GetInt() with no argument, unlike x, y and activates, which
				// pass false.
				this._carrier_level = value.GetInt(); break;
			}
		}
	}
}
