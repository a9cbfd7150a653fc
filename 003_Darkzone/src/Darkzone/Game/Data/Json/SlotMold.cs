/*
 * Holds a named slot with a quantity, parsed from the "name" and "quantity" keys. Convert turns it
 * into a Slot through the explicit cast.
 */
namespace Darkzone.Game.Data.Json
{
    using BelsaNex.ClientUnity.Data;
    using LitJson;
    using BelsaNex.ClientUnity.Data.Interfaces;

    public class SlotMold : JsonGameMold, INameable
    {
        #region Variables

        public string name;

        public int quantity;
        #endregion

        public SlotMold()
            : base("slot")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new SlotMold();
        }

        protected override object DoClone()
        {
            // Both fields are a string and an int, so this is a full copy that shares nothing
            // mutable.
            return new SlotMold
            {
                name = name,
                quantity = quantity
            };
        }

        public override GameData Convert()
        {
            return (Slot) this;
        }

        /// <summary>
        /// Casting a null SlotMold yields null instead of throwing.
        /// </summary>
        public static explicit operator Slot(SlotMold slotData)
        {
            if (slotData == null)
            {
                return null;
            }
            return new Slot(slotData);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = (string)value;
                    break;
                case "quantity":
                    quantity = (int)value;
                    break;
            }
        }

        /// <summary>
        /// Returns the raw name for INameable, which is null until a "name" key is parsed.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
