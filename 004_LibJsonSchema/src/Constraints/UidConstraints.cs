/*
 * Constraint for a counter property, parsed from ["counter", name]; uniqueName holds that name.
 */
using System;

namespace LibJsonSchema.Constraints
{
    public class UidConstraints : JsonConstraint
    {
        public string uniqueName;

        public UidConstraints(string type, string uniqueName, bool allowNull, JsonConstraintDataType dataType) : base(type, allowNull, dataType)
        {
            this.uniqueName = uniqueName;
        }

        public override bool Compare(JsonConstraint other)
        {
            if (!base.Compare(other)) { return false; }

            UidConstraints uidConstraints = (UidConstraints)other;
            // Unique names compare exactly, unlike document names.
            return uniqueName.Equals(uidConstraints.uniqueName);

        }
    }
}
