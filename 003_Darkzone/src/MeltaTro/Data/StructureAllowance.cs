/*
 * Holds how many structures of a target subtype an allowance grants, copied from a
 * StructureAllowanceMold. The explicit cast maps a null mold to null, and Structure.GrantReward
 * hands these allowances to a city.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data {
    public class StructureAllowance : GameData {
        public StructureAllowance(StructureAllowanceMold structureAllowance) : base(structureAllowance.type, structureAllowance.subtype) {
            TargetSubtype = structureAllowance.target_subtype;
            Quantity = structureAllowance.quantity;
        }

        protected StructureAllowance(string type, string subtype, string targetSubtype, int quantity) : base(type, subtype) {
            TargetSubtype = targetSubtype;
            Quantity = quantity;
        }

        public string TargetSubtype { get; set; }

        public int Quantity { get; set; }

        public static explicit operator StructureAllowance(StructureAllowanceMold mold) {
            if (mold == null) {
                return null;
            }

            return new StructureAllowance(mold);
        }

        /// <summary>
        /// Builds a new instance with the same type, subtype, target and quantity, so changing the
        /// copy's settable properties leaves the original untouched.
        /// </summary>
        public StructureAllowance Duplicate() {
            return new StructureAllowance(type, subtype, TargetSubtype, Quantity);
        }
    }
}
