/*
 * Pairs a property name with its parsed constraint.
 */
using LibJsonSchema.Constraints;

namespace LibJsonSchema
{
    public class JsonConstraintSet
    {
        public string key;
        public JsonConstraint constraint;

        public JsonConstraintSet(string key, JsonConstraint constraint)
        {
            this.key = key;
            this.constraint = constraint;
        }

        public override string ToString()
        {
            // Renders e.g. name = String (1, 32) (Secret); the suffix is left out for Default
            // data.
            return string.Concat(key, " = ", constraint , constraint.dataType != JsonConstraintDataType.Default ? " (" + constraint.dataType + ")" : "");
        }
    }
}
