/*
 * Holds a named stat as a value plus a modifier. A stat is built from a StatMold, copied from
 * another Stat, or created from a subtype and a number. The two subtype arrays list the attack and
 * defense modifier subtypes. Stats combine in place through Add, or through the + and - operators,
 * which return new copies and leave both operands unchanged. The static helpers fold one stat's
 * value or modifier into a plain float.
 */
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Exceptions;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data{
    public class Stat : GameData, INameable{

        public static readonly string[] AttackModifierSubtypes = { "structure_attack_modifier", "light_infantry_attack_modifier", "heavy_infantry_attack_modifier", "vehicle_attack_modifier", "air_attack_modifier",
                                                               "basic_defense_attack_modifier", "advanced_defense_attack_modifier", "experimental_defense_attack_modifier", "air_defense_attack_modifier" };

        public static readonly string[] DefenseModifierSubtypes = { "light_infantry_defense_modifier", "heavy_infantry_defense_modifier", "vehicle_defense_modifier", "air_defense_modifier",
        "basic_defense_defense_modifier", "advanced_defense_defense_modifier", "experimental_defense_defense_modifier", "air_defense_defense_modifier" };

        public Stat(string type, string subtype) : base(type, subtype) { }

        public Stat(Stat stat) : base (stat.type, stat.subtype){
            Name = stat.Name;
            Value = stat.Value;
            Modifier = stat.Modifier;
            LockValue = stat.LockValue;
        }

        public Stat(StatMold stat) : base(stat.type, stat.subtype){
            Name = stat.name;
            Value = stat.value;
            Modifier = stat.modifier;
            LockValue = stat.lock_value;
        }

        public string Name { set; get; }
        public float Value { set; get; }
        public float Modifier { set; get; }
        public bool LockValue { set; get; }

        /// <summary>
        /// Rounds Value times Modifier to four decimals, so Value 10 and Modifier 1.25 give 12.5,
        /// and a Modifier of 0 gives 0 whatever the value.
        /// </summary>
        public float CalculateValue(){
            return (float)Math.Round(Value * Modifier, 4);
        }


        // Adds value and modifier to itself
        public void Add(Stat stat){
            if(stat == null){
                return;
            }
            Value += stat.Value;
            Modifier += stat.Modifier;
        }

        /// <summary>
        /// A null left operand gives null even when the right one is set. A null right operand
        /// gives a plain copy of the left. Name and LockValue always come from the left operand.
        /// </summary>
        public static Stat operator + (Stat stat1, Stat stat2){
            if(stat1 == null){
                return null;
            }
            Stat result = new Stat(stat1);
            if(stat2 != null){
                result.Value += stat2.Value;
                result.Modifier += stat2.Modifier;
            }
            return result;
        }

        /// <summary>
        /// Subtracts the right stat's value and modifier from a copy of the left, so Value 5 minus
        /// Value 2 gives 3; null operands are handled as in the + operator.
        /// </summary>
        public static Stat operator - (Stat stat1, Stat stat2){
            if(stat1 == null){
                return null;
            }
            Stat result = new Stat(stat1);
            if (stat2 != null){
                result.Value -= stat2.Value;
                result.Modifier -= stat2.Modifier;
            }
            return result;
        }

        // Return only the value
        public static float AddValue(Stat stat, float value) {
            return stat != null ? value + stat.Value : value;
        }

        // Return only the modifier
        public static float AddModifier(Stat stat, float modifier){
            return stat != null ? modifier + stat.Modifier : modifier;
        }

        /// <summary>
        /// Modifier keeps its default of 0, so CalculateValue on the result returns 0 until a
        /// modifier is added.
        /// </summary>
        public static Stat Create(string subtype, double value){
            Stat stat = new Stat("stat", subtype);
            stat.Value = (float)value;
            return stat;
        }

        public string GetName(){
            return Name;
        }
    }
}
