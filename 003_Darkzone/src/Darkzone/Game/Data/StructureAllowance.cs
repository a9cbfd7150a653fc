/*
 * Holds an allowance read from a StructureAllowanceMold, pairing a target subtype with a quantity;
 * Structure.GrantReward hands these to the city.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{
    public class StructureAllowance : GameData
    {
        public StructureAllowance(StructureAllowanceMold structureAllowance) : base(structureAllowance.type, structureAllowance.subtype)
        {
            this.TargetSubtype  = structureAllowance.target_subtype;
            this.Quantity       = structureAllowance.quantity;
        }

        protected StructureAllowance(string type, string subtype, string targetSubtype, int quantity) : base(type, subtype)
        {
            this.TargetSubtype = targetSubtype;
            this.Quantity      = quantity;
        }

        public string TargetSubtype { get; set; }

        public int Quantity { get; set; }

        /// <summary>
        /// Builds a separate instance through the protected constructor with the same four values,
        /// so later edits to the copy's Quantity or TargetSubtype leave this one unchanged.
        /// </summary>
        public StructureAllowance Duplicate()
        {
            return new StructureAllowance(type, subtype, TargetSubtype, Quantity);
        }
    }
}
