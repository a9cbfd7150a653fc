/*
 * Wraps the bonuses of an item set, which ItemMold.set points to, as an array of ItemSetBonusMold
 * parsed from the bonuses key; other keys are ignored.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class ItemSetMold : JsonGameMold
    {
        public ItemSetBonusMold[] bonuses;

        public ItemSetMold() : base("item_set")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new ItemSetMold();
        }

        protected override object DoClone()
        {
            // The clone shares the same bonuses array rather than copying its elements.
            return new ItemSetMold
            {
                bonuses = bonuses
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "bonuses":
                    bonuses = value.ParseBaseObjectArray<ItemSetBonusMold>(moldManager, isMold);
                    break;
            }
        }
    }
}
