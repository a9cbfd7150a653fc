/*
 * Carrier data read from JSON: CarrierMold and CarrierLevelMold each fill their public fields in
 * OnParseKey, copy themselves in DoClone, and become game objects through an explicit cast that
 * Convert calls. A CarrierMold owns an array of CarrierLevelMold entries, one per level, and
 * GetLevelAt reads one of them by index.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using JsonRefsAccess;
using LitJson;

namespace Darkzone.Game.Data.Json
{
	[ClassReference("6.1.0/carrier_level")]
	public class CarrierLevelMold : JsonGameMold
	{
		public long power;
		public RequirementMold[] requirements;
		public CostMold[] costs;
		public StatMold[] stats;

		/// <summary>
		/// The string handed to the base constructor matches the suffix of the ClassReference path
		/// above.
		/// </summary>
		public CarrierLevelMold() : base("carrier_level") { }

		public override JsonGameMold CloneNew()
		{
			return new CarrierLevelMold();
		}

		/// <summary>
		/// The copy is shallow. The clone and the source share the same requirements, costs and
		/// stats arrays, so changing an element through one shows in the other.
		/// </summary>
		protected override object DoClone()
		{
			return new CarrierLevelMold
			{
				power = this.power,
				requirements = this.requirements,
				costs = this.costs,
				stats = this.stats
			};
		}

		public override GameData Convert()
		{
			return (CarrierLevel) this;
		}

		/// <summary>
		/// A null mold gives a null CarrierLevel instead of throwing. Convert always passes this,
		/// so it never reaches that branch.
		/// </summary>
		public static explicit operator CarrierLevel(CarrierLevelMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new CarrierLevel(mold);
		}

		/// <summary>
		/// Keys that match no case are ignored and leave the field as it was. Nothing is reset, so
		/// parsing a second object over this one only overwrites the keys that object contains.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "power":
					power = value.GetLong();
					break;
				case "requirements":
					requirements = value.ParseBaseObjectArray(requirements, isMold);
					break;
				case "costs":
					costs = value.ParseBaseObjectArray(costs, isMold);
					break;
				case "stats":
					stats = value.ParseBaseObjectArray(stats, isMold);
					break;
			}
		}
	}

	[ClassReference("6.1.0/carrier")]
	public class CarrierMold : JsonGameMold
	{
		public string name;
		public long id;
		public int level;
		public CarrierLevelMold[] levels;

		public CarrierMold() : base("carrier") { }

		public override JsonGameMold CloneNew()
		{
			return new CarrierMold();
		}

		protected override object DoClone()
		{
			return new CarrierMold
			{
				name = this.name,
				id = this.id,
				level = this.level,
				levels = this.levels
			};
		}

		public override GameData Convert()
		{
			return (Carrier) this;
		}

		public static explicit operator Carrier(CarrierMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new Carrier(mold);
		}

		/// <summary>
		/// Returns null when no levels were parsed or the index is past the end. For example, with
		/// three levels, indices 0 to 2 return entries and 3 returns null.
		/// </summary>
		public CarrierLevelMold GetLevelAt(int level)
		{
			if(levels == null || level >= levels.Length)
			{
				return null;
			}
			return levels[level];
		}

		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "name":
					name = (string) value;
					break;
				case "id":
					id = value.GetLong();
					break;
				case "level":
					level = (int) value;
					break;
				case "levels":
					levels = value.ParseBaseObjectArray(levels, isMold);
					break;
			}
		}
	}
}
