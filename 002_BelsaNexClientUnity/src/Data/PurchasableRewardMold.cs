/*
 * Holds a list of costs, one reward, a purchase limit and a purchased count, each filled by
 * OnParseKey from its matching JSON key. DoClone copies all four fields and keeps the same costs
 * array reference.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class PurchasableRewardMold : JsonGameMold
    {
        public CostMold[] costs;
        public RewardMold reward;
        public int limit;
        public int purchased;

        public PurchasableRewardMold() : base("purchasable_reward") { }

        public override JsonGameMold CloneNew()
        {
            return new PurchasableRewardMold();
        }

        protected override object DoClone()
        {
            return new PurchasableRewardMold
            {
                costs = costs,
                reward = reward,
                limit = limit,
                purchased = purchased
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "costs":
                    costs = value.ParseBaseObjectArray<CostMold>(moldManager, isMold);
                    break;

                case "reward":
                    // Unlike costs, reward is a single object, so it is parsed with
                    // ParseBaseObject instead of the array variant.
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                case "limit":
                    // limit and purchased are plain casts and are never compared here, so a
                    // purchased count above limit is stored as given.
                    limit = (int)value;
                    break;

                case "purchased":
                    purchased = (int)value;
                    break;
            }
        }
    }
}
