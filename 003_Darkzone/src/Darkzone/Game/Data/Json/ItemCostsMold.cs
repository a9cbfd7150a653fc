/*
 * Wraps one array of CostMold entries read from the costs key. ItemMold keeps an array of these
 * molds and hands out the costs of a single entry through GetCosts. DoClone shares the same costs
 * array with the clone, and Convert produces an ItemCosts through the explicit cast.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class ItemCostsMold : JsonGameMold
    {
        public CostMold[] costs;

        public ItemCostsMold()
            : base("item_costs")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new ItemCostsMold();
        }

        protected override object DoClone()
        {
            var clone = new ItemCostsMold();
            // The clone holds the same costs array, not a copy.
            clone.costs = costs;

            return clone;
        }

        public override GameData Convert()
        {
            return (ItemCosts)this;
        }

        public static explicit operator ItemCosts(ItemCostsMold mold)
        {
            if(mold == null)
            {
                return null;
            }

            return new ItemCosts(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "costs":
                    costs = value.ParseBaseObjectArray<CostMold>(costs, isMold);
                    break;
            }
        }
    }
}
