/*
 * Holds one unit record read from JSON. OnParseKey fills the fields one key at a time, DoClone
 * copies them into a new UnitMold, and Convert turns the mold into a Unit through the explicit
 * operator. The base constructor receives the tag "unit". Clones are shallow: the requirements and
 * costs arrays and the unit_type object stay shared between a mold and its copy, so changing an
 * element through one is seen through the other.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class UnitMold : JsonGameMold, INameable
    {
        public string name;
        public long quantity;
        public long owner;
        public RequirementMold[] requirements;
        public CostMold[] costs;
        public UnitTypeMold unit_type;
        public int tier;
        public int attack;
        public int defense;
        public int health;
        public int speed;
        public int load;
        public long power;
        public int build_cost;

        public string _owner_name;
        public int _owner_icon;

        public UnitMold() : base("unit") { }
        /// <summary>
        /// Returns a blank UnitMold with no fields copied, unlike DoClone, which carries every
        /// value across.
        /// </summary>
        public override JsonGameMold CloneNew()
        {
            return new UnitMold();
        }

        /// <summary>
        /// Each field is copied here by plain assignment. A field added to the class but left out
        /// of this list comes back at its default in clones.
        /// </summary>
        protected override object DoClone()
        {
            UnitMold mold = new UnitMold();
            mold.name = name;
            mold.quantity = quantity;
            mold.owner = owner;
            mold.requirements = requirements;
            mold.costs = costs;
            mold.unit_type = unit_type;
            mold.tier = tier;
            mold.attack = attack;
            mold.defense = defense;
            mold.health = health;
            mold.speed = speed;
            mold.load = load;
            mold.power = power;
            mold.build_cost = build_cost;
            mold._owner_name = _owner_name;
            mold._owner_icon = _owner_icon;
            return mold;
        }

        public override GameData Convert()
        {
            return (Unit)this;
        }

        public static explicit operator Unit(UnitMold mold)
        {
            // A null mold gives null rather than a Unit built from nothing.
            if (mold == null) return null;
            else return new Unit(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            // Keys outside this list are ignored. A key seen twice leaves the later value in a
            // scalar field.
            switch (key)
            {
                case "name":
                    name = (string)value;
                    break;
                case "quantity":
                    quantity = value.GetLong();
                    break;
                case "owner":
                    owner = value.GetLong(false);
                    break;
                case "requirements":
                    requirements = value.ParseBaseObjectArray<RequirementMold>(requirements, isMold);
                    break;
                case "costs":
                    costs = value.ParseBaseObjectArray<CostMold>(costs, isMold);
                    break;
                case "unit_type":
                    unit_type = value.ParseBaseObject<UnitTypeMold>(false);
                    break;
                case "tier":
                    // LitJson's explicit int cast needs a value held as an int, so a long or
                    // floating value here, or in the other int fields below, throws
                    // InvalidCastException.
                    tier = (int)value;
                    break;
                case "attack":
                    attack = (int)value;
                    break;
                case "defense":
                    defense = (int)value;
                    break;
                case "health":
                    health = (int)value;
                    break;
                case "speed":
                    speed = (int)value;
                    break;
                case "load":
                    load = (int)value;
                    break;
                case "power":
                    power = value.GetLong();
                    break;
                case "build_cost":
                    build_cost = (int)value;
                    break;
                case "_owner_name":
                    _owner_name = (string)value;
                    break;
                case "_owner_icon":
                    _owner_icon = value.GetInt(false);
                    break;
            }
        }

        /// <summary>
        /// Returns null when no "name" key was parsed.
        /// </summary>
        public string GetName()
        {
            return name;
        }

        public long GetTotalHealthByQuantity()
        {
            // An int times a long is computed as a long. For example, health 120 with quantity 25
            // yields 3000, and a quantity of 0 yields 0.
            return (long)health * quantity;
        }
    }
}
