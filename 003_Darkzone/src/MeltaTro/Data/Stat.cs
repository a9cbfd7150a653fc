/*
 * Models a named numeric stat as a base value and a multiplier, built from a StatMold or copied
 * from another Stat. CalculateValue combines the two. Add, the + and - operators and the static
 * AddValue/AddModifier helpers accumulate stats component-wise, summing values and modifiers
 * separately. The two static arrays list attack and defense modifier subtype names by unit
 * category.
 */
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class Stat : GameData, INameable
    {         
        /// <summary>
        /// Attack modifier subtypes, one per unit category. Structure appears here but has no
        /// counterpart in DefenseModifierSubtypes.
        /// </summary>
        public static readonly string[] AttackModifierSubtypes = new[]
        {
            "structure_attack_modifier",
            "light_infantry_attack_modifier",
            "heavy_infantry_attack_modifier",
            "vehicle_attack_modifier",
            "air_attack_modifier",
            
            "basic_defense_attack_modifier",
            "advanced_defense_attack_modifier",
            "experimental_defense_attack_modifier",
            "air_defense_attack_modifier",
            
            "mech_infantry_attack_modifier",
            "mech_vehicle_attack_modifier",
            "mech_antiair_attack_modifier",
            "mech_antipersonnel_attack_modifier",
            
            "prototype_infantry_attack_modifier",
            "prototype_sniper_attack_modifier",
            "prototype_vehicle_attack_modifier", 
            "prototype_air_attack_modifier",            
            
            "alien_light_infantry_attack_modifier",
            "alien_heavy_infantry_attack_modifier",
            "alien_vehicle_attack_modifier",
            "alien_air_vehicle_attack_modifier",
            
            "hero_attack_modifier"
        };
        
        public static readonly string[] DefenseModifierSubtypes = new[]
        {
            "light_infantry_defense_modifier",
            "heavy_infantry_defense_modifier",
            "vehicle_defense_modifier",
            "air_defense_modifier",
            
            "basic_defense_defense_modifier",
            "advanced_defense_defense_modifier",
            "experimental_defense_defense_modifier",
            "air_defense_defense_modifier",

            "mech_infantry_defense_modifier",
            "mech_vehicle_defense_modifier",
            "mech_antiair_defense_modifier",
            "mech_antipersonnel_defense_modifier",
            
            "prototype_infantry_defense_modifier",
            "prototype_sniper_defense_modifier",
            "prototype_vehicle_defense_modifier",
            "prototype_air_defense_modifier",   
            
            "alien_light_infantry_defense_modifier",
            "alien_heavy_infantry_defense_modifier",
            "alien_vehicle_defense_modifier",
            "alien_air_vehicle_defense_modifier",
            
            "hero_defense_modifier"
        };

        public Stat(string type, string subtype) : base(type, subtype){}
        
        /// <summary>
        /// Copy constructor that the operators use so they never change their operands. It copies
        /// all four properties, including LockValue.
        /// </summary>
        public Stat(Stat stat) : base(stat.type, stat.subtype)
        {
            Name = stat.Name;
            Value = stat.Value;
            Modifier = stat.Modifier;
            LockValue = stat.LockValue;
        }
        
        public Stat(StatMold stat) : base(stat.type, stat.subtype)
        {
            Name = stat.name;
            Value = stat.value;
            Modifier = stat.modifier;
            LockValue = stat.lock_value;
        }
        
        public static explicit operator Stat(StatMold mold)
        {
            return mold == null ? null : new Stat(mold);
        }
        
        public string Name { get; set; }

        public double Value { get; set; }

        public double Modifier { get; set; }

        public bool LockValue { get; set; }

        /// <summary>
        /// Multiplies the value by the modifier rather than adding it, then rounds to five
        /// decimals. Value 10 with Modifier 1.25 gives 12.5, and Modifier 0 gives 0.
        /// </summary>
        public double CalculateValue()
        {
            return Math.Round(Value * Modifier, 5);
        }
        
        /// <summary>
        /// Changes this instance in place, unlike the operators. Name and LockValue are left as
        /// they are, and a null argument is ignored.
        /// </summary>
        public void Add(Stat stat)
        {
            if (stat == null) return;
            Value += stat.Value;
            Modifier += stat.Modifier;
        }
        
        /// <summary>
        /// Returns a new Stat and treats nulls unevenly: a null left operand yields null, while a
        /// null right operand yields a copy of the left.
        /// </summary>
        public static Stat operator +(Stat stat1, Stat stat2)
        {
            if (stat1 == null) return null;
            Stat stat = new Stat(stat1);
            if (stat2 != null)
            {
                stat.Value += stat2.Value;  
                stat.Modifier += stat2.Modifier;
            }
            return stat;
        }
        
        /// <summary>
        /// Follows the same null rules as +, subtracting value and modifier separately, so Modifier
        /// 1.5 minus 0.5 leaves 1.0.
        /// </summary>
        public static Stat operator -(Stat stat1, Stat stat2)
        {
            if (stat1 == null) return null;
            Stat stat = new Stat(stat1);
            if (stat2 != null)
            {
                stat.Value -= stat2.Value;  
                stat.Modifier -= stat2.Modifier;
            }
            return stat;
        }

        /// <summary>
        /// Returns the running value unchanged when the stat is null, so callers can fold optional
        /// stats without their own checks.
        /// </summary>
        public static double AddValue(Stat stat, double value)
        {
            return stat != null ? value + stat.Value : value;
        }

        public static double AddModifier(Stat stat, double modifier)
        {
            return stat != null ? modifier + stat.Modifier : modifier;
        }

        public static Stat Create(string subtype, double value)
        {
            // Only Value is set, so Modifier keeps its default of 0 and CalculateValue returns 0
            // until a modifier is added.
            var stat = new Stat("stat", subtype){Value = value};
            return stat;
        }

        public string GetName()
        {
            return Name;
        }
    }
}
