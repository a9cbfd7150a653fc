/*
 * Pairs one reward with an xp_required value read as a long, both parsed key by key from JSON.
 * DoClone copies the two fields, and CloneNew returns a blank instance.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class PurchaseLevelMold : JsonGameMold
    {
        public RewardMold reward;
        public long xp_required;

        public PurchaseLevelMold() : base("purchase_level") { }

        public override JsonGameMold CloneNew()
        {
            return new PurchaseLevelMold();
        }

        protected override object DoClone()
        {
            return new PurchaseLevelMold
            {
                reward = reward,
                xp_required = xp_required
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            // Each case returns at once, and keys that match no case fall out of the switch
            // without changing anything.
            switch (key)
            {
                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    return;

                case "xp_required":
                    xp_required = value.GetLong();
                    return;
            }
        }
    }
}
