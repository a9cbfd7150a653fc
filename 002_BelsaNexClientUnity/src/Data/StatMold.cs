/*
 * A named stat read from JSON, with a base value, a modifier and two flags. CalculateValue
 * multiplies value by modifier. The + and - operators combine two stats into a fresh copy of the
 * left operand, so neither input is changed.
 */
using System;
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
    public class StatMold : JsonGameMold, INameable {
        public string name;
        public double value;
        public double modifier;
        public bool lock_value;
        public bool combat;

        public StatMold() : base("stat") {}

        public override JsonGameMold CloneNew() {
            return new StatMold();
        }

        protected override object DoClone() {
            return new StatMold {
                name = name,
                value = value,
                modifier = modifier,
                lock_value = lock_value,
                combat = combat
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch (key) {
                case "name":
                    name = (string)value;
                    break;

                case "value":
                    // The parameter named value hides the field, so this. is required; without it
                    // the line would try to assign a double to the JsonData parameter and would
                    // not compile.
                    this.value = value.GetDouble();
                    break;

                case "modifier":
                    modifier = value.GetDouble();
                    break;

                case "lock_value":
                    lock_value = (bool)value;
                    break;

                case "combat":
                    combat = value.GetBoolean();
                    break;
            }
        }

        /// <summary>
        /// Rounding to five decimals removes floating-point noise from the product: value 0.1 and
        /// modifier 3 give 0.3 rather than 0.30000000000000004. Math.Round's default to-even rule
        /// applies at midpoints.
        /// </summary>
        public double CalculateValue() {
            return Math.Round(value * modifier, 5);
        }

        /// <summary>
        /// a + null returns an unchanged copy of a, and null + b returns null. Otherwise value and
        /// modifier are summed while name, lock_value and combat come from a; for example, (value
        /// 5, modifier 1) + (value 3, modifier 0.2) gives value 8, modifier 1.2.
        /// </summary>
        public static StatMold operator +(StatMold stat1, StatMold stat2) {
            if (stat1 == null) return null;
            var stat = (StatMold) stat1.Clone();
            if (stat2 != null) {
                stat.value += stat2.value;
                stat.modifier += stat2.modifier;
            }
            return stat;
        }

        /// <summary>
        /// Follows the same null rules as +, subtracting field by field: (value 8, modifier 2) -
        /// (value 3, modifier 1) gives value 5, modifier 1. Nothing stops the modifier from
        /// reaching zero or going below it.
        /// </summary>
        public static StatMold operator -(StatMold stat1, StatMold stat2) {
            if (stat1 == null) return null;
            var stat = (StatMold) stat1.Clone();
            if (stat2 != null) {
                stat.value -= stat2.value;
                stat.modifier -= stat2.modifier;
            }
            return stat;
        }

        public string GetName() {
            return name;
        }
    }
}
