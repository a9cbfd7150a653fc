/*
 * Constraint for a string property with length bounds read from ["str", min, max]; GetConstraint
 * rejects negative bounds.
 */
using System;

namespace LibJsonSchema.Constraints
{
    public class StringConstraint : JsonConstraint
    {
        public int minLength;
        public int maxLength;

        public StringConstraint(string type, int minLength, int maxLength, bool allowNull, JsonConstraintDataType dataType) : base(type, allowNull, dataType)
        {
            this.minLength = minLength;
            this.maxLength = maxLength;
        }

        public override string ToString()
        {
            // Prints e.g. String (1, 32), leaving out the data type and allowNull.
            return string.Concat("String (", minLength, ", ", maxLength, ")");
        }

        public override bool Compare(JsonConstraint other)
        {
            if (!base.Compare(other)) { return false; }

            // The base check has matched runtime types, so the cast holds; both bounds must then
            // be equal.
            StringConstraint st = (StringConstraint)other;

            return (this.minLength == st.minLength) && (this.maxLength == st.maxLength);
        }
    }
}
