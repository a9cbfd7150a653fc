/*
 * Constraint for an array whose elements obey arrayType, parsed from a spec such as ["array",
 * ["str", 0, 10]].
 */
using System.Collections.Generic;

namespace LibJsonSchema.Constraints
{
    public class ArrayConstraint : JsonConstraint
    {
        public JsonConstraint arrayType;

        public ArrayConstraint(string type, JsonConstraint arrayType, bool allowNull, JsonConstraintDataType dataType) : base(type, allowNull, dataType)
        {
            this.arrayType = arrayType;
        }

        public override string ToString()
        {
            // Prints the element constraint followed by [], e.g. String (0, 10)[].
            return string.Concat(arrayType, "[]");
        }

        public override void GetDependencies(List<string> dependencies)
        {
            arrayType.GetDependencies(dependencies);
        }

        public override bool Compare(JsonConstraint other)
        {
            if (!base.Compare(other)) { return false; }

            // The base check has already matched runtime types, so this cast holds; equality then
            // recurses into the element constraint.
            ArrayConstraint cons = (ArrayConstraint)other;
            return arrayType.Compare(cons.arrayType);
        }
    }
}
