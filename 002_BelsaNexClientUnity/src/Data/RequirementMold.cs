/*
 * Names a target subtype together with a required quantity and level, each parsed from its own
 * JSON key. DoClone copies all three fields, and CloneNew returns a blank instance.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class RequirementMold : JsonGameMold
    {
        public string target_subtype;
        public int quantity;
        public int level;

        public RequirementMold() : base("requirement") { }

        public override JsonGameMold CloneNew()
        {
            return new RequirementMold();
        }

        protected override object DoClone()
        {
            return new RequirementMold
            {
                target_subtype = target_subtype,
                quantity = quantity,
                level = level,
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "target_subtype":
                    target_subtype = (string) value;
                    break;

                case "quantity":
                    // quantity and level are direct int casts. An absent key leaves the field at
                    // 0, which looks the same as an explicit 0.
                    quantity = (int) value;
                    break;

                case "level":
                    level = (int) value;
                    break;
            }
        }
    }
}
