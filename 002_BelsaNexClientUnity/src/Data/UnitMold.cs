/*
 * Describes a unit kind or a stack of units: its name, quantity and owner, its requirement and
 * cost lists, its attributes, its unit type, combat type and race, and its tier, power and build
 * cost. OnParseKey fills these fields from JSON. The combat getters read values out of the
 * attributes array by key and return 0 for anything missing. GetTotalHealthByQuantity multiplies
 * the health attribute by the quantity, and cloning shares every array and nested object with the
 * source.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class UnitMold : JsonGameMold, INameable {
		public string name = null;
		public long quantity = 0;
		public long owner = 0;

		public RequirementMold[] requirements = null;
		public CostMold[] costs = null;
		public CostMold[] upkeep_costs = null;
		public AttributeMold[] attributes = null;

		public UnitTypeMold unit_type = null;
		public CombatTypeMold combat_type = null;
		public RaceMold race = null;

		public int tier =0;
		public long power = 0;
		public int build_cost = 0;

		public string _owner_name = null;
		public int _owner_icon = 0;


		#region constructor
		public UnitMold() : base("unit") {}
		#endregion


		/// <summary>
		/// A null attributes array and a key with no matching entry both give 0, so the getters
		/// below always return a number.
		/// </summary>
		private int GetAttributeValue(string key) {
			AttributeMold attribute = (attributes != null) ? attributes.Get(key) : null;
			return (attribute == null) ? 0 : attribute.value;
		}

		/// <summary>
		/// Each getter looks up one attribute name through the same helper, so a unit with no
		/// attack entry reports 0 attack.
		/// </summary>
		public int GetAttack() {
			return GetAttributeValue("attack");
		}

		public int GetDefense() {
			return GetAttributeValue("defense");
		}

		public int GetHealth() {
			return GetAttributeValue("health");
		}

		public int GetSpeed() {
			return GetAttributeValue("speed");
		}

		public int GetLoad() {
			return GetAttributeValue("load");
		}


		public override JsonGameMold CloneNew() {
			return new UnitMold();
		}

		protected override System.Object DoClone() {
			return new UnitMold() {
				name = name,
				quantity = quantity,
				owner = owner,
				requirements = requirements,
				attributes = attributes,
				costs = costs,
				upkeep_costs = upkeep_costs,
				unit_type = unit_type,
				combat_type = combat_type,
				race = race,
				tier = tier,
				power = power,
				build_cost = build_cost,
				_owner_name = _owner_name,
				_owner_icon = _owner_icon,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "name":
				name = (string) value;
				break;
			case "quantity":
				quantity = value.GetLong();
				break;
			case "owner":
				owner = value.GetLong(false);
				break;
			case "requirements":
				requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
				break;
			case "costs":
				costs = value.ParseBaseObjectArray<CostMold>(moldManager, isMold);
				break;
			case "upkeep_costs":
				upkeep_costs = value.ParseBaseObjectArray<CostMold>(moldManager, isMold);
				break;
			case "attributes":
				attributes = value.ParseBaseObjectArray<AttributeMold>(moldManager, isMold);
				break;
			case "unit_type":
				// The unit type is always parsed with false as the flag, regardless of isMold.
				unit_type = value.ParseBaseObject<UnitTypeMold>(moldManager, false);
				break;
			case "combat_type":
				combat_type = value.ParseBaseObject<CombatTypeMold>(moldManager, isMold);
				break;
			case "race":
				race = value.ParseBaseObject<RaceMold>(moldManager, isMold);
				break;
			case "tier":
				tier = (int) value;
				break;
			case "power":
				power = value.GetLong();
				break;
			case "build_cost":
				build_cost = (int) value;
				break;
			case "_owner_name":
				_owner_name = (string) value;
				break;
			case "_owner_icon":
				_owner_icon = value.GetInt(false);
				break;
			}
		}

		public string GetName() {
			return name;
		}

		/// <summary>
		/// The int health is widened to long before multiplying, so the product is computed in long
		/// range; health 120 and quantity 50 give 6000.
		/// </summary>
		public long GetTotalHealthByQuantity() {
			return GetHealth() * quantity;
		}
	}
}
