/*
 * Pairs a target subtype string with a quantity, both set by OnParseKey from JSON. DoClone copies
 * the two values, so the copy shares nothing mutable with the original.
 */
using BelsaNex.ClientFramework;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
    public class StructureAllowanceMold : JsonGameMold {
        public string target_subtype;
        public int quantity;

        public StructureAllowanceMold() : base("structure_allowance") {

        }

        public override JsonGameMold CloneNew() {
            return new StructureAllowanceMold();
        }

        protected override object DoClone() {
            return new StructureAllowanceMold {
                target_subtype = target_subtype,
                quantity = quantity
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch (key) {
                case "target_subtype":
                    // Both casts are strict LitJson conversions: a non-string subtype or a non-int
                    // quantity throws, while a missing key leaves null or 0.
                    target_subtype = (string) value;
                    break;

                case "quantity":
                    quantity = (int) value;
                    break;
            }
        }
    }
}
