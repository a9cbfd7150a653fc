/*
 * Holds a structure allowance, made of a target subtype and a quantity, read from JSON. Convert
 * turns it into a StructureAllowance through the explicit cast. OnParseKey reads just those two
 * keys and ignores the rest.
 */
namespace Darkzone.Game.Data.Json
{
    using BelsaNex.ClientUnity.Data;
    using LitJson;
    using BelsaNex.ClientUnity.Data.Interfaces;

    public class StructureAllowanceMold : JsonGameMold
    {
        #region Variables

        public string target_subtype;

        public int quantity;

        #endregion Variables

        public StructureAllowanceMold()
            : base("structure_allowance")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new StructureAllowanceMold();
        }

        protected override object DoClone()
        {
            // The fields are a string and an int, so the clone shares nothing mutable with the
            // original.
            return new StructureAllowanceMold { target_subtype = target_subtype, quantity = quantity };
        }

        public override GameData Convert()
        {
            return (StructureAllowance)this;
        }

        /// <summary>
        /// A null mold casts to null. Convert passes this, so it always gets a new
        /// StructureAllowance.
        /// </summary>
        public static explicit operator StructureAllowance(StructureAllowanceMold structureAllowance)
        {
            if (structureAllowance == null)
            {
                return null;
            }
            return new StructureAllowance(structureAllowance);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "target_subtype":
                    target_subtype = (string)value;
                    break;
                case "quantity":
                    quantity = (int)value;
                    break;
            }
        }
    }
}
