/*
 * Holds a named quantity read from JSON: OnParseKey fills name and quantity, and GetName returns
 * the name for code that works through INameable.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
    public class SlotMold : JsonGameMold, INameable {
        public string name;
        public int quantity;

        public SlotMold() : base("slot") {

        }

        public override JsonGameMold CloneNew() {
            return new SlotMold();
        }

        protected override object DoClone() {
            return new SlotMold {
                name = name,
                quantity = quantity
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch (key) {
                case "name":
                    name = (string)value;
                    break;

                case "quantity":
                    // The strict LitJson int cast leaves quantity at 0 when the key is missing,
                    // but it throws when the value is present and is not an int.
                    quantity = (int) value;
                    break;
            }
        }

        public string GetName() {
            return name;
        }
    }
}
